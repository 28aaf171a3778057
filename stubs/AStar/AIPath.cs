// Stand-in for A* Pathfinding Project's AIPath, in the maker's modified copy (an outside library,
// not served by any registry): a small working replacement that walks straight paths.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// No navigation graph ships with the scenes, so the path is the straight line to the target: the
// character walks it at its speed, turns to face where it goes, slows near the end and, once
// there, faces what the maker's idle flags say. Its CharacterController moves it when it has one.
public class AIPath : MonoBehaviour
{
	// Within this distance of the path's end the target is reached.
	const float endReachedDistance = 0.2f;
	// How fast the character turns: the share of the turn made in one second.
	const float turningSpeed = 5f;

	static FieldInfo lambieInstance;

	public Transform target;
	public float speed = 3f;
	// Kept for the path's waypoints; a straight path has no waypoint before its end.
	public float pickNextWaypointDist = 2f;
	public float forwardLook = 1f;
	// Within this distance of the end the character slows down.
	public float slowdownDistance = 0.6f;
	// Whether the character moves along its path, and whether it looks for a new path to the
	// target (else it keeps the last one).
	public bool canMove = true;
	public bool canSearch = true;
	// The maker's additions: what the character faces while idle, first lookAtTarget, else the
	// camera or Lambie.
	public Transform lookAtTarget;
	public bool alwaysFaceCameraWhenIdle;
	public bool alwaysFaceLambieWhenIdle;

	// The end of the path found last, and whether the character has got there.
	protected Vector3? pathEnd;
	protected bool targetReached;

	// Called once the character reaches the end of its path.
	public virtual void OnTargetReached()
	{
	}

	protected virtual void Update()
	{
		// A search finds a new path once the target has moved or the character is away from it.
		Vector3 away = target != null ? target.position - transform.position : Vector3.zero;
		away.y = 0f;
		if (canSearch && target != null && (pathEnd != target.position || away.magnitude > endReachedDistance))
		{
			pathEnd = target.position;
			targetReached = false;
		}
		if (!canMove)
		{
			return;
		}
		Vector3 velocity = Vector3.zero;
		Vector3 toEnd = pathEnd.HasValue ? pathEnd.Value - transform.position : Vector3.zero;
		toEnd.y = 0f;
		float distance = toEnd.magnitude;
		if (!targetReached && pathEnd.HasValue)
		{
			if (distance <= endReachedDistance)
			{
				targetReached = true;
				OnTargetReached();
			}
			else
			{
				float step = speed * Mathf.Clamp01(distance / slowdownDistance);
				velocity = toEnd * (Mathf.Min(step, distance / Time.deltaTime) / distance);
				Turn(toEnd);
			}
		}
		var controller = GetComponent<CharacterController>();
		if (controller != null)
		{
			controller.SimpleMove(velocity);
		}
		else
		{
			transform.position += velocity * Time.deltaTime;
		}
		if (velocity == Vector3.zero)
		{
			var look = IdleLookTarget();
			if (look != null)
			{
				var toLook = look.position - transform.position;
				toLook.y = 0f;
				Turn(toLook);
			}
		}
	}

	// What the character faces while idle, or null.
	protected virtual Transform IdleLookTarget()
	{
		if (lookAtTarget != null)
		{
			return lookAtTarget;
		}
		if (alwaysFaceCameraWhenIdle && Camera.main != null)
		{
			return Camera.main.transform;
		}
		return alwaysFaceLambieWhenIdle ? Lambie() : null;
	}

	void Turn(Vector3 direction)
	{
		if (direction.sqrMagnitude > 1e-6f)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), turningSpeed * Time.deltaTime);
		}
	}

	// Lambie as the project finds her: LambieSL_GameController.instance.
	static Transform Lambie()
	{
		if (lambieInstance == null)
		{
			var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("LambieSL_GameController")).FirstOrDefault(t => t != null);
			lambieInstance = type?.GetField("instance", BindingFlags.Public | BindingFlags.Static);
		}
		var lambie = lambieInstance?.GetValue(null) as Component;
		return lambie != null ? lambie.transform : null;
	}
}
