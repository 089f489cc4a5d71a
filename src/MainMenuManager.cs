/*
 * Runs the main menu. Start either builds a first-run profile or loads the saved one from
 * PlayerPrefs. LoadInfo then polls the weapon grid every 0.2 s to drive the buy and equip buttons,
 * and Update eases the stat bars. The profile is JSON stored under the key PlayerName + "info", so
 * PlayerName must be set before any read or write. Ad calls go through MyAdsManager only while
 * MyAdsManager.useAds is true. Quality, sensitivity, music and inverted settings are also kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class MainMenuManager : MonoBehaviour {

	public string myPlayerName;

	public PlayerInfo myInfo;

	public GameObject centeredObject;

	public UILabel nameLabel;
	public UILabel dollarLabel;
	public UILabel diamondLabel;

	public GameObject grid;

	public int howManyWeaponsInStore = 0;

	public GameObject notEnoughObj, equipedObj, equipObj, diamonObj,moneyObj;

	public UILabel notEnoughText;

	public UILabel buyMoneyText;
	public UILabel buyDiamondText;

	public UISprite damageSprite, rateOfFireSprite, accuracySprite;

	public GameObject weaponAnimator, slotsObject, barsObject, slots0Icons, slots1Icons;

	public int priceInD = 0;

	public UILabel KD, kills, deaths, WL, wins, loses, moneyStat, diamondStat, nameStat, XPLeft;
	 
	public UISprite xpLine;

	public GameObject loadingObj, otherObjs, firstTimeObj, mainMenuObj;

	public UILabel nameText;

	public List<Statuses> statusArray;

    /// <summary>
    /// Filled from statusArray in Start; StaticStatus reads it, so it works only after a
    /// MainMenuManager has started.
    /// </summary>
    public static List<Statuses> staticStatus;

	public UITexture statusTexture;
	public UILabel statusText;

	public UILabel playerNamelabel;

	public UILabel codeLabel;

	public string hash;

	public string vouchURL;
	public UILabel vouchComplete;
	public Color[] vouchColors;

	public GameObject voucerButton;
	public GameObject spinner;

	private string usedCodes;
    private MyAdsManager ads;
    private ShopWeaponInfo weaponInfo;

	private bool inverted= false;
	public GameObject invertedOn , invertedOff,mission;

	/// <summary>
	/// Counts Quit presses; see Quit.
	/// </summary>
	private int counter = 0;
	public UISlider musicSlider, sensitivitySlider;

	public UILabel qualityText;
	public string[] qualityNames;
	public int quality;
	public GameObject loadOutObj, statusObj, menuObj;

	public void DisableAds()
	{
		if(MyAdsManager.useAds)
		{
			print("Ads Disabled");
			ads.HideGoogleBanner();
		}
	}

	public void ShowCenterAds()
	{
		if(MyAdsManager.useAds)
		{
			print("Ads Center");
			ads.ShowGoogleBanner();
			ads.SetCenterGoogleBanner();
		}
	}

	public void ShowLeftAds()
	{
		if(MyAdsManager.useAds)
		{
			print("Ads Left");
			ads.ShowGoogleBanner();
			ads.SetLeftGoogleBanner();
		}
	}

	public void Play()
	{
        ShowLeftAds();
		StartCoroutine(LoadScene("MainMenu"));
	}
	
	public void Zombies()
	{
		ShowCenterAds();
		StartCoroutine(LoadScene("ZombieMenu"));
	}
	
	public void Billing()
	{
        DisableAds();
        StartCoroutine(LoadScene("MoneyShop"));
	}

	/// <summary>
	/// Hides the menu and shows the loading object, then waits 0.3 s so the loading screen can be
	/// drawn before Application.LoadLevel runs.
	/// </summary>
	IEnumerator LoadScene (string scene) {
		otherObjs.SetActive(false);
		loadingObj.SetActive(true);

		yield return new WaitForSeconds(0.3f);

		Application.LoadLevel(scene);
	}

	public static Texture StaticStatus (int rank) {
		// Two ranks share each icon: rank 0 gives 0, ranks 1 and 2 give 1, and ranks 3 and 4 give
		// 2. Any index above 18 is held at 18, so the list needs at least 19 entries.
		int iconIndex = (rank + 1) / 2;
        Texture tex = null;
        if (iconIndex <= 18) tex = staticStatus[iconIndex].icon;
        if (iconIndex > 18) tex = staticStatus[18].icon;

        return tex;
	}

	/// <summary>
	/// Fills the status screen from the profile. A rank takes 1000 XP.
	/// </summary>
	void LoadStats() {
		// Integer division: 2500 XP is rank 2.
		int rank = myInfo.xp / 1000;
		nameStat.text = PlayerPrefs.GetString("PlayerName");
		moneyStat.text = myInfo.money + " $";
		diamondStat.text = myInfo.diamonds + "";
		kills.text = myInfo.kills + "";
		deaths.text = myInfo.deaths + "";
		KD.text = Ratio(myInfo.kills, myInfo.deaths);
		wins.text = myInfo.wins + "";
		loses.text = myInfo.loses + "";
		WL.text = Ratio(myInfo.wins, myInfo.loses);
		// With 2500 XP, 500 XP remain and the bar is half full. At exactly 3000 XP it reads 1000
		// left and an empty bar.
		XPLeft.text = (1000 - myInfo.xp % 1000) + " XP";
		xpLine.fillAmount = myInfo.xp % 1000 / 1000f;
		statusTexture.mainTexture = StaticStatus(rank);
		// Finds the entry whose icon was just shown; ranks that share an icon resolve to the first
		// matching entry.
		statusText.text = staticStatus.Find(s => s.icon == statusTexture.mainTexture).status;
	}

	string Ratio (int a, int b) {
		// With a zero divisor the numerator itself is shown: 7 kills and 0 deaths give "7.00",
		// while 7 and 2 give "3.50".
		return (b > 0 ? (float)a / b : a).ToString("0.00");
	}

	void Start () {
		staticStatus = statusArray;
		barsObject.SetActive(true);

		if (MyAdsManager.useAds) {
            // ads is assigned only when ads are on; every other method checks useAds before it
            // touches ads.
            ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
			ads.ShowFullScreen(MyAdsManager.SceneType.menu);
		}

		// GetInt returns 0 for a missing key, so a new install lands here; FirstTimeLoad then
		// stores 1.
		if (PlayerPrefs.GetInt("firstTime") == 0) {
			// The integer Random.Range excludes its upper bound, so the number is between 856 and
			// 985624.
			nameText.text = "Soldier " + Random.Range(856,985625);
            FirstQuality();
            FirstTimeLoad();
        }
		else {
			firstTimeObj.SetActive(false);
			mainMenuObj.SetActive(true);
			menuObj.GetComponent<TweenPosition>().PlayReverse();
			LoadInfo();
            
        }
		
		// Any stored value other than 0 or 1 leaves inverted false and both indicators as they are
		// in the scene.
		int invert = PlayerPrefs.GetInt("inverted");
		if (invert == 0) {
			inverted = false;
			invertedOff.SetActive(true);
			invertedOn.SetActive(false);
		}
		if (invert == 1) {
			inverted = true;
			invertedOff.SetActive(false); 
			invertedOn.SetActive(true);
		}

	}

    void FirstQuality () {
        PlayerPrefs.SetInt("quality", 2);
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"));
        
    }
    /// <summary>
    /// Reads the profile saved under the current name, fills the stats, starts CheckCenter every
    /// 0.2 s, applies the saved options and sends StartWait to the mission object.
    /// </summary>
    void LoadInfo(){
		string playerName = PlayerPrefs.GetString("PlayerName");
		
		string newKey = playerName + "info";
		
		string json = PlayerPrefs.GetString(newKey);
		
		myInfo = PlayerInfo.Deserialize(json);

		LoadStats();
		
		InvokeRepeating("CheckCenter", 0, 0.2f);

		GetOptions();

		mission.SendMessage("StartWait");
	}


    public void UpdatePlayerOptions ()
    {
        playerNamelabel.text = PlayerPrefs.GetString("PlayerName");
    }

    /// <summary>
    /// Writes the current profile under the key for the new name before reloading. The entry for
    /// the previous name stays in PlayerPrefs.
    /// </summary>
    public void ChangeName () {

        PlayerPrefs.SetString("PlayerName", playerNamelabel.text);

        string playerName = PlayerPrefs.GetString("PlayerName");

        string newKey = playerName + "info";
        Debug.Log("Saved!");
        string json = myInfo.Serialize();

        PlayerPrefs.SetString(newKey, json);

        PlayerPrefs.Save();

        LoadInfo();

    }
	public void InvertAxis () {
		inverted = !inverted;

		if (!inverted) {
			PlayerPrefs.SetInt("inverted", 0);

			invertedOff.SetActive(true);
			invertedOn.SetActive(false);
			
		}
		
		if (inverted) {
			PlayerPrefs.SetInt("inverted", 1);
			
			invertedOff.SetActive(false);
			invertedOn.SetActive(true);

		}
	}

	/// <summary>
	/// Builds the starting profile: 450 money, skin 9 owned and equipped, and only region 0
	/// unlocked. It saves the profile under the chosen name, then opens the main menu.
	/// </summary>
	public void FirstTimeLoad () {

        usedCodes = string.Empty;
		PlayerPrefs.SetString("usedCodes", usedCodes);
		PlayerPrefs.SetInt("firstTime", 1);
		PlayerPrefs.SetString("PlayerName", nameText.text);
		
		myInfo = new PlayerInfo();
        myInfo.skin = 9;
        myInfo.money = 450;
        PlayerPrefs.SetFloat("Sound", 0.7f);
        PlayerPrefs.SetFloat("jautrumas", 1f);
        PlayerPrefs.SetFloat("Music", 0.7f);
        
        Loadout loadout = new Loadout();
		
		loadout.weaponNumbers = new List<int>();
		
        loadout.weaponNumbers.Add(3);
		loadout.weaponNumbers.Add(9);
		
		myInfo.skins = new List<bool>();
		myInfo.regions = new List<bool>();
		
		// Skins are indexed by ShopWeaponInfo.nrInGame, so every shop item's number must be below
		// 15.
		for (int i = 0; i < 15; i++) {
			myInfo.skins.Add(false);
		}
		
		for (int i = 0; i < 15; i++) {
			myInfo.regions.Add(false);
		}
		
		myInfo.regions[0] = true;
        myInfo.skins[9] = true;

        string playerName = PlayerPrefs.GetString("PlayerName");

		string newKey = playerName + "info";
		Debug.Log("Saved!");
		string json = myInfo.Serialize();

		PlayerPrefs.SetString(newKey, json);
        // The generated ID is stored before Save, so it is written in the same flush as the
        // profile.
        Unique();
		PlayerPrefs.Save();

		menuObj.GetComponent<TweenPosition>().PlayReverse();
		firstTimeObj.SetActive(false);
		mainMenuObj.SetActive(true);

        LoadInfo();

	}
	
	public void Quit () {
		
		// The first call shows a full-screen ad when ads are on. Every later call quits.
		if (counter < 1) {
			
			counter++;
			
			//Activate ads (Quit?)
			if (MyAdsManager.useAds) ads.ShowFullScreen(MyAdsManager.SceneType.singleplayer);
			
		}
		
		else Application.Quit();
	}

	public void GetOptions () {
        // The stored sensitivity runs from 0 to 5 and the slider from 0 to 1: a stored 1 shows as
        // 0.2. MovingSensitivitySlider multiplies by 5 to reverse this.
        float sensitivity = PlayerPrefs.GetFloat("jautrumas") / 5f;
		print(sensitivity * 5f + "");
		float musicVol = PlayerPrefs.GetFloat("Music");
		quality = PlayerPrefs.GetInt("quality");
		
		QualitySettings.SetQualityLevel(quality);
		// qualityNames needs one entry for each quality level, indexed by level.
		qualityText.text = qualityNames[quality];
		
		sensitivitySlider.sliderValue = sensitivity;
		musicSlider.sliderValue = musicVol;
	}

	public void MovingSensitivitySlider () {
        float sensitivity = sensitivitySlider.sliderValue * 5f;
		PlayerPrefs.SetFloat("jautrumas", sensitivity);
		print("jutrumas : " + sensitivity);
	}
	
	public void MovingMusicSlider () {
		PlayerPrefs.SetFloat("Music", musicSlider.sliderValue);
	}
	
	public void QualityUp () {
		// At the top level the level stays the same; reading it back keeps the label and the
		// stored value in step.
		QualitySettings.IncreaseLevel(true);
		quality = QualitySettings.GetQualityLevel();
		PlayerPrefs.SetInt("quality", quality);
		
		qualityText.text = qualityNames[quality];
	}
	
	public void QualityDown () {
		QualitySettings.DecreaseLevel(true);
		quality = QualitySettings.GetQualityLevel();
		PlayerPrefs.SetInt("quality", quality);
		
		qualityText.text = qualityNames[quality];
	}

	void Update () {
        // weaponInfo stays null until CheckCenter first runs.
        if (weaponInfo != null)
        {
            float dmg = (weaponInfo.damage / 100f);
            float rat = (weaponInfo.rate / 100f);
            float acc = (weaponInfo.accuracy / 100f);

            // Each frame closes deltaTime * 3 of the gap; at 60 fps that is about 5% per frame,
            // which gives an ease-out toward stat / 100.
            damageSprite.fillAmount = Mathf.Lerp(damageSprite.fillAmount, dmg, Time.deltaTime * 3);
            rateOfFireSprite.fillAmount = Mathf.Lerp(rateOfFireSprite.fillAmount, rat, Time.deltaTime * 3);
            accuracySprite.fillAmount = Mathf.Lerp(accuracySprite.fillAmount, acc, Time.deltaTime * 3);
        }
    }

	public bool hasChanged;
	
	public void OpenLoadOut () {

		ShowLeftAds();

		loadOutObj.GetComponent<TweenPosition>().PlayForward();
		menuObj.GetComponent<TweenPosition>().PlayForward();
	}
	
	public void CloseLoadOut () {

		ShowCenterAds();

		menuObj.GetComponent<TweenPosition>().PlayReverse();
		loadOutObj.GetComponent<TweenPosition>().PlayReverse();
	}
	
	public void OpenStatusOut () {

		ShowCenterAds();
		statusObj.GetComponent<TweenPosition>().PlayForward();
		menuObj.GetComponent<TweenPosition>().PlayForward();

	}
	
	public void CloseStatusOut () {

        DisableAds();
		menuObj.GetComponent<TweenPosition>().PlayReverse();
		statusObj.GetComponent<TweenPosition>().PlayReverse();
	}

    public void ShowMenuFullScreen ()
    {
        if (MyAdsManager.useAds) ads.ShowFullScreen(MyAdsManager.SceneType.menu);
    }

    public GameObject lastObj;



    /// <summary>
    /// Runs every 0.2 s from LoadInfo. hasChanged is true only on the tick when the centred item
    /// differs from lastObj, and that tick calls Changed.
    /// </summary>
    void CheckCenter () {
		centeredObject = grid.GetComponent<UICenterOnChild>().centeredObject;
		dollarLabel.text = myInfo.money + " $";
		if (centeredObject != lastObj) {
			//If new then...
			hasChanged = true;
			lastObj = centeredObject;
			Changed();
		}
		
		else {
			hasChanged = false;
		}
		
		weaponInfo = centeredObject.GetComponent<ShopWeaponInfo>();
		weaponAnimator.SendMessage("Set", weaponInfo.nrInGame, SendMessageOptions.DontRequireReceiver);
        nameLabel.text = weaponInfo.name;

        //Check if has the skin
        if (myInfo.skins[weaponInfo.nrInGame])
        {
            //Check if equiped
            if (weaponInfo.nrInGame == myInfo.skin)
            {
                equipedObj.SetActive(true);
                equipObj.SetActive(false);
                moneyObj.SetActive(false);
            }
            else
            {
                equipedObj.SetActive(false);
                equipObj.SetActive(true);
                moneyObj.SetActive(false);
            }
        }
        //If not have then show money priority
        else
        {
            equipedObj.SetActive(false);
            equipObj.SetActive(false);
            moneyObj.SetActive(true);
            if (myInfo.money >= weaponInfo.priceInC)
            {
                buyMoneyText.text = "BUY: " + weaponInfo.priceInC + " $";
            }
            else
            {
                // When cash falls short, the label invites an ad; BuyWithMoney then starts a
                // rewarded ad instead of buying.
                buyMoneyText.text = weaponInfo.priceInC + " $ \n CLICK TO GET FREE CASH!";
            }
        }
	}
	
	public void AdBuy ()
	{
		if(MyAdsManager.useAds)
		{
			ads.ShowRewardedUnityAd(gameObject);
		}
	}

	void RewardCallback(int i)
	{
		// Always grants 400, whatever the argument, and saves it at once.
		myInfo.money += 400;
		SaveInfo();
        mission.SendMessage("UpdateCurrentRegion");
    }

	/// <summary>
	/// Takes the price, marks the skin owned and saves. It does not equip the skin; Equip does
	/// that.
	/// </summary>
	public void BuyWithMoney () {
		if (myInfo.money >= weaponInfo.priceInC) {
			myInfo.money -= weaponInfo.priceInC;
			myInfo.skins[weaponInfo.nrInGame] = true;
			SaveInfo();
		}
		
		else {
                print("Not enough");
                AdBuy();
		}
	}
	
	void Changed () {
		barsObject.SetActive(true);
	}
	
	public void BackEquip () {
		slotsObject.SetActive(false);
		barsObject.SetActive(true);
	}
	
	public void Equip () {
        myInfo.skin = weaponInfo.nrInGame;

        SaveInfo();
        
    }
	
	[ContextMenu("Save")]
	public void SaveInfo () {
		string playerName = PlayerPrefs.GetString("PlayerName");
		
		string newKey = playerName + "info";
        Debug.Log("Saved!");
        string json = myInfo.Serialize();

        PlayerPrefs.SetString(newKey, json);

		PlayerPrefs.Save();

        
    }
	
	[ContextMenu("Clear Prefs")]
	void ClearPrefs () {
		// After this, Start sees firstTime as 0 and builds a new profile.
		PlayerPrefs.DeleteAll();
		Debug.Log("Cleaned!");
	}
	

	
	[ContextMenu("Unique Random")]
	void Unique(){
		string s = MD5Encoder.GenerateUniqueID();

		PlayerPrefs.SetString ("unique", s);

		print(s);
	}
	[System.Serializable]
	public class Statuses {
		public string status;
		public Texture2D icon;
	}
}
