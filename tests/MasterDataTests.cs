/*
 * Checks DropdownChara and two master-data helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChaseGame;
using UnityEngine.UI;
using Xunit;

public class MasterDataTests
{
	[Fact]
	public void DropdownCharaListsTheCharactersAndRaisesTheChosenRowsIdUntilDisabled()
	{
		var host = new Host("scene DropdownChara\nobject DropdownChara Dropdown\nframes 1");
		var chara = host.Get<DropdownChara>("DropdownChara");
		Assert.Equal(new[] { "Hana", "Kenta", "Mio", "Daigo", "Sora" }, host.Get<Dropdown>("DropdownChara").options.Select(_o => _o.text));
		var raised = new List<int>();
		chara.OnChangeChara += raised.Add;
		host.Run("value DropdownChara 3");
		// Row index plus one gives the character id, so row 3 raises id 4.
		Assert.Equal(new[] { 4 }, raised);
		Assert.Equal(4, chara.CurrentCharaId);
		chara.enabled = false;
		chara.enabled = true;
		host.Run("value DropdownChara 2");
		// After disabling and re-enabling, the event no longer fires, but CurrentCharaId still
		// follows the row: row 2 gives 3.
		Assert.Equal(new[] { 4 }, raised);
		Assert.Equal(3, chara.CurrentCharaId);
	}

	[Fact]
	public void ItemNumberIsTheIdsLastFieldAndASeriesFitsOnlyItsCharacters()
	{
		Assert.Equal(3, BaseID.GetItemIdNo("body_90_3"));
		// The item number is read from the id's last field, so body_90_3 gives 3. "body", which
		// has no numeric field, throws FormatException.
		Assert.Throws<FormatException>(() => BaseID.GetItemIdNo("body"));
		var equip = MasterDataManager.LoadMasterData().CharaHeadAccEquip.Find(3);
		Assert.True(equip.isEquipChara(3));
		// Head accessory 3 fits character 3 but not character 2.
		Assert.False(equip.isEquipChara(2));
	}
}
