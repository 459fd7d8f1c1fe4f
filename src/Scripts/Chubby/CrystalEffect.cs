/*
 * Destroys its own game object as soon as OnAnimationFinished is called.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

using UnityEngine;


public class CrystalEffect : MonoBehaviour
{
    public Animator animator;

    public void OnAnimationFinished()
    {
        Destroy(this.gameObject);
    }
}
