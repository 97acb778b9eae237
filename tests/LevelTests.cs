/*
 * Runs level 1 with the player and enemies placed at chosen x positions and checks the combat,
 * enemy death, pause menu, level exit and camera rules. Level builds the scene and keeps the
 * player in the shared field p, which Attack then uses, so each test calls Level or Play.Level1
 * first. An attack is held for one frame, and its damage step is sent by message instead of being
 * waited for. Coins, stars, hearts, sound and unlocked levels are read back through Library and
 * PlayerPrefs after each action.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Set by Level or by the test itself; Attack sends to whichever player was started last.
	/// </summary>
	static GameObject p;

	/// <summary>Level 1, the player at x, an enemy with a bar and a death sound at each of ex.</summary>
	static EnmitysHealth[] Level(float x, params float[] ex)
	{
		p = Play.Level1();
		p.transform.position = new Vector3(x, 1);
		// There is one enemy per entry of ex, returned in the same order, so e[0] is the one at
		// the first position.
		return System.Array.ConvertAll(ex, at =>
		{
			var h = Scenes.Enemy(at).GetComponent<EnmitysHealth>();
			h.bar = Scenes.Obj("Bar", h.transform).AddComponent<Image>();
			h.UsingAudio = true;
			h.dead = new AudioClip("enemy dead");
			return h;
		});
	}

	static void Attack(KeyCode key)
	{
		Play.Hold(key);
		// The damage step runs when HandleDames is sent, so it is sent right after the key instead
		// of waiting for it.
		p.SendMessage("HandleDames");
	}

	[Theory]
	[InlineData(KeyCode.J, 1, 75, 100)]
	[InlineData(KeyCode.K, 1.5f, 25, 25)]
	public void HandleDamesHitsEnemiesAheadTheFirstOnlyWhenSingle(KeyCode key, float plusDame, int first, int second)
	{
		// The player is at 30 with enemies 1.2 and 2.2 units ahead: J takes 25 off the nearer one
		// only, while K with PlusDame 1.5 takes 75 off both.
		var e = Level(30, 31.2f, 32.2f);
		p.GetComponent<Controller>().PlusDame = plusDame;
		Attack(key);
		Assert.Equal(new[] { first, second }, new[] { e[0].CurrentHealth, e[1].CurrentHealth });
	}

	[Theory]
	[InlineData(true, 0)]
	[InlineData(false, 100)]
	public void Attack7WithFixDirectionSweepsBehind(bool fix, int health)
	{
		// The enemy stands 1.5 units behind the player; attack 7 reaches it only when fixDirection
		// is on.
		var e = Level(30, 28.5f);
		p.GetComponent<DamesManager>().fixDirection = fix;
		Attack(KeyCode.L);
		Assert.Equal(health, e[0].CurrentHealth);
	}

	[Fact]
	public void AHitShowsOnTheEnemyAndTheKillingHitPaysCoinsOnce()
	{
		var e = Level(30, 31.2f)[0];
		PlayerPrefs.SetInt("Coins", 0);
		Attack(KeyCode.J);
		Assert.True(e.hit && e.Trase);
		// 75 of 100 health left gives a bar scale of 0.75.
		Assert.Equal(0.75f, e.bar.transform.localScale.x);
		Assert.Equal(new Vector3(31, 1), GameObject.Find("Enemy Minus Health(Clone)").transform.position);
		// Endhit clears the hit flag, and EndAttack frees the player for the next attack.
		e.gameObject.SendMessage("Endhit");
		Assert.False(e.hit);
		p.SendMessage("EndAttack");
		Attack(KeyCode.L);
		Assert.Equal("Dead", e.GetComponent<Animator>().CurrentState);
		AudioSource a = e.GetComponent<AudioSource>();
		Assert.True(a.isPlaying && a.clip == e.dead);
		int coins = Library.GetCoins();
		// The killing hit pays between 5 and 9 coins.
		Assert.InRange(coins, 5, 9);
		// A second damage step on the dead enemy pays nothing more: the coin label still shows the
		// same total in two digits.
		p.SendMessage("HandleDames");
		Assert.Equal(coins.ToString("00"), GameObject.Find("Coins").GetComponent<Text>().text);
	}

	[Theory]
	[InlineData(-10, false, 110)]
	[InlineData(200, true, 0)]
	public void ANegativeHitHealsAndAutoDeadPaysNothing(int amount, bool auto, int health)
	{
		var e = Level(0, 30)[0];
		// One frame lets the enemy start before it is hit.
		EngineHost.Frame();
		PlayerPrefs.SetInt("Coins", 0);
		// A negative amount heals past 100 (-10 gives 110); an auto death drops health to 0 and
		// marks the enemy dead, and neither case pays coins.
		e.MinusHealth(amount, Vector2.zero, auto);
		Assert.Equal(health, e.CurrentHealth);
		Assert.Equal(auto, e.Isdead);
		Assert.Equal(0, Library.GetCoins());
		// Only the hit that is not an auto death spawns the minus-health popup at the enemy.
		if (!auto)
			Assert.Equal(e.transform.position, GameObject.Find("Enemy Minus Health(Clone)").transform.position);
	}

	[Fact]
	public void AtZeroCreateObjectShowsDestroyThisSpawnsTheExitAutoDestroyWaits()
	{
		var e = Level(0, 30, 40);
		GameObject shown = Scenes.Obj("Shown");
		shown.SetActive(false);
		e[0].gameObject.AddComponent<CreateObject>().obj = shown;
		var call = e[0].gameObject.AddComponent<CallHole>();
		call.hole = Scenes.Prefab("Hole");
		call.hole.AddComponent<hole>();
		call.scene = "level3";
		EngineHost.Frame();
		e[0].MinusHealth(100, Vector2.zero);
		// AutoDestroy(1) on the second enemy is started by hand so its timing can be checked:
		// still there at 0.9 s, gone by 1.1 s.
		e[1].StartCoroutine(e[1].AutoDestroy(1));
		EngineHost.Frame();
		// CreateObject shows its object on the frame after the death.
		Assert.True(shown.activeSelf);
		e[0].gameObject.SendMessage("DestroyThis");
		EngineHost.Run(0.9f);
		Assert.True(!e[0] && e[1]);
		// CallHole spawns the hole and hands it its scene name.
		Assert.Equal("level3", GameObject.Find("Hole(Clone)").GetComponent<hole>().scene);
		EngineHost.Run(0.2f);
		Assert.False(e[1]);
	}

	[Fact]
	public void EscapePausesAndTheMenuTogglesSoundResumesAndExits()
	{
		Play.Level1();
		var info = GameObject.Find("Information").GetComponent<Information>();
		var menu = info.PauseMenu.GetComponent<Menus>();
		// With no hearts left Escape does nothing; with two it pauses the game: the menu shows,
		// the controls hide and time stops.
		Library.heart = 0;
		Play.Hold(KeyCode.Escape);
		Assert.False(info.PauseMenu.activeSelf);
		Library.heart = 2;
		Play.Hold(KeyCode.Escape);
		Assert.True(info.PauseMenu.activeSelf && !info.ctf.activeSelf && Time.timeScale == 0);
		Assert.Equal("Sound : ON", menu.Tsound.text);
		menu.SetSound();
		Assert.Equal("Sound : OFF", menu.Tsound.text);
		// Sound off sets both the listener volume and the stored setting to 0, and on sets both to
		// 1, so the sums are 0 and then 2.
		Assert.Equal(0, AudioListener.volume + Library.GetSound());
		menu.SetSound();
		Assert.Equal(2, AudioListener.volume + Library.GetSound());
		menu.Resume();
		Assert.True(!info.PauseMenu.activeSelf && info.ctf.activeSelf && Time.timeScale == 1);
		Play.Hold(KeyCode.Escape);
		// Exit loads the main scene on the next frame and restores normal time and three hearts.
		menu.Exit();
		EngineHost.Frame();
		Assert.Equal("Main Scene", SceneManager.GetActiveScene().name);
		Assert.True(Time.timeScale == 1 && Library.heart == 3);
	}

	[Fact]
	public void RestartReloadsWithThreeHeartsAndTheSavedSoundApplies()
	{
		p = Play.Level1();
		Library.heart = 1;
		Library.SetSound(0);
		Play.Hold(KeyCode.Escape);
		GameObject.Find("Information").GetComponent<Information>().PauseMenu.GetComponent<Menus>().Restart();
		EngineHost.Frame();
		EngineHost.Frame();
		// The old player object is gone and a new one exists, so the scene really reloaded; the
		// saved sound of 0 is applied to the listener.
		Assert.True(!p && GameObject.Find("Player") && Library.heart == 3 && Time.timeScale == 1);
		Assert.Equal(0, AudioListener.volume);
		Play.Hold(KeyCode.Escape);
		Assert.Equal("Sound : OFF", GameObject.Find("Sound").GetComponent<Text>().text);
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(3, 3)]
	public void TheExitKeepsTheBestStarsUnlocksAndLoadsItsScene(int stored, int stars)
	{
		p = Play.Level1();
		Library.SetStar(1, stored);
		Library.heart = 2;
		// Placing the player at x 22 reaches the level's exit on the next frame.
		p.transform.position = new Vector3(22, 1);
		EngineHost.Frame();
		// With two hearts left the exit gives 2 stars, while a stored 3 is kept rather than
		// lowered.
		Assert.Equal(stars, Library.GetStar(1));
		Assert.Equal(2, Library.GetLevel());
		Assert.False(GameObject.Find("Control Freark"));
		Animator load = GameObject.Find("Load").GetComponent<Animator>();
		Text text = GameObject.Find("Tload").GetComponent<Text>();
		EngineHost.Run(0.5f);
		// Half a second in, the loading animation runs but its text is still hidden; a second
		// later the text shows, hearts are back to 3 and level2 is active.
		Assert.True(load.enabled && !text.enabled);
		// Only the log lines written after this count are checked, so the interstitial check
		// ignores earlier ads.
		int ads = AdsLog.Lines.Count;
		EngineHost.Run(1);
		Assert.True(text.enabled && Library.heart == 3);
		Assert.StartsWith("show interstitial", AdsLog.Lines[ads]);
		Assert.Equal("level2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void NoLevelPastTheTenthIsUnlocked()
	{
		Play.Level1();
		Library.SetLevel(10);
		// Asking for level 11 leaves the unlocked level at 10.
		Library.SetLevel(11);
		Assert.Equal(10, Library.GetLevel());
	}

	[Fact]
	public void TheCameraFollowsWithinTheMapAndTheHillsMoveByHalfItsShift()
	{
		p = Play.Level1();
		Transform cam = Camera.main.transform, hills = GameObject.Find("Hills").transform;
		// About 8.889; the expected camera limits below are written in terms of it.
		float half = 5 * 1920 / 1080f;
		void Follow(float x, float y, float cx, float cy)
		{
			p.transform.position = new Vector3(x, y);
			EngineHost.Run(0.1f);
			// After 0.1 s the camera has not reached its target yet, so it moves there gradually
			// instead of jumping.
			Assert.NotEqual(cx, cam.position.x, 2);
			EngineHost.Run(3);
			Assert.Equal(new Vector3(cx, cy, -10), cam.position);
			// The hills move by half the camera's shift: for a camera at (20, 1.5) they are at
			// (10, 0.25).
			Assert.Equal(new Vector3(cx / 2, (cy - 1) / 2, -0.5f), hills.position);
		}
		Follow(20, 1.5f, 20, 1.5f);
		// Far right and up, the camera stops at x 60 - half ≈ 51.11 and y 1.9; far left and down,
		// it stops at half - 27 ≈ -18.11 and y 0.
		Follow(100, 10, 60 - half, 1.9f);
		Follow(-100, -10, half - 20 - 7, 0);
		// With LeftCamera on, the camera sits half - 1 to the right of the player: 10 + 7.889 ≈
		// 17.89.
		Camera.main.GetComponent<MainCamera>().LeftCamera = true;
		Follow(10, 1, 10 + half - 1, 1);
	}
}
