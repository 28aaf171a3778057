using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

// Start-up and platform.
public class StartTests : World, IDisposable
{
	// The content server (a folder of this machine) with blank bundles, and the installed package
	// holding the AR data that the first run unzips.
	static readonly string Shared = Path.Combine(Path.GetTempPath(), "game-tests", "start");
	static readonly string Server = Bundles("server", "mickeyassetbundle", "docassetbundle", "homeassetbundle", "tutorials");
	static readonly string Package = Zip(Path.Combine(Shared, "package.apk"), "assets/QCAR/Books.xml");

	AssetBundleAmpsLoader loader;
	BootStrap boot;
	SceneManager scenes;
	UIPanel mickey;

	public StartTests()
	{
		BootStrap.permissionsCleared = false;
		AssetBundleAmpsLoader.downloadsCompleted = true;
		AssetBundleAmpsLoader.rootServerUrl = "file://" + Server + "/";
		BuildOptionHolder.runtimeBuildOption = null;
		Engine.PackageFile = Package;
	}

	// The splash's flag and the settings of the device that a test changed go back as they were.
	void IDisposable.Dispose()
	{
		ColouringManager.isStarted = false;
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.SystemMemorySize = 2048;
		Engine.ScreenHeight = 1536;
		Engine.Version = "1.0";
		base.Dispose();
	}

	static string Zip(string path, params string[] entries)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var zip = ZipFile.Open(path + ".new", ZipArchiveMode.Create))
		{
			foreach (var entry in entries)
			{
				zip.CreateEntry(entry);
			}
		}
		File.Move(path + ".new", path, true);
		return path;
	}

	static string Bundles(string folder, params string[] names)
	{
		foreach (var name in names)
		{
			Zip(Path.Combine(Shared, folder, name + "_android"), name == "tutorials" ? "intro.bytes" : name + ".txt");
		}
		return Path.Combine(Shared, folder);
	}

	// The boot scene: BootStrap with its label, the permissions' object and the content loader with
	// its bar, offline warning, finished popup and the menu that goes to Mickey while it downloads.
	void BootScene(bool loaderFirst, params string[] bundles)
	{
		if (loaderFirst)
		{
			loader = Make<AssetBundleAmpsLoader>();
		}
		boot = Make<BootStrap>();
		boot.labelToUpdate = Make<UILabel>("LoadingLabel");
		Make<PermissionsRequester>("PermissionsRequester");
		loader = loader ?? Make<AssetBundleAmpsLoader>();
		loader.assetBundles = bundles;
		loader.downloadProgressBar = Make<UITexture>("Bar");
		loader.downloadProgressBar.transform.parent = new GameObject("Progress").transform;
		loader.connectionWarning = new GameObject("Offline");
		loader.completedPopup = new GameObject("Downloaded");
		loader.connectionWarning.SetActive(false);
		loader.completedPopup.SetActive(false);
		scenes = Menus();
		scenes.currentlySelectedScene = SceneManager.SceneId.SofiaLab;
		MMCHUpdateManager.instance.currentActiveUpdate = MMCHUpdateManager.UpdateName.Winter;
		mickey = Make<UIPanel>("MickeyPanel");
		mickey.gameObject.SetActive(false);
		loader.switchMenuForLoading = Scene<NGUISwitchMenu>(m => m.nextPanel = mickey);
		loader.switchMenuForLoading.transform.parent = Make<UIPanel>("LoadingPanel").transform;
	}

	// The menus' camera, the season and the scene manager with its music source.
	static SceneManager Menus()
	{
		Make<UICamera>();
		Make<MMCHUpdateManager>();
		var scenes = Make<SceneManager>();
		scenes.sceneDescriptions = new SceneManager.SceneDescription[0];
		scenes.musicSource = scenes.gameObject.AddComponent<AudioSource>();
		return scenes;
	}

	// Runs frames until the next level is loaded, the user answering OK on every notice and, on
	// every permission prompt, Allow unless told otherwise; gives the notices' texts and the prompts.
	List<string> Run(Func<string, bool> allow = null, Func<bool> until = null)
	{
		var seen = new List<string>();
		Assert.True(Engine.RunUntil(() =>
		{
			var popUp = AndroidPopUp.Current;
			if (popUp != null)
			{
				seen.Add(popUp.Message);
				popUp.Answer(AndroidDialogResult.YES);
			}
			foreach (var prompt in AndroidPermissions.Prompts.ToArray())
			{
				seen.Add(prompt);
				AndroidPermissions.Answer(prompt, allow == null || allow(prompt));
			}
			return (until ?? (() => Engine.LoadedLevels.Count > 0))();
		}, 2000));
		return seen;
	}

	// The texts of the keys as the program shows them; a permission's name is no key and stays.
	static string[] Said(params string[] keys)
	{
		return keys.Select(Localization.Get).ToArray();
	}

	[Fact]
	public void StartTheApp()
	{
		BootScene(false, "mickeyassetbundle", "docassetbundle", "tutorials");
		var seen = Run();
		Assert.Equal(Said("MMCH_storage_eduprompt", "Storage", "MMCH_camera_eduprompt", "Camera", "MMCH_mic_eduprompt", "Microphone", "ID_IAPANDADWARNING"), seen);
		Assert.True(File.Exists(Path.Combine(Engine.DataPath, "QCAR", "Books.xml")));
		Assert.True(File.Exists(Path.Combine(Engine.DataPath, "Tutorials", "intro.mp4")));
		Assert.True(Caching.IsVersionCached("docassetbundle_android", 22));
		Assert.True(Caching.IsVersionCached("homeassetbundle_android", 22));
		Assert.True(loader.completedPopup.activeSelf);
		Assert.True(mickey.gameObject.activeSelf);
		Assert.Equal(SceneManager.SceneId.MMCHLivingRoom, scenes.currentlySelectedScene);
		Assert.False(MMCHUpdateManager.IsWinter());
		Assert.False(loader.downloadProgressBar.transform.parent.gameObject.activeSelf);
		Assert.Equal(new[] { "MMCHPaintAndPlay" }, Engine.LoadedLevels);
		Assert.Equal(1, QualitySettings.masterTextureLimit);
		Assert.Equal(1, PlayerPrefs.GetInt("IAPWarningShown"));
	}

	// A later start: the device remembers the permissions, the AR data is there and the notice was
	// shown; new content is not yet cached, and the loader may start before BootStrap.
	[Fact]
	public void LaterStartWaitsForNewContentThenShowsLoadingProgress()
	{
		Directory.CreateDirectory(Path.Combine(Engine.DataPath, "QCAR"));
		PlayerPrefs.SetInt("IAPWarningShown", 1);
		foreach (var permission in new[] { "Storage", "Camera", "Microphone" })
		{
			AndroidPermissions.States[permission] = 1;
		}
		BootScene(true, "mickeyassetbundle");
		var labels = new List<string>();
		Assert.Empty(Run(null, () =>
		{
			labels.Add(boot.labelToUpdate.text);
			return Engine.LoadedLevels.Count > 0;
		}));
		Assert.InRange(Engine.Log.IndexOf("Completed downloading bundle: mickeyassetbundle"), 0, Engine.Log.IndexOf("Bundle ID is com.example.colorandplay_goo"));
		Assert.DoesNotContain("Unzipping QCAR", Engine.Log);
		Assert.Contains("Loading: 30.00", labels);
	}

	// A harmless mistake: the user denies storage, is asked again with the denied wording and allows
	// it; camera and microphone, denied, are asked once and the start goes on.
	[Fact]
	public void DeniedPermissionIsAskedAgainWithTheDeniedWording()
	{
		BootScene(false);
		int asked = 0;
		var seen = Run(p => p == "Storage" && asked++ > 0);
		Assert.Equal(Said("MMCH_storage_eduprompt", "Storage"), seen.Take(2));
		Assert.StartsWith("STORAGE permissions are required", seen[2]);
		Assert.Equal(Said("Storage", "MMCH_camera_eduprompt", "Camera"), seen.Skip(3).Take(3));
		Assert.Equal("Microphone", seen[7]);
		Assert.Equal(new[] { "MMCHPaintAndPlay" }, Engine.LoadedLevels);
	}

	// A harmless mistake: the server lacks the home bundle, which BootStrap fetches but never uses.
	[Fact]
	public void MissingHomeBundleStillLoadsTheMainScene()
	{
		AssetBundleAmpsLoader.rootServerUrl = "file://" + Bundles("nohome") + "/";
		BootScene(false);
		Run();
		Assert.False(Caching.IsVersionCached("homeassetbundle_android", 22));
		Assert.Equal(new[] { "MMCHPaintAndPlay" }, Engine.LoadedLevels);
	}

	// The network goes while the second of three bundles downloads: the warning shows until it is
	// back, then the download resumes and the bar still runs to the end.
	[Fact]
	public void OfflineDownloadWarnsAndResumes()
	{
		BootScene(false, "mickeyassetbundle", "docassetbundle", "tutorials");
		Run(null, () => Caching.IsVersionCached("mickeyassetbundle_android", 22));
		Engine.Reachability = NetworkReachability.NotReachable;
		Engine.Step(10);
		Assert.True(loader.connectionWarning.activeSelf);
		Assert.Empty(Engine.LoadedLevels);
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		float fill = 0f;
		Run(null, () =>
		{
			fill = loader.downloadProgressBar.transform.parent.gameObject.activeSelf ? loader.downloadProgressBar.fillAmount : fill;
			return Engine.LoadedLevels.Count > 0;
		});
		Assert.False(loader.connectionWarning.activeSelf);
		Assert.True(fill > 0.8f, "bar ends at " + fill);
	}

	// Full-size textures only with more than 2 GB and a screen over 1080 pixels high.
	[Fact]
	public void TextureQualityFollowsMemoryAndScreen()
	{
		Engine.SystemMemorySize = 3072;
		BootScene(false);
		Run();
		Assert.Equal(0, QualitySettings.masterTextureLimit);
		Assert.True(BootStrap.useRetinaAssets);
	}

	// A premium product (Sofia on Amazon) unzips nothing, downloads nothing, warns of ads only and
	// loads level 1.
	[Fact]
	public void PremiumBuildLoadsLevelOne()
	{
		Engine.BundleIdentifier = "com.example.sofiaamazon";
		BootScene(false, "sofiaassetbundle");
		Assert.Equal(Said("MMCH_storage_eduprompt", "Storage", "MMCH_camera_eduprompt", "Camera", "MMCH_mic_eduprompt", "Microphone", "ID_ADWARNING"), Run());
		Assert.Equal(new[] { "1" }, Engine.LoadedLevels);
		Assert.False(Directory.Exists(Path.Combine(Engine.DataPath, "QCAR")));
		Assert.False(Caching.IsVersionCached("sofiaassetbundle_android", 22));
	}

	// The Danish product speaks Danish.
	[Fact]
	public void DanishBuildSetsDanish()
	{
		Engine.BundleIdentifier = "com.cyteradigitalbooks.cyteracolorandplayda_goo";
		BootScene(false);
		Run();
		Assert.Contains("Setting language to Danish", Engine.Log);
	}

	// A component as the scene holds it: its fields are set before it wakes.
	static T Scene<T>(Action<T> set, GameObject go = null) where T : Component
	{
		go = go ?? new GameObject(typeof(T).Name);
		bool active = go.activeSelf;
		go.SetActive(false);
		var component = go.AddComponent<T>();
		set(component);
		go.SetActive(active);
		return component;
	}

	static List<T> List<T>(params T[] items)
	{
		return new List<T>(items);
	}

	// A room asks for the microphone: an explanation, then the system's prompt; a refusal calls
	// back denied and the next ask uses the denied wording; once allowed it is not asked again.
	[Fact]
	public void PermissionCheckExplainsAsksAndCallsBack()
	{
		var requester = Make<PermissionsRequester>("PermissionsRequester");
		var answers = new List<string>();
		Assert.False(requester.CheckMicrophone(() => answers.Add("granted"), () => answers.Add("denied")));
		Assert.Equal(Localization.Get("MMCH_mic_eduprompt"), AndroidPopUp.Current.Message);
		AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
		AndroidPermissions.Answer("Microphone", false);
		Assert.False(requester.CheckMicrophone(() => answers.Add("granted"), () => answers.Add("denied")));
		Assert.StartsWith("MICROPHONE permissions are required", AndroidPopUp.Current.Message);
		AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
		AndroidPermissions.Answer("Microphone", true);
		Assert.True(requester.CheckMicrophone());
		Assert.Null(AndroidPopUp.Current);
		Assert.Equal(new[] { "denied", "granted" }, answers);
	}

	// The splash plays the jingle, then the home music; once the colouring manager has started it
	// clears Doc's story flags and opens the first menu, and goes a second later.
	[Fact]
	public void SplashPlaysJingleThenOpensFirstMenu()
	{
		ColouringManager.isStarted = false;
		var scenes = Menus();
		scenes.defaultMusic = new[] { Clip("Home") };
		var panel = Make<UIPanel>("SplashPanel");
		var next = Make<UIPanel>("!HomePanel");
		next.gameObject.SetActive(false);
		var splash = Scene<SplashScreenScript>(c => c.mickeyMouseClubhouseClip = Clip("Jingle", 2f), Scene<NGUISwitchMenu>(m => m.nextPanel = next).gameObject);
		splash.transform.parent = panel.transform;
		PlayerPrefs.SetInt("TalkedToLambie", 1);
		Engine.Step();
		Assert.Equal("Jingle", GameObject.Find("DialogueAudioSource").GetComponent<AudioSource>().clip.name);
		Assert.False(scenes.musicSource.isPlaying);
		Engine.RunFor(3f);
		Assert.Equal("Home", scenes.musicSource.clip.name);
		Assert.Equal(1, PlayerPrefs.GetInt("TalkedToLambie"));
		ColouringManager.isStarted = true;
		Engine.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("TalkedToLambie"));
		Assert.True(next.gameObject.activeSelf);
		Assert.False(panel.gameObject.activeSelf);
		Engine.RunFor(1.1f);
		Assert.True(splash == null);
	}

	// The main product's Google Play build, then Doc on Amazon: the settings are worked out once.
	[Fact]
	public void BuildOptionsFromTheBundleId()
	{
		Assert.Equal(BuildOptionData.Project.Container, BuildOptionHolder.GetProject());
		Assert.Equal(BuildOptionData.SKU.GooglePlay, BuildOptionHolder.GetSKU());
		Assert.False(BuildOptionHolder.CheckIfPremium());
		Assert.Equal("KOCHAVA_APP_ID_CONTAINER_GOOGLEPLAY", BuildOptionHolder.GetKochavaKey());
		Assert.Equal("DMO_API_KEY_CONTAINER_GOOGLEPLAY", BuildOptionHolder.GetDMOApiKey());
		Assert.Equal("DMO_SECRET_CONTAINER_GOOGLEPLAY", BuildOptionHolder.GetDMOSecret());
		Assert.Equal(new[] { "mickeyassetbundle_android", "arassetbundle_android", "docassetbundle_android", "sofiaassetbundle_android", "homeassetbundle_android" }, BuildOptionHolder.GetProjectAssetBundleString());
		Engine.BundleIdentifier = "com.example.docamazon";
		Assert.Equal(BuildOptionData.Project.Container, BuildOptionHolder.GetProject());
		BuildOptionHolder.runtimeBuildOption = null;
		Assert.Equal(BuildOptionData.Project.Doc, BuildOptionHolder.GetProject());
		Assert.Equal(BuildOptionData.SKU.Amazon, BuildOptionHolder.GetSKU());
		Assert.True(BuildOptionHolder.CheckIfPremium());
		Assert.Equal("", BuildOptionHolder.GetKochavaKey());
		Assert.Equal(new[] { "docassetbundle_android" }, BuildOptionHolder.GetProjectAssetBundleString());
	}

	// The first marker found decides: Sofia before Doc, the Google Play mark before FTU; the free
	// products bought through Amazon's FTU are premium and share its analytics key.
	[Fact]
	public void BundleIdMarkersDecideInOrder()
	{
		var sofiaDoc = new BuildOptionData("com.example.sofiadocftu_goo");
		Assert.Equal(BuildOptionData.Project.Sofia, sofiaDoc.project);
		Assert.Equal(BuildOptionData.SKU.GooglePlay, sofiaDoc.sku);
		Assert.Equal(BuildOptionData.Project.Mickey, new BuildOptionData("com.example.paintandplay_goo").project);
		var danishFtu = new BuildOptionData("com.cyteradigitalbooks.cyteracolorandplaydaftu");
		Assert.Equal(BuildOptionData.Project.Ixteren, danishFtu.project);
		Assert.True(danishFtu.premiumApp);
		Assert.Equal("DMO_API_KEY_AMAZON_FTU", danishFtu.dmoAnalyticsApiKey);
		var ios = new BuildOptionData("com.example.colorandplay");
		Assert.Equal(BuildOptionData.SKU.IOS, ios.sku);
		Assert.Equal("homeassetbundle_ios", ios.DetermineAssetBundles()[4]);
	}

	// On the main product's Google Play build: objects for other builds go, some move, a button
	// clicks itself, textures switch, platform-only objects go and a free button stands in.
	[Fact]
	public void PerBuildObjectsAreStrippedMovedAndReskinned()
	{
		var container = List(BuildOptionData.Project.Container);
		var none = List<BuildOptionData.SKU>();
		var otherBuild = Scene<DestroyOnProjectAndSKU>(c => { c.projects = List(BuildOptionData.Project.Mickey); c.skus = none; });
		var thisBuild = Scene<DestroyOnProjectAndSKU>(c => { c.projects = container; c.skus = none; });
		var notHere = Scene<DestroyOnProjectAndSKU>(c => { c.projects = container; c.skus = List(BuildOptionData.SKU.GooglePlay); c.reverse = false; });
		var moved = Scene<MoveOnProjectAndSKU>(c => { c.projects = container; c.skus = none; c.moveOffset = Vector3.up; });
		var stays = Scene<MoveOnProjectAndSKU>(c => { c.projects = container; c.skus = none; c.moveOffset = Vector3.up; c.reverse = true; });
		var toggled = new GameObject("Toggled");
		Scene<ToggleOnProjectAndSku>(c => { c.projects = new List<BuildOptionData.Project>(); c.skus = List(BuildOptionData.SKU.GooglePlay); },
			Scene<ToggleOnClick>(c => c.toToggle = new[] { toggled }).gameObject);
		var skin = new Texture2D(2, 2);
		var reskinned = Scene<SwitchTextureOnProjectAndSKU>(c => { c.projects = container; c.skus = none; c.texture = skin; c.reverse = false; }, Make<UITexture>().gameObject);
		var icon = Scene<LoadTextureByProjectAndPlatform>(c => c.androidTextures = new[]
		{
			new ProjectTexture { project = BuildOptionData.Project.Mickey, tex = new Texture2D(2, 2) },
			new ProjectTexture { project = BuildOptionData.Project.Container, tex = skin }
		}, Make<UITexture>().gameObject);
		var iosOnly = Scene<PerPlatformObjectDestroyer>(c => c.supportedPlatform = RuntimePlatform.IPhonePlayer);
		var notOnIos = Scene<PerPlatformObjectDestroyer>(c => { c.supportedPlatform = RuntimePlatform.IPhonePlayer; c.invert = true; });
		var macOnly = Make<DestroyObjectExceptOnMac>();
		SofiaHome.isPremium = false;
		Resources.Add("StartTests/FreeButton", new GameObject("FreeButton"));
		var paid = new GameObject("Paid");
		paid.transform.parent = new GameObject("Buttons").transform;
		paid.transform.position = new Vector3(3, 0, 0);
		Scene<ContainerButtonReplacement>(c => c.pathToButtonPrefab = "StartTests/FreeButton", paid);
		Engine.Step(2);
		Assert.True(otherBuild == null);
		Assert.True(thisBuild != null);
		Assert.True(notHere == null);
		Assert.Equal(Vector3.up, moved.transform.position);
		Assert.Equal(Vector3.zero, stays.transform.position);
		Assert.False(toggled.activeSelf);
		Assert.Same(skin, reskinned.GetComponent<UITexture>().mainTexture);
		Assert.Same(skin, icon.GetComponent<UITexture>().mainTexture);
		Assert.True(iosOnly == null);
		Assert.True(notOnIos != null);
		Assert.True(macOnly == null);
		Assert.False(paid.activeSelf);
		Assert.Equal(new Vector3(3, 0, 0), paid.transform.parent.Find("FreeButton(Clone)").position);
	}

	// The Gallenia edition is hard-wired off: the regular child shows, and a button that asks for
	// the Gallenia mode stores it without turning it on.
	[Fact]
	public void GalleniaSwitchStaysOff()
	{
		Make<GalleniaOrCnPState>();
		var selector = new GameObject("Selector");
		selector.SetActive(false);
		var regular = new GameObject("Regular");
		var gallenia = new GameObject("Gallenia");
		regular.transform.parent = selector.transform;
		gallenia.transform.parent = selector.transform;
		selector.AddComponent<GalleniaOrCnPSelector>();
		Scene<SetGalleniaStateOnClick>(c => c.isGallenia = true).SendMessage("OnClick");
		selector.SetActive(true);
		Assert.True(regular.activeSelf);
		Assert.False(gallenia.activeSelf);
		Assert.False(GalleniaOrCnPState.isGalleniaMode);
	}

	// The version from the build, directly and through the package manager of the Java side.
	[Fact]
	public void VersionLabelsShowTheBuildVersion()
	{
		Engine.Version = "2.5";
		var plain = Scene<DisplayVersion>(c => { }, Make<UILabel>().gameObject);
		var java = Scene<GetVersionNumber>(c => { }, Make<UILabel>().gameObject);
		Engine.Step();
		Assert.Equal("Version 2.5", plain.GetComponent<UILabel>().text);
		Assert.Equal("Version: 2.5", java.GetComponent<UILabel>().text);
		Assert.Equal("1.1", GetBundleVersion.GetAppBundleVersion());
	}

	// One collector lives on; a forced collection comes within seconds, and a panel that opens
	// unloads the colouring bundle.
	[Fact]
	public void MemoryHousekeepingUnloadsAssetsAndBundles()
	{
		GarbageCollector.Instance = null;
		var collector = Make<GarbageCollector>();
		var second = Make<GarbageCollector>();
		var colouring = Make<ColouringManager>();
		colouring.enabled = false;
		var request = UnityEngine.Experimental.Networking.UnityWebRequest.GetAssetBundle("file://" + Server + "/homeassetbundle_android", 22, 0);
		request.Send();
		Engine.RunUntil(() => request.isDone);
		var bundle = colouring.loadedBundle = ((UnityEngine.Experimental.Networking.DownloadHandlerAssetBundle)request.downloadHandler).assetBundle;
		Make<GarbageCollectOnEnable>();
		Engine.Step();
		Assert.True(second == null);
		Assert.True(bundle == null);
		Assert.Null(colouring.loadedBundle);
		Engine.RunFor(4f);
		Assert.Contains("Collecting garbage", Engine.Log);
	}

	// Back clicks an active Back responder, else goes back through a back button, else offers to
	// quit; the Menu key and the quit button quit.
	[Fact]
	public void BackKeyGoesBackOrAsksToQuit()
	{
		var popup = new GameObject("ConfirmQuit");
		Engine.MakeAsset(popup);
		Scene<AndroidAppLifetimeManager>(c => c.confirmQuitPopup = popup);
		var panel = Make<UIPanel>("Panel");
		var toggled = new GameObject("Toggled");
		var responder = Scene<ToggleOnClick>(c => c.toToggle = new[] { toggled }).gameObject;
		responder.AddComponent<EscapeKeyResponder>();
		Back();
		Assert.False(toggled.activeSelf);
		UnityEngine.Object.DestroyImmediate(responder);
		var home = Make<UIPanel>("Home");
		home.gameObject.SetActive(false);
		NGUISwitchMenu.panelHistory = new List<UIPanel> { home };
		var back = Scene<NGUISwitchMenu>(m => m.goBack = true, new GameObject("Back"));
		back.transform.parent = panel.transform;
		Back();
		Assert.True(home.gameObject.activeSelf);
		Assert.False(panel.gameObject.activeSelf);
		Back();
		Assert.Equal(-25f, home.transform.Find("ConfirmQuit(Clone)").localPosition.z);
		Assert.False(Engine.Quit);
		Engine.PressKey(KeyCode.Menu);
		Engine.Step();
		Assert.True(Engine.Quit);
		Engine.Quit = false;
		Make<QuitAppOnClick>().SendMessage("OnClick");
		Assert.True(Engine.Quit);
	}

	static void Back()
	{
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(2);
	}

	// The other Back handlers: a quit box on key up, and an overlay unless a key binding is active.
	[Fact]
	public void BackKeyOpensQuitBoxOrOverlay()
	{
		var popup = new GameObject("ConfirmQuit");
		Engine.MakeAsset(popup);
		Scene<AndroidExitOnEscape>(c => c.confirmQuitPopup = popup);
		var overlay = new GameObject("Overlay");
		overlay.SetActive(false);
		var show = Scene<ShowQuitOverlay>(c => c.quitOverlay = overlay);
		var binding = Make<UIKeyBinding>();
		var panel = Make<UIPanel>();
		Back();
		Assert.Equal(-250f, panel.transform.Find("ConfirmQuit(Clone)").localPosition.z);
		Assert.False(overlay.activeSelf);
		UnityEngine.Object.DestroyImmediate(binding.gameObject);
		Back();
		Assert.True(overlay.activeSelf);
	}

	// Developer aids: a tap on the floor plane near the middle moves the object there; a renderer
	// is visible from a camera that faces it.
	[Fact]
	public void DeveloperAidsMoveOnTapAndTellVisibility()
	{
		Make<FingerGestures>();
		var camera = Make<Camera>();
		camera.transform.position = new Vector3(0, 10, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		var floor = Make<BoxCollider>("Plane");
		floor.size = new Vector3(40, 0.1f, 40);
		var mover = Make<TapToMove>();
		mover.gameObject.AddComponent<TapRecognizer>();
		mover.gameObject.AddComponent<ScreenRaycaster>().Cameras = new[] { camera };
		var spot = new GameObject("Spot");
		spot.transform.position = new Vector3(3, 0, 2);
		Tap(ScreenOf(spot, camera));
		Assert.Equal(3f, mover.transform.position.x, 1);
		Assert.Equal(2f, mover.transform.position.z, 1);
		spot.transform.position = new Vector3(9, 0, 0);
		Tap(ScreenOf(spot, camera));
		Assert.Equal(3f, mover.transform.position.x, 1);
		var seen = Make<MeshRenderer>();
		Assert.True(seen.IsVisibleFrom(camera));
		seen.transform.position = new Vector3(0, 20, 0);
		Assert.False(seen.IsVisibleFrom(camera));
	}

	// A developer aid that matches a model's bones to another's by name: a weighted bone that the
	// other model lacks is passed over, and Start runs to its end.
	[Fact]
	public void BoneMatcherPassesOverABoneTheOtherModelLacks()
	{
		var source = Make<SkinnedMeshRenderer>("Source");
		source.bones = new[] { new GameObject("hip").transform, new GameObject("tail").transform };
		source.sharedMesh = new Mesh { vertices = new Vector3[1], boneWeights = new[] { new BoneWeight { boneIndex0 = 1 } } };
		var copier = Make<UVMeshCopier>();
		copier.srcForUVs = source.gameObject;
		copier.gameObject.AddComponent<SkinnedMeshRenderer>().bones = new[] { new GameObject("hip").transform };
		Engine.Step();
		Assert.Empty(Engine.Exceptions);
		Assert.Equal("2", Engine.Log.Last());
	}

	[Fact]
	public void LoaderSceneJumpsToTheMainScene()
	{
		Make<LoadNewLevel>();
		Engine.Step();
		Assert.Equal(new[] { "MMCHPaintAndPlay" }, Engine.LoadedLevels);
	}
}
