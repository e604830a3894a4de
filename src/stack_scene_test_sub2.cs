/*
 * Second sub-scene: it shows the string argument from sub1. C pushes stack_scene_test_sub3 and
 * shows its returned value, and D returns a result to sub1 and exits.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト サブ2
/// </summary>
public class stack_scene_test_sub2 : SceneStackBase
{
	Coroutine m_Coroutine = null;

	[SerializeField] Text m_TextArg = default;
	[SerializeField] Text m_TextRes = default;
	
	void Awake()
	{
		// Only logs a missing argument; Start then leaves m_TextArg unchanged.
		if (userData.sceneArg == null) {
			Debug.Log("sceneArg is null");
		}
		base.Awake();
	}

	// Use this for initialization
	void Start()
	{
		if (userData.sceneArg != null) {
			m_TextArg.text = userData.sceneArg as string;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.C)) {
			StackScene();
			return;
		}
		if (Input.GetKeyDown(KeyCode.D)) {
			SceneExit();
			return;
		}
	}

	//スタック
	void StackScene()
	{
		// m_Coroutine stays set from the push until the unload callback, so a second C press in
		// the meantime does nothing.
		if (m_Coroutine != null) {
			return;
		}
		Debug.Log("load scene start");

		m_TextRes.text = "res:";

		const string nextSceneName = "stack_scene_test_sub3";
		System.Object args = "arg from sub scene2 to sub scene3";
		m_Coroutine = StartCoroutine(co_scene_stack(nextSceneName, args, SceneEndCallback, SceneUnloadCallback));
	}
	void SceneEndCallback(UserData ud)
	{
		Debug.Log("scene end");
		if (ud.sceneReturn != null) {
			m_TextRes.text = "res:" + ud.sceneReturn;
		}
	}
	void SceneUnloadCallback()
	{
		Debug.Log("scene unloaded");
		m_Coroutine = null;
	}

	//終了 ＆ 戻り値設定
	void SceneExit()
	{
		// Exit waits on the same flag, so the pushed scene unloads first.
		if (m_Coroutine != null) {
			return;
		}
		Debug.Log("scene exit");
		userData.sceneReturn = "scene result from sub scene2";
		Exit();
	}
}
