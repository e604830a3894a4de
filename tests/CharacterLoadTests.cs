/*
 * Covers the character loading scenes and CharacterLoader. Keys builds a script that presses a key
 * and waits two frames, repeated n times. Children lists a holder's child names, leaving out
 * ADObject and, when shown is true, any inactive child. The scene tests step through characters
 * and forms with the arrow keys and check what sits under CharacterLayer. The last test calls
 * CharacterLoader directly.
 */
using System.Collections.Generic;
using System.Linq;
using AmazingAssets.AdvancedDissolve;
using ChaseGame;
using Unity.Animations.SpringBones;
using UnityEngine;
using Xunit;

public class CharacterLoadTests
{
	/// <summary>
	/// Keys("UpArrow", 2) gives "key UpArrow\nframes 2\nkey UpArrow\nframes 2\n".
	/// </summary>
	static string Keys(string key, int n) => string.Concat(Enumerable.Repeat($"key {key}\nframes 2\n", n));

	/// <summary>
	/// Cast is needed because Transform enumerates only as a non-generic IEnumerable.
	/// </summary>
	static string Children(GameObject obj, bool shown) => string.Join(",", obj.transform.Cast<Transform>()
		.Where(_t => _t.gameObject.activeSelf || !shown).Select(_t => _t.name).Where(_n => _n != "ADObject"));

	[Fact]
	public void TestCharacterLoadStepsCharactersAndFormsWithinTheirEnds()
	{
		var host = new Host("scene TestCharacterLoad\nframes 2");
		var layer = GameObject.Find("CharacterLayer");
		Assert.Equal(new Vector3(0, 0.5f, -7.5f), layer.transform.localPosition);
		Assert.Equal(180f, layer.transform.eulerAngles.y, 3);
		Assert.Equal("Chara001_Hito", Children(layer, true));
		host.Run(Keys("RightArrow", 5));
		// Five Right presses from character 1 stop at character 5 rather than passing it. Both
		// forms are present, one of them inactive.
		Assert.Equal("Chara005_Hito,Chara005_Oni", Children(layer, false));
		layer.transform.localPosition = new Vector3(2, 0, 0);
		host.Run(Keys("LeftArrow", 5) + Keys("DownArrow", 1));
		Assert.Equal("Chara001_Oni", Children(layer, true));
		// Moving the layer to (2, 0, 0) first shows that later character and form changes leave
		// the layer's position alone.
		Assert.Equal(new Vector3(2, 0, 0), layer.transform.localPosition);
		host.Run(Keys("DownArrow", 2));
		// Two more Down presses past the Oni form leave no active model.
		Assert.Equal("", Children(layer, true));
		host.Run(Keys("UpArrow", 3) + Keys("Escape", 1) + Keys("RightArrow", 1));
		Assert.Equal("Chara001_Hito", Children(layer, true));
	}

	[Fact]
	public void DradenexTestMovesTheHitoModelBetweenOneAndMinusOneEverySecond()
	{
		var host = new Host("scene dradenex_test\nframes 2");
		var layer = GameObject.Find("CharacterLayer");
		var hito = GameObject.Find("CharacterLayer/Chara001_Hito");
		Assert.Equal("Chara001_Hito", Children(layer, true));
		Assert.Equal(1f, hito.transform.position.x);
		host.Run("seconds 2.5");
		// The Hito model swaps x between 1 and -1: it reads -1 at 2.5 s and 1 again a second
		// later.
		Assert.Equal(-1f, hito.transform.position.x);
		host.Run("seconds 1");
		Assert.Equal(1f, hito.transform.position.x);
		Assert.False(hito.GetComponent<SpringManager>().isPaused);
	}

	[Fact]
	public void DradenexTestCharaDissolvesCopiesOfEachModelsMaterialsOnItsOwnController()
	{
		var host = new Host("scene dradenex_test_chara\nobject C1 AdvancedDissolveGeometricCutoutController\nobject C2 AdvancedDissolveGeometricCutoutController\nset m_Controller1 C1\nset m_Controller2 C2");
		var held = new Material((Shader)null);
		var c1 = host.Get<AdvancedDissolveGeometricCutoutController>("C1");
		var c2 = host.Get<AdvancedDissolveGeometricCutoutController>("C2");
		// A material assigned before the load is still present afterwards, which is why c1 holds
		// one more material than its model's renderers.
		c1.materials = new[] { held };
		host.Run("frames 3");
		foreach (var (name, controller) in new[] { ("Hito", c1), ("Oni", c2) }) {
			var mats = GameObject.Find("CharacterLayer/Chara001_" + name).GetComponentsInChildren<Renderer>().SelectMany(_r => _r.materials).ToList();
			Assert.Equal(mats.Count + (controller == c1 ? 1 : 0), controller.materials.Length);
			foreach (var mat in mats) {
				Assert.Contains(mat, controller.materials);
				// Each renderer holds a copy, named with (Clone), set to plane cutout with edge
				// shape 1 and a yellow edge.
				Assert.EndsWith("(Clone)", mat.name);
				Assert.Contains("_AD_CUTOUTGEOMETRICTYPE_PLANE", mat.shaderKeywords);
				Assert.Equal(1f, mat.GetFloat("_AdvancedDissolveEdgeBaseShape"));
				Assert.Equal(Color.yellow, mat.GetColor("_AdvancedDissolveEdgeBaseColor"));
			}
		}
		Assert.Contains(held, c1.materials);
		host.Run("seconds 3.2");
		Assert.InRange(c1.transform.localPosition.y, 1.25f, 1.3f);
		host.Run("seconds 3.2");
		Assert.InRange(c2.transform.localPosition.y, 0f, 0.05f);
	}

	[Fact]
	public void ASlotBuildsDefaultOrCustomPartsReportsWhatItHoldsAndDisposesTheOldSet()
	{
		var host = new Host("frames 1");
		var loader = CharacterLoader.CreateInstance();
		var got = new List<CharacterModels>();
		loader.LoadAsync(CharacterSlot._1, 3, null, got.Add);
		// LoadAsync reports only through the callback, and got stays empty until a frame has
		// passed.
		Assert.Empty(got);
		host.Run("frames 1");
		var first = got[0];
		Assert.Equal("body_30_1,head_1_1,foot_1_1", Children(first.HitoModel, false));
		Assert.Equal("body_31_1,head_2_1,foot_2_1,other_2_1,weapon_3_1", Children(first.OniModel, false));
		loader.LoadAsync(CharacterSlot._1, 3, new CharacterModelCustomize { idOniWeapon = "weapon_3_1" }, got.Add);
		loader.LoadAsync(CharacterSlot._2, 3, null, got.Add);
		loader.LoadAsync(CharacterSlot._1, 3, new CharacterModelCustomize { idHitoBody = "body_90_3" }, got.Add);
		host.Run("frames 1");
		// All three requests are served in one frame. A customise whose weapon equals the default
		// returns the same set. Slot 2 builds its own set. A different Hito body builds a new slot
		// 1 set and disposes the old one, leaving its models null.
		Assert.Same(first, got[1]);
		Assert.NotSame(first, got[2]);
		Assert.Equal("body_90_3,head_1_1,foot_1_1", Children(got[3].HitoModel, false));
		Assert.True(first.HitoModel == null && first.OniModel == null && got[2].HitoModel != null);
		// Disposing a set that was already disposed is expected not to throw.
		first.Dispose();
		CharacterModels.SetSpringBoneFreeze(got[3].HitoModel, true);
		Assert.True(got[3].HitoModel.GetComponent<SpringManager>().isPaused);
	}
}
