// Stand-in for the Unity engine's player loop (UnityEngine namespace): the lifecycle messages
// (Awake, OnEnable, Start, Update, FixedUpdate, OnGUI, OnDisable), coroutines, SendMessage lookup
// by name, Destroy and the clone that Instantiate makes. Time is real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static float time, deltaTime, lastFixed;
        internal static int frame;

        internal static IEnumerable<T> AllComponents<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed).ToArray();
        }

        /// <summary>Every object in hierarchy order, roots first in creation order.</summary>
        internal static IEnumerable<GameObject> Hierarchy()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Walk(root))
                    yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject below in Walk(child.gameObject))
                    yield return below;
        }

        internal static void Register(Component component)
        {
            components.Add(component);
        }

        internal static void ComponentAdded(Component component)
        {
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && component.gameObject.activeInHierarchy)
                Wake(behaviour);
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Invoke(behaviour, "Awake", null, false);
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                Invoke(behaviour, "OnEnable", null, false);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject affected in Walk(go).ToArray())
            {
                if (affected != go && !affected.activeSelf)
                    continue;
                foreach (MonoBehaviour behaviour in affected.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (behaviour.destroyed)
                        continue;
                    if (nowActive)
                    {
                        if (affected.activeInHierarchy)
                            Wake(behaviour);
                    }
                    else
                    {
                        StopCoroutines(behaviour);
                        if (behaviour.enabled && behaviour.awoken)
                            Invoke(behaviour, "OnDisable", null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the most derived method of that name, public or not. A method with no parameter is
        /// called even when a value is sent, as Unity does.
        /// </summary>
        internal static bool Invoke(MonoBehaviour target, string methodName, object value, bool withValue)
        {
            MethodInfo method = Find(target.GetType(), methodName);
            if (method == null)
                return false;
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator && (methodName == "Start" || withValue))
                    StartCoroutine(target, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(methodName + " on " + target.name + ": " + e.InnerException);
            }
            return true;
        }

        static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + ":" + methodName;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null)
                    break;
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.done = true;
                return coroutine;
            }
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == (object)owner).ToArray())
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = frame;
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Coroutine on " + coroutine.owner.name + ": " + e);
                coroutine.done = true;
                return;
            }
            coroutine.waitingOn = coroutine.routine.Current;
            WaitForSeconds wait = coroutine.waitingOn as WaitForSeconds;
            if (wait != null)
                coroutine.resumeAt = time + wait.seconds;
        }

        static bool Ready(Coroutine coroutine)
        {
            object waitingOn = coroutine.waitingOn;
            if (waitingOn is WaitForSeconds)
                return time >= coroutine.resumeAt;
            if (waitingOn is WWW)
                return ((WWW)waitingOn).isDone;
            if (waitingOn is Coroutine)
                return ((Coroutine)waitingOn).done;
            return true;
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return components.OfType<MonoBehaviour>().Where(IsRunning).ToArray();
        }

        /// <summary>One frame: Start, FixedUpdate steps, Update, coroutines, OnGUI, then Destroy.</summary>
        internal static void Frame()
        {
            frame++;
            float now = (float)clock.Elapsed.TotalSeconds;
            deltaTime = now - time;
            time = now;
            foreach (MonoBehaviour behaviour in Running())
                if (!behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start", null, false);
                }
            // At most five fixed steps run in one frame, and the check after the loop drops any
            // larger backlog. Unity instead bounds catch-up, and Time.deltaTime itself, by
            // Time.maximumDeltaTime. Here deltaTime is the raw real-time gap between frames.
            for (int steps = 0; time - lastFixed >= Time.fixedDeltaTime && steps < 5; steps++)
            {
                lastFixed += Time.fixedDeltaTime;
                foreach (MonoBehaviour behaviour in Running())
                    if (behaviour.started)
                        Invoke(behaviour, "FixedUpdate", null, false);
            }
            if (time - lastFixed >= Time.fixedDeltaTime)
                lastFixed = time;
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started && IsRunning(behaviour))
                    Invoke(behaviour, "Update", null, false);
            // No LateUpdate pass follows Update here, unlike Unity, so a LateUpdate method on a
            // script is never called.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                    continue;
                }
                if (coroutine.steppedFrame != frame && Ready(coroutine))
                    Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started)
                    Invoke(behaviour, "OnGUI", null, false);
            foreach (Object obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                destroyQueue.Add(obj);
        }

        /// <summary>
        /// Destruction here sends OnDisable but never OnDestroy, which Unity calls on destroyed
        /// MonoBehaviours.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy)
                    go.SetActive(false);
                foreach (GameObject below in Walk(go).ToArray())
                {
                    foreach (Component c in below.components)
                    {
                        c.destroyed = true;
                        components.Remove(c);
                        if (c is MonoBehaviour)
                            StopCoroutines((MonoBehaviour)c);
                    }
                    below.destroyed = true;
                }
                go.transform.parent = null;
                roots.Remove(go);
            }
            else if (component != null)
            {
                if (component is MonoBehaviour && component.gameObject.activeInHierarchy && ((MonoBehaviour)component).enabled)
                    Invoke((MonoBehaviour)component, "OnDisable", null, false);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                components.Remove(component);
                if (component is MonoBehaviour)
                    StopCoroutines((MonoBehaviour)component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>Destroys every object: a fresh start for the next scene.</summary>
        internal static void Clear()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            roots.Clear();
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
        }
    }

    /// <summary>
    /// What Instantiate does: the whole hierarchy is copied, each component a new instance with its
    /// public and [SerializeField] fields copied; a reference into the original hierarchy points at
    /// the clone's counterpart.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            if (source.activeSelf)
            {
                copy.SetActiveWithoutMessages(false);
                copy.SetActive(true);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveWithoutMessages(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
            }
            if (source.activeSelf && source.transform.parent != null)
                copy.SetActiveWithoutMessages(true);
            foreach (Component clone in copy.components)
                if (!(clone is Transform))
                    Engine.Register(clone);
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly)
                        yield return field;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (depth > 6)
                return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        /// <summary>Unity's serializer gives every public List or array field an empty instance.</summary>
        internal static void GiveEmptyCollections(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null)
                    continue;
                if (field.FieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
        }
    }
}
