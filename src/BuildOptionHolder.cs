/*
 * Keeps the editor's list of build options, one per project and SKU pair, in a ScriptableObject
 * asset. It also offers static getters for the running app. Editor code reads or creates entries
 * with GetSpecificData and stores edits with Save. All getters share one static
 * runtimeBuildOption, built on first access from the app's bundle identifier and reused
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildOptionHolder : ScriptableObject
{
    public const string BUILD_OPTION_HOLDER_PATH = "Assets/BuildData/BuildOptions.asset";
    public const string BUILD_OPTION_ANDROID_ICON_PATH = "Assets/BuildData/ProjectIcons/Android/"; 
    public const string BUILD_OPTION_IOS_ICON_PATH = "Assets/BuildData/ProjectIcons/iOS/";
    public List<BuildOptionData> data;

    /// <summary>
    /// A linear search returns the first match. A miss appends a bare entry, so even a lookup can
    /// grow the list. data must be non-null.
    /// </summary>
    public BuildOptionData GetSpecificData(BuildOptionData.Project p, BuildOptionData.SKU sku)
    {
        foreach (BuildOptionData option in data)
        {
            if (option.project == p && option.sku == sku)
                return option;
        }

        //if we get here, make a new option and add it to our list
        BuildOptionData newOption = new BuildOptionData(p,sku);
        data.Add(newOption);
        return newOption;
    }

    public void Save(BuildOptionData newData)
    {
        BuildOptionData baseData = GetSpecificData(newData.project, newData.sku);

        // IndexOf cannot return -1 here, because GetSpecificData either found this very object or
        // just added it, and BuildOptionData compares by reference.
        int idx = data.IndexOf(baseData);
        // Stores a copy, so later edits to newData's plain fields don't reach the saved entry; the
        // tutorial list is still shared.
        data[idx] = new BuildOptionData(newData);
    }

    #region get functions - these functions are for use with the lowest level settings classes to work off of the in build data
    #region MISCELLANEOUS
    public static bool CheckIfPremium()
    {
        if (runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

        return runtimeBuildOption.premiumApp;
    }
    #endregion
    #region project and SKU determination
    public static BuildOptionData.Project GetProject()
    {
        if (runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

        return runtimeBuildOption.project;
    }

    public static BuildOptionData.SKU GetSKU()
    {
        if (runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

        return runtimeBuildOption.sku;
    }
    #endregion
    #region dmo and kochava keys
    public static string GetKochavaKey()
    {
        if (runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

        // Logs only whether a key is present, never the key itself.
        Debug.Log("kochava key set: " + !string.IsNullOrEmpty(runtimeBuildOption.kochavaKey));
        return runtimeBuildOption.kochavaKey;
    }
    public static string GetDMOApiKey()
    {
        if (runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

        return runtimeBuildOption.dmoAnalyticsApiKey;
    }

    public static string GetDMOSecret()
    {
        if (runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

        return runtimeBuildOption.dmoAnalyticsSecret;
    }
    #endregion
    #region asset bundles
    public static string[] GetProjectAssetBundleString()
    {
        if(runtimeBuildOption == null)
            GenerateRunTimeBuildOption(Application.persistentDataPath);

       return runtimeBuildOption.DetermineAssetBundles();
    }
    #endregion
    #endregion

    #region runtime data
    /// <summary>
    /// Public, so code can set it before any getter runs to replace the parsed values; once it is
    /// non-null, it is never rebuilt.
    /// </summary>
    public static BuildOptionData runtimeBuildOption;

    private static void GenerateRunTimeBuildOption(string buildpath)
    {
        // Parses the app's bundle identifier; BuildOptionData's string constructor holds the
        // mapping to project, SKU, premium flag and keys.
        runtimeBuildOption = new BuildOptionData(EtceteraBindingExtensions.GetAppBundleIdentifier());
    }
    #endregion
}
