/*
 * Exercises the chara_anim_check scene, which plays animations on a Hito model and an Oni model
 * under CharacterLayer. Start builds the UI the scene reads from script lines: a character
 * Dropdown, a speed Slider set to 1, an item Toggle set on, and four button groups, each button
 * with a child Text label. It then runs the given tail. Tests press buttons by their label through
 * Click and read the Animator state of each model's body through Body.
 */
using System.Linq;
using ChaseGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharaAnimCheckTests
{
	/// <summary>
	/// The labels are left empty here. The test expects the scene to fill them, which is what lets
	/// Click find buttons by their text.
	/// </summary>
	static Host Start(string then = "frames 3") => new Host("scene chara_anim_check\nobject C Dropdown DropdownChara\nset m_DropdownChara C\nobject S Slider\nset m_SliderAnimSpeed S\nvalue S 1\nobject T Toggle\nset m_ToggleItem T\nvalue T true\n"
		+ string.Concat("Common Hito Oni Emote".Split(' ').Select(_b => $"object B/{_b} Button\nobject B/{_b}/L Text\nset m_ButtonAnimation{_b} B/{_b}\n")) + then);

	/// <summary>
	/// onClick is invoked directly, so interactable cannot block the press. First throws if no
	/// label matches.
	/// </summary>
	static void Click(string label) => GameObject.Find("B").GetComponentsInChildren<Button>().First(_b => _b.GetComponentInChildren<Text>().text == label).onClick.Invoke();

	/// <summary>
	/// Model names are Chara00 plus the argument, so "1_Oni" finds Chara001_Oni. The Animator is
	/// taken from that object or its children.
	/// </summary>
	static Animator Body(string model) => GameObject.Find("CharacterLayer/Chara00" + model).GetComponentInChildren<Animator>();

	[Fact]
	public void AnimationCheckPlaysButtonsAndPartsOnBothModels()
	{
		var host = Start();
		// The state labels come first, then the emotes, shown as number:name.
		Assert.Equal("Idle,Jump,Sliding,Stun,Dash,UniqueSkill,Skill,StandAttack,MoveAttack,JumpAttack,Down,Select,Start,Win,Lose,Draw,Disap,Skill003Idle,Skill003Jump,KeyPowerCharge,GateOpen,Skill002,Skill006Start,Skill006Fire,001:Wave,002:Bow,003:Dance,004:Laugh",
			string.Join(",", GameObject.Find("B").GetComponentsInChildren<Text>().Select(_t => _t.text)));
		Click("JumpAttack");
		host.Run("frames 2");
		// JumpAttack passes through Jump: two frames in, the Oni body is in Jump, and a second
		// later the Hito body shows JumpAttack.
		Assert.Equal("Jump", Body("1_Oni").stateName);
		host.Run("seconds 1");
		Assert.Equal("JumpAttack", Body("1_Hito").stateName);
		Click("Dash");
		// Dash sets the Run float to 25. Hito body option 2 reloads that model as body_90_3, and
		// the face camera moves under the new model's Head.
		host.Run("value m_DropdownBodyHito 2\nframes 2");
		Assert.Equal(25f, Body("1_Oni").GetFloat("Run"));
		Assert.Equal("Head", host.Get<Transform>("m_CamHitoFace").parent.name);
		Assert.Equal("body_90_3", Body("1_Hito").name);
		// Dropdown index 1 selects character 2. The Chara001 models are removed and the Chara002
		// models are loaded.
		host.Run("value C 1\nframes 2");
		Assert.Null(GameObject.Find("Chara001_Oni"));
		Assert.NotNull(Body("2_Oni"));
	}

	[Fact]
	public void ButtonsBeforeTheLoadReportsPlayOnThePlaceholdersThatHaveABodyAnimator()
	{
		// Before the models load, presses act on the m_ObjOni placeholder because its Body has an
		// Animator. The later press, Down, is the state that remains, and nothing is logged.
		var host = Start("object m_ObjOni/Body Animator PlayerCharaAnimEvent\nset m_ObjOni m_ObjOni\nframes 1");
		Click("003:Dance");
		Click("Down");
		host.Run("frames 2");
		Assert.Equal("Down", host.script.Find("m_ObjOni/Body").GetComponent<Animator>().stateName);
		Assert.Empty(host.log);
	}

	[Fact]
	public void ItemShowsInHoldingStatesWhenToggledAndMultiEmotesEndInIdle()
	{
		var host = Start();
		var item = host.Get<PlayerCharaItem>("m_PlayerItem");
		Click("Stun");
		host.Run("frames 2");
		// The item shows only in holding states. It is hidden after Stun, shown after Sliding, and
		// hidden again once the toggle is off.
		Assert.False(item.Disp);
		Click("Sliding");
		host.Run("frames 2");
		Assert.True(item.Disp);
		host.Run("value T false\nframes 1");
		Assert.False(item.Disp);
		Click("003:Dance");
		host.Run("frames 2");
		Assert.Equal("Emote1", Body("1_Oni").stateName);
		host.Run("seconds 1.1");
		Assert.Equal("Idle", Body("1_Oni").stateName);
		var done = false;
		// Emote index 1 plays Emote2, and the callback runs once the emote ends within 1.1 s.
		GameObject.Find("Chara001_Oni").GetComponent<PlayerCharaEmote>().PlayEmote(1, () => done = true);
		host.Run("frames 2");
		Assert.Equal("Emote2", Body("1_Oni").stateName);
		host.Run("seconds 1.1");
		Assert.True(done);
	}

	[Fact]
	public void AnimEventsReachTheirHandlersAndDissolveSetsMaterials()
	{
		var host = Start();
		var ev = Body("1_Oni").GetComponent<PlayerCharaAnimEvent>();
		ev.AttackColliderStart();
		ev.SkillStart();
		ev.AttackEffect("Swing");
		// AttackColliderStart places attackCollision under m_InfoOni, and AttackEffect creates a
		// Swing copy under the model. After AttackColliderEnd and two frames, neither
		// attackCollision nor skill remains.
		Assert.NotNull(GameObject.Find("m_InfoOni/attackCollision"));
		Assert.NotNull(GameObject.Find("Chara001_Oni/Swing(Clone)"));
		ev.AttackColliderEnd();
		host.Run("frames 2");
		Assert.Null(GameObject.Find("m_InfoOni/attackCollision") ?? GameObject.Find("m_InfoOni/skill"));
		host.Run("seconds 1\nvalue m_ToggleDissolve true");
		Assert.Null(GameObject.Find("Chara001_Oni/Swing(Clone)"));
		// Turning the dissolve toggle on enables the dissolve keyword on the Hito renderer. The
		// slider value 0.7 then becomes the cutout Y on every Oni renderer.
		Assert.Contains("_AD_STATE_ENABLED", Body("1_Hito").GetComponent<Renderer>().material.shaderKeywords);
		host.Run("value m_SliderDissolve 0.7\nframes 1");
		Assert.All(GameObject.Find("Chara001_Oni").GetComponentsInChildren<Renderer>(), _r => Assert.Equal(0.7f, _r.material.GetFloat("_AdvancedDissolveCutoutGeometricPositionY"), 3));
	}
}
