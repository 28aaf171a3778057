using UnityEngine;

public class LoadARPrefab : MonoBehaviour
{
	private bool isInit = true;
	public string prefabPath;
	//prototype for handling overriding meshes that may be included in the catalog
	public Mesh[] overrideMesh;
	
	/// <summary>
	/// The first OnEnable is skipped by isInit, so the model loads only on later enables, which
	/// happen when the target is found. Every later enable adds a new model, and OnDisable destroys
	/// all children to balance it.
	/// </summary>
	void OnEnable()
	{
		//on load, flag that the scan has been successful so we can remove the first time scan pop-up
		//this should really be in just the tutorial version of the AR scene
		if(!isInit)
		{
			TutorialPopup.scanSuccess = true;
			//on load, do the following:
			//Load the avatar prefab
			Debug.Log("Load AR Prefab: " + prefabPath);
			GameObject prefab = ARRoot.Instance.arbundle.LoadAsset<GameObject>(prefabPath);
			
			GameObject model = NGUITools.AddChild(gameObject, prefab);
			
			if(model.GetComponent<ARMusic>())
				model.GetComponent<ARMusic>().PlayMusic();
			
			foreach(ARAudioHandler arAudioHandler in model.GetComponentsInChildren<ARAudioHandler>())
			{
				arAudioHandler.Setup();
			}
			
			//set the position and rotation of the AR prefab model to the prefab default, because
			//NGUITools.AddChild sets them to 0
			model.transform.localPosition = prefab.transform.localPosition;
			model.transform.localRotation = prefab.transform.localRotation;
			model.transform.localScale = prefab.transform.localScale;
			
			model.AddComponent<EditorLoadBundleShaders>();
			
			// Matched by name. When the existing mesh already has both uv2 and uv3 of equal
			// length, uv3 is copied into uv2 on the shared mesh. Otherwise the whole mesh is
			// replaced.
			if(overrideMesh.Length > 0)
			{
				//see if any of the overriden meshes match the meshes in the prefab
				foreach(SkinnedMeshRenderer smr in model.GetComponentsInChildren<SkinnedMeshRenderer>(true))
				{
					for(int i = 0; i < overrideMesh.Length; i++)
					{
						if(smr.name == overrideMesh[i].name)
						{
							if(smr.sharedMesh.uv2.Length > 0 && smr.sharedMesh.uv3.Length > 0)
							{
								if(smr.sharedMesh.uv2.Length == smr.sharedMesh.uv3.Length)
								{
									smr.sharedMesh.uv2 = smr.sharedMesh.uv3;
								}
							}
							else
							{
								smr.sharedMesh = overrideMesh[i];
							}
							
						}
					}
				}
			}
			
			//get the image trackable
			ImageTargetTrackableEventHandler itteh = NGUITools.FindInParents<ImageTargetTrackableEventHandler>(transform);
		}
		isInit = false;
	}
	
	/// <summary>
	/// Destroys every loaded model so the next enable starts from an empty parent.
	/// </summary>
	void OnDisable()
	{
		foreach(Transform child in this.transform)
		{
			Destroy(child.gameObject);
		}
	}
}
