// Shared by the tests: the engine is one process-wide state, so tests run one at a time.
using ControlFreak2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>Level 1 as the example builds it, started; its player.</summary>
	public static GameObject Level1()
	{
		Scenes.Start("level1");
		return GameObject.Find("Player");
	}

	/// <summary>Holds the key for the given frames, then lets it go.</summary>
	public static void Hold(KeyCode key, int frames = 1)
	{
		CF2Input.Press(key);
		for (int i = 0; i < frames; i++)
			EngineHost.Frame();
		CF2Input.Release(key);
		EngineHost.Frame();
	}
}
