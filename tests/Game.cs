using System;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a level from a clean scene with the example's assets, and runs frames with keys held.
static class Game {
	static bool assetsAdded;

	public static void Start(string level, Action build = null) {
		Application.Reset();
		Input.held.Clear();
		Input.mouseX = Input.mouseY = 0;
		if (!assetsAdded) Assets.Add();
		assetsAdded = true;
		Levels.Add();
		if (build != null) Application.AddLevel(level, build);
		Application.LoadLevel(level);
		Run(1);
	}

	public static void Run(int frames, params KeyCode[] keys) {
		Input.held.Clear();
		Input.held.UnionWith(keys);
		for (int i = 0; i < frames; i++) {
			Application.Frame(0.02f);
			Input.mouseX = Input.mouseY = 0;
		}
		Input.held.Clear();
	}

	public static Player player { get { return Main.player; } }
	public static Vector3 position { get { return Main.player.transform.position; } }

	public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) {
		Assert.True((expected - actual).magnitude <= within, "expected " + expected + ", got " + actual);
	}
}
