using UnityEngine;

public class StreamedPropertyPanelSet : MonoBehaviour {
    // Use this for initialization
    void Start () {
    
    }

    // Update is called once per frame
    void Update () {
    
    }
    /// <summary>
    /// Only logs; the panels are not changed here.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("Disabling streamed property panels");
    }
}
