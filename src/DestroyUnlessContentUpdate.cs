/*
 * Keeps this object only when the active content update equals activeInUpdate. With invert set, it
 * is kept only when they differ.
 */
using UnityEngine;

public class DestroyUnlessContentUpdate : MonoBehaviour {

    public MMCHUpdateManager.UpdateName activeInUpdate;
    public bool invert;
	// Use this for initialization
	void Awake () {
        MMCHUpdateManager m = MMCHUpdateManager.instance;
        // With no update manager present, the current update counts as None.
        MMCHUpdateManager.UpdateName currentUpdate = MMCHUpdateManager.UpdateName.None;
        if (m != null) {
            currentUpdate = MMCHUpdateManager.instance.currentActiveUpdate;
        }

        bool wrongContentUpdate = activeInUpdate != currentUpdate;
        if (invert) {
            wrongContentUpdate = !wrongContentUpdate;
        }
        if (wrongContentUpdate)
            Destroy(this.gameObject);
	}
}
