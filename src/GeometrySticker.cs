/*
 * Runs a sticker that follows a dragging finger. Over a collider on the "RevealEffect" layer, it
 * sticks to the hit point, faces along the surface normal and becomes a child of that collider.
 * Elsewhere it floats at its current depth in front of the camera, facing the camera. Each switch
 * between these two states plays a sound. When the drag ends away from a surface, the sticker
 * falls and is destroyed.
 */
using System;
using UnityEngine;

public class GeometrySticker : MonoBehaviour
{
	/// <summary>
	/// Set in Start for any object whose name contains "Scarf". A scarf lies flat and scales with
	/// its distance from the pivot of the collider it hits.
	/// </summary>
	private bool isScarf;

	[HideInInspector]
	public GeometrySticker.GeometryStickerId id;
	public float stickerFallDistance = 10f;

	public enum GeometryStickerId
	{
		Holly,
		Scarf,
		Button,
		Coal1,
		Coal2,
		Coal3,
		TwigArm1,
		TwigArm2,
		Carrot,
		Mistletoe
	}

	/// <summary>
	/// Holds the index of the finger that owns this sticker's drag; -1 means no finger owns it.
	/// </summary>
	private int dragFingerIndex = -1;

	/// <summary>
	/// The horizontal distance from the pivot at which a scarf has scale 1. With 0.21, a hit 0.42
	/// from the pivot gives a scale of 2.
	/// </summary>
	public float identityScale = 0.21f;

	/// <summary>
	/// True means the sticker is stuck to a surface. Starting true means the first miss also plays
	/// the sound.
	/// </summary>
	private bool isLocked = true;

	private void Start()
	{
		if (base.transform.name.Contains("Scarf"))
		{
			this.isScarf = true;
		}
	}

	/// <summary>
	/// Used when a sticker is spawned in the middle of a drag that began on the background. It
	/// claims the finger so that later OnDrag phases from that finger move this sticker.
	/// </summary>
	public void PickupDragFromSpawnPlane(DragGesture gesture)
	{
		FingerGestures.Finger finger = gesture.Fingers[0];
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			Debug.Log("Picking up dragGesture from: " + gesture.Selection.name);
			this.dragFingerIndex = finger.Index;
		}
	}



	public void UpdatePosition(FingerGestures_Gesture gesture)
	{
		Camera camera = gesture.Recognizer.Raycaster.Cameras[0];
		Ray ray = camera.ScreenPointToRay(gesture.Position);
		RaycastHit raycastHit;
		// The ray is only tested against the "RevealEffect" layer and has no length limit.
		bool hasHit = Physics.Raycast(ray.origin, ray.direction, out raycastHit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("RevealEffect"));
		if (hasHit)
		{
			// The sticker is unparented first, so the position, rotation and scale below are in
			// world space. Reparenting at the end keeps that world pose.
			base.transform.parent = null;
			if (!this.isLocked)
			{
				NGUITools.PlaySound(TypedSingleton<ColouringManager>.Instance.snowmanStickerStuckClip);
			}
			this.isLocked = true;
			base.transform.position = raycastHit.point;
			Vector3 normal = StickerPinchTwist.interpolatedNormal(raycastHit);
			// Doubling x before normalizing exaggerates the sideways tilt. For example, (0.6, 0.8,
			// 0) becomes about (0.83, 0.55, 0).
			normal.x *= 2f;
			normal.Normalize();
			if (this.isScarf)
			{
				// Dropping the y part keeps a scarf upright around the body. Its scale comes only
				// from the horizontal distance between the hit point and the collider's pivot.
				normal = new Vector3(normal.x, 0f, normal.z).normalized;
				Vector3 hitPointFlat = new Vector3(raycastHit.point.x, 0f, raycastHit.point.z);
				Vector3 pivotFlat = new Vector3(raycastHit.collider.transform.position.x, 0f, raycastHit.collider.transform.position.z);
				Debug.DrawLine(hitPointFlat, pivotFlat, Color.magenta);
				float pivotDistance = Vector3.Distance(hitPointFlat, pivotFlat);
				float scale = pivotDistance / this.identityScale;
				base.transform.localScale = new Vector3(scale, scale, scale);
			}
			base.transform.rotation = Quaternion.LookRotation(normal);
			if (base.transform.parent != raycastHit.collider.transform)
			{
				base.transform.parent = raycastHit.collider.transform;
			}
		}
		else
		{
			if (this.isLocked)
			{
				NGUITools.PlaySound(TypedSingleton<ColouringManager>.Instance.snowmanStickerStuckClip);
			}
			this.isLocked = false;
			base.transform.parent = null;
			// This plane passes through the camera and faces forward, so the distance is the
			// sticker's depth in front of the camera. The sticker keeps that depth while it
			// follows the finger.
			Plane plane = new Plane(camera.transform.forward, camera.transform.position);
			float distanceToPoint = plane.GetDistanceToPoint(base.transform.position);
			Vector3 fingerWorldPos = camera.ScreenToWorldPoint(new Vector3(gesture.Position.x, gesture.Position.y, distanceToPoint));
			base.transform.position = fingerWorldPos;
			Vector3 toCamera = camera.transform.position - fingerWorldPos;
			base.transform.rotation = Quaternion.LookRotation(toCamera);
			base.transform.localScale = Vector3.one;
			if (base.name.Contains("Arm"))
			{
				Vector3 viewportPos = camera.ScreenToViewportPoint(gesture.Position);
				// Arm stickers are turned to face sideways: -90 degrees on the right half of the
				// screen and +90 on the left.
				base.transform.Rotate(0f, (viewportPos.x >= 0.5f) ? -90 : 90, 0f);
			}
		}
	}

	/// <summary>
	/// Only a sticker left off every surface slides down by stickerFallDistance over 2 seconds and
	/// is then destroyed. An attached sticker is kept.
	/// </summary>
	public void ScheduleDestroyIfNotLocked()
	{
		if (!this.isLocked)
		{
			base.transform.localPositionTo(2f, new Vector3(0f, -this.stickerFallDistance, 0f), true);
			UnityEngine.Object.Destroy(base.gameObject, 2f);
		}
	}

	/// <summary>
	/// A Started phase claims the drag only if this object was selected. Later phases count only
	/// for the owning finger: Updated moves the sticker, and any other phase drops it and releases
	/// the finger.
	/// </summary>
	private void OnDrag(DragGesture gesture)
	{
		Debug.Log("Drag gesture detected");
		FingerGestures.Finger finger = gesture.Fingers[0];
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			Debug.Log("Selection was: " + gesture.Selection.name);
			if (gesture.Selection != base.gameObject)
			{
				return;
			}
			this.dragFingerIndex = finger.Index;
		}
		else if (finger.Index == this.dragFingerIndex)
		{
			if (gesture.Phase == ContinuousGesturePhase.Updated)
			{
				this.UpdatePosition(gesture);
			}
			else
			{
				this.ScheduleDestroyIfNotLocked();
				this.dragFingerIndex = -1;
			}
		}
	}
}
