/*
 * Drives the game-over screen. It shows the stored score, plays a click when either button is
 * pressed, and on release returns to the main menu or restarts the current scene.
 */
using UnityEngine;

public class GameOverButtons : MonoBehaviour
{
	public GameObject MainMenuButton;
	public GameObject ResumeButton;
	public GameObject GameoverObj;
	public GameObject Controls;
	public GameObject GameplayButtons;
	
	public TextMesh scoreText;
	
	private AudioScript mAudioScript;
	
	void Awake()
	{
		scoreText.text = StaticVariables.mScore+string.Empty;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The AudioScript is looked up on the object named HUD Camera, and both press handlers
		// depend on it.
		mAudioScript = GameObject.Find("HUD Camera").GetComponent<AudioScript>();

		if(MainMenuButton!=null)
		{
			MainMenuButton.GetComponent<DialogButton>().TouchDown_Click_Event += MainMenuClickListener;
			MainMenuButton.GetComponent<DialogButton>().TouchUp_Click_Event += MainMenuUpClickListener;
		}
		
		if(ResumeButton!=null)
		{
			ResumeButton.GetComponent<DialogButton>().TouchDown_Click_Event += RestartClickListener;
			ResumeButton.GetComponent<DialogButton>().TouchUp_Click_Event += RestartUpClickListener;
		}
	}
	
	void MainMenuClickListener(GameObject sender)
	{
		mAudioScript.playButtonClickSound();
	}
	
	void MainMenuUpClickListener(GameObject sender)
	{
		// Unpauses before leaving, then starts the AdMob component on the object named AdMob,
		// which must exist in the scene.
		StaticVariables.game_Pause = false;
		GameObject.Find("AdMob").GetComponent<AdMob>().StartAdMob();		
		Application.LoadLevel("Main Menu");
	}
	
	void RestartClickListener(GameObject sender)
	{
		mAudioScript.playButtonClickSound();
	}
	
	void RestartUpClickListener(GameObject sender)
	{
		// Static state is reset before reloading, because static fields survive a scene reload.
		StaticVariables.reset();

		Application.LoadLevel(Application.loadedLevel);
	}
}
