// Stand-in for Unity's UnityEngine.Events: actions and events with listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 _arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call)
        {
            listeners.Add(_call);
        }

        /// <summary>
        /// Unity's RemoveAllListeners keeps listeners set in the inspector. This stub has none, so
        /// it clears every listener.
        /// </summary>
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> _call)
        {
            listeners.Add(_call);
        }

        public void Invoke(T0 _arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(_arg0);
            }
        }
    }
}
