// Stand-in for the asset-store "Melee Weapon Trail" script on the weapon prefabs: keeps whether the trail emits and is shown.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	public bool Emit;
	public bool trailActive;

	public void SetTrailActive(bool active)
	{
		trailActive = active;
	}
}
