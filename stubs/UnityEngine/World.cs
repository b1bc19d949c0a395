// Stand-in for the Unity engine, which can't be had here: the world of objects, the lifecycle
// (Awake, OnEnable, Start, Update, OnDisable, OnGUI), coroutines on game time, messages by
// reflection and copies of objects. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<GameObject> doomed = new List<GameObject>();
		static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		static HashSet<string> logged = new HashSet<string>();
		internal static int suspended;
		internal static long frame;
		internal static double time;
		internal static object pendingLevel;

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) yield return (MonoBehaviour)c;
		}

		/// <summary>Brings each behaviour below g in line with its object's state: Awake on first activation, OnEnable / OnDisable as it goes live or not; an inactive object's coroutines stop.</summary>
		internal static void Refresh(GameObject g)
		{
			if (suspended > 0 || g.asset) return;
			foreach (GameObject o in Tree(g)) foreach (MonoBehaviour mb in Behaviours(o)) Refresh(mb);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (suspended > 0 || mb.go.asset || mb.destroyed) return;
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			bool live = mb.isEnabled && mb.go.activeInHierarchy;
			if (live && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
			else if (!live && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
			if (!mb.go.activeInHierarchy) StopCoroutines(mb);
		}

		internal static Type TypeNamed(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("No component type named " + name);
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			Tuple<Type, string, int> key = Tuple.Create(type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message method if the behaviour has it; one that returns IEnumerator runs as a coroutine. Exceptions are logged, as the engine does.</summary>
		internal static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				for (int i = 0; i < args.Length; i++)
					if (args[i] != null && ps[i].ParameterType.IsPrimitive && args[i].GetType() != ps[i].ParameterType)
						args[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			string first = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0];
			LogError(e.GetType().Name + ": " + e.Message + "\n" + first);
		}

		/// <summary>Each distinct error once, so a fault in Update does not fill the output.</summary>
		internal static void LogError(string message)
		{
			if (logged.Add(message)) Console.Error.WriteLine(message);
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(g, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				LogError("SendMessage " + name + " has no receiver! (" + g.name + ")");
		}

		internal static void Broadcast(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject o in Tree(g)) received |= Deliver(o, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				LogError("BroadcastMessage " + name + " has no receiver! (" + g.name + ")");
		}

		static bool Deliver(GameObject g, string name, object value, bool hasValue)
		{
			if (!g.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour mb in Behaviours(g))
				received |= hasValue ? Call(mb, name, value) : Call(mb, name);
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; LogException(e); return; }
			c.waitFor = c.routine.Current;
			c.frame = frame;
			if (c.waitFor is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)c.waitFor).seconds;
			if (c.waitFor is IEnumerator) c.waitFor = StartCoroutine(c.owner, (IEnumerator)c.waitFor);
		}

		static bool Ready(Coroutine c)
		{
			if (c.frame >= frame) return false;
			if (c.waitFor is WaitForSeconds) return time >= c.resumeAt - 1e-9;
			if (c.waitFor is WWW) return ((WWW)c.waitFor).isDone;
			if (c.waitFor is Coroutine) return ((Coroutine)c.waitFor).done;
			return true;
		}

		/// <summary>
		/// Destroying a component here queues its whole GameObject for removal, unlike Unity, which
		/// removes only that component.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			GameObject g = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (g != null && !doomed.Contains(g)) doomed.Add(g);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			List<GameObject> tree = new List<GameObject>(Tree(g));
			// Behaviours get OnDisable through Refresh but never OnDestroy, which Unity sends to
			// each destroyed behaviour.
			foreach (GameObject o in tree) o.activeSelf = false;
			Refresh(g);
			g.transform.SetParentRaw(null);
			foreach (GameObject o in tree)
			{
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
				objects.Remove(o);
			}
		}

		/// <summary>Copies the original's object with its children and their components' fields; references inside the copy point at the copy.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			suspended++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { suspended--; }
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.transform.SetParentRaw(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(cc);
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>The engine's own fields, and a script's public or [SerializeField] ones, as the engine saves them.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (t.Assembly != typeof(World).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
			System.Array a = value as System.Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				System.Array b = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			// Other values, including lists and plain classes, keep the same reference, so the
			// copy and the original share them. Unity's Instantiate deep-copies serializable data.
			return value;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour mb in Behaviours(g)) if (mb.live) all.Add(mb);
			return all;
		}

		/// <summary>One frame: Start for new behaviours, physics, Update, coroutines, OnGUI, then destruction and a level load.</summary>
		internal static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.started) { mb.started = true; Call(mb, "Start"); }
			// Physics runs once per frame on the frame's delta time. FixedUpdate and LateUpdate
			// are never called here, unlike Unity.
			Physics.Step();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.live) Call(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			GUI.BeginPass();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started) Call(mb, "OnGUI");
			foreach (GameObject g in doomed.ToArray()) DestroyNow(g);
			doomed.Clear();
			Host.KeysDown.Clear();
			if (pendingLevel != null)
			{
				object level = pendingLevel;
				pendingLevel = null;
				Host.LoadLevel(level);
			}
		}

		internal static void Clear()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			Physics.Clear();
			pendingLevel = null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
