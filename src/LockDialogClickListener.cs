/*
 * Handles a horse purchase dialog. Buy checks which of three price dialogs is open and, if saved
 * cash covers its price, unlocks the selected horse, deducts the cash and closes the dialog. Not
 * Now closes all three dialogs and restores the button panel. Cash and unlock flags are stored in
 * PlayerPrefs.
 */
using UnityEngine;

public class LockDialogClickListener : MonoBehaviour
{
	
	public GameObject BuyButton;
	
	public GameObject NotNowButton;
	
	public GameObject locked_banner;
	public GameObject ButtonsObj;
	

	public GameObject BlackwindDialog;
	public GameObject SwiftDialog;
	public GameObject crispDialog;
	
	
	private SelectionClickListeners mSelectionScript;
	
	void Awake()
	{
		mSelectionScript = GameObject.Find ("Horse_Prefab1").GetComponent<SelectionClickListeners>();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Both actions run on press rather than on release.
		BuyButton.GetComponent<DialogButton>().TouchDown_Click_Event += BuyButtonClickListener;
		NotNowButton.GetComponent<DialogButton>().TouchDown_Click_Event += NotNowButtonClickListener;
	}
	
	void BuyButtonClickListener(GameObject sender)
	{
		if (StaticVariables.soundsEnabled)
		{
			GameObject.Find("btnClick").audio.Play();
		}

		// Prices are 5000, 7000 and 10000 by dialog. The checks are separate ifs, but after a
		// purchase the closing call hides all three dialogs, so the later activeSelf checks fail.
		if(BlackwindDialog.activeSelf && PlayerPrefs.GetInt("UserCash",0)>=5000)
		{
			print("Entering 1");
			// The unlock key is Horse followed by the current HorseID, e.g. Horse2 set to 1.
			PlayerPrefs.SetInt("Horse"+StaticVariables.HorseID,1);
			CheckOut(5000);
			NotNowButtonClickListener(NotNowButton);
			locked_banner.SetActive(false);
			ButtonsObj.SetActive(true);
		}
		if(SwiftDialog.activeSelf && PlayerPrefs.GetInt("UserCash",0)>=10000)
		{
			PlayerPrefs.SetInt("Horse"+StaticVariables.HorseID,1);
			CheckOut(10000);
			
			NotNowButtonClickListener(NotNowButton);
			locked_banner.SetActive(false);
			ButtonsObj.SetActive(true);
		}
		if(crispDialog.activeSelf && PlayerPrefs.GetInt("UserCash",0)>=7000)
		{
			PlayerPrefs.SetInt("Horse"+StaticVariables.HorseID,1);
			CheckOut(7000);
			
			NotNowButtonClickListener(NotNowButton);
			locked_banner.SetActive(false);
			ButtonsObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Subtracts without a bound check, so callers confirm the cash first; e.g. 6000 minus 5000
	/// leaves 1000.
	/// </summary>
	public void CheckOut(int Price)
	{
		int userCash = PlayerPrefs.GetInt("UserCash",0);
		
		PlayerPrefs.SetInt("UserCash",userCash-Price);   
		
			// Refreshes the shown cash through the SelectionClickListeners found on Horse_Prefab1
			// in Awake.
			mSelectionScript.UpdateCash();
	}
	
	void NotNowButtonClickListener(GameObject sender)
	{
		if (StaticVariables.soundsEnabled)
		{
			GameObject.Find("btnClick").audio.Play();
		}

		print ("clicking");
		if(BlackwindDialog.activeSelf)
			BlackwindDialog.SetActive(false);
		
		if(SwiftDialog.activeSelf)
			SwiftDialog.SetActive(false);
		
		if(crispDialog.activeSelf)
			crispDialog.SetActive(false);
		
		ButtonsObj.SetActive(true);
		// Hides this dialog object after re-enabling ButtonsObj.
		gameObject.SetActive(false);
	}
	
	
}
