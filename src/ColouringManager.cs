/*
 * Keeps a singleton registry from each PictureId to a ColouringInfo, which holds that picture's
 * line art, reveal prefab and current coloured render texture. Start picks a state from the build
 * options and runs InitColouringManager. That coroutine clears the child objects, loads the
 * state's asset bundle through a per-path cache, adds the state's info prefab as a child, rebuilds
 * the dictionary from ColouringInfoData components, and restores each picture's saved PNG and
 * magic level. UpdateColouredImage is the write path: it blits the new picture, sets it on the
 * target materials, saves the magic level and the PNG, then raises OnColouredImageUpdated. Picture
 * and gallery folders carry a suffix from the active MMCHUpdateManager update, so each update
 * keeps its own saved files.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class ColouringManager : TypedSingleton<ColouringManager>
{
	/// <summary>
	/// The numeric values are used as indices into assetBundleNames and colouringInfoPrefabs, so
	/// values 0 to 4 here must stay in step with the five entries of each array.
	/// </summary>
	public enum ColouringManagerState
	{
		None = 0,
		Mickey = 1,
		Doc = 2,
		Sofia = 3,
		AR = 4,
	}

	/// <summary>
	/// Enum names, not numbers, end up in saved file names and in PlayerPrefs keys, and
	/// StringToPictureId parses those names back. Renaming a member therefore leaves its saved
	/// picture and magic level unfound. The values have large gaps, so nothing should index an
	/// array by them.
	/// </summary>
	public enum PictureId
	{
		// Scriptedfirstvoyage assets
		Cat = 0,
		Playroom = 1,
		Ball = 2,
		CatBed = 3,
		Door = 4,
		
		// Accessory
		Headphones = 100,
		Sunglasses = 101,
		BaseballCap = 102,
		Hairbow = 103,
		TopHat = 104,
		CowboyHat = 105,
		Goggles = 106,
		
		// 42201
        Rocket = 200, 
		Whiteboard = 201,
		Globe = 202,
		Bookshelf = 203,
		Trophy = 204,
		LabFlower = 205,
		Lion = 206,

	    //42716
        CatVariation1 = 10000,
		CatVariation2 = 10001,
		CatVariation3 = 10002,
		CatVariation4 = 10003,
		CatVariation5 = 10004,
		Elephant = 10005,
		Rhino = 10006,
		Tiger = 10007,

		//MMCH
		Mickey = 10008,		
		MMCHSofa = 10009,
		MMCHBeanbag = 10010,
		MMCHFlowerpot = 10011,
		MMCHShelf = 10012,
		MMCHShelf2 = 10013,
		MMCHLamp = 10014,
		MMCHClubhouseOuterWalls = 10015,
		MMCHAnywhereSwitch = 10016,
		MMCHDoor = 10017,
		MMCHJukebox = 10018,
		MMCHFishtank = 10019,
		MMCHGoldy = 10020,
		
		//MMCH Halloween
		MMCHBall = 10021,
		MMCHLivingRoomInner = 10022,
		
		MMCHLivingRoomBatLeft = 11000,
		MMCHLivingRoomBatRight = 11001,
		MickeyHalloween = 11002,
		MMCHLivingRoomPumpkinB = 11003,
		MMCHClubhouseLightswitch = 11004,

		MickeyWinter = 12000,
		MMCHWinterDoorWreath = 12001,
		MMCHWinterGarland = 12002,
		MMCHWinterChristmasTree = 12003,
		MMCHWinterMenorah = 12004,
		MMCHWinterWallWreath = 12005,
		MMCHWinterGiftsLeft = 12006,
		MMCHWinterGiftsRight = 12007,
		MMCHWinterGingerBreadHouse = 12008,
		MMCHWinterKwanzaaCandelabra = 12009,

		//Minnie
		Minnie = 20000,
		MMCHGardenBlanket = 20001,
		MMCHGardenBushDiamond = 20002,
		MMCHGardenBushRectangle = 20003,
		MMCHGardenBushTriangle = 20004,
		MMCHGardenButterfly = 20005,
		MMCHGardenCloud = 20006,
		MMCHGardenClubhouse = 20007,
		MMCHGardenFlowers = 20008,
		MMCHGardenPatch = 20009,
		MMCHGardenBasket = 20010,
		MMCHGardenShovelPail = 20011,
		MMCHGardenSky = 20012,
		MMCHGardenTree = 20013,
		MMCHGardenWagon = 20014,
		MMCHGardenWateringCan = 20015,
		MMCHGardenGround = 20016,

		HalloweenMMCHGardenBushDiamond = 20502,
		HalloweenMMCHGardenBushRectangle = 20503,
		HalloweenMMCHGardenBushTriangle = 20504,

		HalloweenMMCHGardenPatch = 20509,
		
		HalloweenMMCHGardenSky = 20512,
		HalloweenMMCHGardenTree = 20513,

		WinterMMCHGardenBushDiamond = 22502,
		WinterMMCHGardenBushRectangle = 22503,
		WinterMMCHGardenBushTriangle = 22504,
		WinterMMCHGardenPatch = 22509,
		WinterMMCHGardenClubhouse = 22507,
		WinterMMCHGardenGround = 22516,
		WinterMMCHGardenWateringCan = 22515,		

		MMCHGardenPumpkinA = 21000,
		MMCHGardenPumpkinB = 21001,
		MMCHGardenPumpkinC = 21002,
		MMCHGardenPumpkinA2 = 21003,
        MMCHGardenMoon = 21004,
		MinnieHalloween = 21005,

		MinnieWinter = 22000, 
		MMCHWinterSnowman = 22001, 
		MMCHWinterTrees = 22002, 
		MMCHWinterMiniTree = 22003, 
		MMCHWinterSleigh = 22004, 
		
		//Kitchen
		MMCHKitchenSoup = 30000,
		MMCHKitchenBread = 30001,
		MMCHKitchenCounter = 30002,
		MMCHKitchenCupboard1 = 30003,
		MMCHKitchenCupboard2 = 30004,
		MMCHKitchenFridge = 30005,
		MMCHKitchenPotsPans = 30006,
		MMCHKitchenSink = 30007,
		MMCHKitchenStove = 30008,
		MMCHKitchenKettle = 30009,
		MMCHKitchenWallFloor = 30010,

		MMCHKitchenPumpkinA = 31000,
		MMCHKitchenPumpkinC = 31001,
		MMCHKitchenBat = 31002,
	
		//DOC
		Doc = 100000,
		DocBed = 100001,
		DocBloodPressureCuff = 100002,
		DocBooBoos = 100003,
		DocBookshelf = 100004,
		DocChair = 100005,
		DocFloor = 100006,
		DocPictures = 100007,
		DocPolaroids = 100008,
		DocPoster = 100009,
		DocPullChart = 100010,

		DocScale = 100011,
		DocToolBench = 100012,
		
		DocWallBack = 100013,
		DocWallFront = 100014,
		DocWallLeft = 100015,
		DocWallRight = 100016,
		DocCeiling = 100017,

		DocBulletinBoard = 100018,
		DocSoapDispenser = 100019,
		DocLeftShelf = 100020,
		DocStairs = 100021,
		DocStepLadder = 100022,
		DocLambie = 100023,
		DocMarvin = 100024,
		DocEyeChart = 100025,
		DocStool = 100026,
		DocBeanbag = 100027,

		DocWRBulletinBoard = 100028,
		DocCoffeeTable = 100029,
		DocCouch = 100030,
		DocCubbyholes = 100031,
		DocDesk = 100032,
		DocWRDoor = 100033,
		DocWRDrawing = 100034,
		DocFishTank = 100035,
		DocMagRack = 100036,
		DocMobile = 100037,
		DocWRCeiling = 100038,
		DocWallCouch = 100039,
		DocWallDesk = 100040,
		DocWallDoor = 100041,
		DocWallStair = 100042,
		DocWRFloor = 100043,
		DocOttomans = 100044,
		DocPictureFrames = 100045,
		DocWindow1 = 100046,
		DocWindow2 = 100047,
		DocWindow3 = 100048,
	    
		//DOC Holiday
		DocHolidayStockings = 100049,
        DocHolidayERWreath = 100050,
        DocHolidayWRWreath = 100051,
        DocHolidayERGarland = 100052,
        DocHolidayWRGarland = 100053,
        DocHolidayMenorah = 100054,
        DocHolidayERLightswitch = 100055,
        DocHolidayWRLightswitch = 100056,
        DocHolidayERChristmasLights = 100057,
        DocHolidayKwaanza = 100058,
        DocHolidayERTree = 100059,
        DocHolidayWRTree = 100060,
        DocHolidayERPresents = 100061,
        DocHolidayWRPresents = 100062,
        DocHolidayGingerbreadHouse = 100063,
        DocHolidaySnowflake1 = 100064,
		DocHolidaySnowflake2 = 100065,
		DocHolidaySnowflake3 = 100066,
		DocHolidaySnowflake4 = 100067,
		DocHolidaySnowflake5 = 100068,

		PrincessDemo = 100069,

		CSFrozen1 = 100070,
		CSFrozen2 = 100071,
		CSFrozen3 = 100072,
		CSFrozen4 = 100073,
		CSFrozen5 = 100074,
		CSFrozen6 = 100075,
		CSPrincess1 = 100076,
		CSPrincess2 = 100077,
		CSPrincess3 = 100078,
		CSPrincess4 = 100079,
		CSPrincess5 = 100080,
		CSPrincess6 = 100081,
		CSBH6Test1 = 100082,
		DocHoliday = 100083,
		DocHalloweenPumpkinA = 100084,
		DocHalloweenPumpkinB = 100085,
		DocHalloweenPumpkinC = 100086,
		DocHalloweenBat = 100087,
		CSHiroTest = 100088,
		CSFrozenTest = 100089,
		CSPetTest = 100090,
		DocHalloweenBat2 = 100091,

		//SOFIA 2
		SofiaBRArmoire = 100092,
		SofiaBRPullRope = 100093,
		SofiaBRFloor = 100094,
		SofiaBRWritingDesk = 100095,
		SofiaBRWritingDeskChair = 100096,
		SofiaBRRoof = 100097,
		SofiaBRClosetDoor = 100098,
		SofiaBRTurretRoomWall = 100099,
		SofiaBRPillars = 100100,
		SofiaBRMainDoor = 100101,
		SofiaBRWindowNook = 100102,
		SofiaBRBigCurvedWall = 100103,
		SofiaBRVanity = 100104,
		SofiaBRVanityChair = 100105,
		SofiaBRDoorsWall = 100106,
		SofiaBRVanityWall = 100107,
		SofiaBRRug = 100108,
		SofiaBRFireplace = 100109,
		SofiaBRBed = 100110,
		SofiaBRDollCastle = 100111,
		SofiaBRQueenDoll = 100112,
		SofiaBRSquireDoll = 100113,
		SofiaBRKnightDoll = 100114,
		SofiaBRBluePrincessDoll = 100115,
		SofiaBRGreenPrincessDoll = 100116,
		SofiaBRKingDoll = 100117,
		SofiaBRYellowPrincessDoll = 100118,
		SofiaBRPinkPrincessDoll = 100119,
		SofiaBRWizardDoll = 100120,
		SofiaBRGuardDoll = 100121,
		SofiaBRToyChest = 100122,
		SofiaBRNightStand = 100123,

		Sofia = 100124, 
		SofiaBRClover = 100125,

		DocWRHallie = 100126,
		DocWRStuffy = 100127,
		SofiaCLAlchemyDesk = 100128,
		SofiaCLAlchemySet = 100129,
		SofiaCLAlchemyStool = 100130,
		SofiaCLAlchemyWalls = 100131,
		SofiaCLAlcoveCurtains = 100132,
		SofiaCLBarrel = 100133,
		SofiaCLBench = 100134,
		SofiaCLBookshelf = 100135,
		SofiaCLBottles = 100136,
		SofiaCLBroomBucket = 100137,
		SofiaCLColumn = 100138,
		SofiaCLDoor = 100139,
		SofiaCLFloor = 100140,
		SofiaCLGenerator = 100141,
		SofiaCLHangingCandle = 100142,
		SofiaCLPortrait = 100143,
		SofiaCLSecretaryDesk = 100144,
		SofiaCLSolarSystem = 100145,
		SofiaCLSpellBook = 100146,
		SofiaCLStairPillar = 100147,
		SofiaCLStairs = 100148,
		SofiaCLSunDecoration = 100149,
		SofiaCLTestTubes = 100150,
		SofiaCLTreeStump = 100151,
		SofiaCLWallPortrait = 100152,
		SofiaCLWallsAlcove = 100153,
		SofiaCLWallStairs = 100154,
		SofiaCLWallWindow = 100155,
		SofiaCLWindow = 100156,
		DocWRBatA = 100157,
		DocWRBatB = 100158,
		DocWRPumpkinA = 100159,
		DocWRPumpkinB = 100160,
		DocWRPumpkinC = 100161,
		DocWRPictures = 100162,
		SofiaCLCedric = 100163,

		/// <summary>
		/// This is the starting value of lastPictureColoured, which holds it until the first
		/// UpdateColouredImage call.
		/// </summary>
		GameComplete = 9999999,

		DocPolaroid0 = 10000000,
		DocPolaroid1 = 10000001,
		DocPolaroid2 = 10000002,
		DocPolaroid3 = 10000003,

	}

	/// <summary>
	/// Indexed by (int)ColouringManagerState. InitColouringManager only loads the entries for
	/// Mickey, Doc and Sofia, because it skips None and AR.
	/// </summary>
	private string[] assetBundleNames = new string[5]
	{
		string.Empty,
		"mickeyassetbundle",
		"docassetbundle",
		"sofiaassetbundle",
		"arassetbundle"
	};

	/// <summary>
	/// Names the GameObject that InitColouringManager loads from the bundle and adds as a child.
	/// Both the None and AR entries are empty, and both states skip that load.
	/// </summary>
	private string[] colouringInfoPrefabs = new string[5]
	{
		string.Empty,
		"!MickeyAssets",
		"!DocAssets",
		"!SofiaAssets",
		string.Empty,
	};


	public Font locFont;
	public Font japaneseFont;

	public UIFont cyteraJunior;

	public Texture whiteTexture;
	public Texture blackTexture;
	public Texture zeroTexture;

	public AudioClip snowmanStickerStuckClip;
	public AudioClip snowmanStickerUnstuckClip;

	/// <summary>
	/// OnEnable sets this to true on every platform except OSXEditor, and nothing in this class
	/// sets it back to false.
	/// </summary>
	public static bool useBundlesInEditor = false;

	public Texture2D toonLightingRamp;
	public Texture2D characterToonLightingRamp;

	public Transform instantiatedPropertyPanels;
	public UICamera uiCamera;

	/// <summary>
	/// Set by InitColouringManager and read by GetAsset and GetLoadedAssetBundle. It is null after
	/// a failed download. None and AR re-inits leave it holding the previous state's bundle.
	/// </summary>
	[System.NonSerialized]
	public AssetBundle loadedBundle;

	/// <summary>
	/// Set to true at the end of InitColouringManager and never reset here, so it stays true across
	/// later re-inits.
	/// </summary>
	public static bool isStarted = false;

	public ColouringManagerState currentState = ColouringManagerState.None;

	/// <summary>
	/// Raised only by UpdateColouredImage. Pictures restored from disc during InitColouringManager
	/// don't raise it.
	/// </summary>
	public delegate void ColouredImageUpdatedDelegate(PictureId pictureId);
	public ColouredImageUpdatedDelegate OnColouredImageUpdated;

	/// <summary>
	/// Created lazily at 128x128 by SaveThumbNailToDisc and then reused by every later thumbnail.
	/// </summary>
	private RenderTexture thumbnailRT;

	/// <summary>
	/// Used only as a template. Each blit copies it into a new Material, so the per-picture scale
	/// and offset vector never touches the shared asset.
	/// </summary>
	public Material blitFromPictureToTextureMaterial;

	/// <summary>
	/// Matches a substring of the app identifier, first in the given casing and then in all lower
	/// case, so other mixed casings don't match.
	/// </summary>
	public static bool IsIxteren()
	{
		string bundleId = EtceteraBindingExtensions.GetAppBundleIdentifier();
		if (bundleId.Contains("CyteraDigitalBooks.CyteraColorandPlayDA") || bundleId.Contains("CyteraDigitalBooks.CyteraColorandPlayDA".ToLower()))
			return true;

		return false;
	}

	/// <summary>
	/// Gives the side length of the square coloured render texture that CreateColouringTexture
	/// builds: 512 on high-memory devices, 384 otherwise.
	/// </summary>
	public static int GetTextureSizeForThisDevice()
	{
		if (IsHighMemoryDevice())
		{
			return 512;
		}
		//trying 384 for now because we are running out of memory
		return 384;
	}

	/// <summary>
	/// ARGB1555 uses 16 bits per pixel against 32 for ARGB32, with a single alpha bit. It is picked
	/// only on iPhone devices that are not high-memory.
	/// </summary>
	public static RenderTextureFormat GetTextureFormatForThisDevice()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer && !ColouringManager.IsHighMemoryDevice())
		{
			Debug.Log("Picking 16-bit RGBA format");
			return RenderTextureFormat.ARGB1555;
		}
		return RenderTextureFormat.ARGB32;
	}

	/// <summary>
	/// The test is strictly greater than 512 MB, so a device reporting exactly 512 counts as low
	/// memory.
	/// </summary>
	public static bool IsHighMemoryDevice()
	{
		return SystemInfo.systemMemorySize > 512; //In MB, the iphone4 had 512MB RAM
	}

	/// <summary>
	/// Enum.Parse is case-sensitive and throws ArgumentException for an unknown name. A numeric
	/// string such as "7" parses to that value even if no member has it.
	/// </summary>
	public static PictureId StringToPictureId(string s)
	{
		PictureId id = (PictureId)System.Enum.Parse(typeof(PictureId), s);
		return id;
	}

	/// <summary>
	/// Carried by ColouringInfoData components inside the bundle prefab and taken from them into
	/// the dictionary. The private texture fields below hold runtime state only.
	/// </summary>
	[System.Serializable]
	public class ColouringInfo
	{
		public PictureId pictureId;

		public int updateBitmask;
		/// <summary>
		/// InitColouringManager indexes this by (int)currentActiveUpdate. It must be longer than
		/// the highest update value, or that lookup throws IndexOutOfRangeException. It is only
		/// read for pictures that have at least one target material.
		/// </summary>
		public bool[] updateBools;

		public Texture2D PrepaintedColouringLineImage;
		public Texture2D colouringLineImage;
		public SceneManager.SceneId packId;
		public string colouringLineImageResourceName;

		public Texture2D backgroundCoveringWhiteLayer;

		public Texture2D baseSkinPaintingTex;
		public string baseSkinPaintingTexResourceName;

		public string name;

		public GameObject revealObjectPrefab;

		public string revealAnimationName;

		public float revealMayaOrthoCameraWidth = 100;

		public string revealRotationBone = string.Empty;
		public float revealRotationDegrees = 360;

		public bool revealEffectEnabled = false;

		public bool revealRotationPingPong = false;

		public float revealChainEndDelay = 0.5f;

		public AudioClip revealAudioClip;
		public AudioClip audioClip;

		public bool isSymmetrical = false;

		public bool isCarveable = false;

		public bool isSnowman = false;

		public bool isExamRoom = true;

		public bool shaderReplacementDuringReveal = true;

		/// <summary>
		/// A square render texture created on the first ColouredImage assignment.
		/// colouredTextureHasRealData stays false until a blit has filled it, so ColouredTexture
		/// never hands out an unfilled texture.
		/// </summary>
		RenderTexture colouredTexture;
		bool colouredTextureHasRealData = false;
		bool isDirty;

		float magicLevel;

		public void DestroyForReuse()
		{
			// Frees the render texture; the next ColouredImage assignment makes a new one.
			if (colouredTexture)
			{
				Destroy(colouredTexture);
				colouredTexture = null;
			}
			// Clearing the flag makes ColouredTexture return null until the next ColouredImage
			// assignment. InitColouringManager relies on this to reset every picture before
			// reloading.
			colouredTextureHasRealData = false;
		}

		/// <summary>
		/// Assigns the new texture without releasing any existing one. The ColouredImage setter
		/// only calls it when colouredTexture is missing. The texture has no depth buffer.
		/// </summary>
		public void CreateColouringTexture(string name)
		{
			int texSize = GetTextureSizeForThisDevice();
			RenderTextureFormat texFormat = GetTextureFormatForThisDevice();

			RenderTexture newTexture = new RenderTexture(texSize, texSize, 0, texFormat);
			newTexture.name = "ColouredTex_" + name;

			newTexture.Create();

			colouredTexture = newTexture;
			
		}

		/// <summary>
		/// Write-only. The source must be non-null, since its name and size are read at once. Each
		/// assignment overwrites the whole render texture, so the last image set wins.
		/// </summary>
		public Texture2D ColouredImage
		{
			set
			{
				Texture2D srcTexture = value;

				if (!colouredTexture)
				{
					CreateColouringTexture(srcTexture.name);
				}

				Material mat = new Material(ColouringManager.Instance.blitFromPictureToTextureMaterial);

				// Scale and offset for a square target. A 1024x768 source gives widthRatio 0.75
				// and xOffset 0.125, so u covers 0.125 to 0.875, a centred band. A 768x1024 source
				// gives about 1.333 and -0.167. A square source gives 1 and 0, which is the whole
				// image.
				float widthRatio = (float)srcTexture.height / (float)srcTexture.width;
				float xOffset = (1.0f - widthRatio) / 2.0f;

				Vector2 texScale = new Vector2(widthRatio, 1.0f);
				Vector2 texOffs = new Vector2(xOffset, 0.0f);

				mat.SetVector("_MainTexHackScaleOffs", new Vector4(texScale.x, texScale.y, texOffs.x, texOffs.y));

				// The flag is set only after the blit has written into colouredTexture. Each call
				// creates a Material copy, and it is destroyed straight after use.
				Graphics.Blit(srcTexture, colouredTexture, mat);
				colouredTextureHasRealData = true;

				Destroy(mat);
			}
		}

		/// <summary>
		/// Returns null before the first assignment and after DestroyForReuse. Callers that set
		/// _ColouringTex from this value can therefore clear the material's texture.
		/// </summary>
		public Texture ColouredTexture
		{
			get
			{
				return colouredTextureHasRealData ? colouredTexture : null;
			}
		}

		/// <summary>
		/// Walks every Renderer under revealObjectPrefab, inactive ones included, and skips any
		/// whose hierarchy path contains "CameraCube". It returns their sharedMaterials, so a
		/// texture set on them reaches every user of those materials. Slots can be null, and
		/// revealObjectPrefab must be set. Each access rebuilds the list.
		/// </summary>
		public Material[] TargetMaterials
		{
			get
			{
				List<Material> result = new List<Material>();
				Renderer[] rends = revealObjectPrefab.GetComponentsInChildren<Renderer>(true);
				foreach( Renderer r in rends )
				{
					if( NGUITools.GetHierarchy(r.gameObject).Contains("CameraCube") )
					{
						continue;
					}

					foreach( Material m in r.sharedMaterials )
					{
						result.Add(m);
					}
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// Plain storage. The manager saves it to PlayerPrefs in UpdateColouredImage and restores
		/// it in InitColouringManager.
		/// </summary>
		public float MagicLevel
		{
			get
			{
				return magicLevel;
			}
			set
			{
				magicLevel = value;
			}
		}
	}

    /// <summary>
    /// Keyed by the full bundle path. A failed download stores null under its path.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<string, AssetBundle> bundleCache = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Set at the top of UpdateColouredImage, before the dictionary lookup, so it changes even if
    /// that id then throws.
    /// </summary>
    [HideInInspector]
    public PictureId lastPictureColoured = PictureId.GameComplete;

    /// <summary>
    /// GetCurrentColouringInfoDictionary and ColouringInfoDictionary both return this one instance.
    /// Clearing or refilling it is visible to every holder of a reference.
    /// </summary>
    Dictionary<PictureId, ColouringInfo> colouringInfoDictionaryBase = new Dictionary<PictureId, ColouringInfo>();

	public Dictionary<PictureId, ColouringInfo> GetCurrentColouringInfoDictionary()
	{
		return colouringInfoDictionaryBase;
	}

    public Dictionary<PictureId, ColouringInfo> ColouringInfoDictionary
    {
        get
        {
            return GetCurrentColouringInfoDictionary();
        }
    }

	/// <summary>
	/// Frees the render textures of the outgoing entries before clearing, because the cleared
	/// ColouringInfo objects would otherwise keep them. It then takes the ColouringInfo from each
	/// ColouringInfoData under this object, which includes the bundle prefab just added. A
	/// duplicate pictureId is logged, and the later component replaces the earlier one. The carrier
	/// GameObject is destroyed, but the ColouringInfo lives on through the dictionary.
	/// </summary>
	void InitColouringInfoDictionaryFromGameObjects()
	{
		foreach (ColouringInfo info in ColouringInfoDictionary.Values)
		{
			info.DestroyForReuse();
		}
		colouringInfoDictionaryBase.Clear();

		foreach (ColouringInfoData infoData in GetComponentsInChildren<ColouringInfoData>())
		{
			ColouringInfo info = infoData.data;
			if (GetCurrentColouringInfoDictionary().ContainsKey(info.pictureId))
			{
				Debug.LogError("Duplicate key in colouring manager: " + info.pictureId);
			}
			GetCurrentColouringInfoDictionary()[info.pictureId] = info;
			Destroy(infoData.gameObject);
		}

		Debug.Log("New loaded picture count is: " + colouringInfoDictionaryBase.Count());
	}

	/// <summary>
	/// Returns InitColouringManager's enumerator, so Unity runs it as the Start coroutine. A
	/// non-premium build, or a project that matches no branch, gets None. That state loads no
	/// bundle and leaves the dictionary empty.
	/// </summary>
	IEnumerator Start()
    {
        if (BuildOptionHolder.CheckIfPremium())
        {
            if (BuildOptionHolder.GetProject() == BuildOptionData.Project.Sofia)
            {
                return this.InitColouringManager(ColouringManagerState.Sofia, false);
            }
            else if (BuildOptionHolder.GetProject() == BuildOptionData.Project.Doc)
            {
                return this.InitColouringManager(ColouringManagerState.Doc, false);
            }
            else if (BuildOptionHolder.GetProject() == BuildOptionData.Project.Mickey)
            {
                return this.InitColouringManager(ColouringManagerState.Mickey, false);
            }
            return this.InitColouringManager(ColouringManagerState.None, false);
        }
        else
        {
            return this.InitColouringManager(ColouringManagerState.None, false);
        }
	}



    /// <summary>
    /// Only reports loadedBundle, logging which case applies. It never starts a load.
    /// </summary>
    public AssetBundle GetLoadedAssetBundle()
    {
		if(loadedBundle != null)
		{
			Debug.Log("Loading from asset bundle");
			return loadedBundle;
		}
		
        Debug.Log("No asset bundle is loaded");


        return null;
    }

	/// <summary>
	/// Opens the file as a zip with SharpZipLib and looks up the entry
	/// "assets/Bundles/&lt;name&gt;_android". GetEntry returns null when the entry is absent, which
	/// makes the return line throw. For "docassetbundle" the entry name is 37 characters long, so
	/// the result is the entry's Offset + 30 + 37.
	/// </summary>
	public static long GetAssetBundleOffset(string assetBundleName, string pathToObb)
	{
		assetBundleName = "assets/Bundles/" + assetBundleName + "_android";

		Debug.Log("Get " + assetBundleName + " from " + pathToObb);
		FileStream obb_fileStream = new FileStream(pathToObb, FileMode.Open, FileAccess.Read, FileShare.Read);
		ICSharpCode.SharpZipLib.Zip.ZipFile homeObb = new ICSharpCode.SharpZipLib.Zip.ZipFile(obb_fileStream);
		obb_fileStream.Close();

		ICSharpCode.SharpZipLib.Zip.ZipEntry curEntry = homeObb.GetEntry(assetBundleName);
		
		return curEntry.Offset + 30 + assetBundleName.Length;
	}
    

	/// <summary>
	/// The state must be 0 to 4 to index assetBundleNames.
	/// </summary>
	public string GetAssetBundlePath(ColouringManagerState state)
	{
		return GetAssetBundlePath(assetBundleNames[(int)state]);
	}

    public string GetAssetBundleName(ColouringManagerState state)
    {
        return assetBundleNames[(int)state];
    }

    /// <summary>
    /// The update name is appended with no separator. With None the folders are plain "/Pictures"
    /// and "/Gallery"; any other update gives "/Pictures" followed by that enum name.
    /// </summary>
    public static string GetUpdatePathPostfix()
    {
        MMCHUpdateManager.UpdateName currentUpdateName = MMCHUpdateManager.instance.currentActiveUpdate;

        if( currentUpdateName == MMCHUpdateManager.UpdateName.None )
        {
            return string.Empty;
        }

        return currentUpdateName.ToString();
    }

	public static string GetPictureFolderPath()
	{
        return Application.persistentDataPath + "/Pictures" + GetUpdatePathPostfix();
	}

    public static string GetGalleryFolderPath()
    {
        return Application.persistentDataPath + "/Gallery" + GetUpdatePathPostfix();
    }

    /// <summary>
    /// Android gets no prefix here. GetAssetBundlePath uses the result together with
    /// Application.streamingAssetsPath.
    /// </summary>
    public static string GetWWWPrefixForStreamingAssets()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return string.Empty; 
        }

        return "file://";
    }

	/// <summary>
	/// Gives one fixed file per picture per update folder, so every non-gallery save overwrites it.
	/// InitColouringManager looks for exactly this path.
	/// </summary>
	public static string GetPictureFileName( PictureId pictureId )
	{		
		return GetPictureFolderPath() + "/" + pictureId.ToString() + ".png";		
	}

    /// <summary>
    /// A new Guid is made on each call, so each gallery save writes a new file. The thumbnail
    /// reuses the same Guid behind a "TN_" prefix, which pairs the two files.
    /// </summary>
    public static void GetGalleryPictureFileNames( PictureId pictureId, out string pictureFilename, out string thumnailFilename )
    {
        System.Guid g = System.Guid.NewGuid();
        pictureFilename = GetGalleryFolderPath() + "/" + pictureId.ToString() + "_" + g.ToString() + ".png";
        thumnailFilename = GetGalleryFolderPath() + "/TN_" + pictureId.ToString() + "_" + g.ToString() + ".png";
    }

    /// <summary>
    /// Unlike the picture folders, this key has no update suffix, so a picture's magic level is
    /// shared across all updates.
    /// </summary>
    static string GetPictureMagicLevelKey(PictureId pictureId)
	{
		return "Magic_" + pictureId.ToString();
	}

    void SetPictureMagicLevelInPlayerPrefs(PictureId pictureId, float magicLevel)
	{
		string key = GetPictureMagicLevelKey(pictureId);
		PlayerPrefs.SetFloat(key, magicLevel);
	}

    /// <summary>
    /// PlayerPrefs.GetFloat returns 0 for a missing key, so a picture that was never saved starts
    /// at 0.
    /// </summary>
    float GetPictureMagicLevelInPlayerPrefs(PictureId pictureId)
	{
		string key = GetPictureMagicLevelKey(pictureId);
		float result = PlayerPrefs.GetFloat(key);
		return result;
	}

    /// <summary>
    /// Uses the dictionary indexer, so an unknown id throws KeyNotFoundException. Call ContainsKey
    /// first if that can happen.
    /// </summary>
    public Texture2D GetColouringLineTexture( PictureId pictureId )
	{
        return GetCurrentColouringInfoDictionary()[pictureId].colouringLineImage;
	}

    /// <summary>
    /// An unknown id throws KeyNotFoundException here, as in GetColouringLineTexture.
    /// </summary>
    public AudioClip GetPictureAudioClip(PictureId pictureId)
	{
        return GetCurrentColouringInfoDictionary()[pictureId].audioClip;
	}

    /// <summary>
    /// Goes through GetColouringInfo, so an unknown id is logged and then throws
    /// NullReferenceException on the next line.
    /// </summary>
    public Texture GetColouredTexture( PictureId pictureId )
	{        
		ColouringInfo colouringInfo = GetColouringInfo(pictureId);	
		return colouringInfo.ColouredTexture;
	}

	/// <summary>
	/// Catches the lookup failure and turns it into a logged error and a null result. This is the
	/// only getter here that doesn't throw for an unknown id.
	/// </summary>
	public ColouringInfo GetColouringInfo( PictureId pictureId )
	{
        try
        {
            return GetCurrentColouringInfoDictionary()[pictureId];
        }
        catch (System.Exception)
        {
            Debug.LogError("Could not find object in colouring manager: " + pictureId);
            return null;
        }
	}

    /// <summary>
    /// An unknown id throws KeyNotFoundException.
    /// </summary>
    public string GetPictureName(PictureId pictureId)
    {
        return GetCurrentColouringInfoDictionary()[pictureId].name;
    }

	/// <summary>
	/// fileExt ends up as "_android" on every platform. When the app identifier contains either
	/// substring, the path is the remote root URL plus the name and extension, for example
	/// "docassetbundle_android". Otherwise Android uses the streaming assets path with "!/assets"
	/// removed, and bundleName is not appended in that branch. Other platforms use
	/// persistentDataPath/&lt;name&gt;_android.
	/// </summary>
	public string GetAssetBundlePath(string bundleName)
	{
		string fileExt = "_ios";
        fileExt = "_android";

		string path = string.Empty;
		
		string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
		if(bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay"))
		{
			//we need the one we exported to iTunesConnect
			return(AssetBundleAmpsLoader.rootServerUrl + bundleName + fileExt);
		}
		
		if (Application.platform == RuntimePlatform.Android)        
		{
            path = GetWWWPrefixForStreamingAssets() + Application.streamingAssetsPath;
            path = path.Replace ("!/assets", string.Empty);
		}
		else
		{
			path = Application.persistentDataPath + "/" + bundleName + fileExt;
		}
		
		return path;
	}

	/// <summary>
	/// When the singleton has a loaded bundle, the asset is loaded from it by name. The result is
	/// null if the bundle has no such asset, and also when no bundle is loaded.
	/// </summary>
	public static Object GetAsset( string name )
	{		
		string bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
		Debug.Log("Bundle ID is " + bundleID);
		// Ixteren builds load names containing "dx" from Resources rather than from the bundle.
		if(IsIxteren() && name.Contains("dx"))
		{
			Object obj = Resources.Load("DanishDialog/" + name);

			return obj;

		}
		
		if (TypedSingleton<ColouringManager>.Instance.loadedBundle)
		{
			Object obj = TypedSingleton<ColouringManager>.Instance.loadedBundle.LoadAsset(name);
			return obj;
			
		}
		else
		{
			Debug.Log("No asset bundles are loaded, this is a problem");
		}
		return null;
	}

	/// <summary>
	/// Lets a caller check an id before using the getters that throw on a missing key.
	/// </summary>
	public bool ContainsKey(PictureId pictureId)
	{	
		return GetCurrentColouringInfoDictionary().ContainsKey(pictureId);
	}

	/// <summary>
	/// A normal save overwrites &lt;Pictures folder&gt;/&lt;Name&gt;.png. A gallery save writes a
	/// new Guid-named pair and starts a coroutine for the thumbnail. The folder is created when it
	/// is missing. EncodeToPNG needs a readable texture.
	/// </summary>
	public void SaveToDisc( Texture2D texture, PictureId pictureId, bool isGallery = false )
	{
		string directory = GetPictureFolderPath();
		string fileName = GetPictureFileName(pictureId);

		string galleryThumbnailPath = string.Empty;

        // Are we saving to the Gallery folder?
        if( isGallery )
        {
            directory = GetGalleryFolderPath();
            GetGalleryPictureFileNames(pictureId, out fileName, out galleryThumbnailPath);          
        }

        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        byte[] pngBytes = texture.EncodeToPNG();


		Debug.Log("Writing picture to: " + fileName);
		File.WriteAllBytes(fileName, pngBytes);
		
		FileInfo fInfo = new FileInfo(fileName);
		Debug.Log("the file we just saved is " + fInfo.Length + " bytes long");

		// Traces the rotation when Doc0 to Doc4 all exist. At i=0, Doc0 is deleted and Doc1
		// becomes Doc0; Doc2 to Doc4 then each move down by one. At i=4 the loop looks for Doc5,
		// which is never written. The new picture lands in Doc4, so at most five are kept, with
		// the newest last. These files never match GetPictureFileName, so InitColouringManager
		// does not load them.
		if(pictureId == PictureId.Doc && !isGallery)
		{
			fileName = GetPictureFolderPath() + "/" + Path.GetFileNameWithoutExtension(fileName);
			//Halloween version of Doc - this saves multiple versions of the picture
			//this bit of code renames the images to shift away from numbers that the player has not seen yet
			//i.e. player 1 finishes picture, Doc0.png is written, player then changes - gets a completed picture - if that is saved to Doc1.png, then it will look like the new player finished that number, when they were really only on zero
			//so before saving we update the numbering system to account for player offset
			for(int i = 0; i <5; i++)
			{
				if(File.Exists(fileName+ (i+1).ToString()+ ".png"))
				{
					if(File.Exists(fileName+ (i).ToString()+ ".png"))
					{
						File.Delete(fileName+ (i).ToString()+ ".png");
					}
					File.Move(fileName+ (i+1).ToString()+ ".png", fileName+ (i).ToString()+ ".png");
				}
			}

			File.WriteAllBytes(fileName+ "4" + ".png", pngBytes);
		}

        if (isGallery)
        {
            Debug.Log("saving thumbnail file to " + galleryThumbnailPath);
            StartCoroutine(SaveThumbNailToDisc(texture, galleryThumbnailPath));
        }
	}

	/// <summary>
	/// Blits the source into the shared 128x128 render texture, cropped as in ColouredImage. After
	/// WaitForEndOfFrame it reads the pixels back into a Texture2D. ReadPixels reads from
	/// RenderTexture.active, so the active target is swapped in for the read and then restored.
	/// Restoring it leaves later rendering drawing to its previous target.
	/// </summary>
	IEnumerator SaveThumbNailToDisc(Texture2D sourcePicture, string galleryThumbnailPath)
	{
        int thumbNailSize = 128;
		if( thumbnailRT == null )
		{
			thumbnailRT = new RenderTexture(thumbNailSize, thumbNailSize, 0, RenderTextureFormat.ARGB32);
			thumbnailRT.name = "ThumbnailRT";
		}
		
		Texture2D thumbnail = new Texture2D(thumbNailSize, thumbNailSize, TextureFormat.ARGB32, false);
		thumbnail.name = "Thumbnail";
		
		Material mat = new Material(blitFromPictureToTextureMaterial);
		
		float widthRatio = (float)sourcePicture.height / (float)sourcePicture.width;
		float xOffset = (1.0f - widthRatio) / 2.0f;

		Vector2 texScale = new Vector2(widthRatio, 1.0f);
		Vector2 texOffs = new Vector2(xOffset, 0.0f);

		mat.SetVector("_MainTexHackScaleOffs", new Vector4(texScale.x, texScale.y, texOffs.x, texOffs.y));
		
		Graphics.Blit(sourcePicture, thumbnailRT, mat);

		yield return new WaitForEndOfFrame();

		Destroy(mat);
		
		RenderTexture currentrt = RenderTexture.active;
		RenderTexture.active = thumbnailRT;

        thumbnail.ReadPixels(new Rect(0, 0, thumbNailSize, thumbNailSize), 0, 0);
        thumbnail.Apply();
		
		RenderTexture.active = currentrt;
		
		byte[] thumnailPNG = thumbnail.EncodeToPNG();
		File.WriteAllBytes(galleryThumbnailPath, thumnailPNG);

		Destroy(mat);
        Destroy(thumbnail);
	}

	/// <summary>
	/// ColouredImage must be assigned before the material loop. ColouredTexture returns null until
	/// that blit, and the loop would then set null. An unknown id throws KeyNotFoundException, but
	/// only after lastPictureColoured has changed. The source texture, not the render texture, is
	/// what gets written to disc, so it must be readable when saveToDisc is true. Listeners hear of
	/// the change only after the disc write.
	/// </summary>
	public void UpdateColouredImage(PictureId pictureId, Texture2D texture, float magicLevel, bool saveToDisc = true)	
	{
		lastPictureColoured = pictureId;

		GetCurrentColouringInfoDictionary()[pictureId].ColouredImage = texture;
        GetCurrentColouringInfoDictionary()[pictureId].MagicLevel = magicLevel;
      	SetPictureMagicLevelInPlayerPrefs(pictureId, magicLevel);
     
		foreach( Material mat in GetCurrentColouringInfoDictionary()[pictureId].TargetMaterials)
		{
			if (mat != null)
			{
				mat.SetTexture("_ColouringTex", GetCurrentColouringInfoDictionary()[pictureId].ColouredTexture);
			}
		}
          
		if( saveToDisc )
		{
			SaveToDisc(texture, pictureId);
		}

		if( OnColouredImageUpdated != null )
		{
			OnColouredImageUpdated(pictureId);
		}
	}

    public IEnumerator InitColouringManager( ColouringManagerState state, bool showBezel = false )
    {
        // The previous bundle is not unloaded. It stays in bundleCache, so switching back to that
        // state reuses it without downloading.
        if ((loadedBundle != null) && !BuildOptionHolder.CheckIfPremium())
        {
            Debug.Log("Unloading asset bundle");
        }

		Debug.Log("Reiniting colouring manager in state: " + MMCHUpdateManager.instance.currentActiveUpdate);
        Debug.Log("currentState:  " + currentState + "RequiredState: " + state);
        currentState = state;

        int prefabIndex = (int)state;

        // DestroyImmediate is needed because Destroy only takes effect at frame end. childCount
        // would then never drop, and the loop would not end. Clearing the children also removes
        // the previous state's prefab, so only the new one's ColouringInfoData are collected.
        while( transform.childCount > 0 )
        {
            Debug.Log("cleaning out " + transform.childCount + " extraneous assets");
            DestroyImmediate( transform.GetChild(0).gameObject );
        }

	    // None and AR skip loading altogether, and they leave loadedBundle as it was.
	    if ((state != ColouringManagerState.None) && (state != ColouringManagerState.AR))
        {
            string bundlePath = GetAssetBundlePath(state);

            Debug.Log("Get asset bundle from " + bundlePath);

			if (BuildOptionHolder.CheckIfPremium())
			{	
                Debug.Log("Create assetbundle from file: " + bundlePath);

                // A cached null, left by a failed download, is tried again.
                if (bundleCache.ContainsKey(bundlePath) && bundleCache[bundlePath] != null)
                {
                    loadedBundle = bundleCache[bundlePath];
                }
                else
                {
                    // Version BootStrap.assetsVersion feeds Unity's bundle caching, and a crc of 0
                    // means no CRC check. The DownloadHandlerAssetBundle's assetBundle is null
                    // when the request fails.
                    UnityEngine.Experimental.Networking.UnityWebRequest www = UnityEngine.Experimental.Networking.UnityWebRequest.GetAssetBundle(bundlePath, BootStrap.assetsVersion, 0);
                    yield return www.Send();

                    AssetBundle bundle = ((UnityEngine.Experimental.Networking.DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
                    www.Dispose();
                    bundleCache[bundlePath] = bundle;
                    if (bundle != null)
                    {
                        loadedBundle = bundle;
                    }
                    else
                    {
                        loadedBundle = null;
                        Debug.Log("There was no loaded asset bundle to set - probably an error");
                    }
                }

                if (loadedBundle == null)
                {
                    Debug.Log("There's no loaded bundle?");
                }
			}
			else
            {
                Debug.Log("Create assetbundle from file: " + bundlePath);
                if (bundleCache.ContainsKey(bundlePath) && bundleCache[bundlePath] != null)
                {
                    loadedBundle = bundleCache[bundlePath];
                }
                else
                {
                    // This branch repeats the premium load, minus the logging on failure. A null
                    // bundle is still cached and assigned.
                    UnityEngine.Experimental.Networking.UnityWebRequest www = UnityEngine.Experimental.Networking.UnityWebRequest.GetAssetBundle(bundlePath, BootStrap.assetsVersion, 0);
                    yield return www.Send();

                    AssetBundle bundle = ((UnityEngine.Experimental.Networking.DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
                    www.Dispose();
                    bundleCache[bundlePath] = bundle;
                    loadedBundle = bundle;
                }
			}

            // A bundle that failed to load adds no pictures.
            if (state != ColouringManagerState.AR && state != ColouringManagerState.None && loadedBundle != null)
            {
                // The prefab name comes from colouringInfoPrefabs by state. NGUITools.AddChild
                // instantiates it under this object, which is where
                // InitColouringInfoDictionaryFromGameObjects then finds its components.
                AssetBundleRequest request = loadedBundle.LoadAssetAsync(colouringInfoPrefabs[prefabIndex], typeof(GameObject));
                yield return request; //the code waits here manually loading the assetbundle contents into memory within the game.

                GameObject resourcePrefab = request.asset as GameObject;
                NGUITools.AddChild(this.gameObject, resourcePrefab);
            }
		}

        InitColouringInfoDictionaryFromGameObjects();

		// Two frames pass before the pictures are restored. By then the Destroy calls on the
		// carrier objects have taken effect.
		yield return null;
		yield return null;

		Debug.Log("RE-INITING COLOURING MANAGER FOR: " + state + " IN MODE: " + MMCHUpdateManager.instance.currentActiveUpdate.ToString());

		// The camera stays off for the whole reload. If the coroutine is stopped before its end,
		// the camera stays disabled.
		uiCamera.enabled = false;

        int updateBit = (1 << (int)MMCHUpdateManager.instance.currentActiveUpdate);
           
		// When the folder for the current update is missing, the file list is empty and no picture
		// is loaded from disc.
		DirectoryInfo dirInfo = new DirectoryInfo(ColouringManager.GetPictureFolderPath());       
        FileInfo[] files = new FileInfo[0];
        if (dirInfo.Exists)
        {
            files = dirInfo.GetFiles("*.png");
        }

		// The loop yields inside its body while enumerating Keys. Adding or removing dictionary
		// entries during one of those yields, for example through another InitColouringManager,
		// makes the enumeration throw InvalidOperationException.
		foreach( PictureId pictureId in GetCurrentColouringInfoDictionary().Keys )
		{
			// Resets every picture first, so a picture with no saved file ends up with a null
			// ColouredTexture.
			GetCurrentColouringInfoDictionary()[pictureId].DestroyForReuse();
			
			string fileName = GetPictureFileName(pictureId);
            if (files.SingleOrDefault(i => i.FullName == fileName) != null)
            {
                Debug.Log("Loading picture: " + fileName);
                // textureNonReadable holds the image only on the GPU. That is enough because it is
                // only blitted, and it can be destroyed straight after, since the render texture
                // keeps the copy.
                using (WWW www = new WWW("file://" + fileName))
                {
                    yield return www;

                    Texture2D tex = www.textureNonReadable;
                    tex.name = "LOADEDTEXTURE";
                    
                    GetCurrentColouringInfoDictionary()[pictureId].ColouredImage = tex;

                    GetCurrentColouringInfoDictionary()[pictureId].ColouredTexture.name = "SquareFromLoaded_" + Path.GetFileNameWithoutExtension(fileName) + "_Season" + MMCHUpdateManager.instance.currentActiveUpdate;

                    Destroy(tex);
                }
            }

            foreach (Material targetMat in GetCurrentColouringInfoDictionary()[pictureId].TargetMaterials)
            {
                ColouringInfo ci = GetColouringInfo(pictureId);
				// The texture is applied only when the picture's updateBools entry for the active
				// update is true. When no file was loaded, the value set here is null, which
				// clears that material's previous _ColouringTex.
				if (ci.updateBools[(int)MMCHUpdateManager.instance.currentActiveUpdate])
				{
					Texture tex = GetCurrentColouringInfoDictionary()[pictureId].ColouredTexture;
					targetMat.SetTexture("_ColouringTex", tex);
				}
            }
            
			// A picture whose magic level was never saved gets 0 here.
			GetCurrentColouringInfoDictionary()[pictureId].MagicLevel = GetPictureMagicLevelInPlayerPrefs(pictureId);   

		}

        isStarted = true;
		
		uiCamera.enabled = true;
    }

	/// <summary>
	/// Every platform except OSXEditor turns bundle use on when this component is enabled.
	/// </summary>
	void OnEnable()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			useBundlesInEditor = true;
		}
	}
}
