/*
 * Holds shared colour constants for UI styling, with most channels given as 0–255 values divided
 * by 255 to fit Unity's 0–1 Color range.
 */
using UnityEngine;

public class Colors
{
	public static Color RED = new Color (201f/255f, 0f/255f, 0f/255f, 255f);
	public static Color BLUE = new Color (0f/255f, 35f/255f, 255f/255f, 255f);
	public static Color WHITE = new Color (255f, 255f, 255f, 255f);
	public static Color BLACK = new Color (0f/255f, 0f/255f, 0f/255f, 255f);
	public static Color SHADOW = new Color (50f/255f, 50f/255f, 50f/255f, 255f);
	/// <summary>
	/// These three use the three-argument constructor, so their alpha takes Color's default of 1.
	/// </summary>
	public static Color GOAL = new Color (0f/255f, 235f/255f, 156f/255f);
	public static Color MISS = new Color (255f/255f, 90f/255f, 60f/255f);
	public static Color PERFECT = new Color (255f/255f, 251f/255f, 5f/255f);
	public static Color CRONO_RED = new Color (254/255f, 90/255f, 64/255f, 255f);
	public static Color CRONO_BLUE = new Color (0/255f, 235/255f, 156/255f, 255f);
	public static Color CRONO_YELLOW = new Color (255f, 251f/255f, 5f/255f, 255f);
}
