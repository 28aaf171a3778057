/*
 * Copies the source mesh's second UV set onto each duplicate's own mesh instance at start, and
 * destroys those instances on destroy.
 */
using UnityEngine;

public class CopyUVsToDuplicates : MonoBehaviour {
    public MeshFilter source;
    public MeshFilter[] duplicates;

	// Use this for initialization
	void Start () {
        foreach(var duplicate in duplicates)
        {
            duplicate.mesh.uv2 = source.sharedMesh.uv2;
        }
	}
    void OnDestroy()
    {
        foreach (var duplicate in duplicates)
        {
            Destroy(duplicate.mesh);
        }
    }
}
