/*
 * Makes a draggable UI sticker that tracks 3D geometry. Each frame it converts its UI position to
 * screen space and casts a ray from FingerPainting's spawned camera. On a hit it places a model
 * instance at the hit point, aims it along the smoothed surface normal, rotates the sprite to
 * match and tints it green; on a miss it tints red. Dragging moves it in UI units scaled from
 * screen pixels.
 */
using UnityEngine;


public class StickerPinchTwist : MonoBehaviour {

	Transform mTrans;
	bool mIsDragging = false;
	
	void Awake () { mTrans = transform;
	}

    void Start() {
        // Takes the first active UIRoot. Its activeHeight sets the drag scale.
        uiRoot = NGUITools.FindActive<UIRoot>()[0];
    }

    UIRoot uiRoot;


	void OnDrag(Vector2 delta)
	{
		if (enabled && UICamera.currentTouchID > -2)
		{
			// The first drag event only flattens z and marks the parent changed; its delta is not
			// applied.
			if (!mIsDragging)
			{
				mIsDragging = true;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0;
				mTrans.localPosition = pos;
				NGUITools.MarkParentAsChanged(gameObject);
			}
			else
			{
                // For example, an activeHeight of 768 on a 1536-pixel-high screen gives 0.5, so a
                // 10-pixel drag moves the sticker 5 units.
                float ratio = (float)uiRoot.activeHeight / Screen.height;
                Vector2 ts = delta * ratio;
				mTrans.localPosition += (Vector3)ts;
			}
		}
	}

	void OnPress(bool pressed)
	{
		if (!pressed)
		{
		}
	}

	public GameObject modelPrefab;
	GameObject instantiatedModel;
	bool isInitialUpdate = true;
	public Vector3 stickerRotation;
	void Update () {

		if(isInitialUpdate)
		{
			// Created on the first Update and reused after that.
			instantiatedModel = (GameObject)Instantiate(modelPrefab);
			isInitialUpdate = false;
		}

		Vector3 screenPos = UICamera.currentCamera.WorldToScreenPoint(transform.position);
        Debug.Log(screenPos);

		Camera providedCameraImageCam = FingerPainting.instance.spawnedCamera;
		
		Ray ray = providedCameraImageCam.ScreenPointToRay(screenPos);

		Debug.DrawRay(ray.origin, ray.direction * 10000, Color.yellow);

		RaycastHit hit;

		bool hasHit = Physics.Raycast(ray.origin, ray.direction, out hit);

		if(hasHit)
		{
			GetComponent<UISprite>().color = Color.green;


			instantiatedModel.transform.position = hit.point;

			Vector3 hitNormal = interpolatedNormal(hit);

			instantiatedModel.transform.rotation = Quaternion.LookRotation(hitNormal);
			
			// The up vector is the cross product of the normal and world forward, and the
			// stickerRotation offset is applied on top.
			transform.rotation = Quaternion.Euler(stickerRotation) * Quaternion.LookRotation(hitNormal, Vector3.Cross(hitNormal, Vector3.forward).normalized);
		}
		else
		{
			GetComponent<UISprite>().color = Color.red;
		}
	}

	/// <summary>
	/// Needs a MeshCollider hit: the cast returns null for other colliders. It blends the three
	/// vertex normals of the hit triangle by barycentric weight, so (0.2, 0.3, 0.5) takes 20, 30
	/// and 50 percent of each. It normalizes the result, then rotates it from mesh space into world
	/// space.
	/// </summary>
	public static Vector3 interpolatedNormal(RaycastHit hit) {
		MeshCollider meshCollider = (hit.collider as MeshCollider);
		
		Mesh mesh = meshCollider.sharedMesh;
		Vector3[] normals = mesh.normals;
		int[] triangles = mesh.triangles;

        // Interpolate amongst the points of the triangle the hit is on
		Vector3 n0 = normals[triangles[hit.triangleIndex * 3 + 0]];
		Vector3 n1 = normals[triangles[hit.triangleIndex * 3 + 1]];
		Vector3 n2 = normals[triangles[hit.triangleIndex * 3 + 2]];
		Vector3 baryCenter = hit.barycentricCoordinate;
		
		// Interpolate normal vector.
		Vector3 interpolatedNormal = n0 * baryCenter.x + n1 * baryCenter.y + n2 * baryCenter.z;
		
		interpolatedNormal = interpolatedNormal.normalized;
        
        Transform hitTransform = hit.collider.transform;
        
        // Rotation the normal to match the hit object so 3d space stickers arent reoriaentated to the correct normal but still in object space
		interpolatedNormal = hitTransform.TransformDirection(interpolatedNormal);

		return interpolatedNormal;
	}
}
