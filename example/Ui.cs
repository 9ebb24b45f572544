/*
 * Builds scene content in code: named nodes with a RectTransform under a parent, UI components
 * each on a fresh child node, placeholder sprites cached by name, buttons with persistent click
 * listeners, and inspector fields set through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>What a scene file holds, made in code: objects, UI parts, inspector values and blank art.</summary>
    public static class Ui
    {
        /// <summary>
        /// Engine.Reset does not clear this cache, so a name keeps its sprite object across resets.
        /// </summary>
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>A blank placeholder sprite; one per name.</summary>
        public static Sprite Sprite(string name)
        {
            if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = new Sprite(name);
            return s;
        }

        public static Sprite[] Sprites(string prefix, int count)
        {
            var list = new Sprite[count];
            // The 00 format pads to two digits, so index 7 of prefix SuitIcon gives SuitIcon07;
            // from 100 up it gives three digits.
            for (int i = 0; i < count; i++) list[i] = Sprite(prefix + i.ToString("00"));
            return list;
        }

        public static GameObject Node(string name, GameObject parent = null, bool active = true, string tag = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // A null parent leaves the node a root of whatever scene or prefab is being built;
            // false keeps its local position.
            if (parent) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            go.SetActive(active);
            return go;
        }

        public static GameObject Node(string name, Component parent, bool active = true, string tag = null) => Node(name, parent.gameObject, active, tag);

        public static T Add<T>(string name, Component parent, bool active = true) where T : Component => Node(name, parent, active).AddComponent<T>();
        /// <summary>
        /// Both overloads put the component on a new child node, never on the parent itself.
        /// </summary>
        public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component => Node(name, parent, active).AddComponent<T>();

        public static Text Text(string name, GameObject parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, GameObject parent, Sprite sprite = null)
        {
            var i = Add<Image>(name, parent);
            i.sprite = sprite;
            return i;
        }

        /// <summary>A button whose click calls target's method, as the scene wires it (with an int or string argument too).</summary>
        public static Button Button(string name, GameObject parent, Object target = null, string method = null, object argument = null)
        {
            var b = Add<Button>(name, parent);
            if (target != null)
            {
                // A null argument picks the overload without one, so a method cannot be wired with
                // null as its value.
                if (argument == null) b.onClick.AddPersistentListener(target, method);
                else b.onClick.AddPersistentListener(target, method, argument);
            }
            return b;
        }

        /// <summary>Sets an inspector value, private serialized fields included.</summary>
        public static void Set(object component, string field, object value) =>
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
