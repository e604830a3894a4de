using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト3
/// </summary>
public class stack_scene_test3 : SceneStackBase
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
		if (Input.GetKeyDown(KeyCode.B)) {
			SceneExit();
			return;
		}
	}

	//終了 ＆ 戻り値設定
	void SceneExit()
	{
		Debug.Log("scene exit");
		// Set before Exit() so scene2's end callback can show it.
		userData.sceneReturn = "scene result from scene3";
		Exit();
	}
}
