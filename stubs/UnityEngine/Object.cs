// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with Unity's lifecycle run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed Object compares equal to null, as in Unity.
	/// </summary>
	public class Object
	{
		private string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a_p, Object b_p)
		{
			bool aNull = ReferenceEquals(a_p, null) || a_p._destroyed;
			bool bNull = ReferenceEquals(b_p, null) || b_p._destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a_p, b_p);
		}

		public static bool operator !=(Object a_p, Object b_p) { return !(a_p == b_p); }

		public static implicit operator bool(Object o_p) { return o_p != null; }

		public override bool Equals(object o_p) { return ReferenceEquals(this, o_p); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original_p) { return Cloner.Clone(original_p); }

		public static void Destroy(Object obj_p) { Engine.Destroy(obj_p, false); }

		public static void DestroyImmediate(Object obj_p) { Engine.Destroy(obj_p, true); }

		public static void DontDestroyOnLoad(Object obj_p)
		{
			GameObject go = obj_p as GameObject ?? ((Component)obj_p).gameObject;
			// Given a child, this keeps its whole root tree, while Unity keeps only root objects
			// and ignores a child with a warning.
			go.transform.root.gameObject._keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _keep;
		internal bool _asset;
		private Transform _transform;

		public GameObject(string name_p = "GameObject") : this(name_p, false) { }

		internal GameObject(string name_p, bool asset_p)
		{
			name = name_p;
			_asset = asset_p;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (!asset_p) Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value_p)
		{
			if (_active == value_p) return;
			_active = value_p;
			Engine.ActiveChanged(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type_p)
		{
			Component c = (Component)Activator.CreateInstance(type_p, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.AwakeTree(this);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in _components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive_p = false) where T : class
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive_p);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go_p, List<T> found_p, bool includeInactive_p) where T : class
		{
			if (!includeInactive_p && !go_p._active) return;
			foreach (Component c in go_p._components) if (c is T t) found_p.Add(t);
			foreach (Transform child in go_p._transform._children) Collect(child.gameObject, found_p, includeInactive_p);
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : class { return _gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive_p = false) where T : class
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive_p);
		}
	}

	public class Behaviour : Component
	{
	}

	/// <summary>
	/// Awake, Start and Update are found by name, whatever their visibility, and called by Engine.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine_p)
		{
			// An inactive object gets null with nothing logged, while Unity also logs an error.
			if (!gameObject.activeInHierarchy) return null;
			Coroutine c = new Coroutine(routine_p);
			if (c.MoveNext()) _coroutines.Add(c);
			return c;
		}
	}

	public sealed class Coroutine
	{
		private IEnumerator _routine;
		private float _resumeTime;
		private int _resumeFrame;

		internal Coroutine(IEnumerator routine_p) { _routine = routine_p; }

		internal bool IsReady { get { return Time.frameCount >= _resumeFrame && Time.time >= _resumeTime; } }

		/// <summary>
		/// Runs to the next yield; false once the routine has ended.
		/// </summary>
		internal bool MoveNext()
		{
			if (!_routine.MoveNext()) return false;
			// Any yielded value other than WaitForSeconds, a nested Coroutine included, just waits
			// one frame, while Unity waits for a nested coroutine to finish.
			WaitForSeconds wait = _routine.Current as WaitForSeconds;
			_resumeFrame = Time.frameCount + 1;
			_resumeTime = wait != null ? Time.time + wait.seconds : 0f;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds_p) { seconds = seconds_p; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Position is the parent's position plus localPosition; rotation and scale do not carry down.
	/// </summary>
	public class Transform : Component
	{
		[SerializeField] private Vector3 _localPosition;
		[SerializeField] private Vector3 _localScale = Vector3.one;
		[SerializeField] private Vector3 _localEulerAngles;
		private Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localEulerAngles; } set { _localEulerAngles = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (_parent != null) _parent._children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index_p) { return _children[index_p]; }

		/// <summary>
		/// The step is added to localPosition unrotated, while Unity's Translate moves along the
		/// object's own rotated axes by default.
		/// </summary>
		public void Translate(Vector3 translation_p) { _localPosition += translation_p; }
	}
}
