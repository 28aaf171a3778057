using UnityEngine;
using System.Linq;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Vuforia;

/// <summary>
/// Reads the camera frame, projects the model's four corner markers into the frame, runs the native
/// unprojection on a worker thread, then puts the result on every tracked material that has
/// _ColouringTex.
/// </summary>
public class UnProject : MonoBehaviour
{	
	
//// DLLImports ////	

	public const string CVUnproject_Dll = "native";

    /// <summary>
    /// The runtime marshals srcTexData. The destination pixels, points and UVs go over as raw
    /// addresses, so their arrays must stay pinned for the whole call.
    /// </summary>
    [DllImport(CVUnproject_Dll, EntryPoint = "UnprojectTexture")]		

	static extern private void UnprojectTexture(
            int srcWidth, int srcHeight, Color32[] srcTexData,
            int DstWidth, int DstHeight, IntPtr dstTexData,
            IntPtr srcPoints, IntPtr srcUVs);

	#region Member Variables

//// Public Variables ////	

	public CameraImageAccess cameraAccess;
	
	public Transform activeModel = null;
	
	public static UnProject Instance = null;
	
	public ImageTargetBehaviour behaviour;
	
	public Texture2D unprojectedTexture;	
	public Texture whiteTexture;
	bool QCARStarted = false;
	
	public GameObject revealParticles;
	public AudioClip revealSFX;
	public GameObject separateParticles;
	public int projectionRefreshCount = 0;

//// Private Variables ////	

	// Data structure necessary to pass data to the worker thread
    private class UnprojectTextureData
    {
        public int srcWidth, srcHeight;
        public Color32[] srcTexData;
        public int DstWidth, DstHeight;
        public Color32[] dstTexData;
		public Vector2[] srcPoints;
		public Vector2[] uvs;
		public bool wereAllUVsOnScreen;
		public string activeModelName;

        public UnprojectTextureData(int srcWidth, int srcHeight, Color32[] srcTexData,
                                    int DstWidth, int DstHeight, Color32[] dstTexData,
									Vector2[] srcPoints, Vector2[] uvs, bool wereAllUVsOnScreen,
									string activeModelName)
        {
            this.srcWidth = srcWidth;
            this.srcHeight = srcHeight;
            this.srcTexData = srcTexData;
            this.DstWidth = DstWidth;
            this.DstHeight = DstHeight;
            this.dstTexData = dstTexData;
            this.srcPoints = srcPoints;
            this.uvs = uvs;
			this.wereAllUVsOnScreen = wereAllUVsOnScreen;
			this.activeModelName = activeModelName;
		}
    }
	
	// Status of the processing
    private enum TextureProcessingStatus
    {
        Ready = 0,
        Processing = 1,
        Completed = 2
    }

	/// <summary>
	/// Cycle is Ready, then Processing (main thread starts the worker), then Completed (set by the
	/// worker), then Ready again once Update copies the pixels.
	/// </summary>
	private TextureProcessingStatus textureProcessingStatus = TextureProcessingStatus.Ready;
	
	// Unprojection data
	private UnprojectTextureData data;

	public Camera qcarCamera;
	
	private float lastUpdateTime = -9999f;

	// The size of the shader textures we generate in pixels (they are square)
	private int unprojectedTexSize = 384;
	

	/// <summary>
	/// Index order must match cornerTransforms (00, 11, 10, 01), because srcPoints[i] and uvs[i]
	/// are paired by the same loop index.
	/// </summary>
	Vector3[] corners = new Vector3[4]
	{
		new Vector3(( -0.5f ), 0, ( -0.5f )),
		new Vector3(( 0.5f ), 0, ( 0.5f )),
		new Vector3(( 0.5f ), 0, ( -0.5f )),
		new Vector3(( -0.5f ), 0, ( 0.5f ))
	};
	string[] cornerTransforms = new string[4]
	{
		"CornerCubes(Clone)/Cube00",
		"CornerCubes(Clone)/Cube11",
		"CornerCubes(Clone)/Cube10",
		"CornerCubes(Clone)/Cube01"
	};
	
	// SFX
	float nagTime = 0;
	/// <summary>
	/// Seconds between nag clips. The timer only fires while no model is active.
	/// </summary>
	float nagTimer = 6f;
	public AudioClip[] nagClips;
	
	Color32[] staticsrcTexData = null;
    Color32[] staticdstTexData = null;
	
	public ImageTarget currentTarget;
	
	public Shader colourShader;
	
	#endregion // MEMBER_VARIABLES


	#region UNITY_MONOBEHAVIOUR_METHODS
	
	
	public static float timeSinceLoaded = 0;
	void Start()
	{
		// Square 384 RGB24 target with no mipmaps. It is destroyed in OnDestroy.
		this.unprojectedTexture = new Texture2D(this.unprojectedTexSize, this.unprojectedTexSize, TextureFormat.RGB24, false);
		this.unprojectedTexture.name = "UnProjectTex";
		
		VuforiaBehaviour vb = (VuforiaBehaviour)FindObjectOfType(typeof(VuforiaBehaviour));
        vb.RegisterVuforiaStartedCallback(OnQCARStarted);
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnEnable()
	{
		UnProject.timeSinceLoaded = 0;
	}
	
	void OnQCARStarted()
    {
		QCARStarted = true;
		
		if (!CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }
    }
	
	public void ReplayRevealFX()
	{
		if (activeModel)
		{	NGUITools.AddChild(activeModel.gameObject, revealParticles);
			NGUITools.PlaySound(revealSFX);
		}
		else
		{	NGUITools.PlaySound(revealSFX);
		}
	}
	
	//// External Wrapper Functions ////
	
	static void WrapUnprojectTexture(UnprojectTextureData d)
    {
        // Fix up the arrays to be GC safe
		Debug.Log("Calling unproject with DLLPrefix: " + CVUnproject_Dll);

		// Pinning stops the GC from moving these arrays while native code holds their addresses.
		// The finally block frees the handles even if the native call throws.
		GCHandle srcPointshandle = GCHandle.Alloc(d.srcPoints, GCHandleType.Pinned);
        GCHandle srcUVshandle = GCHandle.Alloc(d.uvs, GCHandleType.Pinned);
        GCHandle dstTexDataHandle = GCHandle.Alloc(d.dstTexData, GCHandleType.Pinned);

        try
        {
            UnprojectTexture(d.srcWidth, d.srcHeight, d.srcTexData,
                             d.DstWidth, d.DstHeight, dstTexDataHandle.AddrOfPinnedObject(),
                             srcPointshandle.AddrOfPinnedObject(), srcUVshandle.AddrOfPinnedObject());
			Debug.Log ("UnprojectTexture: First pixel of dstTexData is: " + d.dstTexData[0]);
        }
        finally        
        {
            srcPointshandle.Free();
            srcUVshandle.Free();
            dstTexDataHandle.Free();
		}
	}
	
    private void UnProjectTextureWorker(object obj)
    {
        UnprojectTextureData data = (UnprojectTextureData)obj;

        WrapUnprojectTexture(data);
				
		// Signal the dispatcher thread to update the unprojected texture
		// on the materials
		textureProcessingStatus =  TextureProcessingStatus.Completed;
	}
    

	void OnDisable()
	{
	}
	void OnDestroy()
	{
		Destroy(unprojectedTexture);
	}	
	
	void Update() 
	{
		nagTime += Time.deltaTime;
		timeSinceLoaded += Time.deltaTime;
		// With no model there is nothing to project onto, so only the nag runs.
		if (activeModel == null)
		{
			if (nagTime > nagTimer)
			{
				NGUITools.PlayDialogRandom(nagClips);
				nagTime = 0;
			}
			return;
		}
		
		foreach(GUIText gt in NGUITools.FindActive<GUIText>())
		{
			gt.text = activeModel.name;
		}
		
		
		if (Input.GetMouseButtonDown(0) && QCARStarted )
		{	if (!CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO) )
			{	CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			}
		}

		StateManager sm = TrackerManager.Instance.GetStateManager();
		if (sm.GetActiveTrackableBehaviours().Count() == 0)
		{	return;
		}	// No good if the marker was detected but is now at an angle
		
		
		// A new unprojection starts at most 3s after the last one completed. Because
		// lastUpdateTime starts at -9999, the first pass runs at once.
		if (Time.time < lastUpdateTime + 3)
		{	// don't unproject until 3s pass
			return;
		}

		Vector2[] uvs = new Vector2[4];
		bool allUVsWereOnScreen = true;
		// project the corners of the model onto the current frame to get their UV
		for (int loop = 0; loop < 4; ++loop)
		{
			// projectedPos is  the world-space projected position of the model corner on the screen
			// it spans from -1 left to 1 right of camera view, -1 down to 1 top
			// we need to reproject it based on the actual camera texture coordinates, which depends on
			// what aspect ratio is being used and how the media was actually captured
			float camWidth = qcarCamera.pixelWidth; // width of the qcar unity camera in pixels, which should match the camera resolution
			float backgroundTexWidth = cameraAccess.backgroundRTCamera.targetTexture.width; // width of the camera capture texture
			// Maps a camera viewport x into a fraction of the background texture. For example,
			// with a camera 1280 wide and a texture 1600 wide the ratio is 0.8 and leftShift is
			// 0.1, so x=0 maps to 0.1 and x=1 maps to 0.9.
			float backgroundOverCamTex = camWidth / backgroundTexWidth;
			float oneMinusBOCV2 = 1f - backgroundOverCamTex;
			float leftShift = oneMinusBOCV2 * 0.5f;
			
			
			Transform cornerloc = activeModel.transform.Find(cornerTransforms[loop]);
			Vector3 projectedPos = qcarCamera.WorldToViewportPoint(cornerloc.position);
			float adjustedX = (projectedPos.x * backgroundOverCamTex) + leftShift;
			
			Vector3 adjustedProjectedPos = new Vector3(adjustedX, projectedPos.y, projectedPos.z);
			// The first projection goes ahead with off-screen UVs as a best effort. After any
			// successful refresh, one off-screen corner drops the whole frame so a good texture is
			// kept.
			if (adjustedProjectedPos.x < 0.0 || adjustedProjectedPos.x > 1.0 ||
				adjustedProjectedPos.y < 0.0 || adjustedProjectedPos.y > 1.0)
			{	// the model is out of frame, do the best we can and then early out of the update loop
				allUVsWereOnScreen = false;
				if (projectionRefreshCount > 0)		// if total, don't reproject, no updates!
				{	return;
				}
			}
			uvs[loop] = new Vector2(adjustedProjectedPos.x, adjustedProjectedPos.y);
		}
		
		// create a new thread to do the unprojection because running it on the main thread creates noticeable interruptions
		if (textureProcessingStatus == TextureProcessingStatus.Ready)
        {
			Thread unprojectTextureThread = new Thread(this.UnProjectTextureWorker);
			
            Color32[] srcTexData = null;
            Color32[] dstTexData = null;
			
			// Extract the source and destination texture data
			Texture2D srcTex = cameraAccess.FetchCameraImage();
			if (!srcTex)
			{	Debug.Log ("No source texture found");
				return; // Not ready to render?
			}
			
			// Most expensive line seems to be GetPixels32
			srcTexData = srcTex.GetPixels32();	
			dstTexData = new Color32[unprojectedTexture.width * unprojectedTexture.height];

			// Point used for re-centering is the (0.5f,0.5f) texture coordinate
			// (center of the QCARUnityCube)
			// So encode position relative to that point in the x and y members.
			Vector2 [] srcPoints = new Vector2[4];
			for (int loop = 0; loop < 4; ++loop)
			{
				// Corners span -0.5..0.5 in x/z, and this shifts them to 0..1. For example, (-0.5,
				// -0.5) becomes (0, 0).
				srcPoints[loop].x = corners[loop].x + 0.5f;
				srcPoints[loop].y = corners[loop].z + 0.5f;
			}
			
			data = new UnprojectTextureData(
				srcTex.width, srcTex.height,
				srcTexData,
				unprojectedTexture.width, unprojectedTexture.height,
				dstTexData,
				srcPoints, uvs, allUVsWereOnScreen, activeModel.name);
				
					
			// Start the worker thread
            textureProcessingStatus = TextureProcessingStatus.Processing;
            unprojectTextureThread.Start(data);
        }

		// Unprojection texture is available
		if (textureProcessingStatus == TextureProcessingStatus.Completed)
        {
			System.GC.Collect();
			// To change the texture, we need to copy the pixel data from the dll 
			unprojectedTexture.SetPixels32(data.dstTexData);		
			unprojectedTexture.Apply();
			
			textureProcessingStatus = TextureProcessingStatus.Ready;
			
			// Update the per material parameters
			// on all QCAR material instances
			foreach(ImageTargetTrackableEventHandler trackableEventHandler in NGUITools.FindActive<ImageTargetTrackableEventHandler>())
			{	if ( trackableEventHandler.isBeingTracked)
				{	foreach(Renderer r in trackableEventHandler.GetComponentsInChildren<Renderer>())
					{	Material[] mtlsRef = r.materials;
						foreach(Material mtl in mtlsRef)
						{	if (mtl.HasProperty("_ColouringTex"))
							{	mtl.SetTexture("_ColouringTex", unprojectedTexture);	
								// A target with localScale.x 2 gives scale 0.5 and offset 0.25, so
								// only the centred half of the texture width is sampled.
								mtl.SetTextureScale("_ColouringTex", new Vector2(1f/trackableEventHandler.transform.localScale.x, 1f) );
								mtl.SetTextureOffset("_ColouringTex", new Vector2((1f-1f/trackableEventHandler.transform.localScale.x)/2f, 0f) );
								mtl.SetFloat("_AlwaysVisibleBaseTexture", 0);
								mtl.SetFloat("_MinUserColouringAlpaha", 1f);
							}
						}
						
						r.materials = mtlsRef;
						
					}
					currentTarget = trackableEventHandler.gameObject.GetComponent<ImageTargetBehaviour>().ImageTarget;
				}
			}
			// The reveal effect plays only on the first applied projection. ReplayRevealFX repeats
			// it on demand.
			if (projectionRefreshCount == 0)
			{	NGUITools.AddChild(activeModel.gameObject, revealParticles);
				NGUITools.PlaySound(revealSFX);
			}
			++projectionRefreshCount;
			
			// The 3s gap counts from the moment a result is applied, not from when the worker
			// started.
			lastUpdateTime = Time.time;
		}

	}
	#endregion // UNITY_MONOBEHAVIOUR_METHODS	
	
	#region Private Methods
	
	
	public void PlaySeparate()
	{	Debug.Log("Play separation effect from lost tracking");
		separateParticles.GetComponent<ParticleSystem>().Play();
	}
	#endregion // Helper functions
}
