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
		public static int GetItemIdNo(string id) => 0;
	}
}
