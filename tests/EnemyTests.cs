// The fifteen kinds of enemy, each placed in level 1 as the example builds it, with the player.
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class EnemyTests
{
	/// <summary>
	/// Each test assigns the player here, through Foe or Play.Level1, before Hp, Zone or any
	/// assertion on the player reads it.
	/// </summary>
	static GameObject P;
	static int Hp => P.GetComponent<HealthManager>().currentHealth;
	static Vector2 V(Component c) => c.GetComponent<Rigidbody2D>().velocity;
	static Animator A(Component c) => c.GetComponent<Animator>();
	static void Send(Component c, string m, object a = null) => c.gameObject.SendMessage(m, a);

	/// <summary>Level 1 without its enemy, and a T put in it.</summary>
	static T Foe<T>(float x, float y = 1) where T : MonoBehaviour, new()
	{
		P = Play.Level1();
		// Destroy only queues the level's Enemy, so it is gone only once the next frame has run;
		// until then GameObject.Find can still return it.
		Object.Destroy(GameObject.Find("Enemy"));
		return Put<T>(x, y);
	}

	/// <summary>
	/// A T at x, y with a body, animator, sound, a 1 x 2 box and 100 health; its probes Right (or turn) and
	/// Bottom (or bottom) are children ahead of it, Bottom at its feet as in the example's Enemy, and each
	/// LayerMask field is the layer its name gives (mask_endpos: "EndPos").
	/// </summary>
	static T Put<T>(float x, float y) where T : MonoBehaviour, new()
	{
		GameObject e = Scenes.Obj("Foe", null, x, y, "Enmitys", "Enmitys");
		e.AddComponent<Rigidbody2D>();
		e.AddComponent<Animator>();
		e.AddComponent<AudioSource>();
		Scenes.Box(e, 1, 2);
		var h = e.AddComponent<EnmitysHealth>();
		h.TotalHealth = h.CurrentHealth = 100;
		h.minusHealth = Scenes.Prefab("-");
		// The script is added last, so an Awake run by AddComponent already finds the body,
		// animator, sound, box and health, but not the masks and probes that the loop below sets
		// afterwards.
		T t = e.AddComponent<T>();
		foreach (var f in typeof(T).GetFields())
		{
			// A LayerMask field's name becomes a layer name: mask_endpos drops its prefix to
			// endpos, takes a capital E and then pos becomes Pos, giving EndPos; a field named
			// ground gives Ground.
			string n = f.Name.Replace("mask_", "");
			bool b = char.ToLower(n[0]) == 'b';
			if (f.FieldType == typeof(LayerMask))
				f.SetValue(t, (LayerMask)LayerMask.GetMask(char.ToUpper(n[0]) + n[1..].Replace("pos", "Pos")));
			else if (f.FieldType == typeof(Transform) && n is "Right" or "turn" or "Bottom" or "bottom")
				f.SetValue(t, Scenes.Obj(n, e.transform, b ? 0.4f : 0.6f, b ? -1 : 0).transform);
		}
		return t;
	}

	/// <summary>A marker: a small box on the layer.</summary>
	static GameObject Mark(string layer, float x, float y = 0) => Scenes.Box(Scenes.Obj(layer, null, x, y, layer: layer), 0.2f, 0.2f).gameObject;

	/// <summary>A T whose box is a trigger, and the player stepped into it.</summary>
	static T Zone<T>() where T : MonoBehaviour, new()
	{
		// The 1-wide box centred at x 3 spans 2.5 to 3.5, so moving the player to 2.5 puts it on
		// the zone's left edge.
		var z = Foe<T>(3);
		z.GetComponent<BoxCollider2D>().isTrigger = true;
		// This frame clears the queued level Enemy before the player is moved into the zone.
		Frame();
		P.transform.position = new Vector3(2.5f, 1);
		return z;
	}

	/// <summary>A platform whose left edge the enemies read at x.</summary>
	static Transform Ground(float x) => Scenes.Box(Scenes.Obj("Platform", null, x, -0.5f), 40, 1).transform;

	[Fact]
	public void Enmity1PunchesThePlayerInReachAndTurnsAtPatrolMarkers()
	{
		P = Play.Level1();
		var e = GameObject.Find("Enemy").GetComponent<Enmity1>();
		Run(1.5f); // walks left at 5 from x 8 to the player
		Assert.Equal(1, A(e).GetInteger("Attacks"));
		Assert.Equal(0, V(e).x);
		Send(e, "HandleDame");
		Assert.Equal(995, Hp);
		Assert.Equal(-5, V(P.transform).x);
		Assert.True(e.GetComponent<AudioSource>().isPlaying);
		// Moving the player far left takes it out of reach; the Pos marker is put 1.5 to the
		// enemy's left, the way it was walking.
		P.transform.position = new Vector3(-20, 1);
		Mark("Pos", e.transform.position.x - 1.5f);
		Run(0.5f);
		Assert.True(A(e).GetBool("idlea"));
		Assert.Equal(0, V(e).x);
		Run(1); // turned after dld s, and walks off the marker
		Assert.Equal(-1, e.transform.localScale.x);
		Assert.Equal(5, V(e).x);
	}

	[Fact]
	public void Enmity1ChaseTurnsBackAtAnEndMarker()
	{
		P = Play.Level1();
		var e = GameObject.Find("Enemy").GetComponent<Enmity1>();
		e.UseChase = true;
		Run(1.5f); // the punch starts the chase
		P.transform.position = new Vector3(-8, 1);
		// The marker at −2 lies between the enemy and the player at −8, so the chase reaches the
		// marker first.
		Mark("EndPos", -2);
		Run(1); // chased left to the marker
		Assert.False(e.GetComponent<EnmitysHealth>().Trase);
		Assert.Equal(-1, e.transform.localScale.x);
		Assert.Equal(5, V(e).x); // was -5: on past the marker, backwards
	}

	[Fact]
	public void Enmity2FliesAtThePlayerAndExplodes()
	{
		var b = Foe<Enmity2>(6);
		// A Distance of 7 from x 6 is expected to cover the player from the first frame, which
		// sets the flying velocity of −10.
		b.Distance = 7;
		b.Explosion = new AudioClip("boom");
		b.GetComponent<BoxCollider2D>().isTrigger = true;
		var eh = b.GetComponent<EnmitysHealth>();
		eh.CurrentHealth = 1;
		Frame();
		Assert.Equal(-10, V(b).x);
		Run(1);
		Assert.Equal(970, Hp);
		Assert.True(eh.Isdead);
		Assert.Equal("Explode", A(b).CurrentState);
		Assert.Equal("boom", GameObject.Find("Sound Effects").GetComponents<AudioSource>()[1].clip.name);
	}

	[Fact]
	public void Enmity3HopsTowardThePlayerAndAttacksInReach()
	{
		var f = Foe<Enmity3>(2.5f);
		f.gameObject.AddComponent<CircleCollider2D>();
		Run(0.8f);
		Assert.Equal(-1, f.transform.localScale.x);
		Assert.Equal(new Vector2(-6, 6), V(f));
		f.transform.position = new Vector3(1.8f, 1); // lands (there is no gravity) in reach
		f.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Run(0.8f);
		Assert.True(A(f).GetBool("Attack"));
		Assert.Equal(Vector2.zero, V(f));
		Send(f, "HandleAttack");
		Assert.Equal(995, Hp);
		Send(f, "frogDead");
		Assert.False(f.GetComponent<CircleCollider2D>().enabled);
		// Two seconds after frogDead the frog is expected to be destroyed, so it compares equal to
		// null.
		Run(2);
		Assert.True(f == null);
	}

	[Fact]
	public void Enmity4StopsWithAttack1AfterAChaseAndDashesWhenItHit()
	{
		var b = Foe<Enmity4>(20);
		b.ground = Ground(-5);
		b.Effect_1 = Scenes.Prefab("fx", children: 3);
		b.Punchs = Scenes.Clips("punch");
		Run(1.6f); // chased for 1.5 s
		Assert.Equal(1, A(b).GetInteger("Attacks"));
		Assert.Equal(0, V(b).x);
		Send(b, "HandleAttack1");
		Assert.Equal(970, Hp);
		Assert.Equal(-50, V(GameObject.Find("fx(Clone)").transform.GetChild(2)).x);
		Run(1); // the hit arms the dash
		Assert.Equal(3, A(b).GetInteger("Attacks"));
		Assert.Equal(-25, V(b).x);
		// Frames are stepped one at a time until the dash at 25 a second carries the enemy past x
		// 1; HandleAttack3 then takes 40, from 970 to 930.
		while (b.transform.position.x > 1)
			Frame();
		Send(b, "HandleAttack3");
		Assert.Equal(930, Hp);
	}

	[Fact]
	public void Enmity6ThrowsABombThatHitsThePlayerOnce()
	{
		var t = Foe<Enmity6>(1.5f);
		t.boom = Scenes.Prefab("bomb", body: true);
		t.boom.AddComponent<Animator>();
		Scenes.Box(t.boom, 0.5f, 0.5f, true);
		t.boom.AddComponent<Enmity5>().Explosion = new AudioClip("boom");
		Send(t, "Attack");
		var bomb = GameObject.Find("bomb(Clone)").GetComponent<Enmity5>();
		Assert.True(bomb.AutoDead);
		Assert.InRange(V(bomb).x, -7, -5);
		Assert.Equal(5, V(bomb).y);
		Run(0.5f);
		Assert.Equal(950, Hp);
		Assert.Equal("Boom Explode", A(bomb).CurrentState);
		Assert.Equal("boom", GameObject.Find("Sound Effects").GetComponents<AudioSource>()[2].clip.name);
		// Five more seconds with the bomb still in the scene leave health at 950, so the bomb has
		// not hit a second time.
		Run(5);
		Assert.Equal(950, Hp);
		Send(bomb, "DestroyThis");
		Frame();
		Assert.True(bomb == null);
	}

	[Fact]
	public void Enmity7FacesThePlayerInRangeAndShoots()
	{
		var s = Foe<Enmity7>(2.5f);
		s.bullet = Scenes.Prefab("bullet", body: true);
		Run(0.2f);
		Assert.Equal(-1, s.transform.localScale.x);
		Assert.Equal(0, V(s).x);
		Assert.True(A(s).GetBool("Attack"));
		Send(s, "Shooter");
		Assert.Equal(-50, V(GameObject.Find("bullet(Clone)").transform).x);
		Assert.Equal(995, Hp);
	}

	[Fact]
	public void Enmity7TurnsOnceOnAnEndMarkerUnderfoot()
	{
		var s = Foe<Enmity7>(8);
		// The 2 x 0.2 EndPos box centred at 8, 0 lies under the foe's feet, which its box at y 1
		// puts at y 0; the Bottom probe at world 8.4, 0 is inside it.
		Scenes.Box(Scenes.Obj("EndPos", null, 8, 0, layer: "EndPos"), 2, 0.2f);
		Run(0.5f);
		Assert.Equal(-1, s.transform.localScale.x);
		// The marker spans x 7 to 9, so ending left of 7 while facing −1 shows the foe turned once
		// and walked on left instead of turning back on each frame it stood on the marker.
		Assert.True(s.transform.position.x < 7);
	}

	[Fact]
	public void Enmity8RaisesTentaclesUnderThePlayerThatHitOnceArmed()
	{
		var t = Foe<Enmity8>(5, 1.15f);
		t.ground = Ground(-5);
		t.tentacles = Scenes.Prefab("tentacle");
		t.tentacles.tag = "Tentacle";
		Scenes.Box(t.tentacles, 0.5f, 2, true);
		t.tentacles.AddComponent<ojbE8>();
		var eh = t.GetComponent<EnmitysHealth>();
		eh.CurrentHealth = 50;
		Run(0.55f);
		GameObject[] all = GameObject.FindGameObjectsWithTag("Tentacle");
		// Three tentacles are expected, the first at x 0 and 1.2 up, each linked back to this
		// Enmity8 through its minion field.
		Assert.Equal(3, all.Length);
		Assert.Equal(new Vector3(0, 1.2f), all[0].transform.position);
		Assert.All(all, g => Assert.Same(t, g.GetComponent<ojbE8>().minion));
		// The health set to 50 above is expected back at its total of 100 by the time the
		// tentacles are up.
		Assert.Equal(100, eh.CurrentHealth);
		all[0].SendMessage("HandleDame");
		Run(0.1f);
		Assert.Equal(995, Hp);
		all[1].SendMessage("Dead");
		Frame();
		all[2].SendMessage("Dead");
		Frame();
		// The foe, put at y 1.15, is expected 0.1 lower after the two tentacle deaths, compared to
		// three decimal places.
		Assert.Equal(1.05f, t.transform.position.y, 3);
		Assert.True(all[2] == null);
	}

	[Fact]
	public void Enmity9Takes3Every0_1sWhileThePlayerStaysInside()
	{
		Zone<Enmity9>();
		// Ten ticks of 3 within the 1.05 s take 30, leaving 970.
		Run(1.05f);
		Assert.Equal(970, Hp);
	}

	[Fact]
	public void Enmity10WalksInWithTheDragonThenStopsAndShoots()
	{
		var e = Foe<Enmity10>(-10);
		Transform t = e.transform;
		t.localScale = new Vector3(-1, 1);
		// The five children sit at these local points; only children 0 and 1 start active, so the
		// fire, child 3, starts hidden and child 1 starts shown.
		float[] x = { 0, 0, -1.2f, -1, 0 }, y = { 4, 0, 0, 0, 2 };
		for (int i = 0; i < 5; i++)
			Scenes.Obj("Child " + i, t, x[i], y[i]).SetActive(i < 2);
		GameObject fire = t.GetChild(3).gameObject, hidden = t.GetChild(1).gameObject;
		e.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite(2, 2);
		var eh = e.GetComponent<EnmitysHealth>();
		// Health starts disabled; reaching Shooter is expected to enable it again.
		eh.enabled = false;
		GameObject d = Scenes.Obj("Dragon", null, -9, 5, layer: "Ground");
		Scenes.Box(d, 2, 1);
		d.AddComponent<Rigidbody2D>();
		Scenes.Obj("Speech", d.transform);
		e.dragon = d.AddComponent<Dragon>();
		e.RockWalk = Scenes.Obj("Rock");
		e.RockWalk.AddComponent<Rigidbody2D>();
		e.bullet = Scenes.Prefab("bullet", body: true);
		var barrier = Scenes.Obj("Barrier", null, -30, 1, "pervent").AddComponent<pervent>();
		Scenes.Box(barrier.gameObject, 1, 3);
		Scenes.Box(Scenes.Obj("End", null, 20, 1, layer: "Ground"), 0.2f, 0.2f);
		var cam = Camera.main.GetComponent<MainCamera>();
		Run(1.1f);
		Assert.Equal("Walk", A(e).CurrentState);
		Assert.Equal(10, V(e).x);
		Assert.Equal(10, e.dragon.Speed);
		Assert.False(hidden.activeSelf);
		Assert.True(cam.LeftCamera);
		var hm = P.GetComponent<HealthManager>();
		var box = barrier.GetComponent<BoxCollider2D>();
		hm.currentHealth = 0; // the player dies during the walk-in: the barriers open for 2.5 s
		Frame();
		Assert.True(!barrier.IsAction && box.isTrigger);
		hm.currentHealth = 1000;
		// Frames are stepped until the walk at 10 a second reaches x 13.
		while (t.position.x < 13)
			Frame();
		Assert.Equal(4, t.childCount); // child 0 gone past the camera's far edge
		Run(1); // at the end marker
		Assert.Equal("WaitShoot", A(e).CurrentState);
		Assert.True(barrier.IsAction && !box.isTrigger); // shut again 2.5 s after the death
		// Six tenths of a second after WaitShoot the foe reaches Shooter, which is expected to
		// show the fire, enable health, end the camera's LeftCamera flag, freeze the rock's x and
		// rotation and shut the barrier again.
		Run(0.6f);
		Assert.Equal("Shooter", A(e).CurrentState);
		Assert.True(fire.activeSelf && eh.enabled && !cam.LeftCamera);
		Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, e.RockWalk.GetComponent<Rigidbody2D>().constraints);
		Assert.Equal("Ground", barrier.tag);
		Assert.False(barrier.IsAction || barrier.GetComponent<BoxCollider2D>().isTrigger);
		Send(e, "Shoot");
		Assert.Equal(50, V(GameObject.Find("bullet(Clone)").transform).x);
		Assert.Equal(990, Hp);
		// Health of 0 is expected to hide the fire within the next frame.
		eh.CurrentHealth = 0;
		Frame();
		Assert.False(fire.activeSelf);
	}

	[Fact]
	public void Enmity11ExplodesOnThePlayer()
	{
		var x = Zone<Enmity11>();
		Frame();
		Assert.True(A(x).GetBool("Explode"));
		// The explosion takes 200 and throws the bomber up at 20 a second; one second later it is
		// gone.
		Send(x, "Explosion");
		Assert.Equal(800, Hp);
		Assert.Equal(20, V(x).y);
		Run(1);
		Assert.True(x == null);
	}

	[Fact]
	public void Enmity12ShowsTheFireOneByOneAndTheBridge()
	{
		var f = Foe<Enmity12>(3);
		f.skill = Scenes.Obj("Skill");
		for (int i = 0; i < 3; i++)
			Scenes.Obj("Fire", f.skill.transform).SetActive(false);
		f.bridge = Scenes.Obj("Bridge");
		// The string gives three digits, 1 for each active Fire child, followed by the bridge's
		// activeSelf as True or False: 110True means the first two fires and the bridge are shown.
		string Shown() => string.Concat(Enumerable.Range(0, 3).Select(i => f.skill.transform.GetChild(i).gameObject.activeSelf ? 1 : 0)) + f.bridge.activeSelf;
		Send(f, "OnAttack", 1);
		Assert.Equal("100True", Shown());
		// Each 0.04 s run shows one more fire.
		Run(0.04f);
		Assert.Equal("110True", Shown());
		Run(0.04f);
		Assert.Equal("111True", Shown());
		Send(f, "OnAttack", 0);
		Assert.Equal("000False", Shown());
	}

	[Fact]
	public void Enmity13FlashesOntoThePlayerAndCyclesItsAttacks()
	{
		var e = Foe<Enmity13>(8);
		e.Ground = Ground(-5);
		e.Ground.position += new Vector3(0, 1); // at the player's feet
		e.Explosion = Scenes.Prefab("Explosion");
		Frame();
		Assert.True(A(e).GetBool("Flash"));
		Send(e, "UseFlash");
		// The attack number is expected to run 1, 2, 3 and wrap back to 1, moving one step for
		// each EndAttack followed by a frame.
		foreach (int n in new[] { 1, 2, 3, 1 })
		{
			Frame();
			Assert.Equal(n, A(e).GetInteger("Attacks"));
			Send(e, "EndAttack");
		}
		// The argument is the damage taken: 7, leaving 993.
		Send(e, "HanleAttack", 7);
		Assert.Equal(993, Hp);
		// A player up at −2, 4 is expected to switch the foe to Attack1, whose hit takes 50 and
		// spawns the Explosion prefab.
		P.transform.position = new Vector3(-2, 4);
		Frame();
		Assert.True(A(e).GetBool("Attack1"));
		Send(e, "HanleAttack1");
		Assert.Equal(943, Hp);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void Enmity14ExplodesOnThePlayerAndEnmity15Heals()
	{
		var h = Foe<enmity15>(8);
		var eh = h.GetComponent<EnmitysHealth>();
		eh.TotalHealth = 500;
		eh.CurrentHealth = 300;
		h.em14s = new[] { Put<enmity14>(0, 4), Put<enmity14>(5, 4) };
		foreach (var b in h.em14s)
		{
			Object.Destroy(b.GetComponent<EnmitysHealth>());
			b.gameObject.AddComponent<SpriteRenderer>();
			b.Speed = -10;
			b.WaitTime = 1;
		}
		Run(0.5f);
		Assert.True(h.em14s[0].Complite);
		Assert.False(h.em14s[1].Complite);
		Assert.Equal("Explosion", A(h.em14s[1]).CurrentState);
		// The healer's 300 is expected to have risen to 400 within the half second.
		Assert.Equal(400, eh.CurrentHealth);
		foreach (var b in h.em14s)
			Send(b, "HanleDame");
		Assert.Equal(850, Hp);
		// DestroyThis is expected to put the first bomb back at its start, 0, 4, with its sprite
		// hidden rather than remove it; after WaitTime 1 it walks again at Speed −10 along y.
		Send(h.em14s[0], "DestroyThis");
		Assert.Equal(new Vector3(0, 4), h.em14s[0].transform.position);
		Assert.False(h.em14s[0].GetComponent<SpriteRenderer>().enabled);
		Run(1.1f);
		Assert.Equal("Walk", A(h.em14s[0]).CurrentState);
		Assert.Equal(-10, V(h.em14s[0]).y);
		// Taking 500 from the healer's remaining 400 kills it, and the bomb still out is expected
		// to be removed within 0.1 s.
		eh.MinusHealth(500, Vector2.zero);
		Run(0.1f);
		Assert.True(h.em14s[1] == null);
	}

	[Fact]
	public void E14PlusRefillsOneDestroyedSlotASecond()
	{
		var r = Foe<e14Plus>(10);
		r.obj = Scenes.Prefab("Bomb");
		r.objs = new[] { Scenes.Obj("A"), Scenes.Obj("B"), Scenes.Obj("C") };
		// Destroy is deferred, so both slots read as null only after the end of the first frame.
		Object.Destroy(r.objs[0]);
		Object.Destroy(r.objs[2]);
		Run(1.1f);
		Assert.Equal("Bomb(Clone)", r.objs[0].name);
		// Only one slot is refilled in the first second, slot 0 first; slot 2 waits for the next
		// second.
		Assert.True(r.objs[2] == null);
		Run(1);
		// The refill appears at the spawner's own position, 10, 1, where Foe placed it.
		Assert.Equal(new Vector3(10, 1), r.objs[2].transform.position);
	}

	[Fact]
	public void OtherDestroyThisRemovesItsObject()
	{
		P = Play.Level1();
		var o = Scenes.Obj("Other").AddComponent<other>();
		// The object is destroyed only at the end of a frame, so it compares equal to null only
		// after Frame.
		Send(o, "DestroyThis");
		Frame();
		Assert.True(o == null);
	}
}
