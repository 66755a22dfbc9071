/*
 * Wires a DialogButton so that pressing plays the click sound from the Main Camera's AudioScript
 * and releasing loads the MainMenu3D scene.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour
{
	public GameObject HomeButtonObject;
	
	private AudioScript mAudioScript;
	
	// Use this for initialization
	void Start ()
	{
		mAudioScript = GameObject.Find("Main Camera").GetComponent<AudioScript>();

		// With no button assigned, no handlers are attached.
		if(HomeButtonObject!=null)
		{
			HomeButtonObject.GetComponent<DialogButton>().TouchDown_Click_Event += HomeClickListener;
			HomeButtonObject.GetComponent<DialogButton>().TouchUp_Click_Event += HomeUpClickListener;
		}
	}
	
	void HomeClickListener(GameObject sender)
	{
		mAudioScript.playButtonClickSound();
	}
	
	void HomeUpClickListener(GameObject sender)
	{
		Application.LoadLevel("MainMenu3D");
	}
}
