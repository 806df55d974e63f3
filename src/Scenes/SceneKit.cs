using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// What the scene builders share: objects are made inactive, their fields set, then activated,
    /// so Awake sees the scene's values as in a Unity scene. Every null serialized reference of a
    /// component whose type is a Unity one becomes a blank placeholder named after the field.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>A new inactive object under the parent (or at the root).</summary>
        public static GameObject Make(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>An inactive object with a component of type T.</summary>
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            var go = Make(name, parent);
            return go.AddComponent<T>();
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Activates an object the builder has finished, after giving the Unity fields still null
        /// in its hierarchy their placeholders.
        /// </summary>
        public static T On<T>(T c) where T : Component
        {
            On(c.gameObject);
            return c;
        }

        public static GameObject On(GameObject go)
        {
            FillAll(go);
            go.SetActive(true);
            return go;
        }

        /// <summary>Fills every component of the object and its children (a scene part or a prefab).</summary>
        public static void FillAll(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<Component>(true))
            {
                Fill(c);
            }
        }

        /// <summary>A child with a component, active, for the UI parts a builder wires itself.</summary>
        public static T Child<T>(Component parent, string name) where T : Component
        {
            var c = Make<T>(name, parent.transform);
            c.gameObject.SetActive(true);
            return c;
        }

        static bool IsUnityType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && typeof(UnityEngine.Object).IsAssignableFrom(t);
        }

        /// <summary>
        /// Gives every null serialized Unity-typed field of the component a blank placeholder.
        /// </summary>
        public static void Fill(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly == typeof(SceneKit).Assembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        continue;
                    }
                    if (IsUnityType(f.FieldType) && f.GetValue(c) as UnityEngine.Object == null)
                    {
                        f.SetValue(c, Placeholder(f.FieldType, f.Name, c.transform));
                    }
                }
            }
        }

        /// <summary>A blank placeholder of a Unity type: an asset, or a child object named after the field.</summary>
        public static UnityEngine.Object Placeholder(Type type, string name, Transform parent)
        {
            if (type == typeof(Sprite))
            {
                return Sprite.Blank(name);
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.Blank(name);
            }
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            return go.AddComponent(type);
        }

        /// <summary>An array of blank placeholders, for the array sizes the code indexes.</summary>
        public static T[] Many<T>(string name, int count, Transform parent) where T : UnityEngine.Object
        {
            var list = new T[count];
            for (int i = 0; i < count; i++)
            {
                list[i] = (T)Placeholder(typeof(T), name + i, parent);
            }
            return list;
        }
        // ---------------- UI parts the builders share ----------------
        public static Text Label(Component parent, string name, string text = "")
        {
            var t = Child<Text>(parent, name);
            t.text = text;
            return t;
        }

        public static Button Btn(Component parent, string name, UnityAction onClick)
        {
            var b = Child<Button>(parent, name);
            b.targetGraphic = Add<Image>(b.gameObject);
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            return b;
        }

        public static Image Filled(Component parent, string name, float fill = 0)
        {
            var i = Child<Image>(parent, name);
            i.type = Image.Type.Filled;
            i.fillAmount = fill;
            return i;
        }

        /// <summary>A full-screen image on the object: while shown it catches the taps on what is drawn before it.</summary>
        public static GameObject Cover(GameObject go)
        {
            var back = Add<Image>(go);
            back.rectTransform.anchorMin = Vector2.zero;
            back.rectTransform.anchorMax = Vector2.one;
            return go;
        }

        /// <summary>Sets a serialized private field, as the inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(target, value);
        }
    }
}
