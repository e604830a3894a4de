/*
 * First sub-scene of the stack test: C pushes stack_scene_test_sub2 and shows its return value,
 * and D sets this scene's return value and exits. It has no Awake or Start, so the argument passed
 * to it is never displayed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト サブ1
/// </summary>
public class stack_scene_test_sub1 : SceneStackBase
{
	Coroutine m_Coroutine = null;

	[SerializeField] Text m_TextRes = default;
	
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
		if (m_Coroutine != null) {
			return;
		}
		Debug.Log("load scene start");

		m_TextRes.text = "res:";

		const string nextSceneName = "stack_scene_test_sub2";
		System.Object args = "arg from sub scene1 to sub scene2";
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
		// D is ignored until the pushed sub-scene has unloaded and SceneUnloadCallback has cleared
		// m_Coroutine.
		if (m_Coroutine != null) {
			return;
		}
		Debug.Log("scene exit");
		userData.sceneReturn = "scene result from sub scene1";
		Exit();
	}
}
