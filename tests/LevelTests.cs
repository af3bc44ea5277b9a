using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The scripts share statics, so the tests stay in one class, which xunit runs one at a time.
// Each starts a new run of the game: the example builds the level; frames run at 60 a second.
public class LevelTests 
{
	gameManager level;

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
		Program.Command (count.ToString ());
	}

	static bool Shows (GameObject target) 
	{
		return target.activeInHierarchy;
	}

	[Fact]
	public void LevelStarts () 
	{
		PlayerPrefs.SetInt ("lev", 4);
		Frames (1);
		Assert.Equal ("2", level.Ttxt.text);
		Assert.Equal (200, level.Hslid.value);
		Assert.True (Shows (level.minimap));
		Assert.Equal (new[] { "jungle_lvl_4_selected" }, FirebaseAnalytics.events);
	}
}
