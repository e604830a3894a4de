// Stand-in for the arcade cabinet's I/O board (UJKIO): not the board's code. Start-up completes a
// frame after Startup; a gimmick move stays busy for its length at its speed; the host presses inputs
// (Press) and sets the board's error code (SetErrorCode).
using System.Collections.Generic;
using UnityEngine;

public enum BooleanInputType { Fly }

public class UJKIO : SingletonBehaviour<UJKIO>
{
	public enum StartupStatus { NotStarted, Starting, StartupDone }

	public StartupStatus startupStatus { get; private set; }

	int m_StartupFrame;
	int m_ErrorCode;
	float m_GimmickBusyUntil;
	readonly Dictionary<BooleanInputType, int> m_PressedFrame = new Dictionary<BooleanInputType, int>();

	public void Startup()
	{
		startupStatus = StartupStatus.Starting;
		m_StartupFrame = Time.frameCount;
	}

	void Update()
	{
		if (startupStatus == StartupStatus.Starting && Time.frameCount > m_StartupFrame) {
			startupStatus = StartupStatus.StartupDone;
		}
	}

	public static bool IsError() => Instance.m_ErrorCode != 0;

	public static int GetErrorCode() => Instance.m_ErrorCode;

	/// <summary>Moves the gimmick by length (signed) at speed units a second.</summary>
	public static void MoveGimmick(int speed, short length)
	{
		Debug.Log($"UJKIO gimmick move {length} at {speed}");
		Instance.m_GimmickBusyUntil = Time.time + Mathf.Abs(length) / (float)speed;
	}

	public static bool IsGimmickBusy() => Time.time < Instance.m_GimmickBusyUntil;

	public static bool IsTrigger(BooleanInputType input) =>
		Instance.m_PressedFrame.TryGetValue(input, out var frame) && frame == Time.frameCount;

	/// <summary>The host presses an input: down in the next frame.</summary>
	public static void Press(BooleanInputType input) => Instance.m_PressedFrame[input] = Time.frameCount + 1;

	/// <summary>The host sets the board's error code (0: no error).</summary>
	public static void SetErrorCode(int code) => Instance.m_ErrorCode = code;
}
