using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class PathRandomizer : MonoBehaviour
{
    public WaypointsHolder waypointsHolder;
    public Vector3 randomizeArea;

    /// <summary>
    /// Runs as a coroutine and waits one second before offsetting each waypoint once.
    /// </summary>
    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        // Uses a WaypointsHolder on this object when none was assigned.
        if (!waypointsHolder)
            waypointsHolder = (WaypointsHolder) gameObject.GetComponent(typeof(WaypointsHolder));

        if (waypointsHolder.waypoints.Length > 0)
        {
            // Stops before the last waypoint, so the final point never moves, and a single
            // waypoint stays put.
            for (int i = 0;
                 i < waypointsHolder.waypoints.Length - 1;
                 i++)
            {
                // Each axis takes a fresh insideUnitSphere sample in -1..1, so randomizeArea.x = 2
                // shifts x by up to 2 either way.
                float x2 = waypointsHolder.waypoints[i].transform.position.x + Random.insideUnitSphere.x * randomizeArea.x;
                Vector3 pos = waypointsHolder.waypoints[i].transform.position;
                pos.x = x2;
                waypointsHolder.waypoints[i].transform.position = pos;
                float y2 = waypointsHolder.waypoints[i].transform.position.y + Random.insideUnitSphere.y * randomizeArea.y;
                pos = waypointsHolder.waypoints[i].transform.position;
                pos.y = y2;
                waypointsHolder.waypoints[i].transform.position = pos;
                float z2 = waypointsHolder.waypoints[i].transform.position.z + Random.insideUnitSphere.z * randomizeArea.z;
                pos = waypointsHolder.waypoints[i].transform.position;
                pos.z = z2;
                waypointsHolder.waypoints[i].transform.position = pos;
            }
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
