using System;
using UnityEngine;

namespace ChaseGame
{
	public class PlayerCharaItem : MonoBehaviour
	{
		public bool Disp { get; set; }
		public void SetItem(int itemId, Transform attach) { }
	}

	public class PlayerCharaEmote : MonoBehaviour
	{
		public void PlayEmote(int id, Action callback) { }
	}

	public static class PlayerCharaStateKey
	{
		public static readonly int STATE_HASH_EMOTE1 = Animator.StringToHash("Base Layer.Emote1");
		public static readonly int STATE_HASH_EMOTE2 = Animator.StringToHash("Base Layer.Emote2");
		public static readonly int TRIGGER_HASH_IDLE = Animator.StringToHash("Idle");
		public static bool IsAnimationHashHasItem(int hash) => false;
	}

	public class PlayerCharaAnimEvent : MonoBehaviour
	{
		public enum Status { Start, End }
		public event Action<Status> attackColliderEvent;
		public event Action skillEvent;
		public event Action<string> attackEffect;
	}

	public class ChasePlayerAttackEffect : MonoBehaviour
	{
		public void PlayEffect(string name) { }
	}

	public class CharacterAdvancedDissolveController : MonoBehaviour
	{
		public void SetEnable(bool on) { }
	}

	public class CharacterFaceAnim : MonoBehaviour { }
}
