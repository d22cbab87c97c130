// Stand-in for Unity (UnityEngine, UnityEngine.Events): inspector
// attributes, which do nothing here, and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class SelectionBaseAttribute : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray()) listener(arg0);
        }
    }
}
