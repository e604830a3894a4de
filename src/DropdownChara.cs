/*
 * When enabled, fills a UI Dropdown with character names from master data and keeps a parallel
 * list of character IDs at the same indices. When the selection changes, it raises OnChangeChara
 * with the chosen ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropdownChara : MonoBehaviour {
	Dropdown m_Dropdown;

	List<int> m_CharaIdList;

	public int Index {
		get => m_Dropdown.value;
		set {
			m_Dropdown.value = value;
			m_Dropdown.RefreshShownValue();
		}
	}
	public int CurrentCharaId => m_CharaIdList[Index];
	
	public event System.Action<int> OnChangeChara;

	private void OnEnable()
	{
		m_Dropdown = GetComponent<Dropdown>();
		var mgr = MasterDataManager.LoadMasterData();

		m_Dropdown.onValueChanged.AddListener(OnDropdownCharaChange);
		
		// リストの初期化
		m_Dropdown.ClearOptions();
		m_CharaIdList = new List<int>();
		foreach (var data in mgr.CharaData.param) {
			m_Dropdown.options.Add(new Dropdown.OptionData(data.name));
			m_CharaIdList.Add(data.charaID);
		}
	
		// 表示の初期化
		m_Dropdown.RefreshShownValue();
		m_Dropdown.value = 0;
		m_Dropdown.enabled = true;
	}

	private void OnDisable()
	{
		m_Dropdown.onValueChanged.RemoveListener(OnDropdownCharaChange);
		// Clearing the event drops every subscriber, so listeners must subscribe again after the
		// component is re-enabled.
		OnChangeChara = null;
	}

	void OnDropdownCharaChange(int idx)
	{
		var id = m_CharaIdList[idx];
        CallbackUtil.InvokeSafety(OnChangeChara, id);
    }
}
