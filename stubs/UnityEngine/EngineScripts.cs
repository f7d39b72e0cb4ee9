// Stands in for the Unity player's script runtime: messages by name, coroutines, Invoke, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ---- messages ----

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_MethodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        /// The most derived method of that name taking no argument (or one, when withArg), any visibility.
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            lock (s_MethodCache)
            {
                if (s_MethodCache.TryGetValue(key, out found)) return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    else if (n == 1 && one == null) one = m;
                }
                found = withArg ? (one ?? zero) : (zero ?? one);
                if (found != null) break;
            }
            lock (s_MethodCache) s_MethodCache[key] = found;
            return found;
        }

        static Action MessageAction(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, false);
            if (m == null || m.GetParameters().Length != 0) return null;
            if (m.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
            return () => CallMessage(b, name);
        }

        /// Calls a message on a script (a MonoBehaviour or a ScriptableObject) if it has one; an
        /// exception is logged. An IEnumerator result is started as a coroutine. True if found.
        internal static bool CallMessage(Object target, string name) { return CallMessage(target, name, null, false); }
        internal static bool CallMessage(Object target, string name, object arg) { return CallMessage(target, name, arg, true); }

        internal static bool CallMessage(Object target, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArg);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            Safe(() =>
            {
                object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                IEnumerator e = r as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (e != null && mb != null) StartCoroutine(mb, e, name);
            });
            return true;
        }

        internal static bool SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
        {
            bool any = false;
            if (go == null || go.m_Destroyed) return false;
            if (go.activeInHierarchy || go.m_IsAsset)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                    any |= CallMessage(c, name, value, value != null);
                }
            }
            if (broadcast)
            {
                foreach (Transform child in go.m_Transform.m_Children.ToArray())
                    any |= SendMessage(child.m_GameObject, name, value, SendMessageOptions.DontRequireReceiver, true);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                if (co.m_Done) return;
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                IEnumerator nested = cur as IEnumerator;
                if (nested != null) { co.m_Stack.Push(nested); continue; }
                co.m_ReadyFrame = s_FrameCount + 1;
                WaitForSeconds w = cur as WaitForSeconds;
                if (w != null) { co.m_Wait = 1; co.m_UntilTime = s_Time + w.m_Seconds; return; }
                if (cur is WaitForEndOfFrame)
                {
                    co.m_Wait = 4;
                    co.m_ReadyFrame = s_InEndOfFrame ? s_FrameCount + 1 : s_FrameCount;
                    return;
                }
                Coroutine other = cur as Coroutine;
                if (other != null && !other.m_Done) { co.m_Wait = 3; co.m_WaitFor = other; return; }
                // Every yield value not matched above, null included, waits one frame here. Unity
                // gives some yield values their own timing; for example, WaitForFixedUpdate
                // resumes after the next physics step.
                co.m_Wait = 0;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            if (co.m_Owner != null) co.m_Owner.m_Coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
                bool ready;
                if (endOfFrame) ready = co.m_Wait == 4 && s_FrameCount >= co.m_ReadyFrame;
                else
                {
                    switch (co.m_Wait)
                    {
                        case 0: ready = s_FrameCount >= co.m_ReadyFrame; break;
                        case 1: ready = s_FrameCount >= co.m_ReadyFrame && s_Time + 1e-6 >= co.m_UntilTime; break;
                        case 3: ready = co.m_WaitFor.m_Done; break;
                        default: ready = false; break;
                    }
                }
                if (ready) Safe(() => Step(co));
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in owner.m_Coroutines.ToArray())
            {
                if (co.m_MethodName == name) Finish(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in owner.m_Coroutines.ToArray()) Finish(co);
        }

        // ---- Invoke ----

        sealed class InvokeEntry
        {
            internal MonoBehaviour m_Owner;
            internal string m_Name;
            internal double m_Time;
            internal float m_Rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), name, false);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.m_Owner = owner;
            e.m_Name = name;
            e.m_Time = s_Time + Math.Max(0f, delay);
            e.m_Rate = rate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(e => e.m_Owner == (object)owner && (name == null || e.m_Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.m_Owner == (object)owner && (name == null || e.m_Name == name)) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.m_Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.m_Time > s_Time + 1e-6) continue;
                if (e.m_Rate > 0f) e.m_Time += e.m_Rate;
                else s_Invokes.Remove(e);
                CallMessage(e.m_Owner, e.m_Name);
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp != null) srcGo = srcComp.m_GameObject;
            if (srcGo == null)
            {
                Dictionary<object, object> m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                m[original] = copy;
                CopyFields(original, copy, m);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneStructure(srcGo, map);
            bool activeSelf = srcGo.m_ActiveSelf;
            root.m_ActiveSelf = false;
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) SetParent(root.m_Transform, parent, position.HasValue || worldPositionStays);
            if (position.HasValue) root.m_Transform.position = position.Value;
            if (rotation.HasValue) root.m_Transform.rotation = rotation.Value;
            root.m_ActiveSelf = activeSelf;
            Safe(() => ActiveChanged(root, false));
            return srcComp != null ? (Object)map[srcComp] : root;
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            if (src.m_Transform is RectTransform) EnsureRect(g);
            g.layer = src.layer;
            g.tag = src.tag;
            g.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cg = CloneStructure(child.m_GameObject, map);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        static readonly Assembly s_StubAssembly = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == s_StubAssembly;
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    if (!engineType)
                    {
                        if (f.IsInitOnly) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (!IsSerializable(f.FieldType)) continue;
                    }
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    object v = f.GetValue(src);
                    object c = CloneValue(v, map, engineType, 0);
                    if (f.IsInitOnly)
                    {
                        // readonly engine collections: copy into the existing one
                        IList dl = f.GetValue(dst) as IList;
                        IList sl = c as IList;
                        if (dl != null && sl != null && !dl.IsFixedSize) { dl.Clear(); foreach (object o in sl) dl.Add(o); }
                        continue;
                    }
                    f.SetValue(dst, c);
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Only the rank is checked, so jagged arrays such as int[][] pass, and so do nested
            // lists such as List<List<int>> on the next line. Both get copied here, whereas
            // Unity's serializer skips jagged arrays and nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Assembly == s_StubAssembly) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CloneValue(object v, Dictionary<object, object> map, bool engineType, int depth)
        {
            // A null field stays null in the copy for every type. Unity's serializer would turn a
            // null string into an empty string, a null array or list into an empty one, and a null
            // [Serializable] class field into a new default instance.
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null)
            {
                object m;
                return map.TryGetValue(uo, out m) ? m : uo;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || v is string || t.IsEnum || v is decimal) return v;
            Delegate d = v as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate inv in d.GetInvocationList())
                {
                    object target;
                    Delegate one = inv;
                    if (inv.Target != null && map.TryGetValue(inv.Target, out target))
                        one = Delegate.CreateDelegate(inv.GetType(), target, inv.Method);
                    result = Delegate.Combine(result, one);
                }
                return result;
            }
            // Only nested arrays and lists raise depth, since CopyFields starts each
            // [Serializable] object over at 0. Past 10 levels, the original reference is shared
            // rather than copied. Unity's serializer instead stops at ten levels of nested
            // serializable classes and leaves deeper fields out.
            if (depth > 10) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, engineType, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object o in l) copy.Add(CloneValue(o, map, engineType, depth + 1));
                return copy;
            }
            if (t.Assembly == s_StubAssembly && t.IsValueType) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Type))
            {
                object copy = t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                if (!t.IsValueType)
                {
                    ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (ctor != null) copy = ctor.Invoke(null);
                }
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
