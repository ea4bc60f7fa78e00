// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), which can't run here.
// It holds only the members that src/ calls, written from Unity's documented behaviour, and a
// frame driver of its own (Engine) through which a host plays Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's own frame driver, not Unity's API: it keeps every object and runs the frames.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();

		/// <summary>
		/// The live objects, as Unity's hierarchy lists them.
		/// </summary>
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>
		/// Runs one frame of the given length: Start for new components, then Update for active
		/// ones, then coroutines and timed Destroys; the frame's key and mouse presses end.
		/// </summary>
		public static void Step(float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour mb in Running()) {
				if (!mb.started && mb.Live()) {
					mb.started = true;
					mb.Message("Start");
				}
			}
			foreach (MonoBehaviour mb in Running()) {
				if (mb.started && mb.Live()) {
					mb.Message("Update");
				}
			}
			foreach (MonoBehaviour mb in Running()) {
				mb.RunCoroutines();
			}
			for (int i = timedDestroys.Count - 1; i >= 0; i--) {
				if (timedDestroys[i].Key <= Time.time) {
					Object obj = timedDestroys[i].Value;
					timedDestroys.RemoveAt(i);
					Object.Destroy(obj);
				}
			}
			Input.EndFrame();
		}

		/// <summary>
		/// Clears every object, the stored prefs, time, input and the loaded scene.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				go.destroyed = true;
			}
			objects.Clear();
			timedDestroys.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			Time.timeScale = 1;
			Input.Clear();
			SceneManagement.SceneManager.active = new SceneManagement.Scene();
		}

		internal static void DestroyLater(Object obj, float seconds) {
			timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + seconds, obj));
		}

		static List<MonoBehaviour> Running() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour mb && mb.Live()) {
						list.Add(mb);
					}
				}
			}
			return list;
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// A destroyed GameObject, and a component of one, compare equal to null.
		/// </summary>
		internal virtual bool Gone() {
			return false;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.Gone();
			bool bNull = ReferenceEquals(b, null) || b.Gone();
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && Gone();
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject;
			var clone = new GameObject(source.name + "(Clone)");
			clone.tag = source.tag;
			clone.activeSelf = false;
			clone.transform.position = position;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					clone.Attach(c.Copy());
				}
			}
			clone.SetActive(source.activeSelf);
			return clone as T;
		}

		/// <summary>
		/// A GameObject is destroyed at once (its components get OnDisable), or after t seconds of
		/// game time.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) {
			if (t > 0) {
				Engine.DestroyLater(obj, t);
				return;
			}
			if (obj is GameObject go && !go.destroyed) {
				if (go.activeInHierarchy) {
					go.Broadcast("OnDisable");
				}
				go.destroyed = true;
				Engine.objects.Remove(go);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is T found) {
							return found;
						}
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool destroyed;

		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get {
				Transform parent = transform.parent;
				return activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		internal override bool Gone() {
			return destroyed;
		}

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Awake runs when the object is (or first becomes) active, then OnEnable.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T();
			Attach(c);
			if (activeInHierarchy) {
				c.Wake();
			}
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return null;
		}

		public void SetActive(bool value) {
			if (value == activeSelf) {
				return;
			}
			activeSelf = value;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					c.Wake();
				}
			}
			else if (!value) {
				Broadcast("OnDisable");
			}
		}

		public void SendMessage(string methodName, object value) {
			Broadcast(methodName, value);
		}

		internal void Broadcast(string methodName, params object[] args) {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb) {
					mb.Message(methodName, args);
				}
			}
		}
	}

	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		internal override bool Gone() {
			return gameObject.destroyed;
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The active components of type T on this object and its children, through Transform
		/// parents.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class {
			var found = new List<T>();
			foreach (GameObject go in Engine.objects) {
				Transform t = go.transform;
				while (t != null && t != transform) {
					t = t.parent;
				}
				T c = go.GetComponent<T>();
				if (t != null && go.activeInHierarchy && c != null) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		internal virtual void Wake() {
		}

		internal virtual Component Copy() {
			var c = (Component)MemberwiseClone();
			c.awoken = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal bool started;
		List<KeyValuePair<float, IEnumerator>> coroutines = new List<KeyValuePair<float, IEnumerator>>();

		internal bool Live() {
			return !Gone() && gameObject.activeInHierarchy;
		}

		internal override Component Copy() {
			var c = (MonoBehaviour)base.Copy();
			c.started = false;
			c.coroutines = new List<KeyValuePair<float, IEnumerator>>();
			return c;
		}

		internal override void Wake() {
			if (!awoken) {
				awoken = true;
				Message("Awake");
			}
			if (!Gone() && gameObject.activeInHierarchy) {
				Message("OnEnable");
			}
		}

		/// <summary>
		/// Calls a message method by name, public or private, as Unity finds them.
		/// </summary>
		internal void Message(string name, params object[] args) {
			string key = GetType().FullName + "." + name;
			if (!messages.TryGetValue(key, out MethodInfo method)) {
				method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[key] = method;
			}
			if (method != null && !Gone()) {
				try {
					method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
				}
				catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		/// <summary>
		/// Runs the routine to its first yield at once; it goes on each frame after Update.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Resume(routine);
			return new Coroutine();
		}

		public void StopAllCoroutines() {
			coroutines.Clear();
		}

		internal void RunCoroutines() {
			foreach (var entry in coroutines.ToArray()) {
				if (entry.Key <= Time.time && coroutines.Remove(entry)) {
					Resume(entry.Value);
				}
			}
		}

		void Resume(IEnumerator routine) {
			if (routine.MoveNext()) {
				var wait = routine.Current as WaitForSeconds;
				coroutines.Add(new KeyValuePair<float, IEnumerator>(Time.time + (wait == null ? 0 : wait.seconds), routine));
			}
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		Vector3 euler;

		public Transform parent;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// The stand-in does not compose transforms: local values are the world ones.
		/// </summary>
		public Vector3 localPosition { get { return position; } set { position = value; } }

		/// <summary>
		/// Kept in 0 to 360 degrees, as Unity returns them.
		/// </summary>
		public Vector3 eulerAngles {
			get { return euler; }
			set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		/// <summary>
		/// Blue axis of the rotation (Unity's Z, X, Y order: roll does not move it).
		/// </summary>
		public Vector3 forward {
			get {
				double x = euler.x * Math.PI / 180, y = euler.y * Math.PI / 180;
				return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
			}
		}

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector2
	{
		public float x;

		public Vector2(float x, float y) {
			this.x = x;
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0, 1);
			return a + (b - a) * t;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>
	/// Only the identity rotation is made in src/, so a clone starts unrotated.
	/// </summary>
	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public static class ColorUtility
	{
		/// <summary>
		/// Reads #RGB, #RRGGBB and #RRGGBBAA; anything else gives false and a zero colour.
		/// </summary>
		public static bool TryParseHtmlString(string htmlString, out Color color) {
			color = new Color();
			string hex = htmlString != null && htmlString.StartsWith("#") ? htmlString.Substring(1) : "";
			if (hex.Length == 3) {
				hex = "" + hex[0] + hex[0] + hex[1] + hex[1] + hex[2] + hex[2];
			}
			if (hex.Length == 6) {
				hex += "FF";
			}
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) {
				return false;
			}
			color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) {
			return Math.Abs(f);
		}

		/// <summary>
		/// 1 for zero or more, -1 below zero, as in Unity.
		/// </summary>
		public static float Sign(float f) {
			return f >= 0 ? 1 : -1;
		}

		internal static float Repeat(float t, float length) {
			return Math.Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
		}

		public static float PingPong(float t, float length) {
			return length - Math.Abs(Repeat(t, length * 2) - length);
		}

		public static float DeltaAngle(float current, float target) {
			float delta = Repeat(target - current, 360);
			return delta > 180 ? delta - 360 : delta;
		}

		public static float LerpAngle(float a, float b, float t) {
			return a + DeltaAngle(a, b) * Math.Clamp(t, 0, 1);
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		public static float Range(float minInclusive, float maxInclusive) {
			return minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode
	{
		Escape,
		F4,
		F11
	}

	/// <summary>
	/// Input state that the host sets: presses last for the next frame, held mouse buttons until
	/// released.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseDown, mouseHeld, mouseUp;

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static void PressKey(KeyCode key) {
			keysDown.Add(key);
		}

		public static void SetMouseButton(bool held) {
			mouseDown = held && !mouseHeld;
			mouseUp = !held && mouseHeld;
			mouseHeld = held;
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}

		/// <summary>
		/// No keyboard or joystick here: every axis is at rest.
		/// </summary>
		public static float GetAxis(string axisName) {
			return 0;
		}

		internal static void EndFrame() {
			keysDown.Clear();
			mouseDown = mouseUp = false;
		}

		internal static void Clear() {
			EndFrame();
			mouseHeld = false;
			mousePosition = acceleration = new Vector3();
		}
	}

	/// <summary>
	/// Kept in memory; a missing key or one of another type reads as 0, 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) {
			return values.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static float GetFloat(string key) {
			return values.TryGetValue(key, out object v) && v is float f ? f : 0;
		}

		public static string GetString(string key) {
			return values.TryGetValue(key, out object v) && v is string s ? s : "";
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public enum ForceMode
	{
		Impulse
	}

	/// <summary>
	/// No simulation: an impulse changes the velocities by itself (a mass of 1), unless kinematic.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce(Vector3 force, ForceMode mode) {
			if (!isKinematic) {
				velocity += force;
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode) {
			if (!isKinematic) {
				angularVelocity += torque;
			}
		}
	}

	public class Collider : Component
	{
	}

	public class ParticleSystem : Component
	{
		public int particleCount;

		public void Emit(int count) {
			particleCount += count;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera cam = go.GetComponent<Camera>();
					if (go.activeInHierarchy && go.tag == "MainCamera" && cam != null) {
						return cam;
					}
				}
				return null;
			}
		}
	}

	/// <summary>
	/// No animation: Play records the state, Rebind goes back to the default one.
	/// </summary>
	public class Animator : Behaviour
	{
		public string defaultState = "";
		public string state = "";

		public void Play(string stateName) {
			state = stateName;
		}

		public void Rebind() {
			state = defaultState;
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public enum AnisotropicFiltering
	{
		Disable,
		Enable
	}

	public enum ShadowQuality
	{
		Disable,
		All
	}

	public enum ShadowResolution
	{
		Low,
		Medium,
		High,
		VeryHigh
	}

	public static class QualitySettings
	{
		static int level;

		public static AnisotropicFiltering anisotropicFiltering;
		public static int antiAliasing;
		public static ShadowQuality shadows;
		public static ShadowResolution shadowResolution;
		public static int vSyncCount;
		public static int masterTextureLimit;

		public static void SetQualityLevel(int index) {
			level = index;
		}

		public static int GetQualityLevel() {
			return level;
		}
	}

	public static class RenderSettings
	{
		public static bool fog = true;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// No browser and no process to end: OpenURL and Quit log and record what was asked.
	/// </summary>
	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		public static string version { get { return "1.0"; } }

		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
			openedURLs.Add(url);
		}

		public static void Quit() {
			Debug.Log("Quit");
			quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}

		public static void ClearDeveloperConsole() {
		}
	}

	/// <summary>
	/// No renderer: drawing does nothing.
	/// </summary>
	public static class Gizmos
	{
		public static void DrawRay(Vector3 from, Vector3 direction) {
		}
	}

	/// <summary>
	/// Fills T's public fields from the JSON; a field whose value has another type keeps its
	/// default, as in Unity.
	/// </summary>
	public static class JsonUtility
	{
		public static T FromJson<T>(string json) where T : new() {
			var result = new T();
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				foreach (FieldInfo field in typeof(T).GetFields()) {
					if (doc.RootElement.TryGetProperty(field.Name, out JsonElement value)) {
						object read = null;
						if (field.FieldType == typeof(string) && value.ValueKind == JsonValueKind.String) {
							read = value.GetString();
						}
						else if (field.FieldType == typeof(bool) && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)) {
							read = value.GetBoolean();
						}
						else if (field.FieldType == typeof(int) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out int i)) {
							read = i;
						}
						if (read != null) {
							field.SetValue(result, read);
						}
					}
				}
			}
			return result;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) {
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) {
		}
	}

	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static Scene active;

		/// <summary>
		/// Destroys every object not marked DontDestroyOnLoad; the host then builds the scene named.
		/// </summary>
		public static void LoadScene(string sceneName) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				Transform root = go.transform;
				while (root.parent != null) {
					root = root.parent;
				}
				if (!root.gameObject.keptOnLoad) {
					Object.Destroy(go);
				}
			}
			active = new Scene { name = sceneName };
		}

		public static Scene GetActiveScene() {
			return active;
		}
	}
}
