// Stands in for the Unity engine's physics: bodies fall and take forces, boxes meet, rays hit boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum ForceMode { Force, Impulse }

	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode) {
			if(!isKinematic)
				velocity += (mode == ForceMode.Impulse ? force : force * Time.deltaTime) / mass;
		}
	}

	// An axis-aligned box the size of its object's localScale around its position.
	public class Collider : Component {
		public bool isTrigger;

		internal float Half(int axis) {
			return Mathf.Abs(transform.localScale[axis]) / 2;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		// Moves the bodies, then tells both objects of each box that a body's box starts to overlap.
		internal static void Step() {
			foreach(Rigidbody rb in Engine.All<Rigidbody>()) {
				if(rb.isKinematic)
					continue;
				if(rb.useGravity)
					rb.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				Vector3 move = rb.velocity * Time.deltaTime;
				if(rb.constraints == RigidbodyConstraints.FreezePositionZ)
					move.z = 0;
				rb.transform.position += move;
			}
			List<Collider> colliders = Engine.All<Collider>();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			foreach(Collider a in colliders) {
				if(a.GetComponent<Rigidbody>() == null)
					continue;
				foreach(Collider b in colliders) {
					if(a == b || !Overlap(a, b))
						continue;
					touching.Add((a, b));
					if(contacts.Contains((a, b)))
						continue;
					// Messages are looked up with no parameters, so an OnTriggerEnter or
					// OnCollisionEnter declared with a Collider or Collision parameter is never
					// called, unlike in Unity; no Stay or Exit message is sent.
					string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
					foreach(MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>())
						Engine.Send(m, message);
					foreach(MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>())
						Engine.Send(m, message);
				}
			}
			contacts = touching;
		}

		static bool Overlap(Collider a, Collider b) {
			for(int i = 0; i < 3; i++)
				if(Mathf.Abs(a.transform.position[i] - b.transform.position[i]) >= a.Half(i) + b.Half(i))
					return false;
			return true;
		}

		// The nearest box that the ray enters.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach(Collider c in Engine.All<Collider>()) {
				float enter = 0, exit = float.MaxValue;
				for(int i = 0; i < 3; i++) {
					float o = ray.origin[i] - c.transform.position[i], d = ray.direction[i], h = c.Half(i);
					if(d == 0) {
						if(Mathf.Abs(o) > h)
							exit = -1;
						continue;
					}
					float t1 = (-h - o) / d, t2 = (h - o) / d;
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, System.Math.Max(t1, t2));
				}
				if(enter <= exit && enter < nearest) {
					nearest = enter;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}
}
