/*
 * At start, finds the object named TutorialCutSceneMng, initializes its CutSceneMng and passes the
 * player object to ChangeModel. It then exposes one public method per tutorial cut that plays that
 * cut by name; each relies on Start having already set m_cutScene.
 */
using UnityEngine;
using ChaseGame;


/// <summary>
/// デモシーン上からCutSceneを制御するためのスクリプト.
/// </summary>
public class tutorial_demo : MonoBehaviour
{
	/*. Field .*/

	// プレイヤー格納用
	[SerializeField] private GameObject m_ObjPlayer = default;

	CutSceneMng m_cutScene; //カットシーン管理

	/*. Function .*/

	// Use this for initialization
	void Start ()
	{
		// カットシーン管理
		GameObject cut_scene_mng = GameObject.Find("TutorialCutSceneMng");
		m_cutScene = cut_scene_mng.GetComponent<CutSceneMng>();
		m_cutScene.Init();
		m_cutScene.ChangeModel(m_ObjPlayer, null, 0);
	}

    // チュートリアル開始
    public void OnTutorialStart() { m_cutScene.Play("TutorialStart"); }

    // チュートリアルカット１
    public void OnTutorialCut1() { m_cutScene.Play("TutorialCut1"); }

    // チュートリアルカット２
    public void OnTutorialCut2() { m_cutScene.Play("TutorialCut2"); }

    // チュートリアルカット３
    public void OnTutorialCut3() { m_cutScene.Play("TutorialCut3"); }

    // チュートリアルエンド
    public void OnTutorialEnd() { m_cutScene.Play("TutorialEnd"); }

}
