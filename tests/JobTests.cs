/*
 * Plays the game end to end through text commands: each test starts from the state the constructor
 * sets up, sends commands such as "click", "down", "up", "run", "tilt", "hit", "pass", "tap" and
 * "send" through Program.Command, and then checks the scene objects, StaticVariables, PlayerPrefs
 * and the captured console output. Do, Get, TextOf, Horse and Sources are shortcuts shared by
 * every test. Several tests change Application.platform, Screen or Time.timeScale partway through,
 * so any step after such a change runs under the new setting.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of shared/jobs.md, each driven through the example's levels and commands from a fresh start
/// at "Main Menu". The engine stand-in is static: the tests stay in this one class, so they run one at a time.
/// </summary>
public class JobTests {
	/// <summary>
	/// Collects everything the program writes to the console, so tests can check messages such as
	/// the AdMob, store and OpenURL lines with Contains.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public JobTests() {
		// Redirected before Program.Start, so messages written at start-up are captured as well.
		Console.SetOut(output);
		// Static and shared by all tests, so it is reset here in case an earlier test turned
		// sounds off.
		StaticVariables.soundsEnabled = true;
		Program.Start();
	}

	static void Do(params string[] commands) {
		foreach (string command in commands) Program.Command(command);
	}

	/// <summary>
	/// Returns null when no object has that name, which the Assert.Null checks depend on to show
	/// that a screen or label is gone.
	/// </summary>
	static GameObject Get(string name) {
		return GameObject.Find(name);
	}

	static string TextOf(string name) {
		return Get(name).GetComponent<TextMesh>().text;
	}

	static GameObject Horse { get { return Get("Horse_Prefab"); } }

	/// <summary>The sources that AudioScript makes: music, run, click, crash, snore.</summary>
	static AudioSource[] Sources(string camera) {
		return Get(camera).transform.GetComponents<AudioSource>();
	}

	[Fact]
	public void LeftAndRightChooseAHorseAndWrapAround() {
		PlayerPrefs.SetInt("UserCash", 1234);
		PlayerPrefs.SetInt("Horse3", 1);
		// Left from the first horse wraps to the fourth (Swift), whose health is 50; each later
		// Right adds 10 (Ajax 20, Blackwind 30, Crisp 40) and wraps 4 back to 1.
		Do("click Play", "click Left");
		Assert.Equal("1234", TextOf("Cash"));
		Assert.Equal(4, StaticVariables.HorseID);
		Assert.Equal(50f, StaticVariables.mHealth);
		Assert.NotNull(Get("Swift"));
		Assert.Null(Get("Ajax"));
		// Horse3 set to 1 above is why Crisp shows no Locked, while Swift and Blackwind, with no
		// saved key, do; Ajax is open without a key.
		Assert.NotNull(Get("Locked"));
		Do("click Right");
		Assert.Equal(1, StaticVariables.HorseID);
		Assert.Equal(20f, StaticVariables.mHealth);
		Assert.NotNull(Get("Ajax"));
		Assert.Null(Get("Locked"));
		Do("click Right");
		Assert.Equal(30f, StaticVariables.mHealth);
		Assert.NotNull(Get("Blackwind"));
		Assert.NotNull(Get("Locked"));
		Do("click Right");
		Assert.Equal(40f, StaticVariables.mHealth);
		Assert.NotNull(Get("Crisp"));
		Assert.Null(Get("Locked"));
		Do("run 10");
		// Compared to one decimal place, so any z from about -30.10 to -30.00 passes.
		Assert.Equal(-30.05f, Get("Main Camera").transform.localPosition.z, 1);
	}

	[Fact]
	public void NextStartsTheRunOnAnUnlockedHorseAndBackLeaves() {
		Do("click Play", "click Back");
		Assert.Equal("Main Menu", Application.loadedLevelName);
		// Blackwind is locked, so Next keeps the selection level and the loading sprite stays
		// hidden; after Left returns to Ajax, Next opens Gameplay.
		Do("click Play", "click Right", "click Next");
		Assert.Equal("MainMenu3D", Application.loadedLevelName);
		Assert.False(Get("loading").GetComponent<SpriteRenderer>().enabled);
		Do("click Left", "click Next");
		Assert.Equal("Gameplay", Application.loadedLevelName);
	}

	[Fact]
	public void BuyingALockedHorseTakesItsPriceFromTheSavedCash() {
		PlayerPrefs.SetInt("UserCash", 6000);
		Do("click Play", "click Left", "click TouchArea");
		Assert.NotNull(Get("Swift box"));
		Assert.Null(Get("Buttons"));
		// Swift costs more than 6000: cash and Horse4 stay unchanged and BuyScreen stays open.
		Do("click Buy");
		Assert.Equal(6000, PlayerPrefs.GetInt("UserCash"));
		Assert.Equal(0, PlayerPrefs.GetInt("Horse4"));
		Assert.NotNull(Get("BuyScreen"));
		Do("click Not Now");
		Assert.Null(Get("BuyScreen"));
		Assert.NotNull(Get("Buttons"));
		// Two Lefts go from Swift to Blackwind, and the purchase takes 5000 of the 6000, leaving
		// 1000 saved and shown.
		Do("click Left", "click Left", "click TouchArea", "click Buy");
		Assert.Equal(1, PlayerPrefs.GetInt("Horse2"));
		Assert.Equal(1000, PlayerPrefs.GetInt("UserCash"));
		Assert.Equal("1000", TextOf("Cash"));
		Assert.Null(Get("Locked"));
		Assert.Null(Get("BuyScreen"));
		Assert.NotNull(Get("Buttons"));
	}

	[Fact]
	public void TheRunScoresFivePointsEveryThreeTenthsOfASecondAndLevelsUp() {
		Do("click Play", "click Next", "run 3");
		Assert.Contains("AdMob: banner stopped", output.ToString());
		Assert.True(Get("GPSound").audio.isPlaying);
		Assert.True(Get("trotting").audio.isPlaying);
		int score = StaticVariables.mScore;
		Do("run 3");
		// The expected 50 is 10 steps of 0.3 s in 3 seconds times 5 points each.
		Assert.Equal(score + 50, StaticVariables.mScore);
		Assert.Equal(StaticVariables.mScore.ToString(), TextOf("Score"));
		Assert.Equal("00:06", TextOf("Time"));

		Do("tilt 0.5", "run 0.02");
		// Only 0.02 s runs, so this checks the turn that a tilt of 0.5 gives almost at once, to
		// three decimals.
		Assert.Equal(11f, Horse.transform.eulerAngles.y, 3);
		Do("run 2");
		Assert.Equal(279.0398f, Horse.transform.position.x, 3);
		Do("tilt -1", "run 4");
		Assert.Equal(275.3727f, Horse.transform.position.x, 3);

		PlayerClickListener player = Horse.GetComponent<PlayerClickListener>();
		StaticVariables.mScore = 4995;
		// 4995 plus one step of 5 reaches 5000; speed is still 20 and only the next step raises it
		// to 24, that is 20 × 1.2, and shows "Speed up".
		Do("run 0.3");
		Assert.Equal(20f, player.speed, 3);
		Assert.Null(Get("Speed up"));
		Do("run 0.3");
		Assert.Equal(24f, player.speed, 3);
		Assert.NotNull(Get("Speed up"));
		StaticVariables.mScore = 9995;
		Do("run 0.6");
		// 28.8 is 24 × 1.2, the next rise after the score passes 10000.
		Assert.Equal(28.8f, player.speed, 3);
	}

	[Fact]
	public void JumpPlaysTheClipAndRefusesASecondPressUntilItsEvent() {
		Do("click Play", "click Next", "click Jump");
		Animation animation = Horse.animation;
		Assert.True(animation.IsPlaying("horse_jump"));
		Assert.True(Horse.GetComponent<CharacterMotor>().inputJump);
		Assert.False(Get("trotting").audio.isPlaying);
		Do("run 0.5", "click Jump");
		// The clip is already past 0.5 s, so the second press did not restart it.
		Assert.True(animation["horse_jump"].time > 0.5f);
		int score = StaticVariables.mScore;
		Do("pass Hurdle1");
		Assert.Equal(score + 100, StaticVariables.mScore);
		Assert.Equal("+100", TextOf("Popup"));
		Do("run 1");
		Assert.False(animation.IsPlaying("horse_jump"));
		Assert.True(animation.IsPlaying("horse_galloping"));
		Assert.True(Get("trotting").audio.isPlaying);
		Assert.False(Horse.GetComponent<CharacterMotor>().inputJump);
		Do("click Jump");
		Assert.True(animation.IsPlaying("horse_jump"));
	}

	[Fact]
	public void UnlockAllIsAskedOfTheStoreAndOnlyAPaidAnswerUnlocks() {
		Do("click Play", "click Right", "click UnlockAll");
		// The click only prints a purchase request; nothing is unlocked until the store answers.
		Assert.Contains("purchase of " + AdNetworkID_Android.PACKAGE_NAME + ".unlock_all", output.ToString());
		Assert.NotNull(Get("Buttons"));
		Assert.NotNull(Get("Locked"));
		Assert.Equal(0, PlayerPrefs.GetInt("Horse2"));
		Do("click Restore");
		Assert.Contains("restore asked for", output.ToString());
		string unlockAll = AdNetworkID_Android.PACKAGE_NAME + ".unlock_all";
		// Calls the purchase listener directly with the unlock_all product ID, which stands for a
		// paid answer from the store; afterwards all four Horse keys must read 1.
		Get("Horse_Prefab1").GetComponent<SelectionClickListeners>().StoreSuccessfullPurchaseEventListener(unlockAll);
		for (int id = 1; id <= 4; id++) Assert.Equal(1, PlayerPrefs.GetInt("Horse" + id));
		Assert.Null(Get("Locked"));
	}

	[Fact]
	public void HoldingSpeedMultipliesSpeedAndGallopRateUntilReleased() {
		Do("click Play", "click Next", "down Speed", "run 1");
		PlayerClickListener player = Horse.GetComponent<PlayerClickListener>();
		Assert.Equal(24f, player.speed, 3);
		Assert.Equal(1.2f, Horse.animation["horse_galloping"].speed, 3);
		Do("up");
		Assert.Equal(20f, player.speed, 3);
		Assert.Equal(1f, Horse.animation["horse_galloping"].speed, 3);
	}

	[Fact]
	public void PauseStopsTimeAndTheScore() {
		Do("click Play", "click Next", "click Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Get("Pause panel"));
		Assert.False(Get("trotting").audio.isPlaying);
		int score = StaticVariables.mScore;
		Do("run 2");
		Assert.Equal(score, StaticVariables.mScore);
	}

	[Fact]
	public void ACrashCostsTenHealthAndShortensTheBarInProportion() {
		Do("click Play", "click Next", "run 1");
		float z = Horse.transform.position.z;
		Do("hit Hurdle1");
		// Index 3 is the crash sound, in the order given above.
		Assert.True(Sources("HUD Camera")[3].isPlaying);
		Assert.Equal(10f, StaticVariables.mHealth);
		// Expected width = 0.005974398 + (1 - 0.005974398) × 10/20, the bar's smallest width plus
		// the rest in proportion to health: 10 left of Ajax's 20 gives about 0.503.
		Assert.Equal(0.005974398f + (1 - 0.005974398f) / 2, Get("Health green").transform.localScale.x, 4);
		Assert.Equal(z + 2.393f, Horse.transform.position.z, 3);
		Assert.False(Get("Horse_Prefab body").renderer.enabled);
		Transform hurdle = Get("Hurdle1").transform;
		Vector3 place = hurdle.localPosition;
		// The hurdle is moved to the origin, and the check after run 3 requires it to be back at
		// its old z.
		hurdle.localPosition = new Vector3(0, 0, 0);
		Do("run 3");
		Assert.True(Get("Horse_Prefab body").renderer.enabled);
		Assert.Equal(place.z, hurdle.localPosition.z);
	}

	[Fact]
	public void AtNoHealthTheRunEndsWithCashDistanceAndTime() {
		// Ajax's 20 health minus 10 for each of the two hits leaves 0, which ends the run.
		Do("click Play", "click Next", "run 3", "hit Hurdle1", "hit Opponent");
		// Integer division: a score of 125 saves 12 cash.
		int cash = StaticVariables.mScore / 10;
		Assert.Equal(cash, PlayerPrefs.GetInt("UserCash"));
		Assert.Null(Get("Buttons"));
		Assert.Null(Get("GameOver"));
		// The interstitial message checked below is expected only on Android, so the platform is
		// set before the end screen appears.
		Application.platform = RuntimePlatform.Android;
		Do("run 1");
		Assert.NotNull(Get("GameOver"));
		Assert.Equal(StaticVariables.mScore.ToString(), TextOf("Final score"));
		// The Cash label ends with a space after the number.
		Assert.Equal(cash + " ", TextOf("Cash"));
		Assert.Equal("0.1 kms", TextOf("Distance"));
		Assert.Equal("00:03", TextOf("Play time"));
		Assert.Contains("AdMob: interstitial", output.ToString());
		// A hit after the run has ended must not save cash a second time.
		Do("hit Hurdle1");
		Assert.Equal(cash, PlayerPrefs.GetInt("UserCash"));
	}

	[Fact]
	public void AfterTheRunRestartBeginsAfreshAndMainMenuLeaves() {
		// Swift's 50 health takes five hits of 10 to empty.
		PlayerPrefs.SetInt("Horse4", 1);
		Do("click Play", "click Left", "click Next", "run 1");
		for (int hit = 0; hit < 5; hit++) Do("hit Hurdle1");
		Do("run 1", "click Restart");
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Assert.Equal(0, StaticVariables.mScore);
		Assert.Equal(50f, StaticVariables.mHealth);
		Assert.False(StaticVariables.game_Pause);
		// After the restart health is back to 50, so one hit leaves the buttons up and four more
		// end the run.
		Do("hit Hurdle1");
		Assert.NotNull(Get("Buttons"));
		for (int hit = 0; hit < 4; hit++) Do("hit Hurdle1");
		Do("run 1", "click Main Menu");
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Contains("AdMob: banner started", output.ToString());
	}

	[Fact]
	public void PlayClicksAndOpensTheHorseSelection() {
		Do("down Play");
		// Index 2 is the click sound, which plays on press; the level changes only on release.
		Assert.True(Sources("Main Camera")[2].isPlaying);
		Do("up");
		Assert.Equal("MainMenu3D", Application.loadedLevelName);
	}

	[Fact]
	public void TheBackToMainMenuWindowLeavesOrClosesAndTheNextRunIsNotPaused() {
		// The window is opened by a message sent to GameMenu; the tap at y 296 closes it and stays
		// in Gameplay, and the tap at y 344 goes to MainMenu3D.
		Do("click Play", "click Next", "click Pause", "send GameMenu Open");
		Assert.True(GameMenu.show);
		Do("tap 480 296");
		Assert.False(GameMenu.show);
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Do("send GameMenu Open", "tap 480 344");
		Assert.False(GameMenu.show);
		Assert.Equal("MainMenu3D", Application.loadedLevelName);
		Do("click Next");
		Assert.False(StaticVariables.game_Pause);
	}

	[Fact]
	public void RateStoresRatedAndOpensTheStorePageAndNotNowCloses() {
		Do("click Not Now");
		Assert.Null(Get("Rate us"));
		Assert.Equal(0, PlayerPrefs.GetInt("Rated"));
		// Restarts from the Main Menu so the Rate us window is shown again for the Rate button.
		Program.Start();
		Do("click Rate");
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Assert.Null(Get("Rate us"));
		Assert.Contains("OpenURL market://details?id=" + AdNetworkID_Android.PACKAGE_NAME, output.ToString());
	}

	[Fact]
	public void AButtonShrinksAndSwapsItsSpriteWhilePressedUnlessDisabled() {
		Do("click Play", "down Left", "run 1");
		GameObject left = Get("Left");
		// Held down, Left shrinks from its resting scale of 1.5 to 1 and shows its pressed sprite.
		Assert.Equal(1f, left.transform.localScale.x, 2);
		Assert.Equal("Left pressed", left.GetComponent<SpriteRenderer>().sprite.name);
		Do("up", "run 1");
		Assert.Equal(1.5f, left.transform.localScale.x, 2);
		Assert.Equal("Left", left.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(-6f, left.transform.localPosition.x);
		Do("click Right");
		Get("TouchArea").GetComponent<DialogButton>().SetDisable(true);
		Do("click TouchArea");
		Assert.Null(Get("BuyScreen"));

		Application.platform = RuntimePlatform.Android;
		int horse = StaticVariables.HorseID;
		Do("click Right");
		// Right wraps 4 back to 1 through % 4 + 1: horse 4 gives 1, horse 2 gives 3.
		Assert.Equal(horse % 4 + 1, StaticVariables.HorseID);
		left.GetComponent<DialogButton>().SetDisable(true);
		// A disabled Left changes neither the horse nor its scale.
		Do("click Left", "run 1");
		Assert.Equal(horse % 4 + 1, StaticVariables.HorseID);
		Assert.Equal(1.5f, left.transform.localScale.x, 2);

		Program.Start();
		Screen.width = 1920;
		Screen.height = 1080;
		Do("click Play", "run 0.02");
		// Both figures are multiplied by 640/960 × 1920/1080 = 32/27: the scale 1.5 becomes about
		// 1.778 and the x position -6 about -7.111.
		Assert.Equal(1.5f * 640 / 960 * 1920 / 1080, Get("Left").transform.localScale.x, 3);
		Assert.Equal(-6f * 640 / 960 * 1920 / 1080, Get("Left").transform.localPosition.x, 3);
	}

	[Fact]
	public void AudioScriptLoopsTheMusicAndPlaysTheSoundOfEachCode() {
		Do("run 0.02");
		AudioScript audio = Get("Main Camera").GetComponent<AudioScript>();
		AudioSource[] sources = Sources("Main Camera");
		Assert.True(sources[0].isPlaying && sources[0].loop);
		StaticVariables.soundsEnabled = false;
		audio.playButtonClickSound();
		audio.playMusic(3);
		// With sounds off, neither the click nor code 3 starts a source.
		Assert.False(sources[2].isPlaying || sources[3].isPlaying);
		StaticVariables.soundsEnabled = true;
		audio.playButtonClickSound();
		Assert.True(sources[2].isPlaying);
		audio.playMusic(2);
		Assert.False(sources[3].isPlaying || sources[4].isPlaying);
		Time.timeScale = 0.5f;
		audio.playMusic(3);
		Assert.True(sources[3].isPlaying);
		// At a time scale of 0.5 the sound for code 3 is expected at a pitch of 0.65.
		Assert.Equal(0.65f, sources[3].pitch, 3);
		audio.playMusic(4);
		Assert.True(sources[4].isPlaying);
		audio.playMusic(-2);
		// Code -2 stops the looping music on source 0.
		Assert.False(sources[0].isPlaying);
	}

	[Fact]
	public void OpponentsMoveForwardFallAndStandOnTheTerrain() {
		Do("click Play", "click Next");
		Transform opponent = Get("Opponent").transform;
		Vector3 start = opponent.position;
		Do("run 0.1");
		// In 0.1 s the opponent drops 1.5 and moves 0.5 forward; after a further second it rests
		// between 0 and 0.5 and then stays at that height.
		Assert.Equal(start.y - 1.5f, opponent.position.y, 3);
		Assert.Equal(start.z + 0.5f, opponent.position.z, 3);
		Do("run 1");
		float y = opponent.position.y;
		Assert.InRange(y, 0f, 0.5f);
		Do("run 1");
		Assert.Equal(y, opponent.position.y);
	}
}
