using UnityEngine;

public class Platform : MonoBehaviour {
    public PLATFORM_SURFACE surface = PLATFORM_SURFACE.SNOW;
}
