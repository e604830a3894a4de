using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AmazingAssets.AdvancedDissolve;
using Unity.Animations.SpringBones;
using ChaseGame;

public enum CharacterSlot
{
	_1 = 0,
	_2,
	_3,
	_4,
	_5,
	_6,
	Player1,
	Sub01,
}

public class CharacterModels
{
	public GameObject HitoModel;
	public GameObject OniModel;

	/// <summary>
	/// Destroys both models; a second call finds them already gone.
	/// </summary>
	public void Dispose()
	{
		UnityEngine.Object.Destroy(HitoModel);
		UnityEngine.Object.Destroy(OniModel);
	}

	public static void SetSpringBoneFreeze(GameObject obj, bool freeze)
	{
		foreach (var springManager in obj.GetComponentsInChildren<SpringManager>(true)) {
			springManager.isPaused = freeze;
		}
	}
}

public class CharacterLoader : MonoBehaviour
{
	/// <summary>
	/// The set each slot holds, with the character and parts it was built from, kept on the layer.
	/// </summary>
	class SlotSets : MonoBehaviour
	{
		public Dictionary<CharacterSlot, (string key, CharacterModels models)> held = new Dictionary<CharacterSlot, (string, CharacterModels)>();
	}

	public static CharacterLoader CreateInstance(Transform parent = null)
	{
		var loader = new GameObject("CharacterLoader").AddComponent<CharacterLoader>();
		loader.transform.SetParent(parent);
		return loader;
	}

	/// <summary>
	/// The master data loads at once, so the loader is ready as soon as it exists.
	/// </summary>
	public IEnumerator CoWaitForReady() { yield break; }

	/// <summary>
	/// Builds the character's Hito and Oni models under "CharacterLayer" from the customize ids, else
	/// its default parts, and reports them on the next frame. The slot's old set is disposed, unless
	/// it is the very set asked for, which is reported again.
	/// </summary>
	public void LoadAsync(CharacterSlot slot, int charaId, CharacterModelCustomize customize, Action<CharacterModels> onLoaded)
	{
		var master = MasterDataManager.LoadMasterData();
		var c = customize ?? new CharacterModelCustomize();
		var hito = Parts(master, CharaEquipRole.Hito, charaId, c.idHitoBody, c.idHitoHeadAcc, c.idHitoShoes, c.idHitoOthers);
		var oni = Parts(master, CharaEquipRole.Oni, charaId, c.idOniBody, c.idOniHeadAcc, c.idOniShoes, c.idOniOthers, c.idOniWeapon);
		var key = charaId + ":" + string.Join(",", hito) + ":" + string.Join(",", oni);

		var layer = GameObject.Find("CharacterLayer");
		if (layer == null) {
			layer = new GameObject("CharacterLayer");
		}
		var sets = layer.GetComponent<SlotSets>();
		if (sets == null) {
			sets = layer.AddComponent<SlotSets>();
		}

		sets.held.TryGetValue(slot, out var set);
		if (set.key != key) {
			set.models?.Dispose();
			set = (key, new CharacterModels {
				HitoModel = Build(charaId, CharaEquipRole.Hito, hito, layer.transform),
				OniModel = Build(charaId, CharaEquipRole.Oni, oni, layer.transform),
			});
			sets.held[slot] = set;
		}
		StartCoroutine(CoReport(set.models, onLoaded));
	}

	IEnumerator CoReport(CharacterModels models, Action<CharacterModels> onLoaded)
	{
		yield return null;
		CallbackUtil.InvokeSafety(onLoaded, models);
	}

	/// <summary>
	/// Fills each missing id (body, head accessory, shoes, others, weapon) with the part marked
	/// default whose series this role and character may equip; none for a kind it has no default in.
	/// </summary>
	static string[] Parts(MasterDataManager m, CharaEquipRole role, int charaId, params string[] ids)
	{
		var tables = new[] {
			(m.CharaBody, m.CharaBodyEquip), (m.CharaHeadAcc, m.CharaHeadAccEquip), (m.CharaFoot, m.CharaFootEquip),
			(m.CharaOthers, m.CharaOthersEquip), (m.CharaWeapon, m.CharaWeaponEquip),
		};
		for (var i = 0; i < ids.Length; i++) {
			ids[i] = ids[i] ?? tables[i].Item1.param.Find(_p => {
				var equip = tables[i].Item2.Find(_p.seriesId);
				return _p.isDefault && (equip.hitoOni == role || equip.hitoOni == CharaEquipRole.HitoOni) && equip.isEquipChara(charaId);
			})?.id;
		}
		return ids;
	}

	/// <summary>
	/// A model from its parts: the body holds the animation, a "Head" and on Hito a "GameItem"; every
	/// other part is a renderer of its own, the weapon a mesh. Its "ADObject" cuts every material at its height.
	/// </summary>
	static GameObject Build(int charaId, CharaEquipRole role, string[] parts, Transform layer)
	{
		var root = new GameObject($"Chara{charaId:000}_{role}");
		root.transform.SetParent(layer, false);
		root.AddComponent<PlayerCharaEmote>();
		root.AddComponent<SpringManager>();
		root.AddComponent<CharacterAdvancedDissolveController>();
		root.AddComponent<ChasePlayerAttackEffect>();
		var cutout = new GameObject("ADObject").AddComponent<AdvancedDissolveGeometricCutoutController>();
		cutout.transform.SetParent(root.transform, false);

		GameObject body = null;
		for (var i = 0; i < parts.Length; i++) {
			if (parts[i] == null) {
				continue;
			}
			var part = new GameObject(parts[i]);
			part.transform.SetParent(root.transform, false);
			var renderer = (Renderer)part.AddComponent(i < 4 ? typeof(SkinnedMeshRenderer) : typeof(MeshRenderer));
			renderer.material = Resources.Load<Material>("Chara/" + parts[i]);
			if (i == 0) {
				body = part;
			}
		}
		cutout.materials = root.GetComponentsInChildren<Renderer>(true).SelectMany(r => r.materials).ToArray();
		body.AddComponent<Animator>();
		body.AddComponent<PlayerCharaAnimEvent>();
		body.AddComponent<CharacterFaceAnim>();
		new GameObject("Head").transform.SetParent(body.transform, false);
		if (role == CharaEquipRole.Hito) {
			new GameObject("GameItem").transform.SetParent(body.transform, false);
		}
		return root;
	}
}
