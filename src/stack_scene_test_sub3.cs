using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト サブ3
/// </summary>
public class stack_scene_test_sub3 : SceneStackBase
{
	[SerializeField] Text m_TextArg = default;
	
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
			m_TextArg.text = userData.sceneArg as string;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.D)) {
			SceneExit();
			return;
		}
	}

	//終了 ＆ 戻り値設定
	void SceneExit()
	{
		Debug.Log("sub scene exit");
		// Set before Exit() so sub scene2's end callback receives it.
		userData.sceneReturn = "sub scene result from scene3";
		Exit();
	}
}
