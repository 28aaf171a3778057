using UnityEngine;

public class LoadTextureByProjectAndPlatform : MonoBehaviour {
	public ProjectTexture[] androidTextures;
	public ProjectTexture[] iosTextures;
	
	// Use this for initialization
	void OnEnable()
	{
	
		LoadTexture(androidTextures);
#if UNITY_IPHONE
		LoadTexture(iosTextures);
#endif
	}
	
	
	//I'm assuming I'll want to only load a certain texture for a certain platform/studio combination
	void LoadTexture(ProjectTexture[] textures)
	{
		BuildOptionData.Project project = BuildOptionHolder.GetProject();
		
		foreach(ProjectTexture texture in textures)
		{
			if(project == texture.project)
			{
				GetComponent<UITexture>().mainTexture = texture.tex;
				//override the size - this is likely being done because they want the size changed in a dynamic way.
				//a lot of times this is due to caching issues when trying to change the app icon
				if(texture.overrideSize)
				{
					GetComponent<UITexture>().SetDimensions((int)texture.size.x, (int)texture.size.y);
				}
			}
		}
	}
}
