using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: tests run one at a time, each from a reset world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs a scene script through the example host and keeps what it logged.</summary>
public class Host
{
	public readonly List<string> log = new List<string>();
	public readonly SceneScript script;

	public Host(string lines)
	{
		EngineHost.output = log.Add;
		script = new SceneScript();
		script.Run(lines);
	}

	public void Run(string lines) => script.Run(lines);

	public T Get<T>(string path) => script.Find(path).GetComponent<T>();
}
