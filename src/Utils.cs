using UnityEngine;

public class Utils
{
	/// <summary>
	/// Maps a value from the 960-wide reference that DialogButton uses to screen pixels.
	/// </summary>
	public static float getX(float value)
	{
		return value/960.0f*Screen.width;
	}

	/// <summary>
	/// Maps a value from the 640-high reference that DialogButton uses to screen pixels.
	/// </summary>
	public static float getY(float value)
	{
		return value/640.0f*Screen.height;
	}
}
