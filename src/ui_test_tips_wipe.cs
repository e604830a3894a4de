using UnityEngine;

/// <summary>
/// UIテスト ワイプ
/// </summary>
public class ui_test_tips_wipe : MonoBehaviour
{
	/*. Field .*/

	bool wipe_in;
	/// <summary>
	/// Counts wipe-ins but is never read.
	/// </summary>
	int idx;

	/*. Function .*/

	// Update is called once per frame
	void Update()
	{
		if ( Input.GetKeyDown(KeyCode.KeypadEnter) ) {
			// Each Enter press toggles between wipe in and wipe out on the main screen.
			if ( wipe_in == true ) {
				Debug.Log("wipe out");
				SingletonBehaviour<WipeManager>.Instance.WipeOut(WipeManager.ScreenFlag.Main);
				wipe_in = false;
			}
			else {
				Debug.Log("wipe in");
				idx++;
				SingletonBehaviour<WipeManager>.Instance.WipeIn(WipeType.OpenTop, WipeManager.ScreenFlag.Main, false);
				wipe_in = true;
			}
		}
	}
}
