using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What a scene is handed by the scene that stacked it, and what it hands back.
/// </summary>
public class UserData
{
	public System.Object sceneArg;
	public System.Object sceneReturn;
}

/// <summary>
/// A scene's root behaviour in the scene stack: each scene is registered under the scene that
/// loaded it, receives its UserData before Awake and stays until it calls Exit().
/// </summary>
public class SceneStackBase : MonoBehaviour
{
	/// <summary>
	/// What a parent hands to a scene it is loading, by scene name, until that scene wakes.
	/// </summary>
	static readonly Dictionary<string, (SceneStackBase parent, UserData userData)> s_Handover = new Dictionary<string, (SceneStackBase, UserData)>();
	static int s_LastStackIncId;

	UserData m_UserData;
	SceneStackBase m_Parent;
	readonly List<SceneStackBase> m_ChildScenes = new List<SceneStackBase>();
	bool m_IsExit;

	/// <summary>
	/// The UserData the parent passed, else an empty one for a scene started on its own.
	/// </summary>
	public UserData userData {
		get {
			if (m_UserData == null) {
				var sceneName = GetSceneName();
				if (s_Handover.TryGetValue(sceneName, out var handover) && handover.parent != null) {
					m_Parent = handover.parent;
					m_UserData = handover.userData;
				}
				else {
					m_UserData = new UserData();
				}
				s_Handover.Remove(sceneName);
			}
			return m_UserData;
		}
	}

	public int stackIncId { get; private set; }

	public int childSceneCount => m_ChildScenes.Count;

	public SceneStackBase GetChildScene(int index) => m_ChildScenes[index];

	public string GetSceneName() => gameObject.scene.name;

	protected void Awake()
	{
		// Reading userData takes over what the parent handed, and the parent with it.
		_ = userData;
		if (m_Parent != null) {
			m_Parent.m_ChildScenes.Add(this);
		}
		stackIncId = ++s_LastStackIncId;
	}

	protected void OnDestroy()
	{
		if (m_Parent != null) {
			m_Parent.m_ChildScenes.Remove(this);
		}
	}

	/// <summary>
	/// Loads a scene as a child of this one, without waiting for it.
	/// </summary>
	public void AddSubScene(string sceneName)
	{
		s_Handover[sceneName] = (this, new UserData());
		SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
	}

	/// <summary>
	/// Stacks a scene with arg, waits for its Exit(), hands its UserData to onEnd, unloads it and
	/// then calls onUnload.
	/// </summary>
	public IEnumerator co_scene_stack(string sceneName, System.Object arg, Action<UserData> onEnd, Action onUnload)
	{
		var ud = new UserData { sceneArg = arg };
		s_Handover[sceneName] = (this, ud);
		yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

		SceneStackBase child;
		while ((child = m_ChildScenes.Find(_scene => _scene.m_UserData == ud)) == null || !child.m_IsExit) {
			yield return null;
		}

		onEnd?.Invoke(ud);
		yield return SceneManager.UnloadSceneAsync(child.gameObject.scene);
		onUnload?.Invoke();
	}

	/// <summary>
	/// Ends this scene: the parent's co_scene_stack takes its UserData and unloads it.
	/// </summary>
	protected void Exit()
	{
		m_IsExit = true;
	}
}
