using System;
using UnityEngine;

public class State : MonoBehaviour {

	/*
	 * Player controller is in one of 3 states:
	 * 1. Free, as in not attached to rails, free user control
	 * 2. Rail, as in on a rail, translates along a vector, trying to return to rail vec if derails
	 * 3. Node, dunno, new implementation, trying to return to node location if derails
	 */
	public enum modes {FREE, RAIL, NODE};
	public enum weapons {NONE, RAILGUN, LINKGUN};

	public modes curMode;

	// the rail we're attached to in RAIL or NODE
	public RailTrack curRail; 

	// the node we're touching in NODE
	public RailNode curNode;

	// pretend weapons for now too putting these here for later that a weapon can move a player from firing
	public weapons curWeapon;

	public RaycastHit railHit;
	public bool isRailFireable;

	public bool canMove;
	public bool canLookAround;

	/// <summary>
	/// Order matters: SetRail and SetNode compare against the current values, so fields are
	/// replaced through them, not written directly.
	/// </summary>
	public void Init(modes newMode=modes.FREE, RailNode node=null, RailTrack track=null, weapons weap=weapons.NONE, bool canMoveState=true, bool canLookAroundState=true) {
		SetMode(newMode);
		SetNode(node);
		SetRail(track);
		SetWeapon(weap);

		canMove = canMoveState;
		canLookAround = canLookAroundState;
	}

	/// <summary>
	/// Builds per-axis local position curves: start at 0, a middle key easeBias of the way to the
	/// end at half the time, end at glideDuration. With easeBias 0.75, start 0 and end 4, the
	/// midpoint key is 3.
	/// </summary>
	public void SetGlide(Vector3 start, Vector3 end, float glideDuration, float easeBias=0.75f) {
		animation.clip.ClearCurves();

		AnimationCurve curX = new AnimationCurve();
		curX.AddKey(new Keyframe(0f, start.x));
		curX.AddKey(new Keyframe(glideDuration*0.5f, (1f-easeBias)*start.x + easeBias*end.x));
		// Flattens the tangent of the middle key only; the end key is added after so it is not
		// included in the smoothing.
		curX.SmoothTangents(1, 0f);

		curX.AddKey(new Keyframe(glideDuration, end.x));

		animation.clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curX);

		AnimationCurve curY = new AnimationCurve();
		curY.AddKey(new Keyframe(0f, start.y));
		curY.AddKey(new Keyframe(glideDuration*0.5f, (1f-easeBias)*start.y + easeBias*end.y));
		curY.SmoothTangents(1, 0f);
		curY.AddKey(new Keyframe(glideDuration, end.y));

		animation.clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curY);

		AnimationCurve curZ = new AnimationCurve();
		curZ.AddKey(new Keyframe(0f, start.z));
		curZ.AddKey(new Keyframe(glideDuration*0.5f, (1f-easeBias)*start.z + easeBias*end.z));
		curZ.SmoothTangents(1, 0f);
		curZ.AddKey(new Keyframe(glideDuration, end.z));

		animation.clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curZ);

		animation.Play();
	}

	public void SetWeapon(weapons weap=weapons.NONE, GameObject weapObj=null) {
		curWeapon = weap;
		if (weap != weapons.NONE) {
			if (weapObj == null)
				weapObj = (GameObject) Instantiate(Resources.Load("railgun"));
			weapObj.GetComponent<RailGun>().isPickedUp = true;
			weapObj.GetComponent<RailGun>().playerState = this;
			weapObj.transform.parent = GetComponent<Player>().playerView.Find("weaponSlot");
			weapObj.transform.localPosition = Vector3.zero;
			weapObj.transform.localRotation = Quaternion.identity;
		}
	}

	/*
	 * Aka unity string convert()
	 */
	public string getState() {
		string[] state = new string[]{"null", "null", "null"};

		switch (curMode) {
		case modes.FREE:
			state[0] = "FREE";
			break;
		case modes.RAIL:
			state[0] = "RAIL";
			break;
		case modes.NODE:
			state[0] = "NODE";
			break;
		}

		if (curRail) {
			state[1] = curRail.name;
		}

		if (curNode) {
			state[2] = curNode.name;
		}

		return state[0] + " " + state[1] + " " + state[2];

	}



	/*
	 * Sets the mode
	 */
	public void SetMode(State.modes mode) {
		curMode = mode;
	}

	/// <summary>
	/// Swaps highlight materials: the old rail goes back to the plain material, the new rail gets
	/// the current material.
	/// </summary>
	public void SetRail(RailTrack rail) {
		// no change, don't do anything else
		if (rail == curRail) {
			return;
		}


		if (curRail) {
			curRail.renderer.material = RailTrack.railMat;
			curRail = null;
		}

		if (rail) {
			curRail = rail;
			curRail.renderer.material = RailTrack.curRailMat;
		}
	}

	public void SetNode(RailNode node) {
		// no change, don't do anything else
		if (node == curNode) {
			return;
		}

		if (curNode) {
			curNode = null;
		}

		if (node) {
			curNode = node;
		}
	}

	/*
	 * I really shouldn't encapsule this app into multiple state observations like I am doing.
	 * Like, the HUD depends on the modes, but the HUD doesn't need to be a component of state, nor updated by it
	 */
	void Update() {
		isRailFireable = updateRailFireable();
	}

	public bool updateRailFireable() {
		// can't fire rails in free mode when in air
		if (curMode == modes.FREE && !GetComponent<CharacterController>().isGrounded) {
			return false;
		}

		// A hit counts only if the collider tag contains Railable anywhere in it; railHit is kept
		// for the gun to use.
		if (Physics.Raycast(GetComponent<Player>().playerView.position, GetComponent<Player>().playerView.TransformDirection(Vector3.forward), out railHit)) {
			if (railHit.collider.tag.IndexOf("Railable") >= 0) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}

	}

	public void Detach() {
		SetMode(modes.FREE);
		SetRail(null);
		SetNode(null);
	}

	public void TouchRail(RailTrack rail) {

		// if you're free then touching a rail = attach to rail
		if (curMode == modes.FREE) {
			SetMode(modes.RAIL);
			SetRail(rail);
			SetNode(null);
		}

		// if you're on a node (must be path) and you touch a rail, now your two rail connection
		else if (curMode == modes.NODE && !curRail) {
			SetRail(rail);
		}
	}

	public void LeaveRail() {
	}

	public void TouchNode(RailNode node) {
		if (curMode == modes.FREE) {
			SetMode(modes.NODE);
			SetRail(null);
			SetNode(node);
		}

		else if (curMode == modes.RAIL && !curNode) {
			SetMode(modes.NODE);
			SetRail(null);
			SetNode(node);
		}
	}

	public void LeaveNode() {
		// Leaving a node falls back to rail mode only if a rail was picked up while on it;
		// otherwise the mode stays NODE.
		if (curMode == modes.NODE && curRail) {
			SetMode(modes.RAIL);
			SetNode(null);
		}
	}

}
