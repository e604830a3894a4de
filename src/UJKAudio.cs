using System;
using UnityEngine;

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
		public BattleBgmParameter(params string[] names) { }
	}

	public static bool isInitialLoaded => true;
	public static void LoadSfx(SfxKind kind, Action onLoaded) { }
	public static void LoadBattleBgm(BattleBgmParameter param, Action onLoaded) { }
	public static void PlayBattleBgm(BattleBgmType type) { }
	public static void PlayBattleSubBgm(SubBgm bgm) { }
	public static void StopBattleSubBgm() { }
	public static void StopBattleBgm(float fadeSeconds) { }
	public static void PlayMenuBgm(string name, Action onEnd) { }
	public static void StopMenuBgm() { }
	public static void PlayCharaVox(SLOT slot, int charaId, CharaType type, CharaVoxKind kind, int index) { }
	public static void PlayCharaVox(SLOT slot, int charaId, CharaType type, string cueName) { }
	public static void PlaySysVox(SystemType type, string cueName) { }
}
