using UnityEngine;

/// <summary>
/// Has empty Start and Update, so attaching it does nothing.
/// </summary>
public class PlayIntroLogoMovie : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
