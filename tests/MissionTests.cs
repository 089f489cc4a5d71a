/*
 * Tests the mission scene. Play.Mission writes the mission type, the region and that region's
 * progress for the type into fresh prefs before opening Mission. Commands then resume play,
 * advance time, damage zombies or press weapon buttons. Zombies are counted by their clone name
 * among Engine.objects and hit by sending ApplyDamage 1000 to that name. Assertions read labels,
 * MissionManager counters, the profile, progress keys, Time.timeScale and printed lines such as
 * "Completed!".
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play;

public class MissionTests {
	static int Zombies () {
		return Engine.objects.Count(g => g.name == "zombie(Clone)");
	}

	/// <summary>
	/// Repeats the damage command once per zombie to be killed. Seen zombie hp values are 128 and
	/// 147, well below 1000.
	/// </summary>
	static string[] Kill (int zombies) {
		return Enumerable.Repeat("zombie(Clone) ApplyDamage 1000", zombies).ToArray();
	}

	[Fact]
	public void WaveMissionIsWonAfterItsLastWave () {
		// Type 0 with progress 0 is a single wave with one zombie. After that zombie is killed and
		// 2.5 seconds pass, the label moves to Wave 2 and the mission completes. Progress 4 asks
		// for 2 waves.
		string output = Mission(0, 0, 0, "MissionManager Resume", "wait 2");
		Assert.Equal("Survive one wave.", Text("objective"));
		Assert.Equal("Wave 1", Text("waveLabel"));
		Assert.Equal(1, Zombies());
		output = Run(null, Kill(1).Append("wait 2.5").ToArray());
		Assert.Contains("waveLabel: Wave 2", output);
		Assert.Contains("Completed!", output);
		Mission(0, 0, 4);
		Assert.Equal("Survive 2 waves.", Text("objective"));
	}

	[Fact]
	public void WavesGrowWithProgressAndSpawnsAreCapped () {
		Mission(0, 0, 2);
		MissionManager mission = Get<MissionManager>("MissionManager");
		// The walker, runner and heavy counts depend on region and progress: region 0 with
		// progress 2 gives (3, 0, 0), region 3 with progress 1 gives (5, 3, 0), and region 5 with
		// progress 1 gives (0, 10, 7).
		Assert.Equal((3, 0, 0), (mission.walkerCount, mission.runnerCount, mission.heavyCount));
		Mission(0, 3, 1, "MissionManager Resume", "wait 1.6");
		mission = Get<MissionManager>("MissionManager");
		Assert.Equal((5, 3, 0), (mission.walkerCount, mission.runnerCount, mission.heavyCount));
		// The hp values are sorted so that the check does not depend on the order in which the
		// zombies spawned.
		float[] hp = Engine.objects.Select(g => g.GetComponent<ZombieAI>()).Where(z => z).Select(z => z.health.hp).OrderBy(h => h).ToArray();
		Assert.Equal(new[] { 128f, 147f }, hp);
		Mission(0, 5, 1);
		mission = Get<MissionManager>("MissionManager");
		Assert.Equal((0, 10, 7), (mission.walkerCount, mission.runnerCount, mission.heavyCount));
		Run(null, "MissionManager Resume", "wait 12");
		// 17 zombies are planned, but only 10 exist after 12 seconds, so the live count is capped
		// at 10.
		Assert.Equal(10, Zombies());
		Mission(0, 0, 0);
		mission = Get<MissionManager>("MissionManager");
		mission.spawnpoints = mission.spawnpoints.Take(1).ToArray();
		// The run goes through a task with a 10000 ms limit, so the test fails instead of blocking
		// if spawning with a single spawnpoint never returns.
		Assert.True(Task.Run(() => Run(null, "MissionManager Resume", "wait 2")).Wait(10000));
		Assert.Equal(1, Zombies());
	}

	[Fact]
	public void SurvivalMissionIsWonWhenTheCountdownEnds () {
		// Type 1 with progress 1 counts down 35 seconds. The mission is not complete at 34 seconds
		// and completes within the next 2.
		string output = Mission(1, 0, 1, "MissionManager Resume", "wait 34");
		Assert.Equal("Survive 35 seconds.", Text("objective"));
		Assert.Contains("time: 0:35", output);
		Assert.DoesNotContain("Completed!", output);
		Assert.Contains("Completed!", Run(null, "wait 2"));
	}

	[Fact]
	public void KillMissionIsWonOnceAllAreKilled () {
		// Type 2 with progress 1 asks for 4 kills. All 4 have spawned by 6.5 seconds, and 3 kills
		// are not enough to complete.
		Mission(2, 0, 1, "MissionManager Resume", "wait 6.5");
		Assert.Equal("Kill 4 zombies.", Text("objective"));
		Assert.Equal(4, Zombies());
		Assert.DoesNotContain("Completed!", Run(null, Kill(3).Append("wait 3").ToArray()));
		Assert.Contains("Completed!", Run(null, Kill(1).Append("wait 3").ToArray()));
	}

	[Fact]
	public void WinningPaysAndRetryStepsProgressBack () {
		Mission(2, 0, 0, "MissionManager Resume", "wait 3.5");
		// Two headshots are set before the two kills. The cash label shows 150, yet the profile
		// gains 250 over the starting 450.
		Get<MissionManager>("MissionManager").headshots = 2;
		Run(null, Kill(2).Append("wait 3").ToArray());
		Assert.Equal("150 $", Text("cash"));
		Assert.Equal(450 + 150 + 100, Profile().money);
		// Winning raises the region 0 progress for type 2 to 1 and leaves time scaled to 0.01.
		// RetryAfterWin steps progress back to 0 and reloads the mission.
		Assert.Equal(1, PlayerPrefs.GetInt("0Mission2"));
		Assert.Equal(0.01f, Time.timeScale);
		string output = Run(null, "MissionManager RetryAfterWin", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("0Mission2"));
		Assert.Contains("Loaded scene Mission", output);
	}

	[Fact]
	public void PauseLoseRestartAndQuit () {
		Mission(0, 0, 0);
		// The mission opens at time scale 0.01 until Resume sets it to 1. Pause toggles between
		// the two, showing an ad only when pausing, and a failed mission scales time down again.
		Assert.Equal(0.01f, Time.timeScale);
		Run(null, "MissionManager Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Full-screen ad (pause)", Run(null, "MissionManager Pause"));
		Assert.Equal(0.01f, Time.timeScale);
		Run(null, "MissionManager Pause");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("lose shown", Run(null, "MissionManager MissionFailed"));
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Contains("Loaded scene Mission", Run(null, "MissionManager Restart", "wait 1"));
		Assert.Contains("Loaded scene Menu", Run(null, "MissionManager Quit", "wait 1"));
	}

	[Fact]
	public void ZombiesThatReachTheTargetAttackIt () {
		// 20 seconds is long enough for a spawned zombie to reach surviveTarget and print its
		// attack.
		string output = Mission(0, 0, 0, "MissionManager Resume", "wait 20");
		Assert.Contains("zombie(Clone) attacks surviveTarget", output);
	}

	[Fact]
	public void GunAndGrenadeSwitchAndTheHudFollows () {
		string output = Mission(0, 0, 0, "MissionManager Resume", "wait 0.5");
		// Weapon 9 starts in hand with 8 ammo and 5 clips. ChangeRight switches to weapon 10,
		// which shows 3 and 3, and ChangeLeft or key Alpha1 goes back. Key Alpha2 selects weapon
		// 10, and the HUD icon follows the held weapon.
		Assert.Contains("weapon9 taken", output);
		Assert.NotNull(GameObject.Find("icon9"));
		Assert.Equal(("8", "5"), (Text("ammoL"), Text("clipsL")));
		Run(null, "weapons ChangeRight", "wait 1");
		Assert.NotNull(GameObject.Find("icon10"));
		Assert.Equal(("3", "3"), (Text("ammoL"), Text("clipsL")));
		Run(null, "weapons ChangeLeft", "wait 1");
		Assert.NotNull(GameObject.Find("icon9"));
		Run(null, "key Alpha2", "wait 1");
		Assert.NotNull(GameObject.Find("weapon10"));
		Run(null, "key Alpha1", "wait 1");
		Assert.NotNull(GameObject.Find("weapon9"));
		Assert.Null(GameObject.Find("icon10"));
	}

	[Fact]
	public void GrenadeButtonThrowsAndSwitchesBackAndReloadRefills () {
		Mission(0, 0, 0, "MissionManager Resume", "wait 0.5");
		Get<WeaponManager>("weapons").allWeaponsWeCanHave[9].ShotGun.bulletsLeft = 2;
		// After the grenade button throws, the launcher holds 2 and weapon 9 is back in hand.
		// Reloading from 2 bullets shows 8 ammo and uses one clip, so clips go from 5 to 4.
		string output = Run(null, "granadeButton OnClick", "wait 1.5");
		Assert.Contains("Grenade thrown", output);
		Assert.Equal(2, Get<WeaponManager>("weapons").allWeaponsWeCanHave[10].grenadeLauncher.ammoCount);
		Assert.NotNull(GameObject.Find("weapon9"));
		Run(null, "reloadButton OnClick", "wait 0.3");
		Assert.Equal(("8", "4"), (Text("ammoL"), Text("clipsL")));
	}

	[Fact]
	public void AnalyticsTracksViewsTimeAndAds () {
		FirstStart();
		// The GoogleAnalytics object from the first start is destroyed and the level name is
		// cleared. The second start therefore prints the Logo view and the App Started timing, and
		// secondsInGame grows by exactly the 2 seconds waited.
		Object.Destroy(GameObject.Find("GoogleAnalytics"));
		Application.loadedLevelName = "";
		string output = FirstStart();
		Assert.Contains("Analytics: view Logo\nAnalytics: timing App Started ", output);
		Assert.Contains("Analytics: view Menu", output);
		Assert.Contains("Analytics: event Advertisements / menu / Menu", output);
		int seconds = GoogleAnalyticsMine.secondsInGame;
		Run(null, "wait 2");
		Assert.Equal(seconds + 2, GoogleAnalyticsMine.secondsInGame);
		Assert.Contains("Analytics: view Mission", Run("Mission"));
	}

	[Fact]
	public void SpawnpointsFindThePlayer () {
		Mission(0, 0, 0);
		// target is a private instance field, so it is read through reflection to check that the
		// spawnpoint points at the player's transform.
		FieldInfo target = typeof(IsSpawnpointEnabled).GetField("target", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Same(GameObject.Find("player").transform, target.GetValue(Get<IsSpawnpointEnabled>("spawnpoint0")));
	}
}
