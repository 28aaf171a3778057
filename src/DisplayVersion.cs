using UnityEngine;

public class DisplayVersion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a UILabel on the same object.
		gameObject.GetComponent<UILabel>().text = "Version " + Application.version;
	}
}
