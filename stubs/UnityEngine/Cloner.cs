// Stand-in for the Unity engine (not the engine itself): Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Copies a whole hierarchy with its components' field values. References that point inside
	/// the copied hierarchy point at the copy; all others stay. Scripts get their serialized
	/// (public) fields copied, engine types all of theirs.
	/// </summary>
	static class Cloner
	{
		public static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<object, object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyObject(source, null, map, pairs);
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			return copy;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeFlag = source.activeFlag;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component n;
				if (c is Transform)
				{
					if (c is RectTransform)
					{
						var rect = new RectTransform();
						copy.components[0] = rect;
						rect.gameObject = copy;
						copy.transformComponent = rect;
					}
					n = copy.transform;
				}
				else
				{
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(n);
				}
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (Transform child in source.transform.children) CopyObject(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool engineType = t.Assembly == typeof(Cloner).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A read-only field, such as a collider's id, belongs to the new component.
					if (f.Name == "parentTransform" || f.Name == "children" || f.IsInitOnly) continue;
					bool serialized = f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType);
					if (engineType || serialized) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is UnityEvent e) return e.Copy(target => Remap(target, map));
			return value;
		}
	}
}
