/*
 * Marks a platform with a surface type; SNOW is the only type and the default.
 */
using UnityEngine;

public enum PLATFORM_SURFACE { SNOW }

public class Platform : MonoBehaviour {
    public PLATFORM_SURFACE surface = PLATFORM_SURFACE.SNOW;
}
