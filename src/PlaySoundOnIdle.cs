/*
 * Plays a random dialogue clip at random intervals between minTime and maxTime seconds.
 */
using UnityEngine;

public class PlaySoundOnIdle : MonoBehaviour {


	public AudioClip[] clips;
	float timer;
	float randTime;
	
	public float maxTime = 10f;
	public float minTime = 1f;
	
	// Use this for initialization
	void Start () {
		// The fixed seed resets Unity's shared random state, so the interval sequence repeats on
		// every run.
		Random.seed = 902929;
		randTime = Random.Range(minTime, maxTime);
	}
	
	void OnEnable()
	{
		// Random.Range never exceeds maxTime, so starting the timer there makes the first Update
		// after enable play at once.
		timer = maxTime;
	}
	
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		if(timer >= randTime)
		{
			randTime = Random.Range(minTime, maxTime);
			timer = 0;
			NGUITools.PlayDialogRandom(clips);
		}	
	}
}
