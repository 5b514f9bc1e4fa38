// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		private string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		// A destroyed object, like null, is false and == null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a && !b) || ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only GameObjects can be copied here, and any other Object throws an
		/// InvalidCastException; Unity's Instantiate also clones components.
		/// </summary>
		public static Object Instantiate(Object original) {
			return Scene.Wake(Scene.Copy((GameObject)original, null));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = Scene.Copy((GameObject)original, null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return Scene.Wake(go);
		}

		public static void Destroy(Object obj) {
			if (obj) Scene.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isActive = true, isAsset, keep;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public GameObject() {
			name = "New Game Object";
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Scene.objects.Add(this);
		}

		internal bool activeInHierarchy {
			get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// "/name": an active root object of that name; without "/", any active object.
		public static GameObject Find(string name) {
			bool root = name.StartsWith("/");
			foreach (GameObject go in Scene.objects) {
				if (go.name == name.TrimStart('/') && go.activeInHierarchy && (!root || go.transform.parent == null))
					return go;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		// HOST: list and array fields left null are set empty, as Unity's serializer leaves them.
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			if (c is MonoBehaviour && !isAsset) Scene.pending.Add(c as MonoBehaviour);
			return c;
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent, as Unity would send; activating only gives Awake to
		/// pending behaviours whose objects are now active.
		/// </summary>
		public void SetActive(bool value) {
			isActive = value;
			if (value) Scene.WakePending();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// A copy for another object: fields copied, lists and arrays into ones of their own.
		internal Component CopyTo(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Array) f.SetValue(c, ((Array)v).Clone());
					else if (v is IList) f.SetValue(c, Activator.CreateInstance(f.FieldType, v));
				}
			}
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) m.awoken = m.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke(string methodName, float time) {
			Scene.invokes.Add(new Scene.Call { target = this, method = methodName, due = Time.now + time });
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	// World pose through the parents; scale is kept, not applied.
	public class Transform : Component {
		private Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform value) {
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
