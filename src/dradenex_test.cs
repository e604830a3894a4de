/*
 * Loads master data, then character 1 into slot Player1, keeping it in the first entry of
 * m_Models. It hides the Oni model, and a coroutine started in the load callback then moves the
 * Hito model between x = 1 and x = -1 every second.
 */
using UnityEngine;
using System.Collections;

public class dradenex_test : MonoBehaviour
{
	private CharacterModels[] m_Models = new CharacterModels[4];

	void Start()
	{
		MasterDataManager.LoadMasterData();

		var cloader = CharacterLoader.CreateInstance(null);
		cloader.LoadAsync(CharacterSlot.Player1, 1, null, _models => {
			Setup(0, _models);

			StartCoroutine(CoTest());
		});

	}

	void Setup(int index, CharacterModels models)
	{
		m_Models[index] = models;

		models.OniModel.SetActive(false);
		models.HitoModel.transform.position = new Vector3(1f, 0f, 0f);

	}

	/// <summary>
	/// For each manager, runs one pre-update and one dynamics step, then sets the pause flag.
	/// </summary>
	void SetPause(Unity.Animations.SpringBones.SpringManager[] springManagers, bool pause)
	{
		foreach(var springManager in springManagers)
		{
			springManager.OuterPreUpdate();
			springManager.UpdateDynamics();
			springManager.isPaused = pause;
		}
	}

	private IEnumerator CoTest()
	{

		yield return new WaitForSeconds(1f);

		var obj =  m_Models[0].HitoModel;
		var springManagers = obj.GetComponentsInChildren<Unity.Animations.SpringBones.SpringManager>();

		// Spring bones are frozen around each move and released right after it.
		while(true){
			CharacterModels.SetSpringBoneFreeze(obj, true);
			obj.transform.position = new Vector3(1f, 0f, 0f);
			CharacterModels.SetSpringBoneFreeze(obj, false);

			yield return new WaitForSeconds(1f);

			CharacterModels.SetSpringBoneFreeze(obj, true);
			obj.transform.position = new Vector3(-1f, 0f, 0f);
			CharacterModels.SetSpringBoneFreeze(obj, false);
			yield return new WaitForSeconds(1f);
		}
	}
}
