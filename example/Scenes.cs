// The scenes the start builds, as Unity's scene files would hold them: the project's classes with a
// scene's plain values. A public field that a scene leaves empty gets a new object named after the field,
// as in a scene whose every reference is wired.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Open hands Build to Engine as its loader, so each level named to Application.LoadLevel is built
/// at the end of a frame. Menu and Mission create objects through Add, which records their
/// components in built. Build then runs Wire on each of those components and clears the list for
/// the next level.
/// </summary>
public static class Scenes {
	/// <summary>
	/// A level's position in this array is the build index that Build returns, and Engine passes it
	/// as OnLevelWasLoaded's value. For example, "Mission" gives 2 and "MoneyShop" gives 5, while a
	/// name not in the array gives -1.
	/// </summary>
	static readonly string[] levels = { "Logo", "Menu", "Mission", "MainMenu", "ZombieMenu", "MoneyShop" };
	/// <summary>
	/// These are the components made by Add since the last Build. They are wired only after the
	/// level's own code has set its fields, so values set by Menu or Mission are kept and only the
	/// fields left null get new objects.
	/// </summary>
	static readonly List<Component> built = new List<Component>();

	/// <summary>Shows the logo scene once a run, then loads the level and runs its first frame.</summary>
	public static void Open (string level) {
		// The loader is set first, since Engine calls it on every level load.
		Engine.loader = Build;
		// An empty name means nothing has loaded in this run. The Logo frame only builds it, and
		// the logo's objects get Start in the next frame, before that frame's end replaces them
		// with the chosen level.
		if (Application.loadedLevelName == "") {
			Application.LoadLevel("Logo");
			Engine.Frame();
		}
		Application.LoadLevel(level);
		// The first frame builds the level at its end, and the second gives the new objects Start
		// and a first Update.
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Engine calls this while its loading flag is set, so the Awake calls that AddComponent would
	/// make wait until the whole level, Wire pass included, is in place. Levels other than Logo,
	/// Menu and Mission build nothing.
	/// </summary>
	static int Build (string level) {
		if (level == "Logo") Add<GoogleAnalyticsMine>("GoogleAnalytics");
		if (level == "Menu") Menu();
		if (level == "Mission") Mission();
		foreach (Component c in built) Wire(c);
		built.Clear();
		return Array.IndexOf(levels, level);
	}

	static void Menu () {
		MainMenuManager menu = Add<MainMenuManager>("MainMenuManager");
		Add<MyAdsManager>("Ads", "Ads");
		menu.grid = Add<UICenterOnChild>("grid").gameObject;
		// Each tuple gives the name, number in game, price, damage, rate and accuracy, so Pistol
		// is number 3, costs 300 and has bars of 30, 50 and 60. The grid's children follow this
		// order, so the command "center 2" picks Shotgun.
		var items = new[] { ("Rifle", 9, 0, 60, 70, 50), ("Pistol", 3, 300, 30, 50, 60), ("Shotgun", 4, 800, 90, 20, 30), ("Sniper", 12, 2000, 100, 10, 100) };
		foreach (var (name, nr, price, damage, rate, accuracy) in items) {
			ShopWeaponInfo item = Add<ShopWeaponInfo>(name);
			item.transform.parent = menu.grid.transform;
			item.nrInGame = nr;
			item.priceInC = price;
			item.damage = damage;
			item.rate = rate;
			item.accuracy = accuracy;
		}
		menu.menuObj = Add<TweenPosition>("menuObj").gameObject;
		menu.loadOutObj = Add<TweenPosition>("loadOutObj").gameObject;
		menu.statusObj = Add<TweenPosition>("statusObj").gameObject;
		menu.statusArray = Enumerable.Range(0, 19).Select(i => new MainMenuManager.Statuses { status = "Rank " + i, icon = new Texture2D { name = "rank" + i } }).ToList();
		menu.qualityNames = new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		// Menu is wired here rather than left to Build, because Hide below needs the objects that
		// Wire creates for menu's empty fields.
		Wire(menu);
		// These objects are hidden while loading, so nothing is printed for them.
		Hide(menu.loadingObj, menu.mainMenuObj, menu.equipedObj, menu.equipObj, menu.moneyObj, menu.slotsObject);
	}

	static void Mission () {
		MissionManager mission = Add<MissionManager>("MissionManager");
		Add<MyAdsManager>("Ads", "Ads");
		MissionManager.Location location = new MissionManager.Location { spawnpointsSurvive = new Transform[3] };
		for (int i = 0; i < 3; i++) {
			location.spawnpointsSurvive[i] = Add<IsSpawnpointEnabled>("spawnpoint" + i).transform;
			// For i = 0, 1 and 2 the spawn points stand at x = -10, 0 and 10, all at z = 20.
			location.spawnpointsSurvive[i].position = new Vector3(i * 10 - 10, 0, 20);
		}
		// The location is wired at once because it goes into an array, and Wire does not walk
		// array elements.
		Wire(location);
		mission.locations = new[] { location };
		mission.walker = new MissionManager.ZombiePattern { health = 100, speed = 1.5f, damage = 5 };
		mission.runner = new MissionManager.ZombiePattern { health = 80, speed = 4, damage = 5 };
		mission.heavy = new MissionManager.ZombiePattern { health = 300, speed = 1, damage = 20 };
		mission.zombiePrefab = new GameObject("zombie");
		mission.zombiePrefab.AddComponent<ZombieAI>();
		// Once out of Engine.objects, the prefab gets no Awake, Start or Update, Find never sees
		// it, and a level load does not destroy it.
		Engine.objects.Remove(mission.zombiePrefab);

		GameObject player = new GameObject("player") { tag = "Player" };
		mission.player = player.transform;
		WeaponManager weapons = Add<WeaponManager>("weapons");
		weapons.transform.parent = player.transform;
		// AmmoDisplay is added without going through Add, so Wire leaves its fields as they are.
		weapons.gameObject.AddComponent<AmmoDisplay>();
		weapons.allWeaponsWeCanHave = new List<WeaponScript>();
		for (int i = 0; i < 15; i++) {
			WeaponScript weapon = Add<WeaponScript>("weapon" + i);
			weapon.transform.parent = weapons.transform;
			// Index 10 is the grenade launcher, indexes 4, 9 and 14 are shotguns, and the other
			// eleven are machine guns.
			weapon.GunType = i == 10 ? WeaponScript.gunType.GRENADE_LAUNCHER : i % 5 == 4 ? WeaponScript.gunType.SHOTGUN : WeaponScript.gunType.MACHINE_GUN;
			// Every weapon gets all three ammunition sets, but WeaponScript reads only the set its
			// GunType selects.
			weapon.machineGun = new WeaponScript.Gun { bulletsLeft = 30, clips = 4, bulletsPerClip = 30 };
			weapon.ShotGun = new WeaponScript.Gun { bulletsLeft = 8, clips = 5, bulletsPerClip = 8 };
			weapon.grenadeLauncher = new WeaponScript.GrenadeLauncher { ammoCount = 3 };
			weapons.allWeaponsWeCanHave.Add(weapon);
		}

		Add<UILabel>("ammoL", "ammoL");
		Add<UILabel>("clipsL", "clipsL");
		WeaponIconContainer icons = Add<WeaponIconContainer>("WeaponIconContainer", "WeaponIconContainer");
		// Fifteen inactive icons, one for each weapon number from 0 to 14, let ActivateOnly show
		// any of them.
		for (int i = 0; i < 15; i++) {
			GameObject icon = new GameObject("icon" + i);
			icon.transform.parent = icons.transform;
			icon.SetActive(false);
		}
		Add<ReloadButton>("reloadButton", "reloadButton").manager = weapons;
		Add<GranadeButton>("granadeButton", "granadeButton").manager = weapons;
		// objective is set by hand because Wire would fill an empty array with a zero-length one.
		mission.ui = new MissionManager.UI { objective = new[] { Add<UILabel>("objective") } };
		Wire(mission);
		MissionManager.UI ui = mission.ui;
		// The Wire calls above create mainContainer and ui's objects, waveLabel included, so this
		// Hide must come after them.
		Hide(location.mainContainer, ui.loading, ui.win, ui.lose, ui.pause, ui.start, ui.timer, ui.waveLabel.gameObject);
	}

	/// <summary>
	/// The object gets the given tag, "Untagged" by default, and its component is recorded for
	/// Build's Wire pass.
	/// </summary>
	static T Add<T> (string name, string tag = "Untagged") where T : Component {
		T component = new GameObject(name) { tag = tag }.AddComponent<T>();
		built.Add(component);
		return component;
	}

	static void Hide (params GameObject[] objects) {
		foreach (GameObject go in objects) go.SetActive(false);
	}

	/// <summary>
	/// Gives each empty public field a new object named after it, an empty array or list, or a new
	/// serializable object, wired the same way; hidden fields are left alone.
	/// </summary>
	static void Wire (object target) {
		// Only public instance fields are visited, and a field marked HideInInspector is neither
		// filled nor walked.
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.IsDefined(typeof(HideInInspector))) continue;
			Type t = f.FieldType;
			object value = f.GetValue(target);
			// Only a null field is filled. A GameObject or Transform field gets a new object named
			// after the field, and another Component a new object holding that component. Any
			// other engine object gets a bare instance, an array a zero-length one, and a
			// serializable class other than string a new instance.
			if (value == null) {
				if (t == typeof(GameObject)) value = new GameObject(f.Name);
				else if (t == typeof(Transform)) value = new GameObject(f.Name).transform;
				else if (t.IsSubclassOf(typeof(Component))) value = new GameObject(f.Name).AddComponent(t);
				else if (t.IsSubclassOf(typeof(UnityEngine.Object))) value = Activator.CreateInstance(t);
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string)) value = Activator.CreateInstance(t);
				f.SetValue(target, value);
			}
			// Next, a class from PlayerInfo's assembly that is not a component is walked in turn,
			// whether it was just made or already set, so nested objects such as MissionManager.UI
			// get their own empty fields filled.
			if (t.IsClass && t.Assembly == typeof(PlayerInfo).Assembly && !t.IsSubclassOf(typeof(Component))) Wire(value);
		}
	}
}
