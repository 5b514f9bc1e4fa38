// Stand-in for the Unity engine: levels, the frame loop and its messages, time, input and GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public static class Application {
		static List<string> names = new List<string>();
		static List<Action> builds = new List<Action>();
		static int next = -1;

		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get { return names[loadedLevel]; } }
		public static bool hasQuit { get; private set; }

		// HOST: the build's level list; index = order added.
		public static void AddLevel(string name, Action build) {
			names.Add(name);
			builds.Add(build);
		}

		// Takes effect at the start of the next frame.
		public static void LoadLevel(int index) { next = index; }
		/// <summary>
		/// An unknown name gives -1 here, so no level loads and nothing is reported; Unity logs an
		/// error instead.
		/// </summary>
		public static void LoadLevel(string name) { next = names.IndexOf(name); }
		public static void Quit() { hasQuit = true; }

		// HOST: one frame.
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.now = Math.Round(Time.now + deltaTime, 6);
			if (next >= 0) {
				foreach (GameObject go in Scene.objects.ToArray()) {
					if (go.transform.parent == null && !go.keep) Scene.Kill(go);
				}
				loadedLevel = next;
				next = -1;
				Scene.building = true;
				builds[loadedLevel]();
				Scene.building = false;
			}
			Scene.WakePending();
			List<MonoBehaviour> live = Scene.Live<MonoBehaviour>();
			foreach (MonoBehaviour m in live) {
				if (!m.started) {
					m.started = true;
					Scene.Send(m, "Start");
				}
			}
			foreach (MonoBehaviour m in live) {
				if (m.gameObject.activeInHierarchy) Scene.Send(m, "Update");
			}
			foreach (Scene.Call c in Scene.invokes.ToArray()) {
				if (c.due > Time.now) continue;
				Scene.invokes.Remove(c);
				if (c.target) Scene.Send(c.target, c.method);
			}
			foreach (Animation a in Scene.Live<Animation>()) {
				if (a.playing) a.Step();
			}
			Scene.Triggers();
			// As Unity's click event is followed by a repaint in the same frame.
			if (GUI.click != null) {
				Scene.OnGUI();
				GUI.click = null;
			}
			// Unity calls OnGUI at least twice per frame, once for layout and once for repaint;
			// here it runs once, or twice when a click is set.
			Scene.OnGUI();
			while (Scene.doomed.Count > 0) {
				Object o = Scene.doomed[0];
				Scene.doomed.RemoveAt(0);
				Scene.Kill(o);
			}
			Input.last = new HashSet<KeyCode>(Input.held);
		}

		// HOST, for tests: every scene object destroyed, the levels forgotten; assets stay.
		public static void Reset() {
			foreach (GameObject go in Scene.objects.ToArray()) Scene.Kill(go);
			names.Clear();
			builds.Clear();
			next = -1;
			hasQuit = false;
			Scene.pending.Clear();
			Scene.invokes.Clear();
			Scene.doomed.Clear();
			Scene.overlaps.Clear();
		}
	}

	// The scene's objects and the messages sent to their behaviours.
	internal static class Scene {
		internal class Call {
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		internal static List<Call> invokes = new List<Call>();
		internal static List<Object> doomed = new List<Object>();
		internal static HashSet<Tuple<CharacterController, BoxCollider>> overlaps = new HashSet<Tuple<CharacterController, BoxCollider>>();
		internal static bool building;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static List<T> Live<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (c is T) found.Add((T)c);
				}
			}
			return found;
		}

		// A message is a method found by name, public or not, on the class or a base class.
		internal static void Send(MonoBehaviour m, string name, params object[] args) {
			string key = m.GetType().FullName + "." + name;
			MethodInfo info;
			if (!methods.TryGetValue(key, out info)) {
				for (Type t = m.GetType(); info == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					info = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				}
				methods[key] = info;
			}
			if (info == null) return;
			try {
				info.Invoke(m, info.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void OnGUI() {
			GUI.color = Color.white;
			GUI.drawn.Clear();
			foreach (MonoBehaviour m in Live<MonoBehaviour>()) {
				if (m.awoken) Send(m, "OnGUI");
			}
		}

		internal static void SendObject(Component c, string name, Collider other) {
			foreach (Component m in c.gameObject.components.ToArray()) {
				if (m is MonoBehaviour) Send((MonoBehaviour)m, name, other);
			}
		}

		internal static GameObject Copy(GameObject src, Transform parent) {
			GameObject go = new GameObject();
			go.name = src.name;
			go.tag = src.tag;
			go.isActive = src.isActive;
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component copy = c.CopyTo(go);
				go.components.Add(copy);
				if (copy is MonoBehaviour) pending.Add((MonoBehaviour)copy);
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, go.transform);
			return go;
		}

		// A new copy's behaviours, pending since Copy, get Awake at once, or after the level's build while it runs.
		internal static GameObject Wake(GameObject root) {
			root.name += "(Clone)";
			if (!building) WakePending();
			return root;
		}

		// Awake for the pending behaviours whose objects are active; the others wait.
		internal static void WakePending() {
			foreach (MonoBehaviour m in pending.ToArray()) {
				if (!m.gameObject.activeInHierarchy) continue;
				pending.Remove(m);
				m.awoken = true;
				Send(m, "Awake");
			}
		}

		// A prefab leaves the scene and gets no messages.
		internal static void MakeAsset(GameObject go) {
			go.isAsset = true;
			objects.Remove(go);
			pending.RemoveAll(m => m.gameObject == go);
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		// OnDestroy on the object's behaviours, then it and its children leave the scene.
		internal static void Kill(Object o) {
			if (!o) return;
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Component c in go.components.ToArray()) Kill(c);
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		// A controller overlaps a trigger box when its centre lies in the box grown by its radius.
		internal static void Triggers() {
			HashSet<Tuple<CharacterController, BoxCollider>> now = new HashSet<Tuple<CharacterController, BoxCollider>>();
			List<BoxCollider> boxes = Live<BoxCollider>();
			foreach (CharacterController cc in Live<CharacterController>()) {
				foreach (BoxCollider box in boxes) {
					if (box.isTrigger && box.Holds(cc.transform.position, cc.radius)) now.Add(Tuple.Create(cc, box));
				}
			}
			foreach (Tuple<CharacterController, BoxCollider> p in now) {
				string message = overlaps.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				SendObject(p.Item2, message, p.Item1);
				SendObject(p.Item1, message, p.Item2);
			}
			foreach (Tuple<CharacterController, BoxCollider> p in overlaps) {
				if (!now.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy) {
					SendObject(p.Item2, "OnTriggerExit", p.Item1);
					SendObject(p.Item1, "OnTriggerExit", p.Item2);
				}
			}
			overlaps = now;
		}
	}

	public static class Time {
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { A, D, W, S, E, Space, LeftShift, Mouse0, Escape, Backspace, Delete }

	public static class Input {
		// HOST: the keys held this frame, and the mouse's deltas.
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static float mouseX, mouseY;
		internal static HashSet<KeyCode> last = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }

		public static bool GetButton(string buttonName) {
			if (buttonName == "Fire1") return GetKey(KeyCode.Mouse0);
			if (buttonName == "Jump") return GetKey(KeyCode.Space);
			throw new ArgumentException("Input Button " + buttonName + " is not setup");
		}

		public static float GetAxis(string axisName) {
			switch (axisName) {
			// This gives a raw -1, 0 or 1 at once, while Unity's GetAxis eases keyboard axes by
			// the axis's gravity and sensitivity.
			case "Horizontal": return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
			case "Vertical": return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
			case "Mouse X": return mouseX;
			case "Mouse Y": return mouseY;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup");
		}
	}

	public static class GUI {
		public static Color color = Color.white;
		// HOST: the label clicked in the next frame, and what OnGUI drew in the last one.
		public static string click;
		public static List<string> drawn = new List<string>();

		/// <summary>
		/// The rect is ignored; only the texture's name, or "blank", is recorded, with its alpha
		/// when that is below one.
		/// </summary>
		public static void DrawTexture(Rect position, Texture2D image) {
			string shown = string.IsNullOrEmpty(image.name) ? "blank" : image.name;
			drawn.Add(color.a < 1 ? shown + "@" + color.a.ToString("0.00", CultureInfo.InvariantCulture) : shown);
		}

		public static bool Button(Rect position, string text) {
			drawn.Add("[" + text + "]");
			return click == text;
		}

		/// <summary>
		/// Unlike Unity, nothing inside the group is clipped or offset.
		/// </summary>
		public static void BeginGroup(Rect position) {
		}

		public static void EndGroup() {
		}
	}

	public static class GUILayout {
		public static void BeginArea(Rect screenRect) {
		}

		public static bool Button(string text) { return GUI.Button(new Rect(), text); }

		public static void EndArea() {
		}
	}
}
