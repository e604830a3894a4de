using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's sound. Each channel (Menu, Battle, SubBgm, a voice SLOT, SysVox) is an AudioSource on
/// a child object of that name; clips come through ContentsAssetLoader.
/// </summary>
public class UJKAudio : SingletonBehaviour<UJKAudio>
{
	public enum SfxKind { COMMON, BATTLE }
	public enum BattleBgmType { kIntroHito, kIntroOni, kLoop1Hito, kLoop1Oni, kLoop2Hito, kHitoFullStart, kOniFullStart, kLoopLast, kChange, kHitoGoal, kOniGoal, kGameResultWin, kGameResultLose, kGameResultDraw }
	public enum SubBgm { Sadako }
	public enum SLOT { CHARA1P, SLOT_1P }
	public enum CharaType { HITO, ONI }
	public enum CharaVoxKind { START1, CHANGE1, WIN1, LOSE1, DRAW1 }
	public enum SystemType { DECIDE }

	public class BattleBgmParameter
	{
		/// <summary>
		/// The track name of each BattleBgmType, in the order of the enum.
		/// </summary>
		public readonly string[] names;

		public BattleBgmParameter(params string[] names)
		{
			this.names = names;
		}
	}

	const string BgmPath = "Sound/Bgm/";
	const string SfxPath = "Sound/Sfx/SE_";
	const string VoxPath = "Sound/Vox/";

	bool m_InitialLoaded;
	readonly Dictionary<SfxKind, AudioClip> m_Sfx = new Dictionary<SfxKind, AudioClip>();
	/// <summary>
	/// The battle tracks in BattleBgmType order, then the sub BGMs in SubBgm order; null until loaded.
	/// </summary>
	AudioClip[] m_BattleBgm;
	Action m_MenuEnd;
	Coroutine m_MenuCo;
	Coroutine m_FadeCo;

	public static bool isInitialLoaded => Instance.m_InitialLoaded;

	void Awake()
	{
		LoadSfx(SfxKind.COMMON, () => m_InitialLoaded = true);
	}

	public static void LoadSfx(SfxKind kind, Action onLoaded)
	{
		var self = Instance;
		self.StartCoroutine(self.CoLoad(new[] { SfxPath + kind }, clips => {
			self.m_Sfx[kind] = clips[0];
			onLoaded?.Invoke();
		}));
	}

	public static void LoadBattleBgm(BattleBgmParameter param, Action onLoaded)
	{
		var self = Instance;
		var tracks = param.names.Concat(Enum.GetNames(typeof(SubBgm)).Select(sub => "BGM_SUB_" + sub.ToUpper()));
		self.StartCoroutine(self.CoLoad(tracks.Select(track => BgmPath + track).ToArray(), clips => {
			self.m_BattleBgm = clips;
			onLoaded?.Invoke();
		}));
	}

	/// <summary>
	/// Plays the loaded track of the type on the Battle channel; the kLoop tracks loop.
	/// </summary>
	public static void PlayBattleBgm(BattleBgmType type)
	{
		var self = Instance;
		self.Cancel(ref self.m_FadeCo);
		self.PlayBattle("Battle", (int)type, type, type.ToString().StartsWith("kLoop"));
	}

	public static void PlayBattleSubBgm(SubBgm bgm)
	{
		Instance.PlayBattle("SubBgm", Enum.GetNames(typeof(BattleBgmType)).Length + (int)bgm, bgm, true);
	}

	public static void StopBattleSubBgm()
	{
		Instance.Channel("SubBgm").Stop();
	}

	/// <summary>
	/// Fades the battle track out over fadeSeconds, then stops it.
	/// </summary>
	public static void StopBattleBgm(float fadeSeconds)
	{
		var self = Instance;
		self.Cancel(ref self.m_FadeCo);
		self.m_FadeCo = self.StartCoroutine(self.CoFadeOut(self.Channel("Battle"), fadeSeconds));
	}

	/// <summary>
	/// Plays the track on the Menu channel once; onEnd runs when it ends, is stopped or is replaced.
	/// </summary>
	public static void PlayMenuBgm(string name, Action onEnd)
	{
		StopMenuBgm();
		var self = Instance;
		self.m_MenuEnd = onEnd;
		self.m_MenuCo = self.StartCoroutine(self.CoPlayMenuBgm(BgmPath + name));
	}

	public static void StopMenuBgm()
	{
		var self = Instance;
		self.Cancel(ref self.m_MenuCo);
		self.Channel("Menu").Stop();
		var onEnd = self.m_MenuEnd;
		self.m_MenuEnd = null;
		onEnd?.Invoke();
	}

	/// <summary>
	/// Plays the voice of the kind (cue START1, CHANGE1, …; index n above 0 adds "_n").
	/// </summary>
	public static void PlayCharaVox(SLOT slot, int charaId, CharaType type, CharaVoxKind kind, int index)
	{
		PlayCharaVox(slot, charaId, type, index == 0 ? kind.ToString() : kind + "_" + index);
	}

	/// <summary>
	/// Plays the clip Sound/Vox/Chara{id:00}_{type}_{cue} on the slot's channel.
	/// </summary>
	public static void PlayCharaVox(SLOT slot, int charaId, CharaType type, string cueName)
	{
		Instance.PlayVox(slot.ToString(), $"Chara{charaId:00}_{type}_{cueName}");
	}

	/// <summary>
	/// Plays the clip Sound/Vox/System_{type}_{cue} on the SysVox channel.
	/// </summary>
	public static void PlaySysVox(SystemType type, string cueName)
	{
		Instance.PlayVox("SysVox", $"System_{type}_{cueName}");
	}

	IEnumerator CoLoad(string[] paths, Action<AudioClip[]> onLoaded)
	{
		var loaders = Array.ConvertAll(paths, ContentsAssetLoader.LoadSystemAsset<AudioClip>);
		foreach (var loader in loaders) {
			yield return loader;
		}
		onLoaded(Array.ConvertAll(loaders, loader => loader.resource));
	}

	IEnumerator CoPlayMenuBgm(string path)
	{
		var menu = Channel("Menu");
		yield return CoLoad(new[] { path }, clips => Play(menu, clips[0], false));
		yield return new WaitWhile(() => menu.isPlaying);
		StopMenuBgm();
	}

	IEnumerator CoFadeOut(AudioSource source, float seconds)
	{
		var end = Time.time + seconds;
		while (Time.time < end) {
			source.volume = (end - Time.time) / seconds;
			yield return null;
		}
		source.Stop();
	}

	void PlayBattle(string channel, int index, object kind, bool loop)
	{
		if (m_BattleBgm == null) {
			Debug.LogWarning("UJKAudio: battle BGM not loaded, " + kind + " not played");
			return;
		}
		Play(Channel(channel), m_BattleBgm[index], loop);
	}

	void PlayVox(string channel, string name)
	{
		StartCoroutine(CoLoad(new[] { VoxPath + name }, clips => Play(Channel(channel), clips[0], false)));
	}

	static void Play(AudioSource source, AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.volume = 1f;
		source.Play();
	}

	void Cancel(ref Coroutine co)
	{
		if (co != null) {
			StopCoroutine(co);
		}
		co = null;
	}

	/// <summary>
	/// The AudioSource of the child object named channel, made when missing.
	/// </summary>
	AudioSource Channel(string channel)
	{
		var child = transform.Find(channel);
		if (child == null) {
			child = new GameObject(channel).transform;
			child.SetParent(transform, false);
			child.gameObject.AddComponent<AudioSource>();
		}
		return child.GetComponent<AudioSource>();
	}
}
