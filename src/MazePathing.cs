/*
 * Moves this object through the waypoints in order, while a LineRenderer draws the whole route
 * once. Each enable returns the object to the position it had on its first enable and starts the
 * TracePath coroutine again. Disabling the object stops that coroutine.
 */
using UnityEngine;
using System.Collections;

public class MazePathing : MonoBehaviour {
	
	public LineRenderer line;
	public Transform[] waypoints;
	private int currentWaypoint;
	private bool mazeComplete;
	/// <summary>
	/// Vector3.one marks a start position that has not been captured yet; the first enable replaces
	/// it.
	/// </summary>
	Vector3 initPos = Vector3.one;
	bool isInit = true;
	
	public bool useAnimation = true;
	public float speedMod = 0.1f;
	
	void OnEnable()
	{
		//It needs to get enabled first to initialize since it's moved to inactive at the start, then it can be disabled again afterwards.
		if(isInit)
		{
			line.SetVertexCount(waypoints.Length);
			for(int i = 0; i < waypoints.Length; i++)
			{
				line.SetPosition(i, waypoints[i].position);
			}
			isInit = false;
		}
		//Queen Minnie's audio gets triggered on reenable
		else if(GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().Play();
		}
		if(initPos == Vector3.one)
		{
			initPos = transform.position;
		}
		mazeComplete = false;
		currentWaypoint = 0;
		// Returns the object to its start on every enable, so each run walks the route from the
		// beginning.
		transform.position = initPos;
		
		// The coroutine is started by name so that StopCoroutine("TracePath") in OnDisable can
		// stop it.
		StartCoroutine("TracePath");
		if(useAnimation)
		{
			GetComponent<Animator>().Play("Walk");
		}
	}
	
	IEnumerator TracePath()
	{
		while(mazeComplete == false)
		{
			Debug.Log("Tracing maze");
			Vector3 startPos = transform.position;
			float dist = Vector3.Distance(startPos, waypoints[currentWaypoint].position);
			float progressToPoint = 0;
			while(transform.position != waypoints[currentWaypoint].position)
			{
				Debug.Log("Moving to waypoint " + currentWaypoint);
				SmoothLookAt.LookAtSmooth(transform, waypoints[currentWaypoint].position, 2);

				// This moves about speedMod units per second. For example, with dist 5 and
				// speedMod 0.1, progress grows by 0.02 per second, so the move takes 50 seconds.
				progressToPoint += Time.deltaTime / dist * speedMod; 
				// Lerp clamps progress at 1, so the position lands exactly on the waypoint and the
				// inner loop ends.
				transform.position = Vector3.Lerp(startPos, waypoints[currentWaypoint].position, progressToPoint);
				yield return null;
			}
			if(currentWaypoint < waypoints.Length-1)
			{
				currentWaypoint++;
				yield return null;
			}
			else
			{
				Debug.Log("Maze Complete!");
				mazeComplete = true;
			}
		}
		if(useAnimation)
		{
			GetComponent<Animator>().Play("Default");
		}
	}

	void OnDisable()
	{
		StopCoroutine("TracePath");
	}
}
