/*
 * Root test scene for the scene stack. On start it adds a system sub-scene; A pushes
 * stack_scene_test2 and C pushes stack_scene_test_sub1, each with a string argument, and E logs
 * the scene tree. Each push's coroutine field stays set until that scene's unload callback clears
 * it, so repeated key presses during a push are ignored. The end callback shows any returned value
 * in m_TextRes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト1
/// </summary>
public class stack_scene_test1 : SceneStackBase
{
	Coroutine m_Coroutine = null;
	Coroutine m_CoroutineSub = null;

	[SerializeField] Text m_TextRes = default;
	
	// Use this for initialization
	void Start()
	{
		AddSubScene("stack_scene_test_sys");
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.A)) {
			StackScene();
			return;
		}
		if (Input.GetKeyDown(KeyCode.C)) {
			StackSubScene();
			return;
		}
		if (Input.GetKeyDown(KeyCode.E)) {
			StringBuilder sb = new StringBuilder();
			DumpSceneTree(sb, this, 0);
			Debug.Log(sb.ToString());
			return;
		}
	}


	/// <summary>
	/// Depth-first walk writing each scene's name and stackIncId on its own line, indented one
	/// space per level, e.g. a direct child of the root at indent 1.
	/// </summary>
	void DumpSceneTree(StringBuilder sb, SceneStackBase node, int indent)
	{
		for (int i = 0; i < indent; ++i) {
			sb.Append(" ");
		}
		sb.AppendLine($"{node.GetSceneName()} {node.stackIncId}");

		for (int i = 0; i < node.childSceneCount; ++i) {
			DumpSceneTree(sb, node.GetChildScene(i), indent + 1);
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

		const string nextSceneName = "stack_scene_test2";
		System.Object args = "arg from scene1 to scene2";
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

	//サブシーンスタック
	void StackSubScene()
	{
		if (m_CoroutineSub != null) {
			return;
		}
		Debug.Log("load scene start");

		// Both pushes reset and write the same m_TextRes, so the text shows whichever scene
		// returned a value most recently.
		m_TextRes.text = "res:";

		const string nextSceneName = "stack_scene_test_sub1";
		System.Object args = "arg from scene1 to scene2";
		m_CoroutineSub = StartCoroutine(co_scene_stack(nextSceneName, args, SubSceneEndCallback, SubSceneUnloadCallback));
	}
	void SubSceneEndCallback(UserData ud)
	{
		Debug.Log("sub scene end");
		if (ud.sceneReturn != null) {
			m_TextRes.text = "res:" + ud.sceneReturn;
		}
	}
	void SubSceneUnloadCallback()
	{
		Debug.Log("scene unloaded");
		m_CoroutineSub = null;
	}
}
