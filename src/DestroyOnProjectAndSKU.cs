/*
 * Removes this object in Awake based on the build's project and SKU. Without reverse, it is
 * removed when both match, where an empty list matches anything. With reverse, it is removed when
 * neither list contains the build's value.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyOnProjectAndSKU : MonoBehaviour {
    public List<BuildOptionData.Project> projects;
    public List<BuildOptionData.SKU> skus;
    public bool reverse = true;
	// Use this for initialization
    void Awake()
    {
        BuildOptionData.Project project = BuildOptionHolder.GetProject();
        BuildOptionData.SKU sku = BuildOptionHolder.GetSKU();

        if (!this.reverse) {
            if (projects.Count == 0 || projects.Contains(project)) {
                if (skus.Count == 0 || skus.Contains(sku)) {
                    DestroyImmediate(this.gameObject);
                }
            }
        }
        else if (!projects.Contains(project) && !skus.Contains(sku))
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
