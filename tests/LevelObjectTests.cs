/*
 * Drives level 1 with small objects added to it and checks how each level object reacts once the
 * player reaches it or a method is called on it. Each test starts a fresh level through
 * Play.Level1, places objects with Put or the Scenes helpers, and walks the player right by
 * holding D through CF2Input. It then steps the engine by frames or seconds and asserts on
 * positions, velocities, colliders, colours and whether objects still exist. The last test builds
 * the purchase wrapper around a plain object and reads back what reached it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using ControlFreak2;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
	/// <summary>A trigger box placed in level 1.</summary>
	static GameObject Put(string name, float x, float y, float w = 1, float h = 1, string layer = "Default")
	{
		GameObject go = Scenes.Obj(name, x: x, y: y, layer: layer);
		Scenes.Box(go, w, h, true);
		return go;
	}

	[Fact]
	public void ChestReadiesTheDragonWhichCarriesThePlayerToTheLanding()
	{
		GameObject p = Play.Level1();
		var ctl = p.GetComponent<Controller>();
		Put("Chest", 2, 1).AddComponent<Chest>();
		// The dragon gets two trigger boxes; the test later expects the first of them to turn
		// solid once the speech is hidden, so the player can stand on it.
		GameObject d = Put("dragon", 5, 2.5f, 2, 1);
		Scenes.Box(d, 2, 3, true);
		GameObject speech = Scenes.Obj("Speech", d.transform);
		d.AddComponent<Rigidbody2D>();
		d.AddComponent<Dragon>().mask_ground = LayerMask.GetMask("Ground");
		Put("Landing", 14, 2.5f, 2, 1, "Ground");
		CF2Input.Press(KeyCode.D);
		// Walking right reaches the chest first; the speech child going inactive marks the dragon
		// as ready.
		Program.RunUntil(() => !speech.activeSelf);
		Assert.False(d.GetComponent<BoxCollider2D>().isTrigger);
		// LockX going true marks the player as carried; the horizontal gap to the dragon, recorded
		// after the key is released, must survive the death below.
		Program.RunUntil(() => ctl.LockX);
		CF2Input.Release(KeyCode.D);
		float off = p.transform.position.x - d.transform.position.x;
		EngineHost.Run(0.4f);
		// After 0.4 s the dragon flies right at 6 units per second.
		Assert.Equal(6, d.GetComponent<Rigidbody2D>().velocity.x);
		p.GetComponent<HealthManager>().MinusHealth(1000, 1, Vector2.zero);
		EngineHost.Frame();
		// Killing and reviving the player mid-flight leaves the ride intact: 0.55 s later the
		// player stands at y 1 at the same offset from the dragon.
		p.SendMessage("Dead");
		EngineHost.Run(0.55f);
		Assert.Equal(1, p.transform.position.y, 3);
		Assert.Equal(off, p.transform.position.x - d.transform.position.x, 3);
		Program.RunUntil(() => !ctl.LockX);
		Assert.Equal(0, d.GetComponent<Rigidbody2D>().velocity.x);
		// On landing the dragon stops and the save position becomes the dragon's position.
		Assert.Equal(d.transform.position, Library.SavePosition);
		EngineHost.Run(0.45f);
		// The dragon is removed between 0.45 s and 0.5 s after the player is let go.
		Assert.True(d);
		EngineHost.Run(0.05f);
		Assert.False(d);
	}

	[Fact]
	public void LockGroundShowsItsChildrenThenWakesTheRedDragon()
	{
		Play.Level1();
		GameObject g = Put("Lock Ground", 2, 1);
		// A second box is added 3 units to the right; the trigger box from Put stays the first of
		// the two components.
		Scenes.Box(g, 1, 1, true).offset = new Vector2(3, 0);
		GameObject wall = Scenes.Obj("Wall", g.transform);
		wall.SetActive(false);
		g.AddComponent<LockGround>();
		var red = Scenes.Obj("Red Dragon").AddComponent<Animator>();
		CF2Input.Press(KeyCode.D);
		Program.RunUntil(() => wall.activeSelf);
		// Once the wall shows, the first box is disabled and the second enabled; after the red
		// dragon reaches Idlea, the second is disabled as well.
		Assert.Equal(new[] { false, true }, Array.ConvertAll(g.GetComponents<BoxCollider2D>(), b => b.enabled));
		Program.RunUntil(() => red.CurrentState == "Idlea");
		Assert.False(g.GetComponents<BoxCollider2D>()[1].enabled);
	}

	[Fact]
	public void RocksRideOutAndBackTurnAtMarkersOrStayStill()
	{
		GameObject p = Play.Level1();
		GameObject rock = Put("Rock", 0, 0, 3, 1);
		// The player spawns on this rock at x 0, so it rides out to the right with it.
		rock.AddComponent<RockWalk>().LeftRight = true;
		GameObject lift = Scenes.Obj("Lift", x: -5, y: 3), still = Scenes.Obj("Still", x: -8, y: 3);
		foreach (GameObject r in new[] { lift, still })
		{
			r.AddComponent<Rigidbody2D>().velocity = Vector2.right;
			r.AddComponent<RockWalk>().mask_endpos = LayerMask.GetMask("EndPos");
		}
		lift.GetComponent<RockWalk>().TopBottom = true;
		Put("End", -5, 6, layer: "EndPos");
		// By x 20.75 the player must be parented to the rock.
		Program.RunUntil(() => rock.transform.position.x >= 20.75f);
		Assert.Equal(rock.transform, p.transform.parent);
		float x = rock.transform.position.x;
		EngineHost.Frame();
		// On the way back each frame covers 0.2% of the distance toward x = -30: from 20.75 that
		// is (20.75 + 30) * 0.002 = 0.1015 units.
		Assert.Equal(x - (x + 30) * 0.002f, rock.transform.position.x, 4);
		// The lift, flagged TopBottom, meets the End marker on the EndPos layer and turns down at
		// 3 units per second, while the rock with neither flag stays where it was despite its
		// starting velocity.
		Assert.Equal(-3, lift.GetComponent<Rigidbody2D>().velocity.y);
		Assert.Equal(new Vector3(-8, 3), still.transform.position);
	}

	[Fact]
	public void BlackButtonFreesItsBlockWhileThePlayerStandsOnIt()
	{
		Play.Level1();
		GameObject button = Put("Button", 3, 0.5f, 1, 0.4f);
		var sprite = button.AddComponent<SpriteRenderer>();
		GameObject block = Scenes.Obj("Block", x: 6, y: 3);
		block.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
		button.AddComponent<blackButton>().obj = block;
		Scenes.Box(Scenes.Obj("Stone", x: 3, y: 0.5f), 0.2f, 0.2f).gameObject.AddComponent<Rigidbody2D>(); // neither player nor box
		// The stone resting on the button is neither the player nor a box, so after a frame the
		// block is still fully frozen.
		EngineHost.Frame();
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, block.GetComponent<Rigidbody2D>().constraints);
		CF2Input.Press(KeyCode.D);
		// A SpriteRenderer starts white, so any other colour means the player has reached the
		// button.
		Program.RunUntil(() => sprite.color != Color.white);
		Assert.Equal(Library.HexColor("#00A0FF"), sprite.color);
		// While the button is pressed, the block is freed only vertically: its X position and
		// rotation stay frozen.
		Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, block.GetComponent<Rigidbody2D>().constraints);
		// D is still held, so the player walks off; the button turns black and the block is frozen
		// again.
		Program.RunUntil(() => sprite.color == Color.black);
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, block.GetComponent<Rigidbody2D>().constraints);
	}

	[Fact]
	public void BarrierTakesAllThePlayersHealth()
	{
		GameObject p = Play.Level1();
		Put("Barrier", 2, 1).AddComponent<pervent>();
		var hm = p.GetComponent<HealthManager>();
		// Fifteen frames of walking reach the barrier at x 2, which leaves the player dead at 0
		// health.
		Play.Hold(KeyCode.D, 15);
		Assert.True(hm.dead);
		Assert.Equal(0, hm.currentHealth);
	}

	[Fact]
	public void SkillFollowsThePlayerWidensAndIsRemovedOnHittingAnEnemy()
	{
		GameObject p = Play.Level1();
		GameObject prefab = p.GetComponent<Controller>().Effect_skill_7;
		// The prefab itself is set up, so every clone fired from it carries these settings; its
		// children 1 and 2 are the beam and the shot.
		prefab.AddComponent<FixSkills>();
		Transform beam = prefab.transform.GetChild(1), shot = prefab.transform.GetChild(2);
		Scenes.Box(shot.gameObject, 0.5f, 0.5f, true);
		var skill = shot.gameObject.AddComponent<Skills>();
		skill.IsDestroy = true;
		skill.timeDestroy = 5;
		skill.fix_scale = 0.5f;
		skill.objScale = beam.gameObject;
		skill.obj_fix = prefab;
		p.SendMessage("Effects", 7);
		GameObject fired = GameObject.Find("Skill 7(Clone)");
		// The children are fetched again from the clone, because the earlier references point into
		// the prefab.
		beam = fired.transform.GetChild(1);
		shot = fired.transform.GetChild(2);
		Transform right = p.transform.FindChild("Right");
		float rx = right.position.x, fx = fired.transform.position.x, sx = shot.position.x;
		Play.Hold(KeyCode.D, 4);
		// While the player walks, the fired skill moves exactly as far as the player's Right
		// marker, so it follows the player.
		Assert.Equal(right.position.x - rx, fired.transform.position.x - fx, 4);
		// The beam's x scale grows by fix_scale per unit the shot travels: a shot that has moved 2
		// units gives 1 + 2 * 0.5 = 2.
		Assert.Equal(1 + (shot.position.x - sx) * 0.5f, beam.localScale.x, 4);
		Program.RunUntil(() => !fired);
		// Removal before 1 s, far short of the timeDestroy of 5, shows that it came from hitting
		// an enemy and not from the timer.
		Assert.True(Time.time < 1);
	}

	[Fact]
	public void CoinPopsUpAndIsGoneAfterSixTenths()
	{
		Play.Level1();
		GameObject.Find("Enemy").GetComponent<EnmitysHealth>().MinusHealth(100, Vector2.zero);
		// The killing hit spawns the coin at once.
		GameObject coin = GameObject.Find("Coin(Clone)");
		float y = coin.transform.position.y;
		EngineHost.Run(0.3f);
		// The coin rises 3 units in its first 0.3 s and is destroyed on the first frame after 0.6
		// s.
		Assert.Equal(y + 3, coin.transform.position.y, 3);
		EngineHost.Run(0.3f);
		Assert.True(coin);
		EngineHost.Frame();
		Assert.False(coin);
	}

	[Fact]
	public void ImportObjectLogsItsErrorEveryFrame()
	{
		Play.Level1();
		Scenes.Obj("Map").AddComponent<Tiled2Unity.ImportBehaviour>().ImportName = "map1";
		var log = new StringWriter();
		TextWriter console = Console.Out;
		// The import error is written to standard output, so Console.Out is captured for the run
		// and put back before asserting.
		Console.SetOut(log);
		EngineHost.Run(0.05f);
		Console.SetOut(console);
		// 0.05 s of engine time covers three frames, with one message per frame.
		Assert.Equal(3, Regex.Matches(log.ToString(), "ImportBehaviour map1 left in scene").Count);
	}

	/// <summary>
	/// AndroidJavaObject wraps this plain object; the purchase wrapper reaches getProductId and
	/// recordResolution by their names.
	/// </summary>
	class JavaPurchase
	{
		public int resolution = -1;
		string getProductId() => "coins100";
		void recordResolution(int r) => resolution = r;
	}

	[Fact]
	public void InAppPurchaseAsksTheJavaObject()
	{
		var java = new JavaPurchase();
		var purchase = new GoogleMobileAds.Android.CustomInAppPurchase(new AndroidJavaObject(java));
		Assert.Equal("coins100", purchase.ProductId);
		purchase.RecordResolution(PurchaseResolutionType.Success);
		// Success reaches the object as the integer 3.
		Assert.Equal(3, java.resolution);
	}
}
