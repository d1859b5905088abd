/*
 * When an AI car enters this trigger, it jumps 40 points ahead along its lane's position list.
 */
using UnityEngine;

public class BP_ResetAI : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var carAI = other.GetComponentInParent<BP_CarAI>();
        if (carAI != null)
        {
            carAI.index += 40;
            carAI.transform.position = BP_CarAI.PositionsForLane(carAI.lane)[carAI.index];
        }
    }
}
