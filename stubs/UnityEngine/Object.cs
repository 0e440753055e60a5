// Stands in for the Unity engine: objects, components and their hierarchy. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;

		internal virtual bool dead { get { return false; } }

		// A destroyed object equals null, as the engine's own objects do.
		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || (a is null || a.dead) && (b is null || b.dead);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			// Equals compares references only, so a destroyed object's Equals(null) is false;
			// Unity's Equals treats it as null, as == here does.
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// Only GameObjects can be copied: a component passed as original throws
			// InvalidCastException, whereas Unity copies its object and returns the copied
			// component.
			GameObject copy = ((GameObject)(Object)original).Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}

		// A pending destroy keeps the time of its first call.
		public static void Destroy(GameObject obj, float t = 0) {
			// Only a GameObject can be destroyed here; Unity's Destroy also takes a component.
			if(!Engine.destroys.ContainsKey(obj))
				Engine.destroys[obj] = Time.time + t;
		}

		public static T FindObjectOfType<T>() {
			return Engine.All<T>().FirstOrDefault();
		}
	}

	public enum PrimitiveType { Cube }

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool destroyed, active = true;
		public bool prefab;
		public string tag = "Untagged";
		public Transform transform;

		// A prefab is kept out of the scene: it gets no calls, its copies do.
		public GameObject(string name = "GameObject", params Type[] types) {
			this.name = name;
			all.Add(this);
			transform = (Transform)AddComponent(types.FirstOrDefault(t => t.IsSubclassOf(typeof(Transform))) ?? typeof(Transform));
			foreach(Type t in types.Where(t => !t.IsSubclassOf(typeof(Transform))))
				AddComponent(t);
		}

		internal override bool dead { get { return destroyed; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return transform.parent == null ? !prefab && !destroyed : transform.parent.gameObject.inScene; } }

		public void SetActive(bool value) {
			// Only the flag changes, and no OnEnable or OnDisable is sent, as Unity would send.
			active = value;
		}

		public Component AddComponent(Type type) {
			// No Awake is sent, unlike Unity, which calls it as the component is added to an
			// active object.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() {
			if(!active)
				return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T GetComponentInParent<T>() where T : Component {
			return GetComponent<T>() ?? (transform.parent == null ? null : transform.parent.gameObject.GetComponentInParent<T>());
		}

		public static GameObject CreatePrimitive(PrimitiveType type) {
			return new GameObject(type.ToString(), typeof(MeshRenderer));
		}

		internal GameObject Clone(Transform parent) {
			GameObject go = new GameObject(parent == null ? name + "(Clone)" : name);
			go.tag = tag;
			go.active = active;
			go.components = components.Select(c => c.Clone(go)).ToList();
			go.transform = (Transform)go.components[0];
			go.transform.SetParent(parent, false);
			foreach(Transform child in transform.children)
				child.gameObject.Clone(go.transform);
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		internal override bool dead { get { return gameObject.destroyed; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInParent<T>() where T : Component {
			return gameObject.GetComponentInParent<T>();
		}

		// Field values are copied as they are; a copy starts with no state of its own.
		internal Component Clone(GameObject go) {
			// A shallow copy: fields that point into the original's hierarchy still point there,
			// while Unity's Instantiate points them at the matching parts of the copy.
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.Cloned();
			return c;
		}

		internal virtual void Cloned() {
		}
	}

	// Parents' rotation and scale are not applied to their children.
	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 world = position;
			if(parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = p;
			if(p != null)
				p.children.Add(this);
			if(worldPositionStays)
				position = world;
		}

		public void Translate(Vector3 translation) {
			localPosition += translation;
		}

		internal override void Cloned() {
			parentTransform = null;
			children = new List<Transform>();
		}
	}

	public class RectTransform : Transform {
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Runs the named method at once, up to its first yield.
		public void StartCoroutine(string methodName, object value = null) {
			System.Reflection.MethodInfo m = GetType().GetMethod(methodName, Engine.flags);
			Routine r = new Routine { owner = this, name = methodName };
			try {
				r.routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch(Exception e) {
				Engine.Report(e);
				return;
			}
			Engine.routines.Add(r);
			r.Step();
		}

		public void StopCoroutine(string methodName) {
			foreach(Routine r in Engine.routines.Where(r => r.owner == this && r.name == methodName))
				r.stopped = true;
		}

		// The engine refuses a repeat rate of zero or below.
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			if(repeatRate <= 0)
				throw new ArgumentException("InvokeRepeating: the repeat rate must be above 0");
			Engine.invokes.Add(new Routine { owner = this, name = methodName, due = Time.time + time, rate = repeatRate });
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	// A coroutine, or a repeating invoke when it has no routine.
	internal class Routine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object wait;
		internal float due, rate;
		internal int frame = -1;
		internal bool stopped;

		// An end-of-frame wait resumes in the same frame; any other wait from the next frame on.
		internal bool Ready(bool endOfFrame) {
			// A coroutine on an inactive object waits, and carries on if the object is activated
			// again; Unity stops coroutines when their object is deactivated.
			return !stopped && owner != null && owner.gameObject.activeInHierarchy && (wait is WaitForEndOfFrame
				? endOfFrame : !endOfFrame && frame < Engine.frame && Time.time >= due - Engine.epsilon);
		}

		internal void Step() {
			frame = Engine.frame;
			try {
				if(!routine.MoveNext())
					stopped = true;
			}
			catch(Exception e) {
				Engine.Report(e);
				stopped = true;
			}
			wait = routine.Current;
			due = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}
}
