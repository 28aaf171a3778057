/*
 * Exercises the colouring feature against a simulated engine. Each test builds the scene objects
 * it needs with small factory helpers, drives them by stepping frames and sending OnClick
 * messages, and then checks textures, saved files, the log and which panels are active. The
 * constructor points the bundle loader at a new temporary server folder and resets static state
 * that the components share; Dispose deletes that folder after the base teardown. Catalogue must
 * serve the bundle before Manager starts, because the manager reads its pictures from it. The
 * panels built by Pages, Gallery and Menu start hidden, and tests open them by switching them
 * active and stepping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAP = StoreIAPManager.IAP;
using Id = ColouringManager.PictureId;
using Season = MMCHUpdateManager.UpdateName;
using SceneId = SceneManager.SceneId;

// Colouring books, pictures, gallery, printing and the content download.
public class ColouringTests : World, IDisposable
{
	// The content server that rootServerUrl points at: a folder of this machine outside the app's data.
	readonly string server = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + "-server");
	/// <summary>
	/// Each colour is pure in a single channel, so a check can read the red or blue value of one
	/// pixel to tell which paper ended up in a texture or a file.
	/// </summary>
	static readonly Color32 Red = new Color32(255, 0, 0, 255), Blue = new Color32(0, 0, 255, 255), White = new Color32(255, 255, 255, 255);

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. It resets static
	/// fields that would otherwise keep their values from the previous test and starts every test
	/// online.
	/// </summary>
	public ColouringTests()
	{
		Directory.CreateDirectory(server);
		// The trailing slash lets a bundle name be appended directly, so a bundle written by
		// ServeBundle under the server folder is fetched from this URL.
		AssetBundleAmpsLoader.rootServerUrl = "file://" + server + "/";
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		BuildOptionHolder.runtimeBuildOption = null;
		NGUISwitchMenu.panelHistory.Clear();
		// Cleared so that Manager's wait finishes only when this test's manager has started, not
		// at once because of a true value left by an earlier test.
		ColouringManager.isStarted = false;
	}

	/// <summary>
	/// The class lists IDisposable itself, so this hiding method is the one an interface call
	/// reaches. It runs the base teardown first and then deletes the server folder with everything
	/// in it.
	/// </summary>
	public new void Dispose()
	{
		base.Dispose();
		Directory.Delete(server, true);
	}

	/// <summary>
	/// Returns a size-by-size texture filled with one colour; the default size is 8. SetPixels32
	/// needs exactly size * size entries, which Repeat supplies.
	/// </summary>
	static Texture2D Paper(Color32 c, int size = 8)
	{
		var t = new Texture2D(size, size);
		t.SetPixels32(Enumerable.Repeat(c, size * size).ToArray());
		return t;
	}

	// The bottom-left pixel of a texture or render texture.
	static Color32 Pixel(Texture t)
	{
		// A Texture2D is read directly. Anything else is cast to RenderTexture, so passing any
		// other texture type throws.
		if (t is Texture2D t2)
		{
			return t2.GetPixel(0, 0);
		}
		// ReadPixels copies from the active render texture into this CPU-side texture, which is
		// why the render texture is made active first.
		var read = new Texture2D(t.width, t.height);
		RenderTexture.active = (RenderTexture)t;
		read.ReadPixels(new Rect(0, 0, t.width, t.height), 0, 0);
		return read.GetPixel(0, 0);
	}

	/// <summary>
	/// The starting 2x2 size does not matter: LoadImage resizes the texture to the dimensions of
	/// the decoded file.
	/// </summary>
	static Texture2D Loaded(string path)
	{
		var t = new Texture2D(2, 2);
		t.LoadImage(File.ReadAllBytes(path));
		return t;
	}

	// A bundle file on the server: a zip of files, each a blank placeholder PNG.
	void ServeBundle(string name, params string[] files)
	{
		// The file is written at the server root under the exact name given. The tests serve names
		// ending in _android but give the loader the bare names.
		using (var zip = new ZipArchive(File.Create(Path.Combine(server, name)), ZipArchiveMode.Create))
		{
			foreach (string f in files)
			{
				using (var s = zip.CreateEntry(f).Open())
				{
					// Every entry holds the same white 8x8 PNG, whatever its file extension.
					s.Write(Paper(White).EncodeToPNG());
				}
			}
		}
	}

	// The Mickey rooms' bundle with its picture catalogue "!MickeyAssets": one ColouringInfoData a
	// picture, flagged for the regular and winter seasons and for Halloween as given, each with its
	// reveal model and that model's material.
	Material[] Catalogue(params (Id id, bool halloween)[] pictures)
	{
		// Two fixed entries are always served alongside the catalogue, even when no pictures are
		// given.
		ServeBundle("mickeyassetbundle_android", "Lines.bytes", "Magic.bytes");
		var root = new GameObject("!MickeyAssets");
		var materials = new List<Material>();
		foreach (var p in pictures)
		{
			// The returned array runs parallel to the pictures argument: materials[i] belongs to
			// pictures[i]. This lets tests check which picture's _ColouringTex the manager set on
			// its model's shared material.
			var model = Engine.MakeAsset(new GameObject(p.id + "Model"));
			var material = new Material(Shader.Find("Toon"));
			model.AddComponent<MeshRenderer>().sharedMaterial = material;
			materials.Add(material);
			var data = new GameObject(p.id.ToString()).AddComponent<ColouringInfoData>();
			data.transform.parent = root.transform;
			// The display name is the id followed by " Pic"; GetPictureName later returns it, for
			// example "Mickey Pic". Every picture is placed in the living-room pack.
			data.data = new ColouringManager.ColouringInfo
			{
				pictureId = p.id, name = p.id + " Pic", packId = SceneManager.SceneId.MMCHLivingRoom,
				updateBools = new[] { true, p.halloween, true }, revealObjectPrefab = model, audioClip = Clip(p.id + "Line"),
				colouringLineImageResourceName = "HiresInking/Lines", baseSkinPaintingTexResourceName = "HiresMagicPainting/Magic",
			};
		}
		// The root holding every ColouringInfoData child is registered under both the bundle name
		// and the asset name the manager loads.
		AssetBundle.AddAsset("mickeyassetbundle_android", "!MickeyAssets", root);
		return materials.ToArray();
	}

	// The main scene's colouring manager, started as the program starts it, then taken into the
	// Mickey rooms as a room entry does.
	static ColouringManager Manager(Season season = Season.None)
	{
		// The season is set before the manager exists, so its start-up already runs under that
		// season.
		Make<MMCHUpdateManager>().currentActiveUpdate = season;
		Make<SceneManager>().sceneDescriptions = new SceneManager.SceneDescription[0];
		Make<FingerGestures>();
		var m = Make<ColouringManager>();
		m.uiCamera = Make<Camera>("UI Camera").gameObject.AddComponent<UICamera>();
		m.blitFromPictureToTextureMaterial = new Material(Shader.Find("Blit"));
		m.whiteTexture = Paper(White);
		// The time limit makes a manager that never finishes starting fail the assertion instead
		// of hanging the test.
		Assert.True(Engine.RunUntil(() => ColouringManager.isStarted, 10));
		Enter(m);
		return m;
	}

	/// <summary>
	/// Repeats the room entry on an already started manager. Clearing isStarted first makes the
	/// wait observe this InitColouringManager coroutine finishing.
	/// </summary>
	static void Enter(ColouringManager m)
	{
		ColouringManager.isStarted = false;
		m.StartCoroutine(m.InitColouringManager(ColouringManager.ColouringManagerState.Mickey));
		Assert.True(Engine.RunUntil(() => ColouringManager.isStarted, 50));
	}

	// Entered offline, the rooms have no pictures and nothing breaks; the next entry online
	// downloads the bundle, in the main product and in a premium one.
	[Theory]
	[InlineData("com.example.colorandplay_goo")]
	[InlineData("com.example.colorandplay_mmch_goo")]
	public void RoomsEnteredOfflineGetTheirPicturesOnTheNextEntry(string product)
	{
		// The test runs once for each bundle identifier, so both products are checked along the
		// same path.
		Engine.BundleIdentifier = product;
		Catalogue((Id.Mickey, true));
		// Going offline before Manager means the first room entry cannot fetch the bundle. The
		// assertions that follow check it ends with an empty dictionary and no exceptions.
		Engine.Reachability = NetworkReachability.NotReachable;
		var m = Manager();
		Assert.Empty(m.ColouringInfoDictionary);
		Assert.Empty(Engine.Exceptions);
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Only the connection changes before the second entry. The same manager then finds the
		// picture by name.
		Enter(m);
		Assert.Equal("Mickey Pic", m.GetPictureName(Id.Mickey));
	}

	[Fact]
	public void LoadAndSaveColouredPictures()
	{
		var materials = Catalogue((Id.Mickey, true), (Id.MMCHSofa, true));
		var m = Manager();
		// Magic level 0.7 is checked again after the restart, to show that the level is stored
		// along with the texture.
		m.UpdateColouredImage(Id.Mickey, Paper(Red), 0.7f);
		Assert.Same(m.GetColouredTexture(Id.Mickey), materials[0].GetTexture("_ColouringTex"));
		// A gallery copy from a 16-pixel blue paper. The step afterwards gives the save a frame
		// before the folder is listed.
		m.SaveToDisc(Paper(Blue, 16), Id.Mickey, true);
		Engine.Step();
		// Sorted names put the picture first and its "TN_" thumbnail second, so gallery[1] is the
		// thumbnail.
		string[] gallery = Directory.GetFiles(ColouringManager.GetGalleryFolderPath()).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		Assert.Matches("^Mickey_[0-9a-f-]{36}\\.png$", gallery[0]);
		Assert.Equal(new[] { gallery[0], "TN_" + gallery[0] }, gallery);
		var thumbnail = Loaded(ColouringManager.GetGalleryFolderPath() + "/" + gallery[1]);
		// The 16-pixel blue input comes back as a thumbnail 128 pixels wide that is still blue.
		Assert.Equal((128, 255), (thumbnail.width, Pixel(thumbnail).b));

		// Entering the rooms again frees the old render texture and loads the saved picture anew.
		var old = m.GetColouredTexture(Id.Mickey);
		Enter(m);
		// The == operator is used rather than Assert.Null because Unity's overloaded equality
		// reports a destroyed object as null while the C# reference still exists.
		Assert.True(old == null);
		// Red, not blue: the reloaded picture is the one from UpdateColouredImage, so the gallery
		// copy did not replace it.
		Assert.Equal(255, Pixel(m.GetColouredTexture(Id.Mickey)).r);

		// The app restarts: the data folder stays, the scene is built again.
		Engine.Reset();
		// The reset discards scene objects, so the catalogue and its materials are built again,
		// and materials now refers to the new ones.
		materials = Catalogue((Id.Mickey, true), (Id.MMCHSofa, true));
		m = Manager();
		Assert.Equal(255, Pixel(m.GetColouredTexture(Id.Mickey)).r);
		Assert.Same(m.GetColouredTexture(Id.Mickey), materials[0].GetTexture("_ColouringTex"));
		Assert.Equal(0.7f, m.GetColouringInfo(Id.Mickey).MagicLevel);
		// The Sofa was never coloured, so it has no texture and magic level 0.
		Assert.Null(m.GetColouredTexture(Id.MMCHSofa));
		Assert.Equal(0f, m.GetColouringInfo(Id.MMCHSofa).MagicLevel);
		// Doc is not in this catalogue. The lookup returns null and logs an error instead of
		// throwing, which the next two assertions check.
		Assert.Null(m.GetColouringInfo(Id.Doc));
		Assert.Contains("Error: Could not find object in colouring manager: Doc", Engine.Log);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachSeasonKeepsItsOwnPicturesAndColoursOnlyItsOwnObjects()
	{
		// The Sofa is not flagged for Halloween, while Mickey is.
		var pictures = new[] { (Id.Mickey, true), (Id.MMCHSofa, false) };
		Catalogue(pictures);
		var m = Manager(Season.Halloween);
		m.UpdateColouredImage(Id.Mickey, Paper(Red), 1f);
		m.UpdateColouredImage(Id.MMCHSofa, Paper(Red), 1f);
		// Halloween pictures are saved into their own folder; the Sofa's file appears there even
		// though it is not a Halloween picture.
		Assert.True(File.Exists(Engine.DataPath + "/PicturesHalloween/MMCHSofa.png"));

		Engine.Reset();
		var materials = Catalogue(pictures);
		m = Manager(Season.Halloween);
		// After the restart the Sofa's texture is loaded, but its model's material is left without
		// one, unlike Mickey's.
		Assert.NotNull(m.GetColouredTexture(Id.MMCHSofa));
		Assert.Null(materials[1].GetTexture("_ColouringTex"));
		Assert.Same(m.GetColouredTexture(Id.Mickey), materials[0].GetTexture("_ColouringTex"));

		Engine.Reset();
		Catalogue(pictures);
		m = Manager(Season.None);
		// Under the regular season the Halloween colouring of Mickey is not loaded.
		Assert.Null(m.GetColouredTexture(Id.Mickey));
	}

	[Fact]
	public void DocKeepsItsLastFiveColourings()
	{
		// An empty catalogue is enough here, because saving Doc's history does not need its
		// catalogue entry.
		Catalogue();
		var m = Manager();
		// Six saves whose red values are 1 to 6, so each file's red channel shows which save it
		// came from.
		for (byte i = 1; i <= 6; i++)
		{
			m.SaveToDisc(Paper(new Color32(i, 0, 0, 255)), Id.Doc);
		}
		string folder = ColouringManager.GetPictureFolderPath();
		// After six saves, Doc holds the latest value (6) and Doc0 to Doc4 hold 2 to 6. The first
		// save (1) has been dropped, and Doc4 and Doc both hold 6.
		Assert.Equal(new byte[] { 2, 3, 4, 5, 6, 6 }, new[] { "Doc0", "Doc1", "Doc2", "Doc3", "Doc4", "Doc" }.Select(n => Pixel(Loaded(folder + "/" + n + ".png")).r));
		Assert.Equal(6, Directory.GetFiles(folder).Length);
		// A gallery copy leaves them alone.
		m.SaveToDisc(Paper(Red), Id.Doc, true);
		// No underscore-named file appears in the picture folder, unlike the Mickey_ gallery files
		// seen earlier in the gallery folder.
		Assert.Equal(new string[0], Directory.GetFiles(folder).Select(Path.GetFileName).Where(n => n.Contains("_")));
	}

	static GameObject Child(Component parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The child is named after the component type unless a name is given. Thumb relies on this for
	/// its UILabel child.
	/// </summary>
	static T Under<T>(Component parent, string name = null) where T : Component
	{
		return Child(parent, name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>
	/// The panel is switched off right away when asked, so later code can switch it on to trigger a
	/// rebuild.
	/// </summary>
	static UIPanel Panel(string name, bool active = true)
	{
		var panel = Make<UIPanel>(name);
		panel.gameObject.SetActive(active);
		return panel;
	}

	// A picture button: its picture over its lines, and its name.
	static GameObject Thumb(string name)
	{
		// Shown looks up the "TopLayerTexture" child by name, and labels are found through
		// GetComponentInChildren<UILabel>.
		var button = new GameObject(name);
		Under<UITexture>(button.transform, "TopLayerTexture");
		Under<UILabel>(button.transform);
		return button;
	}

	// The object menu's button template, as ObjectMenuConstructor and GalleryConstructor add it.
	static GameObject MenuButton(UIPanel gallery)
	{
		// Registered as an asset, the template is cloned for each button. Each clone points back
		// to the gallery panel and carries a switch menu whose nextPanel the tests inspect.
		var button = Thumb("ObjectButton");
		var omb = button.AddComponent<ObjectMenuButton>();
		omb.objectMenuButtonMaterial = new Material(Shader.Find("Menu"));
		omb.galleryPanelMickey = gallery;
		button.AddComponent<NGUISwitchMenu>();
		button.AddComponent<UIDragScrollView>();
		return Engine.MakeAsset(button);
	}

	// The saved-paintings panel, hidden until a menu switches to it: its constructor lays out the
	// object menu's button template once for the picture and once a gallery copy.
	static GalleryConstructor Gallery()
	{
		// The panel starts inactive. The constructor sits on a child of it, so gc.transform.parent
		// is the panel.
		var panel = Panel("GalleryPanel", false);
		var gc = Under<GalleryConstructor>(panel);
		gc.galleryRoot = Under<UIGrid>(gc).gameObject;
		gc.buttonTemplate = MenuButton(panel);
		gc.draggablePanel = Under<UIScrollView>(gc);
		gc.scrollBar = Under<UIScrollBar>(gc);
		// The Menu helper reuses this same object, so the gallery and the menu both toggle one set
		// of home buttons.
		gc.gameplayHomeAndObjectMenuButtons = new GameObject("HomeAndMenuButtons");
		gc.objectMenuIntroClipsMickey = new[] { Clip("GalleryIntro") };
		return gc;
	}

	static ObjectMenuConstructor.ScenePictures Room(SceneId scene, params Id[] pictures)
	{
		return new ObjectMenuConstructor.ScenePictures { scene = scene, pictures = pictures };
	}

	// The room's object menu, a grid in its hidden panel, with the gallery's button template and
	// the same home buttons.
	static ObjectMenuConstructor Menu(GalleryConstructor gc, params ObjectMenuConstructor.ScenePictures[] rooms)
	{
		// The constructor is placed on a "Grid" child of the hidden "ObjectMenu" panel, and Open
		// finds that panel through transform.parent.
		var menu = Under<ObjectMenuConstructor>(Panel("ObjectMenu", false), "Grid");
		menu.gameObject.AddComponent<UIGrid>();
		menu.scenesAndPictures = rooms;
		menu.buttonTemplate = gc.buttonTemplate;
		menu.draggablePanel = Under<UIScrollView>(menu);
		menu.scrollBar = Under<UIScrollBar>(menu);
		menu.gameplayHomeAndObjectMenuButtons = gc.gameplayHomeAndObjectMenuButtons;
		menu.objectMenuIntroClips = new[] { Clip("MenuIntro") };
		return menu;
	}

	// The menu closed if it was open, then opened in a room: its buttons.
	static ObjectMenuButton[] Open(ObjectMenuConstructor menu, SceneId room = SceneId.MMCHLivingRoom)
	{
		// The panel is switched off for one frame before the scene changes, so switching it on
		// again rebuilds the buttons for the new room. Two steps then let the building finish.
		var panel = menu.transform.parent.gameObject;
		panel.SetActive(false);
		Engine.Step();
		TypedSingleton<SceneManager>.Instance.currentlySelectedScene = room;
		panel.SetActive(true);
		Engine.Step(2);
		// Without includeInactive, only active buttons are returned; after a click the test passes
		// true to confirm no button is left at all.
		return menu.GetComponentsInChildren<ObjectMenuButton>();
	}

	static Id[] Ids(ObjectMenuButton[] buttons)
	{
		return buttons.Select(b => b.pictureId).ToArray();
	}

	static string Said()
	{
		// Reads the clip name currently set on the scene's "DialogueAudioSource", which is how the
		// tests check which intro or line played.
		return GameObject.Find("DialogueAudioSource").GetComponent<AudioSource>().clip.name;
	}

	static Texture Shown(ObjectMenuButton b)
	{
		// Returns the material's mainTexture rather than the UITexture's own texture, because that
		// is where the buttons place the picture.
		return b.transform.Find("TopLayerTexture").GetComponent<UITexture>().material.mainTexture;
	}

	static NGUISwitchMenu Switch(Component c)
	{
		return c.GetComponent<NGUISwitchMenu>();
	}

	[Fact]
	public void PickAPictureFromTheObjectMenu()
	{
		// Every picture except the Lamp is flagged for Halloween, which decides the first button
		// list under the Halloween season.
		Catalogue((Id.Mickey, true), (Id.MMCHSofa, true), (Id.MMCHLamp, false), (Id.Doc, true), (Id.DocMarvin, true), (Id.DocLambie, true),
			(Id.SofiaBRKingDoll, true), (Id.SofiaBRQueenDoll, true), (Id.SofiaBRWizardDoll, true));
		var m = Manager(Season.Halloween);
		// Mickey gets a coloured texture at level 0.5 but no gallery copy. The Sofa gets only a
		// gallery copy.
		m.UpdateColouredImage(Id.Mickey, Paper(Red), 0.5f);
		m.SaveToDisc(Paper(Red), Id.MMCHSofa, true);
		var fp = PaintingCanvas(Paper(Blue));
		var gc = Gallery();
		var gallery = gc.transform.parent.GetComponent<UIPanel>();
		var dolls = new[] { Id.SofiaBRKingDoll, Id.SofiaBRQueenDoll, Id.SofiaBRWizardDoll };
		// DocWR lists Marvin but still shows nothing later, even once Marvin is fixed.
		// CreativityStudio has no entry at all.
		var menu = Menu(gc, Room(SceneId.MMCHLivingRoom, Id.Mickey, Id.MMCHSofa, Id.MMCHLamp), Room(SceneId.DocER, Id.Doc, Id.DocMarvin, Id.DocLambie),
			Room(SceneId.DocWR, Id.DocMarvin), Room(SceneId.SofiaBedroom, dolls));
		// The Lamp is not a Halloween picture.
		var buttons = Open(menu);
		// Buttons follow the order of the room's list, leaving out pictures not flagged for the
		// season.
		Assert.Equal(new[] { Id.Mickey, Id.MMCHSofa }, Ids(buttons));
		Assert.Equal("MenuIntro", Said());
		// While the menu is open, gestures and the home buttons are both turned off. The click
		// below turns them back on.
		Assert.False(FingerGestures.Instance.enabled || gc.gameplayHomeAndObjectMenuButtons.activeSelf);
		// Mickey has no gallery copy and goes to the painting; the Sofa's copy leads to the gallery.
		var (mickey, sofa) = (buttons[0], buttons[1]);
		Assert.Same(fp.transform.parent.GetComponent<UIPanel>(), Switch(mickey).nextPanel);
		Assert.Same(m.GetColouredTexture(Id.Mickey), Shown(mickey));
		Assert.Equal("ID_MMCHLIVINGROOM_MICKEYPIC", mickey.GetComponentInChildren<UILabel>().text);
		Assert.Same(gallery, Switch(sofa).nextPanel);
		// The Sofa has no coloured texture, so its button shows the manager's white texture.
		Assert.Same(m.whiteTexture, Shown(sofa));

		mickey.SendMessage("OnClick");
		Engine.Step(2);
		// The click hands the id and the stored magic level (0.5) to the painting. It also clears
		// every button from the menu and plays the picture's line clip.
		Assert.Equal((Id.Mickey, 0.5f), (fp.pictureId, fp.magicWandProgressBar.currentValue));
		Assert.True(fp.transform.parent.gameObject.activeSelf);
		Assert.False(menu.gameObject.activeInHierarchy);
		Assert.Empty(menu.GetComponentsInChildren<ObjectMenuButton>(true));
		Assert.True(FingerGestures.Instance.enabled && gc.gameplayHomeAndObjectMenuButtons.activeSelf);
		Assert.Equal("MickeyLine", Said());

		// The menu is rebuilt, and its second button, the Sofa, leads to the gallery with that
		// picture id.
		Open(menu)[1].SendMessage("OnClick");
		Engine.Step(2);
		Assert.True(gallery.gameObject.activeSelf);
		Assert.Equal(Id.MMCHSofa, gc.pictureId);

		// The exam room's patients once each is fixed, and nowhere else.
		Assert.Equal(new[] { Id.Doc }, Ids(Open(menu, SceneId.DocER)));
		// The PlayerPrefs flags are read each time the menu is built, so setting one before Open
		// is enough.
		PlayerPrefs.SetInt("isMarvinFixed", 1);
		Assert.Equal(new[] { Id.Doc, Id.DocMarvin }, Ids(Open(menu, SceneId.DocER)));
		PlayerPrefs.SetInt("isLambieFixed", 1);
		Assert.Equal(new[] { Id.Doc, Id.DocMarvin, Id.DocLambie }, Ids(Open(menu, SceneId.DocER)));
		Assert.Empty(Open(menu, SceneId.DocWR));
		// On the first day two dolls are out of the chest.
		var chest = Make<DollManager>();
		// Each doll is a PaintableObjectSofia carrying its picture id, in the same order as the
		// dolls array.
		chest.dolls = dolls.Select(id =>
		{
			var doll = Make<PaintableObjectSofia>();
			doll.pictureId = id;
			return doll.gameObject;
		}).ToArray();
		// Take(2) keeps order, so the check is for the first two dolls in the order they were
		// listed.
		Assert.Equal(dolls.Take(2), Ids(Open(menu, SceneId.SofiaBedroom)));

		// The older buttons hand their picture to the painting too.
		var old = Thumb("OldButton").AddComponent<PaintingSelectButtonOld>();
		old.pictureId = Id.MMCHSofa;
		old.fingerPainting = fp;
		var set = Make<SetFingerPaintingPicture>();
		set.pictureId = Id.Mickey;
		set.fingerPainting = fp;
		Engine.Step();
		// The old-style button shows no texture until the Sofa is coloured and a frame has passed.
		Assert.Null(old.GetComponentInChildren<UITexture>().material.mainTexture);
		m.UpdateColouredImage(Id.MMCHSofa, Paper(Blue), 0.3f);
		Engine.Step();
		Assert.Same(m.GetColouredTexture(Id.MMCHSofa), old.GetComponentInChildren<UITexture>().material.mainTexture);
		old.SendMessage("OnClick");
		// The old button passes on the Sofa's stored level, 0.3. SetFingerPaintingPicture only
		// sets the id, which is all that is checked for it.
		Assert.Equal((Id.MMCHSofa, 0.3f), (fp.pictureId, fp.magicWandProgressBar.currentValue));
		set.SendMessage("OnClick");
		Assert.Equal(Id.Mickey, fp.pictureId);
		Assert.Empty(Engine.Exceptions);

		// A room the menu has no entry for: the error is logged and the building stops at once.
		Assert.Empty(Open(menu, SceneId.CreativityStudio));
		Assert.Contains("Error: That scene doesn't exist!", Engine.Log);
		// Single also checks that this is the only exception recorded, since none had occurred by
		// the assertion before.
		Assert.IsType<NullReferenceException>(Engine.Exceptions.Single());
	}

	[Fact]
	public void BrowseSavedPaintingsAndReopenOne()
	{
		Catalogue((Id.Mickey, true), (Id.MMCHSofa, true));
		var m = Manager();
		// Two gallery copies of Mickey in different colours and one of the Sofa, with a step after
		// each save.
		foreach (var (id, c) in new[] { (Id.Mickey, Red), (Id.Mickey, Blue), (Id.MMCHSofa, Red) })
		{
			m.SaveToDisc(Paper(c), id, true);
			Engine.Step();
		}
		// With the last argument false, the Sofa's texture and level are set, but the end of the
		// test finds no picture file for it.
		m.UpdateColouredImage(Id.MMCHSofa, Paper(Red), 0.2f, false);
		var fp = PaintingCanvas(Paper(Blue));
		var gc = Gallery();
		// Mickey now has gallery copies, so its menu button leads to the gallery instead of the
		// painting.
		Open(Menu(gc, Room(SceneId.MMCHLivingRoom, Id.Mickey)))[0].SendMessage("OnClick");
		Engine.Step(2);
		// A button for the picture itself and one for each of its two copies, not for the Sofa's.
		var buttons = gc.galleryRoot.GetComponentsInChildren<ObjectMenuButton>();
		Assert.Equal(3, buttons.Length);
		Assert.Null(buttons[0].GalleryImageFilename);
		// The blue copy is found by reading its thumbnail's pixel, so the check does not depend on
		// the random name order.
		var blue = buttons.Single(b => b.GalleryImageFilename != null && Pixel(Shown(b)).b == 255);
		Assert.StartsWith("TN_Mickey_", Path.GetFileName(blue.GalleryImageFilename));

		blue.SendMessage("OnClick");
		Engine.Step(2);
		// Opening a gallery copy sets magic to 1, shows the copy on the canvas and overwrites
		// Mickey's picture file with it.
		Assert.Equal((Id.Mickey, 1f), (fp.pictureId, fp.magicWandProgressBar.currentValue));
		Assert.Equal(255, Pixel(fp.GetComponent<Renderer>().material.mainTexture).b);
		Assert.Equal(255, Pixel(Loaded(ColouringManager.GetPictureFileName(Id.Mickey))).b);
		Assert.True(fp.transform.parent.gameObject.activeSelf);
		Assert.False(gc.gameObject.activeInHierarchy);

		var sofa = Thumb("PictureButton").AddComponent<GalleryPictureButton>();
		sofa.pictureId = Id.MMCHSofa;
		sofa.fingerPainting = fp;
		Engine.Step();
		Assert.Equal("MMCHSofa Pic", sofa.GetComponentInChildren<UILabel>().text);
		Assert.Same(m.GetColouredTexture(Id.MMCHSofa), sofa.GetComponentInChildren<UITexture>().material.mainTexture);
		sofa.SendMessage("OnClick");
		// The picture button hands over the level 0.2 that was set without saving.
		Assert.Equal((Id.MMCHSofa, 0.2f), (fp.pictureId, fp.magicWandProgressBar.currentValue));
		Assert.False(File.Exists(ColouringManager.GetPictureFileName(Id.MMCHSofa)));
		Assert.Empty(Engine.Exceptions);
	}

	// The store as the main scene holds it: one inventory entry an IAP, sold by the Google Play
	// stand-in, nothing bought.
	static StoreIAPManager Store()
	{
		foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			// Both private static fields are cleared through reflection, so each test's store
			// starts without a controller left over from an earlier test.
			typeof(UnityIAPManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		var store = Make<StoreInventory>("Store");
		// One inventory entry for each IAP enum name, using that same name for every platform.
		store.inventory = Enum.GetNames(typeof(IAP)).Select(n => new StoreInventory.IAPInventoryItem { name = n, iosName = n, googleplayName = n }).ToArray();
		store.gameObject.AddComponent<UnityIAPManager>();
		var manager = store.gameObject.AddComponent<StoreIAPManager>();
		manager.ageGatePanel = new GameObject("AgeGate");
		manager.ageGatePanel.SetActive(false);
		return manager;
	}

	// Locked unless one of the IAPs is bought; free with none.
	static void LockBy(GameObject go, params IAP[] iaps)
	{
		// With an empty validIAPs the object counts as free. Empty arrays give the component
		// nothing to toggle.
		var state = go.AddComponent<UpdateBasedOnIAP>();
		state.validIAPs = iaps;
		state.lockedObjects = state.unlockedObjects = new GameObject[0];
		state.lockedScripts = state.unlockedScripts = new MonoBehaviour[0];
	}

	// The page picker in its hidden panel: a logo and three pages for each of the first three books,
	// a page made from the page template in Resources, and the buy button of Mickey's pages.
	static ColouringBook Pages()
	{
		// The template is added to Resources under the same path that pageTemplatePath names, so
		// the book can load it. Its tick starts disabled.
		var template = new GameObject("PageTemplate");
		template.AddComponent<UISprite>();
		template.AddComponent<PageSelection>().selectedIcon = Under<UISprite>(template.transform, "Tick");
		template.GetComponent<PageSelection>().selectedIcon.enabled = false;
		Resources.Add("UI/PageTemplate", template);
		var panel = Panel("!SelectPagesPanel", false);
		var book = Under<ColouringBook>(panel);
		LockBy(book.gameObject);
		book.GallerySelectPanel = Panel("GallerySelectPanel", false).gameObject;
		book.pagesGrid = Under<UIGrid>(book);
		book.pageTemplatePath = "UI/PageTemplate";
		string[] books = { "Mickey1", "Mickey2", "Doc1" };
		book.logos = books.Select(b => Child(book, b + "Logo")).ToArray();
		// Every book has three pages, and only its first page is free.
		book.bookPages = books.Select(b => new ColouringBook.BookPages { pageSprites = new[] { b + "_1", b + "_2", b + "_3" }, freePageSprites = new[] { b + "_1" } }).ToArray();
		var buy = Make<BuyIAPButton>("BuyButton");
		buy.iap = IAP.MickeyPages;
		buy.parentIAPs = new IAP[0];
		buy.priceLabel = Under<UILabel>(buy);
		buy.checkmark = Under<UISprite>(buy);
		book.buyButton = buy.gameObject;
		return book;
	}

	static ColouringBook OpenBook(ColouringBook book, ColouringBook.Book which, params IAP[] iaps)
	{
		// The panel is switched off while SetBook runs and back on afterwards, so the pages are
		// built for the new book. A step lets that finish.
		book.transform.parent.gameObject.SetActive(false);
		book.SetBook(which, iaps);
		book.transform.parent.gameObject.SetActive(true);
		Engine.Step();
		return book;
	}

	static PageSelection[] PagesOf(ColouringBook book)
	{
		return book.pagesGrid.GetComponentsInChildren<PageSelection>();
	}

	[Fact]
	public void PickPagesAndSendLockedPagesToTheBuyButton()
	{
		var store = Store();
		// Mickey2 is locked by MickeyPages, which has not been bought, so only its first page is
		// free.
		var book = OpenBook(Pages(), ColouringBook.Book.Mickey2, IAP.MickeyPages);
		var pages = PagesOf(book);
		Assert.Equal(new[] { "Mickey2_1", "Mickey2_2", "Mickey2_3" }, pages.Select(p => p.name));
		// Only the logo of the open book is shown, and Mickey2 is at index 1.
		Assert.Equal(new[] { false, true, false }, book.logos.Select(l => l.activeSelf));
		pages[1].SendMessage("OnClick");
		// Clicking a locked page selects nothing and opens the age gate instead.
		Assert.Empty(book.selectedPages);
		Assert.True(store.ageGatePanel.activeSelf);

		// Bought from there (the test's own approval): the store closes on a choosable book.
		FakeStore.Approve("MickeyPages");
		store.AgeGateSuccess();
		Engine.Step(2);
		// The pages are read again because buying rebuilds them. The free first page is already
		// chosen, and the click adds the second.
		pages = PagesOf(book);
		pages[1].SendMessage("OnClick");
		Assert.Equal(new[] { pages[0].gameObject, pages[1].gameObject }, book.selectedPages);

		// A book with no IAPs: the first page comes chosen; others are added and taken away, but
		// the last one chosen stays.
		store.ageGatePanel.SetActive(false);
		// Traced: the book starts with [0]. Clicking 2 gives [0, 2], clicking 0 gives [2], and
		// clicking 2 again leaves [2], because the last chosen page cannot be removed.
		pages = PagesOf(OpenBook(book, ColouringBook.Book.Doc1));
		Assert.Equal(new[] { pages[0].gameObject }, book.selectedPages);
		pages[2].SendMessage("OnClick");
		Assert.Equal(new[] { pages[0].gameObject, pages[2].gameObject }, book.selectedPages);
		pages[0].SendMessage("OnClick");
		pages[2].SendMessage("OnClick");
		Assert.Equal(new[] { pages[2].gameObject }, book.selectedPages);
		Assert.Equal(new[] { false, false, true }, pages.Select(p => p.selectedIcon.enabled));
		Assert.False(store.ageGatePanel.activeSelf);

		// No book chosen: back to the gallery's choice.
		OpenBook(book, ColouringBook.Book.None);
		// With no book, the gallery select panel is shown and the book object itself is switched
		// off.
		Assert.True(book.GallerySelectPanel.activeSelf);
		Assert.False(book.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BookShelfOpensAnOwnedBookPricesAndPreviewsLockedOnesAndSorts()
	{
		// Prices are set before the store is built, so the covers show formatted price strings.
		FakeStore.SetPrice("MickeyPages", 1.99m, "USD", "$1.99");
		FakeStore.SetPrice("DocPages", 2.99m, "USD", "$2.99");
		Make<Camera>().gameObject.AddComponent<UICamera>();
		Store();
		var book = Pages();
		var upsell = new GameObject("Upsell");
		upsell.SetActive(false);
		var preview = Make<ColouringBookPreview>();
		preview.pagesPreview = Child(preview, "PagesPreview");
		preview.pagesPreview.SetActive(false);
		preview.pagesGrid = Under<UIGrid>(preview.pagesPreview.transform);
		preview.logos = book.logos.Select(l => Child(preview, l.name)).ToArray();
		preview.colouringBook = book;
		preview.pageTemplatePath = book.pageTemplatePath;
		preview.buyButton = Under<UILabel>(preview, "Buy").gameObject;
		var shelf = Under<UIGrid>(Panel("ShelfPanel"), "Shelf");
		shelf.gameObject.AddComponent<NGUISwitchMenu>().nextPanel = book.transform.parent.GetComponent<UIPanel>();
		BookSelection Cover(ColouringBook.Book which, params IAP[] iaps)
		{
			// The cover is built inactive and switched on only after its fields are set, so its
			// components start with everything assigned.
			var go = new GameObject(which.ToString());
			go.SetActive(false);
			go.transform.parent = shelf.transform;
			go.AddComponent<UITexture>();
			Child(go.transform, "PrintIcon").SetActive(false);
			Child(go.transform, "BuyInfo");
			Under<UILabel>(go.transform, "Price");
			LockBy(go, iaps);
			var cover = go.AddComponent<BookSelection>();
			(cover.book, cover.validIAPs, cover.baseIAP, cover.colouringBook) = (which, iaps, iaps.FirstOrDefault(), book);
			(cover.purchasePreviewPopup, cover.switchMenu, cover.upsellPanel) = (preview, shelf.GetComponent<NGUISwitchMenu>(), upsell);
			(cover.unlockedTexture, cover.destroyIfUnlocked) = (Paper(Red), false);
			go.SetActive(true);
			return cover;
		}
		var owned = Cover(ColouringBook.Book.Mickey1);
		var mickey = Cover(ColouringBook.Book.Mickey2, IAP.MickeyPages);
		var doc = Cover(ColouringBook.Book.Doc1, IAP.DocPages);
		// Set after Cover returns, just before the steps that start the shelf.
		doc.destroyIfUnlocked = true;
		var sorting = shelf.gameObject.AddComponent<BookStoreSorting>();
		Engine.Step(2);
		string[] Order() => shelf.transform.Cast<Transform>().Select(t => t.name).ToArray();
		Assert.Equal(new[] { "Mickey1", "Mickey2", "Doc1" }, Order());
		// The owned book shows no price. The locked ones show the store's formatted prices.
		Assert.Equal(new[] { "", "$1.99", "$2.99" }, new[] { owned, mickey, doc }.Select(b => b.GetComponentInChildren<UILabel>().text));
		Assert.True(owned.transform.Find("PrintIcon").gameObject.activeSelf);
		Assert.Same(owned.unlockedTexture, owned.GetComponent<UITexture>().mainTexture);
		sorting.SortLockedFirst();
		// Sorting reverses the creation order here, putting the two locked books first and the
		// owned one last, at x 400.
		Assert.Equal(new[] { "Doc1", "Mickey2", "Mickey1" }, Order());
		Assert.Equal(400f, owned.transform.localPosition.x);

		mickey.SendMessage("OnClick");
		Engine.Step();
		Assert.True(preview.pagesPreview.activeSelf);
		// A locked book with a preview lists all three of its pages in the preview grid, with the
		// price on the buy label.
		Assert.Equal(new[] { "Mickey2_1", "Mickey2_2", "Mickey2_3" }, preview.pagesGrid.transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal("$1.99", preview.buyButton.GetComponent<UILabel>().text);
		doc.SendMessage("OnClick");
		Assert.True(upsell.activeSelf);
		// The Doc book opens the upsell panel, and the page picker stays closed.
		Assert.False(book.gameObject.activeInHierarchy);

		owned.SendMessage("OnClick");
		Engine.Step(2);
		Assert.Equal(ColouringBook.Book.Mickey1, book.currentBook);
		// Opening the owned book chooses its first page and leaves the shelf.
		Assert.Equal("Mickey1_1", book.selectedPages.Single().name);
		Assert.False(shelf.gameObject.activeInHierarchy);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PrintSelectedPagesDownloadsTheMissingOnes()
	{
		Store();
		// Doc1 is free, so its first page starts chosen, and clicking the other two adds them.
		var book = OpenBook(Pages(), ColouringBook.Book.Doc1);
		var print = Under<PrintSelectedPagesOnClick>(book);
		print.gameObject.AddComponent<UIButton>();
		print.connectionWarning = new GameObject("NoConnection");
		print.connectionWarning.SetActive(false);
		foreach (var page in PagesOf(book).Skip(1))
		{
			page.SendMessage("OnClick");
		}
		// Page 1 exists only on the server, page 2 only in the data folder, and page 3 nowhere.
		Directory.CreateDirectory(server + "/PrintedPages/Doc1");
		File.WriteAllBytes(server + "/PrintedPages/Doc1/Doc1_1.png", Paper(Red).EncodeToPNG());
		string data = Engine.DataPath;
		File.WriteAllBytes(data + "/Doc1_2.png", Paper(Blue).EncodeToPNG());
		print.SendMessage("OnClick");
		Engine.Step(3);
		// The print list holds pages 1 and 2, in page order and each followed by a comma. Page 1
		// was downloaded into the data folder, and page 3 is left out.
		Assert.Contains($"Printing files based on strings: {data}/Doc1_1.png,{data}/Doc1_2.png,", Engine.Log);
		Assert.Equal(255, Pixel(Loaded(data + "/Doc1_1.png")).r);
		Assert.False(File.Exists(data + "/Doc1_3.png"));

		// Offline the missing page cannot be had: the warning shows, the button comes back, and
		// nothing goes to the printer.
		Engine.Reachability = NetworkReachability.NotReachable;
		// The button is disabled first to show that the offline path enables it again.
		print.GetComponent<UIButton>().isEnabled = false;
		print.SendMessage("OnClick");
		Engine.Step();
		Assert.True(print.connectionWarning.activeSelf);
		Assert.True(print.GetComponent<UIButton>().isEnabled);
		// Still one print line, the one from the online click.
		Assert.Single(Engine.Log, l => l.StartsWith("Printing files"));
	}

	// The first run's content loader, once the permissions are answered: the bundles, a progress bar
	// in its box, the offline warning and the popup for when it is done.
	static AssetBundleAmpsLoader Loader(params string[] bundles)
	{
		// Both static flags are set before the component is added. The object stays inactive until
		// every field is assigned.
		BootStrap.permissionsCleared = true;
		AssetBundleAmpsLoader.downloadsCompleted = true;
		var go = new GameObject("Loader");
		go.SetActive(false);
		var loader = go.AddComponent<AssetBundleAmpsLoader>();
		loader.assetBundles = bundles;
		loader.downloadProgressBar = Under<UITexture>(Child(loader, "ProgressBox").transform);
		// The bar's parent box starts hidden. The first test checks that the loader shows it once
		// running.
		loader.downloadProgressBar.transform.parent.gameObject.SetActive(false);
		loader.connectionWarning = Child(loader, "NoConnection");
		loader.completedPopup = Child(loader, "Done");
		loader.connectionWarning.SetActive(false);
		loader.completedPopup.SetActive(false);
		go.SetActive(true);
		return loader;
	}

	// The progress bar each frame until the download is done.
	static List<float> Progress(AssetBundleAmpsLoader loader)
	{
		var bars = new List<float>();
		Assert.True(Engine.RunUntil(() =>
		{
			// The value is recorded on every call, including the one that sees the download
			// finished.
			bars.Add(loader.downloadProgressBar.fillAmount);
			return AssetBundleAmpsLoader.downloadsCompleted;
		}, 50));
		return bars;
	}

	[Fact]
	public void DownloadContentWithProgressAndAButtonThatWaits()
	{
		Catalogue((Id.Mickey, true));
		ServeBundle("tutorials_android", "Intro.bytes", "Carving.bytes");
		var loader = Loader("mickeyassetbundle", "tutorials");
		Engine.Step();
		Assert.True(loader.downloadProgressBar.gameObject.activeInHierarchy);
		var button = Make<BoxCollider>("PlayButton");
		// A play button with the download-wait component comes up disabled while the download
		// runs, and is enabled one step after it finishes.
		button.gameObject.AddComponent<DisableForDownloadWait>();
		Assert.False(button.enabled);
		var bars = Progress(loader);
		// The recorded fill never decreases, and it peaks at 0.875.
		Assert.Equal(bars.OrderBy(b => b), bars);
		Assert.Equal(0.875f, bars.Max());
		Assert.True(loader.completedPopup.activeSelf);
		Assert.False(loader.downloadProgressBar.gameObject.activeInHierarchy);
		// The tutorial bundle's .bytes entries end up as .mp4 files in a Tutorials folder.
		Assert.True(File.Exists(Engine.DataPath + "/Tutorials/Intro.mp4"));
		Assert.True(File.Exists(Engine.DataPath + "/Tutorials/Carving.mp4"));
		Engine.Step();
		Assert.True(button.enabled);
		button.SendMessage("OnClick");
		Assert.Equal(new[] { "MMCHPaintAndPlay" }, Engine.LoadedLevels);

		// The next start, offline, finds both in the cache: nothing to download, no popup, the button
		// does not reload the scene, and the room's pictures come from the cached bundle.
		Engine.Reset();
		Engine.Reachability = NetworkReachability.NotReachable;
		Catalogue((Id.Mickey, true));
		loader = Loader("mickeyassetbundle", "tutorials");
		// Both bundles are already cached, so the loader finishes offline without showing the
		// popup.
		Progress(loader);
		Assert.False(loader.completedPopup.activeSelf);
		Make<BoxCollider>("PlayButton").gameObject.AddComponent<DisableForDownloadWait>().SendMessage("OnClick");
		Assert.Empty(Engine.LoadedLevels);
		Assert.Equal("Mickey Pic", Manager().GetPictureName(Id.Mickey));
	}

	[Fact]
	public void DownloadRetriesAMissingBundleAndWaitsOfflineWithProgressOverWhatIsLeft()
	{
		// An empty bundle for the first name. The second bundle is missing from the server at
		// first.
		ServeBundle("mickeyassetbundle_android");
		var loader = Loader("mickeyassetbundle", "docassetbundle");
		// Waits until the first bundle is cached. Twenty more steps then show the download stalled
		// with a Not Found error.
		Assert.True(Engine.RunUntil(() => Caching.IsVersionCached("mickeyassetbundle_android", 22), 20));
		Engine.Step(20);
		Assert.False(AssetBundleAmpsLoader.downloadsCompleted);
		Assert.Contains("WWW error: Not Found", Engine.Log);

		ServeBundle("docassetbundle_android");
		Engine.Reachability = NetworkReachability.NotReachable;
		// The missing bundle is now served, but offline the loader shows the warning and does not
		// finish.
		Engine.Step(5);
		Assert.True(loader.connectionWarning.activeSelf);
		Assert.False(AssetBundleAmpsLoader.downloadsCompleted);

		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		var bars = Progress(loader);
		Assert.False(loader.connectionWarning.activeSelf);
		Assert.True(Caching.IsVersionCached("docassetbundle_android", 22));
		// The progress starts again over the one bundle left.
		Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, bars.SkipWhile(b => b > 0).Distinct());
		Assert.True(loader.completedPopup.activeSelf);
	}
}
