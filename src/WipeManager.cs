using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum WipeType
{
	OpenTop,
	EYE,
	BLACK,
}

/// <summary>
/// Covers (wipe in) and uncovers (wipe out) each screen with a full-screen image that moves for a
/// fixed time.
/// </summary>
public class WipeManager : SingletonBehaviour<WipeManager>
{
	[Flags]
	public enum ScreenFlag
	{
		Main = 1 << 0,
		UI = 1 << 1,
		FADE = 1 << 2,
	}

	/// <summary>
	/// Seconds a wipe takes to move.
	/// </summary>
	public float m_WipeTime = 0.5f;

	class Wipe
	{
		public Image image;
		public float from;
		public float to;
		public float time;
	}

	readonly Dictionary<ScreenFlag, Wipe> m_Wipes = new Dictionary<ScreenFlag, Wipe>();

	void Awake()
	{
		foreach (ScreenFlag screen in Enum.GetValues(typeof(ScreenFlag))) {
			var obj = new GameObject(screen.ToString());
			obj.transform.SetParent(transform, false);
			var image = obj.AddComponent<Image>();
			image.color = Color.clear;
			m_Wipes[screen] = new Wipe { image = image, time = m_WipeTime };
		}
	}

	/// <summary>
	/// Covers each screen in flags; without animation it is covered at once. The type picks the
	/// wipe's art, which this project lacks, so every type covers with a plain image.
	/// </summary>
	public void WipeIn(WipeType type, ScreenFlag flags, bool isAnimation = true)
	{
		Move(flags, 1f, isAnimation);
	}

	public void WipeOut(ScreenFlag flags)
	{
		Move(flags, 0f, true);
	}

	void Move(ScreenFlag flags, float to, bool isAnimation)
	{
		foreach (var pair in m_Wipes) {
			if ((flags & pair.Key) == 0) {
				continue;
			}
			var wipe = pair.Value;
			wipe.from = wipe.image.color.a;
			wipe.to = to;
			wipe.time = isAnimation ? 0f : m_WipeTime;
			Show(wipe);
		}
	}

	/// <summary>
	/// Ends once no screen in flags has a wipe moving.
	/// </summary>
	public IEnumerator CoWaitForWipeEnd(ScreenFlag flags)
	{
		while (IsMoving(flags)) {
			yield return null;
		}
	}

	bool IsMoving(ScreenFlag flags)
	{
		foreach (var pair in m_Wipes) {
			if ((flags & pair.Key) != 0 && pair.Value.time < m_WipeTime) {
				return true;
			}
		}
		return false;
	}

	void Update()
	{
		foreach (var wipe in m_Wipes.Values) {
			if (wipe.time < m_WipeTime) {
				wipe.time = Mathf.Min(wipe.time + Time.deltaTime, m_WipeTime);
				Show(wipe);
			}
		}
	}

	void Show(Wipe wipe)
	{
		wipe.image.color = new Color(0f, 0f, 0f, Mathf.Lerp(wipe.from, wipe.to, wipe.time / m_WipeTime));
	}
}
