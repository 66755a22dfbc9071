/*
 * Drives the horse during a run. Each frame it steers by the device's sideways tilt, moves forward
 * at speed through the CharacterController and keeps the horse inside a fixed x band. Meanwhile
 * the UpdateScore coroutine adds score every 0.3 seconds and raises speed at score thresholds.
 * Jumps, speed changes and pause come from DialogButton events wired in Awake. Hurdle and opponent
 * collisions cost health through HealthDown; reaching zero calls player_GameOver, which banks cash
 * and sets GameOver, after which Update slows the horse to a stop and only then shows the
 * game-over screen. Score and health live in StaticVariables, which the selection screen also
 * writes.
 */
using UnityEngine;
using System.Collections;

public class PlayerClickListener : MonoBehaviour {

	public TextMesh scoreText;
	public TextMesh ScorePopup_text;
	public TextMesh distance_TextMesh;
	public TextMesh GameplayTime_text;
	public TextMesh time_gameplay;
	public TextMesh Usercash_text;
	
	
	public GameObject JumpButton;
	public GameObject speedUpButton;
	public GameObject PauseObject;
	public GameObject PauseButton;
	public GameObject CashIcon;
	public GameObject healthBarObj;
	public GameObject GameOverObj;
	public GameObject Buttons;
	public GameObject SpeedUpPopup;
	public GameObject StartingPoint;
	
	/// <summary>
	/// Forward speed in units per second; SpeedUp and SpeedDown scale it by the same factor, so it
	/// returns to its value only when ups and downs pair.
	/// </summary>
	public float speed;
	private float Level_charSpeed;
	private float DecidedSpeed;
	public float accelemeterFactor;
	private Vector3 ScorePopup_text_destination = new Vector3 (-0.9976356f, -0.5928202f, 6.12638f);
	
	private bool GameOver;
	private bool RotatedLeft;
	private bool RotatedRight;
	
	private Transform Path1_transform;
	private Transform Path2_transform;
	private bool IsPath1_transformed;
	private bool IsPath2_transformed;
	
	private bool IsThisLevel1;
	private bool IsThisLevel2;
	private bool IsThisLevel3;
	private int GameplayCash;
	private float GameplayTime;
	private float Level_AnimSpeed = 1f;
	
	private Transform HorsePrefab_transform;
	private CharacterController horsePrefab_controller;
	private BoxCollider[] Horse_colliders;
	private Material horsePrefab_material;
	
	private GameObject HorsePrefab_texture;
	
	private AnimationState horseGalloping_animation;
	private AnimationState horseJump_animation;
	private HealthBarScript HealthBar;
	private bool IsHorseJumping;
	private AudioScript Audios;
	private GameObject skidmarks;

	void Awake(){
		skidmarks=GameObject.Find("Skidmarks");
		if(StaticVariables.MusicEnabled){
			GameObject.Find("GPSound").audio.Play();
		}
		// The trotting loop starts only when sounds are on and neither the game-over nor the pause
		// screen is showing; the same check guards each later resume.
		if (StaticVariables.soundsEnabled && !GameOverObj.activeInHierarchy && !PauseObject.activeInHierarchy) {
				GameObject.Find ("trotting").audio.Play ();
		}
		HorsePrefab_transform = transform;
		horsePrefab_controller = HorsePrefab_transform.GetComponent<CharacterController> ();
		horsePrefab_material = HorsePrefab_transform.GetChild (0).renderer.material;
		HorsePrefab_texture = transform.GetChild (0).gameObject;

		JumpButton.GetComponent<DialogButton> ().TouchDown_Click_Event += JumpButtonClickListener;
		// Pressing the speed button multiplies speed by 1.2 and releasing it divides it back, so
		// holding the button gives a boost that lasts only while held.
		speedUpButton.GetComponent<DialogButton> ().TouchDown_Click_Event += SpeedButtonClickListener;
		speedUpButton.GetComponent<DialogButton> ().TouchUp_Click_Event += SpeedUpButtonClickListener;
		PauseButton.GetComponent<DialogButton> ().TouchDown_Click_Event += PauseButtonClickListener;

	
		HealthBar = healthBarObj.GetComponent<HealthBarScript>();
		horseGalloping_animation=animation ["horse_galloping"];
		horseJump_animation=animation ["horse_jump"];
		Audios = GameObject.Find ("HUD Camera").GetComponent<AudioScript> ();
		Horse_colliders = HorsePrefab_transform.GetComponents<BoxCollider> ();
		
		// HorseID values 1 to 4, set on the selection screen, choose the coat texture; any other
		// value keeps the material's own texture.
		if(StaticVariables.HorseID==1){
			HorsePrefab_texture.renderer.material.mainTexture = (Texture)Resources.Load("Horse_color_white",typeof(Texture));
		}
		else if(StaticVariables.HorseID==2){
			HorsePrefab_texture.renderer.material.mainTexture = (Texture)Resources.Load("Horse_color_Black_Tobiano_pinto",typeof(Texture));
		}
		else if(StaticVariables.HorseID==3){
			HorsePrefab_texture.renderer.material.mainTexture = (Texture)Resources.Load("Horse_color_brown",typeof(Texture));
		}
		else if(StaticVariables.HorseID==4){
			HorsePrefab_texture.renderer.material.mainTexture = (Texture)Resources.Load("Horse_color_Palomino",typeof(Texture));
		}

		StaticVariables.reset ();
		Audios.playMusic (-1);
		
	}

	IEnumerator repositionCoins(){
		yield return new WaitForSeconds(10);
		
	}
	
	// Use this for initialization
	void Start (){
		GameObject.Find("AdMob").GetComponent<AdMob>().StopAdMob();
		horseGalloping_animation.speed = 1;
		// The score loop is a coroutine on this component and runs until GameOver is set.
		StartCoroutine (UpdateScore ());
	}
	
	// Update is called once per frame
	void Update () {
		// Scaled deltaTime is zero while pause sets timeScale to 0, so paused time is not added to
		// GameplayTime.
		GameplayTime = GameplayTime + Time.deltaTime;
		
		// After game over, speed falls by 30 per second, e.g. from 15 it reaches 0 in 0.5 s. The
		// activeSelf check makes the game-over screen show only once.
		if (GameOver==true) {
			speed-=Time.deltaTime*30;
			if(speed<0){
				speed=0;
				if(!GameOverObj.activeSelf){
					ShowGameOver();
				}
			}
		}
		
		float tilt = Input.acceleration.x;
		// Yaw between 350 and 352 snaps to 352, and yaw between 8 and 10 snaps to 8; any other yaw
		// is left as it is.
		if (HorsePrefab_transform.eulerAngles.y > 350) {
			if(HorsePrefab_transform.eulerAngles.y < 352)
				HorsePrefab_transform.eulerAngles=new Vector3 (HorsePrefab_transform.eulerAngles.x, 352f, HorsePrefab_transform.eulerAngles.z);
		} else if (HorsePrefab_transform.eulerAngles.y > 8) {
			if(HorsePrefab_transform.eulerAngles.y < 10)
				HorsePrefab_transform.eulerAngles=new Vector3 (HorsePrefab_transform.eulerAngles.x, 8, HorsePrefab_transform.eulerAngles.z);
		}
		
		if (!PauseObject.activeInHierarchy) {
			
			// Yaw is the tilt times 22, so a full sideways tilt of 1 turns the horse 22 degrees; x
			// and z keep their angles.
			HorsePrefab_transform.eulerAngles=new Vector3 (HorsePrefab_transform.eulerAngles.x,tilt*22f,HorsePrefab_transform.eulerAngles.z);
			
			// Moves along the horse's facing, so speed 10 at yaw 22 gives about 9.3 units forward
			// and 3.7 sideways per second.
			horsePrefab_controller.Move (HorsePrefab_transform.TransformDirection (Vector3.forward) * speed * Time.deltaTime);
		}
		
		// Keeps x within 275.3727 to 279.0398, a band about 3.67 wide; touching either edge also
		// zeroes the rotation so the horse faces straight again.
		if(HorsePrefab_transform.position.x<275.3727f){
			
			HorsePrefab_transform.position=new Vector3(275.3727f,HorsePrefab_transform.position.y,HorsePrefab_transform.position.z);
			HorsePrefab_transform.eulerAngles=new Vector3 (0, 0f, 0);
		}else if(HorsePrefab_transform.position.x>279.0398f){
			HorsePrefab_transform.position=new Vector3(279.0398f,HorsePrefab_transform.position.y,HorsePrefab_transform.position.z);
			HorsePrefab_transform.eulerAngles=new Vector3 (0, 0f, 0);
		}
			
	}
	
	/// <summary>
	/// Adding 5 every 0.3 s is about 16.7 points per second, so passive score passes 5000 after
	/// about five minutes; hurdle points from ScoreUp shorten this. Each threshold fires once
	/// through its flag, and level 2 is reached only after level 1's flag is set, because the first
	/// branch wins while that flag is false.
	/// </summary>
	IEnumerator UpdateScore(){
		while (GameOver==false) {
			StaticVariables.mScore+=5;
			scoreText.text = StaticVariables.mScore + string.Empty;

			time_gameplay.text=ToMinutesSeconds(GameplayTime);
			
			
			if(StaticVariables.mScore>5000 && !IsThisLevel1){
				LevelUp(1);
				IsThisLevel1=true;
			}else if(StaticVariables.mScore>10000 && !IsThisLevel2){
				LevelUp(2);
				IsThisLevel2=true;
			}
			// WaitForSeconds counts scaled time, so scoring halts while the game is paused.
			yield return new WaitForSeconds(0.3f);
		}
		yield return null;
	}
	
	/// <summary>
	/// Fades the popup's alpha from 1 to 0 by each frame's time, about one second in all, while
	/// easing the popup toward ScorePopup_text_destination every frame.
	/// </summary>
	IEnumerator ScorePopup(){
		if(!ScorePopup_text.gameObject.activeSelf){
			ScorePopup_text.gameObject.SetActive(true);
		}
		ScorePopup_text.transform.position = Vector3.Lerp (ScorePopup_text.transform.position, ScorePopup_text_destination, Time.deltaTime);
		float i =1;
		while(i>=0){
			Color TextColor=ScorePopup_text.transform.GetComponent<MeshRenderer>().material.color;
			TextColor.a=i;
			ScorePopup_text.transform.GetComponent<MeshRenderer>().material.color=TextColor;

			ScorePopup_text.transform.position = Vector3.Lerp (ScorePopup_text.transform.position, ScorePopup_text_destination, Time.deltaTime);
			yield return null;
			i-=Time.deltaTime;
		}
	}
	
	
	
	
	
	//______________EVENT LISTENERS
	
	public void JumpButtonClickListener (object Sender) {
		// A new jump is refused until OnJumpApprochingEnd clears the flag; the horse_jump clip
		// calls it as an animation event near its end.
		if (IsHorseJumping == false) {
			
			IsHorseJumping = true;
			animation.Stop();
			animation.Blend ("horse_jump");
			if (StaticVariables.soundsEnabled && !GameOverObj.activeInHierarchy && !PauseObject.activeInHierarchy) {
				GameObject.Find ("trotting").audio.Pause ();
			}
			// The galloping blend and trotting sound come back after the jump clip's full length,
			// separately from the jump lock.
			StartCoroutine (OnJumpAnimEnd_coRoutine ());
			
			HorsePrefab_transform.GetComponent<CharacterMotor> ().inputJump = true;
			Audios.stopGallopingSound();
		}
	}
	
	public void PauseButtonClickListener (GameObject sender) {
		// A timeScale of 0 freezes scaled deltaTime and WaitForSeconds coroutines. Update still
		// runs, but it moves nothing while PauseObject is active.
		Time.timeScale=0;
		PauseObject.SetActive(true);
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("trotting").audio.Pause ();
		}
	}
	private void OnJumpApprochingEnd(){
		HorsePrefab_transform.GetComponent<CharacterMotor> ().inputJump = false;
		IsHorseJumping=false;
	}

	private void OnJumpAnimEnd(){
		animation.Blend ("horse_galloping");
	}
	IEnumerator OnJumpAnimEnd_coRoutine(){
		yield return new WaitForSeconds(horseJump_animation.length);
		animation.Blend ("horse_galloping");
		
		if (StaticVariables.soundsEnabled && !GameOverObj.activeInHierarchy && !PauseObject.activeInHierarchy) {
			GameObject.Find ("trotting").audio.Play ();
		}
		
		yield return null;
	}
	public void SpeedButtonClickListener (object Sender) {
		SpeedUp(1.2f);
	}
	
	public void SpeedUpButtonClickListener (object Sender) {
		SpeedDown(1.2f);
	}
	
	//___________HELPER METHODS
	
	public void SpeedUp (float multiple) {
		// Speed and the gallop animation scale together, so the leg motion matches the ground
		// speed; e.g. speed 10 at animation speed 1 becomes 12 at 1.2.
		speed *= multiple;
		horseGalloping_animation.speed *= multiple;
		print("speed :  "+speed +" anim speed : "+horseGalloping_animation.speed);
	}
	
	public void SpeedDown (float Multiple) {
		speed /= Multiple;
		horseGalloping_animation.speed /= Multiple;
	}
	
	/// <summary>
	/// Health at or below zero ends the run, once; a positive result only shortens the bar.
	/// </summary>
	public void HealthDown (float Decrement) {
		StaticVariables.mHealth -= Decrement;
		if (StaticVariables.mHealth>0) {
			HealthBar.ReduceHealth();
		} else if (!GameOver) {
			
			HealthBar.ReduceHealth(0);
			animation.Play("horse_Idle");
			player_GameOver ();
		}
	}
	
	private void player_GameOver () {
		// Setting GameOver ends UpdateScore's loop and starts the slowdown in Update.
		GameOver = true;
		
		Audios.playMusic (4);
		
		GameObject.Find("Camera").SendMessage("DisableSelf");
		// The banked total is read first and this run's cash, a tenth of the score, is added to
		// it; e.g. 300 banked plus a score of 5423 stores 842.
		int CurrentCash = PlayerPrefs.GetInt ("UserCash", 0);
		Usercash_text.text=CalculateCash()+" ";
		PlayerPrefs.SetInt ("UserCash", CurrentCash + CalculateCash ());
		
		GameplayTime_text.text=ToMinutesSeconds(GameplayTime);
		CalculateDistance ();
		animation.Play ("horse_death");
		// Hiding the buttons stops any jump, speed or pause input after death.
		Buttons.SetActive (false);
		
		
	}
	private void ShowGameOver () {
		GameOverObj.SetActive (true);
		if (StaticVariables.soundsEnabled) {
			GameObject.Find ("trotting").audio.Pause ();
		}
		if (Application.platform == RuntimePlatform.Android) {
			AdMob.showInterstitial();
		}
	}
	private void DisableColliders () {
		horsePrefab_controller.enabled = false;
		foreach (BoxCollider mBC in Horse_colliders) {
			mBC.enabled = false;
		}
		
	}
	
	/// <summary>
	/// 125.7 s gives restSeconds 5.7 and minutes 2, shown as 02:05; the casts truncate rather than
	/// round.
	/// </summary>
	private string ToMinutesSeconds (float seconds) {
		float restSeconds = seconds % 60;
		int minutes = (int)seconds / 60;
		return ToDualDigit (minutes) + ":" + ToDualDigit ((int)restSeconds);
	}
	private string ToDualDigit (int value) {
		// Pads single digits with a leading zero so both fields are always at least two
		// characters.
		if (value < 10) {
			return "0" + value;
		}
		return string.Empty + value;
	}
	
	private void CalculateDistance () {
		
		// Uses the straight-line distance from the start divided by 1000, so 2345 units shows as
		// 2.3 kms.
		float GameplayDistanceTravelled = Vector3.Distance (StartingPoint.transform.position, HorsePrefab_transform.position) / 1000;
		distance_TextMesh.text = GameplayDistanceTravelled.ToString ("F1")+" kms";
		
	}
	public int CalculateCash () {
		// Takes a tenth of the score, truncated, so 5429 gives 542.
		int UserGotCash=(int)(StaticVariables.mScore*0.1f);
		print("User got cash :     "+UserGotCash+"    mScore:   "+StaticVariables.mScore);
		return UserGotCash;
	}
	public void ScoreUp (int Points) {
		StaticVariables.mScore +=Points;
		ScorePopup_text.text = "+" + Points;
		// The points are always added, but the popup animates only if horse_jump is playing at
		// that moment.
		if (animation.IsPlaying("horse_jump")) {
			StartCoroutine (ScorePopup ());
		}
	}
	public void LevelUp (int Level) {
		SpeedUpPopup.SetActive(true);
		SpeedUpPopup.animation.Play();
		// Both levels multiply speed by 1.2, so after level 2 speed is 1.44 times its value before
		// level 1; other levels only show the popup.
		switch (Level) {
			case 1:
				SpeedUp(1.2f);
				break;
			case 2:
				SpeedUp(1.2f);
				break;
		}
	}
	
	//Game Play Listener Events
	
	public void OnCollisionEnter (Collision other) {
		// The hurdle's local pose is captured before the hit moves it, so ResetPosition can put it
		// back later.
		Vector3 position=other.transform.localPosition;
		Vector3 rotation=other.transform.localEulerAngles;
		// Hurdles and opponents each cost 10 health, shift the horse 2.393 along z and make it
		// blink.
		if(other.gameObject.tag=="Hurdle"){
			Audios.playMusic(3);
			HealthDown(10f);
			StartCoroutine(ResetPlayer());
		}
		else if(other.gameObject.tag=="Opponent"){
			Audios.playMusic(3);
			HealthDown(10f);
			StartCoroutine(ResetPlayer());
		}
		// This is checked after HealthDown, so a hurdle hit that ends the run leaves that hurdle
		// where it ended up.
		if (other.gameObject.tag == "Hurdle" && !GameOver) {
			StartCoroutine(ResetPosition(other.gameObject,position,rotation));
		}
	}
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="Hurdle"){
			// Hurdle triggers give 100 points; the popup shows only if this happens during the
			// jump animation.
			ScoreUp(100);
		}
	}
	
	IEnumerator ResetPlayer(){
		int times=0;
		HorsePrefab_transform.position=new Vector3(HorsePrefab_transform.position.x,HorsePrefab_transform.position.y,HorsePrefab_transform.position.z+2.393f);
		// Four off-on cycles of 0.1 s each make the horse blink for 0.8 s.
		while(times<4){
			setRenderer(false);
			yield return new WaitForSeconds(0.1f);
			setRenderer(true);
			yield return new WaitForSeconds(0.1f);
			times++;
		}
		yield return null;
	}
	
	IEnumerator ResetPosition(GameObject x,Vector3 position,Vector3 rotation){
		// Restores the hurdle's saved local pose after 3 s of scaled time.
		yield return new WaitForSeconds(3);
		x.transform.localPosition=position;
		x.transform.localEulerAngles=rotation;
		yield return null;
	}
	
	private void setRenderer(bool on_off){
		HorsePrefab_transform.GetChild(0).renderer.enabled=on_off;
	}
	
}
