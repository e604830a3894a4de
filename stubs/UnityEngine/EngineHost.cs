// Stand-in for the Unity engine's player loop: not Unity's code. The world of objects, the frame
// loop that sends the messages (Start, Update, coroutines, end-of-frame destruction), and the
// host's handle (Reset, Step, StepSeconds, PressKey, SetMouse), the only members Unity lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		static List<GameObject> s_Objects = new List<GameObject>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Object> s_DestroyQueue = new List<Object>();
		static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		static Vector3 s_PendingMouse;
		static int[] s_PendingButtons = new int[0];
		static int s_Loading;
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Where Debug.Log lines go.</summary>
		public static Action<string> output = Console.WriteLine;

		/// <summary>Empties the world: no objects, no scenes, time and input back at zero.</summary>
		public static void Reset()
		{
			// The old world's objects compare equal to null from now on, as destroyed ones do.
			foreach (var go in s_Objects) {
				go.m_Destroyed = true;
				go.m_Components.ForEach(c => c.m_Destroyed = true);
			}
			s_Objects = new List<GameObject>();
			s_Coroutines = new List<Coroutine>();
			s_DestroyQueue = new List<Object>();
			s_PendingKeys = new HashSet<KeyCode>();
			s_PendingMouse = Vector3.zero;
			s_PendingButtons = new int[0];
			s_Loading = 0;
			Time.s_Time = 0;
			Time.frameCount = 0;
			Input.s_KeysDown.Clear();
			Input.s_MouseButtons.Clear();
			Input.mousePosition = Vector3.zero;
			SceneManager.Reset();
		}

		/// <summary>Keys that are down in the next frame.</summary>
		public static void PressKey(KeyCode key) => s_PendingKeys.Add(key);

		/// <summary>The mouse position and the buttons held, from the next frame on.</summary>
		public static void SetMouse(Vector3 position, params int[] buttons)
		{
			s_PendingMouse = position;
			s_PendingButtons = buttons;
		}

		/// <summary>Objects made until EndLoad belong to the scene (a new one, when named) and wake together.</summary>
		public static Scene BeginLoad(string sceneName)
		{
			s_Loading++;
			return sceneName == null ? SceneManager.GetActiveScene() : SceneManager.BeginLoading(sceneName);
		}

		public static void EndLoad()
		{
			SceneManager.EndLoading();
			if (--s_Loading == 0) {
				foreach (var go in LiveObjects().ToList()) {
					if (go.activeInHierarchy && go.m_Components.Any(c => !c.m_Awoken)) {
						WakeObject(go);
					}
				}
			}
		}

		public static void StepSeconds(float seconds)
		{
			var frames = (int)Math.Ceiling(seconds / Time.Step - 1e-4);
			for (var i = 0; i < frames; i++) {
				Step();
			}
		}

		/// <summary>One frame: input, scene loads, Start, Update, coroutines, then destruction.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.s_Time += Time.Step;
			Input.s_KeysDown = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();
			Input.mousePosition = s_PendingMouse;
			Input.s_MouseButtons = new HashSet<int>(s_PendingButtons);

			SceneManager.LoadPending();
			foreach (var b in Behaviours().Where(b => !b.m_Started)) {
				if (b.m_Awoken && !b.m_Destroyed && b.isActiveAndEnabled) {
					b.m_Started = true;
					Send(b, "Start");
				}
			}
			foreach (var b in Behaviours().Where(b => b.m_Started)) {
				if (!b.m_Destroyed && b.isActiveAndEnabled) {
					Send(b, "Update");
				}
			}
			foreach (var co in s_Coroutines.ToList()) {
				if (co.m_Owner.gameObject.activeInHierarchy) {
					co.Run();
				}
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
			while (s_DestroyQueue.Count > 0) {
				var queue = s_DestroyQueue;
				s_DestroyQueue = new List<Object>();
				queue.ForEach(DestroyNow);
			}
			SceneManager.FinishUnloads();
		}

		static List<Behaviour> Behaviours() => LiveObjects().SelectMany(go => go.m_Components).OfType<Behaviour>().ToList();

		internal static IEnumerable<GameObject> LiveObjects() => s_Objects.Where(go => !go.m_Destroyed && !IsAsset(go));

		static bool IsAsset(GameObject go) => go.m_IsAsset || (go.transform.parent != null && IsAsset(go.transform.parent.gameObject));

		internal static void Register(GameObject go) => s_Objects.Add(go);

		internal static Scene SceneForNewObject() => SceneManager.SceneForNewObject();

		internal static void Write(string line) => output(line);

		/// <summary>The object and those under it have become active: Awake where it is due, then OnEnable.</summary>
		internal static void Wake(GameObject go)
		{
			if (s_Loading > 0 || !go.activeInHierarchy || IsAsset(go)) {
				return;
			}
			WakeObject(go);
			foreach (Transform child in go.transform) {
				Wake(child.gameObject);
			}
		}

		static void WakeObject(GameObject go) => go.m_Components.ToList().ForEach(WakeOne);

		internal static void WakeComponent(Component c)
		{
			if (s_Loading > 0 || !c.gameObject.activeInHierarchy || IsAsset(c.gameObject)) {
				return;
			}
			WakeOne(c);
		}

		/// <summary>Awake if it has not had it, then OnEnable if it is enabled and still active.</summary>
		static void WakeOne(Component c)
		{
			if (!c.m_Awoken) {
				c.m_Awoken = true;
				Send(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) {
				Send(b, "OnEnable");
			}
		}

		/// <summary>The object is about to become inactive: OnDisable, and its coroutines stop.</summary>
		internal static void Disable(GameObject go)
		{
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (var c in go.m_Components.ToList()) {
				if (c is Behaviour b && b.enabled && b.m_Awoken) {
					Send(b, "OnDisable");
				}
				if (c is MonoBehaviour m) {
					StopCoroutines(m);
				}
			}
			foreach (Transform child in go.transform) {
				Disable(child.gameObject);
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null)) {
				s_DestroyQueue.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) {
				return;
			}
			if (obj is GameObject go) {
				foreach (Transform child in go.transform) {
					DestroyNow(child.gameObject);
				}
				foreach (var c in go.m_Components.ToList()) {
					DestroyNow(c);
				}
				go.transform.parent?.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
			}
			else if (obj is Component c) {
				if (obj is Transform) {
					obj.m_Destroyed = true;
					return;
				}
				if (c is Behaviour b && b.enabled && b.m_Awoken && c.gameObject.activeInHierarchy) {
					Send(b, "OnDisable");
				}
				if (c is MonoBehaviour m) {
					StopCoroutines(m);
				}
				if (c.m_Awoken) {
					Send(c, "OnDestroy");
				}
				c.gameObject.m_Components.Remove(c);
			}
			obj.m_Destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			s_Coroutines.Add(co);
			co.Run();
			return co.m_Done ? null : co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) => s_Coroutines.ForEach(co => { if (co.m_Owner == (object)owner) co.Stop(); });

		/// <summary>Calls the message the component's class declares, at any access, as Unity does.</summary>
		internal static void Send(Component c, string message)
		{
			var type = c.GetType();
			if (!s_Messages.TryGetValue((type, message), out var method)) {
				for (var t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_Messages[(type, message)] = method;
			}
			if (method == null) {
				return;
			}
			try {
				if (method.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour m) {
					m.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}
	}
}
