using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A traffic car: it drives along its lane's points at its own speed, facing where it goes.
/// </summary>
public class BP_CarAI : MonoBehaviour
{
    /// <summary>
    /// 1 to 4, from the left edge of the road.
    /// </summary>
    public int lane;
    /// <summary>
    /// The point of the lane that the car drives to next.
    /// </summary>
    public int index;
    /// <summary>
    /// Distance per physics step.
    /// </summary>
    public float speed;

    /// <summary>
    /// 1 walks the lane's points forward, -1 backward.
    /// </summary>
    protected virtual int direction { get { return 1; } }

    public static List<Vector3> PositionsForLane(int lane)
    {
        switch (lane)
        {
            case 1:
                return BP_RoadBuilder.Instance.pointsLane1;
            case 2:
                return BP_RoadBuilder.Instance.pointsLane2;
            case 3:
                return BP_RoadBuilder.Instance.pointsLane3;
            default:
                return BP_RoadBuilder.Instance.pointsLane4;
        }
    }

    void FixedUpdate()
    {
        List<Vector3> points = PositionsForLane(lane);
        float step = speed;
        // A car at the end of the points waits there until the road grows.
        while (index >= 0 && index < points.Count)
        {
            Vector3 target = new Vector3(points[index].x, transform.position.y, points[index].z);
            float gap = Vector3.Distance(transform.position, target);
            if (gap > step)
            {
                transform.rotation = Quaternion.LookRotation(target - transform.position);
                transform.position += (target - transform.position) * (step / gap);
                return;
            }
            transform.position = target;
            step -= gap;
            index += direction;
        }
    }
}
