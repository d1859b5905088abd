using UnityEngine;

/// <summary>
/// Traffic that drives the player's way.
/// </summary>
public class TransformCarControllerAI : BP_CarAI
{
    /// <summary>
    /// Moves to a neighbouring lane: the edge lanes have one, the middle lanes take either at
    /// random. The car then steers over to the new lane's points.
    /// </summary>
    public void DecideLaneChanging()
    {
        if (lane == 1)
        {
            lane = 2;
        }
        else if (lane == 4)
        {
            lane = 3;
        }
        else
        {
            lane += Random.Range(0, 2) == 0 ? -1 : 1;
        }
    }
}
