// Stand-in for the Unity engine: the player loop that a host (stubs/Player) drives frame by frame.
// Messages are found by name (private and inherited too); an exception in one callback is logged
// and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static bool LoadingAsset;
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Task> Pending = new List<Task>();
        static float fixedAccumulator;

        class Invocation { public MonoBehaviour target; public string method; public float due; }

        /// <summary>Where Debug.Log, Application.OpenURL and the like print.</summary>
        public static Action<string> Output = Console.WriteLine;

        public static IEnumerable<GameObject> SceneRoots { get { return Roots.ToArray(); } }

        /// <summary>Calls every [RuntimeInitializeOnLoadMethod] of the assembly, as Unity does at load.</summary>
        public static void RunInitializeMethods(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
                foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                        Guard(() => m.Invoke(null, null));
        }

        /// <summary>One frame: FixedUpdate, Start, Update, coroutines, Invokes, LateUpdate, destroys.</summary>
        public static void Step()
        {
            Task.WaitAll(Pending.ToArray(), TimeSpan.FromSeconds(30));
            Pending.RemoveAll(t => t.IsCompleted);
            Time.Advance();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            foreach (var b in behaviours.ToArray())
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Broadcast("Update");
            foreach (var co in coroutines.ToArray())
                if (coroutines.Contains(co)) Resume(co);
            foreach (var inv in invokes.Where(i => i.due <= Time.time + 1e-5f).ToArray())
            {
                invokes.Remove(inv);
                if (inv.target.destroyed) continue;
                var m = Find(inv.target.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                else Guard(() => m.Invoke(inv.target, null));
            }
            Broadcast("LateUpdate");
            FlushDestroys();
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabledFlag && b.owner.activeInHierarchy; }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && Live(b)) Call(b, message);
        }

        internal static void Register(Behaviour b) { behaviours.Add(b); }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name + "/" + parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters));
            return methods[key] = found;
        }

        internal static void Call(Behaviour target, string message)
        {
            var m = Find(target.GetType(), message, 0);
            if (m != null) Guard(() => m.Invoke(target, null));
        }

        /// <summary>Unity's SendMessage: every MonoBehaviour of the object, disabled ones too, whose method
        /// takes no parameter or one that accepts the value.</summary>
        internal static void SendMessage(GameObject go, string message, object value)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Find(c.GetType(), message, -1);
                if (m == null) continue;
                var ps = m.GetParameters();
                if (ps.Length == 0) Guard(() => m.Invoke(c, null));
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                    Guard(() => m.Invoke(c, new[] { value }));
            }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
        }
        internal static void CancelInvokes(MonoBehaviour target) { invokes.RemoveAll(i => i.target == (object)target); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Resume(co);
            return co;
        }
        static void Resume(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            bool more = false;
            // The value the routine yields is never read, so WaitForSeconds, a nested IEnumerator
            // and null all resume on the next Step; Unity waits as each yield instruction asks.
            Guard(() => more = co.routine.MoveNext());
            if (!more) coroutines.Remove(co);
        }
        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == (object)owner); }
        internal static void StopCoroutines(Behaviour owner) { coroutines.RemoveAll(c => c.owner == (object)owner); }

        internal static void QueueDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!obj.destroyed) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                var all = go.Walk().ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                go.transform.AttachTo(null);
                Roots.Remove(go);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Forget(c);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.isEnabledCalled && b.owner.activeInHierarchy) b.Disable();
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.owner.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b)
            {
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.target == (object)b);
                coroutines.RemoveAll(co => co.owner == (object)b);
            }
        }

        /// <summary>Destroys every scene object and forgets all state: a fresh start for the next run.</summary>
        public static void Reset()
        {
            foreach (var root in Roots.ToArray()) DestroyNow(root);
            Roots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            Pending.Clear();
            Resources.ClearCache();
            Time.Reset();
            fixedAccumulator = 0;
        }
    }
}
