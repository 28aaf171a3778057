/*
 * One frame after start, sends OnClick to this object when both the build's project and its SKU
 * match the lists. An empty list matches any value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToggleOnProjectAndSku : MonoBehaviour {

    public List<BuildOptionData.Project> projects;
    public List<BuildOptionData.SKU> skus;

    IEnumerator Start()
    {
        // Waits one frame so that the OnClick arrives after this frame's Start calls have run.
        yield return null;

        BuildOptionData.Project curProj = BuildOptionHolder.GetProject();
        BuildOptionData.SKU curSKU = BuildOptionHolder.GetSKU();

        if (
            projects.Count == 0
            ||
            projects.Contains(curProj)
            )
        {
            if (
                skus.Count == 0
                ||
                skus.Contains(curSKU)
                )
            {
                gameObject.SendMessage("OnClick");
                Debug.Log("Sent message");
            }
        }
    }


}
