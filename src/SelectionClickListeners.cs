/*
 * Runs the horse selection screen, where StaticVariables.HorseID, cycled from 1 to 4 by the left
 * and right buttons, picks the horse that the gameplay scene later textures. Each change swaps the
 * visible name label and sets the lock banner from the PlayerPrefs flag Horse plus the id, while
 * Update eases the camera toward the chosen horse. Next loads Gameplay only while the banner is
 * hidden; touching a locked horse opens its buy box instead. Purchases go through a StoreScript
 * added in Start, whose success event saves the unlock-all product by setting the flag for horses
 * 1 to 4.
 */
using UnityEngine;

public class SelectionClickListeners : MonoBehaviour
{
	/// <summary>
	/// Set from HudCamera in Awake for the first music call, then replaced in Start by the one on
	/// Main Camera.
	/// </summary>
	private AudioScript mAudioScript;
	public GameObject NextButton;
	public GameObject BackButton;
	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject UnlockAllButton;
	public GameObject RestoreButton;
	public GameObject buttons;
	public GameObject SwiftName;
	public GameObject BlackwindName;
	public GameObject CrispName;
	public GameObject AjaxName;
	
	
	private GameObject playerComponent_textured;
	public GameObject Locked_banner;
	public GameObject BuyScreen;
	public GameObject Horse2BuyBox;
	public GameObject Horse3BuyBox;
	public GameObject Horse4BuyBox;
	
	public GameObject TouchArea;
	
	public TextMesh UserCash;
	
	private GameObject MM;

	
	
	private StoreScript storeScript;

	void Awake(){
		mAudioScript=GameObject.Find("HudCamera").GetComponent<AudioScript>();
		// Each load of this screen starts at horse 1, which CheckForUnlocked never shows as
		// locked.
		StaticVariables.HorseID=1;
		CheckForUnlocked();
		
		mAudioScript.playMusic(-1);
	}
	
	public void UpdateCash(){
		
		// A missing key reads as 0.
		UserCash.text=PlayerPrefs.GetInt("UserCash")+string.Empty;
	}
	
	
	private void DisableButtons(){
		buttons.SetActive(false);	
	}
	
	private void CheckForUnlocked(){
		print(StaticVariables.HorseID);
		// Horse 1 never shows the lock banner. Horses 2 to 4 are unlocked only when their flag
		// equals 1, defaulting to 0, and any other id leaves the banner as it was.
		if(StaticVariables.HorseID==1){
			Locked_banner.SetActive(false);
		}
		else if(StaticVariables.HorseID==2){
			if(PlayerPrefs.GetInt("Horse"+StaticVariables.HorseID,0)==1){
				print("entered 2");
				Locked_banner.SetActive(false);
			}
			else{
				print("entered 2 1");
				Locked_banner.SetActive(true);
			}
		}
		else if(StaticVariables.HorseID==3){
			if(PlayerPrefs.GetInt("Horse"+StaticVariables.HorseID,0)==1){
				print("entered 3");
				Locked_banner.SetActive(false);
			}
			else{
				Locked_banner.SetActive(true);	
			}
		}
		else if(StaticVariables.HorseID==4){
			if(PlayerPrefs.GetInt("Horse"+StaticVariables.HorseID,0)==1){
				print("entered 4");
				Locked_banner.SetActive(false);
			}
			else{
				Locked_banner.SetActive(true);	
			}
		}
	}
	void Update () {
		// Lerping by deltaTime closes that fraction of the gap each frame, so the camera glides
		// rather than jumps. The target z steps back about 7 units per horse, from about -15.5 to
		// -37.
		if(StaticVariables.HorseID==1){
			GameObject.Find("Main Camera").transform.localPosition=Vector3.Lerp(GameObject.Find("Main Camera").transform.localPosition,new Vector3(254.9469f,10.68622f,-15.54512f),Time.deltaTime);
		}else if(StaticVariables.HorseID==2){
			GameObject.Find("Main Camera").transform.localPosition=Vector3.Lerp(GameObject.Find("Main Camera").transform.localPosition,new Vector3(254.9469f,10.68622f,-23.00f),Time.deltaTime);
		}else if(StaticVariables.HorseID==3){
			GameObject.Find("Main Camera").transform.localPosition=Vector3.Lerp(GameObject.Find("Main Camera").transform.localPosition,new Vector3(254.9469f,10.68622f,-30.05f),Time.deltaTime);
		}else if(StaticVariables.HorseID==4){
			GameObject.Find("Main Camera").transform.localPosition=Vector3.Lerp(GameObject.Find("Main Camera").transform.localPosition,new Vector3(254.9469f,10.68622f,-37.00f),Time.deltaTime);
		}
		
	}
	
	// Use this for initialization
	void Start ()
	{
		// Keeps the AdMob object alive into the Gameplay scene, whose player script finds it by
		// name in Start.
		DontDestroyOnLoad(GameObject.Find("AdMob"));
		MM=GameObject.Find("MM");
		if(StaticVariables.MusicEnabled){
			MM.audio.Play();
		}
		
			ChartboostSDK.CBExternal.showInterstitial (ChartboostSDK.CBLocation.Default);
		
		
		playerComponent_textured = transform.GetChild (0).gameObject;
		// Horse 1's model here is this object's first child. Prefabs 3 and 4 get their coats by
		// name, and horse 2's model keeps its own material.
		playerComponent_textured.transform.renderer.material.mainTexture = (Texture)Resources.Load ("Horse_color_white", typeof(Texture));
		GameObject.Find("Horse_Prefab3").transform.GetChild (0).transform.renderer.material.mainTexture = (Texture)Resources.Load ("Horse_color_brown", typeof(Texture));
		GameObject.Find("Horse_Prefab4").transform.GetChild (0).transform.renderer.material.mainTexture = (Texture)Resources.Load ("Horse_color_Palomino", typeof(Texture));

		mAudioScript = GameObject.Find ("Main Camera").GetComponent<AudioScript> ();
		
		LeftButton.GetComponent<DialogButton> ().TouchDown_Click_Event += LeftDownClickListener;
		RightButton.GetComponent<DialogButton> ().TouchDown_Click_Event += RightDownClickListener;
		NextButton.GetComponent<DialogButton> ().TouchDown_Click_Event += NextDownClickListener;
		BackButton.GetComponent<DialogButton> ().TouchDown_Click_Event += BackDownClickListener;
		UnlockAllButton.GetComponent<DialogButton> ().TouchDown_Click_Event += UnlockAllButton_OnClick;
		RestoreButton.GetComponent<DialogButton> ().TouchDown_Click_Event += RestoreButton_OnClick;
		
		// The touch area acts on release, while the other buttons act on press.
		TouchArea.GetComponent<DialogButton> ().TouchUp_Click_Event += TouchArea_ClickListener;

		UpdateCash();
		
		storeScript = this.gameObject.AddComponent<StoreScript> ();
		storeScript.SuccessfullPurchase_Event += StoreSuccessfullPurchaseEventListener;
		storeScript.ProductFailure_Event += StoreFailedListener;
	}
	
	private void TouchArea_ClickListener(GameObject sender){
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("btnClick").audio.Play ();
		}
		// Locked horses open the buy screen with the buy box of ids 2 to 4.
		if(PlayerPrefs.GetInt("Horse"+StaticVariables.HorseID,0)==0){
			BuyScreen.SetActive(true);
			DisableButtons();
			if(StaticVariables.HorseID==2){
				Horse2BuyBox.SetActive(true);
			}else if(StaticVariables.HorseID==3){
				Horse3BuyBox.SetActive(true);
			}else if(StaticVariables.HorseID==4){
				Horse4BuyBox.SetActive(true);
			}
		}
	}
	
	private void LeftDownClickListener(GameObject sender){
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("btnClick").audio.Play ();
		}
		// Wraps around: Left from 1 goes to 4 and Right from 4 goes to 1; both then refresh the
		// labels and the lock banner.
		StaticVariables.HorseID--;
		if(StaticVariables.HorseID<1){
			StaticVariables.HorseID=4; 
		}
		UpdateTexture();
		CheckForUnlocked();
	}
	private void RightDownClickListener(GameObject sender){
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("btnClick").audio.Play ();
		}
		StaticVariables.HorseID++;
		if(StaticVariables.HorseID>4){
			StaticVariables.HorseID=1;
		}
		UpdateTexture();
		CheckForUnlocked();
	}
	private void NextDownClickListener(GameObject sender){
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("btnClick").audio.Play ();
		}
		// The banner's visibility serves as the unlock check, so it must match the flags that
		// CheckForUnlocked and SaveProduct set.
		if(!Locked_banner.activeSelf){
			GameObject.Find ("loading").GetComponent<SpriteRenderer> ().enabled = true;
			Application.LoadLevel("Gameplay");
		}
	}
	private void BackDownClickListener(GameObject sender){
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("btnClick").audio.Play ();
		}
		GameObject.Find ("loading").GetComponent<SpriteRenderer> ().enabled = true;
		Application.LoadLevel("Main Menu");
	}

	private void UpdateTexture(){
		// Shows the single name label for the id: 1 Ajax, 2 Blackwind, 3 Crisp, 4 Swift.
		if(StaticVariables.HorseID==1){
			print("horse 1");
			CrispName.SetActive(false);
			SwiftName.SetActive(false);
			AjaxName.SetActive(true);
			BlackwindName.SetActive(false);
		}else if(StaticVariables.HorseID==2){
			// Sets a health value per horse, then calls reset, which gives the chosen horse its
			// full health (20 for horse 1).
			StaticVariables.mHealth=30f;
			CrispName.SetActive(false);
			SwiftName.SetActive(false);
			AjaxName.SetActive(false);
			BlackwindName.SetActive(true);
			
		}else if(StaticVariables.HorseID==3){
			StaticVariables.mHealth=40f;
			CrispName.SetActive(true);
			SwiftName.SetActive(false);
			AjaxName.SetActive(false);
			BlackwindName.SetActive(false);
		}else if(StaticVariables.HorseID==4){
			StaticVariables.mHealth=50f;
			CrispName.SetActive(false);
			SwiftName.SetActive(true);
			AjaxName.SetActive(false);
			BlackwindName.SetActive(false);
		}
		StaticVariables.reset();
	}

	
	private void UnlockAllButton_OnClick (GameObject sender) {
		// Product ids are the package name, a dot, then the item. The buttons stay hidden until
		// StoreFailedListener or SaveProduct shows them again.
		storeScript.PurchaseProduct (ProductIdPrefix () + "unlock_all");
		buttons.SetActive (false);
	}
	
	private string ProductIdPrefix () {
		return AdNetworkID_Android.PACKAGE_NAME + ".";
	}
	
	public void StoreFailedListener () {
		buttons.SetActive (true);
	}
	public void StoreSuccessfullPurchaseEventListener (string productId) {
		// Only unlock_all is saved here; any other id is passed to consumeProduct instead.
		if (productId == ProductIdPrefix () + "unlock_all") {
			SaveProduct (productId);
		} else {
			storeScript.consumeProduct (productId);
			
			
		}
	}
	
	private void RestoreButton_OnClick (GameObject sender) {
		storeScript.RestoreProduct ();
		
	}
	
	public void SaveProduct (string productId) {
		Debug.Log ("Done With Product Purchase... Saving " + productId);
		// Offers 1 to 4 add 2000, 5000, 10000 or 15000 to the stored coins value.
		if (productId == ProductIdPrefix () + "offer1") {
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + 2000);
		} else if (productId == ProductIdPrefix () + "offer2") {
			
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + 5000);
		} else if (productId == ProductIdPrefix () + "offer3") {
			
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + 10000);
		} else if (productId == ProductIdPrefix () + "offer4") {
			
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + 15000);
		}else if (productId == ProductIdPrefix () + "unlock_all") {
			
			// Sets Horse1 to Horse4 to 1, the value that CheckForUnlocked and the touch area test,
			// then hides the banner for the current horse.
			for(int i=1;i<=4;i++){
				
				Debug.Log("Horse"+i);
				PlayerPrefs.SetInt ("Horse"+i, 1);
			}
			Locked_banner.SetActive(false);
			
		}
		
		buttons.SetActive (true);
		// Save writes the changed prefs to disk at once rather than waiting for the app to exit.
		PlayerPrefs.Save ();

		
		
		UserCash.text=PlayerPrefs.GetInt("UserCash")+string.Empty;
		
		// The analytics event is sent on Android and iOS under the same name for whichever product
		// reaches this point.
		if (Application.platform == RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer) {
			FlurryAgent.Instance.logEvent ("Unlock All Purchase");
		}
		Debug.Log (productId + " Successfully Purchased ");
	}
}
