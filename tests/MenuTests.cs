/*
 * Tests the main menu scene end to end. Every test starts with FirstStart, which clears the prefs,
 * then sends command strings through Play.Run and asserts on labels, components, saved prefs and
 * the profile stored under the player's name plus "info". The console text that Run captures is
 * searched for printed lines, such as shown panels, tweens, ads and loaded scenes. The engine's
 * state is static and shared across tests, so any static flag a test changes, such as Engine.quit,
 * has to be reset before the test ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	[Fact]
	public void FirstStartCreatesTheStartingProfile () {
		string output = FirstStart();
		Assert.Matches("^Soldier [0-9]+$", PlayerPrefs.GetString("PlayerName"));
		PlayerInfo info = Profile();
		Assert.Equal(450, info.money);
		Assert.Equal(9, info.skin);
		// Indices 0 to 14 are scanned, so this checks that skin 9 is the only owned skin among the
		// first fifteen, and the next line does the same for region 0.
		Assert.Equal(new[] { 9 }, Enumerable.Range(0, 15).Where(i => info.skins[i]));
		Assert.Equal(new[] { 0 }, Enumerable.Range(0, 15).Where(i => info.regions[i]));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("Sound"));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("Music"));
		// The tests tie this key to the sensitivity slider by a factor of five: the stored 1 shows
		// as a slider value of 0.2, and setting the slider to 0.6 saves 3.
		Assert.Equal(1f, PlayerPrefs.GetFloat("jautrumas"));
		Assert.Equal(2, PlayerPrefs.GetInt("quality"));
		Assert.Matches("^[0-9a-f]{32}$", PlayerPrefs.GetString("unique"));
		Assert.Contains("mainMenuObj shown", output);
	}

	[Fact]
	public void SecondStartLoadsTheProfileAndOptions () {
		// The first start saves the inverted axis. Run then reopens Menu without clearing prefs,
		// so the saved profile and options load and no "nameText" prompt is printed.
		FirstStart("MainMenuManager InvertAxis");
		string output = Run("Menu", "wait 0.3");
		Assert.DoesNotContain("nameText", output);
		Assert.Equal(PlayerPrefs.GetString("PlayerName"), Text("nameStat"));
		Assert.Equal("450 $", Text("dollarLabel"));
		Assert.Equal(0.2f, Get<UISlider>("sensitivitySlider").sliderValue);
		Assert.Equal(0.7f, Get<UISlider>("musicSlider").sliderValue);
		// Quality 2 reads "Simple". The later test shows that 5 reads "Fantastic" and 0 reads
		// "Fastest".
		Assert.Equal("Simple", Text("qualityText"));
		Assert.NotNull(GameObject.Find("invertedOn"));
		Assert.Null(GameObject.Find("invertedOff"));
	}

	[Fact]
	public void ChangeNameSavesTheProfileUnderTheNewName () {
		// Buying the first shop item takes 300 of the 450, leaving 150. The rename must carry that
		// profile to the "Ann Leeinfo" key. Setting the label to "x" before UpdatePlayerOptions
		// checks that the label is refilled with the saved name rather than kept.
		FirstStart("center 1", "wait 0.3", "MainMenuManager BuyWithMoney", "set playerNamelabel Ann Lee", "MainMenuManager ChangeName", "set playerNamelabel x", "MainMenuManager UpdatePlayerOptions");
		Assert.Equal(150, PlayerInfo.Deserialize(PlayerPrefs.GetString("Ann Leeinfo")).money);
		Assert.Equal("Ann Lee", Text("playerNamelabel"));
		Assert.Equal("Ann Lee", Text("nameStat"));
	}

	[Fact]
	public void OptionsAreSavedAndQualityStopsAtTheEnds () {
		FirstStart("MainMenuManager InvertAxis");
		Assert.Equal(1, PlayerPrefs.GetInt("inverted"));
		Run(null, "MainMenuManager InvertAxis", "set sensitivitySlider 0.6", "MainMenuManager MovingSensitivitySlider", "set musicSlider 0.4", "MainMenuManager MovingMusicSlider");
		Assert.Equal(0, PlayerPrefs.GetInt("inverted"));
		// Compared to three decimals, because the saved float comes from the slider value 0.6 and
		// need not be exactly 3.
		Assert.Equal(3f, PlayerPrefs.GetFloat("jautrumas"), 3);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Music"));
		// Starting from quality 2, four steps up would reach 6 and six steps down from 5 would
		// reach -1. The asserts show that quality stops at 5 and at 0.
		Run(null, Enumerable.Repeat("MainMenuManager QualityUp", 4).ToArray());
		Assert.Equal(5, PlayerPrefs.GetInt("quality"));
		Assert.Equal("Fantastic", Text("qualityText"));
		Run(null, Enumerable.Repeat("MainMenuManager QualityDown", 6).ToArray());
		Assert.Equal(0, PlayerPrefs.GetInt("quality"));
		Assert.Equal("Fastest", Text("qualityText"));
	}

	[Fact]
	public void ShopBuysEquipsOrOffersFreeCash () {
		FirstStart("center 1", "wait 1");
		Assert.Equal("Pistol", Text("nameLabel"));
		Assert.Equal("BUY: 300 $", Text("buyMoneyText"));
		Assert.InRange(Get<UISprite>("damageSprite").fillAmount, 0.3f, 0.4f);
		// 450 - 300 leaves 150. Equipping marks skin 3 as both owned and current, and the equip
		// panel is printed as shown.
		string output = Run(null, "MainMenuManager BuyWithMoney", "wait 0.3", "MainMenuManager Equip", "wait 0.3");
		Assert.Equal(150, Profile().money);
		Assert.True(Profile().skins[3]);
		Assert.Equal(3, Profile().skin);
		Assert.Contains("equipObj shown", output);
		Assert.True(Get<Transform>("equipedObj"));
		// Item 2 cannot be bought with 150. The free-cash prompt leads to a rewarded ad that
		// raises the label from 150 to 550, while skin 4 stays unowned.
		output = Run(null, "center 2", "wait 0.3", "MainMenuManager BuyWithMoney", "wait 0.3");
		Assert.Contains("800 $ \n CLICK TO GET FREE CASH!", output);
		Assert.Contains("Rewarded ad watched", output);
		Assert.Equal("550 $", Text("dollarLabel"));
		Assert.False(Profile().skins[4]);
		// The profile is read back only after SaveInfo, and by then it holds the 550.
		Run(null, "MainMenuManager SaveInfo");
		Assert.Equal(550, Profile().money);
		// Opening the loadout plays the loadout tween before the menu tween. Closing plays them in
		// reverse, menu first.
		output = Run(null, "MainMenuManager OpenLoadOut", "MainMenuManager CloseLoadOut", "MainMenuManager BackEquip");
		Assert.Contains("loadOutObj PlayForward\nmenuObj PlayForward", output);
		Assert.Contains("menuObj PlayReverse\nloadOutObj PlayReverse", output);
	}

	[Fact]
	public void StatusScreenShowsTheProfilesRank () {
		FirstStart();
		PlayerInfo info = Profile();
		// The profile is edited and written back under the name plus "info" before Menu is
		// reopened, so the status screen reads these values. With 10 kills and 4 deaths, KD is 10
		// / 4 = 2.50. With 2500 XP, the screen shows Rank 1, 500 XP left and a half-full bar.
		info.xp = 2500;
		info.kills = 10;
		info.deaths = 4;
		info.wins = 3;
		PlayerPrefs.SetString(PlayerPrefs.GetString("PlayerName") + "info", info.Serialize());
		string output = Run("Menu", "MainMenuManager OpenStatusOut", "MainMenuManager CloseStatusOut");
		Assert.Equal("2.50", Text("KD"));
		Assert.Equal("3.00", Text("WL"));
		Assert.Equal("500 XP", Text("XPLeft"));
		Assert.Equal(0.5f, Get<UISprite>("xpLine").fillAmount);
		Assert.Equal("Rank 1", Text("statusText"));
		Assert.Equal("rank1", Get<UITexture>("statusTexture").mainTexture.name);
		// StaticStatus is also called directly: 3 gives the texture rank2 and 40 gives rank18.
		Assert.Equal("rank2", MainMenuManager.StaticStatus(3).name);
		Assert.Equal("rank18", MainMenuManager.StaticStatus(40).name);
		Assert.Contains("statusObj PlayForward", output);
		Assert.Contains("statusObj PlayReverse", output);
	}

	[Theory]
	[InlineData("Play", "MainMenu", "Banner at the left")]
	[InlineData("Zombies", "ZombieMenu", "Banner at the center")]
	[InlineData("Billing", "MoneyShop", "Banner hidden")]
	public void NavigationShowsLoadingAndLoadsTheScene (string button, string scene, string banner) {
		string output = FirstStart("MainMenuManager " + button, "wait 0.5");
		Assert.Contains(banner + "\n", output);
		Assert.Contains("loadingObj shown", output);
		Assert.Contains("Loaded scene " + scene, output);
		Assert.Null(GameObject.Find("MainMenuManager"));
	}

	[Fact]
	public void QuitShowsAnAdFirstThenQuits () {
		// After the full-screen ad, the first Quit does not quit; only the second does.
		// Engine.quit is static and would leak into later tests, so it is reset here.
		string output = FirstStart("MainMenuManager ShowMenuFullScreen", "MainMenuManager Quit");
		Assert.Contains("Full-screen ad (singleplayer)", output);
		Assert.False(Engine.quit);
		Run(null, "MainMenuManager Quit");
		Assert.True(Engine.quit);
		Engine.quit = false;
	}

	[Fact]
	public void ClearPrefsMakesTheNextStartAFirstStart () {
		// After ClearPrefs, firstTime reads 0, so reopening Menu behaves as a first start and
		// prints the name prompt with a "Soldier" name.
		FirstStart("MainMenuManager ClearPrefs");
		Assert.Equal(0, PlayerPrefs.GetInt("firstTime"));
		Assert.Contains("nameText: Soldier", Run("Menu"));
	}
}
