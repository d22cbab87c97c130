// Stand-in for More Mountains' Tools (MoreMountains.Tools, part of the TopDown Engine): the state
// machine, input states, layer and component helpers and inspector attributes the scripts use.
using System;
using UnityEngine;

namespace MoreMountains.Tools
{
    public class MMStateMachine<T> where T : struct
    {
        public T CurrentState;
    }

    public static class MMInput
    {
        public enum ButtonStates { Off, ButtonDown, ButtonPressed, ButtonUp }

        public class IMButton
        {
            public MMStateMachine<ButtonStates> State = new MMStateMachine<ButtonStates>();
        }
    }

    public static class MMLayers
    {
        /// <summary>Whether the mask holds the object's layer.</summary>
        public static bool MMContains(this LayerMask mask, GameObject gameObject) => (mask & (1 << gameObject.layer)) != 0;
    }

    public static class MMGameObjectExtensions
    {
        public static T MMGetComponentNoAlloc<T>(this GameObject gameObject) => gameObject.GetComponent<T>();
    }

    public class MMInformationAttribute : Attribute
    {
        public enum InformationType { Info }

        public MMInformationAttribute(string message, InformationType type, bool messageAfterProperty) { }
    }

    public class MMConditionAttribute : Attribute { public MMConditionAttribute(string conditionBoolean, bool hidden) { } }
    public class MMReadOnlyAttribute : Attribute { }
    public class MMInspectorGroupAttribute : Attribute { public MMInspectorGroupAttribute(string groupName, bool closedByDefault, int groupColorIndex) { } }
}
