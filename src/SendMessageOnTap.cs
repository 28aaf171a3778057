/*
 * Forwards a tap on this object to a target as a named message, listening to EasyTouch taps only
 * while enabled.
 */
using UnityEngine;

public class SendMessageOnTap : MonoBehaviour
{
	public GameObject target;
	public string message;

	#region UnityFunctions
	void OnEnable(){
		EasyTouch.On_SimpleTap += OnTap;
	}
	void OnDisable(){
		EasyTouch.On_SimpleTap -= OnTap;
	}
	#endregion

	#region FingerEvents
	protected virtual void OnTap(Gesture gesture){

		if( !gesture.pickObject )
			return;
		
		if( gesture.pickObject == gameObject ){
			// DontRequireReceiver lets a target without that method ignore it instead of logging
			// an error.
			target.SendMessage( message , SendMessageOptions.DontRequireReceiver );
		}
	}
	#endregion
}
