/*
 * Builds the clinic scene from plain game objects and drives it through taps, swipes, keys and
 * timed steps to check how the doctor, the patients, the camera rig, the waiting room and the
 * painting menus behave. Clinic assembles everything with the characters inactive, and Wake
 * switches them on in a fixed order. Any extra props, controls or menus a test needs are therefore
 * added between those two calls, and Painting must run before Clinic when a canvas is wanted. One
 * movement target is shared by the camera rig, Lambie and the doctor's AIPath, so tests read where
 * the doctor is sent from that single transform. Restart rebuilds the world to check what a new
 * run reads back from saved progress, and most tests end by asserting that no exceptions were
 * logged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Experimental.Networking;
using UnityEngine.Purchasing;
using Xunit;
using Interaction = DocSL_GameController.EnvironmentInteraction;
using Pic = ColouringManager.PictureId;

// The doctor's clinic. The room is built as the scene prefab holds it: the camera rig
// (ExamRoomCamera and its clips, the camera on a child turned round, as exported), the doctor on
// his SAGE graph walking by AIPath to the one target that the room, the patients and the fixes
// move, the props, the patients, the waiting room and the menus over them; then it is started and
// tapped through the touch screen.
public class ClinicTests : World
{
	/// <summary>
	/// Scene manager whose currentlySelectedScene says whether the exam room or the waiting room is
	/// active; tests both read it and set it directly.
	/// </summary>
	SceneManager scenes;
	Camera cam;
	ExamRoomCamera room;
	DocSL_GameController doc;
	/// <summary>
	/// The one movement target. The rig, Lambie, the fixes and the AIPath all point at it, so its
	/// position is where the doctor is being sent.
	/// </summary>
	Transform target;
	/// <summary>
	/// seat and floor are the stool colliders that start disabled and are expected on while the
	/// doctor rides the stool; mobile is the tap-only interaction that moves nobody.
	/// </summary>
	GameObject stool, seat, floor, mobile;
	PaintableObject bench, sink;
	LambieSL_GameController lambie;
	MarvinSL_GameController marvin;
	MarvinSqueaker squeaker;
	HallieSL_GameController hallie;
	StuffySL_GameController stuffy;
	Tweezers tweezers;
	ColouringManager pictures;
	/// <summary>
	/// roomPanel holds the room's menus and paintPanel is the painting menu they switch to; the
	/// tests check that one shows while the other hides.
	/// </summary>
	UIPanel roomPanel, paintPanel;
	NGUISwitchMenuPaintCharacter paintNew;
	/// <summary>
	/// Set by Painting. When it is null, Clinic builds the paint button with no painting panel.
	/// </summary>
	FingerPainting canvas;

	/// <summary>
	/// xUnit makes a new instance for each test, but these fields are static and outlive it. Each
	/// one is therefore reset before a test builds anything: the painted count, the downloads flag,
	/// the build option, the canvas and store instances, and the panel history.
	/// </summary>
	public ClinicTests()
	{
		MagicWandSound.docPaintedNew = 0;
		AssetBundleAmpsLoader.downloadsCompleted = true;
		BuildOptionHolder.runtimeBuildOption = null;
		FingerPainting.instance = null;
		StoreIAPManager.Instance = null;
		NGUISwitchMenu.panelHistory.Clear();
	}

	/// <summary>
	/// Returns count clips named name0 up to name(count-1); tests match the dialog channel against
	/// these names, so Clips("Ballerina") gives Ballerina0 and Ballerina1.
	/// </summary>
	static AudioClip[] Clips(string name, int count = 2)
	{
		return Enumerable.Range(0, count).Select(i => Clip(name + i)).ToArray();
	}

	/// <summary>
	/// The object is parented before it is placed, so at is a world position even under a parent.
	/// </summary>
	static GameObject Thing(string name, Vector3 at, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// A cube collider with sides of size, 30 by default, centred on a new object.
	/// </summary>
	static BoxCollider Box(string name, Vector3 at, float size = 30f, Transform parent = null)
	{
		var box = Thing(name, at, parent).AddComponent<BoxCollider>();
		box.size = new Vector3(size, size, size);
		return box;
	}

	// A walk-in spot: a trigger out of the taps' way (layer Ignore Raycast).
	static BoxCollider Trigger(string name, Vector3 at)
	{
		var box = Box(name, at, 40f);
		box.isTrigger = true;
		box.gameObject.layer = 2;
		return box;
	}

	/// <summary>
	/// Adds an Animation holding a clip for each name. The first name becomes the default clip and
	/// nothing plays on its own, so IsPlaying checks see only what the code under test started.
	/// </summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		var anim = go.AddComponent<Animation>();
		foreach (var name in clips)
		{
			anim.AddClip(new AnimationClip(name, 1f), name);
		}
		// clips must hold at least one name, since the first one is indexed here.
		anim.clip = anim[clips[0]].clip;
		anim.playAutomatically = false;
		return anim;
	}

	/// <summary>
	/// Adds four clips named name0 to name3 and returns them in that order, one per room quarter.
	/// The camera test expects a left turn from quarter 1 to play acw1 backwards, and a right turn
	/// from quarter 0 to play cw0.
	/// </summary>
	static AnimationClip[] Turns(Animation anim, string name)
	{
		var clips = Enumerable.Range(0, 4).Select(i => new AnimationClip(name + i, 1f)).ToArray();
		foreach (var clip in clips)
		{
			anim.AddClip(clip, clip.name);
		}
		return clips;
	}

	// A character on its SAGE library, still asleep: its object is off until Wake.
	static T Character<T>(string name, string library, Vector3 at) where T : SageController
	{
		// The object is off before its components are added, so Unity holds back their Awake and
		// OnEnable until Wake switches it on, after every field below has been set.
		var go = Thing(name, at);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		c.animationTarget = go.AddComponent<Animation>();
		c.libraryAsset = SageLibraryAsset.Load(library);
		return c;
	}

	static Transform[] Spots(float z)
	{
		// Four doctor spots along x at -200, 0, 200 and 400 on the row z. The exam room uses z 0
		// and the waiting room z 500, and tests expect the target at the spot whose index is the
		// quarter the room faces.
		return new[] { -200f, 0f, 200f, 400f }.Select(x => Thing("Spot", new Vector3(x, 0f, z)).transform).ToArray();
	}

	static PaintableObject Paintable(string name, Pic picture, int quarter, Vector3 at)
	{
		// A paintable on a 30-unit box whose locator sits on the floor 60 units nearer the camera.
		// The bench at (-300, 30, 250) therefore sends the doctor to (-300, 0, 190).
		var p = Box(name, at).gameObject.AddComponent<PaintableObject>();
		p.pictureId = picture;
		p.roomQuarter = quarter;
		p.tappedDialogueClips = Clips(name + "Line", 1);
		p.docLocator = Thing(name + "Locator", new Vector3(at.x, 0f, at.z - 60f));
		return p;
	}

	static Interaction Walk(Collider tap, BoxCollider trigger, string state, Animation anim = null, string clip = null)
	{
		// An entry with one tap collider and an empty list of extra colliders; state is the SAGE
		// trigger name, and anim and clip are the environment animation it plays.
		return new Interaction { fingerTapCollider = tap, fingerTapColliders = new Collider[0], trigger = trigger, sageTriggerName = state, environmentAnimation = anim, environmentAnimationName = clip };
	}

	static T Ui<T>(string name, Component parent = null) where T : Component
	{
		// Put on layer 5, the UI layer, which only the UI camera draws, and placed far below the
		// room at y -3000.
		var c = Make<T>(name);
		c.gameObject.layer = 5;
		c.transform.parent = parent ? parent.transform : null;
		c.transform.position = new Vector3(0f, -3000f, 0f);
		return c;
	}

	// The exam room, its patients and the waiting room, with the menus over them.
	void Clinic(SceneManager.SceneId scene = SceneManager.SceneId.DocER)
	{
		// Singletons the room relies on: touch input, seasonal updates and the scene manager,
		// which gets no scene descriptions.
		Make<EasyTouch>();
		Make<MMCHUpdateManager>();
		scenes = Make<SceneManager>();
		scenes.sceneDescriptions = new SceneManager.SceneDescription[0];
		scenes.currentlySelectedScene = scene;
		// Keeps the manager that Painting made with its loaded bundle; a fresh, disabled one is
		// made only when Painting did not run first.
		if (!pictures)
		{
			pictures = Make<ColouringManager>();
			pictures.enabled = false;
		}
		var ui = Ui<Camera>("UICamera");
		// The UI camera draws only layer 5, and the room camera below draws every other layer.
		ui.cullingMask = 1 << 5;
		ui.gameObject.AddComponent<UICamera>();
		roomPanel = Ui<UIPanel>("RoomPanel");
		paintPanel = Ui<UIPanel>("!PaintingPanel");
		paintPanel.gameObject.SetActive(false);
		paintNew = Ui<NGUISwitchMenuPaintCharacter>("PaintNewCharacter", roomPanel);
		paintNew.nextPanel = paintPanel;
		paintNew.stopDialogue = false;
		// Painting must already have run for this button to reach a canvas.
		paintNew.paintingPanel = canvas ? canvas.gameObject : null;
		var er = new GameObject("ER").transform;

		var rig = Thing("ExamRoomCamera", new Vector3(0f, 300f, -600f));
		// The rig looks along its own position, away from the origin. The child camera's half turn
		// about y then makes it look from (0, 300, -600) back toward the room's centre.
		rig.transform.rotation = Quaternion.LookRotation(rig.transform.position);
		cam = Thing("Camera", rig.transform.position, rig.transform).AddComponent<Camera>();
		cam.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		cam.tag = "MainCamera";
		cam.cullingMask = ~(1 << 5);
		// The clips the rig plays for the room change, the window zoom and each zoomed object;
		// tests check them by these exact names.
		var anim = Anim(rig, "ER to WR", "WR to ER", "Window move-in", "Window pull-out", "Sink move-in", "Sink pul-out", "ToolBench move-in", "ToolBench pull-out");
		room = rig.AddComponent<ExamRoomCamera>();
		room.rotationAnims = Turns(anim, "ER cw");
		room.antiClockwiseRotationAnims = Turns(anim, "ER acw");
		room.rotationAnimsWR = Turns(anim, "WR cw");
		room.antiClockwiseRotationAnimsWR = Turns(anim, "WR acw");
		// ERStartPos is spot 3 (x 400) and WRStartPos is waiting-room spot 0 (x -200, z 500); the
		// door test expects the doctor warped to WRStartPos.
		room.docTargetPositions = Spots(0f);
		room.docTargetPositionsWR = Spots(500f);
		room.ERStartPos = room.docTargetPositions[3];
		room.WRStartPos = room.docTargetPositionsWR[0];
		room.toERClips = Clips("ToER");
		room.toWRClips = Clips("ToWR");
		// Where the stool test expects the rig to sit while the doctor rides the stool.
		room.stoolCamLocator = Thing("StoolCam", new Vector3(200f, 150f, -500f)).transform;
		bench = Paintable("ToolBench", Pic.DocToolBench, 3, new Vector3(-300f, 30f, 250f));
		sink = Paintable("Sink", Pic.DocSoapDispenser, 3, new Vector3(-200f, 30f, 300f));
		sink.docLocator = null;
		// Both paintables are in quarter 3, so the tests expect a zoom on either of them to turn
		// the room to quarter 3.
		room.toolBenchCollider = bench.GetComponent<Collider>();
		room.sinkAreaCollider = sink.GetComponent<Collider>();
		// The single movement target, shared below by Lambie and the AIPath.
		target = Thing("DocTarget", Vector3.zero).transform;
		room.docMovementTarget = target;

		// A 2000 by 2000 floor tagged Floor. Like the seat's, its collider starts off and the
		// stool test expects both on while the doctor rides.
		floor = Box("Floor", new Vector3(0f, -1f, 0f)).gameObject;
		floor.GetComponent<BoxCollider>().size = new Vector3(2000f, 2f, 2000f);
		floor.GetComponent<Collider>().enabled = false;
		floor.tag = "Floor";
		// The stool sits under ER; the stool test expects it parented to the doctor while ridden
		// and back under ER afterwards.
		stool = Box("Stool", new Vector3(200f, 15f, 150f), 20f, er).gameObject;
		stool.AddComponent<StoolObject>();
		seat = Box("Seat", stool.transform.position, 40f, stool.transform).gameObject;
		seat.GetComponent<Collider>().enabled = false;

		lambie = Character<LambieSL_GameController>("Lambie", "LambieSL", new Vector3(-100f, 0f, 150f));
		// The hurt and fixed colliders overlap; once Lambie is fixed, the tests expect only the
		// fixed one enabled.
		lambie.lambieHurtCollider = Box("LambieHurt", new Vector3(-100f, 20f, 150f), 30f, lambie.transform);
		lambie.lambieFixedCollider = Box("LambieFixed", new Vector3(-100f, 20f, 150f), 30f, lambie.transform);
		lambie.docTargetPosition = Thing("LambieSpot", new Vector3(-100f, 0f, 80f)).transform;
		lambie.docMovementTarget = target;
		lambie.hurtClips = Clips("LambieHurt", 3);
		lambie.hurtTapClips = Clips("LambieHurtTap");
		lambie.ballerinaClips = Clips("Ballerina");
		lambie.cuddleClips = Clips("Cuddle");
		lambie.fixedClips = Clips("LambieFixed");
		// Tweezers tapped before Lambie is diagnosed play only their idle line; after the
		// diagnosis they play a found line and start the fix.
		tweezers = Box("Tweezers", new Vector3(-20f, 20f, 150f), 20f).gameObject.AddComponent<Tweezers>();
		tweezers.lambieController = lambie;
		tweezers.dialogueClips = Clips("TweezersIdle");
		tweezers.foundTweezers = Clips("FoundTweezers", 3);

		marvin = Character<MarvinSL_GameController>("Marvin", "MarvinSL", new Vector3(100f, 0f, 250f));
		marvin.marvinCollider = Box("MarvinBody", new Vector3(100f, 20f, 250f), 30f, marvin.transform);
		// The water mesh carries its own animation, checked for IdleA, Celebrate_an and TapA_an as
		// Marvin's state changes.
		marvin.waterMesh = Thing("Water", marvin.transform.position, marvin.transform);
		Anim(marvin.waterMesh, "IdleA", "Celebrate_an", "TapA_an");
		marvin.hurtClips = Clips("MarvinHurt", 3);
		marvin.fixedClips = Clips("MarvinFixed", 4);
		// The squeaker object starts inactive with a renderer and a collider. After waking it is
		// expected at its one hide locator, and both are expected disabled once it is tapped.
		var toy = Box("SqueakerToy", Vector3.zero, 20f).gameObject;
		toy.AddComponent<MeshRenderer>();
		toy.SetActive(false);
		squeaker = toy.AddComponent<MarvinSqueaker>();
		squeaker.squeakerCollider = toy;
		squeaker.squeakerLocators = new[] { Thing("Hide", new Vector3(160f, 10f, 200f)).transform };

		// The doctor sits under ER with a CharacterController and an AIPath at speed 60, which the
		// stool test expects doubled to 120 while riding.
		doc = Character<DocSL_GameController>("Doc", "DocSL", Vector3.zero);
		doc.transform.parent = er;
		doc.gameObject.AddComponent<CharacterController>();
		var path = doc.gameObject.AddComponent<AIPath>();
		path.target = target;
		path.speed = 60f;
		path.slowdownDistance = 0f;
		doc.movementTarget = target.gameObject;
		doc.ERparent = er.gameObject;
		doc.stoolObject = stool;
		doc.stoolDocCollider = seat.GetComponent<Collider>();
		doc.stoolFloorCollider = floor.GetComponent<Collider>();
		doc.circleHighlightRenderer = Thing("Ring", Vector3.zero, doc.transform).AddComponent<MeshRenderer>();
		doc.stoolSFX = Clips("Stool");
		doc.docTapDialogClips = Clips("DocTap");
		doc.fixMarvinLocator = Thing("MarvinSpot", new Vector3(100f, 0f, 180f)).transform;
		// Objects spawned for the two fixes; empty objects are enough for them here.
		doc.cameraPrefab = Engine.MakeAsset(new GameObject("LambieFixCam"));
		doc.marvinCamPrefab = Engine.MakeAsset(new GameObject("MarvinFixCam"));
		var scale = Box("Scale", new Vector3(-250f, 20f, 50f));
		mobile = Box("Mobile", new Vector3(0f, 150f, 250f)).gameObject;
		// The order matters: tests read interactions[0] as the scale and interactions[3] as the
		// stool spot. The mobile entry has no trigger, and the stool and park spots share one
		// place.
		doc.interactions = new[]
		{
			Walk(scale, Trigger("ScaleSpot", new Vector3(-250f, 0f, 0f)), "Scale", Anim(scale.gameObject, "Idle", "Weigh"), "Weigh"),
			new Interaction { fingerTapCollider = mobile.GetComponent<Collider>(), fingerTapColliders = new Collider[0], environmentAnimation = Anim(mobile, "Spin") },
			Walk(null, Trigger("CuddleSpot", lambie.docTargetPosition.position), "Cuddle", lambie.animationTarget, "Cuddle"),
			Walk(null, Trigger("StoolSpot", new Vector3(200f, 0f, 100f)), "GetOnStool"),
			Walk(null, Trigger("ParkSpot", new Vector3(200f, 0f, 100f)), "GetOffStool"),
		};

		// Hallie stands in the waiting-room row at z 600. Her one dialog pair gives the lines
		// HalliePair0 and HalliePair1.
		hallie = Character<HallieSL_GameController>("Hallie", "HallieSL", new Vector3(-150f, 0f, 600f));
		hallie.tapCollider = Box("HallieBody", new Vector3(-150f, 20f, 600f), 30f, hallie.transform).gameObject;
		hallie.dialogPairs = new[] { new HallieSL_GameController.DialogPair { dialog = Clips("HalliePair") } };
		hallie.phoneClips = Clips("Phone", 3);
		hallie.computerClips = Clips("Computer", 3);
		hallie.clipboardClips = Clips("Clipboard");
		// The phone and stool animations share clip names, so one state name can be checked as
		// playing on both.
		hallie.phoneAnimation = Anim(new GameObject("Phone"), "PhoneA", "PhoneB", "PhoneC");
		hallie.stoolAnimation = Anim(new GameObject("HallieStool"), "PhoneA", "PhoneB", "PhoneC", "CompA", "CompB", "CompC");
		// Stuffy is in the same row; his couch and ottomans both hold CouchRun, which the Stuffy
		// test expects playing on both at once.
		stuffy = Character<StuffySL_GameController>("Stuffy", "StuffySL", new Vector3(150f, 0f, 600f));
		stuffy.tapCollider = Box("StuffyBody", new Vector3(150f, 20f, 600f), 30f, stuffy.transform).gameObject;
		stuffy.dialogClips = Clips("Stuffy");
		stuffy.dialogPairs = new[] { new HallieSL_GameController.DialogPair { dialog = Clips("StuffyPair") } };
		stuffy.couchAnimation = Anim(new GameObject("Couch"), "CouchRun");
		stuffy.ottomansAnimation = Anim(new GameObject("Ottomans"), "CouchRun");
	}

	// The characters wake, in the order the prefab holds them, and the room starts.
	void Wake()
	{
		// SetActive runs each object's Awake and OnEnable at once, so they run in this listed
		// order. Two steps then pass before the test looks.
		foreach (var c in new Component[] { lambie, marvin, squeaker, doc, hallie, stuffy })
		{
			c.gameObject.SetActive(true);
		}
		Engine.Step(2);
	}

	// A new run of the app on the same device: a new world, the clinic built and woken again.
	void Restart()
	{
		// The tests that call this expect saved progress, such as a fix or a found squeaker, to
		// still hold after the reset.
		Engine.Reset();
		Clinic();
		Wake();
	}

	static string State(SageController c)
	{
		// The name of the current state in the character's Default machine, such as Idle or Talk.
		return c.GetStateMachineCurrentState("Default");
	}

	// The line the dialog channel is playing, if any.
	static string Said()
	{
		// Found by name from the root. It is null when there is no such object or nothing is
		// playing, so a finished line reads as null.
		var line = GameObject.Find("/DialogueAudioSource");
		var source = line != null ? line.GetComponent<AudioSource>() : null;
		return source != null && source.isPlaying ? source.clip.name : null;
	}

	void TapOn(GameObject go)
	{
		// Taps the screen point where the room camera sees the object's position.
		Tap(ScreenOf(go, cam));
	}

	static bool Near(Transform a, Vector3 b, float within)
	{
		// Height is dropped, so only the distance across the floor counts: a doctor at y 0 and a
		// point at y 30 are near when their x and z are close.
		var d = a.position - b;
		d.y = 0f;
		return d.magnitude < within;
	}

	void RunTill(Func<bool> done, float seconds = 20f)
	{
		// The seconds become a step count at 30 per second, so 20 seconds gives 600; on failure,
		// the last 20 log lines become the message.
		Assert.True(Engine.RunUntil(done, (int)(seconds * 30)), string.Join("\n", Engine.Log.TakeLast(20)));
	}

	// Lambie is talked to, then the tweezers fix her, until the doctor is idle again.
	void FixLambie()
	{
		// Four seconds lets the diagnosis finish first; tweezers tapped earlier play only their
		// idle line.
		TapOn(lambie.lambieHurtCollider.gameObject);
		Engine.RunFor(4f);
		TapOn(tweezers.gameObject);
		RunTill(() => lambie.getIsLambieFixed() && State(doc) == "Idle");
	}

	// Marvin is talked to, then his squeaker found, until the doctor is idle again.
	void FixMarvin()
	{
		// Six seconds covers Marvin's hurt lines. The doctor is then waited on separately, after
		// the celebration starts.
		TapOn(marvin.marvinCollider.gameObject);
		Engine.RunFor(6f);
		TapOn(squeaker.squeakerCollider);
		RunTill(() => State(marvin) == "Celebrate");
		RunTill(() => State(doc) == "Idle");
	}

	// The painting canvas that the menus hand a picture to, and the patients' and objects' pictures
	// as the colouring manager holds them once its content bundle (line and magic images) is loaded.
	void Painting()
	{
		// The archive holds Lines.bytes and Magic.bytes, each a blank 4 by 4 PNG; the picture
		// entries below name them as Lines and Magic.
		string file = Path.Combine(Engine.DataPath, "docassetbundle");
		Directory.CreateDirectory(Engine.DataPath);
		byte[] png = new Texture2D(4, 4).EncodeToPNG();
		using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
		{
			foreach (var name in new[] { "Lines.bytes", "Magic.bytes" })
			{
				using (var s = zip.CreateEntry(name).Open())
				{
					s.Write(png, 0, png.Length);
				}
			}
		}
		// Loaded as an asset bundle from a file URL, with version and checksum 0, and stepped
		// until the request is done.
		var www = UnityWebRequest.GetAssetBundle("file://" + file, 0, 0);
		var op = www.Send();
		Engine.RunUntil(() => op.isDone);
		// Clinic keeps this manager, so the loaded bundle stays reachable by the canvas.
		pictures = Make<ColouringManager>();
		pictures.enabled = false;
		pictures.loadedBundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
		foreach (var p in new[] { Pic.DocLambie, Pic.DocMarvin, Pic.DocToolBench, Pic.DocSoapDispenser })
		{
			// Each picture's audio clip is named after its id, which is why the painting tests
			// expect lines such as DocLambie.
			pictures.ColouringInfoDictionary[p] = new ColouringManager.ColouringInfo { pictureId = p, colouringLineImageResourceName = "Lines", baseSkinPaintingTexResourceName = "Magic", audioClip = Clip(p.ToString()) };
		}
		var go = new GameObject("FingerPaintingPrefab");
		// Inactive, so every field of the canvas is set before anything wakes it.
		go.SetActive(false);
		go.AddComponent<Camera>();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		canvas = go.AddComponent<FingerPainting>();
		// Every private instance field whose name ends in Template gets its own blank material,
		// however many there are.
		foreach (var f in typeof(FingerPainting).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.Name.EndsWith("Template")))
		{
			f.SetValue(canvas, new Material((Shader)null));
		}
		canvas.blankPrePaintedTexture = new Texture2D(2, 2);
		canvas.magicWandProgressBar = go.AddComponent<MagicWandProgressBar>();
	}

	static DocCameraControl Control(DocCameraControl.Type type)
	{
		// A UI collider with a sprite; the camera test reads both to see whether the control is
		// shown.
		var c = Ui<BoxCollider>(type.ToString()).gameObject.AddComponent<DocCameraControl>();
		c.gameObject.AddComponent<UISprite>();
		c.ControlType = type;
		return c;
	}

	StoreIAPManager Store()
	{
		// The store object stays inactive until its inventory and managers are on it, so they wake
		// with the inventory filled. Each IAP name is used for both platforms.
		var go = new GameObject("Store");
		go.SetActive(false);
		go.AddComponent<StoreInventory>().inventory = Enum.GetNames(typeof(StoreIAPManager.IAP)).Select(n => new StoreInventory.IAPInventoryItem { name = n, iosName = n, googleplayName = n }).ToArray();
		go.AddComponent<UnityIAPManager>();
		var store = go.AddComponent<StoreIAPManager>();
		// The buy prompt starts hidden; the door test expects it shown when the playsets are not
		// bought.
		store.buyPacksPrompt = new GameObject("BuyPacks");
		store.buyPacksPrompt.SetActive(false);
		go.SetActive(true);
		return store;
	}

	[Fact]
	public void DocWalksToATappedObjectWhichReactsAndTalksWhenTapped()
	{
		Clinic();
		Wake();
		Assert.Equal("Idle", State(doc));
		// Tapping the doctor makes him talk at once, with a DocTap line.
		TapOn(doc.gameObject);
		Assert.Equal("Talk", State(doc));
		Assert.StartsWith("DocTap", Said());

		var scale = doc.interactions[0];
		TapOn(scale.fingerTapCollider.gameObject);
		// The state is collected on each check, to show he walked before reaching the scale.
		var seen = new System.Collections.Generic.List<string>();
		RunTill(() => { seen.Add(State(doc)); return State(doc) == "Scale"; });
		Assert.Contains("Walk", seen);
		Assert.True(Near(doc.transform, scale.trigger.transform.position, 30f));
		Assert.True(scale.environmentAnimation.IsPlaying("Weigh"));
		// The walk-in spot's trigger is expected off once its interaction has started.
		Assert.False(scale.trigger.enabled);
		// A tap on the doctor during the scale leaves him in that state.
		TapOn(doc.gameObject);
		Assert.Equal("Scale", State(doc));

		// The mobile spins in place and must not move the shared target; afterwards the doctor
		// returns to Idle and can move again.
		var at = target.position;
		TapOn(mobile);
		Assert.True(mobile.GetComponent<Animation>().IsPlaying("Spin"));
		Assert.Equal(at, target.position);
		RunTill(() => State(doc) == "Idle");
		Assert.True(doc.GetDocAI().canMove);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ClinicCameraTurnsByArrowsAndSwipesAndZoomsOnObjectsAndTheWindow()
	{
		Clinic();
		var left = Control(DocCameraControl.Type.SpinLeft);
		var right = Control(DocCameraControl.Type.SpinRight);
		var zoom = Control(DocCameraControl.Type.ZoomOut);
		Wake();
		// The room starts facing quarter 1.
		var clips = room.GetComponent<Animation>();
		Assert.Equal(1, room.CurrentQuadrant);
		left.SendMessage("OnClick");
		Assert.Equal(0, room.CurrentQuadrant);
		Assert.True(clips.IsPlaying("ER acw1") && clips["ER acw1"].speed < 0f);
		Assert.Equal(room.docTargetPositions[0].position, target.position);
		right.SendMessage("OnClick");
		Assert.Equal(1, room.CurrentQuadrant);
		Assert.True(clips.IsPlaying("ER cw0"));
		// A swipe from right to left across the screen turns the room like the left arrow, and the
		// W key then turns it back.
		Swipe(new Vector2(1800f, 1450f), new Vector2(300f, 1450f));
		Assert.Equal(0, room.CurrentQuadrant);
		Engine.PressKey(KeyCode.W);
		Engine.Step(2);
		Assert.Equal(1, room.CurrentQuadrant);

		// Zooming on the bench turns the room to its quarter 3, sends the doctor to its locator,
		// hides the arrows and shows zoom-out; swipes then change nothing.
		TapOn(bench.gameObject);
		Engine.Step();
		Assert.Same(bench, room.CurrentTappedObject);
		Assert.Equal(3, room.CurrentQuadrant);
		Assert.True(clips.IsPlaying("ToolBench move-in"));
		Assert.Equal(bench.docLocator.transform.position, target.position);
		Assert.False(left.GetComponent<Collider>().enabled || right.GetComponent<UISprite>().enabled);
		Assert.True(zoom.GetComponent<Collider>().enabled);
		Swipe(new Vector2(1800f, 1450f), new Vector2(300f, 1450f));
		Assert.Equal(3, room.CurrentQuadrant);
		Assert.Equal(bench.docLocator.transform.position, target.position);
		// Zoom-out clears the tapped object, pulls the camera back and returns the target to the
		// spot of quarter 3.
		zoom.SendMessage("OnClick");
		Assert.Null(room.CurrentTappedObject);
		Assert.True(clips.IsPlaying("ToolBench pull-out"));
		Assert.Equal(room.docTargetPositions[3].position, target.position);

		// WindowZoom is sent straight to the rig. About six seconds later it pulls out by itself,
		// leaving the target at the spot of quarter 1.
		room.SendMessage("WindowZoom");
		Assert.True(clips.IsPlaying("Window move-in"));
		Assert.Equal(1, room.CurrentQuadrant);
		Engine.RunFor(6.1f);
		Assert.True(clips.IsPlaying("Window pull-out"));
		Assert.Equal(room.docTargetPositions[1].position, target.position);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DoorToTheWaitingRoomOpensOnlyOnceBought()
	{
		// First run: the playsets are not bought, so the door only shows the buy prompt, and the
		// scene and the rig stay put.
		var store = Store();
		Clinic();
		var door = Box("Door", new Vector3(0f, 60f, 420f)).gameObject.AddComponent<RoomChangeCollider>();
		Wake();
		TapOn(door.gameObject);
		Assert.True(store.buyPacksPrompt.activeSelf);
		Assert.Equal(SceneManager.SceneId.DocER, scenes.currentlySelectedScene);
		Assert.False(room.GetComponent<Animation>().isPlaying);

		// The purchase is approved and made, then the world is rebuilt to check that it is
		// remembered.
		FakeStore.Approve("BuyAllPlaysets");
		store.SetActiveIAP(StoreIAPManager.IAP.BuyAllPlaysets);
		store.PurchaseItem();
		Engine.Step(2);
		Engine.Reset();
		store = Store();
		Clinic();
		door = Box("Door", new Vector3(0f, 60f, 420f)).gameObject.AddComponent<RoomChangeCollider>();
		Wake();
		TapOn(door.gameObject);
		Assert.False(store.buyPacksPrompt.activeSelf);
		Assert.Equal(SceneManager.SceneId.DocWR, scenes.currentlySelectedScene);
		Assert.True(room.GetComponent<Animation>().IsPlaying("ER to WR"));
		Assert.Equal(0, room.CurrentQuadrant);
		Assert.Equal(room.docTargetPositionsWR[0].position, target.position);
		Assert.StartsWith("ToWR", Said());
		// Touch is off during the room change. ActivateRoomWarp puts the doctor at WRStartPos, and
		// touch is expected back later.
		Assert.False(EasyTouch.instance.enabled);
		room.SendMessage("ActivateRoomWarp");
		Assert.Equal(room.WRStartPos.position, doc.transform.position);
		RunTill(() => EasyTouch.instance.enabled);
		// Tapping the door again goes back to the exam room facing quarter 3, with a ToER line.
		TapOn(door.gameObject);
		Assert.Equal(SceneManager.SceneId.DocER, scenes.currentlySelectedScene);
		Assert.True(room.GetComponent<Animation>().IsPlaying("WR to ER"));
		Assert.Equal(3, room.CurrentQuadrant);
		Assert.StartsWith("ToER", Said());
	}

	[Fact]
	public void DocGetsOnTheStoolInItsQuarterRollsSpinsAndGetsOff()
	{
		Clinic();
		Wake();
		// From the starting quarter, the tap only switches off the stool spot's trigger and the
		// doctor stays idle; after W turns the room, the same tap takes him onto the stool.
		TapOn(stool);
		Engine.Step(30);
		Assert.False(doc.interactions[3].trigger.enabled);
		Assert.Equal("Idle", State(doc));
		Engine.PressKey(KeyCode.W);
		Engine.Step(2);
		TapOn(stool);
		RunTill(() => State(doc) == "StoolIdle");
		Assert.True(doc.GetIsOnStool());
		// While he rides, the stool is parented to the doctor, both stool colliders are on, speed
		// is 120 and the rig sits at the stool camera locator.
		Assert.Same(doc.transform, stool.transform.parent);
		Assert.True(seat.GetComponent<Collider>().enabled && floor.GetComponent<Collider>().enabled);
		Assert.Equal(120f, doc.GetDocAI().speed);
		Assert.Equal(room.stoolCamLocator.position, room.transform.position);

		// The spot has no collider of its own; the doctor is expected to roll within 5 units of
		// it, with the first stool sound looping until he stops.
		var spot = Thing("RollTo", new Vector3(100f, 0f, -50f));
		TapOn(spot);
		RunTill(() => State(doc) == "StoolRoll");
		var wheels = doc.GetComponent<AudioSource>();
		Assert.True(wheels.isPlaying && wheels.loop && wheels.clip.name == "Stool0");
		RunTill(() => State(doc) == "StoolIdle");
		Assert.True(Near(doc.transform, spot.transform.position, 5f));
		Assert.False(wheels.isPlaying);
		// Tapping the seat spins him, with the second stool sound.
		TapOn(seat);
		Assert.Equal("StoolSpin", State(doc));
		Assert.Equal("Stool1", wheels.clip.name);
		RunTill(() => State(doc) == "StoolIdle");

		// Tapping the mobile gets him off: the stool goes back under ER, the rig returns to its
		// start, the target moves to spot 2 and the speed returns to 60.
		TapOn(mobile);
		RunTill(() => State(doc) == "Idle");
		Assert.False(doc.GetIsOnStool());
		Assert.Equal("ER", stool.transform.parent.name);
		Assert.Equal(new Vector3(0f, 300f, -600f), room.transform.position);
		Assert.Equal(room.docTargetPositions[2].position, target.position);
		Assert.Equal(60f, doc.GetDocAI().speed);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LambieIsDiagnosedFixedWithTheTweezersThenTwirlsOrCuddles()
	{
		Clinic();
		Wake();
		Assert.Equal("IdleHurt", State(lambie));
		// Before the diagnosis, the tweezers play only their idle line.
		TapOn(tweezers.gameObject);
		Assert.StartsWith("TweezersIdle", Said());
		TapOn(lambie.lambieHurtCollider.gameObject);
		// The three hurt lines come about a second apart while the doctor faces Lambie; afterwards
		// he faces the camera.
		Assert.Equal("LambieHurt0", Said());
		Assert.Equal("TapHurt", State(lambie));
		Assert.Equal(lambie.docTargetPosition.position, target.position);
		Assert.True(doc.GetDocAI().alwaysFaceLambieWhenIdle);
		Engine.RunFor(1.1f);
		Assert.Equal("LambieHurt1", Said());
		Assert.Equal("Talk", State(doc));
		Engine.RunFor(1f);
		Assert.Equal("LambieHurt2", Said());
		Engine.RunFor(1f);
		Assert.True(doc.GetDocAI().alwaysFaceCameraWhenIdle);

		// Now the tweezers play the found line. About a second later, both characters are in
		// FixLambie and the doctor is held still.
		TapOn(tweezers.gameObject);
		Assert.Equal("FoundTweezers0", Said());
		Engine.RunFor(1.1f);
		Assert.Equal("FixLambie", State(doc));
		Assert.Equal("FixLambie", State(lambie));
		Assert.False(doc.GetDocAI().canMove);
		RunTill(() => lambie.getIsLambieFixed());
		Assert.True(lambie.lambieFixedCollider.enabled && !lambie.lambieHurtCollider.enabled);
		RunTill(() => State(doc) == "Idle");
		Assert.StartsWith("LambieFixed", Said());
		RunTill(() => State(lambie) == "Idle");

		// Once she is fixed and idle, one tap makes her twirl and the next makes her cuddle with
		// the doctor.
		TapOn(lambie.lambieFixedCollider.gameObject);
		Assert.Equal("Twirl", State(lambie));
		Assert.StartsWith("Ballerina", Said());
		RunTill(() => State(lambie) == "Idle");
		TapOn(lambie.lambieFixedCollider.gameObject);
		Assert.StartsWith("Cuddle", Said());
		RunTill(() => State(doc) == "Cuddle" && State(lambie) == "Cuddle");

		// After a new run she is still fixed and idle, with the fixed collider on.
		Restart();
		Assert.True(lambie.getIsLambieFixed());
		Assert.Equal("Idle", State(lambie));
		Assert.True(lambie.lambieFixedCollider.enabled && !lambie.lambieHurtCollider.enabled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MarvinIsDiagnosedHisSqueakerFoundAndDocFixesHim()
	{
		Clinic();
		Wake();
		Assert.Equal("HurtIdle", State(marvin));
		// The squeaker starts at its hide locator.
		Assert.Equal(squeaker.squeakerLocators[0].position, squeaker.squeakerCollider.transform.position);
		TapOn(marvin.marvinCollider.gameObject);
		Assert.Equal("TapHurt", State(marvin));
		Engine.RunFor(3.1f);
		Assert.Equal("MarvinHurt1", Said());
		// A tap during the hurt lines returns him to HurtIdle while the lines carry on.
		TapOn(marvin.marvinCollider.gameObject);
		Assert.Equal("HurtIdle", State(marvin));
		Engine.RunFor(1f);
		Assert.Equal("MarvinHurt2", Said());
		Engine.RunFor(1f);
		Assert.True(marvin.GetTalkedToMarvin());

		// Tapping the squeaker hides it and plays the first fixed line. About a second later both
		// characters are in FixMarvin, and by the celebration the target is at fixMarvinLocator.
		TapOn(squeaker.squeakerCollider);
		Assert.Equal("MarvinFixed0", Said());
		Assert.False(squeaker.squeakerCollider.GetComponent<Collider>().enabled || squeaker.squeakerCollider.GetComponent<Renderer>().enabled);
		Engine.RunFor(1.1f);
		Assert.Equal("FixMarvin", State(marvin));
		Assert.Equal("FixMarvin", State(doc));
		Assert.Equal("MarvinFixed1", Said());
		RunTill(() => State(marvin) == "Celebrate");
		Assert.Equal(doc.fixMarvinLocator.position, target.position);
		Assert.True(marvin.waterMesh.GetComponent<Animation>().IsPlaying("Celebrate_an"));
		RunTill(() => State(marvin) == "Idle");
		Assert.True(marvin.waterMesh.GetComponent<Animation>().IsPlaying("IdleA"));
		TapOn(marvin.marvinCollider.gameObject);
		Assert.Equal("Tap", State(marvin));
		Assert.True(marvin.waterMesh.GetComponent<Animation>().IsPlaying("TapA_an"));

		// On a new run he is fixed, the squeaker is found, and he celebrates within a second.
		Restart();
		Assert.True(marvin.GetIsMarvinFixed());
		Assert.True(squeaker.GetIsFound());
		Engine.RunFor(1f);
		Assert.Equal("Celebrate", State(marvin));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PaintingOpensOnThePatientJustFixed()
	{
		// Painting runs first, so Clinic wires the canvas into the paint button.
		Painting();
		Clinic();
		Wake();
		// Each fix opens the painting panel on that patient with its picture line; between fixes
		// the panels are switched back by hand.
		FixLambie();
		Assert.Equal(Pic.DocLambie, canvas.pictureId);
		Assert.Equal("DocLambie", Said());
		Assert.True(paintPanel.gameObject.activeSelf && !roomPanel.gameObject.activeSelf);
		roomPanel.gameObject.SetActive(true);
		paintPanel.gameObject.SetActive(false);
		FixMarvin();
		Assert.Equal(Pic.DocMarvin, canvas.pictureId);
		Assert.Equal("DocMarvin", Said());
		Assert.True(paintPanel.gameObject.activeSelf && !roomPanel.gameObject.activeSelf);

		// A paint button that no fix has chosen for opens the picture set on it.
		roomPanel.gameObject.SetActive(true);
		paintPanel.gameObject.SetActive(false);
		// Built inactive, so its picture and panels are set before it wakes.
		var go = new GameObject("PaintLambie") { layer = 5 };
		go.SetActive(false);
		go.transform.parent = roomPanel.transform;
		var button = go.AddComponent<NGUISwitchMenuPaintCharacter>();
		button.pictureToPaint = Pic.DocLambie;
		button.nextPanel = paintPanel;
		button.paintingPanel = canvas.gameObject;
		go.SetActive(true);
		button.SendMessage("OnClick");
		Assert.Equal(Pic.DocLambie, canvas.pictureId);
		Assert.True(paintPanel.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HallieTalksAndWorksThePhoneTheComputerAndTheClipboard()
	{
		Clinic(SceneManager.SceneId.DocWR);
		Wake();
		// In the waiting room, a tap plays the first line of Hallie's pair and turns the doctor's
		// look to her. A later tap plays the second line, and the look clears after that.
		TapOn(hallie.tapCollider);
		Assert.Equal("HalliePair0", Said());
		Assert.Same(hallie.tapCollider.transform, doc.GetDocAI().lookAtTarget);
		Engine.RunFor(0.5f);
		TapOn(hallie.tapCollider);
		Engine.RunFor(0.6f);
		Assert.Equal("HalliePair1", Said());
		Engine.RunFor(1f);
		Assert.Null(doc.GetDocAI().lookAtTarget);

		hallie.SendMessage("PhoneInteraction");
		string phone = State(hallie);
		Assert.Contains(phone, new[] { "PhoneA", "PhoneB", "PhoneC" });
		Assert.True(hallie.phoneAnimation.IsPlaying(phone) && hallie.stoolAnimation.IsPlaying(phone));
		// The line index comes from the state's last letter: PhoneB gives 'B' - 'A' = 1, so Phone1
		// is expected.
		Assert.Equal("Phone" + (phone[5] - 'A'), Said());
		// A computer request made while she is on the phone leaves her in the phone state until
		// she is idle.
		hallie.SendMessage("ComputerInteraction");
		Assert.Equal(phone, State(hallie));
		RunTill(() => State(hallie) == "Idle");
		hallie.SendMessage("ComputerInteraction");
		// Default is accepted here as well as the computer states.
		Assert.Contains(State(hallie), new[] { "CompA", "CompB", "Default" });
		Assert.StartsWith("Computer", Said());
		RunTill(() => State(hallie) == "Idle");
		hallie.SendMessage("ClipboardInteraction");
		Assert.Equal("Clipboard", State(hallie));
		Assert.StartsWith("Clipboard", Said());
	}

	[Fact]
	public void StuffyTalksIsBraveAndJumpsOnTheCouchInTurn()
	{
		Clinic(SceneManager.SceneId.DocWR);
		Wake();
		// A first tap plays his pair line and turns the doctor's look to him until about two
		// seconds later.
		TapOn(stuffy.tapCollider);
		Assert.Equal("StuffyPair0", Said());
		Assert.Same(stuffy.tapCollider.transform, doc.GetDocAI().lookAtTarget);
		Engine.RunFor(2.1f);
		Assert.Null(doc.GetDocAI().lookAtTarget);
		TapOn(stuffy.tapCollider);
		Assert.Equal("Tap", State(stuffy));
		Assert.StartsWith("Stuffy", Said());
		// A tap while he is busy does not start the couch. Once he is idle, the next tap runs the
		// couch and ottomans together.
		TapOn(stuffy.tapCollider);
		Assert.False(stuffy.couchAnimation.isPlaying);
		RunTill(() => State(stuffy) == "Idle");
		TapOn(stuffy.tapCollider);
		Assert.Equal("Default", State(stuffy));
		Assert.True(stuffy.couchAnimation.IsPlaying("CouchRun") && stuffy.ottomansAnimation.IsPlaying("CouchRun"));
	}

	static T Prop<T>(string name, int place) where T : Component
	{
		// Props stand in a row at z -100, 75 apart from x -300: place 0 is at -300 and place 7 at
		// 225.
		return Box(name, new Vector3(-300f + 75f * place, 20f, -100f), 20f).gameObject.AddComponent<T>();
	}

	[Fact]
	public void ClinicPropsReactWhenTapped()
	{
		Clinic();
		var book = Prop<BooBooPageSwap>("BooBooBook", 0);
		Anim(book.gameObject, "Open");
		book.pageTextures = new Texture[] { new Texture2D(2, 2), new Texture2D(2, 2) };
		book.bookRenderer = book.gameObject.AddComponent<MeshRenderer>();
		book.bookRenderer.sharedMaterial = new Material((Shader)null);
		book.introClips = Clips("BookIntro", 1);
		var tool = Prop<AnimateTool>("Otoscope", 1);
		tool.animObject = tool.gameObject;
		Anim(tool.gameObject, "Tool Pop");
		var cuff = Prop<PressureCuffInteraction>("Cuff", 2);
		Anim(cuff.gameObject, "Pump1", "Pump2", "Pump3");
		cuff.pumpClips = Clips("Pump");
		var chart = Prop<PullChartInteraction>("Chart", 3);
		Anim(chart.gameObject, "ChartOpen", "ChartClose");
		chart.openChartClip = Clips("ChartOpenLine", 1);
		chart.closeChartClip = Clips("ChartCloseLine", 1);
		chart.chartSFXClip = Clips("ChartSFX");
		var rope = Prop<PullRopeInteraction>("Rope", 4);
		rope.sfxClips = Clips("Ring", 1);
		rope.delayedDialogClips = Clips("RopeLine", 1);
		var bench = Anim(new GameObject("Bench"), "DoorOpen", "DoorClose", "SinkOn", "SinkOff");
		var doors = Prop<ToolbenchDoorsInteraction>("BenchDoors", 5);
		doors.toolbenchObject = bench.gameObject;
		doors.doorsOpenClip = Clips("DoorsOpenLine", 1);
		doors.doorsCloseClip = Clips("DoorsCloseLine", 1);
		doors.doorsSFXClip = Clips("DoorSFX");
		var tap = Prop<SinkInteraction>("Tap", 6);
		tap.toolbenchObject = bench.gameObject;
		tap.waterParticles = Thing("Water", Vector3.zero).AddComponent<ParticleSystem>();
		tap.sinkOnClip = Clips("SinkOnLine", 1);
		tap.sinkOffClip = Clips("SinkOffLine", 1);
		tap.sinkSFXClip = Clips("SinkSFX");
		tap.waterLoop = Clip("WaterLoop", 5f);
		var soap = Prop<SoapDispenserBubbles>("Soap", 7);
		soap.soapBubbles = Thing("Bubbles", Vector3.zero).AddComponent<ParticleSystem>();
		Wake();

		TapOn(book.gameObject);
		// The book's first material must now show one of its page textures.
		Assert.Contains(book.bookRenderer.materials[0].GetTexture("_MainTex"), book.pageTextures);
		Assert.Equal("BookIntro0", Said());
		TapOn(tool.gameObject);
		Assert.True(tool.GetComponent<Animation>().IsPlaying("Tool Pop"));
		// The first two taps on the cuff start Pump1, and after a second the next tap moves it to
		// Pump2.
		TapOn(cuff.gameObject);
		TapOn(cuff.gameObject);
		Assert.True(cuff.GetComponent<Animation>().IsPlaying("Pump1"));
		Engine.RunFor(1f);
		TapOn(cuff.gameObject);
		Assert.True(cuff.GetComponent<Animation>().IsPlaying("Pump2"));
		TapOn(chart.gameObject);
		Assert.True(chart.GetComponent<Animation>().IsPlaying("ChartOpen"));
		Assert.Equal("ChartCloseLine0", Said());
		TapOn(chart.gameObject);
		Assert.True(chart.GetComponent<Animation>().IsPlaying("ChartClose"));
		Assert.Equal("ChartOpenLine0", Said());
		// The rope's line comes after a delay and is heard by 1.4 seconds.
		TapOn(rope.gameObject);
		Engine.RunFor(1.4f);
		Assert.Equal("RopeLine0", Said());
		// The doors open and close on the shared bench animation, one tap each.
		TapOn(doors.gameObject);
		Assert.True(bench.IsPlaying("DoorOpen"));
		Assert.Equal("DoorsOpenLine0", Said());
		TapOn(doors.gameObject);
		Assert.True(bench.IsPlaying("DoorClose"));
		Assert.Equal("DoorsCloseLine0", Said());
		// The tap turns the sink on with water. It turns off by itself about 2.3 seconds later,
		// and the water stops shortly after.
		TapOn(tap.gameObject);
		Assert.True(bench.IsPlaying("SinkOn") && tap.waterParticles.isPlaying);
		Assert.Equal("SinkOnLine0", Said());
		Engine.RunFor(2.3f);
		Assert.True(bench.IsPlaying("SinkOff"));
		Assert.Equal("SinkOffLine0", Said());
		Engine.RunFor(0.6f);
		Assert.False(tap.waterParticles.isPlaying);
		TapOn(soap.gameObject);
		Assert.True(soap.soapBubbles.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// count textures named name0 onwards; the waiting-room sets here have fewer than the room's
	/// three.
	/// </summary>
	static Texture2D[] Plates(string name, int count = 3)
	{
		return Enumerable.Range(0, count).Select(i => new Texture2D(2, 2) { name = name + i }).ToArray();
	}

	/// <summary>
	/// Three window objects, each with its own material for the weather to set.
	/// </summary>
	static GameObject[] Windows(string name)
	{
		return Enumerable.Range(0, 3).Select(i =>
		{
			var plate = new GameObject(name + i);
			plate.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			return plate;
		}).ToArray();
	}

	static string Shown(GameObject plate)
	{
		// Reads the instance material, so a texture set on it is the one seen.
		return plate.GetComponent<Renderer>().material.GetTexture("_MainTex").name;
	}

	// The waiting room's window in the season's weather; its weather line, tapped.
	string Weather(MMCHUpdateManager.UpdateName season, out BackgroundWeather weather)
	{
		// Clinic must run first, since it makes the update manager whose season is set next.
		Clinic(SceneManager.SceneId.DocWR);
		MMCHUpdateManager.instance.currentActiveUpdate = season;
		// Four weather lines, Weather0 to Weather3; the tests expect Winter to pick Weather3 and
		// Halloween to pick Weather2.
		var lines = Enumerable.Range(0, 4).Select(i => new WeatherManager.weatherDialog { clips = new[] { Clip("Weather" + i) } }).ToArray();
		Make<WeatherManager>().dialog = lines;
		var window = Box("Window", new Vector3(350f, 100f, 600f), 60f).gameObject;
		window.AddComponent<TalkAboutTheWeatherOnTap>();
		weather = Make<BackgroundWeather>();
		weather.dialogScript = window.AddComponent<WindowDialogOnTap>();
		weather.dialog = lines;
		weather.waitroomWindows = new PaintableObject[0]; // hidden in the inspector: loaded empty
		weather.backgroundPlates = Windows("Plate");
		weather.wrplates = Windows("WRPlate");
		weather.sunnyPlates = Plates("Sunny");
		weather.rainyPlates = Plates("Rainy");
		weather.nightPlates = Plates("Night");
		weather.snowyPlates = Plates("Snowy");
		weather.sunnyPlatesWR = Plates("SunnyWR", 2);
		weather.rainyPlatesWR = Plates("RainyWR", 1);
		weather.nightPlatesWR = Plates("NightWR", 1);
		weather.snowyPlatesWR = Plates("SnowyWR", 1);
		weather.rainParticles = new[] { Thing("Rain", Vector3.zero).AddComponent<ParticleSystem>() };
		weather.snowParticles = new[] { Thing("Snow", Vector3.zero).AddComponent<ParticleSystem>() };
		// The characters wake only after the weather is set up; then the window is tapped and the
		// line heard is returned.
		Wake();
		TapOn(window);
		return Said();
	}

	[Fact]
	public void WaitingRoomWindowShowsTheWeatherAndTalksAboutIt()
	{
		// Winter shows the three snowy plates in order, the first waiting-room snowy plate on
		// every window, and snow without rain.
		Assert.Equal("Weather3", Weather(MMCHUpdateManager.UpdateName.Winter, out var weather));
		Assert.Equal(new[] { "Snowy0", "Snowy1", "Snowy2" }, weather.backgroundPlates.Select(Shown));
		Assert.All(weather.wrplates, p => Assert.Equal("SnowyWR0", Shown(p)));
		Assert.True(weather.snowParticles[0].isPlaying && !weather.rainParticles[0].isPlaying);
		// The world is reset before the second season is built.
		Engine.Reset();
		Assert.Equal("Weather2", Weather(MMCHUpdateManager.UpdateName.Halloween, out weather));
		Assert.Equal(new[] { "Night0", "Night1", "Night2" }, weather.backgroundPlates.Select(Shown));
		Assert.All(weather.wrplates, p => Assert.Equal("NightWR0", Shown(p)));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FootstepsSoundAndWandEventsReachSofia()
	{
		// Footsteps play on the NGUI Sound source; after about a second it is quiet, and a new
		// step plays again.
		var steps = Make<DocFootsteps>();
		steps.footstepClips = Clips("Step");
		steps.SendMessage("PlayFootstep");
		var sounds = GameObject.Find("NGUI Sound").GetComponent<AudioSource>();
		Assert.True(sounds.isPlaying);
		Engine.RunFor(1.1f);
		Assert.False(sounds.isPlaying);
		steps.SendMessage("PlayFootstep");
		Assert.True(sounds.isPlaying);

		// Sofia is built inactive so her wand, hand and cached parent are set before she wakes.
		// The wand starts at (5, 0, 0) under the shelf, which sits at the origin.
		var sofia = new GameObject("Sofia");
		sofia.SetActive(false);
		sofia.AddComponent<CharacterController>();
		var shelf = new GameObject("Shelf").transform;
		var princess = sofia.AddComponent<SofiaSL_GameController>();
		princess.wand = Thing("Wand", new Vector3(5f, 0f, 0f), shelf);
		princess.handBone = Thing("Hand", new Vector3(0f, 50f, 0f), sofia.transform).transform;
		princess.cachedWandParent = shelf;
		sofia.SetActive(true);
		// WandUp moves the wand onto the hand at the hand's position, and WandDown puts it back
		// under the shelf at its old local place.
		steps.SendMessage("WandUp");
		Assert.Same(princess.handBone, princess.wand.transform.parent);
		Assert.Equal(princess.handBone.position, princess.wand.transform.position);
		steps.SendMessage("WandDown");
		Assert.Same(shelf, princess.wand.transform.parent);
		Assert.Equal(new Vector3(5f, 0f, 0f), princess.wand.transform.localPosition);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void IdleRemindersNagInTheExamRoomAndTheWaitingRoom()
	{
		// The dialog source is made before the clinic, so Said finds it from the start.
		new GameObject("DialogueAudioSource").AddComponent<AudioSource>();
		Clinic();
		var blocker = Ui<UIPanel>("StorePanel");
		blocker.gameObject.SetActive(false);
		// Built inactive, so the nag lists and the blocking panel are in place before the scripts
		// wake.
		var go = new GameObject("Nags");
		go.SetActive(false);
		var nag = go.AddComponent<NagScript>();
		nag.emptyRoomNagClips = Clips("EmptyRoom", 1);
		nag.halfRoomNagClips = Clips("HalfRoom", 1);
		nag.fullRoomNagClips = Clips("FullRoom", 1);
		nag.hurtLambieNagClips = Clips("HurtLambie", 1);
		nag.tweezerNagClips = Clips("Tweezer", 1);
		nag.squeakerNagClips = Clips("Squeaker", 1);
		nag.dontPlayOnThesePanels = new[] { blocker };
		var waiting = go.AddComponent<NagScriptWaitRoom>();
		waiting.nagClips = Clips("WaitNag", 1);
		go.SetActive(true);
		Wake();
		// Nothing is said in the first 29 seconds. By 31 seconds a room nag is heard, either
		// EmptyRoom0 or HurtLambie0.
		Engine.RunFor(29f);
		Assert.Null(Said());
		Engine.RunFor(2f);
		Assert.Contains(Said(), new[] { "EmptyRoom0", "HurtLambie0" });
		// While the store panel is active, no room nag plays.
		blocker.gameObject.SetActive(true);
		Engine.RunFor(40f);
		Assert.Null(Said());

		// With the scene set to the waiting room, its own nag is silent for 9 seconds and is heard
		// by 10.1.
		scenes.currentlySelectedScene = SceneManager.SceneId.DocWR;
		Engine.RunFor(9f);
		Assert.Null(Said());
		Engine.RunFor(1.1f);
		Assert.Equal("WaitNag0", Said());
		Assert.Empty(Engine.Exceptions);
	}

	Renderer Season(Material winter)
	{
		// Built inactive, so the renderer and the winter material are set before the switcher
		// wakes.
		var go = new GameObject("Poster");
		go.SetActive(false);
		var switcher = go.AddComponent<DocSeasonSwitcher>();
		switcher.paintableRenderer = go.AddComponent<MeshRenderer>();
		switcher.paintableRenderer.sharedMaterial = new Material((Shader)null);
		switcher.winterMaterial = winter;
		go.SetActive(true);
		return switcher.paintableRenderer;
	}

	[Fact]
	public void WinterLookSwapsThePaintedMaterials()
	{
		var winter = new Material((Shader)null);
		// In winter each new switcher takes the winter material, checked twice; in Halloween the
		// renderer keeps its own material.
		Make<MMCHUpdateManager>().currentActiveUpdate = MMCHUpdateManager.UpdateName.Winter;
		Assert.Same(winter, Season(winter).sharedMaterial);
		Assert.Same(winter, Season(winter).sharedMaterial);
		MMCHUpdateManager.instance.currentActiveUpdate = MMCHUpdateManager.UpdateName.Halloween;
		Assert.NotSame(winter, Season(winter).sharedMaterial);
	}

	[Fact]
	public void PaintThisButtonShowsForTheTappedObjectAndOpensItsPicture()
	{
		Painting();
		Clinic();
		// The paint-this menu sits in the room panel, with a collider, sprite and anchor that the
		// button shows, hides and places.
		var menu = Ui<NGUISwitchMenuPaintThisObject>("PaintThis", roomPanel);
		menu.nextPanel = paintPanel;
		menu.paintingPanel = canvas.gameObject;
		menu.stopDialogue = false;
		var button = menu.gameObject.AddComponent<PaintThisObjectButton>();
		menu.gameObject.AddComponent<BoxCollider>();
		menu.gameObject.AddComponent<UISprite>();
		menu.gameObject.AddComponent<UIAnchor>();
		button.galleryButtonAnim = Ui<TweenScale>("GalleryButton");
		button.gallery = new GameObject("Gallery");
		button.objectGallery = new GameObject("ObjectGallery");
		button.gallery.SetActive(false);
		button.objectGallery.SetActive(false);
		bench.paintButtonOffset = 0.3f;
		Wake();
		// With nothing tapped, the button is hidden and a click opens nothing.
		Assert.False(menu.GetComponent<Collider>().enabled);
		menu.SendMessage("OnClick");
		Assert.False(paintPanel.gameObject.activeSelf);

		// After the bench is tapped, the button shows, with its anchor's x offset at 0.18 for the
		// bench's offset of 0.3.
		TapOn(bench.gameObject);
		Engine.Step();
		Assert.True(menu.GetComponent<Collider>().enabled && menu.GetComponent<UISprite>().enabled);
		Assert.Equal(0.18f, menu.GetComponent<UIAnchor>().relativeOffset.x, 3);
		// An open gallery hides the button again.
		button.gallery.SetActive(true);
		Engine.Step();
		Assert.False(menu.GetComponent<Collider>().enabled);
		button.gallery.SetActive(false);
		menu.SendMessage("OnClick");
		Assert.Equal(Pic.DocToolBench, canvas.pictureId);
		Assert.Equal("DocToolBench", Said());
		Assert.True(paintPanel.gameObject.activeSelf && !roomPanel.gameObject.activeSelf);

		roomPanel.gameObject.SetActive(true);
		paintPanel.gameObject.SetActive(false);
		// Tapping the sink switches the button to the soap dispenser picture.
		TapOn(sink.gameObject);
		menu.SendMessage("OnClick");
		Assert.Equal(Pic.DocSoapDispenser, canvas.pictureId);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ParentCheckboxResetsTheStory()
	{
		// Saved progress before the run: Lambie fixed an hour ago, Marvin just now, the squeaker
		// found and Marvin talked to. The times are written in the current culture's DateTime
		// format.
		PlayerPrefs.SetInt("isLambieFixed", 1);
		PlayerPrefs.SetString("LambieFixedTime", DateTime.Now.AddHours(-1).ToString());
		PlayerPrefs.SetInt("isMarvinFixed", 1);
		PlayerPrefs.SetString("MarvinFixedTime", DateTime.Now.ToString());
		PlayerPrefs.SetInt("FoundSqueaker", 1);
		PlayerPrefs.SetInt("TalkedToMarvin", 1);
		Clinic();
		var reset = Ui<BooBooResetButton>("ResetStory");
		reset.checkbox = Ui<UIToggle>("Checkbox");
		Wake();
		Assert.False(reset.checkbox.value);
		Assert.Equal("Idle", State(lambie));
		Assert.True(squeaker.GetIsFound());
		// The click only ticks the checkbox. The reset shows on the next run, with both patients
		// hurt and the squeaker back and tappable.
		reset.SendMessage("OnClick");
		Assert.True(reset.checkbox.value);

		Restart();
		Assert.Equal("IdleHurt", State(lambie));
		Assert.Equal("HurtIdle", State(marvin));
		Assert.False(lambie.getIsLambieFixed() || marvin.GetIsMarvinFixed() || marvin.GetTalkedToMarvin());
		Assert.False(squeaker.GetIsFound());
		Assert.True(squeaker.squeakerCollider.GetComponent<Collider>().enabled);
	}

	// The expansion gives each tap collider its own entry, all sharing the one walk-in spot.
	[Fact]
	public void AnInteractionWithSeveralTapCollidersWalksInFromEither()
	{
		Clinic();
		// Two beanbag colliders, 70 apart, share one walk-in spot between them.
		var beanbag = new Collider[] { Box("BeanbagL", new Vector3(260f, 20f, 0f)), Box("BeanbagR", new Vector3(330f, 20f, 0f)) };
		// The entry is added before Wake, and it has no single tap collider, only the list.
		doc.interactions = doc.interactions.Append(new Interaction { fingerTapColliders = beanbag, trigger = Trigger("BeanbagSpot", new Vector3(290f, 0f, -60f)), sageTriggerName = "BeanbagSit" }).ToArray();
		Wake();
		TapOn(beanbag[1].gameObject);
		RunTill(() => State(doc) == "BeanbagSit");
		RunTill(() => State(doc) == "Idle");
		TapOn(beanbag[0].gameObject);
		RunTill(() => State(doc) == "BeanbagSit");
		Assert.Empty(Engine.Exceptions);
	}

	// A fix holds for a whole day; a patient hurt again whose squeaker was found already is fixed
	// right after the diagnosis, without the first fixed line.
	[Fact]
	public void FixedPatientsStayFixedForADay()
	{
		// Lambie was fixed 23.6 hours ago, inside a day, and Marvin 24.1 hours ago, past it; the
		// squeaker stays found either way.
		PlayerPrefs.SetInt("isLambieFixed", 1);
		PlayerPrefs.SetString("LambieFixedTime", DateTime.Now.AddHours(-23.6).ToString());
		PlayerPrefs.SetInt("isMarvinFixed", 1);
		PlayerPrefs.SetString("MarvinFixedTime", DateTime.Now.AddHours(-24.1).ToString());
		PlayerPrefs.SetInt("FoundSqueaker", 1);
		Clinic();
		Wake();
		Assert.True(lambie.getIsLambieFixed());
		Assert.False(marvin.GetIsMarvinFixed());
		Assert.True(squeaker.GetIsFound());
		// With the squeaker already found, the diagnosis leads straight into FixMarvin with the
		// second fixed line.
		TapOn(marvin.marvinCollider.gameObject);
		Engine.RunFor(4.1f);
		Assert.True(marvin.GetIsMarvinFixed());
		Assert.Equal("FixMarvin", State(marvin));
		Assert.Equal("MarvinFixed1", Said());

		// Moving Marvin's time back inside a day keeps him fixed on the next run.
		PlayerPrefs.SetString("MarvinFixedTime", DateTime.Now.AddHours(-23.6).ToString());
		Restart();
		Assert.True(marvin.GetIsMarvinFixed());
	}

	// After painting Marvin the room opens zoomed on the sink, with the tool bench's collider on.
	[Fact]
	public void RoomOpensZoomedOnThePatientJustPainted()
	{
		Painting();
		Clinic();
		// The canvas goes through a whole Marvin painting and is marked newly painted before the
		// room wakes.
		canvas.SetInstance();
		canvas.OnSelectPicture(Pic.DocMarvin);
		pictures.blitFromPictureToTextureMaterial = new Material((Shader)null);
		pictures.ColouringInfoDictionary[Pic.DocMarvin].revealObjectPrefab = new GameObject("Marvin model");
		canvas.OnDrawingComplete(false);
		canvas.SetIsNewlyPainted();
		Wake();
		// The room opens zoomed on the sink, whose collider is off while the bench's stays on. The
		// doctor is placed at spot 3 and the new-painting flag is cleared.
		Assert.Same(sink, room.CurrentTappedObject);
		Assert.True(room.GetComponent<Animation>().IsPlaying("Sink move-in"));
		Assert.False(sink.GetComponent<Collider>().enabled);
		Assert.True(bench.GetComponent<Collider>().enabled);
		Assert.Equal(room.docTargetPositions[3].position, doc.transform.position);
		Assert.False(canvas.GetIsNewPainting());
		// The Z key zooms out, and the sink can be tapped again.
		Engine.PressKey(KeyCode.Z);
		Engine.Step(2);
		Assert.Null(room.CurrentTappedObject);
		Assert.True(sink.GetComponent<Collider>().enabled);
		Assert.Empty(Engine.Exceptions);
	}
}
