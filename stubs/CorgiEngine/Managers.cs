// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine), written from what the game's scripts call: its managers,
// events, items and surfaces. Not the real asset.
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{
    public class LevelManager : MMSingleton<LevelManager>
    {
        public List<Character> Players = new List<Character>();
        public int FaderID;

        public virtual void Start() { }
        // There is no GUI to start here.
        protected virtual void LevelGUIStart() { }
        /// <summary>
        /// The scene loads at once here, with no fade or loading screen as in the Corgi Engine.
        /// </summary>
        public virtual void GotoLevel(string levelName) => SceneManager.LoadScene(levelName);
    }

    public class SoundManager : MMSingleton<SoundManager>
    {
        public float MusicVolume = 1;
        protected AudioSource _backgroundMusic;

        // The first one lives on across scene loads; a later one goes at once.
        protected override void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        public virtual void PlayBackgroundMusic(AudioSource musicAudioSource)
        {
            if (_backgroundMusic != null) _backgroundMusic.Stop();
            _backgroundMusic = musicAudioSource;
            _backgroundMusic.volume = MusicVolume;
            _backgroundMusic.Play();
        }

        // The sound plays on a new source below the manager.
        public virtual AudioSource PlaySound(AudioClip sfx, Vector3 location, bool loop = false)
        {
            // The loop argument is ignored and the source is never destroyed, where the Corgi
            // Engine removes it once a non-looping clip ends.
            var temporaryAudio = new GameObject("TempAudio");
            temporaryAudio.transform.SetParent(transform);
            temporaryAudio.transform.position = location;
            var source = temporaryAudio.AddComponent<AudioSource>();
            source.clip = sfx;
            source.Play();
            return source;
        }
    }

    /// <summary>
    /// This does nothing here; the Corgi Engine's ProximityManager switches ProximityManaged
    /// objects on and off by their distance to the player.
    /// </summary>
    public class ProximityManager : MonoBehaviour { }

    public class ProximityManaged : MonoBehaviour
    {
        public float EnableDistance = 35f;
        public float DisableDistance = 45f;
    }

    public enum CorgiEngineEventTypes { LevelStart, LevelComplete }

    public struct CorgiEngineEvent
    {
        public CorgiEngineEventTypes EventType;
        public CorgiEngineEvent(CorgiEngineEventTypes eventType) => EventType = eventType;
        public static void Trigger(CorgiEngineEventTypes eventType) => MMEventManager.TriggerEvent(new CorgiEngineEvent(eventType));
    }

    public class SurfaceModifierTarget
    {
        public CorgiController TargetController;
    }

    public class SurfaceModifier : MonoBehaviour
    {
        public Vector2 AddedForce;
        protected CorgiController _controller;
        protected List<SurfaceModifierTarget> _targets = new List<SurfaceModifierTarget>();

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            var controller = collider.GetComponent<CorgiController>();
            if (controller != null && !_targets.Exists(t => t.TargetController == controller))
                _targets.Add(new SurfaceModifierTarget { TargetController = controller });
        }

        protected virtual void OnTriggerExit2D(Collider2D collider) => _targets.RemoveAll(t => t.TargetController == collider.GetComponent<CorgiController>());
    }

    public class Stompable : MonoBehaviour
    {
        public Vector2 KnockbackForce = new Vector2(0, 15);
        public int DamagePerStomp = 1;
        public float InvincibilityDuration = 0.5f;
        public bool ResetNumberOfJumpsOnStomp;
        protected Health _health;

        protected virtual void Awake() => _health = GetComponent<Health>();

        // The engine finds a stomp with rays; here the host calls this when a controller lands on it from above.
        public virtual void Stomp(CorgiController stomper) => PerformStomp(stomper);

        protected virtual void PerformStomp(CorgiController corgiController)
        {
            corgiController.SetVerticalForce(KnockbackForce.y);
            if (_health != null) _health.Damage(DamagePerStomp, corgiController.gameObject, InvincibilityDuration, InvincibilityDuration);
        }
    }

    public class PickableItem : MonoBehaviour
    {
        protected Collider2D _pickingCollider;

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            _pickingCollider = collider;
            Pick();
            gameObject.SetActive(false);
        }

        protected virtual void Pick() { }
    }
}
