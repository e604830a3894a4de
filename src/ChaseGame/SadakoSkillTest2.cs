/*
 * Pressing 0 runs a coroutine that fades a UI image in, then for _time seconds ties its opacity to
 * how far the camera has turned horizontally from its starting direction, then fades it out.
 * _effectCoroutine blocks a second run until the fade-out ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ChaseGame
{
	/// <summary>
	/// 貞子テスト
	/// </summary>
	public class SadakoSkillTest2 : MonoBehaviour
	{
		[SerializeField]
		private Image _sadakoImage;
		[SerializeField]
		private float _alphaMin = 128f;
		[SerializeField]
		private float _alphaMax = 255f;
		[SerializeField]
		private float _limitAngle = 120f;
		[SerializeField]
		private float _time = 8f;
		private Transform _camera;
		private Vector3 _baseCameraVector;
		private Coroutine _effectCoroutine;

		void Start()
		{
			_camera = Camera.main.transform;
			_sadakoImage.color = new Color(1f, 1f, 1f, 0f);
		}

		void Update()
		{
			if (_camera == null)
			{
				return;
			}
			if (Input.GetKeyDown(KeyCode.Alpha0) && _effectCoroutine == null) {
				_effectCoroutine = StartCoroutine(EffectCoroutine());
			}
		}

		private IEnumerator EffectCoroutine() {
			_baseCameraVector = _camera.forward;
			float NORMALIZE_ALPHA_MIN = _alphaMin / 255f;
			float NORMALIZE_ALPHA_MAX = _alphaMax / 255f;

			// Timed from before the fade-in, so the fade-in time counts against _time.
			float startTime = Time.time;
			float alpha = 0f;
			while(alpha < NORMALIZE_ALPHA_MAX) {
				alpha += Time.deltaTime * 3f;
				_sadakoImage.color = new Color(1f, 1f, 1f, Mathf.Min(alpha, NORMALIZE_ALPHA_MAX));
				yield return null;
			}

			while(Time.time - startTime < _time) {
				Vector3 baseCameraVector = Vector3.ProjectOnPlane(_baseCameraVector, Vector3.up);
				Vector3 cameraVector = Vector3.ProjectOnPlane(_camera.forward, Vector3.up);

				float angle = Vector3.Angle(baseCameraVector, cameraVector);

				// At 0° of turn alpha is max; at 60° with a 120° limit it is halfway between min
				// and max; at 120° or more it clamps to min.
				alpha = NORMALIZE_ALPHA_MIN + (NORMALIZE_ALPHA_MAX - NORMALIZE_ALPHA_MIN) * Mathf.Clamp(1f - angle / _limitAngle, 0f, 1f);
				_sadakoImage.color = new Color(1f, 1f, 1f, alpha);
				yield return null;
			}

			// 貞子薄れてく
			while (alpha > 0f) {
				alpha -= Time.deltaTime * 3f;
				_sadakoImage.color = new Color(1f, 1f, 1f, Mathf.Max(alpha, 0f));
				yield return null;
			}

			_effectCoroutine = null;
		}
	}
}
