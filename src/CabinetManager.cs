using System;
using System.IO;
using UnityEngine;

public class IOCounter
{
	public enum Kind { Coin, Service, Play, Continue }
	public class Record { public long sum, min, max; }
	public class CounterData
	{
		public int count;
		public Record[] records = new Record[Enum.GetValues(typeof(Kind)).Length];

		public CounterData()
		{
			for (var i = 0; i < records.Length; i++) {
				records[i] = new Record();
			}
		}
	}

	// Where Save writes Data and a new counter reads it: beside the build
	public static string path = Path.Combine(AppContext.BaseDirectory, "IOCounter.json");

	public CounterData Data = new CounterData();
	long[] m_Totals = new long[Enum.GetValues(typeof(Kind)).Length];

	public IOCounter()
	{
		if (File.Exists(path)) {
			Data = JsonUtility.FromJson<CounterData>(File.ReadAllText(path));
		}
	}

	public void Start()
	{
		m_Totals = new long[m_Totals.Length];
	}

	public void Add(Kind kind, int n)
	{
		m_Totals[(int)kind] += n;
	}

	// Each kind's total of the recording goes into its sum, min and max; the first recording sets min and max
	public void EndAndSave()
	{
		for (var i = 0; i < m_Totals.Length; i++) {
			var r = Data.records[i];
			var t = m_Totals[i];
			r.sum += t;
			r.min = Data.count == 0 ? t : Math.Min(r.min, t);
			r.max = Data.count == 0 ? t : Math.Max(r.max, t);
		}
		Data.count++;
		Save();
	}

	public void SuperFactory()
	{
		Data = new CounterData();
	}

	public void Save()
	{
		File.WriteAllText(path, JsonUtility.ToJson(Data));
	}
}

public class CabinetManager : MonoBehaviour
{
	public static IOCounter IOCounter { get; } = new IOCounter();
}
