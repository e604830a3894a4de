/*
 * Second scene on the stack: it shows the string argument passed by the scene that pushed it. A
 * pushes stack_scene_test3 with its own argument and shows what that scene returns, and B sets a
 * return value and exits.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト2
/// </summary>
public class stack_scene_test2 : SceneStackBase
{
	Coroutine m_Coroutine = null;

	[SerializeField] Text m_TextArg = default;
	[SerializeField] Text m_TextRes = default;
	
	void Awake()
	{
		if (userData.sceneArg == null) {
			Debug.Log("sceneArg is null");
		}
		base.Awake();
	}

	// Use this for initialization
	void Start()
	{
		if (userData.sceneArg != null) {
			// A non-string argument becomes null through as.
			m_TextArg.text = userData.sceneArg as string;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.A)) {
			StackScene();
			return;
		}
		if (Input.GetKeyDown(KeyCode.B)) {
			SceneExit();
			return;
		}
	}

	//スタック
	void StackScene()
	{
		if (m_Coroutine != null) {
			return;
		}
		Debug.Log("load scene start");

		m_TextRes.text = "res:";

		const string nextSceneName = "stack_scene_test3";
		System.Object args = "arg from scene2 to scene3";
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
		// Exit is refused while the scene pushed by A has not yet reported unloading.
		if (m_Coroutine != null) {
			return;
		}
		Debug.Log("scene exit");
		userData.sceneReturn = "scene result from scene2";
		Exit();
	}
}
