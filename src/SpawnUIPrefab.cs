/*
 * Instantiates the named asset as a child, with identity local transform and this object's layer,
 * whenever it is enabled without one. It destroys that child on every disable, since
 * shouldUnspawnOnDisable always returns true.
 */
using UnityEngine;

public class SpawnUIPrefab : MonoBehaviour
{
    public string prefabName;

    GameObject spawnRoot;

    public static bool shouldUnspawnOnDisable()
    {
        return true;
    }

    void OnEnable()
    {
        // spawnRoot will persist between enables


        if (spawnRoot == null)
        {
            GameObject prefab = ColouringManager.GetAsset(prefabName) as GameObject;
            spawnRoot = Instantiate(prefab);
            Transform spawnTransform = spawnRoot.transform;

            spawnTransform.parent = transform;
            spawnTransform.localPosition = Vector3.zero;
            spawnTransform.localRotation = Quaternion.identity;
            spawnTransform.localScale = Vector3.one;

            // Only the root takes the layer; children of the instance keep their own.
            spawnRoot.layer = gameObject.layer;

        }
    }

    void OnDisable()
    {
        if (shouldUnspawnOnDisable())
        {
            if (spawnRoot != null)
            {
                Destroy(spawnRoot);
                spawnRoot = null;
            }
        }
    }
}
