/*
 * Holds a path's waypoint transforms, whose positions the scene and tests read after a
 * PathRandomizer moves them.
 */
using UnityEngine;

[System.Serializable]
public class WaypointsHolder : MonoBehaviour
{
	public Transform[] waypoints;
}
