/*
 * Moves a fish along a path, flipping its sprite vertically according to its height at each point,
 * and plays a splash twice after reaching point 0.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections;

using UnityEngine;


public class SkeletonFish : MMPathMovement
{
    public SpriteRenderer spriteRenderer;
    public Animator splash;
    public int delay;
    protected override void Initialization()
    {
        base.Initialization();
    }

    protected override void PointReached()
    {
        // Below local y 1 the sprite is upright; at 1 or above it is upside down.
        if (this.transform.localPosition.y<1)
        {
            spriteRenderer.flipY = false;   
        } else
        {
            spriteRenderer.flipY = true;   
        }


        if(_currentIndex==0)
        {
            StartCoroutine(SplashSequenz());
        }
    }

    IEnumerator SplashSequenz()
    {
        // delay is whole seconds added to the 0.05, and the second splash follows 1.75 seconds
        // after the first.
        yield return new WaitForSeconds(0.05f + delay);
        splash.Play("Splash");
        yield return new WaitForSeconds(1.75f);
        splash.Play("Splash");
    }
}
