/*
 * Drives the player on top of the engine's Character and CorgiController. Each frame it forces
 * running when speed and steady input allow it, decides when a slide starts or ends, and mirrors
 * the sliding and flip state into animator bools. Sliding lowers friction through frictionOverride
 * and makes the player invulnerable and damaging on touch. It keeps the HUD hearts in step with
 * Health by hooking its OnHit, OnRevive and OnDeath delegates, and on death it stops the music and
 * timer before handing over to MISGameManager. The static instance and counters are read and
 * written by the enemy and effect scripts.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine.UI;

public class Chubby : MonoBehaviour
{
    public bool active = true;

    /// <summary>
    /// Set in Awake so that other scripts, such as HitEffect and Pinku, can reach the player
    /// through Chubby.I from their Start or later.
    /// </summary>
    public static Chubby I;

    public Text debugSpeed;
    public GameObject lastKilledEnemy;
    public Text slideKillCounter;

    public bool isSliding;
    public int _slidingParameter;

    public bool hasFlipped;
    public int _flippingParameter;

    public bool IsDancing;
    public int _dancingParameter;
    public int _damageParameter;

    /// <summary>
    /// resultHealth mirrors the last known health count. slideKills is reset to zero in Start and
    /// raised by Pinku.onDeath while the player is sliding.
    /// </summary>
    public static int resultHealth;
    public static int slideKills;
    public Health health;
    public GameObject hud_health;

    public SpriteRenderer spriteRenderer;
    public CorgiController controller;
    public Character character;
    public DamageOnTouch damageOnTouch;
    public TrailRenderer trail;
    public ParticleSystem snowParticle;
    public ParticleSystem snowLandingParticle;
    public bool showSnowParticle = true;

    protected InputManager _inputManager;
    protected CharacterRun _characterRun;
    protected float _horizontalInput;
    protected float _horizontalInputLast;

    public float runStartSpeed = 5.99f;

    public GameObject flip;

    public bool SurfaceModifier_addForce = false;
    public Vector2 lastSpeed;
    public float slideFrictionFactor = 0.9f;

    private bool lastFlipX;

    private const int MAX_HEALTH = 6;

    void Awake()
    {
        I = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        hud_health = GameObject.Find("HUD_Health");

        slideKills = 0;

        slideKillCounter.gameObject.SetActive(false);

        lastFlipX = spriteRenderer.flipX;

        _inputManager = character.LinkedInputManager;
        _characterRun = gameObject.GetComponent<CharacterRun>();


        // Assigning with = replaces any handler already set on these delegates rather than adding
        // to it.
        health.OnHit = ReduceHealth;
        health.OnRevive = InitHealth;
        health.OnDeath = ZeroHealth;

        InitHealth();

        damageOnTouch.enabled = false;

        character._animator.AddAnimatorParameterIfExists("Sliding", out _slidingParameter, AnimatorControllerParameterType.Bool, character._animatorParameters);
        character._animator.AddAnimatorParameterIfExists("Flipped", out _flippingParameter, AnimatorControllerParameterType.Bool, character._animatorParameters);
        character._animator.AddAnimatorParameterIfExists("Dancing", out _dancingParameter, AnimatorControllerParameterType.Bool, character._animatorParameters);
    }

    // Update is called once per frame
    void Update()
    {
        _horizontalInput = _inputManager.PrimaryMovement.x;

        // Running is forced only when horizontal speed exceeds runStartSpeed, the stick is pushed,
        // and the input equals last frame's value. Any change in input, for example from 1 to 0.8,
        // releases the forced run for that frame.
        if (Mathf.Abs(controller.Speed.x) > runStartSpeed && _horizontalInput != 0f && _horizontalInputLast == _horizontalInput)
        {
            _characterRun.ForceRun(true);
        }
        else
        {
            _characterRun.ForceRun(false);

        }

        _horizontalInputLast = _horizontalInput;

        // debugSpeed is optional; when assigned, it shows the absolute horizontal speed rounded to
        // two decimals, so 6.237 appears as 6.24.
        if (debugSpeed != null)
        {
            debugSpeed.text = System.Math.Round(Mathf.Abs(controller.Speed.x),2).ToString();
        }

        // Slide checks stop once active is cleared, as ShowDancing does.
        if (active)
        {
            CheckSliding();
            character._animator.UpdateAnimatorBool("Sliding", isSliding);

        }
    }

    void LateUpdate()
    {
        lastSpeed = controller.Speed;

        if (active)
        {
            // A change in spriteRenderer.flipX is caught here, after Update. It is recorded, and
            // DoFlipping is restarted so the flip flag stays set for 0.3 seconds after the latest
            // turn.
            if (lastFlipX != spriteRenderer.flipX)
            {

                lastFlipX = !lastFlipX;
                hasFlipped = true;
                character._animator.UpdateAnimatorBool("Flipped", hasFlipped);
                if (co_flip != null)
                {
                    StopCoroutine(co_flip);
                }
                co_flip = StartCoroutine(DoFlipping());
            }
        }

        // The flip child gets a rotation built from raw quaternion components: all zero by
        // default, with the y component set to -180 when flipX is set.
        Quaternion rot = new Quaternion(0,0,0,0);
        if (spriteRenderer.flipX)
        {
            rot.y = -180;
        }

        flip.transform.rotation = rot;

        // Friction lowered by a slide is cleared once the character is not sliding and has either
        // landed or just turned. This also covers slides that ended in water, where CheckSliding
        // leaves the friction in place.
        if (!isSliding && controller.frictionOverride > 0f)
        {
            if (hasFlipped || controller.State.IsGrounded)
            {
                print("reset friction");
                controller.frictionOverride = 0f;
            }
        }
    }

    IEnumerator LogOutput()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            print(controller.Speed);
        }
    }

    /// <summary>
    /// Stops sliding and its friction, turns off the per-frame checks through active, and forbids
    /// walking, jumping, crouching and looking up.
    /// </summary>
    public void ShowDancing()
    {
        active = false;
        isSliding = false;
        controller.frictionOverride = 0f;
        character._animator.UpdateAnimatorBool("Sliding", isSliding);
        print("ShowDancing");
        GetComponent<CharacterHorizontalMovement>().MovementForbidden = true;
        GetComponent<CharacterJump>().AbilityPermitted = false;
        GetComponent<CharacterCrouch>().AbilityPermitted = false;
        GetComponent<CharacterLookUp>().AbilityPermitted = false;
    }

    Coroutine co_flip;
    /// <summary>
    /// Keeps hasFlipped true for 0.3 seconds, then clears it along with the Flipped animator bool.
    /// </summary>
    IEnumerator DoFlipping()
    {
        hasFlipped = true;
        yield return new WaitForSeconds(0.3f);
        hasFlipped = false;
        character._animator.UpdateAnimatorBool("Flipped", hasFlipped);
    }



    /// <summary>
    /// Resets to three hearts. With MAX_HEALTH at 6, the loop visits containers 1 to 5, so
    /// containers 1 to 3 become Active and 4 to 5 become Locked. This also runs on revive through
    /// OnRevive.
    /// </summary>
    public void InitHealth()
    {
        int num = 3;
        resultHealth = num;
        health.InitialHealth = health.MaximumHealth = num;

        HeartContainer heart;

        for (int i = 1;i<MAX_HEALTH;i++)
        {
            heart = GetContainerByNum(i);

            if (i <= num)
            {
                heart.ChangeStatus(HeartStatus.Active, true);
            }
            else
            {
                heart.ChangeStatus(HeartStatus.Locked, true);
            }
        }
    }

    public void CollectHealth()
    {
        // GetHealth runs first so that IncreaseHealth reads the raised CurrentHealth; going from 2
        // to 3 lights container 3.
        health.GetHealth(1, this.gameObject);
        IncreaseHealth();
    }

    public void ReduceHealth()
    {
        print("ReduceHealth "+ health.CurrentHealth);
        // The container one above the current health is emptied, so with CurrentHealth at 2 after
        // a hit, container 3 turns Empty.
        GetContainerByNum(health.CurrentHealth + 1).ChangeStatus(HeartStatus.Empty, false);
        resultHealth = health.CurrentHealth;
        StartCoroutine(ResetDamage());
    }

    /// <summary>
    /// Clears the Damage trigger half a second after a hit so it does not stay pending in the
    /// animator.
    /// </summary>
    IEnumerator ResetDamage()
    {
        yield return new WaitForSeconds(0.5f);
        character._animator.ResetTrigger("Damage");
    }

    public void IncreaseHealth()
    {

        GetContainerByNum(health.CurrentHealth).ChangeStatus(HeartStatus.Active, false);
        resultHealth = health.CurrentHealth;
    }

    public void ZeroHealth()
    {
        // If death happens while grounded on a moving platform, MovingPlatformDeathHack switches
        // gravity off for the next 20 frames.
        if (controller.State.IsGrounded && controller.StandingOnCollider!=null)
        {
            print("Death OnAMovingPlatform " + controller.State.OnAMovingPlatform);
            if (controller.State.OnAMovingPlatform)
            {
                StartCoroutine(MovingPlatformDeathHack());
            }
        }

        HeartContainer heart;
        // Every container up to MaximumHealth that is still Active is emptied; the Locked ones are
        // left as they are.
        for (int i = 1; i <= health.MaximumHealth; i++)
        {
            heart = GetContainerByNum(i);
            if (heart.status == HeartStatus.Active)
            {
                heart.ChangeStatus(HeartStatus.Empty, true);
            }
        }

        MISBackgroundMusic.I.StopMusic();
        TimerCounter.I.StopTimer();

        LevelManager.Instance.GetComponent<ProximityManager>().enabled = false;

        // Invoke finds GameOver by its name, so renaming that method silently stops the hand-off
        // to MISGameManager.
        Invoke("GameOver", 2.5f);

    }

    IEnumerator MovingPlatformDeathHack()
    {
        int frm = 20;
        while (frm>0)
        {
            // GravityActive(false) is repeated once per frame rather than set a single time.
            controller.GravityActive(false);
            frm--;
            yield return null;
        }
    }

    Coroutine co_slideKill;
    /// <summary>
    /// Restarting the coroutine on each call keeps the counter visible for one second after the
    /// latest slide kill.
    /// </summary>
    public void ShowSlideKills()
    {
        if (co_slideKill != null)
        {
            StopCoroutine(co_slideKill);
        }
        co_slideKill = StartCoroutine(SlideKillAni());
    }

    IEnumerator SlideKillAni()
    {
        slideKillCounter.gameObject.SetActive(true);
        slideKillCounter.text = slideKills.ToString();
        yield return new WaitForSeconds(1f);
        slideKillCounter.gameObject.SetActive(false);
    }

    void GameOver()
    {
        MISGameManager.I.GameOver();
    }

    HeartContainer GetContainerByNum(int num)
    {
        // Looks up a HUD child named Container_ followed by the number, for example Container_3.
        // Find returns null when no such child exists, and the GetComponent call then throws.
        return hud_health.gameObject.transform.Find("Container_" + num).GetComponent<HeartContainer>();
    }

    void OnEnable()
    {
        StartCoroutine(InitStatemachine());
    }

    IEnumerator InitStatemachine()
    {
        // Subscribes to movement state changes after a 0.1 second delay; OnDisable removes the
        // same handler.
        yield return new WaitForSeconds(0.1f);
        character.MovementState.OnStateChange += OnStateChange;
    }

    void OnDisable()
    {
        character.MovementState.OnStateChange -= OnStateChange;
    }

    void OnStateChange()
    {
    }

    void CheckSliding()
    {
        CharacterStates.MovementStates currentState = character.MovementState.CurrentState;
        // The down input counts as pressed only when it is below the negative vertical threshold.
        bool downButtonIsPressed = character.LinkedInputManager.PrimaryMovement.y < -character.LinkedInputManager.Threshold.y;
        bool isSliding_lastFrame = isSliding;

        // Snow particles are requested only while standing on a Platform whose surface is SNOW.
        showSnowParticle = false;

        if (controller.StandingOnCollider != null && controller.StandingOnCollider.GetComponent<Platform>() != null && controller.StandingOnCollider.GetComponent<Platform>().surface == PLATFORM_SURFACE.SNOW)
        {
            showSnowParticle = true;
        }

        // A slide starts only from the Running state on a collider that has a SlideSurface. The
        // down input is not needed to start a slide but must be held to keep it, and the slide
        // also ends at a speed of 0.1 or below or in water.
        if (!isSliding && currentState == CharacterStates.MovementStates.Running && controller.StandingOnCollider != null && controller.StandingOnCollider.GetComponent<SlideSurface>() != null)
        {
            isSliding = true;
            controller.frictionOverride = slideFrictionFactor;
        }
        else
        {
            if (isSliding)
            {
                if (!downButtonIsPressed || Mathf.Abs(controller.Speed.x) <= 0.1f || character.MovementState.CurrentState == CharacterStates.MovementStates.InWater)
                {
                    isSliding = false;
                    // In water the slide ends but the lowered friction is kept; LateUpdate clears
                    // it later.
                    if (character.MovementState.CurrentState != CharacterStates.MovementStates.InWater)
                    {
                        controller.frictionOverride = 0f;
                    }
                }
            }
        }

        // Invulnerability and damage on touch are switched only on the frame that sliding changes,
        // so they follow isSliding's transitions.
        if (isSliding_lastFrame != isSliding)
        {
            if (isSliding)
            {
                health.Invulnerable = true;
                damageOnTouch.enabled = true;
            }
            else
            {
                health.Invulnerable = false;
                damageOnTouch.enabled = false;
            }
        }
    }

    void CheckTrail()
    {
        // Trail length is speed divided by 20 seconds, so a speed of 10 gives 0.5. At a speed of
        // 6.5 or below, the trail is off.
        float speed = Mathf.Abs(controller.Speed.x);
        trail.time = speed / 20f;

        if (speed <= 6.5f)
        {
            trail.time = 0f;
        }
    }

}
