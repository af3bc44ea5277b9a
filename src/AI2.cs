/*
 * Drives an enemy soldier that comes down on a parachute and fights the player. Each frame it
 * turns to face the player and measures how far it is from the terrain object and from the player.
 * Those distances choose between shooting and running, using the shared flags startshoot, stopRun
 * and secondround. PlayAnimation also deals the damage, at most once per second. damageeee lowers
 * the enemy's health and puts a ragdoll in its place at zero.
 */
using UnityEngine;

public class AI2 : MonoBehaviour{

	public GameObject Player, terrain, parachute;
	float Distance, pDistance;
	Animation anim;
	bool stopShoot, stopRun, stopIdle ;
	bool secondround ;
	bool startshoot;
	float enHLTH;
	float Phealth;
	float delaytime;
	public GameObject ragdolli,muzell;
	GameObject clone;
	Animator mator;
	public Rigidbody rb, rb1;
	AudioSource audio;
	public static bool destroymsgPara;
	


	void Start () { 
	destroymsgPara = true;
		delaytime = 2.0f;
		startshoot = true;
		secondround = false;
		Phealth = 200;
		audio = GetComponent<AudioSource> ();
		rb = parachute.gameObject.GetComponent<Rigidbody> ();
		rb1 = gameObject.GetComponent<Rigidbody> ();
		enHLTH = 100;
		anim = GetComponent<Animation> ();
		mator = parachute.GetComponent<Animator> ();
		PlayAnimation ("Idle");
		stopShoot = false;
		stopRun = true;
		stopIdle = false;
		// A drag of 4 on both bodies slows their movement, including the descent.
		rb.drag = 4;
		rb1.drag = 4;

	}

	void Update () {
		transform.LookAt (Player.transform.position);
		Distance = Vector3.Distance (terrain.transform.position, transform.position);
		pDistance = Vector3.Distance (Player.transform.position, transform.position);
		if (startshoot == true && pDistance < 50) {
			PlayAnimation ("Shoot");
	

		}

		if (Phealth < 0) {
			Player.gameObject.GetComponent<FPSPlayer> ().Die ();
		}

		// Within 3 units of the terrain object the parachute is removed once, and stopRun goes
		// false so the run branch below starts.
		if (Distance < 3 && stopRun == true && parachute) {
			startshoot = false;
			stopRun = false;
			Destroy (parachute.gameObject);

		}

		// Within 25 units it stands and shoots. Once it has been that close, moving beyond 25 sets
		// it running toward the player again.
		if (pDistance < 25 && stopShoot == false ) {
			startshoot = false;
			stopRun = true;
			PlayAnimation ("Shoot");
			secondround = true;

		} else if(secondround == true){
			stopRun = false;
		}
		if (stopRun == false) {
			startshoot = false;
			PlayAnimation ("Run");
			// Moves 5 units per second along the facing set by LookAt.
			transform.position += transform.forward * Time.deltaTime * 5;
		}
	}
	public void damageeee (float damage){
	
		enHLTH -= damage;
		Debug.Log(enHLTH);
		if (enHLTH <= 0) {
			clone = Instantiate (ragdolli, transform.position, transform.rotation);
			// Destroy takes effect at the end of the frame, so the calls below still reach this
			// object.
			Destroy (gameObject);
			gameManager.instance.AlhamdulillahEnemyDiedSuccessfully();
			gameObject.GetComponent<bl_MiniMapItem> ().DestroyItem (true);
		}
	}

	void PlayAnimation(string name){
		if (name == "Idle") {
			anim.CrossFade ("assault_combat_idle");
			audio.enabled = false;
			muzell.SetActive (false);
		}
		if (name == "Run") {
			anim.CrossFade ("assault_combat_run");
			audio.enabled = false;
			muzell.SetActive (false);
		}

		if (name=="Shoot") {
			// delaytime starts at 2, so the first shot waits until 2 seconds of game time. After
			// that there is at most one shot, of 2 damage, per second.
			if (Time.time > delaytime) {
				delaytime = Time.time + 1;
				Player.GetComponent<FPSPlayer> ().ApplyDamage (2, transform, true);
				anim.CrossFade ("assault_combat_shoot");
				audio.enabled = true;
				muzell.SetActive (true);
			} else {
				muzell.SetActive (false);
			}
		}
	}
}
