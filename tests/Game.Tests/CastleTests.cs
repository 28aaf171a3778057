using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Cytera.DMOAnalytics;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAP = StoreIAPManager.IAP;
using Id = ColouringManager.PictureId;

// The princess playset, Sofia's bedroom and the lab, run through the rooms' own scripts.
// Animation events of the clips (no curves or events ship here) are sent as the clips would send them.
public class CastleTests : World
{
	Camera cam;
	SofiaCamera rig;
	Transform target;
	SofiaSL_GameController sofia;
	CloverController clover;
	PaintableObjectSofia bed;
	PaintableObjectSofia chest;
	BedManager bedManager;
	DollManager dollManager;
	DollObject[] dolls;

	static AudioSource Dialog
	{
		get { return GameObject.Find("/DialogueAudioSource")?.GetComponent<AudioSource>(); }
	}

	static string Said
	{
		get { return Dialog?.clip?.name; }
	}

	static bool SoundPlaying
	{
		get { return GameObject.Find("NGUI Sound")?.GetComponent<AudioSource>().isPlaying == true; }
	}

	static Transform Spot(float x, float z = 0f)
	{
		var t = new GameObject("Spot").transform;
		t.position = new Vector3(x, 0f, z);
		return t;
	}

	static Transform[] Spots(int n)
	{
		return Enumerable.Range(0, n).Select(i => Spot(i - 2f, -3f)).ToArray();
	}

	static DollManager.DialogPairs[] Pair(string name)
	{
		return new[] { new DollManager.DialogPairs { dialog = new[] { Clip(name + "1"), Clip(name + "2") } } };
	}

	static Transform Child(Component parent, string name)
	{
		var t = new GameObject(name).transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		return t;
	}

	static T Under<T>(Component parent) where T : Component
	{
		return Child(parent, typeof(T).Name).gameObject.AddComponent<T>();
	}

	// A part of the room at (x, y) with its collider and its clips, its inspector's fields set
	// before it wakes. Props stand above Sofia's head so that she never hides them.
	static T Part<T>(string name, float x, Action<T> inspector = null, float y = 3f) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider>();
		go.AddComponent<Animation>();
		var part = go.AddComponent<T>();
		inspector?.Invoke(part);
		go.SetActive(true);
		return part;
	}

	static void Clips(Component c, params string[] names)
	{
		foreach (var n in names)
		{
			c.GetComponent<Animation>().AddClip(new AnimationClip(n, 1f), n);
		}
	}

	static bool Playing(Component c, string clip)
	{
		return c.GetComponent<Animation>().IsPlaying(clip);
	}

	// A prop the room's camera zooms on: its move-in and pull-out clips are on the rig.
	PaintableObjectSofia Prop(string name, Id id, float x, int quarter, Action<PaintableObjectSofia> inspector = null)
	{
		Clips(rig, name + " move-in", name + " pull-out");
		return Part<PaintableObjectSofia>(name, x, p =>
		{
			p.pictureId = id;
			p.roomQuarter = quarter;
			p.tappedDialogueClips = new[] { Clip(name + "Line") };
			inspector?.Invoke(p);
		});
	}

	Camera Camera(string name)
	{
		var c = Make<Camera>(name);
		c.transform.position = cam.transform.position;
		c.enabled = false;
		return c;
	}

	// The room as its prefab holds it: the main camera looking at the props along +z, EasyTouch
	// picking through it, the scene manager in that room, the camera rig with its turns and
	// Sofia's standing spots, and Sofia on her path to the rig's target, tappable.
	void Room(SceneManager.SceneId scene = SceneManager.SceneId.SofiaBedroom, Action<SofiaSL_GameController> inspector = null)
	{
		cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Make<EasyTouch>();
		EasyTouch.SetCamera(cam, false, true);
		var sm = (SceneManager)UnityEngine.Object.FindObjectOfType(typeof(SceneManager)) ?? Make<SceneManager>();
		sm.sceneDescriptions = new SceneManager.SceneDescription[0];
		sm.currentlySelectedScene = scene;
		sm.firstTimeInBoot = false;
		target = Spot(0f, -3f);
		rig = Make<Animation>("SofiaCamera").gameObject.AddComponent<SofiaCamera>();
		Clips(rig, "Intro", "View BookFX", "sp_cl_spellBook move-in");
		rig.rotationAnims = Enumerable.Range(0, 4).Select(i => new AnimationClip("Turn" + i, 1f)).ToArray();
		rig.antiClockwiseRotationAnims = Enumerable.Range(0, 4).Select(i => new AnimationClip("Back" + i, 1f)).ToArray();
		Clips(rig, rig.rotationAnims.Concat(rig.antiClockwiseRotationAnims).Select(c => c.name).ToArray());
		rig.sofiaTargetPositions = Spots(5);
		rig.sofiaMovementTarget = target;
		var s = new GameObject("Sofia");
		s.SetActive(false);
		s.transform.position = target.position;
		s.AddComponent<CharacterController>();
		s.AddComponent<AIPathSofia>().target = target;
		sofia = s.AddComponent<SofiaSL_GameController>();
		sofia.animationTarget = s.AddComponent<Animation>();
		sofia.libraryAsset = SageLibraryAsset.Load("SofiaSL");
		sofia.movementTarget = target.gameObject;
		sofia.tappedClips = new[] { Clip("SofiaHi") };
		inspector?.Invoke(sofia);
		var tap = s.AddComponent<PaintableObjectSofia>();
		tap.pictureId = Id.Sofia;
		tap.roomQuarter = -1;
		s.SetActive(true);
	}

	string State
	{
		get { return sofia.Get_DefaultSM_CurrentState(); }
	}

	static bool Faces(Component who, Component what)
	{
		var to = what.transform.position - who.transform.position;
		to.y = 0f;
		return Vector3.Distance(who.transform.forward, to.normalized) < 0.1f;
	}

	void TapOn(Component c, Camera through = null)
	{
		Tap(ScreenOf(c.gameObject, through ?? cam));
	}

	// An on-screen arrow or zoom-out button, out of the room's sight, with the gallery menus it
	// makes way for.
	static SofiaCameraControl Control(SofiaCameraControl.Type type)
	{
		return Part<SofiaCameraControl>(type.ToString(), 0f, c =>
		{
			c.ControlType = type;
			Under<UISprite>(c);
			c.galleryObjectMenu = new GameObject("ObjectMenu");
			c.galleryMenu = new GameObject("Gallery");
			c.galleryObjectMenu.SetActive(false);
			c.galleryMenu.SetActive(false);
		}, 50f);
	}

	// Clover as the scene holds him: his Animator's states (the bedroom's first state Idle, the
	// lab's idleLab), his tap box, his hiding spots with Sofia's spots and the hide-and-seek camera;
	// in the lab his magic props.
	void Clover(bool lab = false)
	{
		var states = new[] { lab ? "idleLab" : "Idle", lab ? "Idle" : "idleLab", "Talk1", "Talk2", "Talk3", "HidePrepIdle", "HideStart", "HidingStandby", "Bounce", "GetOnBed", "GetOffBed", "PlayA", "PlayB", "PlayC", "PlayD", "DollIdle", "TapBall", "magicStart", "magicEnd" }
			.Concat(Enumerable.Range(1, 9).SelectMany(i => new[] { "Hide" + i, "Hide" + i + "Found" }));
		clover = Part<CloverController>("Clover", 2f, c =>
		{
			var a = c.gameObject.AddComponent<Animator>();
			foreach (var s in states)
			{
				a.AddState(s, null);
			}
			var tap = c.gameObject.AddComponent<PaintableObjectSofia>();
			tap.pictureId = Id.SofiaBRClover;
			tap.roomQuarter = -1;
			c.isLab = lab;
			c.sofiaLocators = Spots(9);
			c.cameraLocators = Spots(9);
			c.hideAndSeekCam = Camera("HideCam");
			c.armoireAnimation = Make<Animation>("Armoire");
			c.hideSFXClips = Enumerable.Range(0, 9).Select(i => Clip("Spot" + i)).ToArray();
			c.hideInitClips = Pair("Ready");
			c.foundClips = new[] { Clip("Found") };
			c.idleHidingClips = new[] { Clip("WhereAmI") };
			c.tappedClips = new[] { Clip("Clover") };
			c.firstFindClips = new[] { Clip("FoundOnce") };
			c.labDialogClips = Pair("Lab");
			c.cedricModel = new GameObject("CedricGeo");
			c.cedricModel.SetActive(false);
			c.magicProps = new[] { "Hat", "Teapot" }.Select(n => Part<CloverMagicProp>(n, 2f, p => p.gameObject.AddComponent<Animator>().AddState("appear", null))).Select(p => p.gameObject).ToArray();
			foreach (var p in c.magicProps)
			{
				p.GetComponent<Animator>().AddState("vanish", null);
				p.SetActive(false);
			}
			c.magicWandClips = new[] { Clip("HatLine"), Clip("TeapotLine") };
			c.cloverRenderer = c.gameObject.AddComponent<MeshRenderer>();
			c.particlesLocator = c.ballParticlesLocator = new GameObject("Sparkles");
			c.magicParticles = Engine.MakeAsset(new GameObject("Magic"));
			c.cedricAppearDialog = new[] { Clip("CedricHere") };
			c.cedricDisappearDialog = new[] { Clip("CedricGone") };
			c.wandUpSFX = c.wandDownSFX = c.wandBallSFX = c.cloverPoof = c.cedricPoofAppear = c.cedricPoofDisappear = Clip("Poof");
		});
	}

	AnimatorStateInfo CloverState
	{
		get { return clover.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0); }
	}

	// The bedroom's play things: Clover, the bed with its camera, and the toy chest holding the
	// doll manager, its dolls (each with its control bone) and the puppet camera.
	void Bedroom()
	{
		Clover();
		bed = Prop("Bed", Id.SofiaBRBed, -2f, 0, p => Clips(p, "GetOnBed", "Bouncing", "GetOffBed"));
		bedManager = Part<BedManager>("BedManager", 0f, b =>
		{
			b.bedCollider = bed.GetComponent<Collider>();
			b.sofiaLocator = Spot(-2f, -1f);
			b.bedCamera = Camera("BedCamera");
			b.dialogPairs = Pair("Bed");
			b.jumpingClips = new[] { Clip("Wee") };
			b.bedAnim = bed.GetComponent<Animation>();
		}, 50f);
		dolls = new[] { ("Knight", Id.SofiaBRKnightDoll), ("Queen", Id.SofiaBRQueenDoll), ("Wizard", Id.SofiaBRWizardDoll) }.Select((d, i) => Part<DollObject>(d.Item1, i * 2f - 6f, o =>
		{
			o.dollParent = o.gameObject;
			o.gameObject.AddComponent<PaintableObjectSofia>().pictureId = d.Item2;
			Clips(o, "Select", "Deselect", "Confirm");
			Child(Child(o, d.Item1), d.Item1 + "_ctrl");
		}, -3f)).ToArray();
		chest = Prop("Chest", Id.SofiaBRToyChest, 5f, 3, p =>
		{
			Clips(p, "Open", "Close");
			var m = p.gameObject.AddComponent<DollManager>();
			m.dolls = dolls.Select(d => d.gameObject).ToArray();
			m.chestColliderObject = p.gameObject;
			m.firstSelectionClip = new[] { Clip("PickOne") };
			m.firstSelectionFollowupClip = Clip("PickAnother");
			m.secondSelectionClip = new[] { Clip("Showtime") };
			m.dollCamera = Camera("DollCamera");
			m.sofiaLocator = Spot(1f, -2f);
			m.sofiaHandAttachPoint = Child(sofia, "Hand");
			m.cloverHandAttachPoint = Child(clover, "Paw");
			m.dialogPairs = Pair("Puppets");
		});
		dollManager = chest.GetComponent<DollManager>();
	}

	// The store as the main scene holds it (see StoreTests), on a new install with its downloads
	// done: its inventory, Unity IAP's manager, the buy-packs prompt and the parents' gate, hidden.
	static StoreIAPManager Store()
	{
		foreach (var f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(UnityIAPManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		BuildOptionHolder.runtimeBuildOption = null;
		AssetBundleAmpsLoader.downloadsCompleted = true;
		var go = new GameObject("Store");
		go.AddComponent<StoreInventory>().inventory = Enum.GetValues(typeof(IAP)).Cast<IAP>()
			.Select(i => new StoreInventory.IAPInventoryItem { name = "iap." + i, googleplayName = "iap." + i }).ToArray();
		var store = go.AddComponent<StoreIAPManager>();
		go.AddComponent<UnityIAPManager>();
		store.buyPacksPrompt = new GameObject("BuyPacks");
		store.buyPacksPrompt.SetActive(false);
		store.ageGatePanel = new GameObject("AgeGate");
		store.ageGatePanel.SetActive(false);
		var gate = store.ageGatePanel.AddComponent<AgeGateManager>();
		gate.textEnteredLabel = Under<UILabel>(gate);
		gate.targetAsWords = Under<UILabel>(gate);
		Engine.Step(2);
		return store;
	}

	// A parent hears the gate's three digits and presses their keys, as the keys' UIButtonMessage
	// tells the gate; the store answers.
	static void PassGate(StoreIAPManager store)
	{
		var gate = store.ageGatePanel.GetComponent<AgeGateManager>();
		foreach (var word in gate.targetAsWords.text.Split(", "))
		{
			var key = new GameObject("Key");
			Under<UILabel>(key.transform).text = DigitHeard(word).ToString();
			gate.SendMessage("OnNumberPressed", key);
		}
		Engine.Step(2);
	}

	// The main scene's painting (see ColouringTests): the colouring manager entering the Sofia
	// rooms with the pictures of their downloaded bundle, each with its line and magic images and
	// its name line, and the painting panel's canvas, off, as its tool tray is not built here.
	static FingerPainting Painting(params Id[] ids)
	{
		string server = Path.Combine(Engine.DataPath, "server");
		Directory.CreateDirectory(server);
		AssetBundleAmpsLoader.rootServerUrl = "file://" + server + "/";
		using (var zip = ZipFile.Open(Path.Combine(server, "sofiaassetbundle_android"), ZipArchiveMode.Create))
		{
			foreach (var f in new[] { "Lines.bytes", "Magic.bytes" })
			{
				using (var w = zip.CreateEntry(f).Open())
				{
					w.Write(new Texture2D(4, 4).EncodeToPNG());
				}
			}
		}
		var root = new GameObject("!SofiaAssets");
		foreach (var id in ids)
		{
			Child(root.transform, id.ToString()).gameObject.AddComponent<ColouringInfoData>().data = new ColouringManager.ColouringInfo
			{
				pictureId = id, name = id + " Pic", packId = SceneManager.SceneId.SofiaBedroom, updateBools = new[] { true, true, true },
				audioClip = Clip(id + "Pic"), revealObjectPrefab = Engine.MakeAsset(new GameObject("Model")), colouringLineImageResourceName = "HiresInking/Lines", baseSkinPaintingTexResourceName = "HiresMagicPainting/Magic",
			};
		}
		AssetBundle.AddAsset("sofiaassetbundle_android", root.name, root);
		BuildOptionHolder.runtimeBuildOption = null;
		ColouringManager.isStarted = false;
		Make<SceneManager>().sceneDescriptions = new SceneManager.SceneDescription[0];
		Make<MMCHUpdateManager>();
		var m = Make<ColouringManager>();
		m.uiCamera = Make<Camera>("UI Camera").gameObject.AddComponent<UICamera>();
		m.blitFromPictureToTextureMaterial = new Material(Shader.Find("Blit"));
		m.whiteTexture = new Texture2D(4, 4);
		Engine.Step(3);
		ColouringManager.isStarted = false;
		m.StartCoroutine(m.InitColouringManager(ColouringManager.ColouringManagerState.Sofia));
		Assert.True(Engine.RunUntil(() => ColouringManager.isStarted, 50));
		var fp = PaintingCanvas(new Texture2D(4, 4));
		fp.sofiaPrePaintedTexture = fp.blankPrePaintedTexture;
		return fp;
	}

	[Fact]
	public void RoomCamera()
	{
		Room();
		TypedSingleton<SceneManager>.Instance.firstTimeInBoot = true;
		var left = Control(SofiaCameraControl.Type.SpinLeft);
		var right = Control(SofiaCameraControl.Type.SpinRight);
		var zoomOut = Control(SofiaCameraControl.Type.ZoomOut);
		var vanity = Prop("Vanity", Id.SofiaBRVanity, -4f, 1);
		var rug = Part<PaintableObjectSofia>("Rug", 4f, p => p.pictureId = Id.SofiaBRRug);
		Engine.Step();
		Assert.True(Playing(rig, "Intro"));
		Assert.False(TypedSingleton<SceneManager>.Instance.firstTimeInBoot);

		right.SendMessage("OnClick");
		Assert.True(Playing(rig, "Turn3"));
		Assert.Equal(0, rig.CurrentQuadrant);
		Assert.Equal(rig.sofiaTargetPositions[0].position, target.position);
		left.SendMessage("OnClick");
		var back = rig.GetComponent<Animation>()["Back0"];
		Assert.True(back.enabled && back.speed == -1f && back.time == 1f);
		Assert.Equal(3, rig.CurrentQuadrant);

		// One swipe across the room, two arrows on screen: one turn.
		Swipe(new Vector2(1800f, 200f), new Vector2(300f, 200f));
		Assert.Equal(2, rig.CurrentQuadrant);
		Swipe(new Vector2(300f, 200f), new Vector2(1800f, 200f));
		Assert.Equal(3, rig.CurrentQuadrant);
		Engine.PressKey(KeyCode.W);
		Engine.Step();
		Assert.Equal(0, rig.CurrentQuadrant);

		TapOn(vanity);
		Assert.True(Playing(rig, "Vanity move-in"));
		Assert.Equal(1, rig.CurrentQuadrant);
		Engine.Step();
		Assert.False(left.GetComponent<Collider>().enabled || right.GetComponentInChildren<UISprite>().enabled);
		Assert.True(zoomOut.GetComponent<Collider>().enabled);
		Swipe(new Vector2(1800f, 200f), new Vector2(300f, 200f));
		Assert.Equal(1, rig.CurrentQuadrant);
		Assert.Same(vanity, rig.CurrentTappedObject);
		zoomOut.SendMessage("OnClick");
		Assert.True(Playing(rig, "Vanity pull-out"));
		Assert.Null(rig.CurrentTappedObject);
		Assert.Equal(rig.sofiaTargetPositions[1].position, target.position);
		Engine.Step();
		Assert.True(left.GetComponent<Collider>().enabled);
		Assert.False(zoomOut.GetComponent<Collider>().enabled);
		left.galleryMenu.SetActive(true);
		Engine.Step();
		Assert.False(left.GetComponent<Collider>().enabled);

		// A prop whose clips were renamed: no zoom.
		TapOn(rug);
		Assert.Contains("Animation does not exist: Rug move-in", Engine.Log);
		Assert.Null(rig.CurrentTappedObject);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TapPropsAndSofia()
	{
		Room();
		var vanity = Prop("Vanity", Id.SofiaBRVanity, -4f, 1, p =>
		{
			p.animationType = PaintableObjectSofia.AnimationType.Simple;
			p.GetComponent<Animation>().clip = new AnimationClip("Wiggle", 1f);
			p.GetComponent<Animation>().playAutomatically = false;
			Clips(p, "Wiggle");
			p.tappedSFXClip = Clip("Creak");
			p.sofiaLocator = Spot(-3f, -2f).gameObject;
			p.faceTowardsOverrideTransform = p.transform;
			p.particles = p.gameObject.AddComponent<ParticleSystem>();
		});
		var fireplace = Prop("Fireplace", Id.SofiaBRFireplace, 4f, 2);
		Engine.Step();
		Assert.Equal("Idle", State);

		Tap(new Vector2(5f, 5f));
		Assert.Null(Said);
		TapOn(vanity);
		Assert.Same(vanity, rig.CurrentTappedObject);
		Assert.Equal("VanityLine", Said);
		Assert.True(Playing(vanity, "Wiggle") && SoundPlaying && vanity.particles.isPlaying);
		Engine.Step(3);
		Assert.Equal("Walking", State);
		Assert.True(Engine.RunUntil(() => State == "Idle", 600));
		Assert.InRange(Vector3.Distance(new Vector3(-3f, 0f, -2f), sofia.transform.position), 0f, 0.25f);
		Engine.RunFor(2f);
		Assert.True(Faces(sofia, vanity));

		// From one zoom straight to the next: the new clip is set at its end, so the camera cuts.
		TapOn(fireplace);
		Assert.Same(fireplace, rig.CurrentTappedObject);
		Assert.Equal(rig.sofiaTargetPositions[2].position, target.position);
		Engine.Step(3);
		// Sofia talks only when idle: on her way she only walks.
		TapOn(sofia);
		Assert.Equal("Walking", State);
		Assert.Equal("FireplaceLine", Said);
		Assert.True(Engine.RunUntil(() => State == "Idle", 600));
		TapOn(sofia);
		Assert.Equal("Talk", State);
		Assert.Equal("SofiaHi", Said);
		Assert.True(Engine.RunUntil(() => State == "Idle", 200));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DoorToAnotherRoomIfBought()
	{
		Room();
		var store = Store();
		var sm = TypedSingleton<SceneManager>.Instance;
		sm.musicSource = Make<AudioSource>();
		var spawner = Make<SimpleSpawner>("LabSpawner");
		spawner.spawnType = SimpleSpawner.SpawnType.SceneLoad;
		spawner.levelName = "SofiaLab";
		sm.sceneDescriptions = new[] { new SceneManager.SceneDescription { sceneId = SceneManager.SceneId.SofiaLab, spawner = spawner } };
		Make<UICamera>("UI Camera");
		var lab = Part<SofiaRoomSwitcher>("LabDoor", -3f, d =>
		{
			d.nextScene = SceneManager.SceneId.SofiaLab;
			d.validIAPs = new[] { IAP.SofiaLab, IAP.BuyAllPlaysets };
		});
		var hall = Part<SofiaRoomSwitcher>("HallDoor", 3f, d => d.validIAPs = new[] { IAP.SofiaBedroom });
		Engine.Step();

		// Locked: the door shows the packs to buy.
		TapOn(lab);
		Assert.True(store.buyPacksPrompt.activeSelf);
		Assert.Equal(SceneManager.SceneId.SofiaBedroom, sm.currentlySelectedScene);
		store.buyPacksPrompt.SetActive(false);
		store.LockedItemClicked(IAP.SofiaLab, true);
		FakeStore.Approve("iap.SofiaLab");
		PassGate(store);
		Assert.True(store.isPurchased(IAP.SofiaLab));

		// The door reads the purchase when the room comes back.
		lab.gameObject.SetActive(false);
		lab.gameObject.SetActive(true);
		TapOn(lab);
		Assert.False(store.buyPacksPrompt.activeSelf);
		Assert.Equal(SceneManager.SceneId.SofiaLab, sm.currentlySelectedScene);
		Engine.Step();
		Assert.Equal(new[] { "SofiaLab" }, Engine.LoadedLevels);
		// Back in this room later, the door leads on again.
		sm.currentlySelectedScene = SceneManager.SceneId.SofiaBedroom;
		lab.gameObject.SetActive(false);
		lab.gameObject.SetActive(true);
		TapOn(lab);
		Assert.Equal(SceneManager.SceneId.SofiaLab, sm.currentlySelectedScene);
		TapOn(hall);
		Assert.True(store.buyPacksPrompt.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BedBouncing()
	{
		Room(inspector: s => s.bedLocator = Spot(-1f, -2f));
		Bedroom();
		var zoomOut = Control(SofiaCameraControl.Type.ZoomOut);
		var bedCam = bedManager.bedCamera;
		Engine.Step();

		TapOn(bed);
		Assert.True(bedManager.bedJumpingActive);
		Engine.RunFor(2.1f);
		Assert.True(bedCam.enabled);
		Assert.Equal("GetOnBed", State);
		Assert.Equal(bedManager.sofiaLocator.position, sofia.transform.position);
		Assert.True(CloverState.IsName("GetOnBed") && Playing(bed, "GetOnBed"));
		Assert.Equal("Bed1", Said);
		Engine.RunFor(1.1f);
		Assert.Equal("Bed2", Said);
		Assert.False(bed.GetComponent<Collider>().enabled);

		TapOn(sofia, bedCam);
		Assert.Equal("JumpLoop", State);
		Assert.True(CloverState.IsName("Bounce") && Playing(bed, "Bouncing"));
		Assert.Equal("Wee", Said);
		// Within three seconds a bounce is not started again.
		Engine.RunFor(2f);
		Assert.Equal("BedIdle", State);
		TapOn(clover, bedCam);
		Assert.Equal("BedIdle", State);
		Engine.RunFor(1f);
		TapOn(clover, bedCam);
		Assert.Equal("JumpLoop", State);

		// The zoom-out button ends play time: off the bed, and the room's camera again.
		Engine.RunFor(3f);
		zoomOut.SendMessage("OnClick");
		Assert.Equal("GetOffBed", State);
		Assert.True(CloverState.IsName("GetOffBed") && Playing(bed, "GetOffBed"));
		Assert.True(bed.GetComponent<Collider>().enabled);
		Assert.Same(bed, rig.CurrentTappedObject);
		Assert.True(Engine.RunUntil(() => !bedManager.bedJumpingActive, 200));
		Assert.False(bedCam.enabled);
		Assert.Equal(sofia.bedLocator.position, sofia.transform.position);
		Engine.Step(3);
		Assert.Equal("Walking", State);
		Assert.Empty(Engine.Exceptions);
	}

	// First day: two dolls; the chest opens on the zoom; two picks start the puppet show, each
	// doll a copy in a puppeteer's hand; a tap on either starts a new scene, any other tap ends
	// it. The next day a third doll is out.
	[Fact]
	public void DollPlayADollADay()
	{
		Room();
		Bedroom();
		Engine.Step();
		Assert.Equal(new[] { true, true, false }, dolls.Select(d => d.gameObject.activeSelf));
		Assert.Equal(new[] { Id.SofiaBRWizardDoll }, dollManager.GetInactiveDolls());
		Assert.NotEmpty(PlayerPrefs.GetString("FirstBootTime"));

		TapOn(chest);
		Assert.True(Playing(chest, "Open") && Playing(dolls[0], "Select"));
		Assert.False(chest.GetComponent<Collider>().enabled);
		// The doll not out yet is not there to pick.
		TapOn(dolls[2]);
		Assert.Equal("ChestLine", Said);
		TapOn(dolls[0]);
		Assert.Equal("PickOne", Said);
		Assert.True(Playing(dolls[0], "Confirm"));
		Engine.RunFor(1.1f);
		Assert.Equal("PickAnother", Said);
		// The same doll again is not a second pick.
		TapOn(dolls[0]);
		Assert.False(dollManager.dollActivityActive);
		TapOn(dolls[1]);
		Assert.Equal("Showtime", Said);
		Engine.RunFor(1.1f);
		var dollCam = dollManager.dollCamera;
		Assert.True(dollCam.enabled && dollManager.dollActivityActive);
		Assert.Equal("Knight_ctrl", dollManager.sofiaHandAttachPoint.GetChild(0).name);
		Assert.Equal("Queen_ctrl", dollManager.cloverHandAttachPoint.GetChild(0).name);
		Assert.Null(GameObject.Find("Queen(Clone)").GetComponent<DollObject>());
		Assert.Equal(dollManager.sofiaLocator.position, sofia.transform.position);
		Assert.StartsWith("DollPlay", State);
		Assert.Equal("Puppets1", Said);
		// While a scene plays, a tap on Sofia waits for it.
		TapOn(sofia, dollCam);
		Assert.Equal("Puppets1", Said);
		Engine.RunFor(1.1f);
		Assert.Equal("Puppets2", Said);
		Assert.True(new[] { "PlayA", "PlayB", "PlayC", "PlayD" }.Any(CloverState.IsName));
		Engine.RunFor(1.1f);
		TapOn(clover, dollCam);
		Assert.Equal("Puppets1", Said);

		TapOn(bed, dollCam);
		Assert.False(dollCam.enabled || dollManager.dollActivityActive);
		Assert.True(Playing(chest, "Close") && Playing(dolls[1], "Deselect"));
		Assert.True(chest.GetComponent<Collider>().enabled);
		Engine.Step();
		Assert.Equal(0, dollManager.sofiaHandAttachPoint.childCount);
		Assert.Null(GameObject.Find("Knight(Clone)") ?? GameObject.Find("Queen(Clone)"));
		Assert.True(CloverState.IsName("Idle"));
		Assert.Equal("Walking", State);

		// The next day.
		PlayerPrefs.SetString("FirstBootTime", DateTime.Now.AddDays(-1).ToString());
		Engine.Reset();
		Room();
		Bedroom();
		Engine.Step();
		Assert.All(dolls, d => Assert.True(d.gameObject.activeSelf));

		// A first launch in American English, the next in German: still the first day.
		var culture = CultureInfo.CurrentCulture;
		PlayerPrefs.SetString("FirstBootTime", string.Empty);
		foreach (var name in new[] { "en-US", "de-DE" })
		{
			CultureInfo.CurrentCulture = new CultureInfo(name);
			Engine.Reset();
			Room();
			Bedroom();
			Engine.Step();
		}
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(new[] { true, true, false }, dolls.Select(d => d.gameObject.activeSelf));
		Assert.Empty(Engine.Exceptions);
	}

	// Two taps on idle Clover, he talks; the third, he hides (every fifth visit he starts by
	// himself): Sofia counts, he hides at a spot, a tap finds him. His Animator's transitions are
	// driven as its controller would drive them.
	[Fact]
	public void CloverTalksAndHides()
	{
		Room();
		Clover();
		Engine.Step();
		Assert.Equal(1, TypedSingleton<SceneManager>.Instance.hideAndSeekCounter);
		var anim = clover.GetComponent<Animator>();
		TapOn(clover);
		Assert.Equal("Clover", Said);
		Assert.True(new[] { "Talk1", "Talk2", "Talk3" }.Any(CloverState.IsName));
		// Not idle: the tap is not counted.
		TapOn(clover);
		anim.Play("Idle");
		TapOn(clover);
		anim.Play("Idle");
		Assert.False(clover.isCloverHiding);

		TapOn(clover);
		Assert.True(CloverState.IsName("HidePrepIdle") && clover.hideAndSeekCam.enabled);
		Assert.Equal(clover.sofiaLocators[2].position, sofia.transform.position);
		Engine.Step();
		Assert.Equal("Ready1", Said);
		Engine.RunFor(1.1f);
		Assert.True(CloverState.IsName("HideStart"));
		Assert.Equal("HideAndSeek", State);
		Assert.Equal("Ready2", Said);
		Engine.RunFor(3f);
		Assert.True(clover.isCloverHiding);
		Assert.False(clover.hideAndSeekCam.enabled);
		int spot = Enumerable.Range(0, 9).Single(i => CloverState.IsName("Hide" + (i + 1)));

		TapOn(clover);
		Assert.False(clover.isCloverHiding);
		Assert.True(CloverState.IsName("Hide" + (spot + 1) + "Found") && clover.hideAndSeekCam.enabled);
		Assert.Same(clover.cameraLocators[spot], clover.hideAndSeekCam.transform.parent);
		Assert.Equal("Found", Said);
		Engine.Step();
		Assert.Equal("Clap", State);
		Assert.Equal(clover.sofiaLocators[spot].position, sofia.transform.position);
		anim.Play("HidingStandby");
		Engine.Step();
		Assert.True(CloverState.IsName("Idle"));
		Assert.False(clover.hideAndSeekCam.enabled);
		Assert.Equal(0, TypedSingleton<SceneManager>.Instance.hideAndSeekCounter);
		Assert.Empty(Engine.Exceptions);
	}

	// In the lab a tap on Clover starts his trick: he turns into a prop, a tap turns him back with
	// the prop's line, and the next trick shows the next prop. A tap mid-trick waits.
	[Fact]
	public void CloverLabTricks()
	{
		Room(SceneManager.SceneId.SofiaLab);
		Clover(true);
		Engine.Step();
		Assert.Equal(0, TypedSingleton<SceneManager>.Instance.hideAndSeekCounter);
		foreach (var (prop, line) in new[] { (0, "HatLine"), (1, "TeapotLine") })
		{
			TapOn(clover);
			Assert.True(CloverState.IsName("magicStart"));
			clover.SendMessage("DoTransform");
			var shown = clover.magicProps[prop];
			Assert.True(shown.activeSelf && !clover.cloverRenderer.enabled);
			Assert.True(shown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("appear"));
			TapOn(clover);
			Assert.True(shown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("appear"));
			shown.SendMessage("OnAppearComplete");
			TapOn(clover);
			Assert.True(shown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("vanish"));
			shown.SendMessage("OnVanishComplete");
			Assert.True(CloverState.IsName("magicEnd") && clover.cloverRenderer.enabled);
			Assert.Equal(line, Said);
			Engine.Step();
			Assert.False(shown.activeSelf);
			Assert.Equal(2 + prop * 2, clover.particlesLocator.transform.childCount);
		}
		Assert.Empty(Engine.Exceptions);
	}

	// Cedric's voice lines from the inspector: the first brings him out with a poof; the crystal
	// ball, when Clover is idle in the lab, sends him away and brings him back.
	[Fact]
	public void CedricAppearsAndSpeaks()
	{
		Room(SceneManager.SceneId.SofiaLab);
		Clover(true);
		var geo = clover.cedricModel;
		var cedric = Part<CedricController>("Cedric", -2f, c =>
		{
			var a = c.gameObject.AddComponent<Animator>();
			a.AddState("Reveal", null);
			a.AddState("Still", null, 1);
			a.AddState("Hello", null, 1);
			a.AddState("Bye", null, 1);
			c.cedricGeo = geo;
			c.ballParticlesLocator = clover.ballParticlesLocator;
			c.magicParticles = clover.magicParticles;
			c.cedricPoofAppear = Clip("Poof");
		});
		var ball = Part<SendMessageOnTap>("Ball", -4f, b => { b.target = clover.gameObject; b.message = "BallTapped"; });
		Engine.Step();
		var animator = cedric.GetComponent<Animator>();

		cedric.PlayVoiceOverAnim("Hello");
		Assert.True(geo.activeSelf && SoundPlaying);
		Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("Hello"));
		Assert.Equal(1, clover.ballParticlesLocator.transform.childCount);
		// Already out: no second poof.
		cedric.PlayVoiceOverAnim("Bye");
		Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("Bye"));
		Assert.Equal(1, clover.ballParticlesLocator.transform.childCount);

		TapOn(ball);
		Assert.True(CloverState.IsName("TapBall"));
		Assert.Equal("CedricGone", Said);
		clover.SendMessage("TapBall");
		Assert.False(geo.activeSelf);
		clover.GetComponent<Animator>().Play("idleLab");
		TapOn(ball);
		clover.SendMessage("TapBall");
		Assert.True(geo.activeSelf);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Reveal"));
		Assert.Equal("CedricHere", Said);
		Assert.Empty(Engine.Exceptions);
	}

	// The spell book in the lab: a tap zooms on it and shows its glyphs; Sofia walks to it, takes
	// her wand and casts the tapped glyph's spell (the clip's events sent as the clips send them);
	// zooming out puts the wand down.
	[Fact]
	public void SpellBook()
	{
		var wandRack = new GameObject("Rack").transform;
		Room(SceneManager.SceneId.SofiaLab, s =>
		{
			s.bookLocator = Spot(-4f, -1f);
			s.wand = Child(wandRack, "Wand").gameObject;
			s.wand.transform.localPosition = Vector3.one;
			s.cachedWandParent = wandRack;
			s.handBone = Child(s, "Hand");
			s.bookStartSFX = s.bookEndSFX = Clip("Book");
		});
		var spells = Part<SpellManager>("Spells", 0f, m =>
		{
			m.spellColliders = new[] { Part<MeshRenderer>("Glyph0", -5f, null, 1f).gameObject, Part<MeshRenderer>("Glyph1", -3f, null, 1f).gameObject };
			m.spellEffects = new[] { "Frogs", "Stars" }.Select(n => Part<MeshRenderer>(n, 6f, e => { e.GetComponent<Animation>().clip = new AnimationClip("Burst", 1f); Clips(e, "Burst"); Under<ParticleSystem>(e); })).Select(e => e.gameObject).ToArray();
			foreach (var g in m.spellColliders.Concat(m.spellEffects))
			{
				g.SetActive(false);
			}
			m.spellDialog = new[] { Clip("Ribbit"), Clip("Twinkle") };
			m.castSFX = new[] { Clip("Zap") };
			m.spellReactions = new[] { "Oops", "Pretty" }.Select(n => new SpellManager.NestedDialog { clips = new[] { Clip(n) } }).ToArray();
		}, 50f);
		var book = Prop("Book", Id.SofiaCLSpellBook, -4f, 4, p => p.sofiaLocator = Spot(-4f, -1f).gameObject);
		var vanity = Prop("Stool", Id.SofiaCLAlchemyStool, 4f, 0);
		Part<SpellBookLocator>("BookLocator", -4f, l =>
		{
			l.GetComponent<Collider>().isTrigger = true;
			l.sofiaCollider = sofia.GetComponent<Collider>();
		}, 0f).transform.position = new Vector3(-4f, 0f, -1f);
		var zoomOut = Control(SofiaCameraControl.Type.ZoomOut);
		Engine.Step();

		TapOn(book);
		Assert.True(spells.spellbookActive && spells.spellColliders.All(g => g.activeSelf));
		Assert.True(Engine.RunUntil(() => sofia.isBookTriggered, 300));
		Assert.Equal("WandUp", State);
		sofia.SendMessage("WandUp");
		Assert.Same(sofia.handBone, sofia.wand.transform.parent);
		// With the book open, other props are not zoomed on.
		TapOn(vanity);
		Assert.Same(book, rig.CurrentTappedObject);

		foreach (var (glyph, words, reaction) in new[] { (0, "Ribbit", "Oops"), (1, "Twinkle", "Pretty") })
		{
			TapOn(spells.spellColliders[glyph].transform);
			Assert.Equal("WandCast", State);
			Assert.Equal(words, Said);
			Assert.True(Playing(rig, "View BookFX") && spells.spellActive);
			// A spell plays out before the next glyph counts.
			TapOn(spells.spellColliders[1 - glyph].transform);
			Assert.Equal(words, Said);
			sofia.SendMessage("WandCast");
			var effect = spells.spellEffects[glyph];
			Assert.True(effect.activeSelf && Playing(effect.transform, "Burst") && effect.GetComponentInChildren<ParticleSystem>().isPlaying);
			Assert.True(SoundPlaying);
			Engine.RunFor(3.1f);
			Assert.Equal(reaction, Said);
			Engine.RunFor(2f);
			Assert.True(Playing(rig, "sp_cl_spellBook move-in"));
			Engine.RunFor(4f);
			Assert.False(effect.activeSelf || spells.spellActive);
		}

		zoomOut.SendMessage("OnClick");
		Assert.False(spells.spellbookActive || sofia.isBookTriggered || spells.spellColliders.Any(g => g.activeSelf));
		Assert.Equal("WandDown", State);
		sofia.SendMessage("WandDown");
		Assert.Same(wandRack, sofia.wand.transform.parent);
		Assert.Equal(Vector3.one, sofia.wand.transform.localPosition);
		Assert.True(Engine.RunUntil(() => State == "Walking", 200));
		Assert.Empty(Engine.Exceptions);
	}

	// Tubes: a tap pours (the pour clip's event adds it to the potion); the second pour makes a
	// poof and the mix starts again. A tap while a tube pours waits.
	[Fact]
	public void PotionMixing()
	{
		Room(SceneManager.SceneId.SofiaLab);
		var tubes = new[] { -4f, -2f, 4f }.Select(x => Part<MeshRenderer>("Tube", x).gameObject).ToArray();
		var potion = Part<PotionManager>("Potion", 0f, m =>
		{
			Clips(m, "TubeLeft", "TubeCenter", "TubeRight");
			m.tubes = tubes;
			m.pourSFX = new[] { Clip("Glug") };
			m.pourParticles = tubes.Select(t => Under<ParticleSystem>(t.transform)).ToArray();
			m.poofParticles = new[] { Under<ParticleSystem>(m), Under<ParticleSystem>(m) };
			m.explosionSFX = new[] { Clip("Bang"), Clip("Boom") };
			m.potionNameDialog = new[] { Clip("Newt"), Clip("Moon"), Clip("Rose") };
			m.mixingDialog = new[] { Clip("Stir") };
			m.reactionDialog = new[] { Clip("Wow") };
		}, 50f);
		Engine.Step();

		TapOn(tubes[0].transform);
		Assert.True(Playing(potion, "TubeLeft") && SoundPlaying);
		Assert.Equal("Newt", Said);
		TapOn(tubes[1].transform);
		Assert.Equal("Newt", Said);
		potion.SendMessage("PlayPourLeft");
		Assert.True(potion.pourParticles[0].isPlaying);
		Assert.Equal("Stir", Said);
		Engine.RunFor(1f);
		TapOn(tubes[2].transform);
		Assert.True(Playing(potion, "TubeRight"));
		Assert.Equal("Rose", Said);
		potion.SendMessage("PlayPourRight");
		Engine.RunFor(1.1f);
		Assert.Single(potion.poofParticles, p => p.isPlaying);
		Engine.RunFor(1f);
		Assert.Equal("Wow", Said);

		TapOn(tubes[1].transform);
		potion.SendMessage("PlayPourCenter");
		Assert.Equal("Stir", Said);
		Assert.Empty(Engine.Exceptions);
	}

	// The armoire opens when the camera zooms on it and closes when the camera leaves it, for
	// another prop or on the zoom-out button; open, it is not tapped again.
	[Fact]
	public void ArmoireOpensAndCloses()
	{
		Room();
		var armoire = Prop("Armoire", Id.SofiaBRArmoire, -3f, 1, p =>
		{
			Clips(p, "Open", "Close");
			var a = p.gameObject.AddComponent<ArmoireInteraction>();
			a.objectCollider = p.GetComponent<Collider>();
			a.openClip = a.closeClip = Clip("Creak");
		});
		var vanity = Prop("Vanity", Id.SofiaBRVanity, 3f, 2);
		var zoomOut = Control(SofiaCameraControl.Type.ZoomOut);
		Engine.Step();

		TapOn(armoire);
		Assert.True(Playing(armoire, "Open") && SoundPlaying);
		Assert.False(armoire.GetComponent<Collider>().enabled);
		Engine.RunFor(1.1f);
		TapOn(armoire);
		Assert.False(Playing(armoire, "Open"));
		TapOn(vanity);
		Assert.True(Playing(armoire, "Close"));
		Assert.True(armoire.GetComponent<Collider>().enabled);
		TapOn(armoire);
		Assert.True(Playing(armoire, "Open"));
		zoomOut.SendMessage("OnClick");
		Assert.True(Playing(armoire, "Close"));
		Assert.True(armoire.GetComponent<Collider>().enabled);
		Assert.Empty(Engine.Exceptions);
	}

	// Home: the intro lines on the first visit, then an idle line every 6 seconds; a later visit
	// has no intro. The lab: a pair of lines on entering, then an idle line after 10 quiet seconds
	// (Cedric's too while he is out). The bedroom: a nag every 30 quiet seconds. A line still
	// playing when a timer runs out is not cut.
	[Fact]
	public void VoiceLines()
	{
		SofiaHome.isInit = true;
		var home = Make<SofiaHome>();
		home.introDialog = new[] { Clip("Welcome"), Clip("ComeIn") };
		home.idleDialog = new[] { Clip("Hum") };
		Engine.Step(2);
		Assert.Equal("Welcome", Said);
		Engine.RunFor(1f);
		Assert.Equal("ComeIn", Said);
		Engine.RunFor(7.1f);
		Assert.Equal("Hum", Said);
		UnityEngine.Object.Destroy(home.gameObject);
		NGUITools.StopDialog();
		home = Make<SofiaHome>();
		home.introDialog = new[] { Clip("Welcome") };
		home.idleDialog = new[] { Clip("Hum") };
		Engine.Step(2);
		Assert.False(Dialog.isPlaying);
		Engine.RunFor(6f);
		Assert.True(Dialog.isPlaying);
		UnityEngine.Object.Destroy(home.gameObject);

		var cedric = new GameObject("Cedric");
		cedric.SetActive(false);
		var lab = Part<SofiaLabIdleDialog>("LabLines", 0f, l =>
		{
			l.dialogPairs = Pair("Lab");
			l.idleDialog = new[] { Clip("Bubble") };
			l.idleDialogCedric = new[] { Clip("CedricBubble") };
			l.cedric = cedric;
		}, 50f);
		Assert.Equal("Lab1", Said);
		Engine.RunFor(1.1f);
		Assert.Equal("Lab2", Said);
		Engine.RunFor(9f);
		Assert.Equal("Bubble", Said);
		NGUITools.PlayDialog(Clip("Long", 12f));
		Engine.RunFor(10f);
		Assert.Equal("Long", Said);
		Engine.RunFor(10f);
		Assert.Equal("Bubble", Said);
		cedric.SetActive(true);
		Assert.True(Engine.RunUntil(() => Said == "CedricBubble", 30 * 300));
		UnityEngine.Object.Destroy(lab.gameObject);

		Room();
		Bedroom();
		var painting = new GameObject("Painting");
		painting.SetActive(false);
		Part<SofiaNagScript>("Nag", 0f, n =>
		{
			n.fingerpainting = painting.AddComponent<FingerPainting>();
			n.idleClips = new[] { Clip("Bored") };
		}, 50f);
		NGUITools.StopDialog();
		Engine.RunFor(30.1f);
		Assert.Equal("Bored", Said);
		SofiaHome.isPremium = false;
		Assert.Empty(Engine.Exceptions);
	}

	// "Paint this" opens the painting on the object the camera is zoomed on, with its name line;
	// with nothing zoomed on, or an object that is not a picture, it does nothing.
	[Fact]
	public void PaintThis()
	{
		var fp = Painting(Id.SofiaBRVanity, Id.SofiaBRBed);
		Room();
		var vanity = Prop("Vanity", Id.SofiaBRVanity, -4f, 1);
		var rug = Prop("Rug", Id.SofiaBRRug, 4f, 2);
		var ui = Make<UIPanel>("SofiaUI");
		var button = Part<NGUISwitchMenuPaintThisObjectSofia>("PaintThis", 0f, b =>
		{
			b.paintingPanel = fp.gameObject;
			b.currentPanel = ui;
			b.nextPanel = fp.transform.parent.GetComponent<UIPanel>();
		}, 50f);
		Engine.Step();

		button.SendMessage("OnClick");
		TapOn(rug);
		button.SendMessage("OnClick");
		Engine.Step(2);
		Assert.True(ui.gameObject.activeSelf);
		Assert.Equal("RugLine", Said);

		TapOn(vanity);
		button.SendMessage("OnClick");
		Assert.Equal("SofiaBRVanityPic", Said);
		Assert.Equal(Id.SofiaBRVanity, fp.pictureId);
		Engine.Step(2);
		Assert.True(fp.transform.parent.gameObject.activeSelf);
		Assert.False(ui.gameObject.activeSelf);
		Assert.Contains(DMOAnalytics.SharedAnalytics.Events, e => e.Value?["action"] as string == "sofiabrvanity_directstart");
		Assert.Empty(Engine.Exceptions);
	}

	// Back from painting Sofia with the wand, her room comes again: the camera zooms on her while
	// the bedroom's nag script greets her.
	[Fact]
	public void BackFromPaintingTheCameraZoomsOnThePaintedObject()
	{
		var fp = Painting(Id.Sofia);
		fp.OnSelectPicture(Id.Sofia);
		fp.SetIsNewlyPainted();
		fp.OnDrawingComplete(false);

		Room();
		Clips(rig, "Sofia move-in");
		Bedroom();
		Part<SofiaNagScript>("Nag", 0f, n =>
		{
			n.fingerpainting = fp;
			n.sofiaIntroClips = new[] { Clip("MyDress") };
		}, 50f);
		Assert.Equal("MyDress", Said);
		Engine.Step();
		Assert.Same(sofia.GetComponent<PaintableObjectSofia>(), rig.CurrentTappedObject);
		Assert.True(Playing(rig, "Sofia move-in"));
		Assert.Empty(Engine.Exceptions);
	}

	// Sofia's voice-over clip from the bundle plays on the face layer over her body: it moves her
	// face's bones, not her eyes and brows, also where they sit under another face bone.
	[Fact]
	public void SofiasVoiceOverLeavesHerEyesAndBrows()
	{
		var line = new GameObject("Sofia@Hello");
		line.AddComponent<Animation>().clip = new AnimationClip("Hello", 2f);
		AssetBundle.AddAsset("sofiaassetbundle_android", line.name, line);
		Painting();
		Transform face = null;
		Room(inspector: s => face = s.faceRootBone = Child(s, "Face"));
		var head = Child(face, "Head");
		var bones = new[] { head }.Concat(new[] { "Jaw", "Eye_L", "Brow_L" }.Select(n => Child(head, n))).ToArray();
		Engine.Step();
		sofia.PlayVoiceOverAnim("Hello");
		var state = sofia.animationTarget["Hello"];
		Assert.True(state.enabled && state.layer == 1 && sofia.animationTarget["Idle"].enabled);
		Assert.Equal(new[] { true, true, false, false }, bones.Select(b => state.mixingTransforms.Any(m => m.Key == b || m.Value && b.IsChildOf(m.Key))));
	}

	// Each bedroom visit counts; on the fifth Clover hides by himself. While he hides the bed waits
	// and he asks to be found; unfound for 45 seconds he gives up and shows where he was.
	[Fact]
	public void CloverHidesEveryFifthVisitAndGivesUp()
	{
		Room();
		Bedroom();
		for (int visit = 1; visit <= 5; visit++)
		{
			Engine.Step();
			Assert.Equal(visit == 5, CloverState.IsName("HidePrepIdle"));
			if (visit < 5)
			{
				UnityEngine.Object.Destroy(clover.gameObject);
				Clover();
			}
		}
		Engine.RunFor(4.2f);
		Assert.True(clover.isCloverHiding);
		TapOn(bed);
		Assert.Equal("WhereAmI", Said);
		Assert.False(bedManager.bedJumpingActive);
		Engine.RunFor(45f);
		Assert.False(clover.isCloverHiding);
		Assert.Equal("Found", Said);
		Assert.True(Enumerable.Range(1, 9).Any(i => CloverState.IsName("Hide" + i + "Found")));
		Assert.Empty(Engine.Exceptions);
	}
}
