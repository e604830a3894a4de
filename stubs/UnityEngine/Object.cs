// Stand-in for the Unity engine (UnityEngine.Object): not Unity's code. Engine objects compare
// equal to null once destroyed; Instantiate copies a GameObject with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get => m_Name; set => m_Name = value; }

		public override string ToString() => $"{name} ({GetType().Name})";
		public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
		public override int GetHashCode() => base.GetHashCode();

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y)) {
				return IsNull(x) && IsNull(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.LiveObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.m_Components).OfType<T>().Where(c => c != null).ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			if (original is Material m) {
				return new Material(m) { name = m.name + "(Clone)" };
			}
			// Anything other than a material, game object or component fails this cast, whereas
			// Unity also clones other objects such as ScriptableObjects.
			var sourceObject = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(sourceObject, map);
			copy.name = sourceObject.name + "(Clone)";
			foreach (var pair in map.ToList()) {
				if (pair.Key is Component from) {
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			copy.transform.SetParent(parent, false);
			if (parent == null) {
				copy.transform.localPosition = sourceObject.transform.position;
				copy.transform.localRotation = sourceObject.transform.rotation;
			}
			EngineHost.Wake(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			foreach (var component in source.m_Components) {
				var clone = component is Transform ? copy.transform : (Component)Activator.CreateInstance(component.GetType(), true);
				if (!(clone is Transform)) {
					copy.Attach(clone);
				}
				map[component] = clone;
			}
			foreach (Transform child in source.transform) {
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			var t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			return copy;
		}

		/// <summary>
		/// Copies what Unity's serializer would: fields of the component's own types, with references
		/// into the copied tree pointed at the copies, lists copied and events left fresh.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform) {
				return;
			}
			for (var type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private and unmarked fields are copied too, while Unity's Instantiate copies
					// only serialized fields and leaves the rest at their initial values.
					if (f.IsDefined(typeof(NonCopiedAttribute)) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) {
						continue;
					}
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) {
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) {
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			return value;
		}
	}

	/// <summary>Marks engine bookkeeping that a copy starts afresh.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class NonCopiedAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

}
