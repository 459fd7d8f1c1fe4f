/*
 * Moves along a path and plays its feedbacks at its own position, with intensity 1, on reaching
 * path point index 2.
 */
using MoreMountains.Feedbacks;
using MoreMountains.Tools;

using UnityEngine;
using UnityEngine.UI;

public class Orca : MMPathMovement
{
    public int pathCnt;
    // variables
    public MMFeedbacks feedback;

    protected override void PointReached()
    {
        base.PointReached();
        if (_currentIndex==2)
        {
            feedback?.PlayFeedbacks(transform.position, 1f);
        }
    }
}
