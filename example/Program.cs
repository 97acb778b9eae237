// The start: loads "Main Scene" and plays as a user would, from the level select into level 1 and
// through it to the exit, printing one line per step.
using System;
using System.Globalization;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	static void Say(string step, string what) => Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-12} {1}", step, what));

	static string PlayerState()
	{
		GameObject p = GameObject.Find("Player");
		return string.Format(CultureInfo.InvariantCulture, "player at {0}, health {1}, power {2}", p.transform.position,
			p.GetComponent<HealthManager>().currentHealth, p.GetComponent<PowerManager>().CurrentPower);
	}

	/// <summary>Runs frames until the condition holds, for ten seconds at most.</summary>
	public static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
			EngineHost.Frame();
	}

	public static void Main()
	{
		Scenes.Start("Main Scene");
		Say("start", "scene loaded: " + SceneManager.GetActiveScene().name);

		GameObject.Find("Buttons").GetComponent<Buttons>().OnPlay();
		EngineHost.Frame();
		var select = GameObject.Find("Level Select");
		Say("menu", "opened: level select, unlocked level " + Library.GetLevel());

		select.GetComponent<LevelSelect>().OnPlayLevel(1);
		select.SendMessage("ClosePage");
		select.SendMessage("ClosePage");
		EngineHost.Frame();
		EngineHost.Frame();
		Say("level", "scene loaded: " + SceneManager.GetActiveScene().name + "; " + PlayerState());

		GameObject enemy = GameObject.Find("Enemy");
		GameObject player = GameObject.Find("Player");
		CF2Input.Press(KeyCode.D);
		RunUntil(() => enemy.transform.position.x - player.transform.position.x < 1.5f);
		CF2Input.Release(KeyCode.D);
		EngineHost.Frame();
		Say("walk", PlayerState());

		var health = enemy.GetComponent<EnmitysHealth>();
		while (!health.Isdead)
		{
			CF2Input.Press(KeyCode.J);
			EngineHost.Frame();
			CF2Input.Release(KeyCode.J);
			player.SendMessage("HandleDames");
			player.SendMessage("EndAttack");
			EngineHost.Frame();
			Say("attack", "enemy health " + health.CurrentHealth + "; " + PlayerState());
		}
		enemy.SendMessage("DestroyThis");
		EngineHost.Frame();
		Say("coins", GameObject.Find("Information").GetComponent<Information>().TCoints.text);

		CF2Input.Press(KeyCode.D);
		RunUntil(() => GameObject.Find("Power Up") == null);
		Say("pickup", "power up taken; " + PlayerState());
		RunUntil(() => Library.SavePosition != Vector3.zero);
		Say("checkpoint", "saved at " + Library.SavePosition);
		RunUntil(() => !GameObject.Find("Control Freark"));
		CF2Input.Release(KeyCode.D);
		Say("exit", "entered the exit; " + PlayerState());
		RunUntil(() => SceneManager.GetActiveScene().name != "level1");
		Say("end", "scene loaded: " + SceneManager.GetActiveScene().name + "; stars for level 1: " + Library.GetStar(1) + ", unlocked level " + Library.GetLevel());
	}
}
