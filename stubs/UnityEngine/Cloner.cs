// Stand-in for Unity's Instantiate: copies a GameObject tree with the serialized fields of its
// components (public ones and [SerializeField] ones), pointing references inside the tree at their
// copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original_p)
		{
			GameObject source = original_p as GameObject ?? ((Component)original_p).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Engine.SuspendAwake(true);
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			copy.transform.localPosition = source.transform.position;
			copy.name = source.name + "(Clone)";
			Engine.SuspendAwake(false);
			Engine.AwakeTree(copy);
			return map[original_p];
		}

		private static GameObject CopyTree(GameObject source_p, Dictionary<Object, Object> map_p)
		{
			GameObject copy = new GameObject(source_p.name);
			copy._active = source_p._active;
			map_p[source_p] = copy;
			map_p[source_p.transform] = copy.transform;
			foreach (Component c in source_p._components)
			{
				if (c is Transform) continue;
				map_p[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in source_p.transform._children)
			{
				CopyTree(child.gameObject, map_p).transform.parent = copy.transform;
			}
			return copy;
		}

		private static void CopyFields(Object source_p, Object copy_p, Dictionary<Object, Object> map_p)
		{
			for (Type t = source_p.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(copy_p, Map(f.GetValue(source_p), map_p));
				}
			}
		}

		private static object Map(object value_p, Dictionary<Object, Object> map_p)
		{
			Object o = value_p as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map_p.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value_p as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(array.GetValue(i), map_p), i);
				return copy;
			}
			IList list = value_p as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value_p.GetType());
				foreach (object item in list) copy.Add(Map(item, map_p));
				return copy;
			}
			// Other class instances come back as the same reference, so a [Serializable] class
			// field ends up shared by the original and the clone, while Unity gives the clone its
			// own copy.
			return value_p;
		}
	}
}
