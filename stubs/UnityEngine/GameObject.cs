// Stand-in for the Unity engine (GameObject): not Unity's code. Objects live in a scene, hold
// components and wake them as Unity does (Awake and OnEnable when they first become active).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		/// <summary>A loaded asset (a prefab): outside every scene until it is instantiated.</summary>
		internal bool m_IsAsset;
		internal Scene m_Scene;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			m_Scene = EngineHost.SceneForNewObject();
			EngineHost.Register(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)m_Components[0];
		public Scene scene => transform.parent != null ? transform.parent.gameObject.scene : m_Scene;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) {
				return;
			}
			var wasActive = activeInHierarchy;
			if (!value) {
				EngineHost.Disable(this);
			}
			m_ActiveSelf = value;
			if (!wasActive && activeInHierarchy) {
				EngineHost.Wake(this);
			}
		}

		internal void Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			EngineHost.WakeComponent(component);
			return component;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && c != null);

		public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			Collect(this, includeInactive, result);
			return result.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) {
				return;
			}
			result.AddRange(go.m_Components.Where(c => !c.m_Destroyed).OfType<T>());
			foreach (Transform child in go.transform) {
				Collect(child.gameObject, includeInactive, result);
			}
		}

		/// <summary>An active object by name, or by a path "a/b" of names down the hierarchy.</summary>
		public static GameObject Find(string name)
		{
			// Trimming slashes lets "/a/b" match an "a" that is not a root; Unity reads a leading
			// slash as a path from a root object only.
			var path = name.Trim('/').Split('/');
			return EngineHost.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && Matches(go.transform, path, path.Length - 1));
		}

		static bool Matches(Transform t, string[] path, int i)
		{
			if (t == null || t.name != path[i]) {
				return false;
			}
			return i == 0 || Matches(t.parent, path, i - 1);
		}
	}

	public class Component : Object
	{
		[NonCopied] internal GameObject m_GameObject;
		[NonCopied] internal bool m_Awoken;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		[NonCopied] internal bool m_Started;
		bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set {
				if (m_Enabled == value) {
					return;
				}
				m_Enabled = value;
				if (m_Awoken && gameObject.activeInHierarchy) {
					EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

		public void StopCoroutine(Coroutine routine) => routine?.Stop();

	}
}
