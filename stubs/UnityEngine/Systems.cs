// A stand-in for the Unity engine: time, input, screen, application, saved settings, resources,
// logging and the immediate-mode GUI, written from the scripts' calls. Not Unity's code; the GUI
// draws nothing and only records each call for a host to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, A, D, E, S, W, Space, Return, Escape, Backspace, UpArrow, DownArrow, LeftArrow, RightArrow }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Time
	{
		internal static float frameSeconds;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return frameSeconds * timeScale; } }
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
		{
			{ "a", KeyCode.A }, { "d", KeyCode.D }, { "e", KeyCode.E }, { "s", KeyCode.S }, { "w", KeyCode.W },
			{ "space", KeyCode.Space }, { "return", KeyCode.Return }, { "escape", KeyCode.Escape }, { "backspace", KeyCode.Backspace },
			{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
		};

		public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(string name) { KeyCode k; return names.TryGetValue(name, out k) && keys.Contains(k); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		/// <summary>For a host: holds or releases a key.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		/// <summary>For a host: holds or releases a button.</summary>
		public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
		/// <summary>For a host: sets an axis; 0 releases it.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>For a host: releases every key, button and axis.</summary>
		public static void ReleaseAll() { keys.Clear(); lastKeys.Clear(); buttons.Clear(); axes.Clear(); }

		internal static void EndFrame() { lastKeys.Clear(); lastKeys.UnionWith(keys); }
	}

	public sealed class Screen
	{
		/// <summary>Fixed defaults that a host may change.</summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
	}

	public sealed class Application
	{
		/// <summary>The level the host has loaded; a host sets it.</summary>
		public static int loadedLevel { get; set; }
		/// <summary>Records the level asked for; the current scene ends at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.LevelAsked = name; }
		public static void LoadLevel(int index) { Engine.LevelAsked = index.ToString(CultureInfo.InvariantCulture); }
		/// <summary>Records the quit and, as Unity does, saves PlayerPrefs.</summary>
		public static void Quit() { Engine.QuitAsked = true; PlayerPrefs.Save(); }
	}

	/// <summary>Saved settings: Save writes them to a file that the next run reads.</summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(path)) return values;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					CultureInfo c = CultureInfo.InvariantCulture;
					values[p[1]] = p[0] == "int" ? int.Parse(p[2], c) : p[0] == "float" ? (object)float.Parse(p[2], c) : p[2];
				}
				return values;
			}
		}

		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
				lines.Add((kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + kv.Key + "\t"
					+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(path, lines);
		}
	}

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public sealed class Gizmos
	{
		/// <summary>Draws nothing; records the icon for a host, as GUI does.</summary>
		public static void DrawIcon(Vector3 center, string name) { Engine.Drawn.Add(new GUI.Call("Icon", new Rect(center.x, center.y, 0, 0), null, name)); }
	}

	public sealed class GUILayoutOption { }

	public class GUI
	{
		/// <summary>One GUI call of the frame, as recorded for a host.</summary>
		public sealed class Call
		{
			public readonly string kind, text;
			public readonly Rect rect;
			public readonly Texture texture;
			public readonly Color color;
			internal Call(string kind, Rect rect, Texture texture, string text)
			{
				this.kind = kind; this.rect = rect; this.texture = texture; this.text = text; color = GUI.color;
			}
		}

		public static Color color { get; set; } = Color.white;
		public static void DrawTexture(Rect position, Texture image) { Engine.Drawn.Add(new Call("Texture", position, image, null)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
		public static void Box(Rect position, string text) { Engine.Drawn.Add(new Call("Box", position, null, text)); }
		public static void Label(Rect position, string text) { Engine.Drawn.Add(new Call("Label", position, null, text)); }
	}

	public sealed class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { Engine.Drawn.Add(new GUI.Call("Label", new Rect(), null, text)); }
	}

	public sealed class QualitySettings : Object
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
		public static void IncreaseLevel() { if (currentLevel < QualityLevel.Fantastic) currentLevel++; }
		public static void DecreaseLevel() { if (currentLevel > QualityLevel.Fastest) currentLevel--; }
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
	}
}
