/*
 * Keeps the weapon's ammo, exposing the latest awakened instance statically.
 */
using UnityEngine;

public class WeaponBehavior : MonoBehaviour 
{
	public static WeaponBehavior instace;
	public int ammo = 100;

	void Awake () 
	{
		instace = this;
	}
}
