/*
 * Tests IOCounter both through the ban_test_control scene and directly, and tests how
 * AnalogStickCalibration maps raw stick values.
 */
using System.IO;
using TestModeSkeleton;
using Xunit;

public class CabinetTests
{
	public CabinetTests()
	{
		// The path is set before any IOCounter is built and the old file is deleted, so every test
		// starts from empty data with count 0. File.Delete does not throw when the file is absent.
		IOCounter.path = Path.Combine(Path.GetTempPath(), "IOCounterTest.json");
		File.Delete(IOCounter.path);
	}

	[Fact]
	public void RecordingCountsTheDropdownKindAndSkipsValuesThatAreNoKind()
	{
		var host = new Host(@"
scene ban_test_control
frames 1
options dropdown Coin Service Play Continue Other
call ban_test_control SuperFactoryAndSave
call ban_test_control RecordStart
value dropdown 2
call ban_test_control RecordAdd
call ban_test_control RecordAdd
value dropdown 4
call ban_test_control RecordAdd
call ban_test_control RecordEndAndSave
");
		Assert.Equal(131071, host.log.Count);
		Assert.Equal("-65535 => -65535", host.log[0]);
		// Dropdown value 2 is Play, so the two adds give one run (Count:1) with Sum 2, Min 2 and
		// Max 2. Value 4, Other, adds to no kind, and Coin stays at zero.
		var text = host.Get<UnityEngine.UI.Text>("recText").text.Split('\n');
		Assert.Equal("Count:1", text[0]);
		Assert.Equal("Coin:\tSum(0)\tAve(0.00)\tMin(0)\tMax(0)", text[1]);
		Assert.Equal("Play:\tSum(2)\tAve(2.00)\tMin(2)\tMax(2)", text[3]);
	}

	[Fact]
	public void EndAndSaveKeepsEachKindsSumMinAndMaxForTheNextRunUntilSuperFactory()
	{
		var counter = new IOCounter();
		Assert.Equal(0, counter.Data.count);
		foreach (var n in new[] { 3, 1 }) {
			counter.Start();
			counter.Add(IOCounter.Kind.Coin, n);
			counter.EndAndSave();
		}
		var next = new IOCounter().Data;
		var coin = next.records[(int)IOCounter.Kind.Coin];
		var play = next.records[(int)IOCounter.Kind.Play];
		// Sum adds the run totals (3 + 1 = 4), while min and max are taken over whole runs (1 and
		// 3). A kind that is never added stays at 0 in all three fields.
		Assert.Equal((2, 4L, 1L, 3L), (next.count, coin.sum, coin.min, coin.max));
		Assert.Equal((0L, 0L, 0L), (play.sum, play.min, play.max));
		counter.SuperFactory();
		// The test saves explicitly after SuperFactory before a new IOCounter reads back a zero
		// sum.
		counter.Save();
		Assert.Equal(0, new IOCounter().Data.records[0].sum);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(10, 0)]
	[InlineData(-10, 0)]
	[InlineData(55, 50)]
	[InlineData(-55, -50)]
	[InlineData(100, 100)]
	[InlineData(-100, -100)]
	[InlineData(300, 100)]
	[InlineData(-300, -100)]
	public void CalibrationHoldsTheDeadZoneAtTheCentreAndClampsBeyondTheEnds(int value, int expected)
	{
		// Centre 0, range -100 to 100, dead zone 10. Values within 10 of the centre give 0, and
		// values past the ends clamp to ±100. Otherwise the span from the dead zone to the end is
		// rescaled: (55 - 10) / (100 - 10) * 100 = 50.
		Assert.Equal(expected, AnalogStickCalibration.GetCalibratedData(value, 0, -100, 100, 10));
	}
}
