using UnityEngine;

/// <summary>
/// Sofia's path follower: while idle she faces the override target when one is set.
/// </summary>
public class AIPathSofia : AIPath
{
	public Transform alwaysFaceOverrideTransform;

	protected override Transform IdleLookTarget()
	{
		return alwaysFaceOverrideTransform != null ? alwaysFaceOverrideTransform : base.IdleLookTarget();
	}
}
