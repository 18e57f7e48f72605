using UnityEngine;

public static class MathE
{
	//takes a value in a range and converts it to the equivalent value in a linear function
	public static float Map(float value, float min1, float max1, float min2, float max2)
	{
        try
        {
            // Float division by zero gives Infinity or NaN rather than throwing, so equal min1 and
            // max1 never reach the catch.
            float diff = max1 - min1;
            return (((value - min1) / diff) * (max2 - min2)) + min2;
        }
        catch (System.DivideByZeroException e)
        {
            throw new System.DivideByZeroException("The minimum and maximum value for the initial range cannot be equal. Division by zero occurred: " + e.Message);
        }
	}

	//taken from http://stackoverflow.com/a/540557
	public static int GetByteFromNormalizedFloat(float normalizedValue)
	{
		// Scaling by 256 spreads the bytes evenly; values within 0.001 of 1 are clamped to 255 so
		// they don't become 256, and 0.5 gives 128.
		return (int)Mathf.Floor(Mathf.Abs(normalizedValue - 1.0f) < 0.001f ? 255 : normalizedValue * 256.0f);
	}
}
