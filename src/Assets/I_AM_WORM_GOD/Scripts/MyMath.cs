using UnityEngine;

public static class MyMath
{
	//map a value x from inmin-inmax to outmin-outmax
	public static float Map(float x, float in_min, float in_max, float out_min, float out_max)
	{
		// e.g. 0.25 from 0..1 to -3..3 gives -1.5. Equal in_min and in_max divide by zero.
		return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
	}
}
