// Stand-in for the game engine (UnityEngine.Events, UnityEngine.EventSystems): events with listeners
// that a scene (persistent) or a script (runtime) adds, and the pointer event types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // What a scene file wires: a method of an object, with the argument it was given there.
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();

        public int GetPersistentEventCount() => persistent.Count;

        internal void AddPersistent(Object target, string method, object arg) => persistent.Add((target, method, arg));

        // Persistent calls run first, then the listeners added at run time.
        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var (target, method, arg) in persistent.ToList())
            {
                if (target == null) continue;
                var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(x => x.Name == method && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length == (arg != null ? 1 : dynamicArgs.Length)).FirstOrDefault();
                if (m == null) throw new MissingMethodException(target.GetType().Name, method);
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? dynamicArgs.FirstOrDefault() };
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var c in calls.ToList()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var c in calls.ToList()) c(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// This EventSystem does nothing, unlike Unity's, which raycasts pointer input each frame and
    /// calls the matching handlers.
    /// </summary>
    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    // Passes the pointer messages that a scene routes to it.
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// An empty body with no list of triggers: Unity's EventTrigger implements every pointer
        /// and drag handler and runs the entries registered for each event, while this one accepts
        /// only clicks and runs nothing.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}
