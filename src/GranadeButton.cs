using UnityEngine;

/// <summary>
/// The HUD's grenade button: WeaponManager hands it the grenade weapon, and a press throws a grenade
/// while any are left.
/// </summary>
public class GranadeButton : MonoBehaviour {
	public WeaponManager manager;
	private WeaponScript granade;

	public void Refill (WeaponScript weapon) {
		granade = weapon;
	}

	void OnClick () {
		if (granade.grenadeLauncher.ammoCount > 0) {
			manager.DropGranade();
		}
	}
}
