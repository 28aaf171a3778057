using UnityEngine;

public class LateResizeScrollBar : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		Vector3 scale = transform.localScale;
		scale.x = 40;
		scale.y = 40;
		transform.localScale = scale;
		
	}
}
