/*
 * Floating platform that bobs and tilts under Chubby. Each physics step, FixedUpdate feeds
 * Chubby's offset from the pivot into Impact to build tilt drift, and gives a downward Push on the
 * first step he is on. It then springs the height back toward startLevel and turns the drift into
 * a clamped rotation. charOnPlatform is kept for other components and is cleared on the first step
 * without Chubby.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Feedbacks;

public class PlatformSinkable : SurfaceModifier
{
    public float MAX_ANGLE = 0.2f;
    public const float MAX_VEL = 0.02f;
    public const float MAX_MOVE = 0.002f;
    public float startLevel;
    public float angle;
    public bool hasLimit = true;
    public bool isTiltable = true;
    
    public float sensitiveness = 2000;
    public float drift;
    public float vy = -0.03f;
    public float pivot;
    private int pushCooldown;
    private EdgeCollider2D edgeCollider;
    public MMFeedbacks feedback;
    public Character charOnPlatform;
    protected bool SfxIsBusy = false;
    
    // Use this for initialization
    void Start ()
    {
        edgeCollider = GetComponent<EdgeCollider2D>();
        // The rest height sits 0.1 below the placed height, so the platform settles slightly after
        // it starts.
        startLevel = gameObject.transform.localPosition.y-0.1f;
        pivot = GetComponent<SpriteRenderer>().bounds.center.x;
    }

    public void Push (float impactY) {
        // pushCooldown counts down once per unpaused FixedUpdate, so pushes come at least 30
        // physics steps apart.
        if(pushCooldown > 0) return;
        pushCooldown = 30;
        // A limited platform sunk more than 0.3 below rest takes no further push.
        if(!hasLimit || gameObject.transform.localPosition.y > startLevel - 0.3f){
            vy += impactY;
        }
        if(!SfxIsBusy) {
            if(feedback != null) feedback.PlayFeedbacks();
            StartCoroutine(IsBusy());
        }
        
    }

    public void Impact(float x, float weight = 1.0f) {
        // Example: an offset of 2 with sensitiveness 2000 adds 0.001, and drift is kept within
        // 0.002 either way.
        float delta = x / sensitiveness;

        drift += (delta*weight);
        drift = Mathf.Clamp(drift, -MAX_MOVE, MAX_MOVE);
    }

    private IEnumerator IsBusy()
    {
        SfxIsBusy = true;
        yield return new WaitForSeconds(1);
        SfxIsBusy = false;
    }

    protected void FixedUpdate()
    {
        if(Time.timeScale == 0) return;
        bool hasImpuls = false;
        foreach(SurfaceModifierTarget target in _targets) {
            _controller = target.TargetController;
            if(_controller != null && _controller.GetComponent<Chubby>() != null){
                Impact(pivot - _controller.transform.localPosition.x);
                hasImpuls = true;
                // update variable character on platform is available to other components
                if(charOnPlatform == null) {
                    charOnPlatform = _controller.GetComponent<Character>();
                    Push(-0.012f);
                }
                
            }
        }
        if(charOnPlatform != null && !hasImpuls){
            charOnPlatform = null;
        }

        // Sideways force on the rider, opposite in sign to the tilt.
        AddedForce.x = -1*transform.rotation.z*2;

        float level = gameObject.transform.localPosition.y;

        // Below rest the spring is twice as stiff, and an upward speed over 0.005 loses 15% per
        // step; e.g. 0.2 below rest adds 0.001 to vy.
        float div = 200.0f;
        if(level < startLevel)
        {
            if(vy > 0.005f) vy*=0.85f;
        } else {
            div = 400;
        }
        

        float f = (level-startLevel)/div;

        vy -= f;

        
        // clamp the movement
        vy = Mathf.Clamp(vy, -MAX_VEL, MAX_VEL);
        
        Vector3 pos = this.gameObject.transform.localPosition;
        pos.y += vy;

        this.gameObject.transform.localPosition = pos;
        if (transform.rotation.z < 0)
        {
            // Nudges the drift back toward level before the 0.95 decay.
            drift+=0.0005f;
        } else if (transform.rotation.z > 0)
        {
            drift-=0.0005f;
        }
        drift*=0.95f;

        angle+=drift;
        angle = Mathf.Clamp(angle, -MAX_ANGLE, MAX_ANGLE);

        Quaternion newRot = transform.rotation;
        newRot.z = angle;
        transform.rotation = newRot;
        
        // Lowers the collider by a quarter of the tilt, e.g. 0.05 at an angle of 0.2.
        edgeCollider.offset = new Vector2(0,-(Mathf.Abs(angle)/4));
        
        if(pushCooldown > 0) pushCooldown -- ; 
        
    }
}
