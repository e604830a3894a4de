using System;

public static class CallbackUtil
{
	/// <summary>
	/// Calls the action with arg when there is one to call.
	/// </summary>
	public static void InvokeSafety<T>(Action<T> action, T arg)
	{
		action?.Invoke(arg);
	}
}
