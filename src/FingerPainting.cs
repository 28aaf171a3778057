#define PROFILE_INPUT_EVENTS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#if !UNITY_EDITOR && UNITY_IPHONE
using AOT;
#endif

public partial class FingerPainting : MonoBehaviour
{
	enum ClearState { DoNotClear = 0, Clear = 1, ClearToUndo = 2 };

	const float UnityPlaneMeshSize = 10.0f;

	[Serializable]
	public class Brush
	{
		[SerializeField] Color _brushColour = Color.red;

		public Color brushColour
		{
			get { return _brushColour; }
			set
			{
				if (!brushColourIsFixed)
				{
					_brushColour.r = value.r;
					_brushColour.g = value.g;
					_brushColour.b = value.b;
				}
			}
		}

		public bool brushColourIsFixed = false;

		public bool isFixedColour = false;
		public bool overlayBlend = false;
		public float randomRange = 0;
		public float brushSize = 0.01f;
		public float brushSpacing = 0.01f;
		public Texture[] brushTextures;
		public Texture patternTexture;
		public int splatterRate = 6;

		public bool isCamera = false;
		public bool gridSpacing = false;
        public bool correctAspectRatio = false;
        public bool isCarvingTool = false;
		public bool isSnowmanTool = false;
        public bool isGeoSticker = false;
		public bool isDynamicStroke = false;
		public bool isSplatterTop = false;
		
		public Brush ShallowCopy()
		{
			return (Brush)this.MemberwiseClone();
		}

		public bool EqualityTestYesIKnowThisIsUgly(Brush b)
		{
			return brushColour == b.brushColour &&
				brushSize == b.brushSize &&
				brushSpacing == b.brushSpacing &&
				isFixedColour == b.isFixedColour &&
				brushTextures[0] == b.brushTextures[0] &&
				patternTexture == b.patternTexture &&
				isCamera == b.isCamera &&
				gridSpacing == b.gridSpacing &&
				correctAspectRatio == b.correctAspectRatio &&
				isCarvingTool == b.isCarvingTool &&
				isSnowmanTool == b.isSnowmanTool;
		}
	};

	Vector2 prevUVCoord;

	[Serializable]
	public class ColourSet
	{
		public Color[] colours;
		public int baseColourIndex;

		public Color GetBaseColour()
		{
			return colours[ baseColourIndex ];
		}
	}

	public class Stroke
	{
		public bool AllowMerge = true;
		public Brush brush;
		public float brushSize = 0;
		public List<Vector2> points;
	}

	int currentTrackedFingerIndex = -1;

	public Transform paintingUVSpaceTransform;
	public Vector2 uvSpaceTwoFingerDragStart;
	public Vector2 zoomOffsetAtDragStart;

	public Texture2D docPrePaintedTexture;
	public Texture2D docHolidayPrePaintedTexture;
	public Texture2D sofiaPrePaintedTexture;
	public Texture2D cloverPrePaintedTexture;
	public Texture2D framePrePaintedTexture;
	public Texture2D blankPrePaintedTexture;

	public ButtonSetBrushSize activeBrush;

	public static FingerPainting instance = null;

	Camera uiCamera;

	public ParticleSystem particleTrail;

	public ColouringManager.PictureId pictureId;

	public GameObject spawned3DModel;

	public float zoom = 1.0f;
	public Vector2 zoomOffset = Vector2.zero;

	void ResetZoom()
	{
		zoom = 1.0f;
		zoomOffset = Vector2.zero;
	}

	void ClampZoomOffset()
	{
		zoomOffset.x = Mathf.Clamp(zoomOffset.x, 0.0f, 1.0f - zoom);
		zoomOffset.y = Mathf.Clamp(zoomOffset.y, 0.0f, 1.0f - zoom);
		if (zoom > 0.99f)
		{
			zoomOffset = Vector2.zero;
		}
	}

	public ColouringManager.PictureId GetPictureId()
	{
		return pictureId;
	}

	[HideInInspector] public List<ColourSet> colourSets = new List<ColourSet>();

	public Color currentActiveColour = Color.white;
	public float currentBrushSizeScale = 1.0f;

	Color[] webSafe81Colours = new Color[81];

	static string webSafe81ColourText = "\n\tFFFFFF\t000000\t333333\t666666\t999999\tCCCCCC\tCCCC99\t9999CC\t666699\n\t660000\t663300\t996633\t003300\t003333\t003399\t000066\t330066\t660066\n\t990000\t993300\tCC9900\t006600\t336666\t0033FF\t000099\t660099\t990066\n\tCC0000\tCC3300\tFFCC00\t009900\t006666\t0066FF\t0000CC\t663399\tCC0099\n\tFF0000\tFF3300\tFFFF00\t00CC00\t009999\t0099FF\t0000FF\t9900CC\tFF0099\n\tCC3333\tFF6600\tFFFF33\t00FF00\t00CCCC\t00CCFF\t3366FF\t9933FF\tFF00FF\n\tFF6666\tFF6633\tFFFF66\t66FF66\t66CCCC\t00FFFF\t3399FF\t9966FF\tFF66FF\n\tFF9999\tFF9966\tFFFF99\t99FF99\t66FFCC\t99FFFF\t66CCFF\t9999FF\tFF99FF\n\tFFCCCC\tFFCC99\tFFFFCC\tCCFFCC\t99FFCC\tCCFFFF\t99CCFF\tCCCCFF\tFFCCFF\n\t";

	public string revealEffectPath = "ConfusionBombEffect";

	[HideInInspector]
	public Camera spawnedCamera;
	public GameObject highResrevealEffect;
	public Vector2 highResRevealEffectScreenPos;
	public GameObject lowResRevealEffect;
	public Vector2 lowResRevealEffectScreenPos;

	public MagicWandProgressBar magicWandProgressBar;
	public GameObject rightSideControls;

	string[] webCamNames = new String[2];
	WebCamTexture[] webCams = new WebCamTexture[2];
	public GameObject takePictureButton;
	public GameObject reverseCameraButton;
	bool changeCamera;
	int currentCameraInt = 0;
	public float magicPerTap = 0.1f;
	public float magicPerSecondDrawing = 0.14f;

	public float roomRevealTranslate = -5.0f;
	public float roomRevealScale = 1.1f;
	public float spawnEffectDistanceFromCamera = 1.0f;

	public Shader noCullShader;

	bool isNewPainting = false;
	ColouringManager.PictureId newlyPaintedObject;

	bool isPolaroidCheck = false;

	public Transform grabbedLightRig;
	public GameObject geometryStickerBackgroundPlanePrefab;
	GameObject geoStickerBackground;

	public string symmetryTutorialMovie = "MMPNP_Tutorial_Symmetry.mp4";
	public string mickeyCarvingTutorialMovie = "MMPNP_Tutorial_Halloween_Mickey.mp4";
	public string minnieCarvingTutorialMovie = "MMPNP_Tutorial_Halloween_Minnie.mp4";
	public string snowmanTutorialMovie = "MIX_MMPP_snowmanTutorial_EN.mp4";
	public string snowflakeTutorialMovie;

	public Color snowmanBackgroundColour;
	public Color snowflakeBackgroundColour;

	[SerializeField] Material brushMaterialTemplate;
	Material brushMaterial;
	[SerializeField] Material brushMaterialMagicTemplate;
	Material brushMaterialMagic;
	[SerializeField] Material brushMaterialMagicCarvedObjectTemplate;
	Material brushMaterialMagicCarvedObject;
	[SerializeField] Material brushMaterialCarving;
	[SerializeField] Material undoClearMaterial;

	public Shader brushShaderTintable;
	public Shader brushShaderNonTintable;
	public Shader brushShaderOverlay;

	ClearState requireClear = ClearState.Clear;

	float lastStrokeBrushSize;
	Mesh lastStrokeMesh;

	WebCamTexture webcamTexture
	{
		get { return webCams[ currentCameraInt ]; }
	}

	void StartCamera()
	{
		if (webcamTexture == null)
		{
			webCams[ currentCameraInt ] = new WebCamTexture( webCamNames[ currentCameraInt ], 640, 480 );
		}

		Debug.Log( "Calling play on webcamTexture" );
		webcamTexture.Play();
		NGUITools.SetActive( takePictureButton, true );
		NGUITools.SetActive( reverseCameraButton, true );
		magicWandProgressBar.gameObject.SetActive( false );

		Vector4 scaleOffset = new Vector4( 1.0f, 1.0f, 0.0f, 0.0f );

		int camHeight = webcamTexture.width;
		int camWidth = webcamTexture.height;

		float nearestPowerOfTwoWidth = Mathf.NextPowerOfTwo( camHeight );
		float nearestPowerOfTwoHeight = Mathf.NextPowerOfTwo( camWidth );


		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (webcamTexture.videoRotationAngle != 180)
			{
				scaleOffset.w = (float)(camWidth) / nearestPowerOfTwoHeight;
				nearestPowerOfTwoHeight = -nearestPowerOfTwoHeight;
			}
			else
			{
				scaleOffset.z = (float)(camHeight) / nearestPowerOfTwoWidth;
				nearestPowerOfTwoWidth = -nearestPowerOfTwoWidth;
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			if (webcamTexture.videoRotationAngle == 180)
			{
				scaleOffset.w = (float)(camWidth) / nearestPowerOfTwoHeight;
				nearestPowerOfTwoHeight = -nearestPowerOfTwoHeight;
			}
		}

		scaleOffset.x = (float)(camHeight) / nearestPowerOfTwoWidth;
		scaleOffset.y = (float)(camWidth) / nearestPowerOfTwoHeight;

		GetComponent<Renderer>().material.SetVector( "_mainTextureScaleOffset", scaleOffset );
		GetComponent<Renderer>().material.mainTexture = webcamTexture;
		// white 0 alpha would culminate in a white revealeffect. This gets around that without adjusting colour checks elsewhere
		GetComponent<Renderer>().material.color = Color.white;
	}

	public void ReverseCamera()
	{
		webcamTexture.Stop();
		NGUITools.Destroy( webcamTexture );

		webCams[ currentCameraInt ] = null;
		currentCameraInt ^= 1;
	}

	void StopCamera()
	{
		Vector4 scaleOffset = new Vector4( 1.0f, 1.0f, 0.0f, 0.0f );

		if (webcamTexture && webcamTexture.isPlaying)
		{
			Debug.Log( "Calling pause on webcamTexture" );
			webcamTexture.Pause();
		}
		NGUITools.SetActive( takePictureButton, false );
		NGUITools.SetActive( reverseCameraButton, false );
		magicWandProgressBar.gameObject.SetActive( true );

		GetComponent<Renderer>().material.SetVector( "_mainTextureScaleOffset", scaleOffset );
		GetComponent<Renderer>().material.mainTexture = GetComponent<Camera>().targetTexture;
	}

	public void TakeCameraPicture()
	{
		Debug.Log( "Taking picture" );

		Stroke s = new Stroke();
		s.AllowMerge = false;
		Brush b = new Brush();
		b.brushSize = 0.5f;
		b.isFixedColour = true;
		b.brushColour = new Color( 1, 1, 1, 1 );

		b.brushTextures = new Texture[1] { GetComponent<Renderer>().material.mainTexture };
		s.brush = b;
		s.points = new List<Vector2>();
		s.points.Add( new Vector2( 0.5f, 0.5f ) ); // draw at (0.5, 0.5) UV coordinate to blit whole texture
		lock (strokesToRender)
		{
			strokesToRender.Clear();
			strokesToRender.Enqueue( s );
		}

		magicWandProgressBar.currentValue = 1.0f;
		defaultBrushButton.GetComponent<UIToggle>().value = true;
	}

	Texture2D originalLoadedPicture;

	public UIToggle magnifierCheckbox;
	public UIToggle patternCheckbox;
	public UIToggle symmetryCheckbox;

	public GameObject imageSavedPopup;

    public GameObject carvingTool;
	public GameObject snowflakeTool;
	public GameObject snowmanTool;
    public GameObject wrappingPaperTool;

	public UIToggle trayUpAndDownCheckbox;

	public GameObject confirmClearPopup;

	void CreateBrushMaterials()
	{
		if (brushMaterial == null)
		{
			brushMaterial = new Material( brushMaterialTemplate );
		}

		if (brushMaterialMagic == null)
		{
			brushMaterialMagic = new Material( brushMaterialMagicTemplate );
		}
	
		if (brushMaterialMagicCarvedObject == null)
		{
			brushMaterialMagicCarvedObject = new Material( brushMaterialMagicCarvedObjectTemplate );
		}
	}

	void Start()
	{
		gameObject.layer = LayerMask.NameToLayer( "FingerPaintingLayer" );

		CreateBrushMaterials();

		WebCamDevice[] devices = WebCamTexture.devices;
		foreach (WebCamDevice device in devices)
		{
			Debug.Log( device.name );
		}
		foreach (WebCamDevice device in devices)
		{
			if (device.isFrontFacing)
			{
				webCamNames[ 0 ] = device.name;
			}
			else
			{
				webCamNames[ 1 ] = device.name;
			}
		}

		Debug.Log( "webCam names assigned: " + webCamNames[ 0 ] + "," + webCamNames[ 1 ] );
	}

	// workaround for bug that only seems to affect android tablets. Android doesn't trigger FingerDown unless the user taps twice.
	// This causes a problem with our EasyTouch simple tap implementation, we had to add On_SimpleTap into the function to squelch
	// the need for this double tap.
	bool isSingleTap = false;

	void On_SimpleTap(Gesture g)
	{
		isSingleTap = true;
		UnityEngine.Debug.Log( "Simple tap" );
		OnFingerDown( g );
		OnFingerUp( g );
		isSingleTap = false;
	}

	Vector2 lastFingerDownLocation;

	public ScreenRaycaster geometryStickerRaycaster;

	public bool LockToLines = false;
	Transform pivotTransform;

	bool isInitialUpdate;

	public void ToggleLockToLines()
	{
		LockToLines = UIToggle.current.value;
	}

	void OnFingerDown(Gesture g)
	{
		if( g.touchCount > 1)
			return;

		Vector2 screenPos = g.position;

		// check to see if we are trying to draw on a geometry sticker.
		// first check can probably go away, dunno
		RaycastHit hit = new RaycastHit();
		if( GeometryStickerManager.instance.GetComponent<ScreenRaycaster>().enabled &&
			GeometryStickerManager.instance.GetComponent<ScreenRaycaster>().Raycast(screenPos, out hit))
			return;

		if( ButtonSetBrushSize.GetActiveBrushTool().Brush.isGeoSticker )
			return;
		if(ButtonSetBrushSize.GetActiveBrushTool().Brush.isSplatterTop)
			return;

		// is this a true finger down or just a touch after a tap on android?
		// EasyTouch triggers an OnFingerDown event (again)? in situations
		// where there are touches with no corresponding touch-begin.
		// This causes two points to be drawn because AFAICT even though we
		// EXPLICITLY call OnFingerDown from within our OnSimpleTap handler
		// it gets called twice. Yet another UnityEngine bug?
		if (Application.platform == RuntimePlatform.Android && !isSingleTap)
		{
			// is this a true EasyTouch Finger Down?
			bool foundFingerDown = false;
			foreach (Touch t in Input.touches)
			{
				if (t.phase == TouchPhase.Began)
				{
					foundFingerDown = true;
				}
			}

			// this is a false finger down
			if (!foundFingerDown)
			{
				return;
			}
		}

		lastFingerDownLocation = screenPos;

		int fingerIndex = g.fingerIndex;
		Vector2 fingerPos = g.position;

		currentTrackedFingerIndex = fingerIndex;

		Brush b = ButtonSetBrushSize.GetActiveBrushTool().Brush;

		Vector2 uvCoord;
		bool okay = GetUVCoordFromScreenPos( fingerPos, out uvCoord, b );
		if (!okay)
		{
			lock (strokesToRender)
			{
				strokesToRender.Clear();
				prevUVCoord = TapPositionOutsideRegion;
			}
			return;
		}

		// Even if this press doesn't generate a stroke, add some magic once we are interacting on screen.
		// i.e. if you tap and hold outside the bounds, you will still get magic
		magicWandProgressBar.AddMagic( magicPerTap );
		redoHistory.Clear();

		// a bit hacky:
		// The code has no concept of 'stroke in progess', so
		// the WebCamTexture tool doesn't operate like the others for
		// things like autosaving. I don't feel like re-writing
		// the tool code to support starting a stroke OnFingerDown
		// and ending a stroke OnFingerUp.
		if (b.isCamera)
		{
			currentTrackedFingerIndex = -1;
			return;
		}

		Stroke s = new Stroke();
		s.AllowMerge = false;
		s.brush = b.ShallowCopy();
		s.brushSize = Mathf.Max( b.brushSize * zoom * currentBrushSizeScale, 1.0f / 1024.0f );
		s.points = new List<Vector2>();

		if (isSingleTap)
		{
			s.points.Add( uvCoord );
		}

		if (isSingleTap && symmetryCheckbox && symmetryCheckbox.value)
		{
			Vector2 symmetrical = new Vector2( 1.0f - uvCoord.x, uvCoord.y );
			s.points.Add( symmetrical );
		}

		lock (strokesToRender)
		{
			strokesToRender.Clear();
			strokesToRender.Enqueue( s );
		}
		Debug.Log( "finger down at: " + uvCoord.x + "," + uvCoord.y );

		particleTrail.gameObject.transform.position = uiCamera.ScreenToWorldPoint( new Vector3( fingerPos.x, fingerPos.y, -1.0f ) );
		particleTrail.startColor = b.brushColour;
		if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio)
		{
			particleTrail.Play();
		}

		prevUVCoord = uvCoord;
	}

	void OnFingerMove(Gesture g)
	{
		if (g.touchCount != 1)
			return;

		OnFingerMoveInternal( g.fingerIndex, g.position );
	}

	void OnFingerMoveInternal(int fingerIndex, Vector2 fingerPos)
	{
		if (fingerIndex != currentTrackedFingerIndex)
			return;

		Brush b = ButtonSetBrushSize.GetActiveBrushTool().Brush;

		Vector2 uvCoord;
		bool okay = GetUVCoordFromScreenPos( fingerPos, out uvCoord, b );
		if (!okay)
			return;

		// not far enough from the previous point yet
		if (b.randomRange == 0 && Vector2.Distance( prevUVCoord, uvCoord ) < b.brushSpacing * zoom && !b.gridSpacing)
			return;

		if (prevUVCoord.Equals( TapPositionOutsideRegion ))
		{
			prevUVCoord = uvCoord;
		}

		Stroke s = new Stroke();
		s.brush = b.ShallowCopy();
		s.brushSize = Mathf.Max( b.brushSize * zoom * currentBrushSizeScale, 1.0f / 1024.0f );
		s.points = new List<Vector2>();

		if (b.randomRange > 0)
		{
			// splatter around the finger position
			for (int i = 0; i < b.splatterRate; ++i)
			{
				Vector2 centre = uvCoord;
				Vector2 splatterPoint = centre + UnityEngine.Random.insideUnitCircle * b.randomRange;
				s.points.Add( splatterPoint );
				prevUVCoord = centre;

				if (symmetryCheckbox && symmetryCheckbox.value)
				{
					Vector2 symmetrical = new Vector2( 1.0f - splatterPoint.x, splatterPoint.y );
					s.points.Add( symmetrical );
				}
			}
		}
		else
		{
			// fill the gap between the previous point and this one
			int steps = Mathf.FloorToInt( Vector2.Distance( prevUVCoord, uvCoord ) / (b.brushSpacing * zoom * currentBrushSizeScale) );
			if (b.gridSpacing)
			{
				steps = 1;
			}

			Vector2 start = prevUVCoord;
			for (int i = 1; i <= steps; ++i)
			{
				Vector2 point = Vector2.Lerp( start, uvCoord, (float)i / (float)steps );
				s.points.Add( point );
				prevUVCoord = point;

				if (symmetryCheckbox && symmetryCheckbox.value)
				{
					Vector2 symmetrical = new Vector2( 1.0f - point.x, point.y );
					s.points.Add( symmetrical );
				}
			}
		}

		lock (strokesToRender)
		{
			strokesToRender.Enqueue( s );
		}

		particleTrail.gameObject.transform.position = uiCamera.ScreenToWorldPoint( new Vector3( fingerPos.x, fingerPos.y, -1.0f ) );
		magicWandProgressBar.AddMagic( magicPerSecondDrawing * Time.deltaTime );
	}

	void OnFingerUp(Gesture g)
	{
		OnFingerMoveInternal( g.fingerIndex, g.position );
		currentTrackedFingerIndex = -1;
		particleTrail.Stop();
	}

    static Vector2 TapPositionOutsideRegion = new Vector2( 10.0f, 10.0f );

	void On_PinchIn(Gesture gesture)
	{
        if (ButtonSetBrushSize.GetActiveBrushTool().Brush.isGeoSticker)
            return;

        float dt = Time.deltaTime * gesture.deltaPinch;
		zoom += dt / 25.0f;
		zoom = Mathf.Clamp( zoom, 0.1f, 1.0f );
		ClampZoomOffset();
	}

	void On_PinchOut(Gesture gesture)
	{
        if (ButtonSetBrushSize.GetActiveBrushTool().Brush.isGeoSticker)
            return;

        float dt = Time.deltaTime * gesture.deltaPinch;
		zoom -= dt / 25.0f;
		zoom = Mathf.Clamp( zoom, 0.1f, 1.0f );
		ClampZoomOffset();
	}

	void On_TouchStart2Fingers(Gesture gesture)
	{
		uvSpaceTwoFingerDragStart = gesture.position;
		zoomOffsetAtDragStart = zoomOffset;
		ClampZoomOffset();
	}

	void On_TouchDown2Fingers(Gesture gesture)
	{
		Vector2 screenPos = gesture.position;
		zoomOffset = zoomOffsetAtDragStart + (uvSpaceTwoFingerDragStart - screenPos) * (1.0f / 1000.0f);
		ClampZoomOffset();
	}

	void LazyInitCameraTexture()
	{
		if (GetComponent<Camera>().targetTexture == null)
		{
			// hmmm, on iPhone 4, one 2048x1024 RT takes 8MB video memory
			// 24 is for depth and stencil which is only used for stickers
			int depthAndStencil = Application.platform == RuntimePlatform.IPhonePlayer ? 0 : 24;
			RenderTexture rt = new RenderTexture( (int)this.canvasWidth, (int)this.canvasHeight, depthAndStencil, RenderTextureFormat.ARGB32 );
			rt.name = "FingerPaintingRT";
			rt.wrapMode = TextureWrapMode.Clamp;
			rt.filterMode = FilterMode.Bilinear;
			rt.Create();

			GetComponent<Camera>().targetTexture = rt;
		}
	}

	void OnDestroy()
	{
		if (GetComponent<Camera>().targetTexture)
		{
			Destroy( GetComponent<Camera>().targetTexture );
			GetComponent<Camera>().targetTexture = null;
		}

		instance = null;
	}

	public float canvasWidth
	{
		get
		{
			const float MAX_HEIGHT = 1536.0f;
			float h = Mathf.Min(Screen.height, MAX_HEIGHT);
			return Mathf.Abs(this.transform.localScale.x * UnityPlaneMeshSize) * (h/768.0f);
		}
	}

	public float canvasHeight
	{
		get
		{
			const float MAX_HEIGHT = 1536.0f;
			float h = Mathf.Min(Screen.height, MAX_HEIGHT);
			return Mathf.Abs(this.transform.localScale.z * UnityPlaneMeshSize) * (h/768.0f);
		}
	}

	public float canvasWidthInWorld
	{
		get
		{
			return this.transform.localScale.x * UnityPlaneMeshSize;
		}
	}

	public float canvasHeightInWorld
	{
		get
		{
			return this.transform.localScale.z * UnityPlaneMeshSize;
		}
	}

	public Vector2 canvasSizeInWorld
	{
		get
		{
			return new Vector2(this.canvasWidthInWorld, this.canvasHeightInWorld);
		}
	}

	IEnumerator BlitAtEndOfFrame( Texture2D prevPictureTexture)
	{
		yield return new WaitForEndOfFrame();

		RenderTexture rt = GetComponent<Camera>().targetTexture;
		Graphics.Blit( prevPictureTexture, rt, TypedSingleton<ColouringManager>.Instance.blitFromPictureToTextureMaterial );
		GetComponent<Renderer>().material.mainTexture = GetComponent<Camera>().targetTexture;
	}

	void DestroyAllocatedTextures()
	{
		if (lineTexture)
		{
			Destroy( lineTexture );
			lineTexture = null;
		}

		if (baseSkinPaintingTex)
		{
			Destroy( baseSkinPaintingTex );
			baseSkinPaintingTex = null;
		}

		if (copiedTexture2D)
		{
			Destroy( copiedTexture2D );
			copiedTexture2D = null;
		}

		if (originalLoadedPicture)
		{
			Destroy( originalLoadedPicture );
			originalLoadedPicture = null;
		}
	}

	Texture2D lineTexture;
	Texture2D baseSkinPaintingTex;
	Texture2D copiedTexture2D;
	Vector4 scaleOffset;

	// http://answers.unity3d.com/questions/373915/mobile-wwww-texture-cannot-use-non-readable-textur.html
	// use textureNonReadable - this is a workaround for Android that doesn't require us to change the texture import
	// settings (which would require a massive memory overhead when being set to Fast Compression) in the Texture Importer.
	// iOS does not require this workaround
	public static Texture2D LoadStreamedTextureViaWWWOrFile(string pathToTexture)
	{
		bool useFileURL = (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor);

		Texture2D t = new Texture2D( 4, 4, TextureFormat.RGB24, false );
		t.name = "StreamedTexture";

		if (!useFileURL)
		{
			pathToTexture = "file://" + pathToTexture;
			Debug.Log("Loading pattern: " + pathToTexture);
			using (WWW www = new WWW(pathToTexture))
			{
				while (!www.isDone) {}
				Destroy( t );
				t = www.textureNonReadable;
			}
		}
		else
		{
			Debug.Log( "Loading pattern: " + pathToTexture );
			byte[] bytes = System.IO.File.ReadAllBytes( pathToTexture );
			t.LoadImage( bytes );
			t.Apply( false, true );
		}

		t.name = "StreamedTexture" + System.IO.Path.GetFileNameWithoutExtension( pathToTexture );
		return t;
	}

	public void OnSelectPicture(ColouringManager.PictureId pictureId)
	{
		LazyInitCameraTexture();
		this.pictureId = pictureId;
		this.enabled = true;
		
		ColouringManager colouringManager = TypedSingleton<ColouringManager>.Instance;
		TypedSingleton<SceneManager>.Instance.isExamRoom = colouringManager.GetColouringInfo(pictureId).isExamRoom;
		Texture backgroundCoveringWhiteLayer = colouringManager.GetColouringInfo(pictureId).backgroundCoveringWhiteLayer;
		GetComponent<Renderer>().material.SetTexture( "_BackgroundWhiteTex", backgroundCoveringWhiteLayer );

		// LINES
		if (lineTexture != null)
		{
			Destroy( lineTexture );
			lineTexture = null;
		}

		// newly streamed lines
		if (!string.IsNullOrEmpty( colouringManager.GetColouringInfo(pictureId).colouringLineImageResourceName ))
		{
			string pathToAsset = colouringManager.GetColouringInfo(pictureId).colouringLineImageResourceName.Replace("HiresInking/", string.Empty);
			Debug.Log( "Get magic texture from " + pathToAsset );
			var magicTextAsset = ColouringManager.GetAsset( pathToAsset ) as TextAsset;
			var hires = new Texture2D( 2, 2 );
			bool worked = hires.LoadImage( magicTextAsset.bytes );
			hires.name = "LineTex_" + magicTextAsset.name;
			lineTexture = hires;
		}
		else
		{
			Debug.LogError( "Image does not have a line image resource and is using its thumbnail. This shouldn't be used anymore" );
		}

		// magic painting texture
		if (baseSkinPaintingTex != null)
		{
			Destroy( baseSkinPaintingTex );
			baseSkinPaintingTex = null;
		}
		string baseSkinPaintingTexPath = colouringManager.GetColouringInfo(pictureId).baseSkinPaintingTexResourceName;

		// newer assets
		if( !string.IsNullOrEmpty(baseSkinPaintingTexPath))
		{
			string pathToAsset = baseSkinPaintingTexPath.Replace("HiresMagicPainting/", string.Empty);
            Debug.Log("Get magic texture from " + pathToAsset);
            Texture2D magicTex = new Texture2D(2, 2);
            var magicTextAsset = ColouringManager.GetAsset(pathToAsset) as TextAsset;
			bool worked = magicTex.LoadImage(magicTextAsset.bytes);
			magicTex.name = "MagicPainting_" + magicTextAsset.name;
			baseSkinPaintingTex = magicTex;
        }
        else
        {
            Debug.LogError("This texture is using a non-streamed Magic Painting Texture, which is no longer supported");
        }

        baseSkinPaintingTex.wrapMode = TextureWrapMode.Clamp;

		CreateBrushMaterials();

		brushMaterialMagic.SetTexture( "_PrepaintedBaseTex", baseSkinPaintingTex );
		brushMaterialMagicCarvedObject.SetTexture( "_PrepaintedBaseTex", baseSkinPaintingTex );

		magicWandProgressBar.currentValue = colouringManager.GetColouringInfo(pictureId).MagicLevel;

		// PAINTING
		if (originalLoadedPicture)
		{
			Destroy( originalLoadedPicture );
			originalLoadedPicture = null;
		}

		string path = ColouringManager.GetPictureFileName( pictureId );
		if (System.IO.File.Exists( path ))
		{
			originalLoadedPicture = LoadStreamedTextureViaWWWOrFile( path );
			originalLoadedPicture.name = "FingerPaintingLoaded_" + pictureId.ToString();
		}

		RenderTexture rt = GetComponent<Camera>().targetTexture;
		if (originalLoadedPicture != null && rt != null)
		{
			GetComponent<Renderer>().material.mainTexture = originalLoadedPicture;
			requireClear = ClearState.ClearToUndo;
		}
		else
		{
			requireClear = ClearState.Clear;
			GetComponent<Renderer>().material.mainTexture = GetComponent<Camera>().targetTexture;
		}

		drawingHistory.Clear();
		redoHistory.Clear();

		// this allows any texture to be stretched, the lines can come off the edges.
		lineTexture.wrapMode = TextureWrapMode.Clamp;
		GetComponent<Renderer>().material.SetTexture( "_LinesTex", lineTexture );
		Texture2D preDrawnTexture = null;
		if (pictureId == ColouringManager.PictureId.Doc)
		{
			preDrawnTexture = docPrePaintedTexture;
		}
		else if (pictureId == ColouringManager.PictureId.DocHoliday)
		{
			preDrawnTexture = docHolidayPrePaintedTexture;
		}
		else if (pictureId == ColouringManager.PictureId.DocPictures)
		{
			preDrawnTexture = framePrePaintedTexture;
		}

		else if (pictureId == ColouringManager.PictureId.Sofia)
		{
			preDrawnTexture = sofiaPrePaintedTexture;
		}
		else if (pictureId == ColouringManager.PictureId.SofiaBRClover)
		{
			preDrawnTexture = cloverPrePaintedTexture;
		}

		else
		{
			preDrawnTexture = blankPrePaintedTexture;
		}
		preDrawnTexture.wrapMode = TextureWrapMode.Clamp;
		GetComponent<Renderer>().material.SetTexture( "_PrePaintedLinesTex", preDrawnTexture );

		scaleOffset = new Vector4( 1.0f, 1.0f, 0.0f, 0.0f );

		// working on widescreen
		float canvasAspect = this.canvasWidth / this.canvasHeight;
		scaleOffset.x = canvasAspect;
		scaleOffset.z = -((canvasAspect - 1.0f) / 2.0f);
		GetComponent<Renderer>().material.SetVector( "_overlayScaleOffset", scaleOffset );
		brushMaterial.SetVector( "_magicBrushTextureScaleOffset", scaleOffset );
		brushMaterialMagic.SetVector( "_magicBrushTextureScaleOffset", scaleOffset );
		brushMaterialMagicCarvedObject.SetVector( "_magicBrushTextureScaleOffset", scaleOffset );

		Spawn3DModel();
	}

	Transform fingerPaintingModels;

	Rect GetFingerPaintingPlaneViewportRect()
	{
		Bounds planeWorldBounds = GetComponent<Renderer>().bounds;
		Vector3[] worldBoundingVertexs = new Vector3[8]
		{
			new Vector3(planeWorldBounds.min.x,planeWorldBounds.min.y,planeWorldBounds.min.z),
			new Vector3(planeWorldBounds.max.x,planeWorldBounds.min.y,planeWorldBounds.min.z),
			new Vector3(planeWorldBounds.max.x,planeWorldBounds.max.y,planeWorldBounds.min.z),
			new Vector3(planeWorldBounds.min.x,planeWorldBounds.max.y,planeWorldBounds.min.z),
			new Vector3(planeWorldBounds.min.x,planeWorldBounds.min.y,planeWorldBounds.max.z),
			new Vector3(planeWorldBounds.max.x,planeWorldBounds.min.y,planeWorldBounds.max.z),
			new Vector3(planeWorldBounds.max.x,planeWorldBounds.max.y,planeWorldBounds.max.z),
			new Vector3(planeWorldBounds.min.x,planeWorldBounds.max.y,planeWorldBounds.max.z)
		};
		Bounds planeViewportBounds = new Bounds();
		Vector3[] screenBoundingVertexs = new Vector3[8];
		UICamera globalUICameraForFingerpainting = NGUITools.FindInParents<UICamera>( gameObject );
		for (int i = 0; i < 8; ++i)
		{
			screenBoundingVertexs[ i ] = globalUICameraForFingerpainting.GetComponent<Camera>().WorldToViewportPoint( worldBoundingVertexs[ i ] );
			if (i == 0)
			{
				planeViewportBounds = new Bounds( screenBoundingVertexs[ 0 ], Vector3.zero );
			}
			planeViewportBounds.Encapsulate( screenBoundingVertexs[ i ] );
		}
		return new Rect( planeViewportBounds.min.x, planeViewportBounds.min.y, planeViewportBounds.max.x - planeViewportBounds.min.x, planeViewportBounds.max.y - planeViewportBounds.min.y );
	}

	public static Transform SearchHierarchyForBone(Transform current, string name)
	{
		if (current.name == name)
			return current;
		foreach (Transform child in current.transform)
		{
			var found = SearchHierarchyForBone(child, name);
			if (found != null)
				return found;
		}

		return null;
	}

	public static Transform SearchHierarchyForBoneNameStartingWith(Transform current, string name)
	{
		Transform[] cams = current.GetComponentsInChildren<Transform>();
		foreach (Transform t in cams)
		{
			if (t.name.StartsWith(name) ||
				t.name.StartsWith("ER_" + name) ||
				t.name.StartsWith("WR_" + name))
			{
				return t;
			}
		}
		if (current.name.StartsWith( name ))
		{
			return current;
		}
		return null;
	}

	void ComputeSpawnedCameraDepthBounds()
	{
		Bounds spawnedModelWorldBounds = spawned3DModel.GetComponentInChildren<Renderer>().bounds;
		Vector3[] worldBoundingVertexs = new Vector3[8]
		{
			new Vector3(spawnedModelWorldBounds.min.x,spawnedModelWorldBounds.min.y,spawnedModelWorldBounds.min.z),
			new Vector3(spawnedModelWorldBounds.max.x,spawnedModelWorldBounds.min.y,spawnedModelWorldBounds.min.z),
			new Vector3(spawnedModelWorldBounds.max.x,spawnedModelWorldBounds.max.y,spawnedModelWorldBounds.min.z),
			new Vector3(spawnedModelWorldBounds.min.x,spawnedModelWorldBounds.max.y,spawnedModelWorldBounds.min.z),
			new Vector3(spawnedModelWorldBounds.min.x,spawnedModelWorldBounds.min.y,spawnedModelWorldBounds.max.z),
			new Vector3(spawnedModelWorldBounds.max.x,spawnedModelWorldBounds.min.y,spawnedModelWorldBounds.max.z),
			new Vector3(spawnedModelWorldBounds.max.x,spawnedModelWorldBounds.max.y,spawnedModelWorldBounds.max.z),
			new Vector3(spawnedModelWorldBounds.min.x,spawnedModelWorldBounds.max.y,spawnedModelWorldBounds.max.z)
		};
		Bounds spawnedModelViewportBounds = new Bounds();
		Vector3[] boundingVertexs = new Vector3[8];
		for (int i = 0; i < 8; ++i)
		{
			boundingVertexs[ i ] = spawnedCamera.GetComponent<Camera>().WorldToViewportPoint( worldBoundingVertexs[ i ] );
			if (i == 0)
			{
				spawnedModelViewportBounds = new Bounds( boundingVertexs[ 0 ], Vector3.zero );
			}
			spawnedModelViewportBounds.Encapsulate( boundingVertexs[ i ] );
		}
		float farClip = spawnedModelViewportBounds.max.z * 2.0f;
		float nearClip = spawnedModelViewportBounds.min.z / 2.0f;
		spawnedCamera.GetComponent<Camera>().nearClipPlane = Mathf.Max( nearClip, 0.1f );
		spawnedCamera.GetComponent<Camera>().farClipPlane = Mathf.Min( farClip, 1000.0f );
	}

	public static void SetLayerRecursively(GameObject go, int layerNumber)
	{
		Transform[] trs = go.GetComponentsInChildren<Transform>( true );
		foreach (Transform trans in trs)
		{
			trans.gameObject.layer = layerNumber;
		}
	}

	void Spawn3DModel()
	{
		fingerPaintingModels = new GameObject( "FingerPainitingModels" ).transform;

		ColouringManager.ColouringInfo info = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId);

		if(!info.revealEffectEnabled)
		{
			return;
		}

		GameObject revealObjectPrefab = info.revealObjectPrefab;

		spawned3DModel = Instantiate( revealObjectPrefab ) as GameObject;
		spawned3DModel.AddComponent<EditorLoadBundleShaders>();
		SetLayerRecursively( spawned3DModel, LayerMask.NameToLayer( "RevealEffect" ) );
		spawned3DModel.transform.parent = fingerPaintingModels;

		// For some reason auto play animation is set to true and they forgot to turn off
		if( pictureId.ToString().Contains("Doll") && !pictureId.ToString().Contains("Castle"))
		{
				spawned3DModel.GetComponent<Animation>().playAutomatically = false;
		}

		if (spawned3DModel.name.Contains("Cat01HighPolySideProject2UVs"))
		{
			Animation anim = spawned3DModel.GetComponentInChildren<Animation>();
			if (anim != null)
			{
				anim.Play( "Frame801" );
				anim[ "Frame801" ].time = 5.0f;
			}
		}

		spawned3DModel.transform.HideChildCameraTransformNulls();
		Transform cameraObject = SearchHierarchyForBone( spawned3DModel.transform, "uvCamera" );
		if (cameraObject == null)
			cameraObject = SearchHierarchyForBoneNameStartingWith( spawned3DModel.transform, "Paint_Cam_" );
		Debug.Log( "Found paint camera on node: " + cameraObject.name );
		GameObject spawnedCameraGO = new GameObject( "Unity UV Camera" );
		spawnedCameraGO.AddComponent<Camera>();
		spawnedCamera = spawnedCameraGO.GetComponent<Camera>();

		float depth = UICamera.FindCameraForLayer( gameObject.layer ).GetComponent<Camera>().depth;

		spawnedCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		spawnedCamera.GetComponent<Camera>().orthographic = true;
		spawnedCamera.GetComponent<Camera>().depth = depth + 10.0f;
		spawnedCamera.GetComponent<Camera>().orthographicSize = info.revealMayaOrthoCameraWidth / 2.0f;
		spawnedCamera.GetComponent<Camera>().rect = GetFingerPaintingPlaneViewportRect();
		spawnedCamera.GetComponent<Camera>().nearClipPlane = 0.01f;
		spawnedCamera.GetComponent<Camera>().farClipPlane = 1000.0f; // computed later

		spawnedCamera.transform.parent = cameraObject;
		spawnedCamera.transform.localRotation = Quaternion.Euler( 0, -90, 0 );
		spawnedCamera.transform.localPosition = Vector3.zero;

		int bkgGeoStickerLayer = 1 << LayerMask.NameToLayer( "GeometryStickers" );
		int fxLayer = 1 << LayerMask.NameToLayer( "RevealEffect" );

		spawnedCamera.GetComponent<Camera>().cullingMask = fxLayer | bkgGeoStickerLayer;

		SceneManager.SceneId packId = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).packId;
		if ( packId == SceneManager.SceneId.MMGP || packId == SceneManager.SceneId.MMCHKitchen || packId == SceneManager.SceneId.MMCHGarden )
		{
			// A crazy hack for grumpy grill where non initial artboards (ABs) don't look right even though they work
			// on the coloring page (the same exported set but different ABs) No one knows why!?
			spawnedCamera.orthographicSize *= 0.25f;
		}

		// Compute depth bounds for minimum near clip plane distance
		ComputeSpawnedCameraDepthBounds();

		spawnedCamera.transform.parent = fingerPaintingModels.transform;

		// Set up the effect camera
		var effectCamera = new GameObject("RevealEffectCamera");
		effectCamera.transform.parent = spawnedCamera.transform;
		effectCamera.transform.localPosition = new Vector3(2000,0,0);
		effectCamera.transform.localRotation = Quaternion.identity;
		effectCamera.transform.localScale = Vector3.one;
		effectCamera.gameObject.AddComponent<Camera>();
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera.GetComponent<Camera>().depth = depth + 10.0f + 1.0f;
		effectCamera.GetComponent<Camera>().rect = GetFingerPaintingPlaneViewportRect();
		effectCamera.GetComponent<Camera>().nearClipPlane = 0.01f;
		effectCamera.GetComponent<Camera>().farClipPlane = 100.0f;
		effectCamera.GetComponent<Camera>().cullingMask = ~(1<<LayerMask.NameToLayer("NGUI"));


		Transform lightRigToCopy = transform.parent.Find("RevealLightRig");

		grabbedLightRig = NGUITools.AddChild(spawnedCamera.gameObject, lightRigToCopy.gameObject).transform;
		Light [] lights = grabbedLightRig.GetComponentsInChildren<Light>();
		
		foreach(var l in lights)
		{
			l.enabled = true;
		}
		NGUITools.SetActive(grabbedLightRig.gameObject, false);
		grabbedLightRig.localRotation = Quaternion.Euler(Vector3.zero);
		NGUITools.SetActive(grabbedLightRig.gameObject, true);
       

		if (info.isSnowman)
		{
			spawned3DModel.GetComponent<Animation>().Stop();
			GeometryStickerManager.instance.DeserializeStickers(spawned3DModel.transform);
			GeometryStickerManager.instance.EnableUIComponents(true);
			GeometryStickerManager.instance.GetComponent<ScreenRaycaster>().Cameras = new Camera[1]{spawnedCamera};

			Renderer [] renderers = spawned3DModel.GetComponentsInChildren<Renderer>();
			foreach( var r in renderers )
			{
				if(r.GetComponent<GeometrySticker>() == null)
					r.enabled = false;
			}

			geoStickerBackground = NGUITools.AddChild(spawnedCamera.gameObject, geometryStickerBackgroundPlanePrefab);

			geoStickerBackground.transform.localEulerAngles = new Vector3(0, 0, 0);
			// we want the background to be at the far clip plane distance
			geoStickerBackground.transform.localPosition = new Vector3(0,0, spawnedCamera.farClipPlane);
			geoStickerBackground.transform.localScale = new Vector3(2.0f * spawnedCamera.orthographicSize*spawnedCamera.aspect,2.0f * spawnedCamera.orthographicSize,1.0f);
			geoStickerBackground.layer = LayerMask.NameToLayer("GeometryStickers");
		}
		else
		{
			NGUITools.SetActive(spawned3DModel, false);
		}
	}

	void ApplySky ()
	{		
		mset.Sky[] skyComponent = NGUITools.FindActive<mset.Sky>();
		if (skyComponent.Length > 0) {
			skyComponent[0].Apply ();
		}
	}

	void OnEnable()
	{
		string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();

		ResetZoom();

        ApplySky();

		isInitialUpdate = true;

		isPolaroidCheck = false;

		bool isNewWrappingPaperLevel = pictureId == ColouringManager.PictureId.MMCHWinterGiftsLeft || pictureId == ColouringManager.PictureId.MMCHWinterGiftsRight;

		ToolbarOption option = wrappingPaperTool.GetComponent<ToolbarOption>();
		wrappingPaperTool.GetComponent<ToolbarOption>().optionSet = isNewWrappingPaperLevel ? WheelSelectorRotate.WheelToolOptionSet.WrappingPaperMMPNP : WheelSelectorRotate.WheelToolOptionSet.WrappingPaperMMCH;
		if( wrappingPaperTool.GetComponent<UIToggle>().value )
			option.wheelSelector.OnToolOptionActivate( option.optionSet );


		NGUITools.SetActive( confirmClearPopup, false );

		EasyTouch.On_TouchStart += OnFingerDown;
		EasyTouch.On_TouchUp += OnFingerUp;
		EasyTouch.On_TouchDown += OnFingerMove;

		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_SimpleTap += On_SimpleTap;
		EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
		EasyTouch.On_TouchDown2Fingers += On_TouchDown2Fingers;

		zoom = 1.0f;
		zoomOffset = Vector2.zero;

		GetComponent<Renderer>().material.SetFloat( "_colouringStrength", 1.0f );
		GetComponent<Renderer>().material.color = Color.white;

		if (magnifierCheckbox)
		{
			magnifierCheckbox.value = false;
		}
		if (patternCheckbox)
		{
			patternCheckbox.value = false;
		}
		if (symmetryCheckbox)
		{
			symmetryCheckbox.value = false;
		}

		symmetryCheckbox.gameObject.SetActive( false );
		carvingTool.SetActive( false );
		snowmanTool.SetActive (false);

		if (trayUpAndDownCheckbox)
		{
			trayUpAndDownCheckbox.value = true;
			trayUpAndDownCheckbox.value = false;
		}

		NGUITools.SetActive( takePictureButton, false );
		NGUITools.SetActive( reverseCameraButton, false );
		magicWandProgressBar.gameObject.SetActive( true );

		LazyInitCameraTexture();

		if( TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).isSnowman)
		{
			int videoHasBeenPlayed = PlayerPrefs.GetInt ("SnowmanHasEverBeenUsed", 0);
			if (videoHasBeenPlayed == 0)
			{
				PlayerPrefs.SetInt ("SnowmanHasEverBeenUsed", 1);
				Debug.Log( "Time to play the iPhone snowman video" );
				string tutorialVideoPath = "Tutorials/" + snowmanTutorialMovie;
				if( Localization.language != "English")
				{
					tutorialVideoPath = tutorialVideoPath.Replace(".mp4", "_loc.mp4");
				}
				if(bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay"))
				{
					tutorialVideoPath = ColouringManager.GetWWWPrefixForStreamingAssets() + Application.persistentDataPath + "/" + tutorialVideoPath;
				}
				Handheld.PlayFullScreenMovie(tutorialVideoPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
			}
		}

		TypedSingleton<SceneManager>.Instance.ActivatePaintingMusic();

	}

	void OnDisable()
	{
		if (webcamTexture)
		{
			webcamTexture.Stop();
			NGUITools.Destroy( webcamTexture );
		}

		// HACK: since we are only saving at the end, this saves the drawing when you
		// press the back button.
		OnDrawingComplete( true );

		EasyTouch.On_TouchStart -= OnFingerDown;
		EasyTouch.On_TouchUp -= OnFingerUp;
		EasyTouch.On_TouchDown -= OnFingerMove;

		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
		EasyTouch.On_TouchDown2Fingers -= On_TouchDown2Fingers;

		Go.killAllTweensWithTarget(pivotTransform);

		if (fingerPaintingModels)
		{
			GameObject.Destroy(fingerPaintingModels.gameObject, 0);
			fingerPaintingModels = null;
		}

		if( grabbedLightRig != null)
		{
			Destroy(grabbedLightRig);
			grabbedLightRig = null;
		}
		
		if (spawned3DModel)
		{
			spawned3DModel.SetActive(false);
			GameObject.Destroy( spawned3DModel, 1 );
			spawned3DModel = null;
		}
		
		geoStickerBackground = null;

		DestroyAllocatedTextures();
		
	}


	float GetJigsawBrushSpacing(Brush currentBrush)
	{
		float cellSize = 192;
		float sizePDKTextureUsesForBrush = 256.0f;
		float gridAlignSpacing = cellSize / sizePDKTextureUsesForBrush;
		float effectiveSpacing = currentBrush.brushSpacing * gridAlignSpacing;
		return effectiveSpacing;
	}

	bool GetUVCoordFromScreenPos(Vector2 screenPos, out Vector2 uvCoord, Brush currentBrush)
	{
		Ray ray = uiCamera.ScreenPointToRay( screenPos );
		RaycastHit hit;

		bool okay;
		okay = this.ScreenToUVSpace( screenPos, out uvCoord );

		uvCoord *= zoom;
		uvCoord += zoomOffset;

		if (currentBrush != null && currentBrush.gridSpacing)
		{
			float effectiveSpacing = GetJigsawBrushSpacing(currentBrush);

			float halfSpacing = effectiveSpacing * 0.5f;

			float xRepeat = Mathf.Repeat(uvCoord.x, effectiveSpacing);
			float yRepeat = Mathf.Repeat(uvCoord.y, effectiveSpacing);
			
			uvCoord.x -= xRepeat;
			uvCoord.y -= yRepeat;
			
			uvCoord.x += halfSpacing;
			uvCoord.y += halfSpacing;
		}

		return okay;
	}

	int GetJigsawBrushIndexFromUVCoord(Brush currentBrush, ref Vector2 uvCoord)
	{
		float effectiveSpacing = GetJigsawBrushSpacing(currentBrush);

		float xsnapFloat = uvCoord.x / (effectiveSpacing);
		float ysnapFloat = uvCoord.y / (effectiveSpacing);
		
		Debug.Log("Drawing Jigsaw at integer: " + xsnapFloat + "," + ysnapFloat );
		
		int xIndexOffset = 0;

		// Y offset is already computed properly

		// X offsets:
		// 0, 1:	0		// 0 offset
		// 2, 3:	+2		// +2 offset
		// 4, 5:	0
		// 6, 7:   +2
		int xIntFloor = Mathf.RoundToInt(xsnapFloat - 0.5f);
		if (xIntFloor % 2 != 0)
		{
			uvCoord.x -= effectiveSpacing;
			xIndexOffset += 2;
		}

		int yIntFloor = Mathf.RoundToInt(ysnapFloat - 0.5f);
		if (yIntFloor % 2 != 0)
		{
			uvCoord.y -= effectiveSpacing;
			xIndexOffset += 1;
		}

		return xIndexOffset;
	}


	public UITexture[] webcams;

	public static Camera FindGlobalUICameraWhenItMayBeDisabled( Transform t )
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>( t.transform );
		return root.GetComponentInChildren<UICamera>().GetComponent<Camera>();
	}

	public void SetInstance()
	{
		if (instance == this)
			return;

		if (instance == null)
		{
			instance = this;
			UnityEngine.Debug.Log( "Fingerpainting instance is now: " + this.name );
		}
		else
		{
			UnityEngine.Debug.LogError( "Multiple fingerpainting instances detected. Not supported." );
		}
	}

	public ButtonSetBrushSize defaultBrushButton;
	public ButtonSetBrushSize magicPaintingButton;
	public ButtonSetBrushSize cameraButton;

	void Awake()
	{
		SetInstance();

		Debug.Log( "Finding UICamera for layer: " + LayerMask.LayerToName( this.gameObject.layer ) );
		uiCamera = FindGlobalUICameraWhenItMayBeDisabled( transform );
		Debug.Log( "Found UICamera at: " + uiCamera.name );

		for (int i = 0; i < 13; ++i)
		{
			colourSets.Add( new ColourSet() );
		}

		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			Application.targetFrameRate = 60;
		}

		// 81 websafe colors
		char[] websafeSeparators = new char[] { ' ', ',', '.', ':', '\t', '\n' };
		string[] webSafe81ColourTextSplit = webSafe81ColourText.Split( websafeSeparators );

		List<Color> webSafeHexIncludingZeros = new List<Color>();

		foreach (string s in webSafe81ColourTextSplit)
		{
			if (s.Length == 6)
			{
				webSafeHexIncludingZeros.Add( NGUITools.ParseColor( s, 0 ) );
			}
		}

		webSafe81Colours = webSafeHexIncludingZeros.ToArray();

		// all except the first row (starts at the second row), one colour set per column

		for (int s = 0; s < 9; ++s)
		{
			colourSets[ s ].colours = new Color[ 8 ];

			for (int i = 0; i < 8; ++i)
			{
				colourSets[ s ].colours[ i ] = webSafe81Colours[ (i + 1) * 9 + s ];
			}

			// default base colour to 3
			colourSets[ s ].baseColourIndex = s == 1 ? 4 : 3;
		}

		// the next two colour sets are white to black, and black to gray
		Color32 c32white = new Color32( 255, 255, 255, 255 );
		Color32 c32black = new Color32( 0, 0, 0, 255 );
		Color32 c32gray = new Color32( 127, 127, 127, 255 );

		colourSets[ 9 ].colours = new Color[ 8 ];

		for (int i = 0; i < 8; ++i)
		{
			colourSets[ 9 ].colours[ i ] = Color32.Lerp( c32white, c32black, (float)i / 7.0f );
		}
		colourSets[ 9 ].baseColourIndex = 6;

		colourSets[ 10 ].colours = new Color[ 8 ];

		for (int i = 0; i < 8; ++i)
		{
			colourSets[ 10 ].colours[ i ] = Color32.Lerp( c32black, c32gray, (float)i / 7.0f );
		}
		colourSets[ 10 ].baseColourIndex = 2;

		// dark gray to silver
		Color32 c32hiresblack = new Color32( 51, 51, 51, 255 );
		Color32 c32hiresSilver = new Color32( 204, 204, 204, 204 );

		colourSets[ 11 ].colours = new Color[ 8 ];

		for (int i = 0; i < 8; ++i)
		{
			colourSets[ 11 ].colours[ i ] = Color32.Lerp( c32hiresblack, c32hiresSilver, (float)i / 7.0f );
		}
		colourSets[ 11 ].baseColourIndex = 3;


		colourSets[ 12 ].colours = new Color[ 1 ];
		colourSets[ 12 ].colours[ 0 ] = new Color32( 255, 255, 255, 0 );
		colourSets[ 12 ].baseColourIndex = 0;
	}

	void CheckForPolaroid()
	{
		if (!isPolaroidCheck)
		{
			if (pictureId.ToString().Contains("Polaroid"))
			{
				cameraButton.GetComponent<UIToggle>().value = true;
			}
			isPolaroidCheck = true;
		}
	}

	void CheckForAndPlayCarvingMovie()
	{
		var colouringInfo = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId);

		bool isCarvingPicture = colouringInfo.isCarveable;
		bool isGardenPumpkin = pictureId.ToString().Contains("GardenPumpkin");
		bool isCarveableSnowflakePicture = pictureId.ToString().Contains("Snowflake");

 		if ( isCarvingPicture && !isCarveableSnowflakePicture )
		{
			if (isInitialUpdate)
			{
				magicPaintingButton.GetComponent<UIToggle>().value = true;

				string keyToUse = isGardenPumpkin ? "MinnieVideoHasEverBeenPlayed" : "MickeyVideoHasEverBeenPlayed";
				int videoHasBeenPlayed = PlayerPrefs.GetInt (keyToUse, 0);
				if (videoHasBeenPlayed == 0)
				{
					PlayerPrefs.SetInt (keyToUse, 1);
					Debug.Log( "Time to play the iPhone carving video: " + keyToUse );
					
					string moveToUse = isGardenPumpkin ? minnieCarvingTutorialMovie : mickeyCarvingTutorialMovie;

					string tutorialVideoPath = "Tutorials/" + moveToUse;
					if( Localization.language != "English")
					{
						tutorialVideoPath = tutorialVideoPath.Replace(".mp4", "_loc.mp4");
					}

                    string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
					if (bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay") )
					{
						tutorialVideoPath = ColouringManager.GetWWWPrefixForStreamingAssets() + Application.persistentDataPath + "/" + tutorialVideoPath;
					}
					Handheld.PlayFullScreenMovie(tutorialVideoPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
				}
				
				isInitialUpdate = false;
			}
		}
		else if ( isCarvingPicture && isCarveableSnowflakePicture)
		{
			
			if (isInitialUpdate)
			{
				magicPaintingButton.GetComponent<UIToggle>().value = true;

				string videoKeyToUse = "SnowflakeTutorialHasEverBeenPlayed";
				int videoHasBeenPlayed = PlayerPrefs.GetInt (videoKeyToUse, 0);

				if (videoHasBeenPlayed == 0)
				{
					PlayerPrefs.SetInt (videoKeyToUse, 1);
					Debug.Log( "Time to play the iPhone carving video: " + videoKeyToUse );
					string moveToUse = snowflakeTutorialMovie;

					string tutorialVideoPath = "Tutorials/" + moveToUse;

					string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
					if (bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay") )
					{
						tutorialVideoPath = ColouringManager.GetWWWPrefixForStreamingAssets() + Application.persistentDataPath + "/" + tutorialVideoPath;
					}
					Handheld.PlayFullScreenMovie(tutorialVideoPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
				}
				
				isInitialUpdate = false;
			}


		}

	}

	void Update()
	{
		// brush changing needs to be done when it is toggled because we need if .. else tests

		activeBrush = ButtonSetBrushSize.GetActiveBrushTool();

		if (activeBrush == null)
		{
			defaultBrushButton.GetComponent<UIToggle>().value = true;
		}

		ButtonSetBrushSize currentBrushTool = ButtonSetBrushSize.GetActiveBrushTool();

		bool startCamera = currentBrushTool.Brush.isCamera;

		if (startCamera)
		{
			StartCamera();
		}
		else
		{
			StopCamera();
		}

		bool snowmanMode = currentBrushTool.Brush.isSnowmanTool;

		if (geoStickerBackground != null) geoStickerBackground.SetActive(snowmanMode);

		bool geoToolMode = currentBrushTool.Brush.isGeoSticker;
		if (geoStickerBackground != null && (TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio) )
			geoStickerBackground.SetActive( geoToolMode );

		bool showSymmetryCheckbox = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).isSymmetrical;

		if (showSymmetryCheckbox && isInitialUpdate)
		{
			int videoHasBeenPlayed = PlayerPrefs.GetInt ("SymmetryHasEverBeenUsed", 0);
			if (videoHasBeenPlayed == 0)
			{
				PlayerPrefs.SetInt ("SymmetryHasEverBeenUsed", 1);

				string tutorialVideoPath = "Tutorials/" + symmetryTutorialMovie;
				if( Localization.language != "English")
				{
					tutorialVideoPath = tutorialVideoPath.Replace(".mp4", "_loc.mp4");
				}
                 string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
				if (bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay") )
				{
					tutorialVideoPath = ColouringManager.GetWWWPrefixForStreamingAssets() + Application.persistentDataPath + "/" + tutorialVideoPath;
				}

				Debug.Log( "Time to play the iPhone symmetry video" );
				Handheld.PlayFullScreenMovie(tutorialVideoPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
			}
			
			isInitialUpdate = false;
		}

		CheckForAndPlayCarvingMovie();
		
		CheckForPolaroid();
		
		symmetryCheckbox.gameObject.SetActive( showSymmetryCheckbox );

		bool showCarvingTool = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).isCarveable;

		var colouringInfo = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId);

		bool showSnowflakeTool = colouringInfo.isCarveable && pictureId.ToString().Contains("Snowflake");

		bool showSnowmanTool = colouringInfo.isSnowman;

		if( snowflakeTool != null )
		{
			snowflakeTool.SetActive( showSnowflakeTool );
		}
		if (!showSnowflakeTool)
		carvingTool.SetActive (showCarvingTool);

		snowmanTool.SetActive (showSnowmanTool);

		Vector4 zoomScaleOffset = new Vector4( this.zoom, this.zoom, zoomOffset.x, zoomOffset.y );
		GetComponent<Renderer>().material.SetVector( "_zoomScaleOffset", zoomScaleOffset );
	}

	public int currentBrushIndex;
	
	public void OnClickMagic(ButtonPaintingDone caller)
	{
		ResetZoom();
		Analytics.DMOAnalyticsGameAction( "objects", this.pictureId.ToString().ToLower() + "_magicwand", String.Empty, String.Empty );

		OnDrawingComplete( false );

        ApplySky();

		Go.killAllTweensWithTarget(pivotTransform);
		Go.killAllTweensWithTarget(rightSideControls);

		if (spawned3DModel == null)
		{
			caller.ExecuteSwitchMenu();
			return;
		}

		// Trigger Effect
		Camera spawnedCamera = this.spawnedCamera.GetComponent<Camera>();
		Camera revealEffectCamera = this.spawnedCamera.transform.Find("RevealEffectCamera").GetComponent<Camera>();
		bool useHighResEffect = true;
		Vector2 revealEffectScreenPos = useHighResEffect ? highResRevealEffectScreenPos : lowResRevealEffectScreenPos;

		GameObject particleEffect = useHighResEffect ? highResrevealEffect : lowResRevealEffect;
		
		particleEffect = Resources.Load<GameObject>(revealEffectPath);

		Vector2 revealEffectScreenPixelPos = new Vector2(revealEffectCamera.pixelWidth * revealEffectScreenPos.x, revealEffectCamera.pixelHeight * revealEffectScreenPos.y);
		Ray ray = revealEffectCamera.GetComponent<Camera>().ScreenPointToRay(revealEffectScreenPixelPos);
		Vector3 origin = ray.origin + spawnEffectDistanceFromCamera * ray.direction;

		if(particleEffect != null)
		{
			GameObject go = Instantiate(particleEffect, origin, Quaternion.identity) as GameObject;
			go.layer = 20;
		}

		NGUITools.SetActive(spawned3DModel, true);

		ColouringManager.ColouringInfo colouringInfo = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId);
        
		float revealRotationDegrees = colouringInfo.revealRotationDegrees;
		pivotTransform = spawned3DModel.transform;

		// Apply toykins base sky so that it doesn't override reveal effects...
		mset.Sky[] skyComponent = NGUITools.FindActive<mset.Sky>();
		if (skyComponent.Length > 0 && spawned3DModel!=null)
		{
			foreach (Renderer r in spawned3DModel.GetComponentsInChildren<Renderer>(true))
			{
				skyComponent[0].Apply (r);
			}
		} 

		Renderer rend = spawned3DModel.GetComponentInChildren<Renderer>();
		if (rend)
		pivotTransform = rend.transform;

		if (colouringInfo.revealRotationBone != string.Empty)
		{
			if (colouringInfo.revealRotationBone.Contains( "/" ))
			{
				pivotTransform = spawned3DModel.transform.Find( colouringInfo.revealRotationBone );
			}
			else
			{
				pivotTransform = FingerPainting.SearchHierarchyForBone( spawned3DModel.transform, colouringInfo.revealRotationBone );
			}
		}

		Debug.Log( "Pivot Transform is: " + pivotTransform.name );

		if (colouringInfo.revealAnimationName != string.Empty)
		{
			spawned3DModel.GetComponent<Animation>().Play( colouringInfo.revealAnimationName );
		}

		TweenConfig tConfig = new TweenConfig();

		int iterations = colouringInfo.revealRotationPingPong ? 2: 1;
		tConfig = tConfig.localRotation(new Vector3(0, revealRotationDegrees, 0), true);
		tConfig = tConfig.setIterations(iterations, LoopType.PingPong);
		if (revealRotationDegrees == 0)
		{
			tConfig = new TweenConfig().localPosition(new Vector3(0, 0, 0), true);
		}

		if (pictureId == ColouringManager.PictureId.MMCHWinterSleigh)
		{
			tConfig = new TweenConfig().localPosition( new Vector3( 3.0f, 0.0f, 0.0f ), true );
		}

		Tween crossFadeToIdleAnim = new Tween(pivotTransform, (3.0f / iterations), tConfig);
		Tween goBackToStart = new Tween(pivotTransform, 0.1f, tConfig);
		goBackToStart.setOnCompleteHandler(
			(AbstractTween thisTween) =>
			{
				spawned3DModel.GetComponent<Animation>().CrossFadeQueued("WalkNormal", 0.3f, QueueMode.PlayNow);
			}
		);

		TweenConfig tConfigZoom = new TweenConfig();
		tConfigZoom = tConfigZoom.localPosition(new Vector3(0, 0, 5), true);
		Tween zoomIn = new Tween(pivotTransform, 2.0f, tConfigZoom);

		UICamera uiCamera = NGUITools.FindInParents<UICamera>( gameObject );
		bool prevUseMouseValue = uiCamera.useMouse;
		bool prevUseTouchValue = uiCamera.useTouch;

		uiCamera.useMouse = false;
		uiCamera.useTouch = false;

		TweenChain tweenChain = new TweenChain();

		if (pivotTransform.name.Contains("Mickey"))
		{
			tweenChain.appendDelay(3.0f);
			tweenChain.append(crossFadeToIdleAnim);
		}
		else
		{
			tweenChain.appendDelay(1.0f);
			if (pictureId != ColouringManager.PictureId.MMCHKitchenKettle)
			tweenChain.append(crossFadeToIdleAnim);
		}
		tweenChain.appendDelay( colouringInfo.revealChainEndDelay );

		Vector3 rightSideControlsPosition = rightSideControls.transform.position;

		tweenChain.setOnCompleteHandler(
			(AbstractTween thisTween) =>
			{
				// re-enable NGUI interaction
				uiCamera.useMouse = prevUseMouseValue;
				uiCamera.useTouch = prevUseTouchValue;

				// restore right hand side controls
				rightSideControls.transform.position = rightSideControlsPosition;

				caller.ExecuteSwitchMenu();
			}
		);

		tweenChain.play();
		rightSideControls.transform.positionTo(2.0f, new Vector3( 2.0f, 0.0f, 0.0f), true);

		// Hide Paint
		GetComponent<Renderer>().material.SetFloat( "_colouringStrength", 0 );
		GetComponent<Renderer>().material.SetTexture( "_PrePaintedLinesTex", blankPrePaintedTexture );

		if (colouringInfo.isCarveable && !pictureId.ToString().Contains("Snowflake") )
		{
			GetComponent<Renderer>().material.colorTo(0.5f, Color.black, MaterialColorType.Color);
		}
        else if (colouringInfo.isCarveable && pictureId.ToString().Contains("Snowflake"))
        {
            GetComponent<Renderer>().material.colorTo(0.5f, snowflakeBackgroundColour, MaterialColorType.Color);
			GetComponent<Renderer>().material.SetTexture("_LinesTex", TypedSingleton<ColouringManager>.Instance.whiteTexture);
        }
		else if( colouringInfo.isSnowman )
		{
			Renderer [] renderers = spawned3DModel.GetComponentsInChildren<Renderer>(true);
			foreach( Renderer r in renderers )
			{
				r.enabled = true;
			}
			GetComponent<Renderer>().material.colorTo(0.5f, snowmanBackgroundColour, MaterialColorType.Color);
		}

		SerializeSnowman();

		NGUITools.PlaySound( colouringInfo.revealAudioClip );
	}

	void SerializeSnowman()
	{
		if (TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).isSnowman)
		{
			GeometryStickerManager.instance.EnableUIComponents(false);
			GeometryStickerManager.instance.SerializeStickers(spawned3DModel.transform);
		}
	}

	public Texture2D OnDrawingComplete(bool saveToDisc = true)
	{
		if(saveToDisc)
			SerializeSnowman();

		newlyPaintedObject = instance.pictureId;
		RenderTexture currentPrevRenderTexture = GetComponent<Camera>().targetTexture;
		RenderTexture prev = RenderTexture.active;
		RenderTexture.active = currentPrevRenderTexture;

		// would be better to save RGB
		if (copiedTexture2D == null)
		{
			copiedTexture2D = new Texture2D( currentPrevRenderTexture.width, currentPrevRenderTexture.height, TextureFormat.ARGB32, false );
			copiedTexture2D.filterMode = FilterMode.Bilinear;
			copiedTexture2D.name = "FingerPaintingCopiedTex2D";
		}
		copiedTexture2D.ReadPixels( new Rect( 0, 0, currentPrevRenderTexture.width, currentPrevRenderTexture.height ), 0, 0 );
		copiedTexture2D.Apply();
		copiedTexture2D.name = "OnDrawingComplete_" + this.pictureId.ToString();

		RenderTexture.active = prev;
		
		ColouringManager colouringManager = TypedSingleton<ColouringManager>.Instance;
		colouringManager.UpdateColouredImage( pictureId, copiedTexture2D, magicWandProgressBar.currentValue, saveToDisc);

		return copiedTexture2D;
	}

	// for jigsaw centering problem
	void DrawQuad(Vector2 pos, float size, Color colour, bool correctAspectRadio)
	{
		float sizeY = size;
		float sizeX = correctAspectRadio ? size * canvasHeight / canvasWidth : size;

		GL.TexCoord2(0f, 0f);
		GL.Vertex3(pos.x - sizeX, pos.y - sizeY, videoDepth);

		GL.TexCoord2(1f, 0f);
		GL.Vertex3(pos.x + sizeX, pos.y - sizeY, videoDepth);

		GL.TexCoord2(1f, 1f);
		GL.Vertex3(pos.x + sizeX, pos.y + sizeY, videoDepth);

		GL.TexCoord2(0f, 1f);
		GL.Vertex3(pos.x - sizeX, pos.y + sizeY, videoDepth);
	}

	public void SetIsNewlyPainted()
	{
		isNewPainting = true;
	}

	public bool GetIsNewPainting()
	{
		return isNewPainting;
	}

	public ColouringManager.PictureId GetNewlyPainted()
	{
		isNewPainting = false;
		return newlyPaintedObject;
	}

	void DrawCameraPictureQuad(Vector2 pos, float size, Color colour)
	{
		int source_width = webcamTexture.width;
		int source_height = webcamTexture.height;

		float target_width = Mathf.NextPowerOfTwo( source_width );
		float target_height = Mathf.NextPowerOfTwo( source_height );

		Debug.Log( "Camera width: " + source_width + "x" + target_width );

		Vector2 scale = new Vector2( (float)source_width / target_width, (float)source_height / target_height );

		Vector2 offset = new Vector2( 0.0f, 0.0f );

		Vector2[] uvCoords = new Vector2[4] { new Vector2( 0, 0 ), new Vector2( 1, 0 ), new Vector2( 1, 1 ), new Vector2( 0, 1 ) };

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (webcamTexture.videoRotationAngle != 180)
			{
				offset.y = (float)(source_height) / target_height;
				scale.y = -scale.y;
			}
			else
			{
				Debug.Log( "I AM UPSIDE DOWN!" );
				// rotate the uvCoords around x axis to correct
				Vector2 tmp;
				tmp = new Vector2();

				// 2 <--> 3
				tmp = uvCoords[2];
				uvCoords[ 2 ] = uvCoords[ 3 ];
				uvCoords[ 3 ] = tmp;

				// 0 <--> 1
				tmp = uvCoords[ 0 ];
				uvCoords[ 0 ] = uvCoords[ 1 ];
				uvCoords[ 1 ] = tmp;
			}
		}

		// not tested
		else if (Application.platform == RuntimePlatform.Android)
		{
			if (webcamTexture.videoRotationAngle == 180)
			{
				offset.y = (float)(source_height) / target_height;
				scale.y = -scale.y;
			}
		}

		for (int i = 0; i < uvCoords.Length; ++i)
		{
			uvCoords[ i ] = Vector2.Scale( uvCoords[ i ], scale ) + offset;
		}

		GL.TexCoord2( uvCoords[ 0 ].x, uvCoords[ 0 ].y );
		GL.Vertex3( pos.x - size, pos.y - size, videoDepth );

		GL.TexCoord2( uvCoords[ 1 ].x, uvCoords[ 1 ].y );
		GL.Vertex3( pos.x + size, pos.y - size, videoDepth );

		GL.TexCoord2( uvCoords[ 2 ].x, uvCoords[ 2 ].y );
		GL.Vertex3( pos.x + size, pos.y + size, videoDepth );

		GL.TexCoord2( uvCoords[ 3 ].x, uvCoords[ 3 ].y );
		GL.Vertex3( pos.x - size, pos.y + size, videoDepth );

	}

	float spawnSize = 0.5f;

	float videoDepth = 0.5f;

	Queue<Stroke> strokesToRender = new Queue<Stroke>();

	List<Stroke> drawingHistory = new List<Stroke>();
	List<Stroke> redoHistory = new List<Stroke>();

	void AddQuadToArrays(Vector2 pos, float size, Color colour,
	                    List<Vector3> vtxsList, List<Vector2> uvsList, List<Color32> colors32, List<int> idxsList, List<Vector2> timeUV2List)
	{
		spawnSize = size * 0.4f;

		int indexOffset = vtxsList.Count();

		vtxsList.Add( new Vector3( pos.x - size, pos.y - size, videoDepth ) );
		vtxsList.Add( new Vector3( pos.x + size, pos.y + size, videoDepth ) );
		vtxsList.Add( new Vector3( pos.x + size, pos.y - size, videoDepth ) );
		vtxsList.Add( new Vector3( pos.x - size, pos.y + size, videoDepth ) );

		uvsList.Add( new Vector2( 0, 0 ) );
		uvsList.Add( new Vector2( 1, 1 ) );
		uvsList.Add( new Vector2( 1, 0 ) );
		uvsList.Add( new Vector2( 0, 1 ) );

		for (int i = 0; i < 4; ++i)
		{
			colors32.Add( colour );
		}

		for (int i = 0; i < 4; ++i)
		{
			timeUV2List.Add( new Vector2( Time.time, 0.0f ) );
		}

		float currentTime = Time.time;
		for (int i = 0; i < vtxsList.Count(); i += 4)
		{
			// find center lerp point of the quad
			Vector3 centerLerp = Vector3.Lerp( vtxsList[ i ], vtxsList[ i + 1 ], 0.5f );
			float lerpStartTime = timeUV2List[ i ].x;
			float timeDifference = currentTime - lerpStartTime;
			timeDifference = Mathf.Clamp01( timeDifference );

			// we want to get a position between the smallest preset size
			// and target size, depending on how old the spawn is.
            // roll out the little stamp rolling thing
			float extent = Mathf.Lerp(spawnSize, size, timeDifference);

			vtxsList[ i ] = new Vector3( centerLerp.x - extent, centerLerp.y - extent, videoDepth );
			vtxsList[ i + 1 ] = new Vector3( centerLerp.x + extent, centerLerp.y + extent, videoDepth );
			vtxsList[ i + 2 ] = new Vector3( centerLerp.x + extent, centerLerp.y - extent, videoDepth );
			vtxsList[ i + 3 ] = new Vector3( centerLerp.x - extent, centerLerp.y + extent, videoDepth );
		}

		idxsList.Add( indexOffset );
		idxsList.Add( indexOffset + 1 );
		idxsList.Add( indexOffset + 2 );

		idxsList.Add( indexOffset + 1 );
		idxsList.Add( indexOffset );
		idxsList.Add( indexOffset + 3 );
	}

	void AddQuadToMesh(Vector2 pos, float size, Color colour, Mesh m)
	{
		List<Vector3> vtxs = m.vertices.ToList();
		List<Vector2> uvs = m.uv.ToList();
		List<Color32> colors32 = m.colors32.ToList();
		List<int> tris = m.triangles.ToList();
		List<Vector2> timeUV2 = m.uv2.ToList();


		AddQuadToArrays( pos, size, colour, vtxs, uvs, colors32, tris, timeUV2 );

		m.vertices = vtxs.ToArray();
		m.uv = uvs.ToArray();
		m.colors32 = colors32.ToArray();
		m.triangles = tris.ToArray();
		m.uv2 = timeUV2.ToArray();
	}

	void RefreshStrokeMesh(Mesh m, float size)
	{
		List<Vector3> vtxs = m.vertices.ToList();
		List<Vector2> uvs = m.uv.ToList();
		List<Color32> colors32 = m.colors32.ToList();
		List<int> tris = m.triangles.ToList();
		List<Vector2> timeUV2 = m.uv2.ToList();

		float currentTime = Time.time;
		for (int i = 0; i < vtxs.Count(); i += 4)
		{
			// find center lerp point of the quad
			Vector3 centerLerp = Vector3.Lerp( vtxs[ i ], vtxs[ i + 1 ], 0.5f );
			float lerpStartTime = timeUV2[ i ].x;
			float timeDifference = currentTime - lerpStartTime;
			timeDifference = Mathf.Clamp01( timeDifference );

			// we want to get a position between the smallest preset size
			// and target size, depending on how old the spawn is.
			float extent = Mathf.Lerp( spawnSize, size, timeDifference );

			vtxs[ i ] = new Vector3( centerLerp.x - extent, centerLerp.y - extent, videoDepth );
			vtxs[ i + 1 ] = new Vector3( centerLerp.x + extent, centerLerp.y + extent, videoDepth );
			vtxs[ i + 2 ] = new Vector3( centerLerp.x + extent, centerLerp.y - extent, videoDepth );
			vtxs[ i + 3 ] = new Vector3( centerLerp.x - extent, centerLerp.y + extent, videoDepth );
		}

		m.vertices = vtxs.ToArray();
		m.uv = uvs.ToArray();
		m.colors32 = colors32.ToArray();
		m.triangles = tris.ToArray();
		m.uv2 = timeUV2.ToArray();
	}

	public void Clear()
	{
		requireClear = ClearState.Clear;

		magicWandProgressBar.currentValue = 0;

		// Clear out the doodle history
		drawingHistory.Clear();
		redoHistory.Clear();

		// erase all the stickers
		GeometrySticker[] allStickers = NGUITools.FindActive<GeometrySticker>();
		foreach( GeometrySticker sticker in allStickers )
			Destroy(sticker.gameObject);

	}


    public void Save()
    {
		Analytics.DMOAnalyticsGameAction( "objects", this.pictureId.ToString().ToLower() + "_saved", String.Empty, String.Empty );

		Texture2D tex = OnDrawingComplete( false );
		Debug.Log( "saving to disk?" );
		TypedSingleton<ColouringManager>.Instance.SaveToDisc( tex, this.pictureId, true );
		imageSavedPopup.SetActive( true );
    }

    public void Rewind()
	{
		if (drawingHistory.Count > 0)
		{
			requireClear = ClearState.ClearToUndo;
			lock (strokesToRender)
			{
				for (int i = 0; i < drawingHistory.Count - 1; ++i)
				{
					strokesToRender.Enqueue( drawingHistory[ i ] );
				}
			}
			redoHistory.Add( drawingHistory[ drawingHistory.Count - 1 ] );
			drawingHistory.Clear();
		}
	}

	public void FastForward()
	{
		Debug.Log( "Redo" );
		lock (strokesToRender)
		{
			if (redoHistory.Count > 0)
			{
				strokesToRender.Enqueue( redoHistory[ redoHistory.Count - 1 ] );
				redoHistory.RemoveAt( redoHistory.Count - 1 );
			}
		}
	}

	// main loop
	void OnPostRender()
	{
		GL.PushMatrix();
		GL.LoadOrtho();

		if (requireClear > ClearState.DoNotClear)
		{
			Texture2D cachedTexture = this.originalLoadedPicture;
			if (cachedTexture != null && requireClear == ClearState.ClearToUndo)
			{
				undoClearMaterial.mainTexture = cachedTexture;
				undoClearMaterial.SetPass(0);

				GL.Begin(GL.QUADS);
				GL.Color(Color.white);

				DrawQuad( new Vector2( 0.5f, 0.5f ), 0.5f, Color.white, false );
				GL.End();
			}
			else
			{
				Color32 clearColour = new Color32(255, 255, 255, 255);
				if( TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio )
					clearColour.a = 0;

				GL.Clear(true, true, clearColour);
			}
			requireClear = ClearState.DoNotClear;
		}
		bool backgroundUpdated = false;

		lock (strokesToRender)
		{
			backgroundUpdated = false;
			while (strokesToRender.Count > 0)
			{
				Stroke s = strokesToRender.Dequeue();

				if (s.AllowMerge && 
				    drawingHistory.Count > 0 &&
				    drawingHistory[ drawingHistory.Count - 1 ].brushSize == s.brushSize &&
				    drawingHistory[ drawingHistory.Count - 1 ].brush.EqualityTestYesIKnowThisIsUgly( s.brush ))
				{
					drawingHistory[ drawingHistory.Count - 1 ].points.AddRange( s.points );
				}
				else
				{
					drawingHistory.Add( s );
				}

				brushMaterial.SetTexture( "_PatternTex", s.brush.patternTexture );
				brushMaterial.mainTexture = s.brush.brushTextures[ 0 ];

				brushMaterial.shader = s.brush.isFixedColour ? brushShaderNonTintable : brushShaderTintable;
				if(s.brush.overlayBlend)
				{
					brushMaterial.shader = brushShaderOverlay;
				}

                Material materialToUse;

				bool isCarvingTool = s.brush.isCarvingTool;

				if( isCarvingTool)
				{
					materialToUse = brushMaterialCarving;
				}
				else
				{
					bool isMagicBrush = s.brush.brushColour.a == 0.0f;
					if( isMagicBrush )
					{
						bool isCarvedObject = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).isCarveable;
						var magicMat = isCarvedObject ? brushMaterialMagicCarvedObject : brushMaterialMagic;
						materialToUse = magicMat;
					}
					else
					{
						materialToUse = brushMaterial;
					}
				}

                for (int p = 0; p < brushMaterial.passCount; ++p)
				{
					materialToUse.SetPass( p );
					GL.Begin( GL.QUADS );
					GL.Color( s.brush.brushColour );

					for (int i = 0; i < s.points.Count; ++i)
					{
						Vector2 uvCoordinate = s.points[ i ];
						if (webcamTexture != null && s.brush.brushTextures[ 0 ] == webcamTexture)
						{
							DrawCameraPictureQuad( uvCoordinate, s.brush.brushSize, s.brush.brushColour );
						}
						else
						{
							if (s.brush.brushTextures.Length > 1)
							{
								currentBrushIndex = 0;

								int brushOffset = GetJigsawBrushIndexFromUVCoord(s.brush, ref uvCoordinate);

								brushMaterial.mainTexture = s.brush.brushTextures[brushOffset];
								materialToUse.SetPass(p);
							}

							DrawQuad(uvCoordinate, s.brushSize, s.brush.brushColour, s.brush.correctAspectRatio);
						}
					}

					GL.End();
				}
			}
			if (!backgroundUpdated && lastStrokeMesh != null)
			{
				RefreshStrokeMesh( lastStrokeMesh, lastStrokeBrushSize );
			}
		} // end of lock

		GL.PopMatrix();
	}
}
