using UnityEngine;

public class LateResizeScrollBar : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		Vector3 temp = transform.localScale;
		temp.x = 40;
		temp.y = 40;
		transform.localScale = temp;
		
	}
}
