namespace TestModeSkeleton
{
	public static class AnalogStickCalibration
	{
		// The dead zone round the centre reads as the centre; each side beyond it stretches onto centre..end, clamped at the end
		public static int GetCalibratedData(int value, int centre, int min, int max, int deadZone)
		{
			var d = value - centre;
			if (d > deadZone) {
				return value >= max ? max : centre + (int)((long)(d - deadZone) * (max - centre) / (max - centre - deadZone));
			}
			if (d < -deadZone) {
				return value <= min ? min : centre + (int)((long)(d + deadZone) * (centre - min) / (centre - min - deadZone));
			}
			return centre;
		}
	}
}
