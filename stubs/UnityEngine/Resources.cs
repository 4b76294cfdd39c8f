// A stand-in for the Unity engine: Resources.Load reads a prefab from the Resources/ folder beside the
// game's assembly. Not Unity's code. A prefab file is plain text, one line each:
//   object NAME          an object (indented two spaces deeper than its parent for a child)
//   tag NAME             the object's tag
//   component TYPE f=v   a component, with fields set: numbers, true/false, x,y,z vectors,
//                        r,g,b,a colours, or @NAME for an object of the prefab
// Lines starting with # are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The prefab of that name, or null when there is none.</summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			if (loaded.TryGetValue(path, out prefab)) return prefab;
			string file = Path.Combine(folder, path + ".prefab");
			if (!File.Exists(file)) return null;
			Engine.buildingAsset = true;
			try { prefab = Parse(File.ReadAllLines(file)); }
			finally { Engine.buildingAsset = false; }
			loaded[path] = prefab;
			return prefab;
		}

		static GameObject Parse(string[] lines)
		{
			List<GameObject> stack = new List<GameObject>();
			Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
			List<Action> links = new List<Action>();
			GameObject current = null;
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
				int space = line.IndexOf(' ');
				string word = line.Substring(0, space), rest = line.Substring(space + 1);
				if (word == "object")
				{
					current = new GameObject(rest);
					named[rest] = current;
					if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
					if (depth > 0) current.transform.parent = stack[depth - 1].transform;
					stack.Add(current);
				}
				else if (word == "tag") current.tag = rest;
				else
				{
					string[] parts = rest.Split(' ');
					Component c = current.AddComponent(FindType(parts[0]));
					for (int i = 1; i < parts.Length; i++)
					{
						string[] kv = parts[i].Split('=');
						string value = kv[1];
						links.Add(() => Set(c, kv[0], value, named));
					}
				}
			}
			foreach (Action link in links) link();
			return stack[0];
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new InvalidDataException("no component type " + name);
		}

		static void Set(Component c, string name, string value, Dictionary<string, GameObject> named)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, all | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(c, Convert(value, f.FieldType, named)); return; }
				PropertyInfo p = t.GetProperty(name, all | BindingFlags.DeclaredOnly);
				if (p != null) { p.SetValue(c, Convert(value, p.PropertyType, named)); return; }
			}
			throw new InvalidDataException(c.GetType().Name + " has no field " + name);
		}

		static object Convert(string value, Type type, Dictionary<string, GameObject> named)
		{
			if (value.StartsWith("@"))
			{
				GameObject go = named[value.Substring(1)];
				return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			}
			string[] n = value.Split(',');
			Func<int, float> f = i => float.Parse(n[i], CultureInfo.InvariantCulture);
			if (type == typeof(Vector3)) return new Vector3(f(0), f(1), f(2));
			if (type == typeof(Color)) return new Color(f(0), f(1), f(2), f(3));
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
