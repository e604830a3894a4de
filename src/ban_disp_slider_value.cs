/*
 * Mirrors the slider's value into this object's Text with two decimals, for example 0.5 as "0.50".
 */
using UnityEngine;
using UnityEngine.UI;

public class ban_disp_slider_value : MonoBehaviour {

	[SerializeField]
	Slider slider;

	Text text;

	/// <summary>
	/// Infinity matches no slider value, so the first Update always writes.
	/// </summary>
	float	current = float.PositiveInfinity;

	void Start() {
		text = GetComponent<Text>();
	}
	
	void Update() {
		if(!Mathf.Approximately(current, slider.value)){
			text.text = string.Format("{0:0.00}", slider.value);
			current = slider.value;
		}
	}
}
