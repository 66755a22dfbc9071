/*
 * Hooks the rate-us dialog's buttons. On release, the rate button stores Rated as 1, hides the
 * dialog and opens the Android market page for the app's package. The not-now button only hides
 * the dialog.
 */
using UnityEngine;

public class RateUsButtons : MonoBehaviour {
	public GameObject RateUsButton;
	public GameObject NotNowButton;
	public GameObject RateUsObj;
	// Use this for initialization
	void Start () {
		// Either button may be unassigned, and only assigned ones get handlers; the press handlers
		// do nothing, so all the work happens on release.
		if(RateUsButton!=null){
			RateUsButton.GetComponent<DialogButton>().TouchDown_Click_Event+=RateUsClickListener;
			RateUsButton.GetComponent<DialogButton>().TouchUp_Click_Event+=RateUsUpClickListener;
		}
		if(NotNowButton!=null){
			NotNowButton.GetComponent<DialogButton>().TouchDown_Click_Event+=NotNowClickListener;
			NotNowButton.GetComponent<DialogButton>().TouchUp_Click_Event+=NotNowUpClickListener;
		}
	}
	
	private void RateUsClickListener(GameObject sender){
	}
	private void RateUsUpClickListener(GameObject sender){
		PlayerPrefs.SetInt("Rated",1);
		CloseDialogBox();
		Application.OpenURL("market://details?id="+AdNetworkID_Android.PACKAGE_NAME);
	}
	private void NotNowClickListener(GameObject sender){
	}
	private void NotNowUpClickListener(GameObject sender){
		CloseDialogBox();
	}
	private void CloseDialogBox(){
		RateUsObj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
