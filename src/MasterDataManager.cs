/*
 * Holds the game's master data as typed tables deserialized once from the JSON text asset
 * "MasterData" and shared as one instance. Each table wraps a param list; equip tables add lookup
 * by series id, and each equip entry lists the characters allowed to use that series.
 */
using System.Collections.Generic;
using ChaseGame;
using UnityEngine;

/// <summary>
/// The game's master data tables.
/// </summary>
public class MasterDataManager
{
	public class Table<T>
	{
		public List<T> param = new List<T>();
	}

	public class EquipTable<T> : Table<T> where T : EquipParam
	{
		/// <summary>
		/// Returns the first entry with that series id, or null when none matches.
		/// </summary>
		public T Find(int seriesId) => param.Find(_p => _p.seriesId == seriesId);
	}

	public class CharaDataParam { public int charaID; public string name; }
	public class EmoteParam { public int id; public string description; public EmotePlayType playType; }
	public class PartParam { public string id; public string name; public int seriesId; public bool isDefault; }
	public class EquipParam {
		public int seriesId; public CharaEquipRole hitoOni; public List<int> charaIds = new List<int>();
		/// <summary>
		/// An empty id list gives false for every character.
		/// </summary>
		public bool isEquipChara(int idChara) => charaIds.Contains(idChara);
	}

	public Table<CharaDataParam> CharaData = new Table<CharaDataParam>();
	public Table<EmoteParam> Emote = new Table<EmoteParam>();
	public Table<PartParam> CharaBody = new Table<PartParam>();
	public Table<PartParam> CharaHeadAcc = new Table<PartParam>();
	public Table<PartParam> CharaFoot = new Table<PartParam>();
	public Table<PartParam> CharaOthers = new Table<PartParam>();
	public Table<PartParam> CharaWeapon = new Table<PartParam>();
	public EquipTable<EquipParam> CharaBodyEquip = new EquipTable<EquipParam>();
	public EquipTable<EquipParam> CharaHeadAccEquip = new EquipTable<EquipParam>();
	public EquipTable<EquipParam> CharaFootEquip = new EquipTable<EquipParam>();
	public EquipTable<EquipParam> CharaOthersEquip = new EquipTable<EquipParam>();
	public EquipTable<EquipParam> CharaWeaponEquip = new EquipTable<EquipParam>();

	static MasterDataManager s_Master;

	/// <summary>
	/// Reads the tables from Resources the first time, then hands back the same ones.
	/// </summary>
	public static MasterDataManager LoadMasterData()
	{
		// Cached in a static, so every later call returns the same tables; a missing asset makes
		// Resources.Load give null and .text throw.
		if (s_Master == null) {
			s_Master = JsonUtility.FromJson<MasterDataManager>(Resources.Load<TextAsset>("MasterData").text);
		}
		return s_Master;
	}
}
