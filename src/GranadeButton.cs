using UnityEngine;

/// <summary>
/// The HUD's grenade button: WeaponManager hands it the grenade weapon, and a press throws a grenade
/// while any are left.
/// </summary>
public class GranadeButton : MonoBehaviour {
	public WeaponManager manager;
	private WeaponScript grenade;

	public void Refill (WeaponScript weapon) {
		grenade = weapon;
	}

	void OnClick () {
		if (grenade.grenadeLauncher.ammoCount > 0) {
			manager.DropGranade();
		}
	}
}
