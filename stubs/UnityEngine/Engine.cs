// Stands in for the Unity engine's player loop, time, input and scenes: the host runs each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static bool quit;
		internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal const float epsilon = 0.0001f;
		internal static int frame, pendingScene = -1;
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		internal static List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
		internal static Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
		internal static HashSet<CanvasRenderer> fades = new HashSet<CanvasRenderer>();

		// Components of the active objects in the scene.
		public static List<T> All<T>() {
			return GameObject.all.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		// Calls a message by name, public or private, with no parameters; what it throws is printed.
		public static void Send(Component c, string message) {
			MethodInfo m = c.GetType().GetMethod(message, flags, null, Type.EmptyTypes, null);
			try {
				m?.Invoke(c, null);
			}
			catch(Exception e) {
				Report(e);
			}
		}

		internal static void Report(Exception e) {
			e = e is TargetInvocationException t ? t.InnerException : e;
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}

		// One frame of Time.deltaTime.
		public static void Frame() {
			for(bool again = true; again;) {
				again = false;
				foreach(MonoBehaviour b in All<MonoBehaviour>().Where(b => !b.started)) {
					b.started = again = true;
					Send(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame, before Update; Unity runs it zero or more
			// times per frame on its own fixed step.
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach(Routine r in invokes.ToList().Where(r => r.Ready(false))) {
				r.frame = frame;
				r.due += r.rate;
				Send(r.owner, r.name);
			}
			Resume(false);
			foreach(AudioSource a in All<AudioSource>())
				a.Advance();
			foreach(CanvasRenderer c in fades.ToList())
				c.Advance();
			Resume(true);
			foreach(GameObject g in destroys.Where(d => d.Value <= Time.time + epsilon).Select(d => d.Key).ToList()) {
				destroys.Remove(g);
				Kill(g);
			}
			routines.RemoveAll(r => r.stopped || r.owner == null);
			invokes.RemoveAll(r => r.owner == null);
			if(pendingScene >= 0)
				LoadScene(pendingScene);
			lastKeys = new HashSet<KeyCode>(keys);
			frame++;
		}

		static void Each(string message) {
			foreach(MonoBehaviour b in All<MonoBehaviour>().Where(b => b.started))
				if(b.gameObject.activeInHierarchy)
					Send(b, message);
		}

		static void Resume(bool endOfFrame) {
			foreach(Routine r in routines.ToList().Where(r => r.Ready(endOfFrame)))
				r.Step();
		}

		static void Kill(GameObject g) {
			foreach(Transform child in g.transform.children.ToList())
				Kill(child.gameObject);
			g.transform.SetParent(null);
			g.destroyed = true;
			GameObject.all.Remove(g);
		}

		// Every object goes, then the builder that the host registered for the index makes the scene.
		public static void LoadScene(int index) {
			pendingScene = -1;
			foreach(GameObject g in GameObject.all)
				g.destroyed = true;
			GameObject.all.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			fades.Clear();
			Physics.contacts.Clear();
			scenes[index]();
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds, unlike Unity, where deltaTime is the measured
		/// frame time; so Time.time is the frame count times 0.02, 50 frames to a second.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Engine.frame * deltaTime; } }
	}

	public enum KeyCode { Space, Escape, Mouse0 }

	public static class Input {
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) {
			return Engine.keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return GetKey(key) && !Engine.lastKeys.Contains(key);
		}
	}

	public static class Application {
		public static void Quit() {
			Engine.quit = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		// The renderer is not rebuilt, so lines are not drawn.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		}
	}

	public class Camera : Component {
		/// <summary>
		/// The first active camera, whatever its tag; Unity returns only a camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(); } }

		// A plain orthographic camera looking along +z.
		public Ray ScreenPointToRay(Vector3 pos) {
			return new Ray(transform.position + new Vector3(pos.x, pos.y, 0), Vector3.forward);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// Loads at the end of the frame.
		public static void LoadScene(int sceneBuildIndex) {
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}
