using UnityEngine;

public class IOCounter
{
	public enum Kind { Coin }
	public class Record { public long sum, min, max; }
	public class CounterData { public int count; public Record[] records = { new Record() }; }
	public CounterData Data = new CounterData();
	public void Start() { }
	public void Add(Kind kind, int n) { }
	public void EndAndSave() { }
	public void SuperFactory() { }
	public void Save() { }
}

public class CabinetManager : MonoBehaviour
{
	public static IOCounter IOCounter { get; } = new IOCounter();
}
