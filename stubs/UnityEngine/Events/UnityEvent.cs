// Stand-in for UnityEngine.Events: delegates and events with runtime listeners and the persistent calls
// saved with them (a prefab's): each a method of a component that takes the event's argument, if it has
// one. Invoke runs the persistent calls, then the listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<(MonoBehaviour target, string method)> persistentCalls = new List<(MonoBehaviour, string)>();
        protected void InvokePersistent(object arg)
        {
            foreach (var (target, method) in persistentCalls.ToArray())
                if (target) PlayerLoop.Call(target, method, arg);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { InvokePersistent(null); foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}
