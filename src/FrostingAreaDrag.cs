/*
 * Forwards every drag delta this object receives to the first active CupcakeController found at
 * Start.
 */
using UnityEngine;

public class FrostingAreaDrag : MonoBehaviour {

    private CupcakeController cupcakes;
	
	// Use this for initialization
	void Start () {
		cupcakes = NGUITools.FindActive<CupcakeController>()[0];
	}
	
	void OnDrag(Vector2 delta)
	{	
		cupcakes.OnIcingDrag(delta);		
		
	    if(UICamera.lastHit.collider != GetComponent<Collider>())
	       return;
	}
}
