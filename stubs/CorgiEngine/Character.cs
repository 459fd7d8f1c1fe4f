// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine), written from what the game's scripts call: the character,
// its abilities, health and controller. Not the real asset: nothing moves by itself here, the host sets speeds and contacts.
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CharacterStates
    {
        public enum MovementStates { Idle, Walking, Running, InWater }
    }

    public class Character : MonoBehaviour
    {
        public enum FacingDirections { Left, Right }
        public FacingDirections InitialFacingDirection = FacingDirections.Right;
        public bool IsFacingRight = true;
        public InputManager LinkedInputManager;
        public MMStateMachine<CharacterStates.MovementStates> MovementState = new MMStateMachine<CharacterStates.MovementStates>();
        public Animator _animator;
        public HashSet<int> _animatorParameters = new HashSet<int>();

        protected virtual void Awake() => _animator = GetComponent<Animator>();
        /// <summary>
        /// Only the flag changes here; the Corgi Engine's Flip also turns the character's model
        /// round.
        /// </summary>
        public virtual void Flip() => IsFacingRight = !IsFacingRight;
    }

    public class InputManager : MonoBehaviour
    {
        public Vector2 PrimaryMovement;
        public Vector2 Threshold = new Vector2(0.1f, 0.4f);
    }

    public class CharacterAbility : MonoBehaviour
    {
        public bool AbilityPermitted = true;
    }

    public class CharacterPause : CharacterAbility { }
    public class CharacterCrouch : CharacterAbility { }
    public class CharacterLookUp : CharacterAbility { }

    public class CharacterRun : CharacterAbility
    {
        public virtual void ForceRun(bool state)
        {
            var movement = GetComponent<Character>().MovementState;
            if (state) movement.ChangeState(CharacterStates.MovementStates.Running);
            else if (movement.CurrentState == CharacterStates.MovementStates.Running) movement.ChangeState(CharacterStates.MovementStates.Walking);
        }
    }

    public class CharacterJump : CharacterAbility
    {
        public int NumberOfJumps = 2;
        public int NumberOfJumpsLeft;
        public bool JumpButtonReleased = true;
        public virtual void ResetJumpButtonReleased() => JumpButtonReleased = false;
        public virtual void ResetNumberOfJumps() => NumberOfJumpsLeft = NumberOfJumps;
    }

    public class CharacterHorizontalMovement : CharacterAbility
    {
        public float WalkSpeed = 6;
        public float MovementSpeed = 6;
        public bool MovementForbidden;
        public virtual void ResetHorizontalSpeed() => MovementSpeed = WalkSpeed;
    }

    public class Health : MonoBehaviour
    {
        public int InitialHealth = 10;
        public int MaximumHealth = 10;
        public int CurrentHealth;
        public bool Invulnerable;
        public Action OnHit, OnDeath, OnRevive;

        protected virtual void Start() => CurrentHealth = InitialHealth;

        /// <summary>
        /// flickerDuration and invincibilityDuration are ignored in this stub, so a hit leaves no
        /// invulnerable time. The Corgi Engine grants that time for invincibilityDuration.
        /// </summary>
        public virtual void Damage(int damage, GameObject instigator, float flickerDuration, float invincibilityDuration)
        {
            if (Invulnerable || CurrentHealth <= 0) return;
            CurrentHealth = Math.Max(CurrentHealth - damage, 0);
            OnHit?.Invoke();
            if (CurrentHealth == 0) OnDeath?.Invoke();
        }

        public virtual void GetHealth(int health, GameObject instigator) => CurrentHealth = Math.Min(CurrentHealth + health, MaximumHealth);
    }

    public class DamageOnTouch : MonoBehaviour
    {
        public int DamageCaused = 10;

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            var health = collider.GetComponent<Health>();
            // Any collider with a Health is hurt here, with no layer check, unlike the Corgi
            // Engine, which only damages objects on its target layers.
            if (isActiveAndEnabled && health != null) health.Damage(DamageCaused, gameObject, 0, 0);
        }
    }

    public class CorgiControllerState
    {
        public bool IsGrounded;
        public bool OnAMovingPlatform;
    }

    public class CorgiController : MonoBehaviour
    {
        public Vector2 Speed;
        public float frictionOverride;
        public CorgiControllerState State = new CorgiControllerState();
        public Collider2D StandingOnCollider;
        protected bool _gravityActive = true;

        public virtual void GravityActive(bool state) => _gravityActive = state;
        public virtual void AddHorizontalForce(float x) => Speed.x += x;
        public virtual void SetVerticalForce(float y) => Speed.y = y;
    }

    public class AIWalk : MonoBehaviour
    {
        public bool ChangeDirectionOnWall = true;
        protected Character _character;
        protected Health _health;
        protected CharacterHorizontalMovement _characterHorizontalMovement;

        protected virtual void Start() => Initialization();

        protected virtual void Initialization()
        {
            _character = GetComponent<Character>();
            _health = GetComponent<Health>();
            _characterHorizontalMovement = GetComponent<CharacterHorizontalMovement>();
        }

        // The walk itself is left to the host: nothing to set up on enabling.
        protected virtual void OnEnable() { }
        public virtual void ChangeDirection() => _character.Flip();
    }
}
