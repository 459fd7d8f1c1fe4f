/*
 * Proximity-managed platform that sets both its enable and disable distance to 22 at Start, unless
 * isCustomValue is set.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class PlatformProximity : ProximityManaged
{
    public bool isCustomValue;
    void Start ()
    {
        if(!isCustomValue) {
            EnableDistance = DisableDistance = 22;
        }
    }

}
