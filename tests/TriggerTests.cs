/*
 * Each test adds its own trigger zone to level2, gives the trigger component its settings, and
 * moves the player in or out to see the effect a frame later. xUnit builds a new instance for each
 * test, so the constructor's Game.Start gives every test a fresh level2.
 */
using UnityEngine;
using Xunit;

// Trigger zones around the player in level2, entered by moving the player into them.
public class TriggerTests {
	/// <summary>
	/// With a size of 2 each zone reaches 1 from its centre at z 5, 10 or 15, so Out at z 0 lies
	/// outside all of them.
	/// </summary>
	static readonly Vector3 A = new Vector3(0, 1, 5), B = new Vector3(0, 1, 10), C = new Vector3(0, 1, 15), Out = new Vector3(0, 1, 0);

	public TriggerTests() {
		Game.Start("level2");
	}

	static T Zone<T>(Vector3 at) where T : Component, new() {
		return Levels.Box("zone", at, new Vector3(2, 2, 2), true, "Untagged").AddComponent<T>();
	}

	/// <summary>
	/// Teleports and runs one frame, the frame in which the zone sees the player, holding the given
	/// keys.
	/// </summary>
	static void Enter(Vector3 at, params KeyCode[] keys) {
		Game.player.transform.position = at;
		Game.Run(1, keys);
	}

	static GameObject Named(string name, Vector3 at = new Vector3()) {
		GameObject go = new GameObject { name = name };
		go.transform.position = at;
		return go;
	}

	[Fact]
	public void FlashLightOnAndOff() {
		Zone<TrigFlashLight>(A).mode = TrigFlashLight.modes.ON;
		Zone<TrigFlashLight>(B).mode = TrigFlashLight.modes.OFF;
		Enter(A);
		Assert.NotNull(GameObject.Find("flashLight"));
		Enter(B);
		Assert.Null(GameObject.Find("flashLight"));
	}

	[Fact]
	public void FogTargetAndCheckLight() {
		TrigFog fog = Zone<TrigFog>(A);
		fog.fogTarget = 1;
		fog.checkLight = Named("check").AddComponent<Light>();
		RenderSettings.fogDensity = Main.world.lvlFog;
		Enter(A);
		Game.Run(1);
		Assert.True(RenderSettings.fogDensity > Main.world.lvlFog + 0.005f);
		Assert.Equal(Color.green, fog.checkLight.color);
	}

	[Fact]
	public void LocDriverFollowsThePlayer() {
		TrigLocDriver loc = Zone<TrigLocDriver>(A);
		GameObject driven = Named("driven"), orig = Named("orig", new Vector3(1, 0, 2));
		loc.driven = new[] {driven};
		loc.orig = orig;
		// The first coefficient is an offset and the second scales each axis of the player's
		// offset from orig: an offset of (−1, 1, 3) puts driven at orig + (−1, 7, 9).
		loc.coeffs = new[] {new Vector3(0, 5, 0), new Vector3(1, 2, 3)};
		Enter(A);
		Game.Run(1);
		Vector3 d = Game.position - orig.transform.position;
		Game.Near(orig.transform.position + new Vector3(d.x, 5 + 2 * d.y, 3 * d.z), driven.transform.position);
	}

	[Fact]
	public void MaterialDriverClampsToItsBounds() {
		TrigMaterialDriver driver = Zone<TrigMaterialDriver>(A);
		driver.target = Named("target");
		Material material = driver.target.AddComponent<Renderer>().material = new Material();
		// With orig 100 units behind the zone the cutoff pins at 1, and 100 ahead at minLvl, 0.2.
		driver.orig = Named("orig", A - 100 * Vector3.forward);
		driver.minLvl = 0.2f;
		Enter(A);
		Game.Run(1);
		Assert.Equal(1f, material.GetFloat("_Cutoff"));
		driver.orig.transform.position = A + 100 * Vector3.forward;
		Game.Run(1);
		Assert.Equal(0.2f, material.GetFloat("_Cutoff"));
	}

	[Fact]
	public void ObjSwallowsFirstEntriesThenActsAfterDelay() {
		TrigObj trig = Zone<TrigObj>(A);
		trig.obs = new[] {Named("box")};
		// cnt 1 lets the first entry pass with no effect; the second starts the 0.5 s delay, so
		// with Enter's own frame the box remains after 21 frames, 0.42 s, and is gone after 31,
		// 0.62 s.
		trig.cnt = 1;
		trig.delay = 0.5f;
		trig.mode = TrigObj.modes.OFF;
		Enter(A);
		Enter(Out);
		Game.Run(30);
		Assert.NotNull(GameObject.Find("box"));
		Enter(A);
		Game.Run(20);
		Assert.NotNull(GameObject.Find("box"));
		Game.Run(10);
		Assert.Null(GameObject.Find("box"));
	}

	[Fact]
	public void OnSprintDestroyRemovesThePortalOnlyWhileSprinting() {
		GameObject target = Named("target");
		target.AddComponent<TrigPortal>();
		Zone<TrigOnSprintDestroy>(A).target = target;
		Enter(A);
		Enter(Out);
		Assert.NotNull(target.GetComponent<TrigPortal>());
		Enter(A, KeyCode.LeftShift);
		Assert.Null(target.GetComponent<TrigPortal>());
	}

	[Fact]
	public void PortalMovesOnlyOnItsDirectionalSide() {
		TrigPortal portal = Zone<TrigPortal>(A);
		portal.exitPortal = Named("exit", A + new Vector3(5, 0, 0));
		// Leaving toward +z carries the player by the exit's offset of (5, 0, 0); leaving toward
		// −z does not.
		portal.directional = Vector3.forward;
		Enter(A);
		Enter(A - 3 * Vector3.forward);
		Game.Near(A - 3 * Vector3.forward, Game.position);
		Enter(A);
		Enter(A + 3 * Vector3.forward);
		Game.Near(A + new Vector3(5, 0, 3), Game.position);
	}

	/// <summary>
	/// Each rail is in the lists of both its end nodes, so half the entries is the rail count.
	/// </summary>
	static int Segments(RailNode[] nodes) {
		int ends = 0;
		foreach (RailNode node in nodes) ends += node.rails.Count;
		return ends / 2;
	}

	[Fact]
	public void RailCreateBuildsPairsPathsAndCliquesOnce() {
		TrigRailCreate trig = null;
		RailNode[] nodes = null;
		Vector3[] zones = {A, B, C};
		// For four nodes, pairs give 2 rails, a path 3 and a clique 4·3/2 = 6; the loop index
		// doubles as the net type.
		int[] segments = {2, 3, 6};
		for (int type = 0; type < 3; type++) {
			nodes = new RailNode[4];
			for (int i = 0; i < 4; i++) nodes[i] = RailNode.AddNode(new Vector3(3 * i, 10, 10 * type));
			trig = Zone<TrigRailCreate>(zones[type]);
			trig.nodeList = nodes;
			trig.railNetType = (TrigRailCreate.railNetTypes)type;
			Enter(zones[type]);
			Assert.Equal(segments[type], Segments(nodes));
		}
		foreach (RailNode node in nodes) node.rails.Clear();
		Enter(Out);
		// Re-entering after the rails are cleared builds nothing until overWrite is set, then all
		// six again.
		Enter(C);
		Assert.Equal(0, Segments(nodes));
		trig.overWrite = true;
		Enter(Out);
		Enter(C);
		Assert.Equal(6, Segments(nodes));
	}

	[Fact]
	public void RotDriverTurnsTheDrivenInYaw() {
		GameObject driven = Named("driven", A + new Vector3(3, 2, 4));
		Zone<TrigRotDriver>(A).driven = new[] {driven};
		Enter(A);
		Game.Run(1);
		Vector3 g = driven.transform.position;
		// The aim point mirrors the player's x about the driven object's x and keeps the player's
		// z: with the object at x 3 and the player at x 0 it faces toward x 6.
		Vector3 target = new Vector3(2 * g.x - Game.position.x, g.y, Game.position.z);
		Game.Near(Vector3.Normalize(target - g), driven.transform.forward);
	}

	[Fact]
	public void SectionChangeEnablesThenDisables() {
		TrigSectionChange trig = Zone<TrigSectionChange>(A);
		GameObject both = Named("both"), on = Named("on");
		on.SetActive(false);
		trig.obsToEnable = new[] {both, on};
		// Listed in both, both ends inactive, so disabling is applied after enabling.
		trig.obsToDisable = new[] {both};
		Enter(A);
		Assert.NotNull(GameObject.Find("on"));
		Assert.Null(GameObject.Find("both"));
	}

	[Fact]
	public void UILocksInputShowsAfterDelayAndLeavingRestores() {
		TrigUI trig = Zone<TrigUI>(A);
		GameObject panel = Named("panel");
		panel.SetActive(false);
		trig.obs = new[] {panel};
		trig.delay = 0.5f;
		trig.mode = TrigUI.modes.ON;
		Enter(A);
		Assert.False(Game.player.state.canMove || Game.player.state.canLookAround);
		// With Enter's frame, 21 frames, 0.42 s, fall short of the 0.5 s delay and 31, 0.62 s,
		// pass it.
		Game.Run(20);
		Assert.Null(GameObject.Find("panel"));
		Game.Run(10);
		Assert.NotNull(GameObject.Find("panel"));
		Enter(Out);
		Assert.True(Game.player.state.canMove && Game.player.state.canLookAround);
	}

	[Fact]
	public void UseButtonTogglesTargetAndMaterialWithFilter() {
		TrigUseButton button = Zone<TrigUseButton>(A);
		button.gameObject.AddComponent<Renderer>();
		button.target = Named("door");
		button.buttonLamp = Named("lamp");
		button.offMat = new Material();
		button.onMat = new Material();
		Enter(A);
		Assert.Null(GameObject.Find("door"));
		Assert.Same(button.offMat, button.renderer.material);
		Assert.NotNull(GameObject.Find("lamp"));
		// Ten frames of E toggle the door and button material on; seven more toggle them back off.
		Game.Run(10, KeyCode.E);
		Assert.NotNull(GameObject.Find("door"));
		Assert.Same(button.onMat, button.renderer.material);
		Game.Run(7, KeyCode.E);
		Assert.Null(GameObject.Find("door"));
	}
}
