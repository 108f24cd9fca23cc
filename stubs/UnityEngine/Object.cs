// Stand-in for the game engine's UnityEngine.Object: names, instantiation, destruction and scene
// queries over the objects the stand-in engine holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			// Unity warns and keeps nothing for an object that is not a root; here the root of its
			// hierarchy is kept instead.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// Clones the whole hierarchy with new component instances, copying the serialised fields;
		/// references into the cloned hierarchy point to the clones. The clone has no parent.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					Serialization.CopyFields(pair.Key, pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Activate(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					map[component] = go.Attach(component.GetType());
				}
			}
			foreach (Transform child in source.transform)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParentLocal(go.transform);
			}
			return go;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).Cast<Object>().FirstOrDefault();
		}

		/// <summary>
		/// Components of that type on active objects, as an array of that type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public override string ToString()
		{
			// Unity adds the type in brackets after the name; here the result is the name alone.
			return name;
		}
	}

	/// <summary>
	/// Copies what the engine serialises: public or [SerializeField] fields, not delegates.
	/// </summary>
	internal static class Serialization
	{
		internal static IEnumerable<FieldInfo> SerialisedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields and public fields marked NonSerialized are copied here too,
					// though Unity's serialiser skips both.
					bool serialised = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (serialised && !typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		/// <summary>
		/// As the engine's serialiser leaves them: no null strings, arrays or lists.
		/// </summary>
		internal static void FillDefaults(object target)
		{
			foreach (FieldInfo field in SerialisedFields(target.GetType()))
			{
				if (field.GetValue(target) != null)
				{
					continue;
				}
				Type type = field.FieldType;
				if (type == typeof(string))
				{
					field.SetValue(target, string.Empty);
				}
				else if (type.IsArray)
				{
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(target, Activator.CreateInstance(type));
				}
			}
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in SerialisedFields(source.GetType()))
			{
				field.SetValue(target, Map(field.GetValue(source), map));
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj)
			{
				return map.TryGetValue(obj, out Object clone) ? clone : obj;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Map(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Map(item, map));
				}
				return copy;
			}
			// Other values, including plain class instances, are shared with the original; Unity
			// gives the clone its own copy of serialisable class fields.
			return value;
		}
	}
}
