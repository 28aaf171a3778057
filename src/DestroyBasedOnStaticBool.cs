using UnityEngine;

public class DestroyBasedOnStaticBool : MonoBehaviour {

    public static readonly bool destroyMe = false;
	// Use this for initialization
    void OnEnable()
    {

        if (DestroyBasedOnStaticBool.destroyMe)
        {
            // Destroy finishes at the end of the frame, so deactivating first hides the object at
            // once.
            gameObject.SetActive(false);
            Destroy(this.gameObject);
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
