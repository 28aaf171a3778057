/*
 * Switches the AR camera rig between a tracked view and a fixed view, and lets a horizontal drag
 * spin the active model. Setting forceFixed records the time and pose at that moment. LateUpdate
 * then either pins this transform to FixedCamera with all layers visible, or shows only the
 * tracking layers. On the first Update, a target name held by the scene manager restores that
 * target with its saved projection and forces the fixed view.
 */
using UnityEngine;
using Vuforia;

public class FixedCameraOnLostTracking : MonoBehaviour {
	
	//this is a fixed camera within the scene. it's the camera that is shown when there is no ARcamera tracking the model
	public Transform FixedCamera;
	
	public bool _forceFixed = false;
	
	private Camera cam;
	public LayerMask standardMask;
	public LayerMask trackingOnlyMask;
	
	public float timeLostTracking = -1;
	public Vector3 positionAtLostTracking = Vector3.zero;
	public Quaternion rotationAtLostTracking = Quaternion.identity;
	
	private bool isReloaded = false;
	
	public UnProject unproject;
	private float prevPos;
	
	/// <summary>
	/// Every assignment, even of an unchanged value, stamps the current time and this transform's
	/// position and rotation.
	/// </summary>
	public bool forceFixed {
		get {return _forceFixed;}
		set {
			_forceFixed = value;
			timeLostTracking = Time.time;
			positionAtLostTracking = transform.position;
			rotationAtLostTracking = transform.rotation;
		}
	}
	
	bool init = true;
	
	void Start()
	{
		cam = GetComponentInChildren<Camera>();
	}
	
	void OnDisable() {
		if(TypedSingleton<SceneManager>.Instance)
			TypedSingleton<SceneManager>.Instance.loadedTarget = string.Empty;
	}
	
	void Update()
	{
		// init is cleared at the end of the first Update, so this reload branch is tried only
		// once.
		if(init && TypedSingleton<SceneManager>.Instance && TypedSingleton<SceneManager>.Instance.loadedTarget != string.Empty) {
			foreach(var target in NGUITools.FindActive<ImageTargetBehaviour>()) {
				if(target.ImageTarget != null) {
					// Every image target with an ImageTarget is disabled; only the one named by
					// loadedTarget has its first child shown.
					target.enabled = false;
					if(target.ImageTarget.Name == TypedSingleton<SceneManager>.Instance.loadedTarget) {
						target.transform.GetChild(0).gameObject.SetActive(true);
						
						//update the screenshot
						foreach(var renderer in target.transform.GetComponentsInChildren<Renderer>()) {
							Material[] materials = renderer.materials;
							foreach(Material material in materials)	{			
								if(material.HasProperty("_ColouringTex")) {
									material.SetTexture("_ColouringTex", TypedSingleton<SceneManager>.Instance.loadedProjection);
									material.SetFloat("_AlwaysVisibleBaseTexture", 0f);
									material.SetFloat("_MinUserColouringAlpaha", 1f);
								}
							}
							renderer.materials = materials;
						}
					}
				}
			}
			
			isReloaded = true;
			forceFixed = true;
		}
		init = false;
	}
	
	void LateUpdate() {
		if(forceFixed) {
			float rotateSpeed = 1f;
					
			cam.cullingMask = standardMask; //camera sees all layers
			transform.position = FixedCamera.transform.position;
			transform.rotation = FixedCamera.transform.rotation;
	
		} else {
			cam.cullingMask = trackingOnlyMask; //camera doesn't see standard layer, so won't render object
		}
		
		// Dragging needs an active model; without one, only the view switch above runs.
		if(unproject.activeModel == null) {
			return;
		}
		
		if(Input.GetMouseButtonDown(0)) {
			prevPos = Input.mousePosition.x;
		}
		else if(Input.GetMouseButton(0)) {
			float currPos = Input.mousePosition.x;
			float dif = currPos - prevPos;
			// The drag is scaled by screen width. On a 1000-pixel-wide screen, a 250-pixel move
			// gives 0.25, which turns the model's first child by -90 degrees about Y.
			float rot = dif / Screen.width;
			Transform activeModelParent = unproject.activeModel.transform.GetChild(0);
			activeModelParent.Rotate(new Vector3(0, -rot * 360, 0));
			prevPos = currPos;
		}
	}
}
