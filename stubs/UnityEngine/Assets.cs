// Stand-in for the Unity engine: resources, materials, textures, meshes and settings. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Resources {
		static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		// HOST: keeps the asset under its path; a GameObject handed in becomes a prefab.
		public static void Add(string path, Object asset) {
			if (asset is GameObject) Scene.MakeAsset((GameObject)asset);
			assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		public static Object Load(string path) {
			foreach (KeyValuePair<string, Object> a in assets) {
				if (a.Key == path) return a.Value;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		// The assets of type T directly in that folder, in the order added.
		public static T[] LoadAll<T>(string path) where T : Object {
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> a in assets) {
				int slash = a.Key.LastIndexOf('/');
				if (slash >= 0 && a.Key.Substring(0, slash) == path && a.Value is T) found.Add((T)a.Value);
			}
			return found.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) {
		}
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Material : Object {
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
		public void SetTexture(string propertyName, Texture2D texture) { textures[propertyName] = texture; }
		public Texture2D GetTexture(string propertyName) { Texture2D t; textures.TryGetValue(propertyName, out t); return t; }
	}

	public enum TextureFormat { ARGB32 }

	// Pixels wrap round, as Unity's default Repeat mode; only the ones set are kept.
	public class Texture2D : Object {
		Dictionary<int, Color> pixels = new Dictionary<int, Color>();
		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>
		/// The format and mipmap arguments are not kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color GetPixel(int x, int y) { Color c; pixels.TryGetValue(Index(x, y), out c); return c; }
		public void Apply() {
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;
		public Vector3[] normals;
		public Vector2[] uv;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public static class RenderSettings {
		public static float fogDensity;
		public static Material skybox;
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}

	public static class Screen {
		public static int width = 1024, height = 768;
		public static bool fullScreen, lockCursor, showCursor = true;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		internal bool playing;
		internal double start;

		public void Play() {
			playing = true;
			start = Time.now;
		}

		// Each curve, at the time since Play, written to the localPosition axis it names.
		internal void Step() {
			float t = (float)(Time.now - start);
			Vector3 p = transform.localPosition;
			playing = false;
			foreach (KeyValuePair<string, AnimationCurve> c in clip.curves) {
				float v = c.Value.Evaluate(t);
				if (c.Key == "localPosition.x") p.x = v;
				if (c.Key == "localPosition.y") p.y = v;
				if (c.Key == "localPosition.z") p.z = v;
				playing |= t < c.Value.keys[c.Value.keys.Count - 1].time;
			}
			transform.localPosition = p;
		}
	}

	public class AnimationClip : Object {
		internal Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public void ClearCurves() { curves.Clear(); }
		/// <summary>
		/// The relative path and type are ignored, so each curve drives the Animation's own
		/// transform, keyed only by property name; Unity animates the object at the relative path.
		/// </summary>
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { curves[propertyName] = curve; }
	}

	public class AnimationCurve {
		internal List<Keyframe> keys = new List<Keyframe>();

		public int AddKey(Keyframe key) {
			int i = keys.FindIndex(k => k.time > key.time);
			if (i < 0) i = keys.Count;
			keys.Insert(i, key);
			return i;
		}

		// Keys stay flat.
		public void SmoothTangents(int index, float weight) {
		}

		// Eased between flat keys: a + (b - a)(3s² - 2s³).
		internal float Evaluate(float t) {
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Count; i++) {
				if (t < keys[i].time) {
					float s = (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (3 * s * s - 2 * s * s * s);
				}
			}
			return keys[keys.Count - 1].value;
		}
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
}
