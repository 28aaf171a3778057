/*
 * Extends the inspector-set page-to-model map in Awake with one entry for each child of each AR
 * root. PageNames must line up with arRoots by index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct PTM_Data
{
    public string PageName;
    public string ModelName;
}

public class PageToModelMap : MonoBehaviour {

    
    public GameObject[] arRoots;
    public string[] PageNames;

    public PTM_Data[] map;

	void Awake()
    {
        List<PTM_Data> entries = new List<PTM_Data>(map);

        for (int i = 0; i < arRoots.Length; ++i )
        {
            for (int j = 0; j < arRoots[i].transform.childCount; ++j)
            {
                PTM_Data newData;
                // Numbering starts at 1, so a root named "Book" in PageNames with two children
                // adds "Book1" and "Book2", mapped to those children's names.
                newData.PageName = PageNames[i] + (j + 1).ToString();
                newData.ModelName = arRoots[i].transform.GetChild(j).name;
                entries.Add(newData);
            }
        }
        map = entries.ToArray();


    }
}
