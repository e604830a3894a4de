/*
 * Test screen that starts UJKIO and shows its startup or error status every frame. A button press
 * runs a coroutine that moves the gimmick back and forth using the two sliders' values.
 * m_CoVibTest stays non-null while a run is active, so presses during a run or before startup
 * finishes are ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class gimmick_vibration_test : MonoBehaviour {
	[SerializeField] private Button m_BtnExecute = default;
	[SerializeField] private Slider m_SliderLength = default;
	[SerializeField] private Text m_TextLength = default;
	[SerializeField] private Slider m_SliderCount = default;
	[SerializeField] private Text m_TextCount = default;
	[SerializeField] private Text m_TextStatus = default;

	Coroutine m_CoVibTest = null;

	void Start()
	{
		m_BtnExecute.onClick.AddListener(OnExecute);

		// UJKIO 初期化
		SingletonBehaviour<UJKIO>.Instance.Startup();
	}

	void Update()
	{
		m_TextCount.text = $"count:{m_SliderCount.value}";
		m_TextLength.text = $"length:{m_SliderLength.value}";

		if (SingletonBehaviour<UJKIO>.Instance.startupStatus != UJKIO.StartupStatus.StartupDone) {
			m_TextStatus.text = "初期化中";
			return;
		}
				
		// エラーチェック
		if (UJKIO.IsError()) {
			m_TextStatus.text = $"エラー : {UJKIO.GetErrorCode()}";
			return;
		}
		
		m_TextStatus.text = "初期化OK";
	}

	void OnExecute()
	{
		// UJKIO 初期化チェック
		if (SingletonBehaviour<UJKIO>.Instance.startupStatus != UJKIO.StartupStatus.StartupDone) {
			return;	
		}

		// 前回実行中チェック
		if (m_CoVibTest != null) {
			return;
		}

		m_CoVibTest = StartCoroutine(CoVibrationTest());
	}

	IEnumerator CoVibrationTest()
	{
		// Slider values are truncated toward zero, e.g. 3.7 gives 3.
		int count = (int)m_SliderCount.value;
		int length = (int)m_SliderLength.value;
		
		for (int loop = 0; loop < count; ++loop) {
			UJKIO.MoveGimmick(1300, (short)+length);
			// Each move waits until the gimmick reports not busy before the opposite move, so one
			// loop is one out-and-back stroke.
			yield return new WaitWhile(() => { return UJKIO.IsGimmickBusy(); });
			UJKIO.MoveGimmick(1300, (short)-length);
			yield return new WaitWhile(() => { return UJKIO.IsGimmickBusy(); });
		}

		m_CoVibTest = null;
	}
}
