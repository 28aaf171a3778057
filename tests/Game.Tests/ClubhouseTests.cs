using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Interaction = MinnieSL_GameController.EnvironmentInteraction;
using Object = UnityEngine.Object;
using Mic = RadioRecordingButton1.MicbuttonState;
using Scene = SceneManager.SceneId;
using Season = MMCHUpdateManager.UpdateName;

// The clubhouse and garden playset, run through the rooms' own scripts.
public class ClubhouseTests : World
{
	Camera cam;
	SceneManager scenes;

	// The camera (not drawing the UI layer 11), FingerGestures, the season, the UI camera and the
	// scene manager with its music at "/Music" and the clubhouse's and garden's spawners.
	void Room(Season season = Season.None, Scene scene = Scene.MMCHLivingRoom)
	{
		cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.cullingMask = ~(1 << 11);
		Make<FingerGestures>();
		Make<MMCHUpdateManager>().currentActiveUpdate = season;
		Make<Camera>("UI Camera").gameObject.AddComponent<UICamera>();
		scenes = Make<SceneManager>();
		scenes.musicSource = Make<AudioSource>("Music");
		scenes.sceneDescriptions = new[] { Scene.MMCHLivingRoom, Scene.MMCHGarden }.Select(id => new SceneManager.SceneDescription
		{
			sceneId = id, sceneMusic = new[] { "", "Halloween", "Winter" }.Select(n => Clip(id + n)).ToArray(),
			spawner = Woken<SimpleSpawner>(id + "Spawner", s => s.levelName = id.ToString()),
		}).ToArray();
		scenes.currentlySelectedScene = scene;
		MagicWandSound.needSecondHalfMickeyClip = MagicWandSound.needSecondHalfMinnieClip = false;
		AssetBundleAmpsLoader.downloadsCompleted = true;
		NGUISwitchMenu.panelHistory.Clear();
	}

	// A script whose fields the scene sets before it wakes.
	static T Woken<T>(string name, Action<T> inspector) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		inspector(c);
		go.SetActive(true);
		return c;
	}

	// The inspector's clips (lists of one) named after their fields, and widgets, toggles and
	// sprite animations (lists of three) on children of that name.
	static T Filled<T>(T c) where T : Component
	{
		foreach (var f in typeof(T).GetFields().Where(f => f.GetValue(c) == null))
		{
			var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			bool ui = typeof(UIWidget).IsAssignableFrom(type) || type == typeof(UIToggle) || type == typeof(UISpriteAnimation);
			if (type == typeof(AudioClip) || ui)
			{
				var list = Array.CreateInstance(type, ui && f.FieldType.IsArray ? 3 : 1);
				for (int i = 0; i < list.Length; i++)
				{
					list.SetValue(ui ? Ui(type, f.Name + i, c) : Clip(f.Name), i);
				}
				f.SetValue(c, f.FieldType.IsArray ? list : list.GetValue(0));
			}
		}
		return c;
	}

	static Component Ui(Type type, string name, Component parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent(type);
	}

	static T Ui<T>(string name, Component parent) where T : Component
	{
		return (T)Ui(typeof(T), name, parent);
	}

	// A button that NGUI's UIButtonMessage wires to a method of the target.
	static UIButtonMessage Button(string function, Component target)
	{
		var b = Ui<UIButtonMessage>(function, target);
		b.target = target.gameObject;
		b.functionName = function;
		return b;
	}

	static Texture2D[] Textures(params string[] names)
	{
		return names.Select(n => new Texture2D(1, 1) { name = n }).ToArray();
	}

	static UIPanel Panel(string name, bool shown = true)
	{
		var panel = Make<UIPanel>(name);
		panel.gameObject.SetActive(shown);
		return panel;
	}

	// A button on one panel that switches to another.
	static T Menu<T>(UIPanel from, UIPanel to) where T : NGUISwitchMenu
	{
		var menu = Ui<T>(to.name + "Menu", from);
		menu.currentPanel = from;
		menu.nextPanel = to;
		return menu;
	}

	// A collider where a tap or a walk finds it.
	static BoxCollider Box(string name, Vector3 at, bool trigger = false)
	{
		var box = Make<BoxCollider>(name);
		box.transform.position = at;
		box.isTrigger = trigger;
		return box;
	}

	// An Animation with its clips, the first its default.
	static Animation Anim(GameObject go, params string[] clips)
	{
		var anim = go.AddComponent<Animation>();
		foreach (string c in clips)
		{
			anim.AddClip(new AnimationClip(c, 1f), c);
		}
		anim.clip = anim[clips[0]].clip;
		return anim;
	}

	// A 3-D object that hears FingerGestures' taps.
	static T Tappable<T>(string name, float x) where T : Component
	{
		var box = Box(name, new Vector3(x, 3f, 0f));
		box.gameObject.AddComponent<TapRecognizer>();
		box.gameObject.AddComponent<ScreenRaycaster>();
		return box.gameObject.AddComponent<T>();
	}

	// A prop up at x with its clip, sound and line; a walked-to one has its trigger spot below.
	static Interaction Prop(string name, float x, string sageTrigger = null, bool walk = true)
	{
		var tap = Box(name, new Vector3(x, 3f, 0f));
		return new Interaction
		{
			fingerTapCollider = tap, fingerTapColliders = new Collider[0], sageTriggerName = sageTrigger,
			trigger = walk ? Box("Trigger_" + name, new Vector3(x, 0f, 0f), true) : null,
			environmentAnimation = Anim(tap.gameObject, name + "Anim"), triggerAudio = Clip(name + "Sfx"),
			fingerTapDialogs = new[] { Clip(name + "Line") }, fingerTapDialogsWinter = new AudioClip[0],
			kitchenOverrideFingerTapDialogs = new AudioClip[0],
		};
	}

	// A character as the room holds it: its controller, path follower, face bones, the recognisers
	// that send it taps and swipes, its light, clips and library; then on.
	static T Character<T>(string library, Interaction[] interactions, Action<T> scene) where T : SageController
	{
		var go = new GameObject(library);
		go.SetActive(false);
		go.AddComponent<CharacterController>();
		go.AddComponent<AIPathMickey>().target = new GameObject(library + "Target").transform;
		go.AddComponent<TapRecognizer>();
		go.AddComponent<SwipeRecognizer>();
		go.AddComponent<ScreenRaycaster>();
		var c = go.AddComponent<T>();
		c.animationTarget = go.AddComponent<Animation>();
		c.libraryAsset = SageLibraryAsset.Load(library);
		new GameObject("Face").transform.parent = go.transform;
		typeof(T).GetField("faceRootBone").SetValue(c, go.transform.Find("Face"));
		typeof(T).GetField("interactions").SetValue(c, interactions);
		typeof(T).GetField("overrideAmbientLight").SetValue(c, Lights());
		scene(Filled(c));
		go.SetActive(true);
		return c;
	}

	static MickeySL_GameController Mickey(params Interaction[] interactions)
	{
		return Character<MickeySL_GameController>("MickeySL", interactions, m =>
		{
			m.menorahCandles = new GameObject("MenorahCandles");
			m.menorahCandles.SetActive(false);
			m.ballAnim = Anim(new GameObject("Ball"), "Bounce");
		});
	}

	static MinnieSL_GameController Minnie(params Interaction[] interactions)
	{
		return Character<MinnieSL_GameController>("MinnieSL", interactions, m =>
		{
			m.wagonAnim = Anim(new GameObject("WagonAnim"), "WagonOff", "WagonLeft", "WagonRight");
			m.wagonClips = new[] { Clip("sit"), Clip("left"), Clip("right"), Clip("off") };
			m.sleighAnimClipsToReplaceWagon = new AnimationClip[0];
			m.wagonFingerSwipe = Make<CapsuleCollider>("WagonSwipe");
			m.wagonFingerSwipe.enabled = false;
			m.wagonBoxFingerTap = interactions.FirstOrDefault()?.fingerTapCollider;
			m.flowerGrowthAudioClips = new[] { Clip("grow0"), Clip("grow1"), Clip("grow2") };
			m.snowmanSFX = Clip("snowman", 2f);
		});
	}

	// The room's sky light, which the switch dims, and its lines.
	static OverrideAmbientLight Lights()
	{
		var lights = Filled(Make<OverrideAmbientLight>("Lights"));
		lights.sky = lights.gameObject.AddComponent<mset.Sky>();
		lights.sky.masterIntensity = 0.8f;
		return lights;
	}

	void TapOn(Component c)
	{
		Tap(ScreenOf(c.gameObject, cam));
	}

	static string Said
	{
		get { return GameObject.Find("/DialogueAudioSource")?.GetComponent<AudioSource>().clip?.name; }
	}

	static string[] Sounds
	{
		get { return GameObject.Find("/NGUI Sound")?.GetComponent<AudioSource>().OneShots.Select(c => c.name).ToArray() ?? new string[0]; }
	}

	static string State(SageController c)
	{
		return c.GetStateMachineCurrentState("Default");
	}

	static void Until(Func<bool> condition)
	{
		Assert.True(Engine.RunUntil(condition, 300));
	}

	// Mickey greets; a tapped sofa walks him there to jump on it, a bat plays where he stands, the
	// menorah lights; nothing, or a prop with its spot hidden, does nothing; either part of a fridge
	// walks him to its spot. Buttons send triggers: the ball holds off props, the star puts lights out.
	[Fact]
	public void MickeyWalksToTappedObjectsAndActs()
	{
		Room();
		var sofa = Prop("Sofa", 4f, "SofaJump");
		var bat = Prop("Bat", -3f, walk: false);
		var hidden = Prop("Chest", -5f, "Soup");
		hidden.trigger.gameObject.SetActive(false);
		var fridge = Prop("Fridge", 6f, "OpenFridge");
		var handle = Box("FridgeHandle", new Vector3(7f, 3f, 0f));
		fridge.fingerTapColliders = new[] { fridge.fingerTapCollider, handle };
		var menorah = Box("Menorah_mesh", new Vector3(1f, 3f, 0f));
		var mickey = Mickey(sofa, bat, hidden, fridge);
		var path = mickey.GetComponent<AIPathMickey>();
		Engine.Step();
		Assert.False(path.canMove);
		Engine.RunFor(0.4f);
		Assert.Equal("introClip", Said);

		Tap(new Vector2(5f, 5f));
		TapOn(hidden.fingerTapCollider);
		TapOn(menorah);
		Assert.True(mickey.menorahCandles.activeSelf);
		Assert.Equal(new[] { "tapAudioClip", "candleOnSFX" }, Sounds);
		Assert.Equal(Vector3.zero, path.target.position);

		TapOn(sofa.fingerTapCollider);
		Until(() => State(mickey) == "SofaAnim");
		Assert.True(sofa.environmentAnimation.isPlaying);
		Assert.False(path.canMove);
		Engine.RunFor(0.6f);
		Assert.Equal(4f, mickey.transform.position.x, 2);
		Until(() => path.canMove);

		TapOn(bat.fingerTapCollider);
		Assert.True(bat.environmentAnimation.isPlaying);
		Assert.Equal(new[] { "tapAudioClip", "SofaSfx", "SofaLine", "tapAudioClip", "BatSfx", "BatLine" }, Sounds.Skip(2));
		TapOn(handle);
		Until(() => State(mickey) == "OpenFridge");
		Assert.True(fridge.environmentAnimation.isPlaying);
		Until(() => State(mickey) == "Idle");

		Woken<SendMessageToMickey>("Ball", b => b.functionName = "Trigger_ThrowBall").SendMessage("OnClick");
		Assert.True(mickey.ballAnim.isPlaying);
		TapOn(bat.fingerTapCollider);
		TapOn(menorah);
		Assert.False(bat.environmentAnimation.isPlaying);
		Assert.False(mickey.menorahCandles.activeSelf);
		Until(() => State(mickey) == "Idle");
		var lamp = Make<Light>("Lamp");
		Woken<SendMessageToMickey>("Star", b => b.functionName = "Trigger_TouchStarLight").SendMessage("OnClick");
		Engine.RunFor(1.1f);
		Assert.False(lamp.enabled);
		Assert.Equal("lightOffClips", Said);
		Assert.Empty(Engine.Exceptions);
	}

	// Through the anywhere door the set turns half round (snow off first in winter), both rooms shown
	// and taps held off, then only the kitchen with its line, music, path graph and prop lines; and
	// back to the living room with the season's music.
	[Fact]
	public void SetTurnsBetweenLivingRoomAndKitchen()
	{
		Room(Season.Winter);
		var door = Prop("Anywhere", 3f, "");
		var bat = Prop("Bat", -3f, walk: false);
		bat.kitchenOverrideFingerTapDialogs = new[] { Clip("KitchenBat") };
		var path = Mickey(door, bat).GetComponent<AIPathMickey>();
		var set = Filled(Make<ClubhouseRoomRotator>("Set"));
		var living = set.livingRoomRoot = new GameObject("LivingRoom");
		var kitchen = set.kitchenRoot = new GameObject("Kitchen");
		living.transform.parent = kitchen.transform.parent = set.transform;
		set.disableMeBeforeRotate = new[] { new GameObject("Snow") };
		Engine.RunFor(3.5f);
		Assert.Equal(2, path.graphMask);

		TapOn(door.fingerTapCollider);
		Until(() => kitchen.activeSelf);
		Assert.True(living.activeSelf);
		Assert.False(set.disableMeBeforeRotate[0].activeSelf);
		Assert.Equal("kitchenDialogue", Said);
		Assert.Equal("kitchenMusic", scenes.musicSource.clip.name);
		TapOn(bat.fingerTapCollider);
		Assert.False(bat.environmentAnimation.isPlaying);
		Engine.RunFor(1f);
		Assert.False(living.activeSelf);
		Assert.Equal(1, path.graphMask);
		TapOn(bat.fingerTapCollider);
		Assert.Equal("KitchenBat", Sounds.Last());

		TapOn(door.fingerTapCollider);
		Engine.RunFor(1.5f);
		Assert.Equal(2, path.graphMask);
		Assert.Equal("livingRoomDialogue", Said);
		Assert.Equal("MMCHLivingRoomWinter", scenes.musicSource.clip.name);
	}

	static FlowerGrowthAnimator Flower(int level)
	{
		var flower = Make<FlowerGrowthAnimator>("Flower" + level);
		flower.currentLevel = level;
		Anim(flower.gameObject, "Take 001", "FlowerGrowA", "FlowerGrowB", "FlowerGrowC");
		return flower;
	}

	static void SwipeBy(float dx)
	{
		Swipe(new Vector2(1000f, 700f), new Vector2(1000f + dx, 700f));
	}

	// Minnie sits in the wagon; a wrong-way swipe does nothing, left rolls her off (swipes wait
	// meanwhile), right back. The watering can gets her out to water: flowers grow a level 3 s later.
	[Fact]
	public void MinniesWagonRollsBySwipesAndTheWateringCanGrowsFlowers()
	{
		Room(scene: Scene.MMCHGarden);
		var wagon = Prop("Wagon", 3f, "Wagon");
		var can = Prop("WateringCan", -3f, "WateringCan");
		var flowers = new[] { Flower(0), Flower(1) };
		var minnie = Minnie(wagon, can);
		Engine.RunFor(1.1f);
		Assert.Equal("introDialogue", Said);
		Engine.RunFor(2.5f);

		TapOn(wagon.fingerTapCollider);
		Until(() => State(minnie) == "WagonSit");
		Assert.Equal("wagonPushMeDialogue", Said);
		Assert.False(wagon.fingerTapCollider.enabled);
		SwipeBy(400f);
		Assert.Equal("WagonSit", State(minnie));
		SwipeBy(-400f);
		Assert.True(minnie.wagonAnim.IsPlaying("WagonLeft"));
		Assert.Equal("wagonWheeDialogue", Said);
		SwipeBy(400f);
		TapOn(can.fingerTapCollider);
		Until(() => State(minnie) != "WagonLeft");
		Assert.Equal("Default", State(minnie));
		SwipeBy(400f);
		Assert.Equal("WagonRight", State(minnie));
		Until(() => State(minnie) == "WagonSit");
		Assert.Equal(new[] { "sit", "left", "right", "sit" }, Sounds.Where(n => n.Length < 6));

		TapOn(can.fingerTapCollider);
		Assert.True(minnie.wagonAnim.IsPlaying("WagonOff"));
		Assert.False(minnie.wagonFingerSwipe.enabled);
		Until(() => State(minnie) == "WateringCan");
		Assert.True(wagon.fingerTapCollider.enabled);
		Engine.RunFor(3.1f);
		Assert.Equal(new[] { 1, 2 }, flowers.Select(f => f.currentLevel));
		Assert.True(flowers[1].GetComponent<Animation>().IsPlaying("FlowerGrowB"));
		Assert.Equal("grow1", Sounds.Last());
	}

	// Until the downloads are done Mickey's door only plays; then it leads to the garden a second
	// later, with its music; the locked door asks to buy the packs. In the garden the moon dims the
	// sky light, the snowman sounds once a sound's length at most, and the clubhouse leads
	// back (once) to the room last left. The garden button leads to the garden too.
	[Fact]
	public void DoorToTheGardenAndBack()
	{
		Room(Season.Halloween, Scene.MMCHKitchen);
		var prompt = Make<StoreIAPManager>().buyPacksPrompt = new GameObject("BuyPacks");
		prompt.SetActive(false);
		var door = Prop("DoorFingerTap", 2f, walk: false);
		var locked = Box("DoorFingerTapLocked", new Vector3(-2f, 3f, 0f));
		Mickey(door);
		Engine.Step();
		AssetBundleAmpsLoader.downloadsCompleted = false;
		TapOn(locked);
		TapOn(door.fingerTapCollider);
		Engine.RunFor(1.2f);
		Assert.False(prompt.activeSelf);
		Assert.Empty(Engine.LoadedLevels);
		AssetBundleAmpsLoader.downloadsCompleted = true;
		TapOn(locked);
		Assert.True(prompt.activeSelf);
		TapOn(door.fingerTapCollider);
		Engine.RunFor(1.1f);
		Assert.Equal(Scene.MMCHKitchen, scenes.lastActiveClubhouseScene);
		Assert.Equal("MMCHGardenHalloween", scenes.musicSource.clip.name);

		var moon = Box("Moon_mesh", new Vector3(-4f, 3f, 0f));
		var snowman = Box("Snowball_Top", new Vector3(0f, 3f, 0f));
		var clubhouse = Box("GardenViewClubhouseFingerTapMesh", new Vector3(4f, 3f, 0f));
		var minnie = Minnie();
		Engine.RunFor(2f);
		TapOn(moon);
		Assert.Equal(0.1f, minnie.overrideAmbientLight.sky.AppliedIntensity);
		TapOn(snowman);
		TapOn(snowman);
		Engine.RunFor(2f);
		TapOn(snowman);
		Assert.Equal(new[] { "moonSFX", "snowman", "snowman" }, Sounds.Skip(6));
		TapOn(clubhouse);
		TapOn(clubhouse);
		Assert.Equal("goodbyeAudio", Said);
		Engine.RunFor(0.6f);
		Assert.Equal(Scene.MMCHKitchen, scenes.currentlySelectedScene);
		Assert.Equal(new[] { "MMCHGarden", "MMCHLivingRoom" }, Engine.LoadedLevels);
		Woken<MMCHSwitchSceneToGarden>("ToGarden", b => b.nextScene = Scene.MMCHGarden).SendMessage("OnClick");
		Assert.Equal(Scene.MMCHGarden, scenes.currentlySelectedScene);
		// Back in the garden, the clubhouse leads back again.
		TapOn(clubhouse);
		Engine.RunFor(0.6f);
		Assert.Equal(Scene.MMCHKitchen, scenes.currentlySelectedScene);
	}

	// The cupcake panel, shut, which the machine's tap opens: its parts, the colour buttons White,
	// Blue, Yellow, Red, and one special colour, Blue and Yellow.
	CupcakeController CupcakeMachine()
	{
		Room(scene: Scene.MMCHKitchen);
		var gameplay = Panel("GameplayPanel");
		var panel = Panel("CupcakePanel", false);
		var c = Filled(Ui<CupcakeController>("Cupcakes", panel));
		c.icingColours = c.fakeIcingColours = new Color[] { Color.white, new Color32(0, 170, 235, 255), new Color32(255, 230, 0, 255), new Color32(240, 30, 20, 255) };
		c.specialColours = new[] { new CupcakeController.SpecialColour { colourLevels = new[] { 0, 1, 1, 0 }, sample = Clip("Green") } };
		c.sfxFrostingState = new[] { Clip("spread0"), Clip("spread1"), Clip("spread2") };
		c.cupcakeHandle = Ui<CupcakeHandle>("Lever", c);
		c.cupcakeHandle.cupcakes = c;
		c.cupcakeClickCollider = Ui<BoxCollider>("CakeClick", c);
		foreach (var fall in c.frostingFallAnims.Concat(c.sprinklesFallAnims))
		{
			fall.enabled = false;
		}
		for (int i = 0; i < 4; i++)
		{
			Button("IcingButton" + i, c).gameObject.AddComponent<CupcakeIcingButton>();
			Ui<UISprite>("Glow", c.transform.Find("IcingButton" + i));
		}
		Menu<NGUISwitchMenuCupcakes>(gameplay, panel);
		var machine = Tappable<ClubhouseCupcakeMachineController>("CupcakeMachine", 2f);
		Engine.Step();
		Tap(new Vector2(5f, 5f));
		Assert.False(panel.gameObject.activeSelf);
		TapOn(machine);
		Engine.Step();
		Assert.True(panel.gameObject.activeSelf);
		Assert.False(gameplay.gameObject.activeSelf);
		return c;
	}

	static void Press(string button, CupcakeController c)
	{
		(c.transform.Find(button) ?? Button(button, c).transform).SendMessage("OnClick");
		Engine.Step();
	}

	static Color32 Colour(UIWidget w)
	{
		return w.color;
	}

	void Spread(CupcakeController c, int drags)
	{
		var area = c.GetComponentInChildren<FrostingAreaDrag>() ?? Ui<FrostingAreaDrag>("FrostingArea", c);
		Engine.Step();
		for (int i = 0; i < drags; i++)
		{
			area.SendMessage("OnDrag", new Vector2(30f, 40f));
		}
		Engine.Step();
	}

	// The lever does nothing on an empty bowl. Blue and yellow fill it green (a special colour), the
	// lever pours it, drags spread it in three stages, the box wraps the cake; then red sprinkles.
	[Fact]
	public void CupcakeMachineFromLeverToBox()
	{
		var c = CupcakeMachine();
		Assert.Equal("introVO", Said);
		c.cupcakeHandle.SendMessage("OnPress", true);
		Engine.RunFor(3f);
		Assert.Empty(Sounds);

		c.transform.Find("IcingButton1").SendMessage("OnPress", true);
		Assert.True(c.transform.Find("IcingButton1/Glow").gameObject.activeSelf);
		Press("IcingButton1", c);
		Press("IcingButton2", c);
		Assert.Equal(new[] { "sfxColourSquirt", "sfxColourSquirt", "Green" }, Sounds);
		Assert.Equal(2f / 7f * 0.79f, c.icingBowlSprite.fillAmount, 4);
		var green = Colour(c.icingBowlSprite);
		Assert.True(green.g > green.r && green.g > green.b);

		c.cupcakeHandle.SendMessage("OnPress", true);
		Engine.RunFor(0.5f);
		Assert.InRange(c.icingBowlSprite.fillAmount, 0.05f, 0.2f);
		Engine.RunFor(1.7f);
		Assert.Equal(0f, c.icingBowlSprite.fillAmount);
		Assert.Equal(green, Colour(c.frostingStateSprites[0]));
		Assert.Equal("spreadFrostingDialogs", Said);
		Spread(c, 26);
		Assert.True(c.frostingStateSprites[2].enabled);
		Assert.Equal("frostingCompletelySpreadClips", Said);

		Press("ResetCake", c);
		Assert.True(c.boxTexture.enabled);
		Engine.RunFor(2.1f);
		Assert.False(c.cupcakeSprites[0].enabled);
		Assert.True(c.cupcakeSprites[1].enabled);

		c.sprinklesCheckbox.value = true;
		Press("IcingButton3", c);
		c.cupcakeHandle.SendMessage("OnPress", true);
		Engine.RunFor(2.5f);
		Assert.Equal(new Color32(247, 25, 16, 255), Colour(c.sprinkleStateSprites[0]));
		Assert.Equal("sprinklesAppliedDialogs", Said);
		Assert.Empty(Engine.Exceptions);
	}

	// One colour alone shows the machine's vivid blue or red; two units ask for the lever (not with
	// sprinkles); a bowl of seven is full; a tap on the bare cake with icing waiting asks too. One
	// bowl pours once: the lever pulled again as it drains pours nothing, so spreading stays.
	[Fact]
	public void BowlRulesAndOnePourABowl()
	{
		var c = CupcakeMachine();
		Press("IcingButton1", c);
		Assert.Equal(new Color32(0, 177, 241, 255), Colour(c.icingBowlSprite));
		Press("IcingButton0", c);
		Assert.Equal("readyToFrostAudioClip", Said);
		c.ResetColours();
		c.sprinklesCheckbox.value = true;
		Press("IcingButton3", c);
		Assert.Equal(new Color32(247, 25, 16, 255), Colour(c.icingBowlSprite));
		NGUITools.StopDialog();
		for (int i = 0; i < 6; i++)
		{
			Press("IcingButton2", c);
		}
		Assert.False(NGUITools.isDialogPlaying());
		Press("IcingButton0", c);
		Assert.Equal("bowlFullAudioClip", Said);
		Assert.Equal(0.79f, c.icingBowlSprite.fillAmount, 4);
		c.sprinklesCheckbox.value = false;
		Press("OnCupcakeClicked", c);
		Assert.Equal("readyToFrostAudioClip", Said);

		c.cupcakeHandle.SendMessage("OnPress", true);
		Engine.RunFor(0.5f);
		c.cupcakeHandle.SendMessage("OnPress", true);
		Until(() => c.frostingStateSprites[0].enabled);
		Spread(c, 11);
		Engine.RunFor(3f);
		Assert.True(c.frostingStateSprites[1].enabled);
		Assert.Single(Sounds, n => n == "sfxFrostingSplat");
	}

	static Color Rgb(float r, float g, float b)
	{
		return new Color(r, g, b, 1f);
	}

	static void Same(Color expected, Color actual)
	{
		Assert.Equal((Color32)expected, (Color32)actual);
	}

	// Icing mixes as paint, in CMYK, a share by its weight; frosting buttons fill two pots in turn and
	// mix them; the inspector's comparison averages in L*a*b* through the Devcorp library.
	[Fact]
	public void IcingColoursMixAsPaint()
	{
		var yellow = Rgb(1f, 1f, 0f);
		Same(Rgb(1f, 0.5f, 0f), RGBToCMYK.MixColoursAsCMYK(yellow, Color.red));
		Same(Rgb(0.5f, 0.5f, 0.5f), RGBToCMYK.MixColoursAsCMYK(Color.blue, yellow));
		Same(Rgb(1f, 0.75f, 0.75f), RGBToCMYK.MixColoursAsCMYK(new[] { Color.red, Color.white }, new[] { 0.25f, 0.75f }));

		var frosting = Make<FrostingManager>();
		frosting.frostingColourTargets = new[] { Ui<UITexture>("Pot0", frosting), Ui<UITexture>("Pot1", frosting) };
		frosting.frostingResult = Ui<UITexture>("Result", frosting);
		foreach (var colour in new[] { Color.red, yellow, Color.white })
		{
			var b = Button("OnFrostingClick", frosting);
			Ui<UISprite>("Swatch", b).color = colour;
			b.SendMessage("OnClick");
		}
		Same(Color.white, frosting.frostingColourTargets[0].color);
		Same(yellow, frosting.frostingColourTargets[1].color);
		Same(Rgb(1f, 1f, 0.5f), frosting.frostingResult.color);

		var lab = Make<RGBToCMYK>();
		lab.labSrc = Color.blue;
		lab.labSrc2 = lab.rgb2 = yellow;
		Engine.Step();
		Assert.Equal(new Color32(202, 138, 170, 255), lab.labBack);
		Same(Rgb(0.5f, 0.5f, 0.5f), lab.rgbTestMix);
	}

	RadioPowerButton power;
	RadioChannelButton[] channels;
	RadioRecordingButton1 mic;

	static T Toggled<T>(string name, Component parent, bool on, int group = 0) where T : Component
	{
		var t = Ui<UIToggle>(name, parent);
		t.value = on;
		t.group = group;
		return Filled(t.gameObject.AddComponent<T>());
	}

	// The radio panel, shut: power (on), two channels (the first with a song), and the second's mic
	// button with its sprites, blinking dot, label and record-over popup.
	UIPanel Radio()
	{
		var panel = Panel("RadioPanel", false);
		power = Toggled<RadioPowerButton>("Power", panel, true);
		channels = new[] { 1, 2 }.Select(i => Toggled<RadioChannelButton>("Channel" + i, panel, false, 1)).ToArray();
		channels[1].channelSound = null;
		var popup = Ui<UIPanel>("RecordOver", panel);
		Button("RecordOverYes", popup);
		Button("RecordOverNo", popup);
		mic = Ui<RadioRecordingButton1>("Mic", panel);
		mic.targetChannelButton = channels[1];
		mic.confirmRecordOverPopup = popup.gameObject;
		Filled(mic).recordingLength = 5;
		mic.redDotBlink = mic.redDotSprite.gameObject.AddComponent<TweenAlpha>();
		return panel;
	}

	// The jukebox holds UI input while it plays, then opens the radio. A channel with no song asks
	// for one in the season's words, one with a song plays it; power off stops all, a channel on again.
	[Fact]
	public void JukeboxOpensTheRadioAndItsChannelsPlay()
	{
		Room(Season.Halloween);
		var ui = Object.FindObjectOfType<UICamera>();
		var gameplay = Panel("GameplayPanel");
		var panel = Radio();
		Menu<NGUISwitchMenuJukebox>(gameplay, panel);
		var jukebox = Tappable<ClubhouseJukeboxController>("Jukebox", -2f);
		Engine.Step();
		Tap(new Vector2(5f, 5f));
		Assert.True(ui.useTouch);
		TapOn(jukebox);
		Assert.False(ui.useTouch);
		Engine.RunFor(2.1f);
		Assert.True(ui.useTouch);
		Engine.Step();
		Assert.Equal("startupClips", Said);

		channels[1].SendMessage("OnClick");
		Assert.Equal("defaultHalloweenClip", Said);
		Assert.False(scenes.musicSource.isPlaying);
		channels[0].SendMessage("OnClick");
		Assert.Equal("channelSound", scenes.musicSource.clip.name);
		Assert.True(scenes.musicSource.isPlaying);
		Assert.Equal("dialogueClips", Said);

		power.SendMessage("OnClick");
		Assert.False(channels[0].GetComponent<UIToggle>().value);
		Assert.Null(scenes.musicSource.clip);
		channels[0].SendMessage("OnClick");
		Assert.True(power.GetComponent<UIToggle>().value);
		Assert.True(scenes.musicSource.isPlaying);
		MMCHUpdateManager.instance.currentActiveUpdate = Season.Winter;
		channels[1].SendMessage("OnClick");
		Assert.Equal("defaultWinterClip", Said);
		// With the radio open the jukebox's menu is away: a tap does nothing.
		TapOn(jukebox);
		Assert.Empty(Engine.Exceptions);
	}

	// Behind the mic permission, taps ready, record and stop a song trimmed to its length for the
	// channel. Recording over asks first (no keeps it); a recording stops itself past its length.
	// A channel switched on mid-recording stops it. Closing the radio mid-recording ends it: after
	// reopening the button is ready and the channel keeps its song.
	[Fact]
	public void RecordYourOwnSongOntoAChannel()
	{
		Room();
		Make<PermissionsRequester>("PermissionsRequester");
		var panel = Radio().gameObject;
		panel.SetActive(true);
		Engine.Step();
		channels[0].SendMessage("OnClick");
		var music = scenes.musicSource;

		mic.SendMessage("OnClick");
		Assert.Equal(Mic.NotPressed, mic.state);
		AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
		AndroidPermissions.Answer("Microphone", true);
		Assert.Equal(Mic.Pressed, mic.state);
		Assert.False(music.isPlaying);
		Assert.Equal("readyToRecordClips", Said);

		mic.SendMessage("OnClick");
		Engine.RunFor(2f);
		mic.SendMessage("OnClick");
		Assert.Equal(Mic.NotPressed, mic.state);
		Assert.Equal("recordingStoppedClip", Said);
		var song = channels[1].channelSound;
		Assert.Equal(2f, song.length, 1);
		channels[1].SendMessage("OnClick");
		Assert.Same(song, music.clip);
		Assert.True(music.isPlaying);

		var popup = mic.confirmRecordOverPopup.transform;
		mic.SendMessage("OnClick");
		Assert.Equal("areYouSure", Said);
		popup.Find("RecordOverNo").SendMessage("OnClick");
		Assert.Equal(Mic.NotPressed, mic.state);
		Assert.Same(song, channels[1].channelSound);
		mic.SendMessage("OnClick");
		popup.Find("RecordOverYes").SendMessage("OnClick");
		mic.SendMessage("OnClick");
		Engine.RunFor(5.2f);
		Assert.Equal(Mic.NotPressed, mic.state);
		song = channels[1].channelSound;
		Assert.Equal(5f, song.length, 1);
		Assert.Equal(2, Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.Events.Count(e => e.Key == "RecordedMusic"));

		// A channel switched on mid-recording stops it: the song goes to the mic's channel, and the
		// channel switched on plays.
		mic.SendMessage("OnClick");
		popup.Find("RecordOverYes").SendMessage("OnClick");
		mic.SendMessage("OnClick");
		Engine.RunFor(1f);
		channels[0].SendMessage("OnClick");
		Assert.False(Microphone.IsRecording(null));
		song = channels[1].channelSound;
		Assert.Equal(1f, song.length, 1);
		Assert.True(channels[0].GetComponent<UIToggle>().value);
		Assert.Equal("channelSound", music.clip.name);

		mic.SendMessage("OnClick");
		popup.Find("RecordOverYes").SendMessage("OnClick");
		mic.SendMessage("OnClick");
		Engine.RunFor(1f);
		panel.SetActive(false);
		Assert.False(Microphone.IsRecording(null));
		Assert.True(music.isPlaying);
		panel.SetActive(true);
		Engine.Step();
		Assert.Equal(Mic.NotPressed, mic.state);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("How come"));
		mic.SendMessage("OnClick");
		Assert.Equal(Mic.NotPressed, mic.state);
		Assert.Same(song, channels[1].channelSound);
		Assert.Empty(Engine.Exceptions);
	}

	// The mic handle silences the music while open; start records (again while recording is let be)
	// and stop trims the song for the channel, which plays it.
	[Fact]
	public void MicHandleRecordsSongsForAChannel()
	{
		Room();
		var panel = Radio();
		var handle = Ui<MicHandle>("MicHandle", panel);
		var recorder = handle.gameObject.AddComponent<AudioSource>();
		handle.musicSource = scenes.musicSource;
		handle.targetChannelButton = channels[0];
		channels[0].GetComponent<UIToggle>().value = true;
		scenes.musicSource.clip = Clip("Theme");
		Engine.Step();
		panel.gameObject.SetActive(true);
		Assert.False(scenes.musicSource.isPlaying);
		var start = Button("StartRecording", handle);
		start.SendMessage("OnClick");
		var buffer = recorder.clip;
		Engine.RunFor(1.5f);
		start.SendMessage("OnClick");
		Assert.Same(buffer, recorder.clip);
		Button("StopRecording", handle).SendMessage("OnClick");
		Assert.Equal(1.5f, channels[0].channelSound.length, 1);
		Assert.Same(channels[0].channelSound, scenes.musicSource.clip);
		Assert.True(scenes.musicSource.isPlaying);
	}

	// The switch dims and lifts the sky light, turning; its line is the kitchen's, the carved
	// pumpkins' or winter's, when Christmas lights twinkle in the dark. Only a wide screen moves the moon.
	[Fact]
	public void LightsWithTheirLinesAndChristmasLights()
	{
		Room(scene: Scene.MMCHKitchen);
		var lights = Mickey().overrideAmbientLight;
		lights.lightSwitchTransform = new GameObject("Switch").transform;
		var twinkle = lights.christmasLightAnimator = Make<TextureAnimator>("ChristmasLights");
		twinkle.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Lights"));
		twinkle.textures = Textures("Red", "Green", "Blue");
		twinkle.speed = 2f;
		twinkle.enabled = false;
		var sw = Box("LightSwitchFingerTap", new Vector3(3f, 3f, 0f));
		Engine.Step();

		string Switch()
		{
			TapOn(sw);
			return Said;
		}
		Assert.Equal("lightOffNoPumpkinCarvedClips", Switch());
		Assert.Equal(0.1f, lights.sky.AppliedIntensity);
		Engine.RunFor(0.2f);
		Assert.Equal(325f, lights.lightSwitchTransform.localEulerAngles.x, 1);
		Assert.Equal("lightOnKitchenClips", Switch());
		Assert.Equal(0.8f, lights.sky.AppliedIntensity);
		Make<PumpkinController>().hasCandle = true;
		Assert.Equal("lightOffPumpkinCarvedClips", Switch());
		MMCHUpdateManager.instance.currentActiveUpdate = Season.Winter;
		Assert.Equal("lightOnWinterClips", Switch());
		Assert.Equal("lightOffWinterClips", Switch());
		Engine.RunFor(0.5f);
		Assert.Equal("Green", twinkle.GetComponent<Renderer>().sharedMaterial.mainTexture.name);

		var moon = Woken<RepositionMoon>("Moon", m => m.delta = Vector3.right);
		Engine.Step();
		Engine.ScreenWidth = 2732;
		var wide = Woken<RepositionMoon>("WideMoon", m => m.delta = Vector3.right);
		Engine.Step();
		Engine.ScreenWidth = 2048;
		Assert.Equal(Vector3.zero, moon.transform.position);
		Assert.Equal(Vector3.right, wide.transform.position);
	}

	// A pumpkin mesh at x under a scene's model root, its front material carved or not.
	static PumpkinController Pumpkin(string path, float x, Texture carving = null)
	{
		Transform parent = null;
		foreach (string name in path.Split('/'))
		{
			var t = new GameObject(name).transform;
			t.parent = parent;
			parent = t;
		}
		var mesh = Box("Pumkin_mesh", new Vector3(x, 3f, 0f));
		mesh.transform.parent = parent;
		var front = new Material(Shader.Find("Toon")) { name = "Pumpkin_Front_Mat" };
		front.SetTexture("_ColouringTex", carving);
		mesh.gameObject.AddComponent<MeshRenderer>().sharedMaterial = front;
		new GameObject("PumpkinInner").transform.parent = parent;
		var p = parent.gameObject.AddComponent<PumpkinController>();
		p.shellMaterialTemplate = new Material(Shader.Find("Toon"));
		p.candlePrefab = Engine.MakeAsset(new GameObject("Candle"));
		new GameObject("LightMover").transform.parent = p.candlePrefab.transform;
		new GameObject("Flame").transform.parent = p.candlePrefab.transform;
		return p;
	}

	// Pumpkins take a candle on the reveal layer, taken out again in the clubhouse. A painting model's
	// gets ten shrinking carved shells; the garden path's keep a candle without its light and count
	// as having none. Mickey speaks of uncarved and carved ones, lit or dark.
	[Fact]
	public void PumpkinsTakeCandlesAndShells()
	{
		Room(Season.Halloween);
		var room = Pumpkin("LivingRoom/Halloween/PumpkinA", -3f);
		Engine.Step();
		scenes.currentlySelectedScene = Scene.CreativityStudio;
		var carving = new Texture2D(1, 1);
		var model = Pumpkin("FingerPainitingModels/MMCHPumpkin/PumpkinB", 0f, carving);
		var path = Pumpkin("FingerPainitingModels/Garden/Halloween/GardenPumpkinB", 6f);
		Engine.Step();
		Assert.Equal(2, room.transform.childCount);
		Assert.Equal(20, model.transform.Find("Candle(Clone)/Flame").gameObject.layer);
		var shell = model.GetComponentsInChildren<MeshRenderer>()[10];
		Assert.Equal(0.95f, shell.transform.localScale.x, 4);
		Assert.Same(carving, shell.sharedMaterials[0].GetTexture("_ColouringTex"));
		Assert.Equal(0.95f, model.transform.Find("PumpkinInner").localScale.y, 4);
		Assert.False(path.hasCandle);
		Assert.Equal(1, path.transform.Find("Candle(Clone)").childCount);

		scenes.currentlySelectedScene = Scene.MMCHLivingRoom;
		Mickey();
		var sw = Box("LightSwitchFingerTap", new Vector3(3f, 3f, 0f));
		Engine.Step();
		TapOn(room.transform.GetChild(0));
		Assert.Equal("uncarvedPumpkinDialogue", Said);
		TapOn(model.transform.GetChild(0));
		Assert.Equal("lightsOnPumpkinDialogue", Said);
		TapOn(sw);
		TapOn(model.transform.GetChild(0));
		Assert.Equal("lightsOffPumpkinDialogue", Said);
	}

	// The home arrows step background and tiles round the seasons either way, from the app's. The
	// season picker: a season not bought (all start locked) opens the store's menu, keeping the
	// season; the classic season, open to all, opens the room in it.
	[Fact]
	public void SeasonArrowsAndPicker()
	{
		Room(Season.Halloween);
		var home = Home(2);
		var background = home.GetComponentInChildren<UITexture>();
		Assert.Equal("Halloween", background.mainTexture.name);
		var steps = new[] { "UpdateNext", "UpdateNext", "UpdatePrev", "UpdatePrev", "UpdatePrev" }.Select(a =>
		{
			home.transform.Find(a).SendMessage("OnClick");
			return background.mainTexture.name;
		});
		Assert.Equal(new[] { "Winter", "Classic", "Winter", "Halloween", "Classic" }, steps);
		Assert.All(home.GetComponentsInChildren<SelectSceneButton>(), t => Assert.Equal(Season.None, t.season));

		var seasons = Panel("SeasonsOverlay");
		var room = Panel("RoomPanel", false);
		var shop = Panel("ShopPanel", false);
		var picks = new[] { Season.None, Season.Halloween }.Select(season => Woken<SelectSeasonButton>(season + "Season", p =>
		{
			p.season = season;
			p.switchMenu = Menu<NGUISwitchMenu>(seasons, room).gameObject;
			p.switchMenuLocked = Menu<NGUISwitchMenu>(seasons, shop).gameObject;
		})).ToArray();
		picks[0].isLocked = false;
		Engine.Step();
		picks[1].SendMessage("OnClick");
		Engine.Step();
		Assert.True(shop.gameObject.activeSelf);
		Assert.True(MMCHUpdateManager.IsHalloween());
		seasons.gameObject.SetActive(true);
		picks[0].SendMessage("OnClick");
		Engine.Step();
		Assert.True(room.gameObject.activeSelf);
		Assert.Equal(Season.None, MMCHUpdateManager.instance.currentActiveUpdate);
	}

	// Mickey wakes in the season's costume, its hat on his head; other seasons' decor goes; the
	// season's pictures and backgrounds show, following it; Minnie's bow hides at Halloween.
	[Fact]
	public void SeasonDressesCharactersAndDecor()
	{
		Room(Season.Winter);
		Transform[] Bones(params string[] names) => names.Select(n => new GameObject(n).transform).ToArray();
		var body = Make<SkinnedMeshRenderer>("MickeyBody");
		var bones = body.bones = Bones("Hip", "Head");
		var winter = Make<SkinnedMeshRenderer>("WinterBody");
		winter.sharedMesh = new Mesh();
		winter.bones = Bones("Head", "Hip");
		var costume = new GameObject("WinterCostume").transform;
		Bones("Hat_Costume_Grp")[0].parent = costume;
		Woken<MMCHCharacterUpdateSwitcher>("Mickey", x =>
		{
			x.meshRenderer = body;
			x.replacementMeshRenderers = new[] { null, null, winter };
			x.accessoryHierarchyRoots = new[] { null, null, costume };
			x.headBone = bones[1];
		});
		Assert.Same(winter.sharedMesh, body.sharedMesh);
		Assert.Equal(new[] { bones[1], bones[0] }, body.bones);
		Assert.NotNull(bones[1].Find("Hat_Costume_Grp(Clone)"));

		var snowOnly = Woken<DestroyUnlessContentUpdate>("Snowman", x => x.activeInUpdate = Season.Winter);
		var notInSnow = Woken<DestroyUnlessContentUpdate>("Pumpkins", x => { x.activeInUpdate = Season.Winter; x.invert = true; });
		var picture = Woken<EnableComponentIfContentUpdate>("Picture", x => { x.activeInUpdate = Season.Halloween; x.enableMe = x.gameObject.AddComponent<UITexture>(); }).enableMe;
		var backdrop = Woken<ChangeTextureForHalloween>("Backdrop", x =>
		{
			x.target = x.gameObject.AddComponent<UITexture>();
			x.backgrounds = Textures("Classic", "Spooky", "Snowy");
		});
		var home = Woken<HomeScreenUpdateBackground>("Home", x => x.targetTexture = x.gameObject.AddComponent<UITexture>());
		var bow = new GameObject("N:Bow_joint").transform;
		bow.parent = Make<MinnieBowController>("Minnie").transform;
		Engine.Step();
		Assert.True(snowOnly);
		Assert.False(notInSnow);
		Assert.False(picture.enabled);
		Assert.Equal("Snowy", backdrop.target.mainTexture.name);
		Assert.False(home.targetTexture.enabled);

		MMCHUpdateManager.instance.SetActiveUpdate(Season.None);
		Engine.Step();
		Assert.True(home.targetTexture.enabled);
		MMCHUpdateManager.instance.SetActiveUpdate(Season.Halloween);
		Engine.Step();
		Assert.False(home.targetTexture.enabled);
		Assert.Equal(0.001f, bow.localScale.x);
	}

	// The home screen: its background with the seasons' pictures, the arrows, and room tiles.
	static UIPanel Home(int tiles = 0)
	{
		var home = Panel("HomePanel", false);
		var background = Ui<UITexture>("Background", home);
		background.gameObject.AddComponent<MMCHHomeBackgrounds>().BackgroundTextures = Textures("Classic", "Halloween", "Winter");
		foreach (var (name, direction) in new[] { ("UpdatePrev", -1), ("UpdateNext", 1) })
		{
			var arrow = Ui<MickeyHomeSeasonSwitch>(name, home);
			arrow.direction = direction;
			arrow.background = background;
			var image = arrow.gameObject.AddComponent<UIImageButton>();
			image.normalSprite = name;
			image.pressedSprite = name + "Lit";
			Ui<UISprite>("Sprite", arrow).spriteName = name;
		}
		for (int i = 0; i < tiles; i++)
		{
			Ui<SelectSceneButton>("Tile" + i, home).useUnlockProgression = false;
		}
		home.gameObject.SetActive(true);
		return home;
	}

	// A new run of the app: the greeters remember what they have said only for a run.
	static void NewRun()
	{
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
		foreach (var f in new[] { typeof(MMCHHomeScreenHighlight), typeof(MMCHHomeScreenIntro) }.SelectMany(t => t.GetFields(flags)))
		{
			f.SetValue(null, f.FieldType == typeof(int) ? 0 : (object)(f.Name == "playSeasonHelpDialogue"));
		}
	}

	// The home greeter, set up as the home screen holds it, with one-second lines and waits.
	static MMCHHomeScreenHighlight Greeter(UIPanel home)
	{
		return Woken<MMCHHomeScreenHighlight>("Greeter", g =>
		{
			g.transform.parent = home.transform;
			Filled(g).hiEverybodyClips = new[] { Clip("Hi0"), Clip("Hi1") };
			g.nagTime = 10f;
			g.arrowsDelay = g.arrowsHold = g.LivingRoomDelay = g.LivingRoomHold = g.KitchenDelay = g.KitchenHold = g.GardenDelay = g.GardenHold = 1f;
			foreach (var glow in new[] { g.livingRoomHighlight, g.kitchenHighlight, g.gardenHighlight })
			{
				glow.enabled = false;
			}
		});
	}

	// Hello (alternating, or the season's), then unless a button was pressed a hint, in turns the
	// arrows (next lights once a run) or where to go (rooms light in turn once a run); then nags.
	// The intro's three lines are followed by a fourth once a run if no button was pressed.
	[Fact]
	public void HomeGreeterHelloHintsAndNag()
	{
		NewRun();
		Room();
		var home = Home();
		var next = home.transform.Find("UpdateNext/Sprite").GetComponent<UISprite>();
		var button = Woken<EnableTextureOnPress>("KitchenButton", b => b.target = Ui<UITexture>("KitchenLit", b));
		var g = Greeter(home);
		Engine.Step();
		Assert.Equal("Hi0", Said);
		Engine.RunFor(2.1f);
		Assert.Equal("tapArrowsToChangeSeason", Said);
		Engine.RunFor(1f);
		Assert.Equal("UpdateNextLit", next.spriteName);
		Engine.RunFor(1f);
		Assert.Equal("UpdateNext", next.spriteName);
		Engine.RunFor(10f);
		Assert.Equal("nagClips", Said);
		Object.Destroy(g.gameObject);

		g = Greeter(home);
		Engine.Step();
		Assert.Equal("Hi1", Said);
		button.SendMessage("OnPress", true);
		Engine.RunFor(3f);
		Assert.Equal("Hi1", Said);
		Object.Destroy(g.gameObject);

		g = Greeter(home);
		Engine.RunFor(2.2f);
		Assert.Equal("whereToVisit", Said);
		foreach (var glow in new[] { g.livingRoomHighlight, g.kitchenHighlight, g.gardenHighlight })
		{
			Until(() => glow.enabled);
			Assert.Single(home.GetComponentsInChildren<UISprite>(), x => x.name.EndsWith("Highlight0") && x.enabled);
			Until(() => !glow.enabled);
		}
		Object.Destroy(g.gameObject);

		MMCHUpdateManager.instance.currentActiveUpdate = Season.Winter;
		Object.Destroy(Greeter(home).gameObject, 0.1f);
		Engine.Step();
		Assert.Equal("hiEverybodyWinter", Said);

		MMCHHomeScreenIntro Intro() => Woken<MMCHHomeScreenIntro>("Intro", i =>
		{
			Filled(i).hiEverybodyClips = Enumerable.Range(0, 4).Select(n => Clip("Line" + n)).ToArray();
		});
		var intro = Intro();
		Engine.RunFor(1.3f);
		Assert.Equal("Line1", Said);
		button.SendMessage("OnPress", true);
		Engine.RunFor(3f);
		Assert.Equal("Line2", Said);
		Object.Destroy(intro.gameObject);
		intro = Intro();
		Engine.RunFor(3.5f);
		Assert.Equal("Line3", Said);
		Object.Destroy(intro.gameObject);
		Intro();
		Engine.RunFor(3.5f);
		Assert.Equal("Line2", Said);
	}

	// The maze draws its path once and walks it leg by leg at its speed; shown again, it starts
	// over with its voice.
	[Fact]
	public void MazeWalkAlongTheDrawnPath()
	{
		var points = new[] { new Vector3(0f, 0f, 2f), new Vector3(2f, 0f, 2f), new Vector3(2f, 0f, 5f) }
			.Select(p => Box("Waypoint", p).transform).ToArray();
		var go = new GameObject("QueenMinnie");
		go.SetActive(false);
		var walker = go.AddComponent<Animator>();
		walker.AddState("Default", null);
		walker.AddState("Walk", null);
		go.AddComponent<AudioSource>().clip = Clip("QueenHello");
		var queen = go.AddComponent<MazePathing>();
		queen.line = go.AddComponent<LineRenderer>();
		queen.waypoints = points;
		queen.speedMod = 2f;
		go.SetActive(true);
		Assert.Equal(points.Select(p => p.position), queen.line.Positions);
		Assert.True(walker.GetCurrentAnimatorStateInfo(0).IsName("Walk"));
		float Leg(Transform to)
		{
			float start = Time.time;
			Until(() => queen.transform.position == to.position);
			return Time.time - start;
		}
		Assert.Equal(new[] { 1f, 1f, 1.5f }, points.Select(p => (float)Math.Round(Leg(p), 1)));
		Engine.Step();
		Assert.True(walker.GetCurrentAnimatorStateInfo(0).IsName("Default"));

		go.SetActive(false);
		points[2].position = Vector3.zero;
		go.SetActive(true);
		Assert.InRange(queen.transform.position.z, 0f, 0.1f);
		Assert.True(go.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(new Vector3(2f, 0f, 5f), queen.line.Positions[2]);
	}

	// A reminder after the wait (longer per picture coloured), not over a line; a listed panel open
	// holds it off.
	[Fact]
	public void IdleRemindersWaitLongerForColouredPictures()
	{
		var colouring = Make<ColouringManager>();
		colouring.enabled = false;
		colouring.blitFromPictureToTextureMaterial = new Material(Shader.Find("Blit"));
		for (int i = 0; i < 3; i++)
		{
			var info = colouring.ColouringInfoDictionary[(ColouringManager.PictureId)i] = new ColouringManager.ColouringInfo();
			if (i > 0)
			{
				info.ColouredImage = new Texture2D(4, 4);
			}
		}
		var dialogue = Make<AudioSource>("DialogueAudioSource");
		var store = Panel("StorePanel", false);
		Woken<NagScriptMickey>("Nag", n =>
		{
			Filled(n).baseSeconds = 10f;
			n.incrementalSeconds = 2f;
			n.dontPlayOnThesePanels = new[] { store };
		});
		Engine.RunFor(13.9f);
		Assert.Empty(Sounds);
		Engine.RunFor(0.2f);
		Assert.Equal(new[] { "audioClips" }, Sounds);

		dialogue.clip = Clip("Talking", 20f);
		dialogue.Play();
		Engine.RunFor(14.1f);
		Assert.Single(Sounds);
		store.gameObject.SetActive(true);
		Engine.RunFor(20f);
		Assert.Single(Sounds);
		store.gameObject.SetActive(false);
		Engine.RunFor(14.1f);
		Assert.Equal(2, Sounds.Length);
	}
	// The radio's stations are inspector-wired: a station button hands its clip to SelectStation and
	// the power toggle sends NGUI's legacy OnActivate.
	[Fact]
	public void RadioPlaysItsStationsAndMutesWithoutLosingThePlace()
	{
		var radio = Make<AudioSource>("Radio").gameObject.AddComponent<Radio>();
		Engine.Step();
		var jazz = Clip("Jazz", 10f);
		radio.SelectStation(jazz);
		Engine.RunFor(2f);
		var source = radio.GetComponent<AudioSource>();
		Assert.True(source.isPlaying && source.loop && source.clip == jazz);
		radio.SendMessage("OnActivate", false);
		Assert.Equal(0f, source.volume);
		Assert.True(source.isPlaying && source.time > 1f);
		radio.SendMessage("OnActivate", true);
		Assert.Equal(1f, source.volume);
		radio.SelectStation(Clip("Pop"));
		Assert.Equal("Pop", source.clip.name);
		radio.gameObject.SetActive(false);
		Assert.False(source.isPlaying);
	}
}
