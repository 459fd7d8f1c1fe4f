/*
 * Keeps water animations in step. The instance marked isMaster registers itself as I, and every
 * other instance restarts its Water state at the master's normalized time when enabled.
 */
using UnityEngine;

public class PlatformWater : MonoBehaviour
{
    public static PlatformWater I;
    public bool isMaster;
    public Animator animator;
    
    void Awake () {
        if( isMaster )
        {
            I = this;
        }
    }

    public float GetTime () {
        // Reads I's animator, not this instance's.
        return I.animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    void OnEnable () {
        if(!isMaster && I!=null){
            animator.StopPlayback();
            animator.Play("Water", -1, I.GetTime());
        }
    }
}
