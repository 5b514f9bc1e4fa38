using UnityEngine;
using Xunit;

public class CoreTests {
	/// <summary>
	/// Each call instantiates the rail resource anew, giving a separate track with its own
	/// renderer.
	/// </summary>
	static RailTrack Rail() {
		return ((GameObject)Object.Instantiate(Resources.Load("rail"))).GetComponent<RailTrack>();
	}

	[Fact]
	public void StateMovesBetweenRailAndNodeModes() {
		Game.Start("home");
		State state = new GameObject().AddComponent<State>();
		RailTrack r1 = Rail(), r2 = Rail();
		RailNode node = new GameObject().AddComponent<RailNode>();

		state.TouchRail(r1);
		Assert.Equal(State.modes.RAIL, state.curMode);
		Assert.Equal(r1, state.curRail);
		Assert.NotNull(RailTrack.curRailMat);
		Assert.Same(RailTrack.curRailMat, r1.renderer.material);

		state.TouchNode(node);
		Assert.Equal(State.modes.NODE, state.curMode);
		Assert.Equal(node, state.curNode);
		Assert.Null(state.curRail);
		Assert.Same(RailTrack.railMat, r1.renderer.material);

		state.TouchRail(r2);
		Assert.Equal(r2, state.curRail);
		state.LeaveNode();
		Assert.Equal(State.modes.RAIL, state.curMode);
		Assert.Equal(r2, state.curRail);
		Assert.Null(state.curNode);

		state.Detach();
		Assert.Equal(State.modes.FREE, state.curMode);
		Assert.Null(state.curRail);
		Assert.Null(state.curNode);
	}

	[Fact]
	public void FilteredKeyFiresFirstThenOncePerDelay() {
		Game.Start("home");
		KeyMap keys = ScriptableObject.CreateInstance<KeyMap>();
		Input.held.Add(KeyCode.E);
		int fired = 0;
		for (int frame = 0; frame < 20; frame++) {
			Application.Frame(0.02f);
			if (keys.GetFilteredKey("Use", 0.3f)) fired++;
			if (frame == 0) Assert.Equal(1, fired);
		}
		// 0.4 s held: at the first frame and once 0.3 s later.
		Assert.Equal(2, fired);
	}

	[Fact]
	public void TrailsGroupIsGoneThreeSecondsAfterItStarts() {
		GameObject trails = null;
		Game.Start("trails", () => trails = (GameObject)Object.Instantiate(Resources.Load("trailsGrp")));
		// With the frame Start already ran, 149 frames of 0.02 s, 2.98 s, have passed since the
		// group was built; three more reach 3.04 s.
		Game.Run(148);
		Assert.True(trails != null);
		Game.Run(3);
		Assert.True(trails == null);
	}
}
