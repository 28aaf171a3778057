using UnityEngine;

public class DestroyObjectExceptOnMac : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Kept only in the macOS player; the editor destroys it too.
        if (Application.platform != RuntimePlatform.OSXPlayer)
            Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
