// Unity 引擎替身：UnityEngine.UI（Text、Image、Button、Toggle、Slider、ScrollRect、Canvas）、UnityEvent 与 EventSystem。
// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool isOnValue = true;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }
        internal override void CopyFrom(Component source, Func<object, object> map)
        {
            base.CopyFrom(source, map);
            isOnValue = ((Toggle)source).isOnValue;
        }
    }

    public class Slider : Selectable
    {
        float valueField;
        public float maxValue = 1f;
        /// <summary>
        /// Clamps to 0..maxValue, with no minValue, and fires no change event. Unity clamps to
        /// minValue..maxValue and invokes onValueChanged.
        /// </summary>
        public float value { get => valueField; set => valueField = Mathf.Clamp(value, 0f, maxValue); }
        internal override void CopyFrom(Component source, Func<object, object> map)
        {
            base.CopyFrom(source, map);
            valueField = ((Slider)source).valueField;
        }
    }

    public class ScrollRect : Behaviour
    {
        public bool vertical = true;
        public float verticalNormalizedPosition = 1f;
    }

}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Always a ready instance here. Unity's current is null until an EventSystem component is
        /// enabled in the scene.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>最近一次点中的按钮；点到空白处时为空</summary>
        public GameObject currentSelectedGameObject { get; internal set; }
    }
}
