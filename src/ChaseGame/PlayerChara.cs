using System;
using System.Collections;
using UnityEngine;
using AmazingAssets.AdvancedDissolve;

namespace ChaseGame
{
	/// <summary>
	/// The item a Hito carries, made under its attach point.
	/// </summary>
	public class PlayerCharaItem : MonoBehaviour
	{
		GameObject m_Item;

		public bool Disp {
			get => m_Item != null && m_Item.activeSelf;
			set {
				if (m_Item != null) {
					m_Item.SetActive(value);
				}
			}
		}

		/// <summary>
		/// Replaces the item by item itemId under attach; 0 leaves none.
		/// </summary>
		public void SetItem(int itemId, Transform attach)
		{
			if (m_Item != null) {
				Destroy(m_Item);
			}
			m_Item = itemId == 0 ? null : Instantiate(Resources.Load<GameObject>("Item/Item" + itemId.ToString("000")), attach);
		}
	}

	public class PlayerCharaEmote : MonoBehaviour
	{
		bool m_Second;

		/// <summary>
		/// The body animator plays the emote in Emote1 and Emote2 by turns; callback follows once it has played.
		/// </summary>
		public void PlayEmote(int id, Action callback)
		{
			var animator = GetComponentInChildren<Animator>();
			var state = m_Second ? "Emote2" : "Emote1";
			m_Second = !m_Second;
			animator.SetInteger("EmoteId", id);
			animator.SetTrigger(state);
			StartCoroutine(CoEnd(animator, Animator.StringToHash("Base Layer." + state), callback));
		}

		IEnumerator CoEnd(Animator animator, int hash, Action callback)
		{
			yield return null;
			yield return new WaitWhile(() => {
				var info = animator.GetCurrentAnimatorStateInfo(0);
				return info.fullPathHash == hash && info.normalizedTime < 1f;
			});
			callback?.Invoke();
		}
	}

	public static class PlayerCharaStateKey
	{
		public static readonly int STATE_HASH_EMOTE1 = Animator.StringToHash("Base Layer.Emote1");
		public static readonly int STATE_HASH_EMOTE2 = Animator.StringToHash("Base Layer.Emote2");
		public static readonly int TRIGGER_HASH_IDLE = Animator.StringToHash("Idle");

		static readonly int[] s_ItemStates = Array.ConvertAll(new[] { "Idle", "Jump", "Sliding" }, _n => Animator.StringToHash("Base Layer." + _n));

		/// <summary>
		/// Whether a Hito holds the item in the state of this full path hash.
		/// </summary>
		public static bool IsAnimationHashHasItem(int hash) => Array.IndexOf(s_ItemStates, hash) >= 0;
	}

	/// <summary>
	/// Receives the animation clips' events by method name and raises them.
	/// </summary>
	public class PlayerCharaAnimEvent : MonoBehaviour
	{
		public enum Status { Start, End }
		public event Action<Status> attackColliderEvent;
		public event Action skillEvent;
		public event Action<string> attackEffect;

		public void AttackColliderStart() => attackColliderEvent?.Invoke(Status.Start);
		public void AttackColliderEnd() => attackColliderEvent?.Invoke(Status.End);
		public void SkillStart() => skillEvent?.Invoke();
		public void AttackEffect(string name) => attackEffect?.Invoke(name);
	}

	public class ChasePlayerAttackEffect : MonoBehaviour
	{
		/// <summary>
		/// Shows the named effect on the model for a second.
		/// </summary>
		public void PlayEffect(string name)
		{
			StartCoroutine(CoPlay(Instantiate(Resources.Load<GameObject>("Effect/" + name), transform)));
		}

		IEnumerator CoPlay(GameObject effect)
		{
			yield return new WaitForSeconds(1f);
			Destroy(effect);
		}
	}

	public class CharacterAdvancedDissolveController : MonoBehaviour
	{
		/// <summary>
		/// Turns the dissolve of every material of the model on or off.
		/// </summary>
		public void SetEnable(bool on)
		{
			foreach (var renderer in GetComponentsInChildren<Renderer>(true)) {
				foreach (var material in renderer.materials) {
					AdvancedDissolveKeywords.SetKeyword(material, AdvancedDissolveKeywords.State.Enabled, on);
				}
			}
		}
	}

	public class CharacterFaceAnim : MonoBehaviour { }
}
