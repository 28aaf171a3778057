/*
 * Tests that build the AR scene in code, drive it with Engine.Step, RunFor and RunUntil, and play
 * the device's part: SetStatus reports what the tracker sees, and CameraDevice.Instance.Picture
 * holds what the camera sees. ARScene fills the shared fields (unproject, arCamera, fixedCamera,
 * prompts, corners), and Page reads them, so ARScene must run before any Page call. Picture
 * renders a page the way the AR camera sees it, coloured by the quarters table, so a test can
 * check which colour lands where in the unprojected texture. Server, DataSets and Helper put
 * bundles, target files and menus where the game looks for them. The constructor shrinks the
 * screen, and the explicit Dispose restores it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

// AR. The AR scene as its inspector holds it: the AR camera with Vuforia, its background
// plane and the fixed camera; UnProject; AR_Root with the voice prompts; one image target a page.
public class ARTests : World, IDisposable
{
	// A phone's small screen, which keeps the AR photos quick to encode.
	readonly int[] screen = { Engine.ScreenWidth, Engine.ScreenHeight };

	/// <summary>
	/// Field initialisers run before this body, so screen has already captured the size in force
	/// before the test; only then is the 320 by 240 screen set.
	/// </summary>
	public ARTests()
	{
		Engine.ScreenWidth = 320;
		Engine.ScreenHeight = 240;
	}

	/// <summary>
	/// The screen size is restored before Dispose() runs, so whatever Dispose tears down still sees
	/// the sizes it started with.
	/// </summary>
	void IDisposable.Dispose()
	{
		Engine.ScreenWidth = screen[0];
		Engine.ScreenHeight = screen[1];
		Dispose();
	}

	/// <summary>
	/// Set by ARScene; Page gives it to each target's handler, so every page of a test shares one
	/// projector.
	/// </summary>
	UnProject unproject;
	Camera arCamera;
	/// <summary>
	/// Its masks and fixed transform are set in ARScene; tests read forceFixed to see whether the
	/// view stayed on the fixed camera.
	/// </summary>
	FixedCameraOnLostTracking fixedCamera;
	PlayAudioFromList prompts;
	/// <summary>
	/// A prefab holding four cubes at the corners of the unit page, at plus or minus 0.5 on x and
	/// z; each target's handler gets it.
	/// </summary>
	GameObject corners;

	// A prefab: out of the scene, its scripts asleep until it is copied.
	static GameObject Asset(string name)
	{
		return Engine.MakeAsset(new GameObject(name));
	}

	static GameObject Child(GameObject parent, string name, Vector3 at = default(Vector3))
	{
		// SetParent with worldPositionStays false keeps at as a local position, so the default
		// puts the child on its parent's origin.
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = at;
		return go;
	}

	// A model whose material takes the child's colouring.
	static Renderer Model(GameObject go)
	{
		var r = go.AddComponent<MeshRenderer>();
		// The colouring texture is set to null at first; tests then tell whiteTexture or
		// unprojectedTexture apart from this empty start.
		r.sharedMaterial = new Material(Shader.Find("AR/Colouring"));
		r.sharedMaterial.SetTexture("_ColouringTex", null);
		return r;
	}

	/// <summary>
	/// The name of the clip on the object named DialogueAudioSource; tests compare it with the
	/// names passed to Clip for the prompts.
	/// </summary>
	static string DialogPlaying() => GameObject.Find("DialogueAudioSource").GetComponent<AudioSource>().clip.name;

	/// <summary>
	/// Builds the scene each AR test needs: the voice prompts on AR_Root, the AR camera with
	/// Vuforia, the picture access and background plane, UnProject, and the fixed camera.
	/// </summary>
	void ARScene()
	{
		prompts = new GameObject("AR_Root").AddComponent<PlayAudioFromList>();
		prompts.clipsAnyPage = new[] { Clip("ScanAnyPage") };
		prompts.clipsSpecificPage = new[] { Clip("ScanThisPage") };
		prompts.clipsNeedHelp = new[] { Clip("NeedHelp") };
		// The MainCamera tag makes this the camera that the game and Swipe take as the main one.
		var cam = new GameObject("ARCamera") { tag = "MainCamera" };
		cam.AddComponent<VuforiaBehaviour>();
		arCamera = cam.AddComponent<Camera>();
		// Picture reads this texture's size, so the fake camera picture has one pixel for each
		// pixel the AR camera renders, 160 by 120.
		arCamera.targetTexture = new RenderTexture(160, 120, 0);
		var access = cam.AddComponent<CameraImageAccess>();
		access.backgroundRTCamera = Child(cam, "BackgroundCamera").AddComponent<Camera>();
		access.backgroundRTCamera.targetTexture = new RenderTexture(160, 120, 0);
		// Layer 10 is the one bit in trackingOnlyMask, so the background plane's picture is drawn
		// only by cameras whose mask holds layer 10 or all layers.
		Child(cam, "BackgroundPlane").AddComponent<BackgroundPlaneBehaviour>().gameObject.layer = 10;
		unproject = Make<UnProject>();
		unproject.qcarCamera = arCamera;
		unproject.cameraAccess = access;
		unproject.whiteTexture = new Texture2D(2, 2);
		unproject.revealParticles = Asset("RevealParticles");
		unproject.revealSFX = Clip("Reveal");
		unproject.separateParticles = Make<ParticleSystem>("SeparateParticles").gameObject;
		unproject.nagClips = new[] { Clip("Nag") };
		fixedCamera = cam.AddComponent<FixedCameraOnLostTracking>();
		fixedCamera.FixedCamera = new GameObject("FixedCamera").transform;
		fixedCamera.FixedCamera.position = new Vector3(0f, 3f, -3f);
		fixedCamera.unproject = unproject;
		// A mask of -1 has every bit set, so every layer is seen; the lost-tracking test expects
		// the camera to end on this mask.
		fixedCamera.standardMask = -1;
		fixedCamera.trackingOnlyMask = 1 << 10;
		corners = Asset("CornerCubes");
		// The first digit picks x and the second picks z: Cube10 sits at (0.5, 0, -0.5), Cube01 at
		// (-0.5, 0, 0.5).
		foreach (var c in new[] { "00", "11", "10", "01" })
		{
			Child(corners, "Cube" + c, new Vector3(c[0] == '0' ? -0.5f : 0.5f, 0f, c[1] == '0' ? -0.5f : 0.5f));
		}
	}

	// An image target of the data set, with its model as child 0.
	ImageTargetBehaviour Page(string name, GameObject model, Vector3 at = default(Vector3))
	{
		// The "ImageTarget " prefix is the name a later test passes to GameObject.Find to destroy
		// the target.
		var go = new GameObject("ImageTarget " + name);
		go.transform.position = at;
		var target = go.AddComponent<ImageTargetBehaviour>();
		target.TrackableName = name;
		// The model is the first child added, so it is child 0, the one the tests check for being
		// active; worldPositionStays false keeps it on the target's origin.
		model.transform.SetParent(go.transform, false);
		var handler = go.AddComponent<ImageTargetTrackableEventHandler>();
		handler.unproject = unproject;
		handler.cornerCubePrefab = corners;
		return target;
	}

	/// <summary>
	/// Models start hidden; tracking one page shows its model and makes it unproject's active
	/// model, and detecting a second page hides the first page's model.
	/// </summary>
	[Fact]
	public void ScanAPage()
	{
		ARScene();
		var olaf = Page("FROZ01", new GameObject("Olaf"));
		var elsa = Page("FROZ02", new GameObject("Elsa"), new Vector3(3f, 0f, 0f));
		Engine.Step();
		Assert.False(olaf.transform.GetChild(0).gameObject.activeSelf);

		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Engine.Step();
		Assert.True(olaf.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal("ScanAnyPage", DialogPlaying());
		Assert.Equal(olaf.transform, unproject.activeModel);

		elsa.SetStatus(TrackableBehaviour.Status.DETECTED);
		Engine.Step();
		Assert.False(olaf.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(elsa.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(elsa.transform, unproject.activeModel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LosingATrackedPageKeepsItsModelUnderTheFixedCamera()
	{
		ARScene();
		var olaf = Page("FROZ01", new GameObject("Olaf"));
		var elsa = Page("FROZ02", new GameObject("Elsa"));
		Engine.Step();
		elsa.SetStatus(TrackableBehaviour.Status.DETECTED);
		elsa.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.False(elsa.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(fixedCamera.forceFixed);

		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		olaf.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Engine.Step();
		Assert.True(olaf.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(unproject.separateParticles.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(fixedCamera.FixedCamera.position, arCamera.transform.position);
		Assert.Equal(-1, arCamera.cullingMask);

		// A drag a quarter of the screen to the right turns the model a quarter round.
		Swipe(new Vector2(80f, 100f), new Vector2(160f, 100f));
		Near(-Vector3.right, olaf.transform.GetChild(0).forward);
	}

	// The page drawn in the camera's picture as the AR camera sees it: its four quarters red, blue,
	// green and yellow, the table grey.
	static readonly Color32[] quarters = { new Color32(255, 0, 0, 255), new Color32(0, 0, 255, 255), new Color32(0, 255, 0, 255), new Color32(255, 255, 0, 255) };

	/// <summary>
	/// Bit 0 is set for x &gt;= 0 and bit 1 for z &gt;= 0, giving the index into quarters: (-0.3,
	/// -0.3) is 0 red, (0.3, -0.2) is 1 blue, (-0.2, 0.2) is 2 green, (0.2, 0.3) is 3 yellow.
	/// </summary>
	static int Quarter(float x, float z)
	{
		return (x < 0f ? 0 : 1) + (z < 0f ? 0 : 2);
	}

	// The AR camera sees the page from above, at an angle.
	void Aim(Transform page)
	{
		arCamera.transform.position = new Vector3(0.4f, 1.5f, -1.2f);
		arCamera.transform.LookAt(page);
		// The picture is rendered after the pose is set, because each pixel is found through the
		// camera's rays.
		CameraDevice.Instance.Picture = Picture(arCamera, page);
	}

	/// <summary>
	/// Casts a ray through the centre of each render pixel; pixel i sits at (i % w + 0.5, i / w +
	/// 0.5), so with w = 160 pixel 161 is (1.5, 1.5).
	/// </summary>
	static Texture2D Picture(Camera cam, Transform page)
	{
		int w = cam.targetTexture.width, h = cam.targetTexture.height;
		var pixels = new Color32[w * h];
		for (int i = 0; i < pixels.Length; i++)
		{
			var ray = cam.ScreenPointToRay(new Vector3(i % w + 0.5f, i / w + 0.5f, 0f));
			// The ray runs until it reaches the page's height, t = (page y - origin y) / direction
			// y, and the hit is then taken into page space, where the page spans -0.5 to 0.5 on x
			// and z.
			var p = page.InverseTransformPoint(ray.origin + ray.direction * ((page.position.y - ray.origin.y) / ray.direction.y));
			// Hits inside the page get their quarter's colour; the rest is the grey table.
			pixels[i] = Mathf.Abs(p.x) < 0.5f && Mathf.Abs(p.z) < 0.5f ? quarters[Quarter(p.x, p.z)] : new Color32(128, 128, 128, 255);
		}
		var picture = new Texture2D(w, h);
		picture.SetPixels32(pixels);
		return picture;
	}

	/// <summary>
	/// Before tracking, the model wears unproject's whiteTexture; once the page is tracked, the
	/// page's colours are lifted into unprojectedTexture and put on the model.
	/// </summary>
	[Fact]
	public void LiftTheColoursOntoTheCharacter()
	{
		ARScene();
		var model = new GameObject("Olaf");
		var skin = Model(Child(model, "Body"));
		var olaf = Page("FROZ01", model);
		Aim(olaf.transform);
		Engine.Step();
		Assert.Same(unproject.whiteTexture, skin.material.GetTexture("_ColouringTex"));

		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(Engine.RunUntil(() => skin.material.GetTexture("_ColouringTex") == unproject.unprojectedTexture, 3000));
		var texture = unproject.unprojectedTexture;
		// Each uv is checked against Quarter(u - 0.5, v - 0.5), so u follows the page's x and v
		// its z: (0.2, 0.2) must be red and (0.7, 0.8) yellow.
		foreach (var uv in new[] { new Vector2(0.2f, 0.2f), new Vector2(0.8f, 0.3f), new Vector2(0.3f, 0.7f), new Vector2(0.7f, 0.8f) })
		{
			Assert.Equal((Color)quarters[Quarter(uv.x - 0.5f, uv.y - 0.5f)], texture.GetPixel((int)(uv.x * texture.width), (int)(uv.y * texture.height)));
		}
		Assert.Equal("FROZ01", unproject.currentTarget.Name);
		// The reveal prefab is cloned once under the target.
		Assert.Single(olaf.transform.Cast<Transform>(), t => t.name == "RevealParticles(Clone)");

		// The animation's loop-end event replays the reveal, unless the model ignores it.
		Child(model, "Rig").AddComponent<IgnoreLoopEnd>().SendMessage("LoopEnd");
		model.AddComponent<PlayEffectOnLoopEnd>().SendMessage("LoopEnd");
		Assert.Equal(2, olaf.transform.Cast<Transform>().Count(t => t.name == "RevealParticles(Clone)"));
		Assert.True(GameObject.Find("NGUI Sound").GetComponent<AudioSource>().isPlaying);
	}

	// The AR bundle on the content server, a folder here, with the character prefabs in it.
	static void Server(params GameObject[] characters)
	{
		string folder = Path.Combine(Engine.DataPath, "server");
		Directory.CreateDirectory(folder);
		// Only an empty archive is written, so a fetch of the bundle finds a file; the prefabs are
		// added with AssetBundle.AddAsset under the same bundle name.
		ZipFile.Open(Path.Combine(folder, "arassetbundle_android"), ZipArchiveMode.Create).Dispose();
		// The trailing slash lets the bundle's file name be added straight onto the root.
		AssetBundleAmpsLoader.rootServerUrl = "file://" + folder + "/";
		foreach (var c in characters)
		{
			AssetBundle.AddAsset("arassetbundle_android", c.name, c);
		}
	}

	/// <summary>
	/// A character prefab: ARMusic names whose music plays, the Voice child's AudioSource takes the
	/// sound volume, and Body carries the colouring material.
	/// </summary>
	static GameObject Character(string name, SceneManager.ARCharacter who)
	{
		var c = Asset(name);
		c.AddComponent<ARMusic>().character = who;
		var voice = Child(c, "Voice");
		voice.AddComponent<AudioSource>();
		voice.AddComponent<ARAudioHandler>();
		Model(Child(c, "Body"));
		return c;
	}

	[Fact]
	public void DownloadTheARCharacterBundle()
	{
		Server(Character("Hiro", SceneManager.ARCharacter.HiroGogo), Character("Olaf", SceneManager.ARCharacter.Olaf));
		var root = Make<ARRoot>("AR_Root");
		// The bundle is expected within 30 of RunUntil's steps, and the ARRoot becomes
		// ARRoot.Instance.
		Assert.True(Engine.RunUntil(() => root.arbundle != null, 30));
		Assert.Same(root, ARRoot.Instance);
		Assert.Equal(new[] { "Hiro", "Olaf" }, root.arbundle.LoadAllAssets().Select(a => a.name).OrderBy(n => n));
	}

	[Fact]
	public void AMissingBundleLeavesNoCharacters()
	{
		AssetBundleAmpsLoader.rootServerUrl = "file://" + Path.Combine(Engine.DataPath, "nothing") + "/";
		var root = Make<ARRoot>("AR_Root");
		Engine.Step(10);
		Assert.Null(root.arbundle);
		Assert.Contains("Error: Not Found", Engine.Log);
		Assert.Empty(Engine.Exceptions);
	}

	// A page whose model is the character that LoadARPrefab brings from the bundle.
	ImageTargetBehaviour CharacterPage(string name, string prefab)
	{
		// The holder becomes the page's child 0, and the character cloned from the bundle goes
		// under it, as GetChild(0).GetChild(0).
		var holder = new GameObject("Holder");
		holder.AddComponent<LoadARPrefab>().prefabPath = prefab;
		holder.GetComponent<LoadARPrefab>().overrideMesh = new Mesh[0];
		holder.AddComponent<PlayMovieOnScan>().path = prefab + ".mp4";
		return Page(name, holder);
	}

	[Fact]
	public void SpawnTheCharacterWithItsMusic()
	{
		Server(Character("Hiro", SceneManager.ARCharacter.HiroGogo), Character("Olaf", SceneManager.ARCharacter.Olaf));
		ARScene();
		var root = prompts.gameObject.AddComponent<ARRoot>();
		var music = Make<AudioSource>("ARMusic").gameObject.AddComponent<ARMusicManager>();
		// The clips are named after every ARCharacter except None, so the music expected for
		// HiroGogo is the clip named "HiroGogo".
		music.characterMusic = Enum.GetNames(typeof(SceneManager.ARCharacter)).Where(n => n != "None").Select(n => Clip(n)).ToArray();
		// The sound setting of 0.5 must reach the spawned character's voice as its volume.
		PlayerPrefs.SetFloat("Sound", 0.5f);
		// These two statics are reset by hand because static fields keep their values between
		// tests.
		TutorialPopup.tutorialViewed = TutorialPopup.scanSuccess = false;
		var tutorial = Make<TutorialPopup>("ScanTutorial").gameObject;
		var hiro = CharacterPage("BH6_01", "Hiro");
		var olaf = CharacterPage("FROZ01", "Olaf");
		Assert.True(Engine.RunUntil(() => root.arbundle != null, 30));

		hiro.SetStatus(TrackableBehaviour.Status.TRACKED);
		var source = music.GetComponent<AudioSource>();
		Assert.Equal("Hiro(Clone)", hiro.transform.GetChild(0).GetChild(0).name);
		Assert.Equal(0.5f, hiro.GetComponentInChildren<ARAudioHandler>().GetComponent<AudioSource>().volume);
		Assert.True(source.isPlaying);
		Assert.Equal("HiroGogo", source.clip.name);
		Assert.Equal(new[] { "Hiro.mp4" }, Handheld.PlayedMovies);

		// Tracking a second character removes the first one's clone, which leaves Hiro's holder
		// with no children, and switches the music.
		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Engine.Step();
		Assert.Equal(0, hiro.transform.GetChild(0).childCount);
		Assert.Equal("Olaf(Clone)", olaf.transform.GetChild(0).GetChild(0).name);
		Assert.Equal("Olaf", source.clip.name);

		// Hiding and showing the tutorial again after a scan leaves it closed.
		tutorial.SetActive(false);
		tutorial.SetActive(true);
		Assert.False(tutorial.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// The data sets on the device, as Vuforia's target files.
	static void DataSets(params string[] names)
	{
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "QCAR"));
		foreach (var name in names)
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "QCAR", name + ".xml"), "<QCARConfig/>");
		}
	}

	static string[] ActiveDataSets()
	{
		// The file names of the active data sets, in the order they were activated, since
		// ObjectTracker keeps them in a list.
		return TrackerManager.Instance.GetTracker<ObjectTracker>().GetActiveDataSets().Select(d => Path.GetFileNameWithoutExtension(d.Path)).ToArray();
	}

	// The AR help: a book menu, one button a book, and the page menu of the chosen book.
	ARHelperHolderSetup helper;
	UISprite expected;

	/// <summary>
	/// Builds the AR helper with one button for each of two books, Frozen1 and BigHero1, each
	/// loading the data set of the same name; the object stays inactive until every field is set,
	/// so its scripts wake up with everything in place.
	/// </summary>
	SelectARBookOnClick[] Helper()
	{
		var page = Asset("PageTemplate");
		page.AddComponent<UISprite>();
		page.AddComponent<PageSelection>();
		// Registered under the path that pageTemplatePath names, so the page menu can load its
		// entries from Resources.
		Resources.Add("AR/PageTemplate", page);
		Make<UICamera>("UICamera");
		Make<SCR_TestLoader>("DataSetLoader");
		expected = Make<UISprite>("ExpectedTexture");
		var go = new GameObject("ARHelper");
		go.SetActive(false);
		helper = go.AddComponent<ARHelperHolderSetup>();
		helper.firstInit = true;
		helper.ExpectedTexture = expected.gameObject;
		helper.backButton = Child(go, "Back");
		helper.bookMenu = Child(go, "BookMenu").AddComponent<UIPanel>();
		helper.pageMenu = Child(go, "PageMenu").AddComponent<UIPanel>();
		var pages = helper.pageMenu.gameObject.AddComponent<ARHelperPage>();
		pages.pagesGrid = Child(pages.gameObject, "Grid").AddComponent<UIGrid>();
		pages.pageTemplatePath = "AR/PageTemplate";
		pages.expectedTexture = expected;
		// Six books' pages, each with two sprites; the page test expects BigHero1 to list "Page5a"
		// and "Page5b".
		pages.bookPages = Enumerable.Range(0, 6).Select(i => new ARHelperPage.BookPages { pageSprites = new[] { "Page" + i + "a", "Page" + i + "b" } }).ToArray();
		var books = new[] { ColouringBook.Book.Frozen1, ColouringBook.Book.BigHero1 }.Select(book =>
		{
			var button = Child(helper.bookMenu.gameObject, book.ToString()).AddComponent<SelectARBookOnClick>();
			button.BookFrame = book;
			button.dataSetNames = new System.Collections.Generic.List<string> { book.ToString() };
			button.currentPanel = helper.bookMenu;
			button.nextPanel = helper.pageMenu;
			return button;
		}).ToArray();
		go.SetActive(true);
		return books;
	}

	[Fact]
	public void ARHelpChoosesABookAndAPage()
	{
		ARScene();
		// With HelpTime at 2, NeedHelp is expected 2.1 seconds after the helper closes.
		prompts.HelpTime = 2f;
		var olaf = Page("FROZ01", new GameObject("Olaf"));
		DataSets("Frozen1", "BigHero1", "AlwaysLoadThese", "SQ-Frames");
		var books = Helper();
		Assert.False(helper.backButton.activeSelf);
		books[0].SendMessage("OnClick");
		Engine.RunFor(0.6f);
		books[0].SendMessage("OnClick");
		// Choosing Frozen1 activates its data set together with AlwaysLoadThese, and closes the
		// helper.
		Assert.Equal(new[] { "Frozen1", "AlwaysLoadThese" }, ActiveDataSets());
		Assert.False(helper.gameObject.activeSelf);
		Engine.RunFor(2.1f);
		Assert.Equal("NeedHelp", DialogPlaying());

		// The help button opens the helper again: now a book leads to its pages.
		helper.gameObject.SetActive(true);
		Assert.True(helper.backButton.activeSelf);
		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		// With the helper open, tracking a page plays ScanThisPage instead of ScanAnyPage.
		Assert.Equal("ScanThisPage", DialogPlaying());
		Engine.RunFor(0.6f);
		books[1].SendMessage("OnClick");
		Engine.RunFor(0.2f);
		Assert.False(helper.bookMenu.gameObject.activeSelf);
		var entries = helper.pageMenu.GetComponentsInChildren<ARExplicitTargetSelected>();
		Assert.Equal(new[] { "Page5a", "Page5b" }, entries.Select(e => e.name));
		entries[1].SendMessage("OnClick");
		Assert.Equal("Page5b", expected.spriteName);
		Assert.True(expected.gameObject.activeSelf);
		// Picking a page shows its sprite in the expected texture, swaps the data sets to
		// SQ-Frames and AlwaysLoadThese, hides the tracked page's model and closes the helper.
		Assert.Equal(new[] { "SQ-Frames", "AlwaysLoadThese" }, ActiveDataSets());
		Assert.False(olaf.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(helper.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// The failure message uses Vector3.ToString, which shows one decimal.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	[Fact]
	public void ARJigsawPuzzle()
	{
		ARScene();
		PuzzleManager.isDragging = false;
		var ui = new GameObject("ARGameplayUI").AddComponent<ARGameplayUI>();
		ui.homeButton = new GameObject("Home");
		ui.puzzleExitButton = new GameObject("ExitPuzzle");
		ui.puzzleCompleteOverlay = new GameObject("WellDone");
		ui.puzzleCompleteOverlay.SetActive(false);
		var world = new GameObject("PuzzleWorld");
		world.SetActive(false);
		var puzzle = world.AddComponent<PuzzleManager>();
		puzzle.arCamera = arCamera.gameObject;
		var cam = Child(world, "PuzzleCamera", new Vector3(20f, 0f, -10f)).AddComponent<Camera>();
		cam.orthographic = true;
		cam.tag = "MainCamera";
		var board = Model(Child(world, "Board"));
		// World's children are PuzzleCamera (0) and Board (1), then a pair for each i: slot i at
		// index 2 + 2i, with z 1, then piece i at 3 + 2i.
		puzzle.pieces = Enumerable.Range(0, 12).Select(i =>
		{
			// Slots lie in four columns and three rows, 1.5 apart, around x 20: slot 5 is column
			// 1, row 1, at (19.25, 1, 1).
			Child(world, "Piece" + i, new Vector3(20f + (i % 4 - 1.5f) * 1.5f, 2.5f - i / 4 * 1.5f, 1f)).AddComponent<BoxCollider>();
			// Pieces lie in six columns and two rows below, at y -2.8 and -4.0.
			var piece = Child(world, "Piece" + i, new Vector3(20f + (i % 6 - 2.5f) * 1.5f, -2.8f - i / 6 * 1.2f, 0f));
			piece.AddComponent<BoxCollider>();
			piece.AddComponent<Rigidbody>().useGravity = false;
			piece.AddComponent<PuzzlePiece>();
			piece.AddComponent<MeshRenderer>().sharedMaterial = board.sharedMaterial;
			return piece;
		}).ToArray();
		var model = new GameObject("Olaf");
		Model(model);
		var activate = model.AddComponent<ActivatePuzzle>();
		activate.puzzleWorld = world;
		activate.puzzleRenderer = board;
		var page = Page("FROZ01", model);
		Engine.Step();

		page.SetStatus(TrackableBehaviour.Status.TRACKED);
		Engine.Step(2);
		Assert.False(arCamera.gameObject.activeSelf);
		Assert.False(ui.homeButton.activeSelf);
		// Every piece shares the board's material, which after activation carries the model's
		// colouring texture.
		Assert.Same(model.GetComponent<Renderer>().material.GetTexture("_ColouringTex"), puzzle.pieces[0].GetComponent<Renderer>().sharedMaterial.GetTexture("_ColouringTex"));

		// A piece dropped on another's place is not placed and can be picked again; each on its own place stays.
		Swipe(ScreenOf(puzzle.pieces[0], cam), ScreenOf(world.transform.GetChild(4).gameObject, cam), 1);
		Assert.True(puzzle.pieces[0].GetComponent<Collider>().enabled);
		Assert.False(puzzle.pieces[0].GetComponent<Rigidbody>().isKinematic);
		for (int i = 0; i < 12; i++)
		{
			// With eleven pieces placed, the overlay must still be hidden after 1.6 seconds; it
			// comes 1.6 seconds after the twelfth.
			if (i == 11)
			{
				Engine.RunFor(1.6f);
				Assert.False(ui.puzzleCompleteOverlay.activeSelf);
			}
			Swipe(ScreenOf(puzzle.pieces[i], cam), ScreenOf(world.transform.GetChild(2 + 2 * i).gameObject, cam), 1);
		}
		Assert.False(ui.puzzleCompleteOverlay.activeSelf);
		Engine.RunFor(1.6f);
		Assert.True(ui.puzzleCompleteOverlay.activeSelf);
		Near(world.transform.GetChild(2).position, puzzle.pieces[0].transform.position);

		Make<ExitPuzzleScreen>("ExitButton").SendMessage("OnClick");
		Assert.False(world.activeSelf);
		Assert.True(arCamera.gameObject.activeSelf);
		Assert.True(ui.homeButton.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	static ParticleSystem Particles(string name)
	{
		var p = Make<ParticleSystem>(name);
		// With playOnAwake off, isPlaying is true only after the code under test has played the
		// system.
		p.playOnAwake = false;
		return p;
	}

	[Fact]
	public void CharacterEffects()
	{
		var shot = Asset("Shot");
		shot.AddComponent<IronmanTrailMover>();
		var ironman = new GameObject("Ironman");
		var animator = ironman.AddComponent<Animator>();
		// A 2 second Fly clip at 30 frames a second; after one second the counter is expected at
		// frame 29.
		animator.AddState("Fly", new AnimationClip("Fly", 2f) { frameRate = 30f });
		var gun = ironman.AddComponent<AnimFrameCounter>();
		gun.shotPrefabSimpleTrail = shot;
		gun.shotOrigins = new[] { Child(ironman, "HandL", -Vector3.right).transform, Child(ironman, "HandR", Vector3.right).transform };
		gun.shotDirs = new[] { -Vector3.right, Vector3.forward };
		var hands = Child(ironman, "HandFlames").AddComponent<IronmanFlamesController>();
		var feet = Child(ironman, "FootFlames").AddComponent<IronmanFlamesController>();
		feet.isFoot = true;
		// The Hands value 0.5 becomes the hand flames' scale; the feet, left at zero, shrink to
		// 0.001 instead.
		animator.SetFloat("Hands", 0.5f);
		Engine.RunFor(1f);
		Assert.Equal(29f, gun.frameNum, 0);
		Assert.Equal(Vector3.one * 0.5f, hands.transform.localScale);
		Assert.Equal(Vector3.one * 0.001f, feet.transform.localScale);
		ironman.SendMessage("ShotFire", 2);
		Engine.RunFor(1f);
		var bolt = GameObject.Find("Shot(Clone)").transform.position;
		// The bolt ends on HandR's x and y, moved only along z, the direction listed second.
		Assert.Equal(Vector3.right, new Vector3(bolt.x, bolt.y, 0f));
		Assert.InRange(bolt.z, 5f, 8.4f);

		var fireflies = ironman.AddComponent<ArloFireflies>();
		fireflies.particles = new[] { Particles("Fireflies1"), Particles("Fireflies2") };
		fireflies.StartFireFlies();
		Assert.All(fireflies.particles, p => Assert.True(p.isPlaying));
		fireflies.StopFireFlies();
		Assert.All(fireflies.particles, p => Assert.False(p.isPlaying));

		var elsa = ironman.AddComponent<FROZ03Control>();
		elsa.snowflake = new GameObject("Snowflake");
		elsa.particles = Particles("SnowflakeBurst");
		elsa.DestroySnowflake();
		Assert.False(elsa.snowflake.activeSelf);
		Assert.True(elsa.particles.isPlaying);
		var burst = ironman.AddComponent<FROZ08>();
		burst.particles = Enumerable.Range(1, 5).Select(i => Particles("Burst" + i).gameObject).ToArray();
		burst.PlayFive();
		Assert.True(burst.particles[4].GetComponent<ParticleSystem>().isPlaying);
		Assert.False(burst.particles[0].GetComponent<ParticleSystem>().isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	// The snowball that Olaf throws at the viewer frosts the screen, then the frost thaws.
	[Fact]
	public void SnowballFrostsTheScreen()
	{
		var viewer = new GameObject("ARCamera") { tag = "MainCamera" };
		viewer.AddComponent<Camera>();
		var frost = viewer.AddComponent<Frost>();
		frost.enabled = false;
		var fx = viewer.AddComponent<CameraScreenFXControl>();
		fx.snowballImpact = Particles("Impact");
		var olaf = new GameObject("Olaf");
		olaf.SetActive(false);
		// The ball starts on Olaf, 10 units in front of the viewer at the origin.
		olaf.transform.position = new Vector3(0f, 0f, 10f);
		var ball = Child(olaf, "Snowball").AddComponent<CameraProjectile>();
		ball.notifyObject = viewer;
		ball.messageString = "Frost";
		olaf.AddComponent<FROZ05>().projectile = ball;
		olaf.SetActive(true);
		Engine.RunFor(1f);
		Near(new Vector3(0f, 0f, 10f), ball.transform.position);

		olaf.SendMessage("Throw");
		Engine.RunFor(1f);
		// After one second the thrown ball has covered half the way, 5 units a second, and the
		// frost comes on once it arrives at about two seconds.
		Near(new Vector3(0f, 0f, 5f), ball.transform.position);
		Assert.False(frost.enabled);
		Engine.RunFor(0.9f);
		Assert.True(frost.enabled);
		Assert.InRange(frost.coverage, 0.5f, 1f);
		Engine.RunFor(3.5f);
		Assert.False(frost.enabled);
		Assert.True(frost.coverage <= 0f);

		// Toggling Olaf brings the ball back; with "Snowball" as the message, the hit plays the
		// impact particles.
		ball.messageString = "Snowball";
		olaf.SetActive(false);
		olaf.SetActive(true);
		olaf.SendMessage("Throw");
		Engine.RunFor(2f);
		Assert.True(fx.snowballImpact.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	static string[] Photos(string pattern = "*_full.png")
	{
		// File names only, from the ARThumbnails folder, matching the pattern.
		return Directory.GetFiles(Path.Combine(Application.persistentDataPath, "ARThumbnails"), pattern).Select(Path.GetFileName).ToArray();
	}

	[Fact]
	public void TakeAnARPhoto()
	{
		ARScene();
		var picture = new Texture2D(160, 120);
		// One colour over the whole picture, so any pixel of the saved photo can be checked
		// against it.
		picture.SetPixels32(Enumerable.Repeat(new Color32(10, 200, 30, 255), 160 * 120).ToArray());
		CameraDevice.Instance.Picture = picture;
		Make<PermissionsRequester>("PermissionsRequester");
		var button = Make<ScreenshotCameraButton>("PhotoButton");
		Engine.Step();

		// No storage yet: the app explains, Android asks, and the photo is taken once allowed.
		button.SendMessage("OnClick");
		Engine.Step(3);
		Assert.Empty(AndroidCamera.instance.SavedImages);
		AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
		AndroidPermissions.Answer("Storage", true);
		Engine.Step(3);
		var photo = new Texture2D(2, 2);
		photo.LoadImage(File.ReadAllBytes(AndroidCamera.instance.SavedImages.Single()));
		Assert.Equal(Screen.width, photo.width);
		Assert.Equal((Color)new Color32(10, 200, 30, 255), photo.GetPixel(Screen.width / 2, Screen.height / 2));
		// The name holds a 36 character GUID in its hyphenated form.
		Assert.Matches(@"^Screenshot_[-0-9a-f]{36}_full\.png$", Photos().Single());
		Assert.Equal(Localization.Get("ID_CNP_CAMERASAVE"), AndroidPopUp.Current.Message);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARPhotoGalleryReloadsACharactersColours()
	{
		var scenes = Make<SceneManager>();
		scenes.sceneDescriptions = new SceneManager.SceneDescription[0];
		scenes.loadedTarget = "";
		ARScene();
		var olaf = Page("FROZ01", new GameObject("Olaf"));
		Aim(olaf.transform);
		// Storage is set to 1 before the button exists; the photos below are then taken without a
		// popup being answered.
		AndroidPermissions.States["Storage"] = 1;
		var button = Make<ScreenshotCameraButton>("PhotoButton");
		var item = Asset("GalleryItem");
		item.AddComponent<UITexture>();
		item.AddComponent<UserGalleryItem>();
		var gallery = new GameObject("Gallery");
		gallery.SetActive(false);
		gallery.AddComponent<UIGrid>();
		gallery.AddComponent<UserGallerySetup>().galleryItemPrefab = item;
		gallery.SetActive(true);
		Engine.Step(4);
		Assert.Equal(0, gallery.transform.childCount);

		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Engine.RunUntil(() => unproject.currentTarget != null, 3000);
		button.SendMessage("OnClick");
		Engine.RunFor(1.2f);
		button.SendMessage("OnClick");
		Engine.RunFor(1.2f);
		// The tracked page's name is part of each photo's file name.
		Assert.Equal(2, Photos("*_(FROZ01)_full.png").Length);

		// The AR scene is destroyed, so the gallery has to load the photos from disk.
		foreach (var root in new[] { "AR_Root", "ARCamera", "UnProject", "ImageTarget FROZ01" })
		{
			UnityEngine.Object.Destroy(GameObject.Find(root));
		}
		gallery.SetActive(false);
		gallery.SetActive(true);
		Engine.Step(4);
		var items = gallery.GetComponentsInChildren<UserGalleryItem>();
		Assert.Equal(2, items.Length);
		Assert.Equal(Screen.width, ((Texture2D)items[1].GetComponent<UITexture>().mainTexture).width);
		items[1].SendMessage("OnClick");
		gallery.GetComponent<UserGallerySetup>().ReloadCharacter();
		Engine.Step();
		// Reloading a photo's character asks SceneManager for the page it was taken on.
		Assert.Equal("FROZ01", scenes.loadedTarget);

		// The AR scene opens again on the reloaded page, seen from the fixed camera.
		ARScene();
		var again = Page("FROZ01", new GameObject("Olaf"));
		var skin = Model(again.transform.GetChild(0).gameObject);
		Engine.Step();
		Assert.True(again.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(fixedCamera.forceFixed);
		var colours = (Texture2D)skin.material.GetTexture("_ColouringTex");
		// The reloaded colours put the yellow quarter, index 3, at three quarters of the texture's
		// width and height.
		Assert.Equal((Color)quarters[3], colours.GetPixel(colours.width * 3 / 4, colours.height * 3 / 4));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARPanelShowsThePlaysetAndHidesColouring()
	{
		Make<UICamera>("UICamera");
		var scenes = Make<SceneManager>();
		scenes.loadedTarget = "";
		scenes.musicSource = Make<AudioSource>("Music");
		scenes.musicSource.clip = Clip("Theme");
		scenes.sceneDescriptions = new[] { SceneManager.SceneId.MMCHLivingRoom, SceneManager.SceneId.SofiaBedroom }.Select(id =>
		{
			var spawner = Make<SimpleSpawner>(id.ToString());
			spawner.spawnType = SimpleSpawner.SpawnType.SceneLoad;
			spawner.levelName = id + "Level";
			Child(spawner.gameObject, "Camera").AddComponent<Camera>();
			return new SceneManager.SceneDescription { sceneId = id, spawner = spawner };
		}).ToArray();
		scenes.currentlySelectedScene = SceneManager.SceneId.SofiaBedroom;
		var colouring = Make<ColouringAppStateManager>("ColouringApp");
		var book = Child(colouring.gameObject, "Book");
		var panel = new GameObject("ARPanel");
		panel.SetActive(false);
		panel.AddComponent<ARPanel>();
		Engine.Step();

		colouring.Transition_Colouring_To_AR();
		panel.SetActive(true);
		Engine.Step();
		Assert.False(book.activeSelf);
		Assert.Equal(new[] { "SofiaBedroomLevel" }, Engine.LoadedLevels);
		// Only the first spawner's camera is left enabled.
		Assert.Equal(new[] { true, false }, scenes.sceneDescriptions.Select(d => d.spawner.GetComponentInChildren<Camera>().enabled));

		scenes.musicSource.Stop();
		panel.SetActive(false);
		colouring.Transition_AR_To_Colouring();
		Assert.True(book.activeInHierarchy);
		Assert.True(scenes.musicSource.isPlaying);
	}

	[Fact]
	public void ARCameraUtilities()
	{
		var cam = Make<Camera>("ARCamera");
		cam.targetTexture = new RenderTexture(8, 6, 0);
		cam.gameObject.AddComponent<FixSlowDistortionOnMobile>();
		Make<BackgroundPlaneBehaviour>("BackgroundPlane");
		var picture = new Texture2D(8, 6);
		// 8 by 6 is 48 pixels, all one colour, so the copy that FetchCameraImage returns can be
		// checked at any pixel.
		picture.SetPixels32(Enumerable.Repeat(new Color32(1, 2, 3, 255), 48).ToArray());
		CameraDevice.Instance.Picture = picture;
		var look = cam.gameObject.AddComponent<ARCameraControl>();
		look.target = new GameObject("Olaf").transform;
		look.target.position = new Vector3(3f, 0f, 4f);
		var late = Make<Camera>("LateCamera");
		late.enabled = false;
		late.gameObject.AddComponent<EnableLate>();
		var label = Child(Child(new GameObject("FROZ01"), "Olaf"), "Debug").AddComponent<TestARPrefab>();
		var text = Child(label.gameObject, "Label").AddComponent<UnityEngine.UI.Text>();
		Engine.Step();
		// The target at (3, 0, 4) is 5 units away, so the camera's forward faces (0.6, 0, 0.8).
		Near(new Vector3(0.6f, 0f, 0.8f), cam.transform.forward);
		var access = cam.gameObject.AddComponent<CameraImageAccess>();
		access.backgroundRTCamera = cam;
		Assert.Equal((Color)new Color32(1, 2, 3, 255), access.FetchCameraImage().GetPixel(4, 3));
		// The label shows the name of the debug object's grandparent.
		Assert.Equal("FROZ01", text.text);
		// The late camera must switch on between 9.8 and 10.1 seconds.
		Engine.RunFor(9.8f);
		Assert.False(late.enabled);
		Engine.RunFor(0.3f);
		Assert.True(late.enabled);
	}

	[Fact]
	public void PageToModelMapNamesEachPagesModel()
	{
		var content = Asset("ARContent");
		var frozen = Child(content, "Frozen");
		Child(frozen, "Olaf");
		Child(frozen, "Elsa");
		var pages = content.AddComponent<PageToModelMap>();
		pages.arRoots = new[] { frozen };
		pages.PageNames = new[] { "FROZ0" };
		pages.map = new[] { new PTM_Data { PageName = "BH6_01", ModelName = "Hiro" } };
		// The map is read from the copy: the entry already set stays first, then each child of the
		// root, named from the prefix plus its position counted from 1.
		var map = UnityEngine.Object.Instantiate(pages).map;
		Assert.Equal(new[] { "BH6_01 Hiro", "FROZ01 Olaf", "FROZ02 Elsa" }, map.Select(d => d.PageName + " " + d.ModelName));
	}

	[Fact]
	public void AFrameTargetSpawnsAFreshCharacter()
	{
		ARScene();
		var olaf = Asset("Olaf");
		Model(olaf);
		var go = new GameObject("SQ-Frame1");
		var frame = go.AddComponent<ImageTargetBehaviour>();
		frame.TrackableName = "SQ-Frame1";
		var tracker = go.AddComponent<TestFrameTracker>();
		tracker.unproject = unproject;
		tracker.cornerCubePrefab = corners;
		tracker.ToSpawn = olaf;
		Engine.Step();
		frame.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.Equal("Olaf(Clone)", go.transform.GetChild(0).name);
		Assert.Same(unproject.unprojectedTexture, go.GetComponentInChildren<Renderer>().material.GetTexture("_ColouringTex"));
		// Losing the frame and seeing it again must not spawn a second clone; losing it last
		// removes the clone.
		frame.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		frame.SetStatus(TrackableBehaviour.Status.DETECTED);
		Engine.Step();
		Assert.Single(go.transform.Cast<Transform>(), t => t.name == "Olaf(Clone)");
		frame.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Engine.Step();
		Assert.DoesNotContain(go.transform.Cast<Transform>(), t => t.name == "Olaf(Clone)");
	}

	[Fact]
	public void APageHalfOutOfViewIsProjectedOnlyTheFirstTime()
	{
		ARScene();
		var olaf = Page("FROZ01", new GameObject("Olaf"));
		// From this close, lower pose part of the page is out of view, and a page projected that
		// way is not projected again while it stays tracked.
		arCamera.transform.position = new Vector3(0.3f, 0.6f, -0.4f);
		arCamera.transform.LookAt(olaf.transform);
		CameraDevice.Instance.Picture = Picture(arCamera, olaf.transform);
		Engine.Step();
		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(Engine.RunUntil(() => unproject.projectionRefreshCount == 1, 3000));
		Engine.RunFor(4f);
		Assert.Equal(1, unproject.projectionRefreshCount);
		Aim(olaf.transform);
		// Aimed so the whole page is in view, it is projected once more, and only once.
		Assert.True(Engine.RunUntil(() => unproject.projectionRefreshCount == 2, 3000));
		Engine.RunFor(2.5f);
		Assert.Equal(2, unproject.projectionRefreshCount);
	}

	[Fact]
	public void VoicePromptsAreSpacedOut()
	{
		ARScene();
		var pulse = Child(new GameObject("ARHelpButton"), "Icon").AddComponent<TweenScale>();
		pulse.enabled = false;
		var olaf = Page("FROZ01", new GameObject("Olaf"));
		var elsa = Page("FROZ02", new GameObject("Elsa"));
		// With no page scanned, the nag clip plays within 6.1 seconds.
		Engine.RunFor(6.1f);
		Assert.Equal("Nag", DialogPlaying());

		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.Equal("ScanAnyPage", DialogPlaying());
		Assert.True(pulse.enabled);
		Engine.RunFor(1.1f);
		Assert.False(pulse.enabled);
		Engine.RunFor(30f);
		// A second page tracked 31.1 seconds after the first plays no prompt; NeedHelp comes
		// between 44.9 and 45.1 seconds later.
		elsa.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.False(NGUITools.isDialogPlaying());
		Engine.RunFor(44.9f);
		Assert.False(NGUITools.isDialogPlaying());
		Engine.RunFor(0.2f);
		Assert.Equal("NeedHelp", DialogPlaying());
		olaf.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		// Losing a page and tracking it again plays ScanAnyPage once more.
		olaf.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.Equal("ScanAnyPage", DialogPlaying());
	}

	[Fact]
	public void ABookWhoseDataSetIsMissingStillLoadsTheOthers()
	{
		ARScene();
		DataSets("Frozen1", "AlwaysLoadThese");
		var books = Helper();
		Engine.RunFor(0.6f);
		books[0].SendMessage("OnClick");
		Assert.Equal(new[] { "Frozen1", "AlwaysLoadThese" }, ActiveDataSets());

		// The AR scene opened again: its helper starts afresh.
		helper.firstInit = true;
		helper.gameObject.SetActive(true);
		Engine.RunFor(0.6f);
		books[1].SendMessage("OnClick");
		Assert.Contains("Error: Failed to load data set BigHero1", Engine.Log);
		// BigHero1 has no target file, so its load fails and is logged, Frozen1 is no longer
		// active, and AlwaysLoadThese stays active.
		Assert.Equal(new[] { "AlwaysLoadThese" }, ActiveDataSets());
	}
}
