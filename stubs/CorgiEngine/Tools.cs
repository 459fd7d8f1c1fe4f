// Stand-in for the Corgi Engine's tools and feedbacks (MoreMountains), written from what the game's scripts call.
// Not the real asset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    public class MMSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        /// <summary>
        /// This gives null until an instance has run Awake, unlike the Corgi Engine's MMSingleton,
        /// which finds or creates one when asked.
        /// </summary>
        public static T Instance => _instance;
        protected virtual void Awake() => _instance = this as T;
    }

    public class MMStateMachine<T> where T : struct
    {
        public T CurrentState { get; protected set; }
        public Action OnStateChange;

        public virtual void ChangeState(T newState)
        {
            if (EqualityComparer<T>.Default.Equals(newState, CurrentState)) return;
            CurrentState = newState;
            OnStateChange?.Invoke();
        }
    }

    public interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    public static class MMEventManager
    {
        static readonly Dictionary<Type, List<object>> listeners = new Dictionary<Type, List<object>>();

        public static void AddListener<T>(MMEventListener<T> listener)
        {
            if (!listeners.ContainsKey(typeof(T))) listeners[typeof(T)] = new List<object>();
            listeners[typeof(T)].Add(listener);
        }

        public static void RemoveListener<T>(MMEventListener<T> listener)
        {
            if (listeners.TryGetValue(typeof(T), out var list)) list.Remove(listener);
        }

        public static void TriggerEvent<T>(T newEvent)
        {
            if (listeners.TryGetValue(typeof(T), out var list))
                foreach (MMEventListener<T> listener in list.ToArray()) listener.OnMMEvent(newEvent);
        }
    }

    public static class EventRegister
    {
        public static void MMEventStartListening<T>(this MMEventListener<T> caller) => MMEventManager.AddListener(caller);
        public static void MMEventStopListening<T>(this MMEventListener<T> caller) => MMEventManager.RemoveListener(caller);
    }

    public static class MMLayers
    {
        public static bool LayerInLayerMask(int layer, LayerMask layerMask) => ((1 << layer) & layerMask) != 0;
    }

    public static class MMAnimatorExtensions
    {
        // The stand-in's Animator takes any parameter, so every one exists.
        public static void AddAnimatorParameterIfExists(this Animator animator, string parameterName, out int parameter, AnimatorControllerParameterType type, HashSet<int> parameterList)
        {
            // Ids are string hash codes here, not Animator.StringToHash values as in the Corgi
            // Engine.
            parameter = parameterName.GetHashCode();
            parameterList.Add(parameter);
        }

        public static void UpdateAnimatorBool(this Animator animator, string parameterName, bool value) => animator.SetBool(parameterName, value);
    }

    public static class MMGameObjectExtensions
    {
        public static T MMGetComponentNoAlloc<T>(this GameObject gameObject) => gameObject.GetComponent<T>();
    }

    // Moves frame by frame through its points (offsets from where it starts), round and round.
    public class MMPathMovement : MonoBehaviour
    {
        public List<Vector3> PathElements = new List<Vector3>();
        public float MovementSpeed = 1;
        protected int _currentIndex;
        protected Vector3 _origin;

        protected virtual void Start() => Initialization();

        protected virtual void Initialization()
        {
            _origin = transform.localPosition;
            _currentIndex = 0;
        }

        protected virtual void Update()
        {
            if (PathElements.Count == 0) return;
            Vector3 target = _origin + PathElements[_currentIndex];
            float distance = Vector3.Distance(transform.localPosition, target), step = MovementSpeed * Time.deltaTime;
            if (distance > step)
            {
                transform.localPosition += (target - transform.localPosition) * (step / distance);
                return;
            }
            transform.localPosition = target;
            PointReached();
            _currentIndex = (_currentIndex + 1) % PathElements.Count;
        }

        protected virtual void PointReached() { }
    }
}

namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks : MonoBehaviour
    {
        // Nothing is shown or heard here: it counts its plays, for the host to read.
        public int PlayCount;
        public virtual void PlayFeedbacks() => PlayCount++;
        public virtual void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1.0f) => PlayCount++;
    }
}
