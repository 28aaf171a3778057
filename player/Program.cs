// The Unity player's part for the boot scene: the build's settings, the scene's objects, and frames
// until BootStrap has loaded the next level, answered as a user on a new install would answer.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Engine.BundleIdentifier = "com.example.colorandplay_goo";
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "colorandplay-player");
		Engine.PackageFile = Path.Combine(AppContext.BaseDirectory, "package.apk");
		AssetBundleAmpsLoader.rootServerUrl = "file://" + Path.Combine(AppContext.BaseDirectory, "content") + "/";
		Engine.Reset();

		new GameObject("BootStrap").AddComponent<BootStrap>().labelToUpdate = new GameObject("LoadingLabel").AddComponent<UILabel>();
		new GameObject("PermissionsRequester").AddComponent<PermissionsRequester>();
		new GameObject("UICamera").AddComponent<UICamera>();
		new GameObject("MMCHUpdateManager").AddComponent<MMCHUpdateManager>();
		new GameObject("SceneManager").AddComponent<SceneManager>().sceneDescriptions = new SceneManager.SceneDescription[0];
		var mickey = new GameObject("MickeyPanel").AddComponent<UIPanel>();
		mickey.gameObject.SetActive(false);
		var menu = new GameObject("SwitchMenu").AddComponent<NGUISwitchMenu>();
		menu.nextPanel = mickey;
		menu.transform.parent = new GameObject("LoadingPanel").AddComponent<UIPanel>().transform;
		var loader = new GameObject("AssetBundleAmpsLoader").AddComponent<AssetBundleAmpsLoader>();
		loader.assetBundles = new[] { "mickeyassetbundle", "arassetbundle", "docassetbundle", "sofiaassetbundle", "homeassetbundle" };
		loader.downloadProgressBar = Bar();
		loader.secondaryProgressBar = Bar();
		loader.switchMenuForLoading = menu;

		Engine.RunUntil(() =>
		{
			AndroidPopUp.Current?.Answer(AndroidDialogResult.YES);
			if (AndroidPermissions.Prompts.Count > 0)
			{
				AndroidPermissions.Answer(AndroidPermissions.Prompts[0], true);
			}
			return Engine.LoadedLevels.Count > 0;
		});
		Engine.Step();
	}

	// A progress bar under the object that shows and hides it.
	static UITexture Bar()
	{
		var bar = new GameObject("ProgressBar").AddComponent<UITexture>();
		bar.transform.parent = new GameObject("Progress").transform;
		return bar;
	}
}
