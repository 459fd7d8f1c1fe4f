/*
 * Extends the engine's walking AI with two moods. When enabled near the player, it repeats a cycle
 * of standing and looking for two seconds, then walking for four. A Pinku death nearby makes it
 * angry: it runs at runSpeed, stops turning at walls and keeps turning toward the player, then
 * after about four seconds calms down and starts a new look cycle. It counts itself on stage and,
 * on death, records itself as the last kill.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PinkuMom : AIWalk
{
    public static PinkuMom I;

    public bool isLooking;
    public int _lookingParameter;

    public float walkSpeed = 0.5f;
    public float runSpeed = 2.5f;
    public bool isAngry;
    public int _angryParameter;

    Coroutine co_look;

    /// <summary>
    /// base.Start runs first, then one is added to the shared on-stage count.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        MISGameManager.enemyOnStage++;
    }

    protected SpriteRenderer _spriteRenderer;
    protected AIWalk _AIWalk;

    protected override void Initialization()
    {
        base.Initialization();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _health.OnDeath = onDeath;

        _character._animator.AddAnimatorParameterIfExists("Looking", out _angryParameter, AnimatorControllerParameterType.Bool, _character._animatorParameters);
        _character._animator.AddAnimatorParameterIfExists("Angry", out _angryParameter, AnimatorControllerParameterType.Bool, _character._animatorParameters);

    }
    protected override void OnEnable()
    {
        if (Chubby.I != null)
        {
            // The look cycle starts only if the player exists and is within 14 units when this
            // component is enabled.
            if (Vector3.Distance(Chubby.I.transform.position, this.transform.position) <= 14)
            {
                co_look = StartCoroutine(LookSequence());
            }
        }
        base.OnEnable();
    }

    IEnumerator LookSequence()
    {
        // Loops until isAngry is set; SetAngry also stops this coroutine directly through co_look.
        while (isAngry == false)
        {
            isLooking = true;

            _characterHorizontalMovement.MovementForbidden = true;
            _character._animator.UpdateAnimatorBool("Looking", isLooking);

            yield return new WaitForSeconds(2f);
            _characterHorizontalMovement.MovementForbidden = false;
            isLooking = false;
            _character._animator.UpdateAnimatorBool("Looking", isLooking);

            yield return new WaitForSeconds(4f);
        }
    }

    public void CheckPinku(Pinku pinku)
    {
        if (isAngry == false)
        {
            // Only a Pinku death within 7 units triggers anger, and only when not already angry,
            // so anger sequences are not stacked.
            if (Vector3.Distance(this.transform.position, pinku.transform.position) <= 7)
            {
                SetAngry();
            }
        }
    }

    public void SetAngry()
    {
        if (co_look != null)
        {
            StopCoroutine(co_look);
            co_look = null;
        }

        isLooking = false;
        _character._animator.UpdateAnimatorBool("Looking", isLooking);

        // Speed switches to runSpeed and ResetHorizontalSpeed is called. Wall turning is turned
        // off, so FixedUpdate decides the facing.
        _characterHorizontalMovement.WalkSpeed = runSpeed;
        _characterHorizontalMovement.ResetHorizontalSpeed();
        isAngry = true;
        _character._animator.UpdateAnimatorBool("Angry", isAngry);
        ChangeDirectionOnWall = false;
        StartCoroutine(AngrySequence());
    }

    /// <summary>
    /// Timeline after SetAngry: 0.05 s of movement, 0.5 s frozen, 3.5 s running, then ResetAngry.
    /// After a further 0.1 s, a new look cycle starts whatever the player's distance.
    /// </summary>
    IEnumerator AngrySequence()
    {
        yield return new WaitForSeconds(0.05f);
        _characterHorizontalMovement.MovementForbidden = true;
        yield return new WaitForSeconds(0.5f);
        _characterHorizontalMovement.MovementForbidden = false;
        yield return new WaitForSeconds(3.5f);
        ResetAngry();

        yield return new WaitForSeconds(0.1f);
        co_look = StartCoroutine(LookSequence());

    }

    /// <summary>
    /// Restores walkSpeed and wall turning and clears the Angry animator bool.
    /// </summary>
    public void ResetAngry()
    {
        _characterHorizontalMovement.WalkSpeed = walkSpeed;
        _characterHorizontalMovement.ResetHorizontalSpeed();
        isAngry = false;
        _character._animator.UpdateAnimatorBool("Angry", isAngry);
        ChangeDirectionOnWall = true;
    }

    void FixedUpdate()
    {
        // While angry, facing is checked each physics step and flipped whenever the player is on
        // the other side. For example, with the player at x 3 and the mom at x 5 facing right, it
        // turns left.
        if (isAngry && Chubby.I != null)
        {
            if (Chubby.I.transform.position.x < transform.position.x && _character.IsFacingRight ||
                Chubby.I.transform.position.x > transform.position.x && !_character.IsFacingRight)
            {
                ChangeDirection();
            }
        }
    }
    /// <summary>
    /// Records the last kill and raises enemyKilled without any slide-kill count or PinkuMom
    /// notice; the body is lifted 1.6 units rather than 0.4.
    /// </summary>
    void onDeath()
    {
        Chubby.I.lastKilledEnemy = this.gameObject;
        MISGameManager.enemyKilled++;



        _spriteRenderer.flipY = true;
        this.gameObject.transform.localScale = new Vector3(2, 1, 1);
        var pos = transform.position;
        pos.y += 1.6f;
        transform.position = pos;
    }
}
