using UnityEngine;

/// <summary>
/// Values shared by every screen: the sound switches, the chosen horse and the current run.
/// </summary>
public class StaticVariables
{
	public static bool soundsEnabled = true;
	public static bool MusicEnabled = true;
	public static int HorseID = 1;
	public static int mScore;
	public static float mHealth;

	/// <summary>
	/// The game is paused while Time.timeScale is 0; clearing the flag sets it back to 1.
	/// </summary>
	public static bool game_Pause
	{
		get { return Time.timeScale == 0; }
		set { Time.timeScale = value ? 0 : 1; }
	}

	/// <summary>
	/// Starts a run afresh: score 0, not paused, and the chosen horse's full health (20, 30, 40, 50).
	/// </summary>
	public static void reset()
	{
		mScore = 0;
		game_Pause = false;
		if(HorseID==2)
			mHealth = 30f;
		else if(HorseID==3)
			mHealth = 40f;
		else if(HorseID==4)
			mHealth = 50f;
		else
			mHealth = 20f;
	}
}
