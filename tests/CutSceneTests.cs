/*
 * Runs cut scenes through battle_demo, tutorial_demo and a CutSceneMng built in code. The Battle
 * script moves the Oni respawn point 20 units along z, chooses position 1 and starts a demo. It
 * then sets the character dropdown to index 2 and starts again, so the checks see character 3's
 * models and voice on slot CHARA1P. Later calls play the Hito second start, the model change, the
 * win and the goal demos.
 */
using System.Linq;
using ChaseGame;
using UnityEngine;
using Xunit;

public class CutSceneTests
{
	const string Battle = @"
scene battle_demo
object CutSceneMng CutSceneMng
object Camera CameraHVBase
object Stage StageEnvSwitcher
object Stage/hito
object Stage/oni
object Hito/RespawnPoint1
object Oni/RespawnPoint1
object DropdownChara Dropdown DropdownChara
set m_DropdownChara DropdownChara
object Pos Dropdown
options Pos P0 P1
value Pos 1
set m_DropdownPosition Pos
call Oni/RespawnPoint1 Translate 0,0,20
frames 1
call battle_demo OnStartDemo 1
frames 12
value DropdownChara 2
frames 2
call battle_demo OnStartDemo 1
seconds 1.1
";

	static string Vox(Host host) => host.Get<AudioSource>("UJKAudio/CHARA1P").clip.name;

	[Fact]
	public void BattleDemoPlaysCutScenesWithSlotOneAndItsVoiceOnceLoaded()
	{
		var host = new Host(Battle);
		Assert.Equal("Chara03_ONI_START1", Vox(host));
		// The Oni model stands at the moved respawn point, and the camera is expected at (0, 2,
		// 15).
		Assert.Equal(new Vector3(0, 0, 20), GameObject.Find("Chara003_Oni").transform.position);
		Assert.Equal(new Vector3(0, 2, 15), host.script.Find("Camera").transform.position);
		Assert.False(host.script.Find("Stage/hito").activeSelf);
		host.Run("seconds 2\ncall battle_demo OnStartDemoHito2nd\nseconds 0.6\ncall battle_demo OnChangeModel\nseconds 1");
		Assert.NotNull(GameObject.Find("Chara003_Oni"));
		Assert.Equal("Chara03_ONI_CHANGE1", Vox(host));
		host.Run("seconds 2\ncall battle_demo OnWinDemo\nseconds 1.1");
		Assert.Equal(3, GameObject.Find("CharacterLayer").transform.Cast<Transform>().Count(_t => _t.gameObject.activeSelf));
		Assert.Equal("Chara03_HITO_WIN1", Vox(host));
		host.Run("seconds 3\ncall battle_demo OnGoalDemo\nseconds 1");
		// OnGoalDemo only warns that the event name Goal is unknown, and that warning is the run's
		// only log line.
		Assert.Equal(new[] { "Warning: unknow event name Goal" }, host.log);
	}

	[Fact]
	public void TutorialDemoShowsItsPlayerAtTheManagerWhileEachCutScenePlays()
	{
		var host = new Host("scene tutorial_demo\nobject TutorialCutSceneMng CutSceneMng\ncall TutorialCutSceneMng Translate 0,0,5\nobject Player\nset m_ObjPlayer Player\nframes 1");
		var player = host.script.Find("Player");
		foreach (var name in new[] { "Start", "Cut1", "Cut2", "Cut3", "End" }) {
			// The player is hidden first, so each check shows that the cut scene itself activates
			// it at the manager's z of 5 and hides it again within 2 s.
			player.SetActive(false);
			host.Run($"call tutorial_demo OnTutorial{name}\nframes 1");
			Assert.True(player.activeSelf && player.transform.position.z == 5);
			host.Run("seconds 2");
			Assert.False(player.activeSelf);
		}
		Assert.Empty(host.log);
	}

	[Fact]
	public void NewPlayReplacesTheRunningOneAndUnknownNamesOnlyWarn()
	{
		var host = new Host("");
		var mng = new GameObject("M").AddComponent<CutSceneMng>();
		mng.PlayerEvent += (i, flag, name) => Debug.Log(i + " " + flag + " " + name);
		mng.Init();
		var a = new GameObject("A");
		mng.ChangeModel(a, null, 0);
		mng.Play("GameEndDraw");
		// Model index 0 is cleared to null while index 1 gets a, so GameStart places a at (1, 0,
		// 0) and hides it after 3 s.
		mng.ChangeModel(null, null, 0);
		mng.ChangeModel(a, null, 1);
		mng.Play("GameStart");
		Assert.Equal(Vector3.right, a.transform.position);
		EngineHost.StepSeconds(3);
		Assert.False(a.activeSelf);
		mng.Play("Nope");
		for (var id = 1; id <= 5; id++) {
			mng.Play(CutSceneMng.GetStart2ndLabel(id, GameConstants.Role.HITO));
			mng.Play(CutSceneMng.GetStart2ndLabel(id, GameConstants.Role.ONI));
		}
		// GameStart replaced GameEndDraw before any events were raised, so only GameStart's Start
		// lines appear, one per model index. Nope warns, and the Start2nd labels for ids 1 to 5
		// and both roles add no line.
		Assert.Equal(new[] { "0 MY_TEAM_1P Start", "1 MY_TEAM_2P Start", "Warning: CutSceneMng: no cutscene Nope" }, host.log);
	}
}
