/*
 * Test panel for the cabinet's IO counter. Start shows the stored counts and logs
 * AnalogStickCalibration output for every input from -65535 to 65535. The public methods start,
 * add to or save the counter, and two of them refresh the text afterwards.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TestModeSkeleton;

public class ban_test_control : MonoBehaviour
{
	[SerializeField]
	Text recText;

	[SerializeField]
	Dropdown dropdown;

	void Start()
	{
		var cabinet = GameObject.Find("CabinetManager");
		var isMainTest = cabinet == null;

		SetText();

		var analogMin = -65535;
		var analogMax = 65535;
		// Runs 131,071 times, one log line each.
		for (var v = analogMin; v <= analogMax; v++)
		{
			var res = AnalogStickCalibration.GetCalibratedData(v, 32767, analogMin, analogMax, 30);
			Debug.Log($"{v} => {res}");
		}
	}

	void SetText()
	{
		var data = CabinetManager.IOCounter.Data;

		var count = data.count;

		var text = new StringBuilder($"Count:{count}\n");

		// Records are indexed by each Kind's integer value. The average divides as double, so a
		// count of 0 prints infinity or NaN instead of throwing; #,0 turns 12345 into 12,345.
		foreach (IOCounter.Kind kind in System.Enum.GetValues(typeof(IOCounter.Kind)))
		{
			var record = data.records[(int)kind];
			text.Append($"{kind}:\tSum({record.sum:#,0})\tAve({(double)record.sum / count:N})\tMin({record.min:#,0})\tMax({record.max:#,0})\n");
		}

		recText.text = text.ToString();
	}

	public void RecordStart()
	{
		CabinetManager.IOCounter.Start();
	}

	public void RecordEndAndSave()
	{
		CabinetManager.IOCounter.EndAndSave();
		SetText();
	}

	public void RecordAdd()
	{
		// Only a dropdown index that equals a defined Kind value adds 1.
		if(System.Enum.IsDefined(typeof(IOCounter.Kind), dropdown.value)){
			CabinetManager.IOCounter.Add((IOCounter.Kind)dropdown.value, 1);
		}
	}

	public void SuperFactoryAndSave()
	{
		CabinetManager.IOCounter.SuperFactory();
		CabinetManager.IOCounter.Save();
		SetText();
	}
}
