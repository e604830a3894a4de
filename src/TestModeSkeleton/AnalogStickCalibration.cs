namespace TestModeSkeleton
{
	public static class AnalogStickCalibration
	{
		public static int GetCalibratedData(int value, int centre, int min, int max, int deadZone) => value;
	}
}
