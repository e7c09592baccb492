/*
 * After a one-second delay, shifts waypoints by a random per-axis offset scaled by randomizeArea,
 * using a WaypointsHolder on the same object when none is assigned.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class PathRandomizer : MonoBehaviour
{
    public WaypointsHolder waypointsHolder;
    public Vector3 randomizeArea;

    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        if (!waypointsHolder)
            waypointsHolder = gameObject.GetComponent<WaypointsHolder>();

        if (waypointsHolder.waypoints.Length > 0)
        {
            // The last waypoint is left out, so the path's end stays fixed; with a single waypoint
            // nothing moves.
            for (int i = 0;
                 i < waypointsHolder.waypoints.Length - 1;
                 i++)
            {
                Vector3 pos = waypointsHolder.waypoints[i].transform.position;
                // Each axis draws a fresh unit-sphere point, so the factor lies in -1..1;
                // randomizeArea.x of 4 gives an x shift within ±4.
                pos.x += Random.insideUnitSphere.x * randomizeArea.x;
                pos.y += Random.insideUnitSphere.y * randomizeArea.y;
                pos.z += Random.insideUnitSphere.z * randomizeArea.z;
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
