// A stand-in for the Unity engine: the frame loop, messages, Instantiate and Destroy, and the few
// members a host (the example, the tests) uses to drive it. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool buildingAsset;

		/// <summary>What GUI and Gizmos recorded in the last frame.</summary>
		public static readonly List<GUI.Call> Drawn = new List<GUI.Call>();
		/// <summary>The exceptions that scripts threw; as in Unity, the game goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>The level that Application.LoadLevel last asked for (an index is written as its number).</summary>
		public static string LevelAsked;
		/// <summary>Whether Application.Quit was called.</summary>
		public static bool QuitAsked;

		internal static void Register(GameObject go)
		{
			if (buildingAsset) go.isAsset = true;
			else scene.Add(go);
		}

		/// <summary>Turns an object built by a host, with its children, into a prefab: out of the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isAsset = true;
			scene.Remove(go);
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		internal static List<GameObject> Live()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy) live.Add(go);
			return live;
		}

		/// <summary>Runs one frame of the given length: Start, Update, animation and sound, triggers, visibility, OnGUI, then the frame's destroys.</summary>
		public static void Frame(float seconds = 1f / 60f)
		{
			Time.frameSeconds = seconds;
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.enabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "Update");
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
				{
					if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
					if (c is AudioSource) ((AudioSource)c).Advance(seconds);
				}
			Triggers();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					Renderer r = c as Renderer;
					if (r == null) continue;
					bool visible = r.enabled && go.activeInHierarchy && !go.destroyed;
					if (visible == r.visible) continue;
					r.visible = visible;
					SendToObject(go, visible ? "OnBecameVisible" : "OnBecameInvisible");
				}
			Drawn.Clear();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { GUI.color = Color.white; Send(mb, "OnGUI"); }
			foreach (Object o in doomed.ToArray()) Remove(o);
			doomed.Clear();
			if (LevelAsked != null) foreach (GameObject go in scene.ToArray()) Remove(go);
			Input.EndFrame();
		}

		/// <summary>Runs frames until the seconds have passed.</summary>
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-6f; t += frame) Frame(frame);
		}

		/// <summary>Ends the scene at once: every object goes, and time, input, the GUI record and the level asked for are cleared.</summary>
		public static void EndScene()
		{
			foreach (GameObject go in scene.ToArray()) Remove(go);
			doomed.Clear();
			touching.Clear();
			Drawn.Clear();
			Exceptions.Clear();
			Input.ReleaseAll();
			Time.timeScale = 1f;
			LevelAsked = null;
			QuitAsked = false;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
				foreach (Component c in go.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		/// <summary>Calls a message found by name on the script's own type or its bases, private or public.</summary>
		internal static void Send(Component c, string name, params object[] args)
		{
			MethodInfo m;
			var key = (c.GetType(), name, args.Length);
			if (!messages.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (mi.Name == name && mi.GetParameters().Length == args.Length) { m = mi; break; }
				messages[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Console.Error.WriteLine(c.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}

		internal static void SendToObject(GameObject go, string name, params object[] args)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Send(c, name, args);
		}

		static bool Moves(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<CharacterController>() != null || t.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		static void Triggers()
		{
			List<Collider> all = new List<Collider>(Physics.All());
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (Moves(a) || Moves(b)) && a.Bounds.Overlaps(b.Bounds))
						now.Add((a, b));
				}
			foreach (var p in now)
				if (!touching.Contains(p)) Touch(p.Item1, p.Item2, "OnTriggerEnter");
			foreach (var p in touching)
				if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Touch(p.Item1, p.Item2, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Touch(Collider a, Collider b, string message)
		{
			SendToObject(a.gameObject, message, b);
			SendToObject(b.gameObject, message, a);
		}

		internal static void QueueDestroy(Object o) { if ((object)o != null) doomed.Add(o); }

		static void Remove(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else o.destroyed = true;
				return;
			}
			if (go.destroyed) return;
			foreach (Transform child in go.transform) Remove(child.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			scene.Remove(go);
		}

		/// <summary>Instantiate: a copy of the object with its children and components, their fields copied and references inside it pointed at the copy's own parts.</summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			Transform root = copy.transform;
			root.parent = null;
			root.position = position;
			root.rotation = rotation;
			foreach (Object o in map.Values) if (o is Component) ((Component)o).OnCloned();
			foreach (Object o in map.Values) if (o is MonoBehaviour) Send((Component)o, "Awake");
			return copy;
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			for (int i = 1; i < source.components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
				c.gameObject = copy;
				copy.components.Add(c);
				map[source.components[i]] = c;
			}
			foreach (Transform child in source.transform) Copy(child.gameObject, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				if (t != typeof(MonoBehaviour))
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
