using UnityEngine;



public class StickerManager : MonoBehaviour {

	public GameObject[] stickerPrefabs;

	// Use this for initialization
	void Start () {
	
	}
	
	void AddSticker() {

		// Always adds the first prefab, as a child of this object.
		NGUITools.AddChild(gameObject, stickerPrefabs[0]);

	}	

	// Update is called once per frame
	void Update () {
	
	}
}
