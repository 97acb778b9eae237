using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests
{
	static GameObject p;
	/// <summary>
	/// Each accessor looks the component up again, so it stays valid after p is replaced.
	/// </summary>
	static Controller Ctl => p.GetComponent<Controller>();
	static PowerManager Pm => p.GetComponent<PowerManager>();
	static HealthManager Hm => p.GetComponent<HealthManager>();
	static Rigidbody2D Rig => p.GetComponent<Rigidbody2D>();
	/// <summary>
	/// In the tests below, source 0 carries the looping skill 4 sound and source 1 the jump sound.
	/// </summary>
	static AudioSource Src(int i) => p.GetComponents<AudioSource>()[i];

	/// <summary>Level 1, the player at x, a box tagged and layered box at (bx, by).</summary>
	static void Start(float x = 0, string box = null, float bx = 0, float by = 0)
	{
		p = Play.Level1();
		p.transform.position = new Vector3(x, 1);
		if (box != null)
			Scenes.Box(Scenes.Obj(box, x: bx, y: by, tag: box, layer: box), 1, 2);
		// One frame lets the new objects start before any input.
		EngineHost.Frame();
	}

	/// <summary>The attack that the key starts; J's clip event fired, the attack ended.</summary>
	static int Attack(char key)
	{
		Play.Hold(key == 'J' ? KeyCode.J : KeyCode.K);
		// For J the clip event PlusSkillJ is sent before the attack is ended; for K, EndAttack is
		// simply sent twice.
		p.SendMessage(key == 'J' ? "PlusSkillJ" : "EndAttack");
		p.SendMessage("EndAttack");
		return Ctl.CurrentAttack;
	}

	/// <summary>Skill 4 held, power regaining.</summary>
	static void Regain()
	{
		Start();
		CF2Input.Press(KeyCode.I);
		EngineHost.Frame();
		p.SendMessage("StatePlusPW", 1);
	}

	[Fact]
	public void ConfigSpawnsTheChosenCharacterAtSp0()
	{
		Play.Level1();
		// The level is started once so the saved character can be set, then reloaded to spawn it.
		Library.SetCharacter(3);
		SceneManager.LoadScene("level1");
		EngineHost.Frame();
		p = GameObject.Find("Player");
		Assert.Equal("Character 3(Clone)", p.transform.parent.name);
		// The chosen prefab's clone is the player's parent, and the player stands at (0, 1).
		Assert.Equal(new Vector3(0, 1), p.transform.position);
	}

	[Fact]
	public void KeysWalkStopAndJumpTwice()
	{
		Start();
		CF2Input.Press(KeyCode.A);
		EngineHost.Frame();
		// With A held the player faces left (x scale -1), so the product equals velocity.x, which
		// is expected to be -8.
		Assert.Equal(-8, Rig.velocity.x * p.transform.localScale.x * -1);
		CF2Input.Release(KeyCode.A);
		Play.Hold(KeyCode.D);
		Assert.Equal(new Vector3(1, 1), p.transform.localScale);
		// One frame of D turns the player right, and after the release the horizontal velocity is
		// 0.
		Assert.Equal(0, Rig.velocity.x);
		for (int i = 0; i < 3; i++)
		{
			// Stopping the jump sound and zeroing the velocity on each pass makes the checks see
			// only this press: the first two jumps give 10 upward and play jump, and the third
			// does nothing.
			Src(1).Stop();
			Rig.velocity = Vector2.zero;
			Play.Hold(KeyCode.Space);
			Assert.Equal(i < 2 ? 10 : 0, Rig.velocity.y);
			Assert.Equal(i < 2, Src(1).isPlaying && Src(1).clip.name == "jump");
		}
	}

	[Fact]
	public void AWallTaggedGroundInFrontStopsTheWalk()
	{
		Start(0, "Ground", 1.5f, 1);
		Play.Hold(KeyCode.D, 30);
		// The solid Ground block at x 1.5 stops the player between 0.3 and 0.5.
		Assert.InRange(p.transform.position.x, 0.3f, 0.5f);
	}

	[Fact]
	public void OnDeadGroundInputIsIgnoredAndThePlayerDies()
	{
		Start(0, "DeadGround");
		GameObject effect = Ctl.deadEffect;
		Play.Hold(KeyCode.D, 2);
		// On DeadGround input is ignored, health drops to 0 and the Dead state starts; the dead
		// effect is the same object before and after.
		Assert.Equal(0, p.transform.position.x);
		Assert.Equal(0, Hm.currentHealth);
		Assert.Equal("Dead", p.GetComponent<Animator>().CurrentState);
		Assert.True(effect && effect == Ctl.deadEffect);
	}

	[Fact]
	public void JKAndLCycleTheSkillsAndSpendPower()
	{
		Start();
		Ctl.UseShadow = true;
		// Four J presses cycle 1, 2, 3 and back to 1; four K presses give 5, 5, 6, 5.
		Assert.Equal(new[] { 1, 2, 3, 1, 5, 5, 6, 5 }, System.Array.ConvertAll("JJJJKKKK".ToCharArray(), Attack));
		// The eight attacks spend 290 of the starting 1000 power.
		Assert.Equal(1000 - 90 - 200, Pm.CurrentPower);
		Play.Hold(KeyCode.L);
		Assert.Equal(7, Ctl.CurrentAttack);
		// With UseShadow on, L starts attack 7 and spawns a shadow whose canvas renders to the
		// main camera.
		Assert.Same(Camera.main, GameObject.Find("Shadow(Clone)").GetComponent<Canvas>().worldCamera);
		p.SendMessage("EndAttack");
		Pm.CurrentPower = 99;
		Play.Hold(KeyCode.L);
		// With 99 power, L starts no attack, UsePower(100) fails and the power is left as it was.
		Assert.Equal(0, p.GetComponent<Animator>().GetInteger("Attacks"));
		Assert.False(Pm.UsePower(100));
		Assert.Equal(99, Pm.CurrentPower);
	}

	[Theory]
	[InlineData(3, 20)]
	[InlineData(5, 20)]
	[InlineData(6, 25)]
	[InlineData(7, 30)]
	public void EffectsLaunchFromRightTheWayThePlayerFaces(int skill, float speed)
	{
		Start();
		// Holding A turns the player left, so every shot must fly toward -x from the Right marker.
		Play.Hold(KeyCode.A);
		p.SendMessage("Effects", skill);
		Transform shot = GameObject.Find("Skill " + skill + "(Clone)").transform;
		Assert.Equal(Ctl.Right.position, shot.position);
		// Skill 7 keeps its moving body on child 2; for the other skills the clone itself moves.
		Assert.Equal(-speed, (shot.childCount > 0 ? shot.GetChild(2) : shot).GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void WalkAttackSlidesAt30ThenSlowsTo0()
	{
		Start();
		p.SendMessage("WalkAttack", 0.2f);
		// A 1-point hit lands during the slide, yet after 0.2 s x is still locked and moving at 30
		// units per second.
		Hm.MinusHealth(1, -1, Vector2.zero);
		EngineHost.Run(0.2f);
		Assert.True(Ctl.LockX);
		Assert.Equal(30, Rig.velocity.x);
		EngineHost.Run(0.2f);
		// By 0.4 s the slide is slowing, and by 0.9 s x is unlocked and still.
		Assert.InRange(Rig.velocity.x, 1, 29);
		EngineHost.Run(0.5f);
		Assert.False(Ctl.LockX);
		Assert.Equal(0, Rig.velocity.x);
	}

	[Fact]
	public void HoldingIRegainsPowerUntilStatePlusPW0()
	{
		Regain();
		Pm.CurrentPower = 900;
		EngineHost.Run(0.5f);
		Assert.Equal(4, Ctl.CurrentAttack);
		Assert.Equal(975, Pm.CurrentPower);
		EngineHost.Run(1);
		Assert.Equal(1000, Pm.CurrentPower);
		// StatePlusPW 0 ends the regain, so after 0.2 s a power set to 500 stays at 500.
		p.SendMessage("StatePlusPW", 0);
		EngineHost.Run(0.2f);
		Pm.CurrentPower = 500;
		EngineHost.Run(0.5f);
		Assert.Equal(500, Pm.CurrentPower);
		CF2Input.Release(KeyCode.I);
		EngineHost.Frame();
		Assert.Equal(0, p.GetComponent<Animator>().GetInteger("Attacks"));
	}

	[Fact]
	public void SkillFourLoopsItsSoundOnSourceZeroUntilItStops()
	{
		Regain();
		// Skill 4's sound loops on source 0 and stops within 0.2 s of StatePlusPW 0.
		Assert.True(Src(0).isPlaying && Src(0).loop);
		Assert.Equal("skill 4", Src(0).clip.name);
		p.SendMessage("StatePlusPW", 0);
		EngineHost.Run(0.2f);
		Assert.False(Src(0).isPlaying);
	}

	[Fact]
	public void APunchHurtsAndDeathRevivesAtTheCheckpointWithAHeartLess()
	{
		Start(16);
		// A trigger checkpoint sits at x 18, and moving the player to 18, 16 and 20 passes over
		// it.
		Scenes.Box(Scenes.Obj("Checkpoint 2", x: 18, y: 1).AddComponent<SavePosition>().gameObject, 1, 2, true);
		foreach (float x in new[] { 18f, 16, 20 })
		{
			p.transform.position = new Vector3(x, 1);
			EngineHost.Frame();
		}
		GameObject.Find("Enemy").SendMessage("HandleDame");
		// The enemy's hit takes 5 of 1000 health, knocks the player back at (-5, 0) and shrinks
		// the life bar to 0.995.
		Assert.Equal(995, Hm.currentHealth);
		Assert.Equal(new Vector2(-5, 0), Rig.velocity);
		Assert.Equal(0.995f, Hm.lifeBar.transform.localScale.x);
		Assert.Equal(p.transform.position, GameObject.Find("Minus Health(Clone)").transform.position);
		// A lethal hit that carries the shadow prefab spawns a shadow.
		Hm.MinusHealth(1000, 1, Vector2.zero, 5, Ctl.Shadow);
		Assert.True(GameObject.Find("Shadow(Clone)"));
		EngineHost.Frame();
		Assert.Equal("Dead", p.GetComponent<Animator>().CurrentState);
		p.SendMessage("Dead");
		EngineHost.Run(0.5f);
		// 0.5 s after Dead the player revives at the checkpoint (18, 1) at full health, and the
		// heart label shows 02.
		Assert.Equal(new Vector3(18, 1), p.transform.position);
		Assert.Equal(1000, Hm.currentHealth);
		Assert.Equal("02", Ctl.heart.text);
	}

	[Fact]
	public void DeathStopsALoopingSkillAndPlaysTheDeathSoundOnce()
	{
		Regain();
		Hm.MinusHealth(1000, 1, Vector2.zero);
		// Death stops the looping skill sound and clears plusPW.
		Assert.False(Src(0).isPlaying || Ctl.plusPW);
		AudioSource fx = GameObject.Find("Sound Effects").GetComponent<AudioSource>();
		Assert.Equal("dead", fx.clip.name);
		fx.Stop();
		EngineHost.Frame();
		// Once stopped, the death sound is not started again on the next frame, so it plays only
		// once.
		Assert.False(fx.isPlaying);
	}

	[Fact]
	public void TheLastHeartOpensTheLoseMenuMutedAndRemovesThePlayer()
	{
		Start();
		Library.heart = 1;
		Hm.MinusHealth(1000, 1, Vector2.zero);
		EngineHost.Frame();
		p.SendMessage("Dead");
		EngineHost.Run(1);
		// Losing the last heart shows the lose menu, hides the controls, removes the player and
		// mutes the listener.
		Assert.True(GameObject.Find("Lose Menu") && !GameObject.Find("Control Freark") && !p);
		Assert.Equal(0, AudioListener.volume);
	}

	/// <summary>A pickup placed on the player and touched.</summary>
	static void Pickup(bool hp, bool max)
	{
		var plus = Scenes.Obj("Pickup", x: p.transform.position.x, y: 1).AddComponent<Plus>();
		plus.PlusHP = hp;
		plus.PlusMaxPower = max;
		Scenes.Box(plus.gameObject, 1, 1, true);
		EngineHost.Frame();
		// Touching the pickup removes it within a frame.
		Assert.False(GameObject.Find("Pickup"));
	}

	[Fact]
	public void ThePowerUpAddsPowerUpToTotalPowerAndIsGone()
	{
		Start();
		Pm.CurrentPower = 950;
		p.transform.position = new Vector3(12, 1);
		EngineHost.Frame();
		// Level 1's Power Up at x 12 raises the power from 950 to the 1000 cap and is removed.
		Assert.Equal(1000, Pm.CurrentPower);
		Assert.False(GameObject.Find("Power Up"));
		Hm.currentHealth = 500;
		Pickup(true, false);
		// The HP pickup adds 100 health, from 500 to 600.
		Assert.Equal(600, Hm.currentHealth);
	}

	[Fact]
	public void MaxPowerBoostsForThirtySeconds()
	{
		Start();
		Pickup(false, true);
		void Check(bool on)
		{
			Assert.Equal(on, p.transform.GetChild(0).gameObject.activeSelf);
			Assert.Same(on ? Ctl.MFullPower : Ctl.Mdefault, p.GetComponent<SpriteRenderer>().material);
			Assert.Equal(on ? 1.5f : 1, Ctl.PlusDame);
			Assert.Equal(Library.HexColor(on ? "#00BFFFFF" : "#FFB800FF"), Pm.powerbar.color);
			Assert.Equal(new[] { on ? 25 : 50, on ? 25 : 50 }, Pm.SkillPower[4..6]);
		}
		Check(true);
		Assert.Equal("max power", GameObject.Find("Sound Effects").GetComponent<AudioSource>().clip.name);
		EngineHost.Run(10);
		Pickup(false, true); // a second boost runs its own 30 s, at the same costs
		Check(true);
		// At 39.9 s after the first pickup, past its own 30 s, the boost is still on; it has ended
		// by 40.1 s.
		EngineHost.Run(29.9f);
		Check(true);
		EngineHost.Run(0.2f);
		Check(false);
	}
}
