/*
 * These tests drive the level only through Program: Build makes the scene, and Command runs frames
 * of 1/60 s or calls buttons by name. They read the results from the manager's UI fields,
 * PlayerPrefs, Time and the stubbed ad and analytics services. Those statics outlive each test, so
 * the constructor resets them before building. Timings are checked by counting frames, for example
 * 114 frames (1.9 s) against 126 frames (2.1 s) around a 2 s delay.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The scripts share statics, so the tests stay in one class, which xunit runs one at a time.
// Each starts a new run of the game: the example builds the level; frames run at 60 a second.
public class LevelTests 
{
	/// <summary>
	/// Tests that rebuild must reassign this, since each Build makes a new manager.
	/// </summary>
	gameManager level;

	/// <summary>
	/// Every static that scripts or stubs keep across tests is reset here. Build comes last so the
	/// new scene starts from these values.
	/// </summary>
	public LevelTests () 
	{
		PlayerPrefs.DeleteAll ();
		Time.time = 0;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Advertisement.ready = false;
		AdsManager.Instance = new AdsManager ();
		FirebaseAnalytics.events.Clear ();
		level = Program.Build (1);
	}

	static void Frames (int count) 
	{
		// Going through Command means the empty-scene rebuild check also runs after these frames.
		Program.Command (count.ToString ());
	}

	static bool Shows (GameObject target) 
	{
		// This is false when the object, its Canvas parent, or the object itself has been
		// destroyed.
		return target.activeInHierarchy;
	}

	static void Banners (bool shown) 
	{
		// Both banners must agree with the expected value.
		Assert.Equal (shown, AdsManager.Instance.banner);
		Assert.Equal (shown, AdsManager.Instance.banner1);
	}

	// The player is down to 2 hit points when Enemy1's first shot lands, 2 s into the game.
	static void FirstDeath () 
	{
		Frames (6);
		// Six frames plus 120 more make 126 frames, or 2.1 s, so the 2 s shot lands inside the
		// second call.
		FPSPlayer.instance.hitPoints = 2;
		Frames (120);
	}

	[Fact]
	public void LevelStarts () 
	{
		// "lev" 4 sets the level number in the expected event name.
		PlayerPrefs.SetInt ("lev", 4);
		Frames (1);
		Assert.Equal ("2", level.Ttxt.text);
		Assert.Equal (200, level.Hslid.value);
		Assert.True (Shows (level.minimap));
		Assert.Equal (new[] { "jungle_lvl_4_selected" }, FirebaseAnalytics.events);
	}

	[Fact]
	public void MusicButtonsAreSavedAndVolumeFollowsOnlyWhileMusicPlays () 
	{
		Frames (1);
		// While music is off, the volume stays 1 and ignores the slider's 0.3. Turning music on
		// applies the 0.3.
		level.slid.value = 0.3f;
		level.musicBTNOff ();
		Frames (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("snd"));
		Assert.False (Shows (level.mainCam));
		Assert.True (Shows (level.musicOnbtn));
		Assert.False (Shows (level.MusicOffbtn));
		Assert.Equal (1, AudioListener.volume);
		level.musicBTNOn ();
		Frames (1);
		Assert.Equal (0, PlayerPrefs.GetInt ("snd"));
		Assert.False (Shows (level.musicOnbtn));
		Assert.True (Shows (level.MusicOffbtn));
		Assert.Equal (0.3f, AudioListener.volume);

		// A saved "snd" of 1 makes the rebuilt scene start with music off.
		PlayerPrefs.SetInt ("snd", 1);
		level = Program.Build (1);
		Frames (1);
		Assert.False (Shows (level.mainCam));
		Assert.True (Shows (level.musicOnbtn));
		Assert.False (Shows (level.MusicOffbtn));
	}

	[Fact]
	public void ParatrooperShootsAfterTwoSecondsLandsRunsAndStopsInRange () 
	{
		// 114 frames is 1.9 s and brings no damage. Then 186 frames, 3.1 s, have cost 4 hit
		// points.
		Frames (114);
		Assert.Equal (200, level.Hslid.value);
		Frames (72);
		Assert.Equal (196, level.Hslid.value);

		var enemy = Program.enemies[0].transform;
		var clip = enemy.GetComponent<Animation> ();
		// After one second (60 frames) from this landing spot, the enemy has moved from z 60 to z
		// 55.
		enemy.position = new Vector3 (0, 1, 60);
		Frames (60);
		Assert.Null (GameObject.Find ("Parachute0"));
		Assert.Equal ("assault_combat_run", clip.clip);
		Assert.Equal (55, enemy.position.z, 2);
		// Starting 26 units out, the enemy stops just inside 25 and shoots. At 30 it runs again.
		enemy.position = new Vector3 (0, 0, 26);
		Frames (30);
		Assert.InRange (enemy.position.z, 24.9f, 25);
		Assert.Equal ("assault_combat_shoot", clip.clip);
		enemy.position = new Vector3 (0, 0, 30);
		Frames (1);
		Assert.Equal ("assault_combat_run", clip.clip);
		// Landed, with the player in range: the parachute isn't reached again.
		enemy.position = new Vector3 (0, 0, 60);
		FPSPlayer.instance.transform.position = new Vector3 (0, 0, 50);
		// Nothing is asserted here; these two frames only must not throw.
		Frames (2);
	}

	[Fact]
	public void KillsAreCountedAndTheLastOneWinsTwoSecondsLater () 
	{
		// The expected Reward is 100 + 30 = 130. "lev" 5 names the win event, which is second
		// after the selected event.
		PlayerPrefs.SetInt ("lev", 5);
		PlayerPrefs.SetInt ("Reward", 100);
		PlayerPrefs.SetInt ("TotalReward", 30);
		Frames (1);
		var enemy = Program.enemies[1];
		// The enemy survives 60 damage, and a further 40 (100 in all) kills it.
		enemy.damageeee (60);
		Assert.NotNull (GameObject.Find ("Enemy1"));
		enemy.damageeee (40);
		Assert.Null (GameObject.Find ("Enemy1"));
		Assert.Equal (enemy.transform.position, GameObject.Find ("Ragdoll1(Clone)").transform.position);
		Assert.False (enemy.GetComponent<bl_MiniMapItem> ().shown);
		Assert.Equal ("1", level.Rtxt.text);
		Program.enemies[0].damageeee (100);
		Assert.Equal ("2", level.Rtxt.text);
		// The win waits 2 s: it is still hidden at 1.9 s (114 frames) and shown by 2.1 s (126
		// frames).
		Frames (114);
		Assert.False (Shows (level.winpanel));
		Frames (12);
		Assert.True (Shows (level.winpanel));
		Assert.False (Shows (level.minimap));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (130, PlayerPrefs.GetInt ("Reward"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Next"));
		Assert.Equal (1, AdsManager.Instance.interstitials);
		Banners (true);
		Assert.Equal ("jungle_lvl_5_win", FirebaseAnalytics.events[1]);

		// A win never lowers the highest scene won.
		PlayerPrefs.SetInt ("Next", 7);
		level = Program.Build (1);
		Frames (1);
		Program.enemies[0].damageeee (100);
		Program.enemies[1].damageeee (100);
		// 130 frames is past the 2 s delay.
		Frames (130);
		Assert.True (Shows (level.winpanel));
		Assert.Equal (7, PlayerPrefs.GetInt ("Next"));
	}

	[Fact]
	public void FirstDeathOffersTheRewardedVideoThatRevives () 
	{
		FirstDeath ();
		Assert.True (Shows (level.rewardedVideoPanelGM));
		Assert.Equal (0, Time.timeScale);
		Banners (true);

		// With no ad ready, health stays 0 and the not-shown text appears. Once an ad is ready,
		// its finished callback restores 200.
		level.resumeLevelOnRewardedVideo ();
		Frames (1);
		Assert.Equal (0, level.Hslid.value);
		Assert.True (Shows (level.rewardedVideoPanelGM));
		Assert.True (Shows (level.videonotshowtext));

		Advertisement.ready = true;
		level.resumeLevelOnRewardedVideo ();
		Frames (1);
		Assert.Equal (200, level.Hslid.value);
		Assert.False (Shows (level.rewardedVideoPanelGM));
		Assert.Equal (1, Time.timeScale);
		Banners (false);
		Frames (74);
		Assert.True (Shows (level.videonotshowtext));
		Frames (6);
		Assert.False (Shows (level.videonotshowtext));
	}

	[Fact]
	public void AfterSkippingTheOfferTheNextHitLoses () 
	{
		PlayerPrefs.SetInt ("lev", 2);
		FirstDeath ();
		// Skipping resumes time. The loss appears between 50 and 62 frames later, about 0.83 s to
		// 1.03 s. "lev" 2 names the lose event.
		level.skipleveltoshowlosepanel ();
		Assert.False (Shows (level.rewardedVideoPanelGM));
		Assert.Equal (1, Time.timeScale);
		Banners (false);
		Frames (50);
		Assert.False (Shows (level.loosepanel));
		Frames (12);
		Assert.True (Shows (level.loosepanel));
		Assert.Equal (0, Time.timeScale);
		Assert.False (Shows (level.minimap));
		Assert.Equal (1, AdsManager.Instance.interstitials);
		Banners (true);
		Assert.Equal ("jungle_lvl_2_lose", FirebaseAnalytics.events[1]);
	}

	[Fact]
	public void EscapePausesOnlyWithNoPanelOpenAndResumeCloses () 
	{
		Frames (1);
		// Escape with no panel open pauses the game. After the second press, one interstitial has
		// been shown.
		Program.Command ("key Escape");
		Assert.True (Shows (level.pausepanel));
		Assert.Equal (0, Time.timeScale);
		Program.Command ("key Escape");
		Assert.Equal (1, AdsManager.Instance.interstitials);
		level.Resume ();
		Assert.False (Shows (level.pausepanel));
		Assert.Equal (1, Time.timeScale);
		Banners (false);
	}

	[Fact]
	public void BulletResetRefillsTheWeaponOnce () 
	{
		Frames (1);
		// A "bulletRst" of 1 refills the ammo to 100 and moves "bulletRst" to 33. The 40 set
		// afterwards then survives two frames.
		WeaponBehavior.instace.ammo = 5;
		gameManager.bulletRst = 1;
		Frames (1);
		Assert.Equal (100, WeaponBehavior.instace.ammo);
		Assert.Equal (33, gameManager.bulletRst);
		WeaponBehavior.instace.ammo = 40;
		Frames (2);
		Assert.Equal (40, WeaponBehavior.instace.ammo);
	}

	[Fact]
	public void AdmobRewardTwoIsConsumedAndTimeRuns () 
	{
		Frames (1);
		Program.Command ("key Escape");
		// Set while paused, an "admobreward" of 2 is cleared to 0 within one frame and time runs
		// again.
		PlayerPrefs.SetInt ("admobreward", 2);
		Frames (1);
		Assert.Equal (0, PlayerPrefs.GetInt ("admobreward"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void SceneButtonsLoadTheirScenes () 
	{
		Frames (1);
		// The reload empties the scene, and Command rebuilds it, so Program.level becomes a new
		// manager.
		Program.Command ("click Replay");
		Assert.NotSame (level, Program.level);
		Assert.Equal (1, Application.loadedLevel);
		Frames (1);
		var environment = GameObject.Find ("Environment");
		Program.Command ("click Home");
		Assert.False (Shows (environment));
		Assert.Equal (0, Application.loadedLevel);
		// With "Mode1" at 1, NextBTN loads scene 1. With "Mode1" at 2 from scene 15, "Next1"
		// becomes 3 and scene 16 loads. A larger "Next1" such as 9 is kept, and scene 17 follows.
		PlayerPrefs.SetInt ("Mode1", 1);
		Program.Command ("click NextBTN");
		Assert.Equal (1, Application.loadedLevel);

		PlayerPrefs.SetInt ("Mode1", 2);
		Program.Build (15);
		Program.Command ("click NextBTN");
		Assert.Equal (3, PlayerPrefs.GetInt ("Next1"));
		Assert.Equal (16, Application.loadedLevel);
		PlayerPrefs.SetInt ("Next1", 9);
		Program.Command ("click NextBTN");
		Assert.Equal (9, PlayerPrefs.GetInt ("Next1"));
		Assert.Equal (17, Application.loadedLevel);
	}

	[Fact]
	public void HelpScreensStopTimeAndTheirBackButtonsRunIt () 
	{
		// Each help screen stops time, and its back button or crossinfo restores it.
		// rewardedpanelsho saves "calledfrom" as 1.
		Frames (1);
		level.HelpBtn ();
		Assert.Equal (0, Time.timeScale);
		level.BackHelpBtn ();
		Assert.Equal (1, Time.timeScale);
		level.HowPlayBtn ();
		Assert.Equal (0, Time.timeScale);
		level.BackHowPlayBtn ();
		Assert.Equal (1, Time.timeScale);
		level.HelpBtn ();
		level.crossinfo ();
		Assert.Equal (1, Time.timeScale);
		level.rewardedpanelsho ();
		Assert.Equal (1, PlayerPrefs.GetInt ("calledfrom"));
	}
}
