using UnityEngine;

/// <summary>
/// A wait that ends when Callback hands over its result.
/// </summary>
public class CallbackReceiver<T> : CustomYieldInstruction
{
	bool m_IsReceived;

	public T result { get; private set; }

	public override bool keepWaiting => !m_IsReceived;

	public void Callback(T value)
	{
		result = value;
		m_IsReceived = true;
	}
}
