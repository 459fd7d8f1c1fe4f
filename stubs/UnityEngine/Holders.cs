// Stand-in for Unity (UnityEngine), not the real engine: what draws, sounds and animates only keeps the values that
// the scripts set, for the host to read. Nothing is drawn, heard or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Texture : Object { public FilterMode filterMode; }
    public class Font : Object { public Material material; }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// Only _MainTex is kept here; Unity stores an offset for any texture property.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component { public Mesh mesh; }
    public class ParticleSystem : Component { }
    public class Camera : Behaviour { public Rect rect = new Rect(0, 0, 1, 1); }
    public class Collider2D : Behaviour { }
    public class EdgeCollider2D : Collider2D { public Vector2 offset; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        // No art to measure: the bounds stand at the object's position.
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class TrailRenderer : Renderer { public float time; }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, where Unity clears it once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorStateInfo current;
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// normalizedTime keeps the value Play gave, as nothing advances it; in Unity it grows as
        /// the state plays.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => current = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        // Nothing is recorded or triggered here, so there is nothing to stop or to reset.
        public void StopPlayback() { }
        public void ResetTrigger(string name) { }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text; public TextAnchor alignment; }
    public class Image : Graphic { public Sprite sprite; }
    public class Selectable : MonoBehaviour { public bool interactable = true; }
    public class Slider : Selectable { public float normalizedValue; }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// This accepts any name and returns true, where Unity returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
