/*
 * Runs one level's session. Start resets the shared static flags, health and kill count, and sets
 * the music buttons from the saved "snd" value. Update then reads those flags each frame and opens
 * the lose, win or rewarded-video panels when they are set. Opening a panel freezes play with
 * Time.timeScale 0, hides the minimap and shows banners, and the resume and skip handlers undo
 * that. A win adds the level reward to the saved total and records progress under "Next", and
 * analytics events log each level's selection, loss and win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Firebase.Analytics;
using System;

public class gameManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so it is set before any Start in the scene runs.
	/// </summary>
	public static gameManager instance;
	/// <summary>
	/// loose and winn are one-shot requests: Update acts on each once and clears it, so setting it
	/// again later opens the panel again.
	/// </summary>
	public static bool loose;
	public static bool winn;
	public static bool soundactive;
	public static bool rewarded_videoPanel_bool;
	public GameObject loosepanel, winpanel, pausepanel ,mainCam, MusicOffbtn, musicOnbtn , minimap ;
	public GameObject runButton,WAlkButton , rewardedVideoPanelGM;
	public GameObject videonotshowtext;
	public Slider slid,Hslid;
	/// <summary>
	/// Shown in Ttxt and parsed with Convert.ToInt32 on every kill, so it must hold an integer; a
	/// non-numeric value throws on the first kill.
	/// </summary>
	public string Total_enemies;
	private int diecount ;
	public Text Rtxt, Ttxt;
	/// <summary>
	/// Copied into Hslid every frame.
	/// </summary>
	public static float health;
	/// <summary>
	/// When this equals 1 and cross2 is set, Update refills ammo and then sets it to 33, so the
	/// refill happens only once.
	/// </summary>
	public static float bulletRst;
	public static bool Nxt;
	public static bool ResetHLTH,cross;
	public static bool cross1;
	public static bool cross2;
	GameObject environmnt,environmnt1,parent1 , parent2;

	void Awake () 
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		print ("level number show : " +PlayerPrefs.GetInt("lev") );
		AdsManager.Instance.hideBanner();  
	    AdsManager.Instance.hideBanner1();
        FirebaseAnalytics.LogEvent("jungle_lvl_"+PlayerPrefs.GetInt("lev")+"_selected");
		runButton.SetActive(true);
		WAlkButton.SetActive(true);

		parent1 = loosepanel.gameObject.transform.parent.gameObject;
		// GetChild(1) is the second child of the lose panel's parent and throws if that parent has
		// fewer than two children.
		parent2 = parent1.gameObject.transform.GetChild(1).gameObject;
		environmnt = GameObject.Find ("Environment");
		minimap.SetActive (true);

		// Static fields keep their values across scene loads, so Start resets each of them for the
		// new level.
		cross = true;
		cross1 = true;
		cross2 = true;
		bulletRst = 0;
		ResetHLTH=false;
		Nxt = false;
		soundactive = true;
		diecount = 0;
		Time.timeScale = 1;
		loose = false;
		winn = false;
		Ttxt.text = Total_enemies;
		health = 200;
		// A "snd" of 0, which is also the default when the key is unset, enables mainCam and shows
		// the off button. A value of 1 shows the on button. Any other value only disables mainCam.
		// soundactive was just set true, so only "snd" decides here.
		if (PlayerPrefs.GetInt ("snd") == 0 && soundactive) 
		{
			mainCam.SetActive (true);
			musicOnbtn.SetActive (false);
			MusicOffbtn.SetActive (true);
		} 
		else 
		{
			mainCam.SetActive (false);
			if (PlayerPrefs.GetInt ("snd") == 1) 
			{
				musicOnbtn.SetActive (true);
				MusicOffbtn.SetActive (false);
			}
		}
	}
	public void AlhamdulillahEnemyDiedSuccessfully()
	{
		diecount++;
		// Equality check: with Total_enemies "5" the fifth kill sets winn, and a sixth kill does
		// not set it again.
		if (diecount == Convert.ToInt32(Total_enemies)) 
		{
			print ("when total enemies down....");
			Rtxt.text = diecount.ToString ();
			winn = true;
		} 
		else
		{
			 print ("when enemies remaining....");
			Rtxt.text = diecount.ToString ();
		}
	}
	// Update is called once per frame
	void Update () 
	{
		Hslid.value = health;
		if (!loosepanel.activeInHierarchy && !winpanel.activeInHierarchy && !pausepanel.activeInHierarchy)
		{

		}
		// The non-short-circuit & gives the same result as && here, because both sides are plain
		// bools.
		if (bulletRst == 1 & cross2) 
		{
			bulletRst = 33;
			WeaponBehavior.instace.ammo = 100;
		}
		// The volume follows the slider only while mainCam is active; otherwise it keeps its last
		// value.
		if (mainCam.activeInHierarchy) {
			AudioListener.volume = slid.value;
		}
		// Escape pauses only when no panel is already open.
		if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape) && !loosepanel.activeInHierarchy && !winpanel.activeInHierarchy && !pausepanel.activeInHierarchy) 
		{
			Pause ();
		}
		if (loose) 
		{
			loose = false;
			loosePanel ();
		}
		// Opens the panel once and clears the flag; the banners are shown here and again inside
		// rewardedVideo_panelshow.
		if(rewarded_videoPanel_bool)
		{
			rewardedVideo_panelshow();
			rewarded_videoPanel_bool=false;
            AdsManager.Instance.showBanner();
            AdsManager.Instance.showBanner1();
		}
		if (winn) 
		{
			winn = false;
			StartCoroutine (delaywin ());
		}
		// An "admobreward" value of 2 unfreezes time and resets the key to 0, so this runs once
		// per set.
		if(PlayerPrefs.GetInt("admobreward")==2)
		{
			PlayerPrefs.SetInt("admobreward",0);
			Time.timeScale=1f;
		}
	}
	void rewardedVideo_panelshow()
	{
		rewardedVideoPanelGM.SetActive(true);
        soundactive=false;
        minimap.SetActive(false);
        Time.timeScale=0;
        AdsManager.Instance.showBanner();
        AdsManager.Instance.showBanner1();
	}
	public void resumeLevelOnRewardedVideo()
	{
		print("rewarded video check");
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions {resultCallback=result =>
			{
				// Only a Finished result restores full hit points and unfreezes play; a skipped or
				// failed ad leaves the panel open and time frozen.
				if(result==ShowResult.Finished)
				{
					FPSPlayer.instance.hitPoints = FPSPlayer.instance.maximumHitPoints;
                    Time.timeScale = 1.0f;
                    rewardedVideoPanelGM.SetActive(false);
                    soundactive=true;
                    minimap.SetActive(true);
                    AdsManager.Instance.hideBanner();
                    AdsManager.Instance.hideBanner1();

				}
			}};
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			videonotshowtext.SetActive(true);
			// Invoke runs on scaled time, so the text hides 1.3 seconds after time runs again.
			Invoke("hideTextPanel",1.3f);
		}
		
	}
	void hideTextPanel()
	{
		videonotshowtext.SetActive(false);
	}
	/// <summary>
	/// Closes the rewarded panel and resumes play without restoring hit points.
	/// </summary>
	public void skipleveltoshowlosepanel()
	{
		rewardedVideoPanelGM.SetActive(false);
		soundactive=true;
		minimap.SetActive(true);
        Time.timeScale=1f;
        AdsManager.Instance.hideBanner();
        AdsManager.Instance.hideBanner1();
	}
	public void rewardedpanelsho()
	{
		PlayerPrefs.SetInt("calledfrom",1);
	}
	public void musicBTNOn()
	{
		musicOnbtn.SetActive (false);
		MusicOffbtn.SetActive (true);
		PlayerPrefs.SetInt ("snd", 0);
		mainCam.SetActive (true);
	}
	public void musicBTNOff()
	{
		PlayerPrefs.SetInt ("snd", 1);
		MusicOffbtn.SetActive (false);
		musicOnbtn.SetActive (true);
		mainCam.SetActive (false);
	}
	void Pause()
	{
		pausepanel.SetActive (true);
		soundactive = false;
		minimap.SetActive (false);
		Time.timeScale = 0;
        AdsManager.Instance.AdmobUnity();
        AdsManager.Instance.showBanner();
        AdsManager.Instance.showBanner1();
	}
	void loosePanel()
	{
		rewardedVideoPanelGM.SetActive(false);
		loosepanel.SetActive (true);
		soundactive = false;
		minimap.SetActive (false);
		Time.timeScale = 0;
        AdsManager.Instance.AdmobUnity();
        AdsManager.Instance.showBanner();
        AdsManager.Instance.showBanner1();
        FirebaseAnalytics.LogEvent("jungle_lvl_"+PlayerPrefs.GetInt("lev")+"_lose");
	}
	void winTime()
	{
		// At 0.1 scale, the two scaled seconds in delaywin last about 20 real seconds.
		Time.timeScale=0.1f;
		StartCoroutine (delaywin ());
	}
	IEnumerator WinPanel()
	{
		yield return new WaitForSeconds (1);
		Time.timeScale = 1;
		StartCoroutine (delaywin ());
	}
	IEnumerator delaywin()
	{
		// WaitForSeconds runs on scaled time, so if Time.timeScale is 0 the panel never appears.
		yield return new WaitForSeconds (2);
		winpanel.SetActive (true);
		minimap.SetActive (false);
		soundactive = false;
		PlayerPrefs.SetInt ("Reward", PlayerPrefs.GetInt ("Reward") + PlayerPrefs.GetInt ("TotalReward"));
		// Example: with Next at 3 and loaded level 5, Next becomes 5; with Next at 7, it stays 7.
		if (PlayerPrefs.GetInt ("Next") <= Application.loadedLevel) {
			PlayerPrefs.SetInt ("Next", Application.loadedLevel);
		}
		Time.timeScale = 0;
        AdsManager.Instance.AdmobUnity();
        AdsManager.Instance.showBanner();
        AdsManager.Instance.showBanner1();
        FirebaseAnalytics.LogEvent("jungle_lvl_"+PlayerPrefs.GetInt("lev")+"_win");
	}
	public void Resume()
	{
		pausepanel.SetActive (false);
		minimap.SetActive (true);
		soundactive = true;
		Time.timeScale = 1;
        AdsManager.Instance.hideBanner();
        AdsManager.Instance.hideBanner1();
	}
	public void Replay()
	{
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}
	public void Home()
	{
		Time.timeScale = 1;
		// Destroys the Environment object found in Start before loading scene 0.
		Destroy (environmnt);
		Application.LoadLevel (0);
	}
	public void NextBTN()
	{
		// In mode 1 the next build index loads whatever "Next" holds. In mode 2 progress is stored
		// offset by 12: at loaded level 15 with Next1 at 2, Next1 becomes 3. Any other mode loads
		// nothing.
		if (PlayerPrefs.GetInt ("Mode1") == 1)
		{

			if(PlayerPrefs.GetInt ("Next") <= Application.loadedLevel)
			{
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			else
			{
				Application.LoadLevel(Application.loadedLevel+1);
			}
		}
		if(PlayerPrefs.GetInt ("Mode1") == 2)
		{
			if(PlayerPrefs.GetInt("Next1") <= Application.loadedLevel -12 )
			{
				PlayerPrefs.SetInt ("Next1", Application.loadedLevel-12);
				Application.LoadLevel(Application.loadedLevel +1);

			}
			else
			{
				Application.LoadLevel(Application.loadedLevel+1);
			}
		}
	}
	/// <summary>
	/// HelpBtn and BackHelpBtn, like the HowPlay pair, freeze and restore time and sound as a pair.
	/// </summary>
	public void HelpBtn()
	{
		soundactive = false;
		Time.timeScale = 0;
	}
	public void BackHelpBtn()
	{
		soundactive = true;
		Time.timeScale = 1;
	}
	public void HowPlayBtn()
	{
		soundactive = false;
		Time.timeScale = 0;
	}
	public void BackHowPlayBtn()
	{
		soundactive = true;
		Time.timeScale = 1;
	}
	public void SmileBtn()
	{

	}
	/// <summary>
	/// Only restores normal time and leaves panels and sound as they are.
	/// </summary>
	public void crossinfo()
	{
		Time.timeScale = 1;
	}
	public void bulletads()
	{
		
	}
}
