// Unity's part and no more: it builds the level as the scene does, runs frames, and passes keys,
// clicks and hits to the scripts, from commands one a line on standard input.
using System;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command line passes through Command, which may rebuild the scene, and then Status prints
/// one line of state. Both read the shared statics level and enemies, which each Build replaces.
/// </summary>
public static class Program 
{
	/// <summary>
	/// This is the manager from the latest Build. A rebuild replaces it, so any reference kept from
	/// an earlier build goes stale.
	/// </summary>
	public static gameManager level;
	/// <summary>
	/// There are two AI2 scripts, and the "hit" command picks one by its index here: Enemy0 starts
	/// at (0,30,60), Enemy1 at (0,20,40).
	/// </summary>
	public static AI2[] enemies;

	/// <summary>
	/// The scene index comes from the first argument and defaults to 1. The loop ends when standard
	/// input ends.
	/// </summary>
	public static void Main (string[] args) 
	{
		Build (args.Length > 0 ? int.Parse (args[0]) : 1);
		string line;
		while ((line = Console.ReadLine ()) != null) 
		{
			Command (line);
			Console.WriteLine (Status ());
		}
	}

	/// <summary>
	/// Activity is set after parenting. A child of an inactive parent reports activeInHierarchy
	/// false whatever its own flag is.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true) 
	{
		var made = new GameObject (name);
		if (parent != null)
			made.transform.parent = parent.transform;
		made.SetActive (active);
		return made;
	}

	/// <summary>
	/// LoadLevel runs first because it empties the engine's object, script and wait lists, so only
	/// what is made after it belongs to the scene. AddComponent runs a script's Awake at once, so
	/// fields assigned after it (Player, terrain, parachute and the others) are still unset in
	/// Awake and only set by the first frame's Start.
	/// </summary>
	public static gameManager Build (int scene) 
	{
		Application.LoadLevel (scene);
		var canvas = Make ("Canvas");
		var player = Make ("Player");
		var weapon = Make ("Weapon", player);
		var terrain = Make ("Terrain");
		terrain.transform.position = new Vector3 (0, 0, 60);
		enemies = new AI2[2];
		for (int i = 0; i < 2; i++) 
		{
			var enemy = Make ("Enemy" + i);
			enemy.transform.position = i == 0 ? new Vector3 (0, 30, 60) : new Vector3 (0, 20, 40);
			// The parachute is its own root object rather than a child of the enemy.
			var parachute = Make ("Parachute" + i);
			parachute.AddComponent<Rigidbody> ();
			parachute.AddComponent<Animator> ();
			enemy.AddComponent<Animation> ();
			enemy.AddComponent<AudioSource> ();
			enemy.AddComponent<Rigidbody> ();
			enemy.AddComponent<bl_MiniMapItem> ();
			var ai = enemies[i] = enemy.AddComponent<AI2> ();
			ai.Player = player;
			ai.terrain = terrain;
			ai.parachute = parachute;
			ai.muzell = Make ("Muzzle" + i, enemy);
			// The ragdoll is made inactive. Its copies are named "Ragdoll0(Clone)" and
			// "Ragdoll1(Clone)", because Instantiate appends "(Clone)".
			ai.ragdolli = Make ("Ragdoll" + i, null, false);
		}
		player.AddComponent<FPSPlayer> ();
		weapon.AddComponent<WeaponBehavior> ();
		level = Make ("GameManager").AddComponent<gameManager> ();
		// The panels, the minimap and MusicOnButton start hidden, while MusicOffButton, RunButton
		// and WalkButton start shown.
		level.loosepanel = Make ("LosePanel", canvas, false);
		level.winpanel = Make ("WinPanel", canvas, false);
		level.pausepanel = Make ("PausePanel", canvas, false);
		level.rewardedVideoPanelGM = Make ("RewardedVideoPanel", canvas, false);
		level.videonotshowtext = Make ("VideoNotShownText", canvas, false);
		level.musicOnbtn = Make ("MusicOnButton", canvas, false);
		level.MusicOffbtn = Make ("MusicOffButton", canvas);
		level.minimap = Make ("Minimap", canvas, false);
		level.runButton = Make ("RunButton", canvas);
		level.WAlkButton = Make ("WalkButton", canvas);
		level.slid = Make ("VolumeSlider", canvas).AddComponent<Slider> ();
		level.slid.value = 1;
		level.Hslid = Make ("HealthSlider", canvas).AddComponent<Slider> ();
		level.Rtxt = Make ("KillsText", canvas).AddComponent<Text> ();
		level.Rtxt.text = "0";
		level.Ttxt = Make ("TotalText", canvas).AddComponent<Text> ();
		level.mainCam = Make ("MainCamera");
		Make ("Environment");
		// This is kept as a string and matches the two enemies made above.
		level.Total_enemies = "2";
		return level;
	}

	/// <summary>
	/// Any first word other than the named ones must be an integer frame count, so an empty or
	/// unknown line throws FormatException. A count of zero or less runs no frame.
	/// </summary>
	public static void Command (string line) 
	{
		var words = line.Split (' ');
		switch (words[0]) 
		{
		case "key":
			// The key is down for exactly one 1/60 s frame and then released, so GetKeyDown is
			// true only in that frame. Enum.Parse throws for any name but Escape.
			CF2Input.pressed = Enum.Parse<KeyCode> (words[1]);
			Engine.Frame (1 / 60f);
			CF2Input.pressed = null;
			break;
		case "click":
			// This needs a public parameterless instance method with that exact name. For an
			// unknown name, GetMethod returns null and Invoke throws NullReferenceException.
			typeof(gameManager).GetMethod (words[1]).Invoke (level, null);
			break;
		case "hit":
			var enemy = enemies[int.Parse (words[1])];
			// A killed enemy is no longer active, so later hits on it are ignored.
			if (enemy.gameObject.activeInHierarchy)
				enemy.damageeee (float.Parse (words[2]));
			break;
		case "move":
			// Find matches only active objects, so naming an inactive or destroyed object throws
			// NullReferenceException here.
			GameObject.Find (words[1]).transform.position = new Vector3 (float.Parse (words[2]), float.Parse (words[3]), float.Parse (words[4]));
			break;
		case "pref":
			if (words.Length > 2)
				PlayerPrefs.SetInt (words[1], int.Parse (words[2]));
			else
				Console.WriteLine (words[1] + "=" + PlayerPrefs.GetInt (words[1]));
			break;
		default:
			for (int i = int.Parse (words[0]); i > 0; i--)
				Engine.Frame (1 / 60f);
			break;
		}
		// A button that loaded a scene left it empty: build the level again under the new index.
		if (Engine.objects.Count == 0)
			Build (Application.loadedLevel);
	}

	static string Status () 
	{
		// AdsManager.Instance is read on every call, so a replaced instance shows at once. The
		// banners count is 0, 1 or 2.
		var ads = AdsManager.Instance;
		var line = string.Format ("time={0:0.00} scale={1} health={2} kills={3}/{4} ammo={5} level={6} volume={7} banners={8} interstitials={9} |",
			Time.time, Time.timeScale, level.Hslid.value, level.Rtxt.text, level.Ttxt.text, WeaponBehavior.instace.ammo,
			Application.loadedLevel, AudioListener.volume, (ads.banner ? 1 : 0) + (ads.banner1 ? 1 : 0), ads.interstitials);
		// This lists the names of active objects in creation order.
		foreach (var o in Engine.objects)
			if (o.activeInHierarchy)
				line += " " + o.name;
		line += " |";
		foreach (var enemy in enemies) 
		{
			var p = enemy.transform.position;
			// Killed enemies are left out. Each active one shows its position to two decimals and
			// its current clip.
			if (enemy.gameObject.activeInHierarchy)
				line += string.Format (" {0} ({1:0.##},{2:0.##},{3:0.##}) {4}", enemy.gameObject.name, p.x, p.y, p.z, enemy.GetComponent<Animation> ().clip);
		}
		return line;
	}
}
