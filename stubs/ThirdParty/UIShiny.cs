// Stand-in for the third-party UI effect asset (UI.Effects UIShiny): not the asset's code. Nothing
// is drawn; the player moves effectFactor from 0 to 1 over duration, again after loopDelay when looping.
using UnityEngine;

namespace UI.Effects
{
	public enum EffectArea { RectTransform, Fit }

	public enum UpdateMode { Normal, Unscaled }

	[System.Serializable]
	public class EffectPlayer
	{
		public float duration = 1f;
		public float loopDelay;
		public bool loop;
		public UpdateMode updateMode;
	}

	public class UIShiny : MonoBehaviour
	{
		public float effectFactor;
		public float width = 0.25f;
		public float softness = 1f;
		public float rotation;
		public float brightness = 1f;
		public float gloss = 1f;
		public EffectArea effectArea;
		public EffectPlayer player = new EffectPlayer();

		bool m_Playing;
		float m_Time;

		public void Play()
		{
			m_Playing = true;
			m_Time = 0;
			effectFactor = 0;
		}

		void Update()
		{
			if (!m_Playing) {
				return;
			}
			m_Time += Time.deltaTime;
			effectFactor = player.duration > 0 ? Mathf.Clamp01(m_Time / player.duration) : 1f;
			if (m_Time >= player.duration) {
				if (!player.loop) {
					m_Playing = false;
				}
				else if (m_Time >= player.duration + player.loopDelay) {
					m_Time = 0;
				}
			}
		}
	}
}
