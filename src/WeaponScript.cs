using UnityEngine;

/// <summary>
/// One weapon in the player's weapon holder: its ammunition by gun type, and the messages WeaponManager
/// sends it.
/// </summary>
public class WeaponScript : MonoBehaviour {
	public enum gunType { MACHINE_GUN, SHOTGUN, GRENADE_LAUNCHER }

	[System.Serializable]
	public class Gun {
		public int bulletsLeft;
		public int clips;
		public int bulletsPerClip;
	}

	[System.Serializable]
	public class GrenadeLauncher {
		public int ammoCount;
	}

	public gunType GunType;
	public Gun machineGun;
	public Gun ShotGun;
	public GrenadeLauncher grenadeLauncher;

	void selectWeapon () {
		print(name + " taken");
	}

	void deselectWeapon () {
		print(name + " put away");
	}

	// A clip refills the bullets.
	void Reload () {
		Gun gun = GunType == gunType.SHOTGUN ? ShotGun : machineGun;
		if (GunType != gunType.GRENADE_LAUNCHER && gun.clips > 0) {
			gun.clips--;
			gun.bulletsLeft = gun.bulletsPerClip;
		}
	}

	void GranadeOut () {
		if (GunType == gunType.GRENADE_LAUNCHER) {
			grenadeLauncher.ammoCount--;
			print("Grenade thrown");
		}
	}
}
