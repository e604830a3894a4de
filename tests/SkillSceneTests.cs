/*
 * Drives skill and tool scenes through Host scripts of commands (scene, object, set, call, key,
 * value, click, io, frames) and checks the components' visible results. Each test builds a Host
 * from a script, reads components by object path with Get, and may continue with Run on the same
 * scene, so later asserts see the state left by earlier frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillSceneTests
{
	[Fact]
	public void SadakoFadesInDimsAsTheCameraTurnsAndFadesOutAfterItsTime()
	{
		var host = new Host("scene ChaseGame.SadakoSkillTest2\nobject Cam Camera\nset _time 2\nframes 1\nkey Alpha0\nframes 30");
		var image = host.Get<Image>("_sadakoImage");
		Assert.Equal(1f, image.color.a);
		host.Run("call Cam Rotate 0,60,0\nframes 1");
		// At 60 degrees the test expects alpha halfway between 0.5 and 1, that is 0.75.
		Assert.Equal(0.5f + 0.5f * 0.5f, image.color.a, 2);
		host.Run("call Cam Rotate 0,90,0\nframes 1");
		// At 90 degrees alpha is checked against 128/255 to three places, about 0.502.
		Assert.Equal(128f / 255f, image.color.a, 3);
		host.Run("key Alpha0\nframes 100");
		// A second Alpha0 press plus 100 frames must bring alpha to exactly zero, and the next 30
		// frames must keep it there.
		Assert.Equal(0f, image.color.a);
		host.Run("frames 30");
		Assert.Equal(0f, image.color.a);
	}

	/// <summary>
	/// Shared setup: Near at (1,0,6) is closer to the player than Far at (0,0,11), and both are
	/// registered as targets.
	/// </summary>
	const string Kagiko = @"
scene KagikoSkillTest
object Player
object Far
object Near
object Body
object S1
object S2
set m_player Player
set m_targetList Far
set m_targetList Near
set m_tobidoguBody Body
set m_stones S1
set m_stones S2
set m_denpanInterval 0.05
call Far Translate 0,0,11
call Near Translate 1,0,6
frames 1
";

	[Fact]
	public void KagikoFiresTheProjectileForwardThenHidesIt()
	{
		var host = new Host(Kagiko + "key Alpha1\nframes 1\nkey Alpha0\nframes 20");
		var body = host.script.Find("Body");
		Assert.True(body.activeSelf);
		// Twenty frames at 1/60 s each are expected to carry the body 20·20/60 ≈ 6.67 along z.
		Assert.Equal(20 * 20f / 60f, body.transform.position.z, 2);
		host.Run("frames 20");
		Assert.False(body.activeSelf);
	}

	[Fact]
	public void KagikoRaisesStonesTowardTheNearestTargetInItsConeThenHidesThem()
	{
		var host = new Host(Kagiko);
		host.Run("io Fly\nframes 1");
		var s1 = host.script.Find("S1").transform;
		// The stone should sit 1.05 units from the origin toward Near, because Near is the nearer
		// target.
		var dir = new Vector3(1, 0, 6).normalized * 1.05f;
		Assert.Equal(new Vector3(dir.x, 0, dir.z), Vector3.Scale(s1.position, new Vector3(1, 0, 1)));
		Assert.Equal(0.06f, s1.localScale.y, 3);
		host.Run("frames 12");
		Assert.True(host.script.Find("S2").activeSelf);
		// After 12 more frames, S1's height must stay below 12 × 0.06 = 0.72, and S2 must already
		// be active.
		Assert.True(s1.localScale.y < 0.06f * 12);
		host.Run("frames 30");
		Assert.False(s1.gameObject.activeSelf);
		Assert.False(host.script.Find("S2").activeSelf);
	}

	[Fact]
	public void TheSliderValueShowsWithTwoDecimalsOnlyWhenItChanges()
	{
		var host = new Host("scene ban_disp_slider_value\nobject ban_disp_slider_value Text\nframes 1\nvalue slider 0.5\nframes 1");
		var text = host.Get<Text>("ban_disp_slider_value");
		Assert.Equal("0.50", text.text);
		text.text = "kept";
		host.Run("frames 1");
		// Text set by hand survives a frame with no slider change, so the display is written only
		// on change.
		Assert.Equal("kept", text.text);
	}

	[Fact]
	public void ShinySettersAndPlayReachEveryShinyUnderContents()
	{
		var host = new Host("scene ban_shiny_demo_control\nobject contents/a UIShiny\nobject contents/b/c UIShiny\nset contents contents\nframes 1\n"
			+ "call ban_shiny_demo_control SetWidth 0.7\ncall ban_shiny_demo_control SetEffectArea 1\ncall ban_shiny_demo_control SetUpdateMode 5\n"
			+ "call ban_shiny_demo_control SetDuration 0.5\ncall ban_shiny_demo_control Play\nframes 15");
		foreach (var path in new[] { "contents/a", "contents/b/c" }) {
			var shiny = host.Get<UI.Effects.UIShiny>(path);
			Assert.Equal(0.7f, shiny.width);
			Assert.Equal(UI.Effects.EffectArea.Fit, shiny.effectArea);
			Assert.Equal(UI.Effects.UpdateMode.Normal, shiny.player.updateMode);
			Assert.Equal(0.5f, shiny.effectFactor, 3);
		}
		host.Run("call ban_shiny_demo_control SetEffectArea 9");
		// EffectArea 9 is out of range, so the effect area is expected to fall back to the enum
		// default.
		Assert.Equal(default(UI.Effects.EffectArea), host.Get<UI.Effects.UIShiny>("contents/a").effectArea);
	}

	[Fact]
	public void MojibakeTwiceGivesTheTextBack()
	{
		var host = new Host("scene mojibaketool\nframes 1\nvalue inputText1 Hello 世界\ncall mojibaketool ChangeMojibake");
		var changed = host.Get<InputField>("inputText2").text;
		Assert.NotEqual("Hello 世界", changed);
		// Running the conversion on its own output must restore the first input.
		host.Run("value inputText1 " + changed + "\ncall mojibaketool ChangeMojibake");
		Assert.Equal("Hello 世界", host.Get<InputField>("inputText2").text);
	}

	[Fact]
	public void GimmickRunsCountBackAndForthMovesOnceTheBoardIsUp()
	{
		var host = new Host("scene gimmick_vibration_test\nframes 1\nvalue m_SliderCount 2\nvalue m_SliderLength 30\nclick m_BtnExecute");
		Assert.Equal("初期化中", host.Get<Text>("m_TextStatus").text);
		host.Run("frames 2\nclick m_BtnExecute\nclick m_BtnExecute\nframes 10\nioerror 7\nframes 1");
		Assert.Equal("エラー : 7", host.Get<Text>("m_TextStatus").text);
		Assert.Equal("length:30", host.Get<Text>("m_TextLength").text);
		// The fourth space-separated token of each log line is the move length. Count 2 gives four
		// moves, +30, −30, +30, −30, and the repeated clicks add no extra moves.
		Assert.Equal(new[] { 30, -30, 30, -30 }, host.log.ConvertAll(l => int.Parse(l.Split(' ')[3])));
		host.Run("ioerror 0\nframes 1");
		Assert.Equal("初期化OK", host.Get<Text>("m_TextStatus").text);
	}

	[Fact]
	public void AGimmickRunOfCountZeroEndsAtOnceAndLeavesTheNextRunFree()
	{
		var host = new Host("scene gimmick_vibration_test\nframes 3\nvalue m_SliderLength 20\nvalue m_SliderCount 0\nclick m_BtnExecute\nframes 2\nvalue m_SliderCount 1\nclick m_BtnExecute\nframes 10");
		// The count-0 run logs nothing, and the later count-1 run logs one pair of moves, +20 and
		// −20.
		Assert.Equal(new[] { "UJKIO gimmick move 20 at 1300", "UJKIO gimmick move -20 at 1300" }, host.log);
	}
}
