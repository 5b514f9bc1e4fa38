// Stand-in for the Unity engine: box colliders, the character controller and ray casts. No physics engine.
using System;

namespace UnityEngine {

	public class Collider : Component {
	}

	// Oriented by its transform; scale is not applied.
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal Vector3 half { get { return size / 2; } }
		internal Vector3 ToLocal(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.position) - center; }
		internal Vector3 ToWorld(Vector3 p) { return transform.position + transform.rotation * (p + center); }

		internal bool Holds(Vector3 p, float margin) {
			Vector3 l = ToLocal(p), h = half;
			return Math.Abs(l.x) <= h.x + margin && Math.Abs(l.y) <= h.y + margin && Math.Abs(l.z) <= h.z + margin;
		}
	}

	// Radius 0.5 and height 2, centred on its transform.
	public class CharacterController : Collider {
		internal float radius = 0.5f, height = 2f;
		public bool isGrounded { get; private set; }

		// The foot stands on the top of a solid box it is over when it crosses or rests on it.
		public void Move(Vector3 motion) {
			Vector3 lift = new Vector3(0, height / 2, 0);
			Vector3 from = transform.position - lift, to = from + motion;
			isGrounded = false;
			foreach (BoxCollider box in Scene.Live<BoxCollider>()) {
				Vector3 a = box.ToLocal(from), b = box.ToLocal(to), h = box.half;
				if (!box.isTrigger && Math.Abs(b.x) <= h.x && Math.Abs(b.z) <= h.z && a.y >= h.y - 1e-4f && b.y <= h.y + 1e-4f) {
					b.y = h.y;
					to = box.ToWorld(b);
					isGrounded = true;
				}
			}
			transform.position = to + lift;
		}

		public void SimpleMove(Vector3 speed) {
			Move((new Vector3(speed.x, 0, speed.z) + Physics.gravity) * Time.deltaTime);
		}
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The nearest box on the ray, triggers too; not a box the ray starts inside.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in Scene.Live<BoxCollider>()) {
				if (box.Holds(origin, 0)) continue;
				Vector3 o = box.ToLocal(origin), d = Quaternion.Inverse(box.transform.rotation) * direction, h = box.half;
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					if (Math.Abs(d[i]) < 1e-9f) {
						if (Math.Abs(o[i]) > h[i]) far = -1;
						continue;
					}
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < best) {
					best = near;
					hitInfo = new RaycastHit { point = origin + near * direction, collider = box };
				}
			}
			return best < float.MaxValue;
		}
	}
}
