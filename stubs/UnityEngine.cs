// Stand-in for the Unity engine, which is a host and is not rebuilt here: only the members that src/ calls,
// plus the host's part (scene list, frame step, input, a box size for collisions, an audio source that
// plays on awake, a toggle's change listener, where PlayerPrefs live). Each outside effect prints a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Prints only x and y, with two decimals; Unity's Vector3 also prints z.
		/// </summary>
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public class Object {
		public string name;
		internal virtual bool dead { get { return false; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aGone = (object)a == null || a.dead, bGone = (object)b == null || b.dead;
			return aGone || bGone ? aGone && bGone : (object)a == b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Removes the object at once, while Unity destroys it at the end of the frame, so here it
		/// is already gone for the rest of the current step.
		/// </summary>
		public static void Destroy(GameObject obj) {
			if (!obj.destroyed) Console.WriteLine("gone " + obj.name);
			obj.destroyed = true;
			GameObject.all.Remove(obj);
		}

		// Called again every frame, the earliest time stands.
		public static void Destroy(GameObject obj, float t) { obj.dieAt = Math.Min(obj.dieAt, Engine.now + t); }

		public static void DontDestroyOnLoad(GameObject target) { target.kept = true; }

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var clone = (GameObject)original.MemberwiseClone();
			clone.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			clone.components.ForEach(c => c.gameObject = clone);
			clone.transform = clone.GetComponent<Transform>();
			clone.transform.position = position;
			Console.WriteLine("new " + clone.name + " at " + position);
			GameObject.all.Add(clone);
			Engine.Wake(clone.components);
			return clone;
		}
	}

	public class GameObject : Object {
		// The objects of the scene, and those kept across loads, in the order they were made.
		public static List<GameObject> all = new List<GameObject>();
		public string tag;
		public bool activeSelf = true, destroyed, kept;
		public GameObject parent;
		public Vector2 size;
		public double dieAt = double.MaxValue;
		public List<Component> components = new List<Component>();
		public Transform transform;

		// A prefab is made with inScene false: never updated nor found until it is cloned.
		public GameObject(string name, bool inScene = true) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) all.Add(this);
		}

		internal override bool dead { get { return destroyed; } }
		public bool activeInHierarchy { get { return activeSelf && (parent == null || parent.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (value != activeSelf) Console.WriteLine((value ? "show " : "hide ") + name);
			activeSelf = value;
		}

		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)components.FirstOrDefault(c => c is T); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		internal override bool dead { get { return gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// Calls a public method by name, as the engine sends its messages; a missing one is skipped.
		internal void Call(string method, params object[] args) {
			GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray())?.Invoke(this, args);
		}
	}

	public class MonoBehaviour : Component {
		public void Invoke(string methodName, float time) { Engine.Run(this, methodName, Later(methodName, time, 0)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Run(this, methodName, Later(methodName, time, repeatRate)); }
		public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => t.owner == this && t.name == methodName); }
		/// <summary>
		/// Only WaitForSeconds may be yielded: Next casts Current to it, so a plain yield return
		/// null throws here, where Unity would wait one frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Run(this, null, routine); }

		IEnumerator Later(string methodName, float time, float repeatRate) {
			for (float wait = time; ; wait = repeatRate) {
				yield return new WaitForSeconds(wait);
				Call(methodName);
				if (repeatRate <= 0) yield break;
			}
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	class Timer {
		public MonoBehaviour owner;
		public string name;
		public IEnumerator routine;
		public double due;
	}

	// The host's part: the scenes in build order, the clock, the timers and one frame step.
	public static class Engine {
		public static (string name, Action build)[] scenes;
		public static double now;
		public static int next = -1;
		public static bool quit;
		internal static List<Timer> timers = new List<Timer>();
		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

		// Starts afresh at scene 0: every object goes, the kept ones too.
		public static void Begin((string name, Action build)[] list) {
			GameObject.all.ForEach(g => g.kept = false);
			timers.Clear();
			scenes = list;
			quit = false;
			next = 0;
			Load();
		}

		public static void Step() {
			now += Time.deltaTime;
			Each("Start");
			Each("FixedUpdate");
			Physics();
			Each("Update");
			foreach (var t in timers.Where(t => t.due <= now + 1e-6).ToList())
				if (timers.Contains(t) && (t.owner.dead || !Next(t))) timers.Remove(t);
			Each("LateUpdate");
			foreach (var g in GameObject.all.Where(g => g.dieAt <= now + 1e-6).ToList()) Object.Destroy(g);
			Input.key = null;
			Input.tap = false;
			if (next >= 0) Load();
		}

		static void Load() {
			foreach (var g in GameObject.all.Where(g => !g.kept).ToList()) {
				g.destroyed = true;
				GameObject.all.Remove(g);
			}
			Application.loadedLevel = next;
			Application.loadedLevelName = scenes[next].name;
			next = -1;
			Console.WriteLine("scene " + Application.loadedLevelName);
			var old = GameObject.all.ToList();
			scenes[Application.loadedLevel].build();
			Wake(GameObject.all.Except(old).SelectMany(g => g.components));
		}

		internal static void Wake(IEnumerable<Component> components) {
			foreach (var c in components.ToList()) if (!c.dead) c.Call("Awake");
		}

		// Start runs once, before the first of the other messages; only active objects get them.
		static void Each(string message) {
			foreach (var b in GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				if (!b.dead && b.gameObject.activeInHierarchy && b.started == (message != "Start")) {
					b.started = true;
					b.Call(message);
				}
		}

		static void Physics() {
			float dt = Time.deltaTime;
			var live = GameObject.all.Where(g => g.activeInHierarchy).ToList();
			foreach (var body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null)) {
				body.velocity.x += body.force.x * dt;
				body.velocity.y += (body.force.y - 9.81f * body.gravityScale) * dt;
				body.force = new Vector2();
				body.transform.position.x += body.velocity.x * dt;
				body.transform.position.y += body.velocity.y * dt;
				body.transform.Rotate(0, 0, body.angularVelocity * dt);
			}
			var boxes = live.Where(g => g.size.x > 0).ToList();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					GameObject a = boxes[i], b = boxes[j];
					Vector3 p = a.transform.position, q = b.transform.position;
					bool over = Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y;
					if (over ? touching.Add((a, b)) : touching.Remove((a, b))) {
						string message = over ? "OnCollisionEnter2D" : "OnCollisionExit2D";
						Send(a, b, message);
						Send(b, a, message);
					}
				}
		}

		static void Send(GameObject to, GameObject other, string message) {
			foreach (var b in to.components.OfType<MonoBehaviour>().ToList()) b.Call(message, new Collision2D { gameObject = other });
		}

		internal static void Run(MonoBehaviour owner, string name, IEnumerator routine) {
			var timer = new Timer { owner = owner, name = name, routine = routine };
			if (Next(timer)) timers.Add(timer);
		}

		static bool Next(Timer timer) {
			if (!timer.routine.MoveNext()) return false;
			timer.due = now + ((WaitForSeconds)timer.routine.Current).seconds;
			return true;
		}
	}

	public class Transform : Component {
		public Vector3 position, eulerAngles;
		/// <summary>
		/// Adds straight to eulerAngles with no wrap, so z can pass 360; Unity composes a rotation
		/// and reports angles from 0 to 360.
		/// </summary>
		public void Rotate(float x, float y, float z) { eulerAngles.x += x; eulerAngles.y += y; eulerAngles.z += z; }
		public void Translate(Vector3 v) { position.x += v.x; position.y += v.y; position.z += v.z; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity, force;
		public float gravityScale = 1, angularVelocity;
		public void AddForce(Vector2 f) { force.x += f.x; force.y += f.y; }
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	// Orthographic, size 5: the view is 10 units high.
	public class Camera : Component {
		/// <summary>
		/// Returns the first camera made, whatever its tag, while Unity's Camera.main looks for the
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return GameObject.all.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * 10 / Screen.height, c.y + (p.y - Screen.height / 2f) * 10 / Screen.height, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * Screen.height / 10, Screen.height / 2f + (p.y - c.y) * Screen.height / 10, p.z - c.z);
		}
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 540 by 960, while Unity reports the device's real size.
		/// </summary>
		public const int width = 540, height = 960;
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s a frame, while in Unity it is the time the last frame took.
		/// </summary>
		public const float deltaTime = 0.02f;
	}

	public enum KeyCode { Space, Escape }

	// The host sets a key or a tap for the next frame.
	public static class Input {
		public static KeyCode? key;
		public static bool tap;
		public static bool GetKeyDown(KeyCode k) { return key == k; }
		public static bool GetMouseButtonDown(int button) { return tap && button == 0; }
	}

	public class AudioSource : Component {
		public bool playOnAwake;
		public void Awake() { if (playOnAwake) Play(); }
		public void Play() { Console.WriteLine("play " + gameObject.name); }
		public void Stop() { Console.WriteLine("stop " + gameObject.name); }
	}

	public static class AudioListener {
		public static float volume { set { Console.WriteLine("volume " + value); } }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		static System.Random source = new System.Random();
		/// <summary>
		/// Never returns max, while Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return source.Next(min, max); }
	}

	// Saved values, one "key=value" a line in the file at path, so that they outlive the program.
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Load() {
			var values = new Dictionary<string, string>();
			if (File.Exists(path)) foreach (var line in File.ReadAllLines(path)) values[line.Split('=')[0]] = line.Split('=')[1];
			return values;
		}

		static string Get(string key, object defaultValue) {
			string value;
			return Load().TryGetValue(key, out value) ? value : defaultValue.ToString();
		}

		static void Set(string key, object value) {
			var values = Load();
			values[key] = value.ToString();
			File.WriteAllLines(path, values.Select(v => v.Key + "=" + v.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) { return int.Parse(Get(key, defaultValue)); }
		public static float GetFloat(string key, float defaultValue) { return float.Parse(Get(key, defaultValue)); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
	}

	public static class Application {
		public static string loadedLevelName;
		public static int loadedLevel;
		public static void LoadLevel(string name) { Engine.next = Array.FindIndex(Engine.scenes, s => s.name == name); }
		public static void LoadLevel(int index) { Engine.next = index; }
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }

		public static void Quit() {
			Console.WriteLine("quit");
			Engine.quit = true;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Toggle : Component {
		bool on;
		// The handler that the editor wires to the toggle; setting isOn to a new value calls it.
		public Action onValueChanged;
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				// Calls the handler with no argument, while Unity's onValueChanged passes the new
				// value to its listeners.
				onValueChanged();
			}
		}
	}
}
