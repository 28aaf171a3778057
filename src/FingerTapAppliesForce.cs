using UnityEngine;

public class FingerTapAppliesForce : MonoBehaviour {
	
	public float force = 10;
	public bool dragMovesCameraDepth;
	public float dragCameraDepth = 1.0f;
	
	private bool isbeingMoved = false;
	
	//Store reference to the finger being dragged
	int dragFingerIndex = -1;
	
	public AudioClip[] collisionSFX;
	private float spawnTime;
	
	void OnCollisionEnter(Collision collision)
	{
		
		// Collisions within 0.5 s of Start make no sound.
		if(Time.time > spawnTime + 0.5f)
		{
			NGUITools.PlaySoundRandom(collisionSFX);	
		}
		
	}
	
	// Use this for initialization
	void Start () {
		//save the time of the start of the action, so that collisions don't play sounds for
		//up to a few frames after instantiation
		spawnTime = Time.time;
	}
	
	void OnDrag( DragGesture gesture )
	{
		Debug.Log( "Drag gesture detected" ); 
		
		// Only the first finger of the gesture is followed.
		FingerGestures.Finger finger = gesture.Fingers[0];
		
		if(gesture.Phase == ContinuousGesturePhase.Started)
		{
			 Debug.Log("Selection was: "+ (gesture.Selection ? gesture.Selection.name : "none") );
			
			// Drags that begin on another object are ignored, and dragFingerIndex is not set for
			// them.
			if(gesture.Selection != this.gameObject)
				return;
			//start processing the drag when there is a single finger	
			dragFingerIndex = finger.Index;
			// Kinematic and gravity-free, so the body follows MovePosition without physics pulling
			// it away.
			isbeingMoved = true;
			
			//set this object to be kinematic while we're moving it
			GetComponent<Rigidbody>().isKinematic = true;
			
			//set it to not be affected by gravity while we're moving it
			GetComponent<Rigidbody>().useGravity = false;
			
		}
		else if(finger.Index == dragFingerIndex)
		{
			
			if(gesture.Phase == ContinuousGesturePhase.Updated)
			{
				Rigidbody activeRigidBody = GetComponent<Rigidbody>();
							
				// Uses the first camera of the gesture raycaster for both the plane and the
				// projection.
				Camera gestureCamera = gesture.Recognizer.Raycaster.Cameras[0];
				Plane myPlane = new Plane(gestureCamera.transform.forward, gestureCamera.transform.position);
				
				//use camera plane to create a depth distance for finding points in worldspace
				//by projecting back from screenspace - use camera distance, or drag distance
				
				float distance = dragMovesCameraDepth ? dragCameraDepth : myPlane.GetDistanceToPoint(GetComponent<Rigidbody>().transform.position);
				// The z value is a distance along the camera view. Using the current plane
				// distance keeps the depth: an object 5 units in front stays 5 units in front
				// under the finger.
				Vector3 inWorldSpace = gestureCamera.ScreenToWorldPoint(
					new Vector3(gesture.Position.x, gesture.Position.y, distance));
					
				activeRigidBody.MovePosition(inWorldSpace);
			}
			else //if the phase is Canceled or Ended (meaning there are no more fingers)
			{
				dragFingerIndex = -1;
				
				Rigidbody activeRigidBody = GetComponent<Rigidbody>();
				//set it back to become non-kinematic
				activeRigidBody.isKinematic = false;
				activeRigidBody.useGravity = true;
				// Velocity is cleared so the object drops straight down instead of being flung on
				// release.
				activeRigidBody.velocity = Vector3.zero;
				isbeingMoved = false;
			}
		}
	}
}
