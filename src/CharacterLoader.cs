using System;
using System.Collections;
using UnityEngine;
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

	public void Dispose() { }

	public static void SetSpringBoneFreeze(GameObject obj, bool freeze) { }
}

public class CharacterLoader : MonoBehaviour
{
	public static CharacterLoader CreateInstance(Transform parent = null) => new GameObject("CharacterLoader").AddComponent<CharacterLoader>();

	public IEnumerator CoWaitForReady() { yield break; }

	public void LoadAsync(CharacterSlot slot, int charaId, CharacterModelCustomize customize, Action<CharacterModels> onLoaded) { }
}
