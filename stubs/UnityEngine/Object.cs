// Stand-in for the Unity engine: Object, the base of everything in a scene, with Unity's null for destroyed objects,
// Instantiate (a deep copy of a GameObject and its children) and Destroy (at the end of the step, or after a delay).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives only the name in this stub, while Unity adds the object's type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) EngineHost.ScheduleDestroy(obj, Time.time + t);
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Only a GameObject or Component can be copied in this stub: a Material or other
			// Object fails this cast, and null throws a NullReferenceException where Unity throws
			// an ArgumentException.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			foreach (var pair in map) Repoint(pair.Value, map);
			copy.transform.parentInternal = null;
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			copy.name = source.name + "(Clone)";
			EngineHost.AddTree(copy);
			EngineHost.Wake(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = (GameObject)source.MemberwiseClone();
			map[source] = copy;
			copy.components = new List<Component>();
			copy.isAsset = false;
			foreach (Component c in source.components)
			{
				var cc = (Component)c.MemberwiseClone();
				map[c] = cc;
				copy.components.Add(cc);
				if (cc is MonoBehaviour mb) mb.ResetLifecycle();
			}
			copy.transform.children = new List<Transform>();
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentInternal = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		static void Repoint(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(target);
					if (value == null || value is string || f.FieldType.IsValueType) continue;
					if (map.TryGetValue(value, out object mapped)) f.SetValue(target, mapped);
					else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					{
						var copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is object item && map.TryGetValue(item, out object m)) copy.SetValue(m, i);
						f.SetValue(target, copy);
					}
					else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
					{
						var copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list) copy.Add(item != null && map.TryGetValue(item, out object m) ? m : item);
						f.SetValue(target, copy);
					}
				}
		}
	}
}
