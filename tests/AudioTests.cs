/*
 * Drives the dradenex_test_audio scene through a Host script and checks the AudioSource on each
 * channel object under UJKAudio, along with the lines in host.log. The shared Scene script selects
 * option 1 (BGM_SELECT) of the m_BgmList dropdown, waits a frame and clicks m_BgmStart. Each test
 * then appends its own clicks and waits. The last test calls UJKAudio directly and steps the
 * engine itself.
 */
using UnityEngine;
using Xunit;

public class AudioTests
{
	const string Scene = @"
scene dradenex_test_audio
object List Dropdown
set m_BgmList List
options List BGM_TITLE BGM_SELECT
value List 1
frames 1
click m_BgmStart
frames 2
";

	static AudioSource Source(Host host, string channel) => host.Get<AudioSource>("UJKAudio/" + channel);

	[Fact]
	public void PanelLoadsThenPlaysMenuBattleSubBgmAndVoices()
	{
		// The extra frame comes before the second m_BgmStart click, so the log holds both load
		// lines followed by exactly one play of BGM_SELECT and its callback.
		var host = new Host(Scene + "frames 1\nclick m_BgmStart\nclick m_BgmHito\nclick m_BgmSadakoStart\nclick m_CVoice\nclick m_SVoice\nseconds 1.5");
		Assert.Equal(new[] { "LoadSfx(Battle) end", "LoadBattleBgm end", "play bgm BGM_SELECT", "play callback" }, host.log);
		Assert.Equal("BGM_SELECT", Source(host, "Menu").clip.name);
		var battle = Source(host, "Battle");
		Assert.True(battle.isPlaying && battle.loop);
		Assert.Equal("BGM_STAGE1_H1", battle.clip.name);
		host.Run("click m_SubBgmStop");
		Assert.False(Source(host, "SubBgm").isPlaying);
		Assert.True(battle.isPlaying);
		Assert.Equal("Chara01_ONI_JEMGET1", Source(host, "SLOT_1P").clip.name);
		Assert.Equal("System_DECIDE_SELECT1", Source(host, "SysVox").clip.name);
	}

	[Fact]
	public void NothingIsWiredBeforeTheInitialLoadAndBattleButtonsWarnBeforeTheTracks()
	{
		// No extra frame is added here, so each battle button only logs a warning naming what it
		// skipped, and no Battle channel object exists yet. The Scene's own m_BgmStart click
		// leaves no line, because the first warning is at index 0.
		var host = new Host(Scene + "click m_BgmWin\nclick m_BgmSadakoStart");
		Assert.Equal("Warning: UJKAudio: battle BGM not loaded, kGameResultWin not played", host.log[0]);
		Assert.Equal("Warning: UJKAudio: battle BGM not loaded, Sadako not played", host.log[1]);
		Assert.Null(GameObject.Find("UJKAudio/Battle"));
	}

	[Fact]
	public void MenuBgmEndCallbackRunsWhenItEndsOrIsStopped()
	{
		var host = new Host(Scene + "frames 1\nclick m_BgmStart\nframes 2\nclick m_BgmEnd\nclick m_BgmEnd\nclick m_BgmStart\nseconds 1.1");
		// Index 3 skips the two load lines and the first play. The first m_BgmEnd logs a stop and
		// the callback. The second logs only a stop. The restarted track runs its callback again
		// when it ends within 1.1 s.
		Assert.Equal(new[] { "play stop", "play callback", "play stop", "play bgm BGM_SELECT", "play callback" }, host.log.GetRange(3, 5));
	}

	[Fact]
	public void BattleStopFadesOutOverTheSecondsAndResultTracksEnd()
	{
		var host = new Host(Scene + "frames 1\nclick m_BgmLast\nclick m_BgmStop\nseconds 0.25");
		var battle = Source(host, "Battle");
		Assert.True(battle.isPlaying);
		// The stop is expected to fade over 0.5 s. After 0.25 s the volume is about 0.5, compared
		// to one decimal place, and after a further 0.25 s the source has stopped.
		Assert.Equal(0.5f, battle.volume, 1);
		host.Run("seconds 0.25");
		Assert.False(battle.isPlaying);
		// The draw result track starts again at full volume after the fade. It stops on its own
		// between 0.9 and 1.1 s.
		host.Run("click m_BgmDraw\nseconds 0.9");
		Assert.True(battle.isPlaying && battle.volume == 1f);
		host.Run("seconds 0.2");
		Assert.False(battle.isPlaying);
	}

	[Fact]
	public void CharaVoxKindAndIndexNameTheCue()
	{
		new Host("");
		// With an empty Host script the voice is played by calling UJKAudio directly, and
		// EngineHost.Step runs before the clip is read.
		UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, 3, UJKAudio.CharaType.HITO, UJKAudio.CharaVoxKind.START1, 0);
		EngineHost.Step();
		var source = GameObject.Find("UJKAudio/CHARA1P").GetComponent<AudioSource>();
		Assert.Equal("Chara03_HITO_START1", source.clip.name);
		// The cue name is Chara, the two-digit character number, the type and the kind. A nonzero
		// last argument appends _N: 3, HITO, START1 and 2 give Chara03_HITO_START1_2, while 0 adds
		// nothing.
		UJKAudio.PlayCharaVox(UJKAudio.SLOT.CHARA1P, 3, UJKAudio.CharaType.HITO, UJKAudio.CharaVoxKind.START1, 2);
		EngineHost.Step();
		Assert.Equal("Chara03_HITO_START1_2", source.clip.name);
	}
}
