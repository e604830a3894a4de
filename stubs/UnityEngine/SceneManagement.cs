// Stand-in for the Unity engine (UnityEngine.SceneManagement): not Unity's code. Scenes hold the
// objects made while they load; sceneLoaded is where the host fills a scene as it loads.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly int m_Handle;
		readonly string m_Name;

		internal Scene(int handle, string name) { m_Handle = handle; m_Name = name; }

		public string name => m_Name;
		public bool isLoaded => SceneManager.s_Scenes.Contains(this);
		public bool IsValid() => m_Handle != 0;

		public GameObject[] GetRootGameObjects()
		{
			var self = this;
			return EngineHost.LiveObjects().Where(go => go.transform.parent == null && go.scene == self).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
		public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
		public override bool Equals(object other) => other is Scene s && s == this;
		public override int GetHashCode() => m_Handle;
	}

	public static class SceneManager
	{
		internal static List<Scene> s_Scenes = new List<Scene>();
		static Scene s_Active;
		static Scene s_Loading;
		static int s_LastHandle;
		static List<(string name, AsyncOperation op)> s_PendingLoads = new List<(string, AsyncOperation)>();
		static List<AsyncOperation> s_PendingUnloads = new List<AsyncOperation>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void Reset()
		{
			s_Scenes = new List<Scene>();
			s_Active = s_Loading = default;
			s_PendingLoads.Clear();
			s_PendingUnloads.Clear();
			sceneLoaded = null;
		}

		public static Scene GetActiveScene() => s_Active;

		public static Scene GetSceneByName(string name) => s_Scenes.LastOrDefault(s => s.name == name);

		public static Scene CreateScene(string name)
		{
			var scene = new Scene(++s_LastHandle, name);
			s_Scenes.Add(scene);
			if (!s_Active.IsValid()) {
				s_Active = scene;
			}
			return scene;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			// A child is detached here and moved; Unity moves only root objects.
			go.transform.SetParent(null);
			go.m_Scene = scene;
		}

		/// <summary>
		/// The mode is ignored and every load is additive; Unity's Single mode also unloads the
		/// other loaded scenes.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			s_PendingLoads.Add((sceneName, op));
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var op = new AsyncOperation();
			foreach (var go in scene.GetRootGameObjects()) {
				Object.Destroy(go);
			}
			s_Scenes.Remove(scene);
			s_PendingUnloads.Add(op);
			return op;
		}

		internal static Scene SceneForNewObject()
		{
			if (s_Loading.IsValid()) {
				return s_Loading;
			}
			if (!s_Active.IsValid()) {
				CreateScene("Untitled");
			}
			return s_Active;
		}

		internal static Scene BeginLoading(string name) => s_Loading = CreateScene(name);

		internal static void EndLoading() => s_Loading = default;

		/// <summary>Loads the scenes asked for since the last frame; each is filled by sceneLoaded, then wakes.</summary>
		internal static void LoadPending()
		{
			var pending = s_PendingLoads;
			s_PendingLoads = new List<(string, AsyncOperation)>();
			foreach (var (name, op) in pending) {
				var scene = EngineHost.BeginLoad(name);
				sceneLoaded?.Invoke(scene, LoadSceneMode.Additive);
				EngineHost.EndLoad();
				op.isDone = true;
			}
		}

		internal static void FinishUnloads()
		{
			s_PendingUnloads.ForEach(op => op.isDone = true);
			s_PendingUnloads.Clear();
		}
	}
}
