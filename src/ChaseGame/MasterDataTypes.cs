namespace ChaseGame
{
	public enum CharaEquipRole { Hito, Oni, HitoOni }

	public enum EmotePlayType { Single, Multi }

	public class CharacterModelCustomize
	{
		public string idHitoBody, idHitoHeadAcc, idHitoShoes, idHitoOthers;
		public string idOniBody, idOniHeadAcc, idOniShoes, idOniOthers, idOniWeapon;
	}

	public static class BaseID
	{
		/// <summary>
		/// An item id is kind_series_number, e.g. "body_10_2"; this is its number.
		/// </summary>
		public static int GetItemIdNo(string id) => int.Parse(id.Substring(id.LastIndexOf('_') + 1));
	}
}
