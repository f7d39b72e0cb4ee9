using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Helpers that build scene objects the way the editor would have: a child is parented before its
    /// scripts are added, and Wire fills the inspector fields that point at the object's own parts.
    /// </summary>
    public static class Build
    {
        /// <summary>A new child (a RectTransform one under UI parents); a root when parent is null.</summary>
        public static GameObject Child(Transform parent, string name)
        {
            GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>An inactive root, to be activated once wired (Awake then runs in component order).</summary>
        public static GameObject Root(string name, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>A child carrying T, with T's own inspector parts wired.</summary>
        public static T Part<T>(Transform parent, string name) where T : Component
        {
            T part = Child(parent, name).AddComponent<T>();
            Wire(part);
            return part;
        }

        /// <summary>A UI button child with a label, whose click calls the given handler.</summary>
        public static Button Button(Transform parent, string name, Action onClick, string label = null)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            if (label != null)
            {
                Part<Text>(go.transform, "Text").text = label;
            }
            if (onClick != null)
            {
                button.onClick.AddListener(() => onClick());
            }
            return button;
        }

        /// <summary>A blank placeholder sprite standing for missing art.</summary>
        public static Sprite Sprite(string name)
        {
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        public static Sprite[] Sprites(params string[] names)
        {
            return Array.ConvertAll(names, Sprite);
        }

        static bool IsInspectorField(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        /// <summary>
        /// Fills every empty inspector field of c that refers to one of its own parts (a GameObject,
        /// a Transform or a component) with a new child named after the field, wiring that child's
        /// scripts in turn; arrays get the given lengths (field name, length pairs) or stay as they are.
        /// Prefab fields (named ...Pref, ...Prefab, ...Ref) and fields named in skip are left to the caller.
        /// </summary>
        public static void Wire(Component c, params object[] arraysAndSkips)
        {
            Dictionary<string, int> lengths = new Dictionary<string, int>();
            HashSet<string> skip = new HashSet<string>();
            for (int i = 0; i < arraysAndSkips.Length; i++)
            {
                string name = (string)arraysAndSkips[i];
                if (i + 1 < arraysAndSkips.Length && arraysAndSkips[i + 1] is int)
                {
                    lengths[name] = (int)arraysAndSkips[++i];
                }
                else
                {
                    skip.Add(name);
                }
            }
            for (Type type = c.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsInspectorField(f) || skip.Contains(f.Name) || f.Name.EndsWith("Pref") || f.Name.EndsWith("Prefab") || f.Name.EndsWith("Ref"))
                    {
                        continue;
                    }
                    Type fieldType = f.FieldType;
                    if (fieldType.IsArray && lengths.ContainsKey(f.Name) && IsPart(fieldType.GetElementType()))
                    {
                        Array parts = Array.CreateInstance(fieldType.GetElementType(), lengths[f.Name]);
                        for (int i = 0; i < parts.Length; i++)
                        {
                            parts.SetValue(NewPart(c.transform, f.Name + i, fieldType.GetElementType()), i);
                        }
                        f.SetValue(c, parts);
                    }
                    else if (IsPart(fieldType) && (f.GetValue(c) as UnityEngine.Object) == null)
                    {
                        f.SetValue(c, NewPart(c.transform, f.Name, fieldType));
                    }
                }
            }
        }

        static int s_Depth;

        static bool IsPart(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        static object NewPart(Transform parent, string name, Type t)
        {
            GameObject go = Child(parent, name);
            if (t == typeof(GameObject))
            {
                return go;
            }
            if (t == typeof(Transform) || t == typeof(RectTransform))
            {
                return go.transform;
            }
            Component part = go.AddComponent(t);
            if (s_Depth < 3)
            {
                s_Depth++;
                Wire(part);
                s_Depth--;
            }
            return part;
        }
    }
}
