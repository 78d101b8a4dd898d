// Stand-in for the Unity engine's player loop: scenes built by registered layout code, run frame by
// frame at a fixed 30 frames a second (Start, physics, Update, coroutines, end-of-frame destroys and
// scene loads).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const int FRAMES_PER_SECOND = 30;

		private static List<GameObject> _objects = new List<GameObject>();
		private static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static List<Object> _pendingDestroy = new List<Object>();
		private static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		private static string _pendingLevel;
		private static int _suspendAwake;

		/// <summary>
		/// Every live GameObject of the world, in creation order.
		/// </summary>
		public static IList<GameObject> objects { get { return _objects.AsReadOnly(); } }

		public static void RegisterScene(string name_p, Action layout_p) { _scenes[name_p] = layout_p; }

		internal static void Register(GameObject go_p) { _objects.Add(go_p); }

		internal static void LoadLevel(string name_p) { _pendingLevel = name_p; }

		/// <summary>
		/// Destroys every object but the kept ones, lays out the scene, then wakes it as a whole.
		/// </summary>
		public static void Load(string name_p)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (go.transform.parent == null && !go._keep) DestroyNow(go);
			}
			Application.loadedLevelName = name_p;
			SuspendAwake(true);
			_scenes[name_p]();
			SuspendAwake(false);
			foreach (GameObject go in _objects.ToArray()) AwakeTree(go);
		}

		/// <summary>
		/// Empties the world and sets time back to zero (tests).
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) DestroyNow(go);
			_pendingDestroy.Clear();
			_pendingLevel = null;
			Application.loadedLevelName = null;
			Time.Reset();
		}

		/// <summary>
		/// Runs frames for the given seconds of unscaled frame time.
		/// </summary>
		public static void Run(float seconds_p)
		{
			int frames = (int)Math.Round(seconds_p * FRAMES_PER_SECOND);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			Time.Advance();
			List<MonoBehaviour> behaviours = ActiveBehaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b._started && IsLive(b))
				{
					b._started = true;
					Call(b, "Start");
				}
			}
			foreach (GameObject go in _objects.ToArray())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null && go.activeInHierarchy) body.Simulate(Time.deltaTime);
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b._started && IsLive(b)) Call(b, "Update");
			}
			foreach (MonoBehaviour b in ActiveBehaviours())
			{
				foreach (Coroutine c in b._coroutines.ToArray())
				{
					if (!IsLive(b) || !b._coroutines.Contains(c)) break;
					if (c.IsReady && !c.MoveNext()) b._coroutines.Remove(c);
				}
			}
			foreach (Object o in _pendingDestroy.ToArray()) DestroyNow(o);
			_pendingDestroy.Clear();
			if (_pendingLevel != null)
			{
				string level = _pendingLevel;
				_pendingLevel = null;
				Load(level);
			}
		}

		private static bool IsLive(MonoBehaviour b_p) { return !b_p._destroyed && b_p.gameObject.activeInHierarchy; }

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in _objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components) if (c is MonoBehaviour b) found.Add(b);
			}
			return found;
		}

		/// <summary>
		/// Awake, once, for each behaviour of the tree that is active in hierarchy.
		/// </summary>
		internal static void AwakeTree(GameObject go_p)
		{
			if (_suspendAwake > 0 || go_p._asset || go_p._destroyed || !go_p.activeInHierarchy) return;
			foreach (Component c in go_p._components.ToArray())
			{
				if (c is MonoBehaviour b && !b._awoken && !b._destroyed)
				{
					b._awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in go_p.transform._children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void SuspendAwake(bool on_p) { _suspendAwake += on_p ? 1 : -1; }

		/// <summary>
		/// Coroutines stop when their object leaves the hierarchy's active part.
		/// </summary>
		internal static void ActiveChanged(GameObject go_p)
		{
			if (go_p.activeInHierarchy)
			{
				AwakeTree(go_p);
			}
			else
			{
				foreach (MonoBehaviour b in go_p.GetComponentsInChildren<MonoBehaviour>(true)) b._coroutines.Clear();
			}
		}

		internal static void Destroy(Object obj_p, bool immediate_p)
		{
			if (immediate_p) DestroyNow(obj_p);
			else _pendingDestroy.Add(obj_p);
		}

		private static void DestroyNow(Object obj_p)
		{
			if (obj_p == null) return;
			GameObject go = obj_p as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go._components)
				{
					c._destroyed = true;
					if (c is MonoBehaviour b) b._coroutines.Clear();
				}
				if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
				go._destroyed = true;
				_objects.Remove(go);
			}
			else
			{
				Component c = (Component)obj_p;
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				if (c is MonoBehaviour b) b._coroutines.Clear();
			}
		}

		/// <summary>
		/// Calls a lifecycle method by name, the most derived declaration first, any visibility.
		/// </summary>
		private static void Call(MonoBehaviour b_p, string method_p)
		{
			Type type = b_p.GetType();
			string key = type.FullName + "." + method_p;
			MethodInfo m;
			if (!_methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(method_p, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				_methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(b_p, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
