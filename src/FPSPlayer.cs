using UnityEngine;

public class FPSPlayer : MonoBehaviour 
{
	public static FPSPlayer instance;
	public float hitPoints = 200;
	public float maximumHitPoints = 200;
	bool revivalOffered;

	void Awake () 
	{
		instance = this;
	}
	// The level's health bar follows the hit points, after damage and after the revive.
	void Update () 
	{
		gameManager.health = hitPoints;
	}
	public void ApplyDamage (float damage, Transform attacker, bool fromEnemy) 
	{
		hitPoints -= damage;
		if (hitPoints <= 0) 
		{
			Die ();
		}
	}
	// The first death offers the rewarded video; any later one loses the level.
	public void Die () 
	{
		if (revivalOffered) 
		{
			gameManager.loose = true;
		} 
		else 
		{
			revivalOffered = true;
			gameManager.rewarded_videoPanel_bool = true;
		}
	}
}
