/*
 * Replaces the attached particle system's particles with one red, upward-moving particle per
 * vertex of a mesh from meshes, and moves to the next mesh on each left mouse press.
 */
using UnityEngine;

public class ParticleMeshSwap : MonoBehaviour {

	public Mesh[] meshes;
	
	ParticleSystem.Particle[] points;
	int currentMeshIndex;
	
	// Use this for initialization
	void Start () {
		SetParticlePoints();
	}
	
	void SetParticlePoints()
	{
		// The index grows before use, so Start shows meshes[1] first; with three meshes the order
		// is 1, 2, 0, 1. meshes must hold at least one mesh.
		currentMeshIndex ++;
		currentMeshIndex %= meshes.Length;
		
		Mesh currentMesh = meshes[currentMeshIndex];
		Debug.Log("This mesh has " + currentMesh.vertexCount + " points");
		points = new ParticleSystem.Particle[currentMesh.vertexCount];
		
		for(int i=0; i<currentMesh.vertexCount; i++)
		{
			points[i].position = currentMesh.vertices[i];
			points[i].size = 1;
			points[i].color = Color.red;
			points[i].startLifetime = 5;
			points[i].velocity = Vector3.up;
		}
		
		// A mesh with no vertices leaves the current particles unchanged.
		if(points.Length > 0)
		{
			GetComponent<ParticleSystem>().SetParticles(points, points.Length);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			SetParticlePoints();
		}
	}
}
