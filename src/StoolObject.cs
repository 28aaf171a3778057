/*
 * Starts the doc stool interaction when this object is tapped, nothing else is currently tapped,
 * and the exam camera is in the Deco quadrant.
 */
using UnityEngine;

public class StoolObject : MonoBehaviour {
	
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}
	
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}

	void OnTap(Gesture gesture)
	{
		if(!gesture.pickObject)
			return;

		if (gesture.pickObject != gameObject)
			return;

        Debug.Log("Starting doc stool interaction");

		if (!ExamRoomCamera.instance.CurrentTappedObject && ExamRoomCamera.instance.CurrentQuadrant == ExamRoomCamera.Quadrant.Deco)
			DocSL_GameController.instance.StartStoolInteraction();
	}
}
