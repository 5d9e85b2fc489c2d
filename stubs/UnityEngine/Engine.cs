// Stands in for the Unity engine, which can't run here; it is not the engine. Objects, scripts,
// levels and the engine's loop, with only the members the game's scripts, example/ and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	
	public class Object {
		public string name;
		
		// As in the engine, a missing object tests false
		public static implicit operator bool (Object o) {
			return o != null;
		}
	}
	
	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}
	
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		
		// Turns the forward axis toward the target, with no roll
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler(pitch * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
		}
	}
	
	public class MonoBehaviour : Component {
		internal bool started;
		
		public static void print (object message) {
			Engine.report(message.ToString());
		}
		
		// Runs the script's method of that name, if it has one, as the engine does
		internal void call (string methodName, params object[] args) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
		}
	}
	
	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();
		
		// A new object joins the loaded level
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		
		public static GameObject Find (string name) {
			return Engine.objects.Find(o => o.name == name);
		}
		
		public T AddComponent<T> () where T : Component, new() {
			return (T)add(new T());
		}
		
		// The class is looked up by name, among the engine's and then the game's
		public Component AddComponent (string className) {
			Type type = Type.GetType("UnityEngine." + className) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
			return add((Component)Activator.CreateInstance(type));
		}
		
		Component add (Component component) {
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}
		
		public Component GetComponent (string type) {
			return components.Find(c => c.GetType().Name == type);
		}
		
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				script.call(methodName, value);
		}
	}
	
	// The engine's loop over the loaded level, and the levels that example/ hands in
	public static class Engine {
		public static List<(string name, Action build)> levels = new List<(string name, Action build)>();
		public static List<GameObject> objects = new List<GameObject>();
		
		// What the game did, as it happened: each sound, level load, print and stored value
		public static List<string> reports = new List<string>();
		
		internal static float frameSeconds;
		internal static int? pendingLevel;
		
		public static void report (string line) {
			reports.Add(line);
			Console.WriteLine(line);
		}
		
		// Replaces the level's objects with those its builder makes
		public static void load (int level) {
			objects.Clear();
			Application.loadedLevel = level;
			report("level " + levels[level].name);
			levels[level].build();
		}
		
		// Start once before a script's first Update, then Update, LateUpdate and OnGUI on all; input
		// lasts the frame, and a level load asked for during it happens at its end
		public static void frame (float seconds) {
			frameSeconds = seconds;
			List<MonoBehaviour> scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started).ToList()) {
				script.started = true;
				script.call("Start");
			}
			GUI.drawn.Clear();
			foreach (string step in new[] { "Update", "LateUpdate", "OnGUI" })
				foreach (MonoBehaviour script in scripts)
					script.call(step);
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
			Input.click = null;
			if (pendingLevel != null) {
				load(pendingLevel.Value);
				pendingLevel = null;
			}
		}
	}
	
	public static class Application {
		public static int loadedLevel;
		
		public static void LoadLevel (int index) {
			Engine.pendingLevel = index;
		}
		
		public static void LoadLevel (string name) {
			LoadLevel(Engine.levels.FindIndex(l => l.name == name));
		}
	}
	
	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.frameSeconds * timeScale; } }
	}
	
	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}
	
	public static class PlayerPrefs {
		public static void SetInt (string key, int value) {
			Engine.report("prefs " + key + " " + value);
		}
	}
	
	public enum KeyCode { Space }
	
	public enum TouchPhase { Began }
	
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}
	
	public static class Input {
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		
		// A mouse click in GUI coordinates, from the top left
		public static Vector2? click;
		
		public static int touchCount { get { return touches.Length; } }
		
		public static bool GetKeyDown (KeyCode key) {
			return keysDown.Contains(key);
		}
	}
}
