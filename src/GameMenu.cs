/*
 * Shows a modal IMGUI window while the static show flag is set; its buttons either load the menu
 * scene or just hide the window.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
	public static bool show = false;
	
	private Rect windowRect;
	
	private float guiRatio;
	private float sWidth;
	private Vector3 GUIsF;
	
	private float x = 0.0f;
	private float y = 0.0f;
	
	void OnGUI()
	{
		if(show)
		{
			windowRect = GUI.Window(0, windowRect, DialogWindow, "Back to Main Menu?");
		}
	}
	
	void DialogWindow(int windowID) {
		if(GUI.Button(new Rect(getX(5),getY(40),windowRect.width-getX(10),getY(30)), "Main Menu")) {
			Application.LoadLevel("MainMenu3D");
			show = false;
		}
		if(GUI.Button(new Rect(getX(5),getY(80),windowRect.width-getX(10),getY(30)),"Not Now")) {
			show = false;
		}
	}
	
	public void Open() {
		show = true;
	}
	
	// Use this for initialization
	void Awake()
	{
		windowRect = new Rect((Screen.width-getX(200))/2,(Screen.height-getY(150))/2,getX(200),getY(150));
	}
	
	/// <summary>
	/// Maps a value on a 960-wide design to the current screen, e.g. 200 on a 1920-wide screen
	/// gives 400.
	/// </summary>
	public float getX(float value)
	{
		x = value/960.0f*100.0f;
		return (x/100.0f)*Screen.width;
	}
	
	public float getY(float value)
	{
		y = value/540.0f*100.0f;
		return (y/100.0f)*Screen.height;
	}
	
	
}
