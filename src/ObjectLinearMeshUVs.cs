/*
 * On start, replaces the mesh UVs with a planar projection from the local Y and Z bounds, then
 * hands the same mesh to the SkinnedMeshRenderer.
 */
using UnityEngine;

public class ObjectLinearMeshUVs : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        MeshFilter meshComponent = GetComponent<MeshFilter>();
        Mesh mesh = meshComponent.mesh;
        Vector3[] vs = mesh.vertices;
        Vector2[] uvs = new Vector2[vs.Length];
        Bounds bound = mesh.bounds;
	    for (int i = 0; i < vs.Length; ++ i)
	    {
	        float slantOffset = 0.03f;
            // A vertex at min Y gets u = 1 and one at max Y gets u = 0; min Z gives v = 1.03 and
            // max Z gives v = 0.03.
            uvs[i] = new Vector2(1 - (vs[i].y - bound.min.y) / bound.size.y, 1 + slantOffset - (vs[i].z - bound.min.z) / bound.size.z);
        }
        mesh.uv = uvs;
        meshComponent.mesh = mesh;

        SkinnedMeshRenderer skinnedMeshComponent = GetComponent<SkinnedMeshRenderer>();
        skinnedMeshComponent.sharedMesh = mesh;
    }
	
	// Update is called once per frame
	void Update () {
    }
}
