// A plain stand-in for Unity (not Unity's own code): the UI, event-system, TextMeshPro and editor
// members that the scripts and the start call.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Persistent listeners, set as in the Inspector, follow their target into a copy made by
    // Instantiate.
    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();

        protected void InvokeAll(params object[] args)
        {
            foreach (var (target, method) in persistent.ToArray())
                if (target != null) method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method) in persistent) copy.persistent.Add(((Object)Engine.Remap(target, map), method));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokeAll();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Slider : Behaviour
    {
        float current;

        /// <summary>
        /// Setting minValue does not re-clamp the current value here, unlike Unity's Slider, which
        /// does. Changing the value raises no event.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        float max = 1;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) { }

        public InputButton button { get; set; }
        public Vector2 delta { get; set; }
    }

    // The start tells it where the user pressed: a pressed button, input field or dropdown becomes
    // the selected one, anything else clears it.
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        public EventSystem() { current = this; }

        public GameObject currentSelectedGameObject { get; private set; }
        public bool pointerOverUI { get; set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TMP_InputField : Behaviour
    {
        public string text { get; set; } = "";
        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();
    }

    public class TMP_Dropdown : Behaviour
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int selected;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get => selected; set => selected = Math.Clamp(value, 0, Math.Max(0, options.Count - 1)); }
    }
}

namespace UnityEditor
{
    public static class AssetDatabase
    {
        // "Assets/Resources/....png" for a sprite read from there, "" otherwise.
        public static string GetAssetPath(UnityEngine.Object assetObject) => (assetObject as Sprite)?.assetPath ?? "";
    }
}

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => AddVoidPersistentListener(unityEvent, call);

        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) =>
            unityEvent.persistent.Add(((UnityEngine.Object)call.Target, call.Method));
    }
}
