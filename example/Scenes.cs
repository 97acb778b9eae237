// The host's part: the build list, and the scenes "Main Scene" and "level1" built in code with the
// objects and Inspector values that the scripts look up, when they load. Art is blank.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	public static readonly string[] BuildList = { "Main Scene", "level1", "level2", "level3", "level4", "level5", "level6", "level7", "level8", "level9", "level10" };

	/// <summary>A new start: the engine reset, the game's session state cleared, and the scene loaded and started.</summary>
	public static void Start(string scene)
	{
		EngineHost.Reset();
		Library.heart = 3;
		Library.SavePosition = Vector3.zero;
		EngineHost.SetBuildList(BuildList);
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
		SceneManager.LoadScene(scene);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	static void Build(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == "Main Scene")
			BuildMainScene();
		else if (scene.name == "level1")
			BuildLevel1();
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", string layer = "Default")
	{
		var go = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>Blank art: a clip per name.</summary>
	public static AudioClip[] Clips(params string[] names) => System.Array.ConvertAll(names, n => new AudioClip(n));

	/// <summary>A prefab: an object kept out of the scene, with a body when it moves.</summary>
	public static GameObject Prefab(string name, bool body = false, int children = 0)
	{
		GameObject go = Obj(name);
		for (int i = 0; i < children; i++)
			Obj(name + " part " + i, go.transform).AddComponent<Rigidbody2D>();
		if (body)
			go.AddComponent<Rigidbody2D>();
		return EngineHost.MakePrefab(go);
	}

	static void BuildMainScene()
	{
		GameObject cam = Obj("Main Camera", tag: "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<ADS>();

		var buttons = Obj("Buttons").AddComponent<Buttons>();
		GameObject select = Obj("Level Select", buttons.transform);
		var levels = select.AddComponent<LevelSelect>();
		select.AddComponent<Animator>();
		Obj("Title", select.transform);
		for (int i = 1; i <= 10; i++)
		{
			GameObject level = Obj("Level " + i, select.transform);
			level.AddComponent<Image>();
			Label("Number", level.transform, i.ToString());
			Obj("Lock", level.transform);
		}
		levels.Level1Star = new Sprite(1, 1);
		levels.Level2Star = new Sprite(1, 1);
		levels.Level3Star = new Sprite(1, 1);
		levels.loading = Obj("Loading");
		levels.loading.SetActive(false);
		Label("infoupdate", null, "Update coming soon").enabled = false;

		GameObject storePanel = Obj("Store", buttons.transform);
		var store = storePanel.AddComponent<Store>();
		storePanel.AddComponent<Animator>();
		store.Coins = Label("Coins", storePanel.transform);
		store.OwnedButton = new Sprite(1, 1);
		store.BuyButton = new Sprite(1, 1);
		store.Shop = Obj("Shop", storePanel.transform);
		int[] prices = { 0, 1000, 2000, 5000, 10000 };
		for (int i = 0; i < 5; i++)
		{
			GameObject item = Obj("Character " + i, store.Shop.transform);
			Obj("Picture", item.transform).AddComponent<Image>();
			GameObject button = Obj("Button", item.transform);
			button.AddComponent<Image>();
			Label("Price", button.transform, prices[i].ToString());
			Obj("Coin", button.transform).AddComponent<Image>();
		}

		GameObject warningPanel = Obj("Warning", buttons.transform);
		var warning = warningPanel.AddComponent<Warning>();
		warningPanel.AddComponent<Animator>();
		warning.content = Label("Content", warningPanel.transform);
		warning.store = store;
		store.Warning = warningPanel;

		GameObject credits = Obj("Credits");
		credits.AddComponent<Animator>();
		credits.AddComponent<Credit>().Menu = Obj("Credit Menu", credits.transform);
		credits.GetComponent<Credit>().Menu.SetActive(false);

		buttons.playSelect = select;
		buttons.Store = storePanel;
		buttons.Warning = warningPanel;
		select.SetActive(false);
		storePanel.SetActive(false);
		warningPanel.SetActive(false);
	}

	static void BuildLevel1()
	{
		var config = Obj("Config").AddComponent<Config>();
		config.Active = true;
		config.Character = new GameObject[5];
		for (int i = 0; i < 5; i++)
			config.Character[i] = Character(i);
		Obj("sp0", x: 0, y: 1);
		GameObject ctf = Obj("Control Freark");
		Obj("Life effect").AddComponent<ParticleSystem>();
		Label("THeart", null);
		Obj("Life").AddComponent<Image>();
		Obj("power").AddComponent<Image>();

		GameObject sound = Obj("Sound Effects");
		sound.AddComponent<SoundEffects>().clips = Clips("max power", "dead", "explosion");
		for (int i = 0; i < 3; i++)
			sound.AddComponent<AudioSource>();

		var info = Obj("Information").AddComponent<Information>();
		info.ctf = ctf;
		info.TCoints = Label("Coins", info.transform);
		info.PauseMenu = Obj("Pause Menu", info.transform);
		var pause = info.PauseMenu.AddComponent<Menus>();
		pause.ctf = ctf;
		pause.Tsound = Label("Sound", info.PauseMenu.transform);
		// The lose menu's buttons call the pause menu's Menus: a Menus of its own would reapply the
		// saved sound when it first opens and undo the mute that the last death sets.
		info.loseMenu = Obj("Lose Menu", info.transform);
		info.PauseMenu.SetActive(false);
		info.loseMenu.SetActive(false);

		GameObject cam = Obj("Main Camera", x: 0, y: 1, tag: "MainCamera");
		cam.transform.position = new Vector3(0, 1, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<ADS>();
		var follow = cam.AddComponent<MainCamera>();
		follow.SmoothTimeX = follow.SmoothTimeY = 0.2f;
		follow.endmap = Obj("endmap", x: 60).transform;
		cam.AddComponent<Parallaxing>();
		Obj("sky").AddComponent<SpriteRenderer>().sprite = new Sprite(40, 12);
		Obj("Hills", tag: "BackGround").transform.position = new Vector3(0, 0, -0.5f);
		Obj("Load").AddComponent<Animator>().enabled = false;
		Label("Tload", null, "Loading...").enabled = false;
		Box(Obj("Ground", x: 30, y: -0.5f, tag: "Ground", layer: "Ground"), 100, 1);

		Enemy(8);
		var plus = Obj("Power Up", x: 12, y: 1).AddComponent<Plus>();
		plus.PlusMP = true;
		Box(plus.gameObject, 1, 1, true);
		Box(Obj("Checkpoint", x: 16, y: 1).AddComponent<SavePosition>().gameObject, 1, 2, true);
		GameObject exit = Obj("Exit", x: 22, y: 1);
		exit.AddComponent<hole>().scene = "level2";
		Box(exit, 1, 2, true);
	}

	/// <summary>A character prefab: child 0 is the Player, with all that its scripts index for seven skills.</summary>
	public static GameObject Character(int index)
	{
		GameObject root = Obj("Character " + index);
		GameObject p = Obj("Player", root.transform, tag: "Player", layer: "Player");
		Obj("Max Power", p.transform).SetActive(false);
		Box(Obj("Right", p.transform, 0.6f, 0.5f), 0.2f, 0.5f, true);
		Obj("Bottom", p.transform, 0, -1);
		GameObject attack = Obj("Attack", p.transform, 0.5f, 0);
		p.AddComponent<Rigidbody2D>().freezeRotation = true;
		p.AddComponent<Animator>();
		p.AddComponent<SpriteRenderer>().sprite = new Sprite(1, 2);
		Box(p, 1, 2);
		var ctl = p.AddComponent<Controller>();
		ctl.mask_ground = LayerMask.GetMask("Ground");
		ctl.mask_deadGround = LayerMask.GetMask("DeadGround");
		ctl.Right = p.transform.GetChild(1);
		ctl.Bottom = p.transform.GetChild(2);
		ctl.fixPosEffect = new Vector2[7];
		ctl.SpeedSkill = new float[] { 0, 0, 20, 0, 20, 25, 30 };
		ctl.Effect_skill_3 = Prefab("Skill 3", body: true);
		ctl.Effect_skill_5 = Prefab("Skill 5", children: 3);
		ctl.Effect_skill_6 = Prefab("Skill 6", body: true);
		ctl.Effect_skill_7 = Prefab("Skill 7", children: 3);
		ctl.DeadEffect = Prefab("Dead Effect");
		ctl.Shadow = Prefab("Shadow");
		ctl.Shadow.AddComponent<Canvas>();
		ctl.Mdefault = new Material("default");
		ctl.MFullPower = new Material("full power");
		p.AddComponent<HealthManager>().minusHealth = Prefab("Minus Health");
		p.AddComponent<PowerManager>().SkillPower = new[] { 20, 20, 30, 0, 50, 50, 100 };
		var dm = p.AddComponent<DamesManager>();
		dm.Attack = attack;
		dm.dames = new[] { 25, 25, 40, 0, 50, 60, 100 };
		dm.distances = new[] { 1.5f, 1.5f, 2, 0, 4, 4, 6 };
		dm.single = new[] { true, true, true, false, false, false, false };
		p.AddComponent<SoundPlayer>().acs = Clips("skill 1", "skill 2", "skill 3", "skill 4", "skill 5", "skill 6", "skill 7", "jump");
		p.AddComponent<AudioSource>();
		p.AddComponent<AudioSource>();
		return EngineHost.MakePrefab(root);
	}

	/// <summary>An Enmity1 melee enemy that pays coins; facing left at scale 1, as its script reads it.</summary>
	public static GameObject Enemy(float x)
	{
		GameObject e = Obj("Enemy", x: x, y: 1, tag: "Enmitys", layer: "Enmitys");
		Obj("Right", e.transform, -0.6f, 0);
		Obj("Bottom", e.transform, -0.4f, -1); // ahead, at the feet: a turn on a marker steps it off
		e.AddComponent<Rigidbody2D>().freezeRotation = true;
		e.AddComponent<Animator>();
		e.AddComponent<AudioSource>();
		Box(e, 1, 2);
		var health = e.AddComponent<EnmitysHealth>();
		health.TotalHealth = health.CurrentHealth = 100;
		health.minusHealth = Prefab("Enemy Minus Health");
		health.coins = Prefab("Coin", body: true);
		health.coins.AddComponent<Coins>();
		health.MinCoins = 5;
		health.MaxCoins = 10;
		var enemy = e.AddComponent<Enmity1>();
		enemy.Right = e.transform.GetChild(0);
		enemy.Bottom = e.transform.GetChild(1);
		enemy.mask_pos = LayerMask.GetMask("Pos");
		enemy.mask_player = LayerMask.GetMask("Player");
		enemy.mask_startpos = LayerMask.GetMask("StartPos");
		enemy.mask_endpos = LayerMask.GetMask("EndPos");
		enemy.mask_restartpos = LayerMask.GetMask("RestartPos");
		enemy.Punchs = Clips("punch 1", "punch 2");
		return e;
	}
}
