/*
 * Event argument wrapper carrying a single raycast hit to event subscribers.
 */
using UnityEngine;
using System;

public class CollisionInfo : EventArgs {
	public RaycastHit Hit;
}
