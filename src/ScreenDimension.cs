/*
 * Converts physical distance to screen pixels, using the reported dpi when there is one and
 * otherwise a width-based estimate.
 */
using UnityEngine;


public static class ScreenDimension
{
	private const float centimetersPerInch = 2.54f;
	
	
	public static float GetDotsPerCentimeter()
	{
		float dotsPerCentimeter;

		if(DeviceInput.IsPlatformWithTouchInput())
		{
			dotsPerCentimeter = Screen.width / 9.3f;

			// Unity reports a dpi of 0 when it can't determine it; then the width fallback is
			// kept.
			if(Screen.dpi != 0)
			{
				dotsPerCentimeter = Screen.dpi / centimetersPerInch;
			}
		}
		else
		{
			dotsPerCentimeter = Screen.width / 45f;

			if(Screen.dpi != 0)
			{
				dotsPerCentimeter = Screen.dpi / centimetersPerInch;
			}
		}

		return dotsPerCentimeter;
	}
}
