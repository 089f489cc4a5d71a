/*
 * Keeps two on-screen labels in step with the ammo of the weapon the WeaponManager on this object
 * has selected. Awake gathers the manager, labels and icon container, then starts a coroutine that
 * polls ten times a second, reads the selected weapon's counts by gun type and writes them as
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoDisplay : MonoBehaviour {
    public bool display = true;
    public GUISkin guiStyle;

    public UILabel ammoLabel;
    public UILabel clipsLabel;
    public PlayerInfo playerInfo;

    public List<GameObject> weaponIcons;
    public GameObject [] weaponIconsAll;

    private int bulletsLeft;
    private float clips;

    private WeaponScript weaponscript;

    private WeaponManager weaponManager;

    private WeaponScript currentWeapon;

    WeaponIconContainer container;
	// Use this for initialization
	void Awake () {
        weaponIcons = new List<GameObject>();
        playerInfo=gameObject.GetComponent<WeaponManager>().playerInfo;
        weaponManager = gameObject.GetComponent<WeaponManager>();
        // Objects tagged ammoL, clipsL and WeaponIconContainer must already exist when Awake runs.
        ammoLabel =GameObject.FindGameObjectWithTag("ammoL").GetComponent<UILabel>();
        clipsLabel = GameObject.FindGameObjectWithTag("clipsL").GetComponent<UILabel>();
        container = GameObject.FindGameObjectWithTag("WeaponIconContainer").GetComponent<WeaponIconContainer>();
        StartCoroutine(UpdateFcn());

	}

    void ChangeIcon(int icon) {
        container.ActivateOnly(icon);
    }

    private float color;
    IEnumerator UpdateFcn() {
        while (true) {
            yield return new WaitForSeconds(0.1f);

            // When nothing is selected, weaponscript keeps the last weapon read, so the labels
            // keep showing it.
            if (weaponManager.SelectedWeapon)
                weaponscript =
                    weaponManager.SelectedWeapon.GetComponent<WeaponScript>();

            if (!weaponscript) {
                print("Nope!");
                continue;
            }

            if (weaponscript.GunType == WeaponScript.gunType.MACHINE_GUN) {

                bulletsLeft = weaponscript.machineGun.bulletsLeft;
                clips =
                    (weaponscript.machineGun.clips);
            }

            if (weaponscript.GunType == WeaponScript.gunType.SHOTGUN) {
                bulletsLeft = weaponscript.ShotGun.bulletsLeft;
                clips =
                    (weaponscript.ShotGun.clips);
            }

            // A grenade launcher has one count, so both labels show ammoCount.
            if (weaponscript.GunType == WeaponScript.gunType.GRENADE_LAUNCHER) {
                bulletsLeft = weaponscript.grenadeLauncher.ammoCount;
                clips = weaponscript.grenadeLauncher.ammoCount;
            }

            if (currentWeapon != weaponManager.SelectedWeapon) {
                // color starts at 0 and only eases toward 0.3 (Lerp clamps its factor), so it
                // stays below 0.32 and currentWeapon catches up on the first tick after a change.
                color = Mathf.Lerp(color, 0.3f, Time.deltaTime*20.0f);
                if (color < 0.32f) {
                    currentWeapon = weaponManager.SelectedWeapon;
                }
            }

            ammoLabel.text = bulletsLeft.ToString();
            clipsLabel.text = clips.ToString();

        }
    }
}
