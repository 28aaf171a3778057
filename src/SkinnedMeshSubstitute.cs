/*
 * At Start, sets replacementMesh as the shared mesh of every SkinnedMeshRenderer on this object
 * and its children.
 */
using UnityEngine;

public class SkinnedMeshSubstitute : MonoBehaviour {

	public Mesh replacementMesh;

	void Start()
	{
		SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
		for( int i = 0; i < smrs.Length; ++i )
		{
			smrs[i].sharedMesh = replacementMesh;
		}
	}

}
