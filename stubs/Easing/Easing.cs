// Replacement for the Easing library, which no package registry serves: the easing curves that
// the game calls, taking (time, start, change, duration).
public static class Easing
{
	public static double Linear(double t, double b, double c, double d)
	{
		return c * t / d + b;
	}

	public static double CubicEaseOut(double t, double b, double c, double d)
	{
		t = t / d - 1;
		return c * (t * t * t + 1) + b;
	}

	public static double BackEaseOut(double t, double b, double c, double d)
	{
		const double s = 1.70158;
		t = t / d - 1;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}
}
