// Stand-in for Unity's Instantiate: a deep copy of a hierarchy and of every component's serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly object Skip = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CopyObjects(source, null, map, made);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			// Unity's Instantiate calls Awake on the active copies before it returns, but here
			// Activated holds back Awake and OnEnable while a level builder runs, until that
			// builder ends.
			foreach (GameObject go in made)
				Engine.Activated(go);
			return (Object)map[original];
		}

		private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			made.Add(copy);
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = clone;
			}
			copy.transform.SetParentLocal(parent);
			foreach (Transform child in source.transform.Children())
				CopyObjects(child.gameObject, copy.transform, map, made);
			return copy;
		}

		private static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Cloner).Assembly;
		}

		// Unity's rule: public or [SerializeField], never [NonSerialized], static or readonly; the engine's own state in full.
		private static bool Serialized(FieldInfo field)
		{
			if (field.IsNotSerialized || field.IsInitOnly)
				return false;
			return IsEngineType(field.DeclaringType) || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
		}

		private static void CopyFields(object source, object copy, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					if (!Serialized(field))
						continue;
					object value = CopyValue(field.GetValue(source), field.FieldType, map);
					if (value != Skip)
						field.SetValue(copy, value);
				}
		}

		private static object CopyValue(object value, Type type, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type valueType = value.GetType();
			if (valueType.IsValueType || value is string)
				return value;
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(valueType.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element = CopyValue(source.GetValue(i), valueType.GetElementType(), map);
					copy.SetValue(element == Skip ? null : element, i);
				}
				return copy;
			}
			if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(valueType);
				foreach (object element in (IList)value)
					copy.Add(CopyValue(element, valueType.GetGenericArguments()[0], map));
				return copy;
			}
			// A nested value is copied by its runtime type, so a subclass stays a subclass,
			// whereas Unity serializes such a field by its declared type and drops the extra
			// fields.
			if (valueType.IsDefined(typeof(SerializableAttribute), false) && !IsEngineType(valueType))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(valueType);
				CopyFields(value, copy, valueType, map);
				return copy;
			}
			if (IsEngineType(valueType))
				return value;
			return Skip;
		}
	}
}
