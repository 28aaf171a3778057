using UnityEngine;

public class LoadNewLevel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Application.LoadLevel("MMCHPaintAndPlay");
	}
}
