/*
 * Opens the main scene and drives its menus through their button handlers, checking which panels
 * show, what the store and level select display, and what gets saved or loaded. Closing a panel
 * takes two steps: a close handler sets the Animator's Close flag, and the panel turns inactive
 * only on the second ClosePage message, which the ClosePage helper sends for tests that don't
 * check the first. Coins, owned characters, unlocked levels and stars are seeded through
 * PlayerPrefs and Library before a panel opens, then read back after a click.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static Buttons Menu()
	{
		Scenes.Start("Main Scene");
		return GameObject.Find("Buttons").GetComponent<Buttons>();
	}

	static void ClosePage(GameObject panel)
	{
		panel.SendMessage("ClosePage");
		panel.SendMessage("ClosePage");
	}

	[Fact]
	public void MainMenuOpensOnePanelAtATime()
	{
		Buttons b = Menu();
		// While the level select is open, Store and Exit do nothing; once it is hidden, Exit opens
		// the warning and Play is ignored.
		b.OnPlay();
		b.OnStore();
		b.OnExit();
		Assert.True(b.playSelect.activeSelf);
		Assert.False(b.Store.activeSelf || b.Warning.activeSelf);
		b.playSelect.SetActive(false);
		b.OnExit();
		b.OnPlay();
		Assert.True(b.Warning.activeSelf);
		Assert.False(b.playSelect.activeSelf);
		Assert.Equal("Do you really want to quit ?", b.Warning.GetComponent<Warning>().content.text);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheQuitWarningQuitsOnlyWhenAcceptedAndHidesOnTheSecondClosePage(bool accept)
	{
		Buttons b = Menu();
		b.OnExit();
		// One frame lets the warning panel start before its buttons are used.
		EngineHost.Frame();
		bool quit = false;
		Action onQuit = () => quit = true;
		// Application.quitting is static, so the handler is removed in finally to keep it out of
		// later tests.
		Application.quitting += onQuit;
		try
		{
			var warning = b.Warning.GetComponent<Warning>();
			if (accept)
				warning.OnAccept();
			else
				warning.OnClose();
			// Accepting and closing both start the close animation, but only accepting makes the
			// application quit.
			Assert.True(b.Warning.GetComponent<Animator>().GetBool("Close"));
			b.Warning.SendMessage("ClosePage");
			Assert.True(b.Warning.activeSelf);
			b.Warning.SendMessage("ClosePage");
			Assert.False(b.Warning.activeSelf);
			Assert.Equal(accept, quit);
		}
		finally
		{
			Application.quitting -= onQuit;
		}
	}

	static Store OpenStore(int coins)
	{
		Buttons b = Menu();
		PlayerPrefs.SetInt("Coins", coins);
		// Marks the character at shop slot 1 as owned; slot i matches owned number i + 1, as
		// buying slot 2 below sets Getowned(3).
		Library.Setowned(2);
		b.OnStore();
		// One frame lets the store fill its labels.
		EngineHost.Frame();
		return b.Store.GetComponent<Store>();
	}

	/// <summary>
	/// The status text of slot i: the first child of its second child.
	/// </summary>
	static Text Label(Store s, int i) => s.Shop.transform.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>();
	/// <summary>
	/// The coin icon of slot i: the second child of its second child, shown only while the slot has
	/// a price.
	/// </summary>
	static bool CoinShown(Store s, int i) => s.Shop.transform.GetChild(i).GetChild(1).GetChild(1).gameObject.activeSelf;

	[Fact]
	public void StoreShowsTheCoinsAndEachCharacterAndChoosesAnOwnedOne()
	{
		Store s = OpenStore(3000);
		Assert.Equal("3000$", s.Coins.text);
		// Slot 0 is the current character, slot 1 is owned, and slots 2 to 4 show prices.
		Assert.Equal(new[] { "Used", "Use", "2000", "5000", "10000" }, Array.ConvertAll(new[] { 0, 1, 2, 3, 4 }, i => Label(s, i).text));
		Assert.False(CoinShown(s, 1));
		Assert.True(CoinShown(s, 2));
		// Clicking an owned slot selects it at once, with no warning, and moves the Used label to
		// it.
		s.HanleClick(1);
		Assert.Equal(1, Library.GetCharacter());
		Assert.Equal("Used", Label(s, 1).text);
		Assert.Equal("Use", Label(s, 0).text);
	}

	[Fact]
	public void BuyingACharacterTakesItsPriceMarksItOwnedAndRefreshes()
	{
		Store s = OpenStore(3000);
		// An unowned slot that costs 2000, with 3000 coins held, asks for confirmation first.
		s.HanleClick(2);
		Assert.Equal("Do you really want to buy ?", s.Warning.GetComponent<Warning>().content.text);
		EngineHost.Frame();
		s.Warning.GetComponent<Warning>().OnAccept();
		ClosePage(s.Warning);
		// 3000 - 2000 = 1000 coins remain, and the label and coin icon refresh without reopening
		// the store.
		Assert.Equal(1000, Library.GetCoins());
		Assert.Equal(1, Library.Getowned(3));
		Assert.Equal("1000$", s.Coins.text);
		Assert.Equal("Use", Label(s, 2).text);
		Assert.False(CoinShown(s, 2));
	}

	[Fact]
	public void ACharacterThatCostsMoreThanTheCoinsAsksNothing()
	{
		// One coin short of 2000, the click opens no warning.
		Store s = OpenStore(1999);
		s.HanleClick(2);
		Assert.False(s.Warning.activeSelf);
	}

	static LevelSelect OpenLevels(int unlocked, params int[] stars)
	{
		Buttons b = Menu();
		Library.SetLevel(unlocked);
		// Stars are set for levels 1, 2 and onward in the order of the arguments.
		for (int i = 0; i < stars.Length; i++)
			Library.SetStar(i + 1, stars[i]);
		b.OnPlay();
		EngineHost.Frame();
		return b.playSelect.GetComponent<LevelSelect>();
	}

	[Fact]
	public void UnlockedLevelsLoseTheLockAndShowTheirStars()
	{
		LevelSelect select = OpenLevels(4, 3, 1, 2);
		Transform Level(int i) => select.transform.GetChild(i);
		// Children 1 to 5 are levels 1 to 5; the second child of each is the lock, which is hidden
		// for the four unlocked levels.
		Assert.Equal(new[] { false, false, false, false, true }, Array.ConvertAll(new[] { 1, 2, 3, 4, 5 }, i => Level(i).GetChild(1).gameObject.activeSelf));
		// Each level's image takes the sprite for its star count; level 4, unlocked with no stars,
		// is tinted instead, and locked level 5 has no sprite.
		Assert.Same(select.Level3Star, Level(1).GetComponent<Image>().sprite);
		Assert.Same(select.Level1Star, Level(2).GetComponent<Image>().sprite);
		Assert.Same(select.Level2Star, Level(3).GetComponent<Image>().sprite);
		Assert.Equal(Library.HexColor("#A3FF10FF"), Level(4).GetComponent<Image>().color);
		Assert.Null(Level(5).GetComponent<Image>().sprite);
	}

	[Fact]
	public void PlayingAnUnlockedLevelLoadsItAfterTheCloseAnimation()
	{
		LevelSelect select = OpenLevels(2);
		// Level 3 is locked when only 2 are unlocked, so the close animation does not start.
		select.OnPlayLevel(3);
		Assert.False(select.GetComponent<Animator>().GetBool("Close"));
		select.OnPlayLevel(2);
		select.gameObject.SendMessage("ClosePage");
		Assert.True(select.gameObject.activeSelf);
		select.gameObject.SendMessage("ClosePage");
		Assert.False(select.gameObject.activeSelf);
		// After the panel hides, the loading screen shows and level2 is active one frame later.
		Assert.True(select.loading.activeSelf);
		EngineHost.Frame();
		Assert.Equal("level2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ClosingTheLevelSelectLoadsNothing()
	{
		LevelSelect select = OpenLevels(1);
		// Closing shows no loading screen, and the main scene stays active.
		select.OnClose();
		ClosePage(select.gameObject);
		EngineHost.Frame();
		Assert.False(select.loading.activeSelf);
		Assert.Equal("Main Scene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ShowInfoUpdateShowsTheTextForOneSecond()
	{
		LevelSelect select = OpenLevels(1);
		var text = GameObject.Find("infoupdate").GetComponent<Text>();
		select.ShowInfoUpdate();
		// The text is still shown at 0.9 s and is hidden by 1.1 s.
		EngineHost.Run(0.9f);
		Assert.True(text.enabled);
		EngineHost.Run(0.2f);
		Assert.False(text.enabled);
	}

	[Fact]
	public void CreditsShowAndHideOnTheSecondClosePage()
	{
		Menu();
		var credit = GameObject.Find("Credits").GetComponent<Credit>();
		credit.ShowGUI();
		// The credits close in the same two steps, here hiding the Menu object.
		credit.CloseGUI();
		Assert.True(credit.GetComponent<Animator>().GetBool("Close"));
		credit.gameObject.SendMessage("ClosePage");
		Assert.True(credit.Menu.activeSelf);
		credit.gameObject.SendMessage("ClosePage");
		Assert.False(credit.Menu.activeSelf);
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void AdsRequestTheBottomSmartBannerAndTheInterstitialThatAreOn(bool banner, bool interstitial)
	{
		Scenes.Start("Main Scene");
		AdsLog.Lines.Clear();
		var go = new GameObject("Ads");
		// The component is added while its object is inactive, so both flags are set before its
		// startup code runs on activation.
		go.SetActive(false);
		var ads = go.AddComponent<ADS>();
		ads.ShowBanner = banner;
		ads.ShowInterstitial = interstitial;
		go.SetActive(true);
		// Each requested ad writes a line to AdsLog, and the interstitial must also report itself
		// loaded.
		Assert.Equal(banner, AdsLog.Lines.Exists(l => l.StartsWith("load banner SmartBanner at Bottom")));
		Assert.Equal(interstitial, AdsLog.Lines.Exists(l => l.StartsWith("load interstitial")));
		Assert.Equal(interstitial, ads.FullScreenAD != null && ads.FullScreenAD.IsLoaded());
	}
}
