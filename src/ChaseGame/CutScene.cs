using System;
using System.Collections;
using System.Collections.Generic;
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

	/// <summary>
	/// Follows its target from behind and above, looking at it, turned by the input (degrees per second).
	/// </summary>
	public class CameraHVBase : MonoBehaviour
	{
		[SerializeField] Vector3 m_Offset = new Vector3(0, 2, -5);
		[SerializeField] float m_TurnSpeed = 90;
		IChaseBattleCameraInput m_Input;
		Transform m_Target;
		float m_H, m_V;

		public void Build(IChaseBattleCameraInput input) { m_Input = input; }

		public void LookExclusively(Transform target) { m_Target = target; }

		void Update()
		{
			if (m_Target == null)
				return;
			if (m_Input.IsResetCameraButtonOn()) {
				m_H = m_V = 0;
			}
			m_H += m_Input.GetHorizontal() * m_TurnSpeed * Time.deltaTime;
			m_V += m_Input.GetVertical() * m_TurnSpeed * Time.deltaTime;
			transform.position = m_Target.position + m_Target.rotation * Quaternion.Euler(m_V, m_H, 0) * m_Offset;
			transform.rotation = Quaternion.LookRotation(m_Target.position - transform.position);
		}
	}

	public class StageEnvSwitcher : MonoBehaviour
	{
		public void Switch(string name)
		{
			foreach (Transform child in transform) {
				child.gameObject.SetActive(child.name == name);
			}
		}
	}

	public class CutSceneSignalPlayerMarker
	{
		[Flags]
		public enum TargetFlag { MY_TEAM_1P = 1, MY_TEAM_2P = 2, MY_TEAM_3P = 4, RIVAL_1P = 8, RIVAL_2P = 16, RIVAL_3P = 32 }

		public float time;
		public int index;
		public TargetFlag target;
		public string eventName;
	}

	/// <summary>
	/// Plays the cutscenes of Resources/CutScene: the bound models are shown at the origin while one
	/// runs, and each player marker raises PlayerEvent at its time. A new Play replaces the running one.
	/// </summary>
	public class CutSceneMng : MonoBehaviour
	{
		[Serializable]
		public class CutScene
		{
			public string name;
			public float length;
			public List<CutSceneSignalPlayerMarker> markers;
		}

		[Serializable]
		public class CutSceneData
		{
			public List<CutScene> cutScenes;
		}

		public event Action<int, CutSceneSignalPlayerMarker.TargetFlag, string> PlayerEvent;

		List<CutScene> m_CutScenes;
		GameObject[] m_Models = new GameObject[6];
		List<GameObject> m_Shown = new List<GameObject>();
		Coroutine m_Playing;
		Transform m_Origin;

		public void Init()
		{
			m_CutScenes = JsonUtility.FromJson<CutSceneData>(Resources.Load<TextAsset>("CutScene").text).cutScenes;
		}

		public void ChangeModel(GameObject model, GameObject second, int index)
		{
			var old = m_Models[index];
			m_Models[index] = model;
			// A running cutscene shows the new binding at once; a model no longer bound is hidden.
			if (m_Playing != null) {
				if (old != null && Array.IndexOf(m_Models, old) < 0)
					old.SetActive(false);
				Show(index);
			}
		}

		public void Play(string name, Transform origin = null)
		{
			var cutScene = m_CutScenes.Find(_c => _c.name == name);
			if (cutScene == null) {
				Debug.LogWarning("CutSceneMng: no cutscene " + name);
				return;
			}
			if (m_Playing != null) {
				StopCoroutine(m_Playing);
				Hide();
			}
			m_Playing = StartCoroutine(CoPlay(cutScene, origin != null ? origin : transform));
		}

		public static string GetStart2ndLabel(int charaId, GameConstants.Role role)
		{
			return string.Format("GameStart2nd_{0}_{1:00}", role, charaId);
		}

		IEnumerator CoPlay(CutScene cutScene, Transform origin)
		{
			m_Origin = origin;
			for (var i = 0; i < m_Models.Length; i++) {
				Show(i);
			}
			var start = Time.time;
			foreach (var marker in cutScene.markers) {
				yield return new WaitWhile(() => Time.time - start < marker.time);
				PlayerEvent?.Invoke(marker.index, marker.target, marker.eventName);
			}
			yield return new WaitWhile(() => Time.time - start < cutScene.length);
			Hide();
			m_Playing = null;
		}

		void Show(int i)
		{
			// Target i stands i metres to the origin's right.
			if (m_Models[i] != null) {
				m_Models[i].transform.position = m_Origin.position + m_Origin.right * i;
				m_Models[i].transform.rotation = m_Origin.rotation;
				m_Models[i].SetActive(true);
				m_Shown.Add(m_Models[i]);
			}
		}

		void Hide()
		{
			// A model may have been destroyed meanwhile by a reload of its slot.
			foreach (var model in m_Shown) {
				if (model != null)
					model.SetActive(false);
			}
			m_Shown.Clear();
		}
	}
}
