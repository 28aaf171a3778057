/*
 * Describes one build variant of the app, a product line (Project) paired with a store target
 * (SKU), and derives from that pair the scene list, the platform-suffixed asset bundle names and
 * the analytics keys. The string constructor parses a bundle identifier into project and SKU by
 * substring search, then fills the premium flag and the three keys, all of which read those two
 * fields. The other two constructors make a bare entry or a copy for the editor-side list kept by
 * BuildOptionHolder. The tutorial and path-matching methods edit or test that stored data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Marked serializable so Unity can store instances inside the BuildOptionHolder asset's list.
/// </summary>
[System.Serializable]
public class BuildOptionData
{
    /// <summary>
    /// Product line, chosen by DetermineProjectFromBundle, with Container as the fallback when
    /// nothing matches.
    /// </summary>
    public enum Project
    {
        Container,
        Mickey,
        Sofia,
        Doc,
        Ixteren
    }

    /// <summary>
    /// Store target; an identifier not recognised as Google Play or Amazon is treated as IOS.
    /// </summary>
    public enum SKU
    {
        GooglePlay,
        IOS,
        Amazon,
        AmazonFTU
    }

    public Project project;
    public SKU sku;
    public string bundleId;
    public string versionId;
    public string shortVersionId;
    public string buildLocation;
    public bool autoRun;
    public bool splitOBB;
    public bool premiumApp;
    public bool lightweight;
    public string kochavaKey;
    public string dmoAnalyticsApiKey;
    public string dmoAnalyticsSecret;
    /// <summary>
    /// Edited through AddEmptyTutorial and RemoveTutorial; it can be null until the first add.
    /// </summary>
    public List<string> streamingTutorials;
    public string iconName;

    /// <summary>
    /// Starts empty rather than null; the bare and string constructors leave it that way.
    /// </summary>
    public string iconLocation = string.Empty;

    /// <summary>
    /// Builds runtime options from a bundle identifier, and buildPath must be non-null because both
    /// parsers lower-case it. Example: an identifier containing "paintandplay_goo" gives Mickey and
    /// GooglePlay, so it is premium and gets the Mickey Google Play keys.
    /// </summary>
    public BuildOptionData(string buildPath)
    {
        this.project = DetermineProjectFromBundle(buildPath);
        this.sku = DetermineSKUFromBundle(project,buildPath);
        Debug.Log("using: " + project.ToString() + ":" + sku.ToString());

        // Premium is false only for Container or Ixteren builds outside Amazon FTU; every other
        // product line, and any AmazonFTU build, is premium. Example: a Ixteren Google Play build
        // is not premium, a Ixteren AmazonFTU build is.
        premiumApp = (project == Project.Container || project == Project.Ixteren) && sku != SKU.AmazonFTU ? false : true;

        // The three lookups switch on project and sku, so they must run after both are assigned
        // above.
        kochavaKey = DetermineKochavaKey();
        dmoAnalyticsApiKey = DetermineDMOApiKey();
        dmoAnalyticsSecret = DetermineDMOSecret();
    }

    /// <summary>
    /// Bare entry used when the holder has no stored option for a pair; every other field keeps its
    /// default: null strings, false flags and an empty iconLocation.
    /// </summary>
    public BuildOptionData(Project project,SKU sku)
    {
        this.project = project;
        this.sku = sku;
    }

    /// <summary>
    /// streamingTutorials is assigned, not copied, so the copy and the source share one list object
    /// and edits through either show in both.
    /// </summary>
    public BuildOptionData(BuildOptionData toClone)
    {
        this.project = toClone.project;
        this.sku = toClone.sku;
        this.bundleId = toClone.bundleId;
        this.versionId = toClone.versionId;
        this.shortVersionId = toClone.shortVersionId;
        this.buildLocation = toClone.buildLocation;
        this.splitOBB = toClone.splitOBB;
        this.autoRun = toClone.autoRun;
        this.premiumApp = toClone.premiumApp;
        this.lightweight = toClone.lightweight;
        this.iconLocation = toClone.iconLocation;
        this.streamingTutorials = toClone.streamingTutorials;
        this.iconName = toClone.iconName;
    }

    /// <summary>
    /// The checks run in a fixed order on a lower-cased string, and the first hit wins. An
    /// identifier holding both "sofia" and "doc" is Sofia, and "paintandplay_goo" maps to Mickey,
    /// not Ixteren. With no match the result is Container.
    /// </summary>
    private Project DetermineProjectFromBundle(string buildPath)
    {
        string check = buildPath.ToLower();
        if (check.Contains("sofia"))
            return Project.Sofia;
        else if (check.Contains("doc"))
            return Project.Doc;
        else if (check.Contains("mmch") || check.Contains("paintandplay_goo"))
            return Project.Mickey;
        else if (check.Contains("colorandplayda"))
            return Project.Ixteren;
        else
            return Project.Container;
    }

    /// <summary>
    /// Order matters: "_goo" is tested before "ftu", and "ftu" before "amazon". An identifier
    /// containing both "amazon" and "ftu" therefore becomes AmazonFTU, and one with none of the
    /// three is IOS.
    /// </summary>
    private SKU DetermineSKUFromBundle(Project p,string buildPath)
    {
        string check = buildPath.ToLower();

        if (check.Contains("_goo"))
            return SKU.GooglePlay;
        else if (check.Contains("ftu"))
            return SKU.AmazonFTU;
        else if (check.Contains("amazon"))
            return SKU.Amazon;
        else
            return SKU.IOS;
    }




    /// <summary>
    /// Creates the list on first use, then appends a blank entry for the editor to fill in.
    /// </summary>
    public void AddEmptyTutorial()
    {
        if(streamingTutorials == null)
        {
            streamingTutorials = new List<string>();
        }
        streamingTutorials.Add(string.Empty);
    }

    /// <summary>
    /// Drops the last entry; a null or empty list is left unchanged.
    /// </summary>
    public void RemoveTutorial()
    {
        if (streamingTutorials == null || streamingTutorials.Count == 0)
            return;

        streamingTutorials.RemoveAt(streamingTutorials.Count - 1);
    }

    /// <summary>
    /// Matches by ordinal substring search against bundleId, so bundleId must be non-null, and an
    /// empty bundleId matches any path.
    /// </summary>
    public bool MatchesBuildPath(string buildpath)
    {
        if(this.sku == SKU.Amazon) //<--- FTU gets wrapped into the full amazon build, the only way to differ is to search for "ftu" in the name
        {
            // The "FTU" test is case-sensitive, unlike the lower-cased checks used when parsing.
            return (buildpath.Contains(this.bundleId) && !buildpath.Contains("FTU"));
        }
        else
        {
            return buildpath.Contains(this.bundleId);
        }
    }

    #region scene bundle determination
    /// <summary>
    /// Each call returns a new array, and every list starts with the bootstrap scene. The default
    /// branch runs only for a Project value outside the enum and gives an empty array.
    /// </summary>
    public string[] DetermineScenes()
    {

        switch (this.project)
        {
            case Project.Container:
                return GetContainerScenes();
            case Project.Sofia:
                return GetSofiaScenes();
            case Project.Doc:
                return GetDocScenes();
            case Project.Mickey:
                return GetMickyScenes();
            case Project.Ixteren:
                return GetIxterenScenes();
            default:
                return new string[0];
        }
    }

    private string[] GetContainerScenes()
    {
        // Two entries; the trailing comma adds no element.
        return new string[]{"Assets/BootStrap.unity",
                               "Assets/Scenes/AR_scene.unity",
                               
                };
    }
    private string[] GetSofiaScenes()
    {
        return new string[]{"Assets/BootStrap.unity",
                               "Assets/Scenes/SofiaHome.unity"};
    }

    private string[] GetDocScenes()
    {
        return new string[]{"Assets/BootStrap.unity",
                                 "Assets/Scenes/DocHome.unity"};
    }

    private string[] GetMickyScenes()
    {
        return new string[]{"Assets/BootStrap.unity",
                               "Assets/Scenes/MickeyHome.unity"};
    }

    private string[] GetIxterenScenes()
    {
        return new string[]{"Assets/BootStrap.unity",
                                "Assets/Scenes/MMCHPaintAndPlay.unity",
                                 "Assets/Scenes/AR_scene.unity",
                };
    }
    #endregion

    /// <summary>
    /// Picks the product line's base bundle names, then appends the platform suffix to each.
    /// Example: Ixteren on Amazon gives arassetbundle_android and homeassetbundle_android.
    /// </summary>
    public string[] DetermineAssetBundles()
    {
        switch (this.project)
        {
            case Project.Container:
                return ApplyBuildTypeToBundle(GetContainerBundles());
            case Project.Sofia:
                return ApplyBuildTypeToBundle(GetSofiaBundles());
            case Project.Doc:
                return ApplyBuildTypeToBundle(GetDocBundles());
            case Project.Mickey:
                return ApplyBuildTypeToBundle(GetMickeyBundles());
            case Project.Ixteren:
                return ApplyBuildTypeToBundle(GetIxterenBundles());
            default:
                return new string[0];
        }
    }


    /// <summary>
    /// Only IOS gets "_ios"; GooglePlay, Amazon and AmazonFTU all get "_android". The array is
    /// changed in place and returned. Suffixes don't pile up across calls because each
    /// Get...Bundles method builds a fresh array every time.
    /// </summary>
    private string[] ApplyBuildTypeToBundle(string[] bundles)
    {
        string platform;
        if(sku == SKU.IOS)
        {
            platform = "_ios";
        }
        else
        {
            platform = "_android";
        }

        for(int i = 0; i < bundles.Length; i++)
        {
            bundles[i] += platform;
        }

        return bundles;
    }

    /// <summary>
    /// The union of every other product line's bundles: five names in all.
    /// </summary>
    private string[] GetContainerBundles()
    {
        return new string[]{ "mickeyassetbundle", 
                             "arassetbundle", 
                             "docassetbundle",
                             "sofiaassetbundle",
                             "homeassetbundle"};
    }
    private string[] GetSofiaBundles()
    {
        return new string[] { "sofiaassetbundle" };
    }

    private string[] GetDocBundles()
    {
        return new string[] { "docassetbundle" };
    }

    private string[] GetMickeyBundles()
    {
        return new string[] { "mickeyassetbundle" };
    }

    private string[] GetIxterenBundles()
    {
        return new string[] { "arassetbundle",
                                 "homeassetbundle" };
    }

    #region kochava and DMO
    /// <summary>
    /// For Amazon and AmazonFTU the inner break and then the outer break lead to the error log
    /// below. Every Amazon-store build therefore ends with an empty key; only GooglePlay and IOS
    /// builds have one.
    /// </summary>
    private string DetermineKochavaKey()
    {
        switch (this.project)
        {
            case Project.Container:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "KOCHAVA_APP_ID_CONTAINER_GOOGLEPLAY";
                    case SKU.IOS:
                        return "KOCHAVA_APP_ID_CONTAINER_IOS";
                }
                break;
            case Project.Doc:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "KOCHAVA_APP_ID_DOC_GOOGLEPLAY";
                    case SKU.IOS:
                        return "KOCHAVA_APP_ID_DOC_IOS";
                }
                break;
            case Project.Mickey:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "KOCHAVA_APP_ID_MICKEY_GOOGLEPLAY";
                    case SKU.IOS:
                        return "KOCHAVA_APP_ID_MICKEY_IOS";
                }
                break;
            case Project.Sofia:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "KOCHAVA_APP_ID_SOFIA_GOOGLEPLAY";
                    case SKU.IOS:
                        return "KOCHAVA_APP_ID_SOFIA_IOS";
                }
                break;
            case Project.Ixteren:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "KOCHAVA_APP_ID_IXTEREN_GOOGLEPLAY";
                    case SKU.IOS:
                        return "KOCHAVA_APP_ID_IXTEREN_IOS";
                }
                break;
        }

        // Reached only through a break. Callers such as BuildOptionHolder.GetKochavaKey then
        // receive the empty string.
        Debug.LogError("No Kochava key found for project: " + project.ToString() + " sku: " + sku.ToString());
        return string.Empty;
    }

    /// <summary>
    /// Only Container and Ixteren have an AmazonFTU key, and it is the same key for both. Plain
    /// Amazon builds of any product line, and AmazonFTU builds of the others, get an empty string
    /// after an error log.
    /// </summary>
    private string DetermineDMOApiKey()
    {
        // Worked case: Doc on AmazonFTU breaks out and ends at the error log, while Container on
        // AmazonFTU returns the shared FTU key.
        switch (this.project)
        {
            case Project.Container:
                switch (this.sku)
                {
                    case SKU.AmazonFTU:
                        return "DMO_API_KEY_AMAZON_FTU";
                    case SKU.Amazon:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_API_KEY_CONTAINER_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_API_KEY_CONTAINER_IOS";
                }
                break;
            case Project.Doc:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_API_KEY_DOC_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_API_KEY_DOC_IOS";
                }
                break;
            case Project.Mickey:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_API_KEY_MICKEY_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_API_KEY_MICKEY_IOS";
                }
                break;
            case Project.Sofia:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_API_KEY_SOFIA_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_API_KEY_SOFIA_IOS";
                }
                break;
            case Project.Ixteren:
                switch (this.sku)
                {
                    case SKU.AmazonFTU:
                        return "DMO_API_KEY_AMAZON_FTU";
                    case SKU.Amazon:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_API_KEY_IXTEREN_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_API_KEY_IXTEREN_IOS";
                }
                break;
        }

        // Reached only through a break, after which the field is set to an empty string.
        Debug.LogError("No DMO key found for project: " + project.ToString() + " sku: " + sku.ToString());
        return string.Empty;
    }

    /// <summary>
    /// Same pattern as the API key lookup: one shared AmazonFTU secret for Container and Ixteren,
    /// and nothing for plain Amazon builds.
    /// </summary>
    private string DetermineDMOSecret()
    {
        // Branches like the API key lookup, so a project and SKU pair either has both a key and a
        // secret or has neither.
        switch (this.project)
        {
            case Project.Container:
                switch (this.sku)
                {
                    case SKU.AmazonFTU:
                        return "DMO_SECRET_AMAZON_FTU";
                    case SKU.Amazon:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_SECRET_CONTAINER_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_SECRET_CONTAINER_IOS";
                }
                break;
            case Project.Doc:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_SECRET_DOC_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_SECRET_DOC_IOS";
                }
                break;
            case Project.Mickey:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_SECRET_MICKEY_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_SECRET_MICKEY_IOS";
                }
                break;
            case Project.Sofia:
                switch (this.sku)
                {
                    case SKU.Amazon:
                    case SKU.AmazonFTU:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_SECRET_SOFIA_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_SECRET_SOFIA_IOS";
                }
                break;
            case Project.Ixteren:
                switch (this.sku)
                {
                    case SKU.AmazonFTU:
                        return "DMO_SECRET_AMAZON_FTU";
                    case SKU.Amazon:
                        break;
                    case SKU.GooglePlay:
                        return "DMO_SECRET_IXTEREN_GOOGLEPLAY";
                    case SKU.IOS:
                        return "DMO_SECRET_IXTEREN_IOS";
                }
                break;
        }

        // Reached only through a break, after which the secret field is set to an empty string.
        Debug.LogError("No DMO secret found for project: " + project.ToString() + " sku: " + sku.ToString());
        return string.Empty;
    }
    #endregion
}
