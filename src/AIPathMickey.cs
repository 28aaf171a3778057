using UnityEngine;

/// <summary>
/// Mickey's and Minnie's path follower. The clubhouse has a path graph for each room: bit 0 of the
/// mask is the kitchen's graph, bit 1 the living room's (see ClubhouseRoomRotator).
/// </summary>
public class AIPathMickey : AIPath
{
	public int graphMask = -1;
}
