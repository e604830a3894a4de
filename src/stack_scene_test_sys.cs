using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンスタックテスト システムシーン
/// </summary>
public class stack_scene_test_sys : SceneStackBase
{
}
