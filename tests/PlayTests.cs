/*
 * Plays whole levels through Game one 0.02 s frame at a time and checks what a player meets: the
 * menu and campaign, spawning, the spawn and finish glides, walking, the rail gun and its rails,
 * restart and quit keys, and the sky and fog. Keys are held for one Run call, a mouse delta set
 * beforehand counts only in the first frame because Run zeroes it after each frame, and GUI.click
 * names a button while GUI.drawn lists what was drawn.
 */
using UnityEngine;
using Xunit;

public class PlayTests {
	/// <summary>
	/// Looked up on every use, because a level load may bring a new player.
	/// </summary>
	static State state { get { return Game.player.state; } }

	[Fact]
	public void HomeMenuListsLevelsLoadsAndQuits() {
		QualitySettings.vSyncCount = 1;
		Screen.lockCursor = true;
		Game.Start("home");
		Assert.Equal(new[] {"[Play]", "[Settings]", "[Quit]"}, GUI.drawn);
		Assert.False(Screen.lockCursor);
		Assert.True(Screen.showCursor);
		Assert.Equal(0, QualitySettings.vSyncCount);
		GUI.click = "Play";
		Game.Run(1);
		Assert.Equal(new[] {"[Back]", "[level1]", "[level2]"}, GUI.drawn);
		GUI.click = "level1";
		Game.Run(2);
		Assert.Equal("level1", Application.loadedLevelName);

		Game.Start("home");
		GUI.click = "Quit";
		Game.Run(1);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void CampaignAdvancesWrapsAndStaysTheOnlyOne() {
		Game.Start("home");
		Campaign campaign = Main.camp;
		GameObject music = GameObject.Find("music(Clone)");
		// From home, finishing moves to level1; with curLevel at 2 it returns home, so the list
		// wraps after level2.
		campaign.FinishedLevel();
		Game.Run(1);
		Assert.Equal("level1", Application.loadedLevelName);
		campaign.curLevel = 2;
		campaign.FinishedLevel();
		Game.Run(1);
		Assert.Equal("home", Application.loadedLevelName);

		Campaign later = null;
		// The later level builds a second campaign, which is expected to be destroyed while the
		// first and its music survive.
		Application.AddLevel("later", () => later = Levels.Obj("campaign", Vector3.zero, null).AddComponent<Campaign>());
		Application.LoadLevel("later");
		Game.Run(1);
		Assert.True(later == null);
		Assert.True(campaign != null);
		Assert.Same(music, GameObject.Find("music(Clone)"));
	}

	[Fact]
	public void SpawnPointMakesOneArmedPlayer() {
		Game.Start("level2");
		Player player = Game.player;
		Assert.Equal("player", player.name);
		Game.Near(GameObject.Find("spawn").GetComponent<SpawnPoint>().spawnPos, Game.position);
		Assert.Equal(State.modes.FREE, state.curMode);
		Assert.True(state.canMove && state.canLookAround);
		Assert.Equal(State.weapons.RAILGUN, state.curWeapon);
		Assert.True(player.playerView.Find("weaponSlot/railgun(Clone)").GetComponent<RailGun>().isPickedUp);

		// Kept across the load, so the reload must reuse this player and not spawn another.
		Object.DontDestroyOnLoad(player);
		Application.LoadLevel("level2");
		Game.Run(2);
		Assert.Same(player, Game.player);
	}

	[Fact]
	public void SpawnRailGlidesThePlayerInThenDropsIt() {
		Game.Start("level1");
		SpawnRail spawn = GameObject.Find("spawn").GetComponent<SpawnRail>();
		Assert.Equal(State.modes.RAIL, state.curMode);
		Assert.Equal(spawn.arriveRail, state.curRail);
		Assert.Equal(spawn.arriveNode, spawn.arriveRail.srcNode);
		Assert.Equal(spawn.entryNode, spawn.arriveRail.dstNode);
		Assert.False(state.canMove || state.canLookAround);
		// With Start's frame that makes 11 frames, 0.22 s, by which a blank overlay at 0.90 is
		// drawn; at 101 frames the player hangs 0.3 below the entry node, still held, and at 113
		// frames, 2.26 s, it is free.
		Game.Run(10);
		Assert.Contains("blank@0.90", GUI.drawn);
		Game.Run(90);
		Game.Near(spawn.entryNode.transform.position + 0.3f * Vector3.down, Game.position);
		Assert.False(state.canMove);
		Game.Run(12);
		Assert.Equal(State.modes.FREE, state.curMode);
		Assert.True(state.canMove && state.canLookAround);

		// Rebuilt with toDrop off, the player is still held 151 frames, 3.02 s, after loading.
		Game.Start("stay", () => { Levels.Level1(); GameObject.Find("spawn").GetComponent<SpawnRail>().toDrop = false; });
		Game.Run(150);
		Assert.False(state.canMove);
	}

	[Fact]
	public void WalkingSprintingTurningAndJumping() {
		Game.Start("level2");
		Game.Run(2);
		float step = Main.config.Get("stepSpeed") * 0.02f;
		Vector3 at = Game.position;
		Game.Run(1, KeyCode.W);
		Game.Near(at + step * Vector3.forward, Game.position);
		at = Game.position;
		Game.Run(1, KeyCode.W, KeyCode.LeftShift);
		Game.Near(at + Main.config.Get("stepSprintScale") * step * Vector3.forward, Game.position);
		// This delta, for its single frame, is expected to turn the player a quarter turn from +z
		// to +x.
		Input.mouseX = 90 / Main.config.Get("yaw");
		Game.Run(1);
		Game.Near(new Vector3(1, 0, 0), Game.player.transform.forward);
		Game.Run(1, KeyCode.Space);
		Assert.True(Game.position.y > 1.1f);
		Game.Run(100);
		Assert.True(Game.player.charController.isGrounded);
		// Half the controller's height of 2: grounded means its foot rests on a box top, here at y
		// 0.
		Assert.Equal(1f, Game.position.y, 3);
		// Walking off the ground's edge starts a new fall from rest, not at the landing speed.
		Game.Run(22, KeyCode.W);
		// Gravity adds about 0.196 of downward speed per frame, so this range allows roughly one
		// to ten frames of falling.
		Assert.True(Game.position.x > 10);
		Assert.InRange(Game.player.vel.y, -2f, -0.1f);
	}

	[Fact]
	public void FallingBelowTheFloorGoesBackToTheSpawn() {
		Game.Start("level2");
		// The raised fog target must be reset by the respawn, as the last assert shows the fog
		// staying at the level's value.
		Main.world.SetFogTarget(1);
		Game.player.vel = 5 * Vector3.down;
		Game.player.transform.position = new Vector3(3, -40, 3);
		Game.Run(1);
		Game.Near(GameObject.Find("spawn").transform.position, Game.position);
		Game.Near(Vector3.zero, Game.player.vel);
		RenderSettings.fogDensity = Main.world.lvlFog;
		Game.Run(1);
		Assert.Equal(Main.world.lvlFog, RenderSettings.fogDensity);
	}

	// level1 with a crate to the right; the player dropped in and walked to the rail gun.
	static void ToTheRailGun() {
		Game.Start("range", () => { Levels.Level1(); Levels.Box("crate", new Vector3(20, 2, 4.5f), new Vector3(2, 4, 2), false, "Untagged"); });
		// With Start's frame, 121 frames, 2.42 s, pass the 113 the spawn glide takes before the
		// player is free; nine W frames then reach the gun.
		Game.Run(120);
		Game.Run(9, KeyCode.W);
	}

	[Fact]
	public void RailGunPicksUpAimsAndFires() {
		ToTheRailGun();
		RailGun gun = GameObject.Find("railgun(Clone)").GetComponent<RailGun>();
		Assert.True(gun.isPickedUp);
		Assert.Equal(Game.player.playerView.Find("weaponSlot"), gun.transform.parent);
		Assert.Contains("ch_rail", GUI.drawn);
		Input.mouseX = 90 / Main.config.Get("yaw");
		Game.Run(2);
		Assert.Contains("ch_blur", GUI.drawn);
		Game.Run(2, KeyCode.Mouse0);
		Assert.Equal(State.modes.FREE, state.curMode);
		Input.mouseX = -90 / Main.config.Get("yaw");
		Game.Run(30);

		Vector3 at = Game.position;
		// A single frame of fire lays a rail from the player's position to a node at (0, 1.8,
		// 19.5) and puts the player on its source node.
		Game.Run(1, KeyCode.Mouse0);
		RailTrack rail = state.curRail;
		Assert.Equal(State.modes.NODE, state.curMode);
		Assert.Equal(rail.srcNode, state.curNode);
		Game.Near(at, rail.srcNode.transform.position);
		Game.Near(new Vector3(0, 1.8f, 19.5f), rail.dstNode.transform.position);
		float length = (rail.dstNode.transform.position - at).magnitude;
		// Each of the n+1 cross-sections has 3 vertices and each of the n segments 18 indices; a
		// length of 3 gives n 10, 33 vertices and 180 indices.
		int n = Mathf.CeilToInt(length / 0.3f);
		Assert.Equal(3 * (n + 1), rail.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(18 * n, rail.GetComponent<MeshFilter>().mesh.triangles.Length);
		Assert.Equal(length / 2, rail.GetComponent<BoxCollider>().center.z, 3);
		Assert.Equal(length, rail.GetComponent<BoxCollider>().size.z, 3);
		Assert.NotNull(rail.transform.Find("trailsGrp(Clone)"));
		// Held on: nothing more within 0.5 s, then a node where the ray meets the rail.
		Game.Run(20, KeyCode.Mouse0);
		Assert.Equal(2, rail.nodes.Count);
		Game.Run(10, KeyCode.Mouse0);
		Assert.Equal(3, rail.nodes.Count);
	}

	/// <summary>
	/// Drops the part of the player's offset along the rail, leaving the distance from its line:
	/// (0.2, 0, 3) on a rail facing +z gives 0.2.
	/// </summary>
	static float OffRail(RailTrack rail) {
		Vector3 p = Game.position - rail.transform.position;
		return (p - Vector3.Dot(p, rail.transform.forward) * rail.transform.forward).magnitude;
	}

	[Fact]
	public void RidingFollowsTheRailAndItsNodes() {
		ToTheRailGun();
		Game.Run(1, KeyCode.Mouse0);
		RailTrack rail = state.curRail;
		Game.Run(10, KeyCode.W, KeyCode.D);
		Assert.Equal(State.modes.RAIL, state.curMode);
		Assert.True(OffRail(rail) < 0.01f);
		Game.player.transform.position += new Vector3(0.2f, 0, 0);
		Game.Run(1);
		Assert.Equal(0.19f, OffRail(rail), 3);

		Game.Run(40, KeyCode.W);
		Assert.Equal(rail.dstNode, state.curNode);
		// W is locked at the rail's end: the player eases 5% of the way to the node instead.
		Vector3 node = rail.dstNode.transform.position;
		Game.player.transform.position = node - 0.5f * rail.transform.forward;
		Game.Run(1, KeyCode.W);
		Game.Near(node - 0.475f * rail.transform.forward, Game.position, 0.001f);
		Game.Run(1, KeyCode.S);
		Assert.Equal(rail, state.curRail);
		Game.Run(1, KeyCode.Space);
		Assert.Equal(State.modes.FREE, state.curMode);
	}

	[Fact]
	public void FinishRailGlidesFadesAndEndsTheLevel() {
		Game.Start("home");
		Main.camp.Load("level2");
		Game.Run(3);
		// From here, 51 frames bring the player over a unit nearer the end node with a blank
		// overlay at 0.25, 149 frames still find level2, and 153 frames, 3.06 s, find home.
		Game.player.transform.position = new Vector3(0, 1, 20);
		Game.Run(1);
		Assert.False(state.canMove);
		Vector3 end = GameObject.Find("endNode").transform.position;
		float gap = (end - Game.position).magnitude;
		Game.Run(50);
		Assert.True((end - Game.position).magnitude < gap - 1);
		Assert.Contains("blank@0.25", GUI.drawn);
		Game.Run(98);
		Assert.Equal("level2", Application.loadedLevelName);
		Game.Run(4);
		Assert.Equal("home", Application.loadedLevelName);

		Game.Start("level2");
		Game.player.transform.position = new Vector3(0, 1, 20);
		Game.Run(152);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void BackspaceRestartsAndDeleteQuits() {
		Game.Start("level2");
		int reloads = 0;
		for (int frame = 0; frame < 10; frame++) {
			Player before = Game.player;
			Game.Run(1, KeyCode.Backspace);
			if (Game.player != before) reloads++;
		}
		// 0.2 s held: a reload at the first frame and at most one more.
		Assert.InRange(reloads, 1, 2);
		Assert.False(Application.hasQuit);
		Game.Run(1, KeyCode.Delete);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void WorldScattersStarsAndEasesTheFog() {
		Game.Start("level2");
		World world = Main.world;
		Texture2D[] maps = Resources.LoadAll<Texture2D>("Materials/skyTex");
		// Six sky maps each hold nstars stars, none with a squared distance under 1000 from pixel
		// (512, 512).
		Assert.Equal(6 * world.nstars, world.stars_x.Length);
		for (int i = 0; i < world.stars_x.Length; i++) {
			int dx = world.stars_x[i] - 512, dy = world.stars_y[i] - 512;
			Assert.True(dx * dx + dy * dy >= 1000);
		}
		for (int i = 0; i < maps.Length; i++) {
			// The last star of map i has index (i+1)·nstars−1, 299 for map 2 with 100 stars, and
			// its intensity is its pixel's red.
			int last = (i + 1) * world.nstars - 1;
			Assert.Equal(world.inten[last], maps[i].GetPixel(world.stars_x[last], world.stars_y[last]).r);
			Assert.Same(maps[i], world.sky.GetTexture(maps[i].name));
		}
		Assert.Same(world.sky, RenderSettings.skybox);
		RenderSettings.fogDensity = 0;
		Game.Run(1);
		// From 0, one frame eases the fog 1% of the way to the level's value.
		Assert.Equal(0.01f * world.lvlFog, RenderSettings.fogDensity, 6);
		RenderSettings.fogDensity = world.lvlFog - 0.0009f;
		Game.Run(1);
		Assert.Equal(world.lvlFog - 0.0009f, RenderSettings.fogDensity);
	}
}
