/*
 * Runs one zombie mission scene. Start picks a random location, reads the mission type, region and
 * mission number from PlayerPrefs, sets the objective, and moves the player to that location's
 * sniper spot. The Spawner coroutine fills each wave from counts that SpawnWave and CountNextWave
 * set; when remainingZombies reaches zero, Next begins the following wave. A mission ends when
 * enough waves are done, when TimerMine runs out, or, in kill-number mode, when the single batch
 * is cleared. MissionComplete pays the player and saves progress; pause, win and lose all slow
 * time to 0.01, and Resume or LoadLevel set it back to 1.
 */
using System.Collections;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// Static, so its value survives scene reloads; SpawnWave and TimerMine act only while it is
	/// true.
	/// </summary>
	public static bool isAlive = true;
	public int mType;
	public Location[] locations;
	public UI ui;
	public int headshots;
	public MissionType type;
	public int missionNumber;
	public GameObject zombiePrefab;
	public Transform[] spawnpoints;
	public Transform player;
	public Transform target;
	public ZombiePattern heavy;
	public ZombiePattern runner;
	public ZombiePattern walker;
	int seconds;
	int zombieHealth;
	int numberToKill;
	public int walkerCount;
	public int runnerCount;
	public int heavyCount;
	public int needToSurviveNumber;
	private string mission;
	private int region;
	/// <summary>
	/// Difficulty base that CountNextWave reads, set as missionNumber + region * 3.
	/// </summary>
	private int count;
	private MyAdsManager ads;
	private int waveNumber;
	private bool canSpawn;
	public int remainingZombies;
	public int numberOnScene;
	/// <summary>
	/// Cap on numberOnScene, checked before each spawn tick.
	/// </summary>
	public int legalNumber = 10;
	/// <summary>
	/// Starts at 0, so with two or more spawn points the first spawn never uses index 0.
	/// </summary>
	private int lastSpawnIndex;
	/// <summary>
	/// MissionComplete clears this, which stops Spawner for good.
	/// </summary>
	private bool notEnd = true;
	//ПАУЗА
	public bool pause;
	[System.Serializable]
	public class UI
	{
		//Интерфейс
		public GameObject loading;
		public GameObject game;
		public GameObject win;
		public GameObject lose;
		public GameObject pause;
		public GameObject start;

		//Таймер
		public GameObject timer;

		//Prb
		public UILabel cash;
		public UILabel[] objective;
		public UILabel time;
		public UILabel waveLabel;
	}
	[System.Serializable]
	public class Location
	{
		public GameObject mainContainer;
		//Survive
		public Transform sniperPositionSurvive;
		public Transform[] spawnpointsSurvive;
		public Transform surviveTarget;
	}
	[System.Serializable]
	public class ZombiePattern
	{
		public int health;
		public float speed;
		public float damage;
	}
	public void DisableAds(){
		if(MyAdsManager.useAds){
			print ("Ads Disabled");
			ads.HideGoogleBanner ();
		}
	}
	public void ShowCenterAds(){
		if(MyAdsManager.useAds){
			print ("Ads Center");
			ads.ShowGoogleBanner ();
			ads.SetCenterGoogleBanner ();
		}
	}
	public void ShowLeftAds(){
		if(MyAdsManager.useAds){
			print ("Ads Left");
			ads.ShowGoogleBanner ();
			ads.SetLeftGoogleBanner ();
		}
	}
	void Start ()
	{
		if(MyAdsManager.useAds){
			ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
		}
		ShowCenterAds ();
		//Gets mission number
		int locnum = Random.RandomRange (0, locations.Length);
		locations [locnum].mainContainer.SetActive (true);
		mType = PlayerPrefs.GetInt ("type");
		region = PlayerPrefs.GetInt ("region");
		// Key per region and type, e.g. region 1, type 2 gives "1Mission2"; a missing key reads as
		// mission 0.
		mission = region + "Mission" + mType;
		missionNumber = PlayerPrefs.GetInt (mission);
		string objective = string.Empty;
		//Count random 
		count = missionNumber + (region * 3);
		//Choose next mission by the type
		if (mType == 0) {//Survive wave
			ui.waveLabel.gameObject.SetActive (true);
			type = MissionType.wave;
			target = locations [locnum].surviveTarget;
			// E.g. mission 5 gives 2.25, which truncates to 2 waves; missions 0–3 need one wave.
			float requireWaves = 1 + (missionNumber / 4f);
			if(((int)requireWaves) == 1){
				objective = "Survive one wave.";
			}else{
				objective = "Survive " + (int)requireWaves + " waves.";
			}
			needToSurviveNumber = ((int)requireWaves);
			// Raises waveNumber to 1 and sets the first wave's counts.
			SpawnWave ();
		} else if (mType == 1) {//Survive time
			type = MissionType.surviveTime;
			target = locations [locnum].surviveTarget;
			// E.g. mission 2 gives 40 seconds.
			seconds = 30 + missionNumber * 5;
			objective = "Survive " + seconds + " seconds.";
			SpawnWave ();
			StartCoroutine (TimerMine ());
		} else if (mType == 2) {//Kill number
			type = MissionType.killNumber;
			target = locations [locnum].surviveTarget;
			// Kill mode skips SpawnWave: it loads one batch of walkers directly, e.g. mission 3
			// gives 8.
			numberToKill = missionNumber * 2 + 2;
			walkerCount = numberToKill;
			remainingZombies = numberToKill;
			canSpawn = true;
			objective = "Kill " + remainingZombies + " zombies.";
		}
		//Sets objective
		for (int i = 0; i < ui.objective.Length; ++i) {
			ui.objective [i].text = objective;
		}
		//Initialize
		player.position = locations [locnum].sniperPositionSurvive.position;
		player.rotation = locations [locnum].sniperPositionSurvive.rotation;
		// Copied so SpawnEnemy draws only from this location's points.
		spawnpoints = new Transform[locations [locnum].spawnpointsSurvive.Length];
		for (int i = 0; i < locations [locnum].spawnpointsSurvive.Length; ++i) {
			spawnpoints [i] = locations [locnum].spawnpointsSurvive [i];
		}
		StartCoroutine (Spawner ());
		player.SendMessage ("SetEuler");
		//Pause at start
		StartPause();
	}
	public void SpawnWave(){
		if(isAlive){
			waveNumber++;
			//Обновить интерфейс
			if(mType != 4){
				ui.waveLabel.text = "Wave " + waveNumber;
			}
			// With needToSurviveNumber 2, completion happens on the third call, after two waves
			// are cleared.
			if(waveNumber > needToSurviveNumber){
				if(type == MissionType.protectWave || type == MissionType.wave){
					MissionComplete();
					return;
				}
			}
			// In kill mode SpawnWave runs only after Spawner has drained the batch, so reaching
			// here means success.
			if(type == MissionType.killNumber){
				MissionComplete();
				return;
			}
			CountNextWave();
			canSpawn = true;
		}
	}
	void CountNextWave(){
		// E.g. count 10, wave 1: walkers 11−5=6, runners 1+3=4, heavies 0, total 10. Count 16:
		// walkers 17−11−8 is clamped to 0, runners 10, heavies 7.
		walkerCount = count + waveNumber;
		if(count > 7){
			walkerCount -= (count - 5);
			runnerCount = waveNumber + (count - 7);
		}else{
			runnerCount = 0;
		}
		if(count > 15){
			walkerCount -= count/2;
			heavyCount = 3 + (count - 14) * 2;
		}else{
			heavyCount = 0;
		}
		if(walkerCount < 0){
			walkerCount = 0;
		}
		if(runnerCount < 0){
			runnerCount = 0;
		}
		if(heavyCount < 0){
			heavyCount = 0;
		}
		/*
		 * walker < 7
		 * runner 7-14
		 * heavy 15+
		 */
		remainingZombies = walkerCount + runnerCount + heavyCount;
		if(mType == 4){
			ui.waveLabel.text = remainingZombies + " Remaining";
		}
	}
	IEnumerator Spawner(){
		while(true){
			// Scaled time, so while paused at 0.01 each tick takes 150 real seconds.
			yield return new WaitForSeconds(1.5f);
			if(canSpawn && notEnd){
				// One tick can spawn one zombie of each kind, so numberOnScene can exceed
				// legalNumber by two.
				if(numberOnScene < legalNumber){
					if(walkerCount > 0){
						--walkerCount;
						SpawnEnemy(ZombieType.walker);
					}
					if(runnerCount > 0){
						--runnerCount;
						SpawnEnemy(ZombieType.runner);
					}
					if(heavyCount > 0){
						--heavyCount;
						SpawnEnemy(ZombieType.heavy);
					}
				}
				// Spawning does not lower remainingZombies here. canSpawn is cleared first so that
				// Next starts only once per wave.
				if(remainingZombies <= 0){
					canSpawn = false;
					StartCoroutine(Next());
				}
			}
		}
	}

	IEnumerator Next() {
		yield return new WaitForSeconds(0.5f);
		// DisableWave is invoked by name a second later, while SpawnWave runs at once.
		Invoke ("DisableWave", 1f);
		SpawnWave ();
	}
	public enum MissionType
	{
		wave,
		surviveTime,
		protectTime,
		protectWave,
		killNumber
	}
	public enum ZombieType
	{
		walker,
		runner,
		heavy
	}
	void SpawnEnemy (ZombieType type)
	{
		int i = Random.RandomRange (0, spawnpoints.Length);
		// Rerolls until the index differs from the last one; the length check prevents an endless
		// loop when there is a single point.
		while (lastSpawnIndex == i && spawnpoints.Length > 1) {//Prevent same spawnpoints twice
			i = Random.RandomRange (0, spawnpoints.Length);
		}
		GameObject zombie = Instantiate (zombiePrefab, spawnpoints [i].position, spawnpoints [i].rotation) as GameObject;
		ZombieAI z = zombie.GetComponent<ZombieAI> ();
		z.attack.room = this;
		z.target = target;
		lastSpawnIndex = i;
		float rand = 1f;
		if(type == ZombieType.heavy){
			z.bodyType = ZombieAI.BodyType.heavy;
			rand = Random.value;
			// Heavy bodies run at runner speed 40% of the time and otherwise walk at heavy speed.
			if(rand >= 0.6f){
				z.type = ZombieAI.ZombieType.runner;
				z.zombieSpeed.runningSpeed = runner.speed;
			}else{
				z.type = ZombieAI.ZombieType.walker;
				z.zombieSpeed.walkingSpeed = heavy.speed;
			}
			// E.g. heavy health 100, mission 3, region 1 gives 100+6+15=121; runners gain 3 per
			// mission instead of 2.
			z.health.hp = heavy.health + (missionNumber * 2) + (region * 15);
			z.attack.damage = heavy.damage;
		}else if(type != ZombieType.heavy){
			// The integer Range excludes 2, so the roll picks between the two body types.
			int bodyRoll = UnityEngine.Random.Range(0,2);
			switch(bodyRoll){
			case 0:z.bodyType = ZombieAI.BodyType.simple;break;
			case 1:z.bodyType = ZombieAI.BodyType.woman;break;
			}
			if(type == ZombieType.runner){
				z.type = ZombieAI.ZombieType.runner;
				z.zombieSpeed.runningSpeed = runner.speed;
				z.health.hp = runner.health + (missionNumber * 3) + (region * 15);
				z.attack.damage = runner.damage;
			}else if(type == ZombieType.walker){
				z.type = ZombieAI.ZombieType.walker;
				z.zombieSpeed.walkingSpeed = walker.speed;
				z.health.hp = walker.health + (missionNumber * 2) + (region * 15);
				z.attack.damage = walker.damage;
			}
		}
		z.SetupZombie ();
		numberOnScene++;
	}
	IEnumerator TimerMine ()
	{
		ui.timer.SetActive (true);
		string time = string.Empty;
		for (int i = 0; i < seconds; i++) {
			// E.g. 90 seconds shows "1:30"; the last value shown is "0:01".
			time = System.String.Format ("{0:#0}:{1:00}", Mathf.Floor ((seconds - i) / 60), Mathf.Floor (seconds - i) % 60);
			ui.time.text = time;
			yield return new WaitForSeconds (1f);
			print ("Survived: " + i);
		}
		if (isAlive) {
			MissionComplete ();
		}
	}
	void MissionComplete ()
	{
		ShowCenterAds ();
		if(MyAdsManager.useAds){
			ads.ShowFullScreen(MyAdsManager.SceneType.singleplayer);
		}
		// E.g. mission 2, type 1, region 1 gives 150+140+40+300=630. The headshot bonus is saved
		// but left out of the displayed cash.
		int money = 150 + missionNumber * 70 + mType * missionNumber * 20 + region * (missionNumber + 1) * 100;
		int headshotMoney = headshots * 50;
		notEnd = false;
		canSpawn = false;
		print ("Completed!");
		ui.game.SetActive (false);
		ui.win.SetActive (true);
		ui.cash.text = money + " $";

		string p = PlayerPrefs.GetString ("PlayerName");
		string key = p + "info";

		// Loads the named player's record from PlayerPrefs, adds the reward and writes the record
		// back.
		PlayerInfo info = PlayerInfo.Deserialize (PlayerPrefs.GetString (key));
		info.money += money + headshotMoney;
		string infoStr = info.Serialize ();
		PlayerPrefs.SetString (key, infoStr);
		// Advances the saved progress, so the next mission of this type and region is harder.
		missionNumber += 1;
		PlayerPrefs.SetInt (mission, missionNumber);
		pause = true;
		Time.timeScale = 0.01f;
	}
	public void RetryAfterWin ()
	{
		// Undoes MissionComplete's increment so the reload replays the same mission.
		--missionNumber;

		PlayerPrefs.SetInt (mission, missionNumber);
		StartCoroutine (LoadLevel (Application.loadedLevelName));
	}
	public void Pause ()
	{
		ShowCenterAds ();
		// Toggles the pause state; the pause panel is shown in both branches, and only Resume
		// hides it.
		pause = !pause;
		ui.pause.SetActive (true);
		ui.game.SetActive (false);
		if (pause) {
			Time.timeScale = 0.01f;
			if(MyAdsManager.useAds){
				ads.ShowFullScreen(MyAdsManager.SceneType.pause);
			}
		} else {
			Time.timeScale = 1.0f;
		}
	}
	void StartPause ()
	{
		ShowCenterAds ();
		pause = true;
		ui.start.SetActive (true);
		ui.game.SetActive (false);
		if (pause) {
			Time.timeScale = 0.01f;
		} else {
			Time.timeScale = 1.0f;
		}
	}
	public void Resume ()
	{
		DisableAds ();
		ui.start.SetActive (false);
		ui.pause.SetActive (false);
		ui.game.SetActive (true);
		pause = false;
		Time.timeScale = 1.0f;
	}
	public void MissionFailed ()
	{
		ShowCenterAds ();
		if(MyAdsManager.useAds){
			ads.ShowFullScreen(MyAdsManager.SceneType.singleplayer);
		}
		ui.game.SetActive (false);
		ui.pause.SetActive (false);
		ui.win.SetActive (false);
		ui.lose.SetActive (true);
		pause = true;
		Time.timeScale = 0.01f;
	}

	public void Restart ()
	{
		StartCoroutine (LoadLevel (Application.loadedLevelName));
	}

	public void Quit ()
	{
		StartCoroutine (LoadLevel ("Menu"));
	}

	IEnumerator LoadLevel (string level)
	{
		ui.pause.SetActive (false);
		ui.start.SetActive (false);
		ui.lose.SetActive (false);
		ui.win.SetActive (false);
		// Time scale is restored before the wait, since at 0.01 the half-second wait would last 50
		// real seconds.
		Time.timeScale = 1.0f;
		ui.loading.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel (level);
	}
	
}
