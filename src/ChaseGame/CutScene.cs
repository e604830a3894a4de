using System;
using UnityEngine;

namespace ChaseGame
{
	public static class GameConstants
	{
		public enum Role { HITO = 0, ONI = 1 }
	}

	public interface IChaseBattleCameraInput
	{
		bool IsResetCameraButtonOn();
		float GetHorizontal();
		float GetVertical();
	}

	public class CameraHVBase : MonoBehaviour
	{
		public void Build(IChaseBattleCameraInput input) { }
		public void LookExclusively(Transform target) { }
	}

	public class StageEnvSwitcher : MonoBehaviour
	{
		public void Switch(string name) { }
	}

	public class CutSceneSignalPlayerMarker
	{
		[Flags]
		public enum TargetFlag { MY_TEAM_1P = 1 }
	}

	public class CutSceneMng : MonoBehaviour
	{
		public event Action<int, CutSceneSignalPlayerMarker.TargetFlag, string> PlayerEvent;
		public void Init() { }
		public void ChangeModel(GameObject model, GameObject second, int index) { }
		public void Play(string name, Transform origin = null) { }
		public static string GetStart2ndLabel(int charaId, GameConstants.Role role) => "";
	}
}
