/*
 * Audio test panel built on UJKAudio. Start waits until the initial audio load has finished,
 * requests the battle sound effects and the battle BGM set, then attaches one handler to each
 * button; until then the buttons have no listeners. Each handler makes a single UJKAudio call:
 * menu BGM by the name picked in the dropdown, battle BGM by type, a sub BGM, a stop, or a voice.
 * The load callbacks only log.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class dradenex_test_audio : MonoBehaviour
{
	[SerializeField]
	private Dropdown m_BgmList;

	[SerializeField]
	private Button m_BgmStart;
	[SerializeField]
	private Button m_BgmEnd;

	[SerializeField]
	private Button m_BgmIntroHito;
	[SerializeField]
	private Button m_BgmIntroOni;

	[SerializeField]
	private Button m_BgmHito;
	[SerializeField]
	private Button m_BgmOni;

	[SerializeField]
	private Button m_BgmHitoFast;
	[SerializeField]
	private Button m_BgmLast;

	[SerializeField]
	private Button m_BgmChange;

	[SerializeField]
	private Button m_BgmWin;
	[SerializeField]
	private Button m_BgmLose;
	[SerializeField]
	private Button m_BgmDraw;

	[SerializeField]
	private Button m_BgmFullChargeHito;
	[SerializeField]
	private Button m_BgmFullChargeOni;

	[SerializeField]
	private Button m_BgmGoalHito;
	[SerializeField]
	private Button m_BgmGoalOni;

	[SerializeField]
	private Button m_BgmSadakoStart;

	[SerializeField]
	private Button m_SubBgmStop;

	[SerializeField]
	private Button m_BgmStop;

	[SerializeField]
	private Button m_SVoice;

	[SerializeField]
	private Button m_CVoice;


	/// <summary>
	/// The fourteen names are passed by position, so their order decides which constructor
	/// parameter each one fills. The callback only logs when the load ends.
	/// </summary>
	private void Load()
	{
		//バトルＢＧＭロード
		UJKAudio.LoadBattleBgm(new UJKAudio.BattleBgmParameter("BGM_INTRO1_H", "BGM_INTRO1_O", "BGM_STAGE1_H1", "BGM_STAGE1_O1", "BGM_STAGE1_H2", "BGM_GOAL_H1", "BGM_GOAL_O1", "BGM_LASTONE1", "BGM_LASTONE2", "BGM_GOAL_H2", "BGM_GOAL_O2", "BGM_WIN1", "BGM_LOSE1", "BGM_DRAW1"), () =>
		{
			Debug.Log("LoadBattleBgm end");
		});
	}


	IEnumerator Start()
	{

		// Polls once per frame; nothing below runs while isInitialLoaded stays false.
		while (UJKAudio.isInitialLoaded == false)
		{
			yield return null;
		}

		//SEロードはコンテンツ側が状況にあわせてロードする
		UJKAudio.LoadSfx(UJKAudio.SfxKind.BATTLE, () =>
		{
			Debug.Log("LoadSfx(Battle) end");
		});

		// Neither load is awaited, so a click can reach a handler before either load callback has
		// logged.
		Load();


		//バトルＢＧＭスタート
		m_BgmStart.onClick.AddListener(OnBgmStart);
		m_BgmEnd.onClick.AddListener(OnBgmEnd);
		m_BgmIntroHito.onClick.AddListener(OnBattleBgmIntroHitoPlay);
		m_BgmIntroOni.onClick.AddListener(OnBattleBgmIntroOniPlay);
		m_BgmHito.onClick.AddListener(OnBattleBgmHitoPlay);
		m_BgmOni.onClick.AddListener(OnBattleBgmOniPlay);
		m_BgmHitoFast.onClick.AddListener(OnBattleBgmHitoFastPlay);
		m_BgmLast.onClick.AddListener(OnBattleBgmLastPlay);

		m_BgmChange.onClick.AddListener(OnBattleBgmOniChangePlay);

		m_BgmWin.onClick.AddListener(OnBattleBgmWinPlay);
		m_BgmLose.onClick.AddListener(OnBattleBgmLosePlay);
		m_BgmDraw.onClick.AddListener(OnBattleBgmDrawPlay);

		m_BgmFullChargeHito.onClick.AddListener(OnBattleBgmFullChargeHitoPlay);
		m_BgmFullChargeOni.onClick.AddListener(OnBattleBgmFullChargeOniPlay);

		m_BgmGoalHito.onClick.AddListener(OnBattleBgmGoalHitoPlay);
		m_BgmGoalOni.onClick.AddListener(OnBattleBgmGoalOniPlay);

		m_BgmSadakoStart.onClick.AddListener(OnBattleBgmSadakoPlay);

		m_SubBgmStop.onClick.AddListener(OnBattleSubBgmStop);

		m_BgmStop.onClick.AddListener(OnBattleBgmStop);


		//ボイスの再生
		m_CVoice.onClick.AddListener(OnCVoice);
		m_SVoice.onClick.AddListener(OnSVoice);
	}

	void Update()
	{

	}


	private void OnBgmStart()
	{
		// Uses the selected option's label as the BGM name, so choosing an option labeled BGM_WIN1
		// plays that name. An empty option list makes this index lookup throw.
		string filename = m_BgmList.options[m_BgmList.value].text;

		Debug.Log("play bgm " + filename);
		UJKAudio.PlayMenuBgm(filename, () =>
		{
			//終了コールバック
			Debug.Log("play callback");
		});
	}

	private void OnBgmEnd()
	{
		Debug.Log("play stop");
		UJKAudio.StopMenuBgm();
	}

	/// <summary>
	/// Each battle handler from here on passes one BattleBgmType to PlayBattleBgm and does nothing
	/// else.
	/// </summary>
	private void OnBattleBgmIntroHitoPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kIntroHito);
	}
	private void OnBattleBgmIntroOniPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kIntroOni);
	}
	private void OnBattleBgmHitoPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kLoop1Hito);
	}
	private void OnBattleBgmOniPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kLoop1Oni);
	}
	private void OnBattleBgmHitoFastPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kLoop2Hito);
	}
	private void OnBattleBgmLastPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kLoopLast);
	}

	private void OnBattleBgmOniChangePlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kChange);
	}

	private void OnBattleBgmWinPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kGameResultWin);
	}

	private void OnBattleBgmLosePlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kGameResultLose);
	}

	private void OnBattleBgmDrawPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kGameResultDraw);
	}



	private void OnBattleBgmFullChargeHitoPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kHitoFullStart);
	}

	private void OnBattleBgmFullChargeOniPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kOniFullStart);
	}

	private void OnBattleBgmGoalHitoPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kHitoGoal);
	}

	private void OnBattleBgmGoalOniPlay()
	{
		UJKAudio.PlayBattleBgm(UJKAudio.BattleBgmType.kOniGoal);
	}

	/// <summary>
	/// The sub BGM has its own play and stop calls, separate from the battle BGM ones.
	/// </summary>
	private void OnBattleBgmSadakoPlay()
	{
		UJKAudio.PlayBattleSubBgm(UJKAudio.SubBgm.Sadako);
	}

	private void OnBattleSubBgmStop()
	{
		UJKAudio.StopBattleSubBgm();
	}

	private void OnBattleBgmStop()
	{
		UJKAudio.StopBattleBgm(0.5f);
	}





	/// <summary>
	/// The character voice takes a slot, a number, a character type and a cue name; the system
	/// voice below takes only a type and a cue name.
	/// </summary>
	private void OnCVoice()
	{
		UJKAudio.PlayCharaVox(UJKAudio.SLOT.SLOT_1P, 1, UJKAudio.CharaType.ONI, "JEMGET1");
	}

	private void OnSVoice()
	{
		UJKAudio.PlaySysVox(UJKAudio.SystemType.DECIDE, "SELECT1");
	}



}
