// Stand-in for Unity's UnityEngine.Events (Unity can't be had here).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added by code are runtime listeners: as in Unity, Instantiate doesn't copy them.
    // They are kept outside the event object, so the copy Instantiate makes starts with none.
    [System.Serializable]
    public class UnityEvent
    {
        static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> table = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();
        List<UnityAction> calls => table.GetValue(this, _ => new List<UnityAction>());

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        static readonly ConditionalWeakTable<UnityEvent<T0>, List<UnityAction<T0>>> table = new ConditionalWeakTable<UnityEvent<T0>, List<UnityAction<T0>>>();
        List<UnityAction<T0>> calls => table.GetValue(this, _ => new List<UnityAction<T0>>());

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}
