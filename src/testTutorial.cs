/*
 * Runs the tutorial on its own. It loads and instantiates the common system prefab, creates a
 * separate scene holding an AudioListener, and calls WipeIn for the UI and fade screens, waiting
 * for both. It then passes TutorialRoot to co_scene_stack and waits for the result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class testTutorial : SceneStackBase
{

	IEnumerator Start()
	{
		var ldCommon = ContentsAssetLoader.LoadSystemAsset<GameObject>( "common.prefab" );
		yield return ldCommon;

		Instantiate( ldCommon.resource );

		AddAudioListener();

		WipeManager.Instance.WipeIn( WipeType.EYE, WipeManager.ScreenFlag.UI );
		WipeManager.Instance.WipeIn( WipeType.BLACK, WipeManager.ScreenFlag.FADE );
		yield return WipeManager.Instance.CoWaitForWipeEnd( WipeManager.ScreenFlag.UI | WipeManager.ScreenFlag.FADE );

		var cb = Tutorial();
		yield return cb;
	}

	CallbackReceiver<bool> Tutorial()
	{
		var res = new CallbackReceiver<bool>();

		// The result is true only if the first callback ran before the second one delivered it.
		bool isNext = false;
		StartCoroutine(co_scene_stack("TutorialRoot", null, ( _ud ) =>
		{
			isNext = true;

		}, () =>
		{
			res.Callback(isNext);
		}));

		return res;
	}

	public static void AddAudioListener()
	{
		var scene = SceneManager.CreateScene("AudioListener");

		var go = new GameObject("AudioListener");
		go.AddComponent<AudioListener>();

		SceneManager.MoveGameObjectToScene(go, scene);
	}

}
