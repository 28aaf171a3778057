using UnityEngine;

/// <summary>
/// Each frame, copies the target sprite's alpha onto this label so the text fades with it.
/// </summary>
public class ConnectTextColorToUISprite : MonoBehaviour {

	public UISprite targetSprite;
	
	// Use this for initialization
	void Start () {
		SetTransparency();
	}
	
	// Update is called once per frame
	void Update () {
		SetTransparency();
	}

	void SetTransparency()
	{
		this.GetComponent<UILabel>().alpha= targetSprite.alpha;
	}
}
