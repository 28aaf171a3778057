/*
 * Drives the game's menu, sound and UI components through the Engine helper, which steps frames,
 * and checks what each one shows, plays or loads. Small helpers build the scenes. Under parents a
 * new component, and Hidden creates an object inactive so its fields are set before it wakes. Root
 * adds NGUI's root with its event camera, and Click sends OnClick and then steps two frames.
 * NGUISwitchMenu.panelHistory, SofiaHome.isPremium and the screen width are static and shared, so
 * tests clear or restore them. Later tests stack helpers: MainScene builds the managers, Store
 * adds billing, Rooms adds a downloaded bundle, and Load starts the picture manager.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

// Menus, navigation, localisation, sound settings and generic UI.
public class MenuTests : World
{
	// An object under a parent, with a component.
	static T Under<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// NGUI's root with its event camera, as the main scene holds it.
	static UIRoot Root(out UICamera uiCamera)
	{
		// The UICamera comes back through the out parameter so tests can check whether input is
		// switched off while menus change.
		var root = Make<UIRoot>("UI Root");
		uiCamera = Under<UICamera>(root, "Camera");
		return root;
	}

	static T Button<T>(UIPanel panel, UIPanel next) where T : NGUISwitchMenu
	{
		// The name joins both panel names, or uses "Back" when next is null. For example, a button
		// on home leading to playsets is named "!HomePanelTo!PlaysetsScreenPanel".
		var b = Under<T>(panel, panel.name + "To" + (next ? next.name : "Back"));
		b.nextPanel = next;
		return b;
	}

	static void Click(Component c)
	{
		// SendMessage reaches every MonoBehaviour on the object. The two steps afterwards let
		// effects that land a frame later, such as panel switches, show before the asserts.
		c.SendMessage("OnClick");
		Engine.Step(2);
	}

	static bool Shown(Component c)
	{
		// activeInHierarchy is false when any parent is inactive, so a button counts as hidden
		// once its panel is hidden.
		return c.gameObject.activeInHierarchy;
	}

	[Fact]
	public void Menus()
	{
		// panelHistory and isPremium are static and outlive each test, so the test starts from an
		// empty history and a non-premium state.
		NGUISwitchMenu.panelHistory.Clear();
		SofiaHome.isPremium = false;
		var root = Root(out var uiCamera);
		var home = Under<UIPanel>(root, "!HomePanel");
		var playsets = Under<UIPanel>(root, "!PlaysetsScreenPanel");
		var settings = Under<UIPanel>(root, "Settings");
		var popup = Under<UIPanel>(root, "Popup");
		// The null entry in dependentPanels must be skipped without error while hiding Settings
		// also hides the popup. The final Assert.Empty on Engine.Exceptions covers that.
		Under<DisableDependentPanelsWhenDisabled>(settings, "Links").dependentPanels = new[] { popup, null };
		// Only the home panel starts shown.
		playsets.gameObject.SetActive(false);
		settings.gameObject.SetActive(false);
		var toPlaysets = Button<NGUISwitchMenu>(home, playsets);
		var toSettings = Button<NGUISwitchMenu>(playsets, settings);
		var back = Button<NGUISwitchMenu>(settings, null);
		back.goBack = true;
		var homeButton = Button<NGUISwitchMenu>(settings, null);
		homeButton.specialButtonType = NGUISwitchMenu.SpecialButtonType.Home;
		// One step lets every new component run its start-up before any click.
		Engine.Step();

		// A dialog line plays before the first switch so the test can see that changing menus
		// stops it.
		NGUITools.PlayDialog(Clip("welcome"));
		Click(toPlaysets);
		Assert.False(NGUITools.isDialogPlaying());
		Click(toSettings);
		popup.gameObject.SetActive(true);
		Assert.True(Shown(settings) && !Shown(playsets) && !Shown(home));
		// Each forward switch pushes the panel it leaves. After home to playsets to settings, the
		// history holds home then playsets, in that order.
		Assert.Equal(new[] { home, playsets }, NGUISwitchMenu.panelHistory);
		Assert.True(uiCamera.enabled);
		// goBack returns to the last panel in the history. Leaving settings also hides the popup
		// through the dependent-panels component.
		Click(back);
		Assert.True(Shown(playsets) && !Shown(settings) && !Shown(popup));
		Click(toSettings);
		// Without premium, this Home button ends on playsets rather than on the home panel, as the
		// next assert expects.
		Click(homeButton);
		Assert.True(Shown(playsets) && !Shown(settings));
		// With isPremium set, a Home button lands on the home panel. The later click on
		// toSettings, whose panel is hidden by then, must change nothing.
		SofiaHome.isPremium = true;
		var premiumHome = Button<NGUISwitchMenu>(playsets, null);
		premiumHome.specialButtonType = NGUISwitchMenu.SpecialButtonType.Home;
		Engine.Step();
		Click(premiumHome);
		Click(toSettings);
		Assert.True(Shown(home) && !Shown(playsets) && !Shown(settings));
		// NGUISwitchMenuAB with disableThisPanel false opens settings while home stays shown.
		var both = Under<NGUISwitchMenuAB>(home, "Both");
		both.nextPanel = settings;
		both.disableThisPanel = false;
		Click(both);
		Assert.True(Shown(home) && Shown(settings));
		Assert.Empty(Engine.Exceptions);
		// Restoring the static flag keeps other tests out of premium mode.
		SofiaHome.isPremium = false;
	}

	// Presses the button for some seconds, then lets go.
	static void Hold(Component button, float seconds)
	{
		// The press stays down while the engine runs, so hold and repeat logic sees one continuous
		// press. The extra second after release lets any movement settle.
		button.SendMessage("OnPress", true);
		Engine.RunFor(seconds);
		button.SendMessage("OnPress", false);
		Engine.RunFor(1f);
	}

	// Counts the clicks an object gets.
	class Clicks : MonoBehaviour
	{
		/// <summary>
		/// Tests read this to see how many OnClick messages arrived, for example from a
		/// RepeatButton or from a SelectSceneButton's switchMenu.
		/// </summary>
		public int count;

		void OnClick()
		{
			count++;
		}
	}

	[Fact]
	public void MenuHistoryRules()
	{
		// Starting from an empty static history means the final Assert.Empty reflects only what
		// clearHistory did.
		NGUISwitchMenu.panelHistory.Clear();
		var root = Root(out var uiCamera);
		var menu = Under<UIPanel>(root, "Menu");
		var list = Under<UIPanel>(menu, "List");
		// The button sits on List, a child panel kept out of the panel tool. The asserts expect
		// the enclosing Menu panel to be hidden, not just List.
		list.showInPanelTool = false;
		var pages = Under<UIPanel>(root, "Pages");
		var popup = Under<UIPanel>(root, "Popup");
		var paint = Under<UIPanel>(root, "Paint");
		foreach (var p in new[] { pages, popup, paint })
		{
			p.gameObject.SetActive(false);
		}
		var open = Button<NGUISwitchMenu>(list, pages);
		// With a one-second delay, the check at 0.5 s still shows the menu with the UICamera off,
		// so input is blocked while waiting. By 1.1 s the pages show and the camera is on again.
		open.delay = 1f;
		var ask = Button<NGUISwitchMenu>(pages, popup);
		// leaveThisMenuActive opens the popup over pages without hiding them.
		ask.leaveThisMenuActive = true;
		var start = Button<NGUISwitchMenu>(popup, paint);
		// After this switch, pages and popup are hidden along with menu, and panelHistory is
		// empty.
		start.clearHistory = true;
		Engine.Step();

		open.SendMessage("OnClick");
		Engine.RunFor(0.5f);
		Assert.True(Shown(menu) && !Shown(pages) && !uiCamera.enabled);
		Engine.RunFor(0.6f);
		Assert.True(Shown(pages) && !Shown(menu) && uiCamera.enabled);
		Click(ask);
		Assert.True(Shown(pages) && Shown(popup));
		Click(start);
		Assert.True(Shown(paint) && !Shown(pages) && !Shown(popup) && !Shown(menu));
		Assert.Empty(NGUISwitchMenu.panelHistory);
	}

	// The music object at the scene's root.
	static AudioSource Music()
	{
		var music = Make<AudioSource>("Music");
		music.clip = Clip("theme", 60);
		return music;
	}

	static AudioSource Dialog()
	{
		// The leading slash matches only a root object. The ?. operator gives null when no
		// dialogue source exists yet.
		return GameObject.Find("/DialogueAudioSource")?.GetComponent<AudioSource>();
	}

	static bool Saying(AudioClip line)
	{
		// isDialogPlaying is checked first, so Dialog() is read only while a line is playing.
		return NGUITools.isDialogPlaying() && Dialog().clip == line;
	}

	// A sound effect source that starts itself when woken, if effects are on.
	static SetAudioSFXVolume Birds()
	{
		var source = Hidden<AudioSource>("Birds");
		var go = source.gameObject;
		// playOnAwake is off on the AudioSource, so whether the clip starts depends only on
		// SetAudioSFXVolume and the effects setting.
		source.playOnAwake = false;
		source.clip = Clip("tweet");
		var sfx = go.AddComponent<SetAudioSFXVolume>();
		sfx.playOnAwake = true;
		// Activation comes last, after both components are configured, so their wake-up sees the
		// final fields.
		go.SetActive(true);
		return sfx;
	}

	// An object (under a parent) that wakes when shown, after the scene's fields are set.
	static T Hidden<T>(string name = null, Transform parent = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		// Deactivating before AddComponent holds back the component's Awake and OnEnable until the
		// caller activates the object.
		go.SetActive(false);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static SettingsScreenAudioVolume Settings()
	{
		var screen = Hidden<SettingsScreenAudioVolume>();
		// Both toggles are wired before activation so the screen can read the saved settings into
		// them when it wakes.
		screen.musicCheckbox = Under<UIToggle>(screen, "MusicBox");
		screen.sfxCheckbox = Under<UIToggle>(screen, "SfxBox");
		screen.gameObject.SetActive(true);
		return screen;
	}

	[Fact]
	public void SoundSettings()
	{
		var music = Music();
		// With default settings, music and effects both play once InitialAudioSetup has run.
		music.gameObject.AddComponent<InitialAudioSetup>();
		var sfx = Birds();
		Engine.Step();
		Assert.True(music.isPlaying && sfx.GetComponent<AudioSource>().isPlaying);
		// 0.355 is the expected default music volume, to three decimals.
		Assert.Equal(0.355f, music.volume, 3);
		var screen = Settings();
		Engine.Step();
		Assert.True(screen.musicCheckbox.value && screen.sfxCheckbox.value);
		// Clicking each checkbox turns it off. Music volume drops to zero, and NGUITools.PlaySound
		// returns null while effects are off.
		screen.musicCheckbox.SendMessage("OnClick");
		screen.sfxCheckbox.SendMessage("OnClick");
		Engine.Step();
		Assert.Equal(0f, music.volume);
		Assert.Null(NGUITools.PlaySound(Clip("pop")));

		// Engine.Reset rebuilds the scene, yet the second pass starts with both settings off, so
		// the choices made above outlast the reset.
		Engine.Reset();
		music = Music();
		music.gameObject.AddComponent<InitialAudioSetup>();
		sfx = Birds();
		// With SetAudioVolume in the scene and the saved off state, the music and bird sources
		// stay silent.
		Make<SetAudioVolume>("Scene");
		Engine.Step();
		Assert.False(music.isPlaying || sfx.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0f, music.volume);
		var pop = Make<AudioSource>("Pop");
		// SetAudioSourceToMatchSettings sets the new source's volume to zero at once, with no step
		// in between.
		pop.gameObject.AddComponent<SetAudioSourceToMatchSettings>();
		Assert.Equal(0f, pop.volume);
		screen = Settings();
		Engine.Step();
		Assert.False(screen.musicCheckbox.value || screen.sfxCheckbox.value);
		// Turning only music back on restarts it at globalMusicVolumeModifier, while the effects
		// volume stays at zero.
		screen.musicCheckbox.SendMessage("OnClick");
		Engine.Step();
		Assert.True(music.isPlaying);
		Assert.Equal(SetAudioVolume.globalMusicVolumeModifier, music.volume);
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void VolumePopupCloses()
	{
		var popup = Make<UIPanel>("VolumePopup");
		// The OK button's click destroys the panel above it. Unity's == null is true for a
		// destroyed object.
		var ok = Under<VolumePopupOKButton>(popup, "OK");
		Click(ok);
		Assert.True(popup == null);
	}

	[Fact]
	public void VoiceAndSoundComponents()
	{
		AudioClip hello = Clip("hello"), hi = Clip("hi"), nag = Clip("nag", 0.5f), pop = Clip("pop", 0.2f);
		var talk = Make<PlayDialogOnClick>();
		talk.clips = new[] { hello };
		Click(talk);
		// PlayDialogOnClick plays its clip on the root DialogueAudioSource, which Saying reads.
		Assert.True(Saying(hello));
		var greet = Hidden<PlayDialogOnEnable>();
		greet.clips = new[] { hi };
		// The enabled greeting waits. Five frames later hello still plays, and only after a
		// further second does hi take over.
		greet.gameObject.SetActive(true);
		Engine.Step(5);
		Assert.True(Saying(hello));
		Engine.RunFor(1f);
		Assert.True(Saying(hi));
		// A click interrupts the greeting with hello again.
		Click(talk);
		Assert.True(Saying(hello));
		greet.gameObject.SetActive(false);
		// Re-enabling the greeting and then tapping anywhere brings hi back.
		greet.gameObject.SetActive(true);
		Tap(Vector2.zero);
		Assert.True(Saying(hi));
		// An empty clip array makes the click play nothing, so hi carries on.
		talk.clips = new AudioClip[0];
		Click(talk);
		Assert.True(Saying(hi));

		var idle = Make<InactivityNag>();
		idle.nagClips = new[] { nag };
		idle.nagDelay = 2f;
		// The nag delay is two seconds, and the tap at 1.5 s restarts the wait. At 3.0 s overall
		// (1.5 s after the tap) there is no nag. At 3.7 s (2.2 s after the tap) the nag plays.
		Engine.RunFor(1.5f);
		Tap(Vector2.zero);
		Engine.RunFor(1.5f);
		Assert.False(Saying(nag));
		Engine.RunFor(0.7f);
		Assert.True(Saying(nag));

		var chirp = Hidden<PlaySoundOnEnable>();
		chirp.sfxClips = new[] { pop };
		chirp.gameObject.SetActive(true);
		// PlaySoundOnEnable plays its effect through NGUI's root "NGUI Sound" object as soon as it
		// is enabled.
		Assert.True(GameObject.Find("/NGUI Sound").GetComponent<AudioSource>().isPlaying);
		var idleLine = Make<PlaySoundOnIdle>();
		idleLine.clips = new[] { hello };
		// After one step, the idle component's line is the one playing.
		Engine.Step();
		Assert.True(Saying(hello));

		var room = Make<UIPanel>("Room");
		room.gameObject.SetActive(false);
		// loopClip is set while the panel is inactive, and then the panel is enabled. Two seconds
		// later the ambient loop plays from an AudioSource on the room object.
		room.gameObject.AddComponent<RoomAmbientSound>().loopClip = Clip("wind");
		room.gameObject.SetActive(true);
		Engine.RunFor(2f);
		Assert.True(room.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TutorialMovies()
	{
		// Movie names resolve to files under persistentDataPath/Tutorials.
		var tutorial = Make<ShowMovieOnClick>();
		tutorial.movieName = "symmetry.mp4";
		var promo = Hidden<PlayMovieOnEnable>();
		promo.videoPath = "promo.mp4";
		promo.onetimePlayerPref = "PromoSeen";
		promo.gameObject.SetActive(true);
		Click(tutorial);
		// The promo already played on its first enable, and onetimePlayerPref stops it playing
		// again on this re-enable. The list therefore holds just two paths, promo first.
		promo.gameObject.SetActive(false);
		promo.gameObject.SetActive(true);
		var dir = Application.persistentDataPath + "/Tutorials/";
		Assert.Equal(new[] { dir + "promo.mp4", dir + "symmetry.mp4" }, Handheld.PlayedMovies);

		// With this bundle identifier, each tutorial click plays a file with a suffix added before
		// the extension. Both new entries, at indexes 2 and 3, carry it.
		Engine.BundleIdentifier = "com.cyteradigitalbooks.cyteracolorandplayda";
		Click(tutorial);
		Click(tutorial);
		Assert.Equal(dir + "symmetry_DAN.mp4", Handheld.PlayedMovies.Last());
		Assert.Equal(dir + "symmetry_DAN.mp4", Handheld.PlayedMovies[3]);
	}

	[Fact]
	public void LoadAnotherScene()
	{
		// A leftover panel in the history lets the test check that loading a scene clears it.
		NGUISwitchMenu.panelHistory.Add(Make<UIPanel>());
		var paint = Make<LoadSceneOnClick>();
		paint.sceneName = "FingerPaint";
		// Only one loader sets cleanupassets, and both requests still reach LoadedLevels in click
		// order.
		paint.cleanupassets = true;
		var ar = Make<LoadSceneOnClick>();
		ar.sceneName = "AR";
		Click(paint);
		Click(ar);
		Assert.Equal(new[] { "FingerPaint", "AR" }, Engine.LoadedLevels);
		Assert.Empty(NGUISwitchMenu.panelHistory);
	}

	[Fact]
	public void ChooseTheLanguage()
	{
		var popup = Make<UIPopupList>();
		popup.items.Add("Deutsch");
		// LanguageSelection replaces the popup's items, dropping Deutsch and leaving only English.
		popup.gameObject.AddComponent<LanguageSelection>();
		var art = Hidden<LocalizationTextureSwitcher>();
		var sign = art.gameObject.AddComponent<UITexture>();
		sign.mainTexture = new Texture2D(2, 2);
		var english = sign.mainTexture;
		art.languageTextures = new[] { new LanguageTexture { language = "French", texture = new Texture2D(2, 2) } };
		art.gameObject.SetActive(true);
		Engine.Step();
		Assert.Equal(new[] { "English" }, popup.items);
		// French is not in the list, so choosing it leaves Localization.language at English. The
		// sign also keeps its English texture, even though a French one is configured.
		popup.value = "French";
		Assert.Equal("English", Localization.language);
		Assert.Equal(english, sign.mainTexture);
		// Known keys return their text, and an unknown key comes back unchanged.
		Assert.Equal("Loading", Localization.Get("ID_LOADING"));
		Assert.Equal("seven", Localization.Get("ID_CNP_SEVEN"));
		Assert.Equal("ID_NOWHERE", Localization.Get("ID_NOWHERE"));
	}

	[Fact]
	public void ButtonsAndToggles()
	{
		var panel = Make<UIPanel>("Panel");
		GameObject on = Under<UISprite>(panel, "On").gameObject, off = Under<UISprite>(panel, "Off").gameObject;
		off.SetActive(false);
		var flip = Make<ToggleOnClick>();
		// ToggleOnClick flips each listed object, so on becomes hidden and off becomes shown.
		flip.toToggle = new[] { on, off };
		Click(flip);
		Assert.True(!on.activeSelf && off.activeSelf);
		var show = Make<UIButtonActivate>();
		show.target = on;
		// After two clicks on show, on ends up active. A click with a null target must not throw,
		// which the final exceptions check covers.
		Click(show);
		Click(show);
		show.target = null;
		Click(show);
		var hide = Make<UIButtonActivateNew>();
		hide.target = off;
		// UIButtonActivateNew with state false hides its target.
		hide.state = false;
		Click(hide);
		Assert.True(on.activeSelf && !off.activeSelf);

		var look = Make<TextureButtonSwitch>();
		look.textureToSwitch = Make<UITexture>();
		look.normalSprite = new Texture2D(2, 2);
		look.pressedSprite = new Texture2D(2, 2);
		// TextureButtonSwitch shows the pressed texture on press and the normal one when hover
		// ends.
		look.SendMessage("OnPress", true);
		Assert.Equal(look.pressedSprite, look.textureToSwitch.mainTexture);
		look.SendMessage("OnHover", false);
		Assert.Equal(look.normalSprite, look.textureToSwitch.mainTexture);

		// AddChildMenu puts a copy of its prefab under the GameplayPanel. Two clicks leave one
		// child, and disabling the component removes it.
		var gameplay = Under<GameplayPanel>(Root(out _), "Gameplay");
		var more = Make<AddChildMenu>();
		more.childPrefab = Engine.MakeAsset(new GameObject("ToolsMenu"));
		Click(more);
		Click(more);
		Assert.Equal(1, gameplay.transform.childCount);
		more.enabled = false;
		Engine.Step();
		Assert.Equal(0, gameplay.transform.childCount);
		// The close button sits two levels below the panel, yet its click destroys the whole
		// panel.
		var close = Under<DestroyOnClick>(Under<UISprite>(panel, "Frame"), "X");
		Click(close);
		Assert.True(panel == null);

		var plus = Make<RepeatButton>();
		var clicks = plus.gameObject.AddComponent<Clicks>();
		// The test expects a 0.2 s hold to send no clicks and a 0.8 s hold to send three.
		Hold(plus, 0.2f);
		Assert.Equal(0, clicks.count);
		Hold(plus, 0.8f);
		Assert.Equal(3, clicks.count);

		var box = Make<UIToggle>();
		var ding = box.gameObject.AddComponent<UIToggleSound>();
		// Only a checked clip is set. Checking plays it through NGUI Sound, and unchecking a
		// second later leaves that source silent.
		ding.audioClipChecked = Clip("ding");
		Engine.Step();
		Click(box);
		Assert.True(GameObject.Find("/NGUI Sound").GetComponent<AudioSource>().isPlaying);
		Engine.RunFor(1f);
		Click(box);
		Assert.False(GameObject.Find("/NGUI Sound").GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	// A scroll view 200 wide over a row of five 100-wide items.
	static UIScrollView Strip()
	{
		// The panel is hidden so the clip range, scroll view and grid exist before it wakes. The
		// content is 5 × 100 = 500 wide against a 200-wide view, leaving 300 to scroll.
		var view = Hidden<UIPanel>("Strip");
		view.clipRange = new Vector4(0f, 0f, 200f, 100f);
		var scroll = view.gameObject.AddComponent<UIScrollView>();
		var grid = Under<UIGrid>(view, "Grid");
		grid.cellWidth = 100f;
		for (int i = 0; i < 5; i++)
		{
			Under<UIWidget>(grid, "Item" + i);
		}
		return scroll;
	}

	[Fact]
	public void ScrollingAids()
	{
		var strip = Strip();
		// The bar becomes the strip's horizontal scroll bar, and MoveDragPanelRelative is given
		// both the panel and this bar.
		var bar = Under<UIScrollBar>(strip, "Bar");
		strip.horizontalScrollBar = bar;
		var next = Under<MoveDragPanelRelative>(strip, "Next");
		// The test expects next.sprite enabled after start, while content is left to scroll.
		Under<UISprite>(next, "Arrow");
		next.draggablePanel = strip;
		next.scrollBar = bar;
		var left = Under<ScrollViewButton>(strip, "Left");
		left.scroll = strip;
		left.scrollDir = new Vector3(100f, 0f, 0f);
		strip.gameObject.SetActive(true);
		Engine.Step();
		Assert.True(next.sprite.enabled);
		// A short hold moves nothing. A 0.8 s hold moves the bar to 0.3 and the panel to x = -140.
		Hold(next, 0.2f);
		Assert.Equal(0f, bar.value);
		Hold(next, 0.8f);
		Assert.Equal(0.3f, bar.value, 3);
		Assert.Equal(-140f, strip.transform.localPosition.x, 1);
		// Holding left for three seconds scrolls along its +100 scrollDir until the bar is back at
		// 0, leaving the panel at x = -50.
		Hold(left, 3f);
		Assert.Equal(0f, bar.value);
		Assert.Equal(-50f, strip.transform.localPosition.x, 1);

		var item = Make<ResizeScrollItem>();
		item.yOffset = 10f;
		// At x = 500.05, an item with yOffset 10 scales to 0.95 and sits at y = -0.5. Moved to the
		// origin, it scales to 0.9 and sits at y = -2.
		item.transform.position = new Vector3(500.05f, 3f, 0f);
		var lateBar = Make<LateResizeScrollBar>();
		Engine.Step();
		Assert.Equal(0.95f, item.transform.localScale.x, 3);
		Assert.Equal(-0.5f, item.transform.localPosition.y, 3);
		item.transform.position = new Vector3(0f, 0f, 0f);
		Engine.Step();
		Assert.Equal(0.9f, item.transform.localScale.y, 3);
		Assert.Equal(-2f, item.transform.localPosition.y, 3);
		// After one step, LateResizeScrollBar has set its scale to (40, 40, 1).
		Assert.Equal(new Vector3(40f, 40f, 1f), lateBar.transform.localScale);
	}

	// An orthographic camera 10 units high, looking at the origin.
	static Camera Flat()
	{
		var cam = Make<Camera>();
		cam.orthographic = true;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		return cam;
	}

	[Fact]
	public void LayoutAndCameraFixes()
	{
		var cam = Flat();
		var bottom = Hidden<AlignToEdgeOfScreen>("Bottom");
		bottom.alignment = AlignToEdgeOfScreen.Alignment.Bottom;
		var right = Hidden<AlignToEdgeOfScreen>("Right");
		foreach (var edge in new[] { bottom, right })
		{
			edge.alignCamera = cam;
			edge.gameObject.SetActive(true);
		}
		// Bottom aligns to y = -5, half the ten-unit view height below the origin. Right uses the
		// default alignment and lands at x = 20/3, that is 5 × 4/3, the half-width at a 4:3
		// aspect.
		Assert.True(bottom.transform.position == new Vector3(0f, -5f, 0f));
		Assert.True(right.transform.position == new Vector3(20f / 3f, 0f, 0f));
		// After Right is moved by hand, re-enabling leaves it at zero, so the alignment is not
		// redone on later enables.
		right.transform.position = Vector3.zero;
		right.gameObject.SetActive(false);
		right.gameObject.SetActive(true);
		Assert.Equal(Vector3.zero, right.transform.position);

		var sprite = Make<UISprite>();
		var fade = sprite.gameObject.AddComponent<TweenAlpha>();
		fade.from = 1f;
		fade.to = 0f;
		var label = Make<UILabel>();
		// ConnectTextColorToUISprite keeps the label's alpha equal to the sprite's during the
		// fade. Half a second in, both sit between 0.4 and 0.6.
		label.gameObject.AddComponent<ConnectTextColorToUISprite>().targetSprite = sprite;
		Engine.RunFor(0.5f);
		Assert.Equal(sprite.alpha, label.alpha);
		Assert.InRange(label.alpha, 0.4f, 0.6f);

		var slide = Hidden<TweenPosition>();
		slide.to = new Vector3(100f, 0f, 0f);
		// On enable, the test expects the tween back at its start, the label shown and the sprite
		// hidden. Flipping those two first, and running the tween to its end, proves the reset
		// does the work.
		var reset = slide.gameObject.AddComponent<ResetTweenOnEnable>();
		reset.toEnable = new[] { label.gameObject };
		reset.toDisable = new[] { sprite.gameObject };
		slide.gameObject.SetActive(true);
		label.gameObject.SetActive(false);
		sprite.gameObject.SetActive(true);
		Engine.RunFor(1.1f);
		slide.gameObject.SetActive(false);
		slide.gameObject.SetActive(true);
		Assert.Equal(Vector3.zero, slide.transform.localPosition);
		Assert.True(label.gameObject.activeSelf && !sprite.gameObject.activeSelf);
		// After PlayReverse and sampling halfway (x = 50 on the way from 0 to 100), the re-enable
		// leaves x at 50 rather than resetting it to zero.
		slide.PlayReverse();
		slide.Sample(0.5f, false);
		slide.gameObject.SetActive(false);
		slide.gameObject.SetActive(true);
		Assert.Equal(new Vector3(50f, 0f, 0f), slide.transform.localPosition);

		var snow = new Texture2D(2, 2);
		// The texture loads from its resource path when enabled and clears when disabled. A path
		// with no resource leaves it null.
		Resources.Add("Backgrounds/Snow", snow);
		var backdrop = Hidden<UITexture>();
		var loader = backdrop.gameObject.AddComponent<ResourceLoadTexture>();
		loader.path = "Backgrounds/Snow";
		backdrop.gameObject.SetActive(true);
		Assert.Equal(snow, backdrop.mainTexture);
		backdrop.gameObject.SetActive(false);
		Assert.Null(backdrop.mainTexture);
		loader.path = "Backgrounds/Sand";
		backdrop.gameObject.SetActive(true);
		Assert.Null(backdrop.mainTexture);

		var inset = Make<Camera>();
		var view = inset.gameObject.AddComponent<UIViewport>();
		// The source camera's view spans x ±20/3 and y ±5. Corners at (-10/3, 2.5) and (10/3,
		// -2.5) fall a quarter and three quarters of the way along each axis, giving rect (0.25,
		// 0.25, 0.5, 0.5). The expected orthographic size of 0.5 equals the rect's height.
		view.sourceCamera = cam;
		view.topLeft = Make<Transform>("TopLeft");
		view.topLeft.position = new Vector3(-10f / 3f, 2.5f, 0f);
		view.bottomRight = Make<Transform>("BottomRight");
		view.bottomRight.position = new Vector3(10f / 3f, -2.5f, 0f);
		Engine.Step();
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f).ToString(), inset.rect.ToString());
		Assert.Equal(0.5f, inset.orthographicSize, 3);
		// Moving the top-left corner to (-20/3, 5), the view's own top-left, widens the rect to
		// (0, 0.25, 0.75, 0.75) and the size to 0.75.
		view.topLeft.position = new Vector3(-20f / 3f, 5f, 0f);
		Engine.Step();
		Assert.Equal(new Rect(0f, 0.25f, 0.75f, 0.75f).ToString(), inset.rect.ToString());
		Assert.Equal(0.75f, inset.orthographicSize, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CameraForTheScreen()
	{
		var cam = Flat();
		// With only this camera, the clear mode is SolidColor. Once a second camera exists, it
		// becomes Depth.
		cam.gameObject.AddComponent<SelectCameraClearMode>();
		Engine.Step();
		Assert.Equal(CameraClearFlags.SolidColor, cam.clearFlags);
		Make<Camera>();
		Engine.Step();
		Assert.Equal(CameraClearFlags.Depth, cam.clearFlags);

		try
		{
			// Each case sets the width, builds fresh nodes, and checks the field of view and the
			// parent root. A width of 2048 picks the first root and 40. Widths of 2560 and 4000
			// both pick the 16:9 root and 60.
			foreach (var (width, fov) in new[] { (2048, 40f), (2560, 60f), (4000, 60f) })
			{
				Engine.ScreenWidth = width;
				var node = Hidden<SelectCameraNodeFromAspect>();
				node.mayaCamera = Make<Transform>("MayaCamera").gameObject;
				Under<Camera>(node.mayaCamera.transform, "Lens");
				node.mayaCameraRoots = new[] { Make<Transform>("4:3").gameObject, Make<Transform>("3:2").gameObject, Make<Transform>("16:9").gameObject };
				node.fovs = new[] { 40f, 50f, 60f };
				node.gameObject.SetActive(true);
				Engine.Step();
				Assert.Equal(fov, node.mayaCamera.GetComponentInChildren<Camera>().fieldOfView);
				Assert.Equal(node.mayaCameraRoots[fov == 40f ? 0 : 2].transform, node.mayaCamera.transform.parent);
				// The node removes its own component once it has placed the camera.
				Assert.Null(node.GetComponent<SelectCameraNodeFromAspect>());
			}
		}
		finally
		{
			// The width is restored even when an assert fails, since other tests, such as the edge
			// alignment at a 4:3 aspect, depend on it.
			Engine.ScreenWidth = 2048;
		}
	}

	// The main scene's managers: seasons, pictures and scenes, with the home music of each season.
	static SceneManager MainScene(params SceneManager.SceneDescription[] rooms)
	{
		// No seasonal update is active at first, so the home music uses index 0.
		Make<MMCHUpdateManager>().currentActiveUpdate = MMCHUpdateManager.UpdateName.None;
		var pictures = Make<ColouringManager>();
		pictures.uiCamera = Make<UICamera>();
		pictures.blitFromPictureToTextureMaterial = new Material((Shader)null);
		var scenes = Make<SceneManager>();
		scenes.musicSource = Music();
		// There is one default track per season index. The home screen plays index 0 with no
		// update and index 1 under Halloween.
		scenes.defaultMusic = new[] { Clip("home", 60), Clip("spooky", 60), Clip("jingle", 60) };
		scenes.sceneDescriptions = rooms;
		return scenes;
	}

	[Fact]
	public void HomeScreenMusic()
	{
		var scenes = MainScene();
		var home = Make<UIPanel>("Home");
		// Three steps let HomeScreen start the season's default music.
		home.gameObject.AddComponent<HomeScreen>();
		Engine.Step(3);
		Assert.True(scenes.musicSource.isPlaying && scenes.musicSource.clip == scenes.defaultMusic[0]);
		var leftover = Make<UIPanel>("!!MickeyStreamedPanels");
		// Registering the leftover panels with ColouringManager lets the home screen's next enable
		// destroy them, which a later assert checks.
		ColouringManager.Instance.instantiatedPropertyPanels = leftover.transform;
		home.gameObject.SetActive(false);
		MMCHUpdateManager.instance.SetActiveUpdate(MMCHUpdateManager.UpdateName.Halloween);
		home.gameObject.SetActive(true);
		Engine.Step(30);
		Assert.True(leftover == null);
		Assert.True(scenes.musicSource.clip == scenes.defaultMusic[1]);
		home.gameObject.SetActive(false);
		home.gameObject.SetActive(true);
		// Re-enabling in the same season keeps the track running at about one second in, instead
		// of restarting it from zero.
		Assert.Equal(1f, scenes.musicSource.time, 1);
		// Each of the three enables of the home screen logs one analytics event with location
		// home_screen.
		Assert.Equal(3, Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.Events.Count(e => (string)e.Value["location"] == "home_screen"));
		Assert.Empty(Engine.Exceptions);
	}

	// The store, selling every item unpaid until a test approves it.
	static UnityIAPManager Store()
	{
		// The store object is hidden until both components exist. Every IAP enum name is stocked
		// with the same id on each platform, so the fake store can approve items by that name.
		var store = Hidden<StoreIAPManager>("Store");
		store.gameObject.AddComponent<StoreInventory>().inventory = System.Enum.GetNames(typeof(StoreIAPManager.IAP))
			.Select(n => new StoreInventory.IAPInventoryItem { name = n, iosName = n, googleplayName = n }).ToArray();
		// UnityIAPManager is added last and returned for BuyProduct calls.
		var billing = store.gameObject.AddComponent<UnityIAPManager>();
		store.gameObject.SetActive(true);
		return billing;
	}

	// A room tile of the playset carousel.
	static RoomSelectionPage Page(UIGrid grid, SelectSceneButton play, SceneManager.SceneId scene, params StoreIAPManager.IAP[] iaps)
	{
		// Each page is named after its scene and points at the shared play button. Seasonal IAP
		// lists start empty unless a test sets them.
		var page = Under<RoomSelectionPage>(grid, scene.ToString());
		page.gameObject.AddComponent<UITexture>();
		page.scene = scene;
		page.playButton = play.gameObject;
		page.validIAPs = iaps;
		page.halloweenIAPs = page.winterIAPs = new StoreIAPManager.IAP[0];
		page.dialogClip = Clip(scene + " line");
		// UpdateLabelOnCenter writes the page's text into the play button's label when the page is
		// centred.
		var name = page.gameObject.AddComponent<UpdateLabelOnCenter>();
		name.text = scene.ToString();
		name.label = play.GetComponentInChildren<UILabel>(true);
		return page;
	}

	[Fact]
	public void PlaysetCarousel()
	{
		MainScene();
		var billing = Store();
		var strip = Strip();
		var grid = strip.GetComponentInChildren<UIGrid>(true);
		// ToArray copies the children first so that destroying them does not disturb the
		// enumeration. The five generic items from Strip make way for room pages.
		foreach (Transform item in grid.transform.Cast<Transform>().ToArray())
		{
			Object.DestroyImmediate(item.gameObject);
		}
		// Cells 200 wide match the view width, so one page is centred at a time.
		grid.cellWidth = 200f;
		grid.gameObject.AddComponent<UICenterOnChild>();
		var play = Under<SelectSceneButton>(strip, "Play");
		play.gameObject.AddComponent<UISprite>();
		Under<UITexture>(Under<UISprite>(play, "Lock"), "Icon");
		Under<UILabel>(play, "Name");
		play.buyButton = Under<LockedIAPButton>(strip, "Buy").gameObject;
		// switchMenu is a Clicks counter, so the test can count when the play button forwards a
		// click.
		play.switchMenu = Make<Clicks>("Enter").gameObject;
		play.seasonsOverlay = Make<UIPanel>("Seasons").gameObject;
		play.seasonsOverlay.SetActive(false);
		play.halloweenButton = Under<SelectSeasonButton>(play.seasonsOverlay.transform, "Halloween").gameObject;
		play.winterButton = Under<SelectSeasonButton>(play.seasonsOverlay.transform, "Winter").gameObject;
		play.halloweenButton.AddComponent<UISprite>();
		play.winterButton.AddComponent<UISprite>();
		var living = Page(grid, play, SceneManager.SceneId.MMCHLivingRoom);
		var kitchen = Page(grid, play, SceneManager.SceneId.MMCHKitchen, StoreIAPManager.IAP.MickeyKitchen, StoreIAPManager.IAP.BuyAllPlaysets);
		var garden = Page(grid, play, SceneManager.SceneId.MMCHGarden, StoreIAPManager.IAP.MickeyGarden);
		// The garden's Halloween season is unlocked by the kitchen IAP, which the test buys below.
		garden.halloweenIAPs = new[] { StoreIAPManager.IAP.MickeyKitchen };
		grid.Reposition();
		var jump = Under<JumpToChild>(strip, "ToKitchen");
		jump.gridControl = grid.GetComponent<UICenterOnChild>();
		jump.child = kitchen.transform;
		strip.gameObject.SetActive(true);
		Engine.Step(2);

		// The first page, the living room, is centred at start. Its line plays, and with no valid
		// IAPs its buy button shows while the play sprite is off.
		Assert.Equal(SceneManager.SceneId.MMCHLivingRoom, play.sceneId);
		Assert.True(Saying(living.dialogClip));
		Assert.True(play.buyButton.activeSelf && !play.GetComponent<UISprite>().enabled);
		// JumpToChild centres the kitchen. The play button takes its scene and name, the buy
		// button takes its first IAP, and the unbought page is tinted gray.
		Click(jump);
		Assert.Equal(SceneManager.SceneId.MMCHKitchen, play.sceneId);
		Assert.Equal("MMCHKitchen", play.GetComponentInChildren<UILabel>().text);
		Assert.Equal(StoreIAPManager.IAP.MickeyKitchen, play.buyButton.GetComponent<LockedIAPButton>().iap);
		Assert.Equal(Color.gray, kitchen.GetComponent<UITexture>().color);

		// The strip is hidden during the purchases and re-enabled afterwards, so the pages show
		// their new lock state.
		strip.gameObject.SetActive(false);
		foreach (var room in new[] { "MickeyKitchen", "MickeyGarden" })
		{
			// Each product is approved in the fake store before buying, so the purchase completes.
			UnityEngine.Purchasing.FakeStore.Approve(room);
			billing.BuyProduct(room);
			Engine.Step(2);
		}
		strip.gameObject.SetActive(true);
		Engine.Step();
		// Bought pages turn white, while the living room, with no IAPs listed, stays gray.
		Assert.Equal(Color.white, kitchen.GetComponent<UITexture>().color);
		Assert.Equal(Color.gray, living.GetComponent<UITexture>().color);
		Assert.True(!play.buyButton.activeSelf && play.GetComponent<UISprite>().enabled);
		// Play on an unlocked room forwards one click to switchMenu and selects the scene.
		Click(play);
		Assert.Equal(1, play.switchMenu.GetComponent<Clicks>().count);
		Assert.Equal(SceneManager.SceneId.MMCHKitchen, SceneManager.Instance.currentlySelectedScene);

		grid.GetComponent<UICenterOnChild>().CenterOn(garden.transform);
		// On the garden, play opens the seasons overlay. Halloween is unlocked by the kitchen
		// purchase, and winter, with no IAPs, is tinted gray.
		Click(play);
		Assert.True(play.seasonsOverlay.activeSelf);
		Assert.False(play.halloweenButton.GetComponent<SelectSeasonButton>().isLocked);
		Assert.Equal(Color.gray, play.winterButton.GetComponent<UISprite>().color);
		// Forcing the AR scene selects it but forwards no click, so the count stays at 1.
		play.sceneId = SceneManager.SceneId.AR;
		Click(play);
		Assert.Equal(SceneManager.SceneId.AR, SceneManager.Instance.currentlySelectedScene);
		Assert.Equal(1, play.switchMenu.GetComponent<Clicks>().count);
		Assert.Empty(Engine.Exceptions);
	}

	// A room of the Mickey playset: its level in the playset's bundle, music for each season.
	static SceneManager.SceneDescription Room(SceneManager.SceneId id)
	{
		var spawner = Make<SimpleSpawner>(id + "Spawner");
		// The spawner loads a prefab named after the id plus "Level" from the Android asset
		// bundle. Its RoomCamera lets tests check that the camera is enabled after spawning.
		spawner.spawnType = SimpleSpawner.SpawnType.AssetBundlePrefab;
		spawner.levelRootName = id + "Level";
		spawner.easyTouchPrefab = Engine.MakeAsset(new GameObject("EasyTouch"));
		var level = new GameObject(spawner.levelRootName);
		Under<Camera>(level.transform, "RoomCamera");
		AssetBundle.AddAsset("mickeyassetbundle_android", level.name, level);
		// sceneMusic is indexed by season: normal, Halloween, and null for winter, which leaves
		// the music stopped.
		return new SceneManager.SceneDescription { sceneId = id, spawner = spawner, sceneMusic = new[] { Clip(id + "", 60), Clip(id + "Spooky", 60), null } };
	}

	// The main scene with the Mickey playset's rooms, whose bundle the first run downloaded: the
	// picture info and the streamed gameplay panels. The rooms menu sits under the UI's anchor.
	static UIPanel Rooms(out SceneManager scenes)
	{
		var cache = Path.Combine(Engine.DataPath, "UnityCache");
		Directory.CreateDirectory(cache);
		ZipFile.Open(Path.Combine(cache, "mickeyassetbundle_android@" + BootStrap.assetsVersion), ZipArchiveMode.Create).Dispose();
		var assets = new GameObject("!MickeyAssets");
		// The info data names the picture, gives it three update flags, and uses the assets object
		// itself as its reveal prefab.
		Under<ColouringInfoData>(assets.transform, "Mickey").data = new ColouringManager.ColouringInfo { pictureId = ColouringManager.PictureId.Mickey, updateBools = new bool[3], revealObjectPrefab = assets };
		var panels = Engine.MakeAsset(new GameObject("!!MickeyStreamedPanels"));
		panels.AddComponent<StreamedPropertyPanelSet>();
		// The gameplay and painting panels are created inactive inside the streamed set, so their
		// copies start hidden until a switch shows them.
		var gameplay = Hidden<GameplayPanel>("GameplayPanel", panels.transform);
		gameplay.gameObject.AddComponent<UIPanel>();
		// The Tools child spawns the !RoomTools prefab, which is also in the bundle.
		Under<SpawnUIPrefab>(gameplay, "Tools").prefabName = "!RoomTools";
		Hidden<FingerPainting>("!PaintingPanel", panels.transform).gameObject.AddComponent<UIPanel>();
		foreach (var prefab in new[] { assets, panels, new GameObject("!RoomTools") })
		{
			AssetBundle.AddAsset("mickeyassetbundle_android", prefab.name, prefab);
		}
		scenes = MainScene(Room(SceneManager.SceneId.MMCHLivingRoom), Room(SceneManager.SceneId.MMCHKitchen));
		// Root hands its UICamera straight to ColouringManager.Instance.uiCamera, so the manager
		// and the menus share one event camera. The rooms menu goes under an Anchor beneath that
		// camera.
		var anchor = Under<Transform>(Root(out ColouringManager.Instance.uiCamera).GetComponentInChildren<UICamera>(), "Anchor");
		return Under<UIPanel>(anchor, "Rooms");
	}

	static void Load(ColouringManager.ColouringManagerState state)
	{
		var pictures = ColouringManager.Instance;
		// One step first lets the managers built by Rooms start before the coroutine runs. Five
		// more steps let it finish.
		Engine.Step();
		pictures.StartCoroutine(pictures.InitColouringManager(state));
		Engine.Step(5);
	}

	[Fact]
	public void ShowTheChosenRoom()
	{
		var rooms = Rooms(out var scenes);
		Load(ColouringManager.ColouringManagerState.Mickey);
		// This is a copy of the streamed panels from the bundle. Its GameplayPanel's set is moved
		// beside the rooms menu so the switch buttons can move between them.
		var gameplay = Object.Instantiate(ColouringManager.GetAsset("!!MickeyStreamedPanels") as GameObject).GetComponentInChildren<GameplayPanel>(true);
		gameplay.transform.parent.parent = rooms.transform.parent;
		var enter = Button<NGUISwitchMenu>(rooms, gameplay.GetComponent<UIPanel>());
		var back = Button<NGUISwitchMenu>(gameplay.GetComponent<UIPanel>(), null);
		back.goBack = true;
		var music = scenes.musicSource;
		var living = scenes.sceneDescriptions[0].spawner;
		var kitchen = scenes.sceneDescriptions[1].spawner;

		// Entering spawns the selected room, the living room by default, with its camera on and
		// the normal track playing. The UI camera's background takes the gameplay panel's clear
		// colour.
		Click(enter);
		var level = living.GetSpawnedObject();
		Assert.True(level.activeInHierarchy && level.GetComponentInChildren<Camera>().enabled);
		Assert.Equal(scenes.sceneDescriptions[0].sceneMusic[0], music.clip);
		Assert.True(music.isPlaying);
		Assert.Equal(gameplay.clearColourToMakeBlankScreenBetter, gameplay.uiCamera.backgroundColor);
		// Going back destroys the level and restores the previous background colour.
		Click(back);
		Assert.True(level == null && !Shown(gameplay));
		Assert.NotEqual(gameplay.clearColourToMakeBlankScreenBetter, gameplay.uiCamera.backgroundColor);

		// Selecting the kitchen under Halloween spawns only the kitchen and plays its Halloween
		// track.
		scenes.currentlySelectedScene = SceneManager.SceneId.MMCHKitchen;
		MMCHUpdateManager.instance.SetActiveUpdate(MMCHUpdateManager.UpdateName.Halloween);
		Click(enter);
		Assert.NotNull(kitchen.GetSpawnedObject());
		Assert.Null(living.GetSpawnedObject());
		Assert.Equal(scenes.sceneDescriptions[1].sceneMusic[1], music.clip);
		Click(back);
		// Winter's null track leaves the music stopped.
		MMCHUpdateManager.instance.SetActiveUpdate(MMCHUpdateManager.UpdateName.Winter);
		Click(enter);
		Assert.NotNull(kitchen.GetSpawnedObject());
		Assert.False(music.isPlaying);
		Assert.True(ColouringManager.Instance.uiCamera.GetComponent<UICamera>().useTouch);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EnterARoom()
	{
		NGUISwitchMenu.panelHistory.Clear();
		var rooms = Rooms(out var scenes);
		Make<PermissionsRequester>("PermissionsRequester");
		var ar = Under<UIPanel>(rooms.transform.parent, "GameplayPanelAR");
		ar.gameObject.SetActive(false);
		var toAR = Button<NGUISwitchMenuOverride>(rooms, ar);
		toAR.requiresCameraPermission = true;
		// toAR asks for camera permission and skips the painted-picture check. toLiving has no
		// next panel and loads the selected room.
		toAR.supportsPictureToCheckIfPainted = false;
		var toLiving = Button<NGUISwitchMenuOverride>(rooms, null);
		var picture = ColouringManager.GetPictureFileName(ColouringManager.PictureId.Mickey);
		Directory.CreateDirectory(Path.GetDirectoryName(picture));
		// A PNG is written to the picture's save path before entering.
		File.WriteAllBytes(picture, new Texture2D(4, 4).EncodeToPNG());
		Engine.Step();

		// The click shows the Android preloader titled Loading. Ten steps later the streamed
		// panels sit next to the rooms menu, the room is spawned, the preloader is gone, and the
		// manager is in its playset state.
		toLiving.SendMessage("OnClick");
		Assert.True(AndroidNativeUtility.PreloaderShown);
		Assert.Equal("Loading", AndroidNativeUtility.PreloaderTitle);
		Engine.Step(10);
		var panels = ColouringManager.Instance.instantiatedPropertyPanels;
		var gameplay = panels.GetComponentInChildren<UIPanel>();
		Assert.Equal("GameplayPanel", gameplay.name);
		Assert.Equal(rooms.transform.parent, panels.parent);
		Assert.True(!Shown(rooms) && scenes.sceneDescriptions[0].spawner.GetSpawnedObject() != null);
		Assert.False(AndroidNativeUtility.PreloaderShown);
		Assert.Equal(ColouringManager.ColouringManagerState.Mickey, ColouringManager.Instance.currentState);
		var tools = gameplay.transform.Find("Tools");
		// The Tools spawner added a copy of !RoomTools, and going back removes it.
		Assert.Equal("!RoomTools(Clone)", tools.GetChild(0).name);
		var back = Button<NGUISwitchMenu>(gameplay, null);
		back.goBack = true;
		Click(back);
		Assert.Equal(0, tools.childCount);
		scenes.currentlySelectedScene = SceneManager.SceneId.AR;
		// Each pass clicks toAR, confirms the Android pop-up and answers the camera request. The
		// first pass denies it, so AR stays hidden, and the second grants it.
		foreach (var allow in new[] { false, true })
		{
			Click(toAR);
			Assert.False(Shown(ar));
			AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
			AndroidPermissions.Answer("Camera", allow);
			Engine.Step(10);
		}
		// Opening AR destroys the streamed panels and logs the disabling message once. It also
		// moves the manager to its AR state and leaves the UI camera enabled with touch on.
		Assert.True(Shown(ar) && !Shown(rooms));
		Assert.True(panels == null);
		Assert.Single(Engine.Log, "Disabling streamed property panels");
		Assert.Equal(ColouringManager.ColouringManagerState.AR, ColouringManager.Instance.currentState);
		Assert.True(ColouringManager.Instance.uiCamera.useTouch && ColouringManager.Instance.uiCamera.enabled);
		Assert.Empty(Engine.Exceptions);
	}
}
