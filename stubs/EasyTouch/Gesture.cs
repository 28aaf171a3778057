// Stand-in for EasyTouch 3's Gesture (an outside library, not served by any registry): what an
// EasyTouch event tells its handlers.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public int fingerIndex;
	public int touchCount;
	public float deltaPinch;
	public EasyTouch.SwipeType swipe;
	public GameObject pickObject;
}
