/*
 * Creates and removes one level object under this spawner. For asset-bundle prefabs, SpawnMe
 * starts a coroutine that loads the root prefab either asynchronously from the loaded bundle or
 * through ColouringManager.GetAsset, then instantiates it as a child and records it. Any other
 * spawn type loads the named scene instead. DestroyMe removes the level, and
 * GetActiveSimpleSpawner finds the one spawner currently holding a level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleSpawner : MonoBehaviour
{
    public enum SpawnType
    {
        Prefab,
        SceneLoad,
        AssetBundlePrefab
    };
    public SpawnType spawnType = SpawnType.Prefab;

    public string levelName, levelRootName, assetBundleName;

    public GameObject easyTouchPrefab;

    public UIPanel inGameUI;


    /// <summary>
    /// Set while a prefab load is in progress, so a second SpawnMe during the asynchronous bundle
    /// load does not create a second level.
    /// </summary>
    private bool spawningLevel = false;


    GameObject spawnedObject = null;

    public GameObject GetSpawnedObject()
    {
        return spawnedObject;
    }

    public bool SpawnMe()
    {
        // Returns true whenever no level was recorded before the call, including while a load is
        // still running or when a scene load follows.
        bool justSpawned = spawnedObject == null;
        StartCoroutine(SpawnMeInternal());
        return (justSpawned);
    }

    IEnumerator SpawnMeInternal()
    {
        if (inGameUI)
        {
            NGUITools.SetActive(inGameUI.gameObject, true);
        }

        Debug.Log("Calling spawn on " + NGUITools.GetHierarchy(gameObject));

        // The first active UICamera is switched off while spawning and re-enabled at the end of
        // the spawn path.
        UICamera disabledUICamera = NGUITools.FindActive<UICamera>()[0];
        NGUISwitchMenuOverride.SetUICameraEnable(disabledUICamera, false);

        if (spawnedObject == null && !spawningLevel)
        {
            spawningLevel = true;

            GameObject go;

            if (spawnType == SpawnType.AssetBundlePrefab)
            {
                if (ColouringManager.useBundlesInEditor)
                {
                    Debug.Log("getting bundle for resource request");
                    AssetBundle bundle =  TypedSingleton<ColouringManager>.Instance.GetLoadedAssetBundle();
                    AssetBundleRequest request = bundle.LoadAssetAsync(levelRootName, typeof(GameObject));
                    yield return request;
                    Debug.Log("successfully retrieved resource");
                    GameObject prefab = request.asset as GameObject;
                    go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                    go.AddComponent<EditorLoadBundleShaders>();
                }
                else
                {
                    GameObject prefab = ColouringManager.GetAsset(levelRootName) as GameObject;
                    go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                    go.AddComponent<EditorLoadBundleShaders>();
                }
                
            }
            else
            {
                Debug.Log("loading level..." + levelName);
                // A scene load replaces the loaded scenes and exits the coroutine, so
                // spawnedObject stays null for the Prefab and SceneLoad types.
                UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
                yield break;
            }

            if(go == null)
            {
                Debug.LogError("Disaster: Didn't spawn level");
            }
            
            go.transform.parent = transform;

            spawnedObject = go;

            Debug.Log("Spawned object level: " + levelName);

            // Only bundle-spawned levels receive a copy of easyTouchPrefab as a child.
            if (spawnType == SpawnType.AssetBundlePrefab)
            {
                NGUITools.AddChild(spawnedObject, easyTouchPrefab);
            }

            spawningLevel = false;
        }

        NGUISwitchMenuOverride.SetUICameraEnable(disabledUICamera, true);
    }

    public void DestroyMe()
    {
        if (spawnedObject != null)
        {
            Destroy(spawnedObject);
        }
        // Cleared even when nothing was spawned, so GetSpawnedObject returns null and a later
        // SpawnMe loads afresh.
        spawnedObject = null;

        if (inGameUI)
        {
            inGameUI.gameObject.SetActive(false);
        }

        System.GC.Collect();
    }

    public static SimpleSpawner GetActiveSimpleSpawner()
    {
        SimpleSpawner[] spawners = NGUITools.FindActive<SimpleSpawner>();
        List<SimpleSpawner> activeSpawners = new List<SimpleSpawner>();
        foreach (SimpleSpawner spawner in spawners)
        {
            if (spawner.GetSpawnedObject() != null)
            {
                activeSpawners.Add(spawner);
            }
        }

        // Zero active spawners, or two or more (logged as an error), both give null; only exactly
        // one is returned.
        if (activeSpawners.Count >= 2)
        {
            Debug.LogError("Something is very wrong - there are 2 active spawners");
        }
        else if (activeSpawners.Count == 1)
        {
            return activeSpawners[0];
        }

        return null;
    }

}
