/*
 * Copies the source mesh's second UV set onto each duplicate mesh at start.
 */
using UnityEngine;

public class UpdateGarlandUV : MonoBehaviour {
	public MeshFilter source;
	public MeshFilter[] duplicates;
	
	void Start()
	{
		foreach(MeshFilter mf in duplicates)		
		{	mf.mesh.uv2 = source.sharedMesh.uv2;
		}
	}
	
	void OnDestroy()
	{
		// Reading mf.mesh gave each duplicate its own mesh copy, which is freed here.
		foreach(MeshFilter mf in duplicates)
		{	Destroy(mf.mesh);
		}
	}
	
}
