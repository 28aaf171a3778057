using UnityEngine;

public class AnimFrameCounter : MonoBehaviour
{
	public GameObject	shotPrefab;
	public GameObject	shotPrefabSimpleTrail;
	public Transform[]  shotOrigins;
	public Vector3[] 	shotDirs;
	public float		frameNum;
	public float		normTime;
	
	public float  		frameCount;
	private bool		shotFired;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Animator animator = this.GetComponent<Animator>();
		
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
		

		normTime = stateInfo.normalizedTime;		
		AnimationClip myClip=clipInfo[0].clip;
		
		// Clip length in frames, e.g. 30 fps times a 2 second clip gives 60. A looping clip at
		// normTime 2.25 then wraps to frame 15.
		frameCount=myClip.frameRate*myClip.length;		
		
		//this is the normalized time, which is 0-1. Multiply by the frameCount to get current frame number
		frameNum=Mathf.Repeat(normTime, 1.0f)*frameCount;
	}
	
	// an Animation Event on the shot fire will call this function with an int from 1 to 4. Note - we decrement it to a 0-3 base, because the shotOrigins
	//and shotDirs arrays are set up with that format.
	public void ShotFire(int shotNum)
	{
		// shotNum must be from 1 to the length of shotOrigins and shotDirs, or the index falls
		// outside them.
		int thisShotNum = shotNum - 1;

		GameObject thisProjectile = Instantiate(shotPrefabSimpleTrail, shotOrigins[thisShotNum].position, default(Quaternion)) as GameObject;
		IronmanTrailMover projectile = thisProjectile.GetComponent<IronmanTrailMover>();
		projectile.direction = shotDirs[thisShotNum];
	}
}
