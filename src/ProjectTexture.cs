using UnityEngine;

/// <summary>
/// A texture for one product line, with an optional size for the UITexture that shows it.
/// </summary>
[System.Serializable]
public class ProjectTexture
{
	public BuildOptionData.Project project;
	public Texture tex;
	public bool overrideSize;
	public Vector2 size;
}
