using UnityEngine;

public class Player : MonoBehaviour {

	public Transform playerView;

	public HUD hud;
	public State state;
	public CharacterController charController;
	
	/// <summary>
	/// Last known position, used as the reference for pulling the player back.
	/// </summary>
	public Vector3 pos; // hysteresis position
	public Vector3 vel; // hysteresis velocity


	public PlayerSource lastSpawn;

	void Awake() {

		playerView = transform.FindChild("playerView");

		hud = GetComponent<HUD>();
		state = GetComponent<State>();
		charController = GetComponent<CharacterController>();

		ResetPlayerHyst();


		
	}


	public void ResetPlayerHyst() {
		pos = transform.position;
		vel = Vector3.zero;
	}


	// Update is called once per frame
	void Update () {

		/*
		 * Check if player has fallen under y plane
		 */
		Vector3 charPos = transform.position;

		/*
		 * If the player has fallen through the floor structural, reset them to their last spawn
		 */
		if (charPos.y < Main.world.levelFloor.position.y) {
			Main.ResetPlayer(this);
			return;
		}


		/*
		 * Axes movements, mouse X-Y
		 */
		float deltaYaw = Main.keys.GetAxis("Mouse X");
		float deltaPitch = Main.keys.GetAxis("Mouse Y");

		if (state.canLookAround) {
			transform.Rotate(Main.config.Get("yaw") * deltaYaw * Vector3.up);
			playerView.Rotate(Main.config.Get ("pitch") * deltaPitch * Vector3.left);
		}

		/*
		 * Keyboard inputs
		 * [WASD] with [shift] 
		 */
		float strafe = Main.keys.GetAxis("Horizontal");
		float step = Main.keys.GetAxis("Vertical");

		// camera relative inputs for walk/strafe speeds
		Vector3 curSpeed = new Vector3(Main.config.Get("strafeSpeed") * strafe, 0f, Main.config.Get("stepSpeed") * step);

		// scale for sprint speed
		if (Main.keys.GetKey("Sprint")) {
			// FREE uses the walking sprint scale; RAIL and NODE both use the rail sprint scale.
			if ( state.curMode == State.modes.FREE)
				curSpeed *= Main.config.Get("stepSprintScale");
			else
				curSpeed *= Main.config.Get("railSprintScale");
		}

		// transform step speed into world space
		curSpeed = transform.TransformDirection(curSpeed);
		
		// get player position at
		pos = transform.position;

		// return player to hyst position if they've stepped outside of bounds
		if (!state.canMove) {
			// Moving by zero still runs the controller so collisions and grounding update while
			// input is ignored.
			charController.Move(Vector3.zero);
		}

		// if the player can move, it will follow the 3 paths of modes: free, node, rail
		else {

			// JUMP: not in a rail state, we're grounded, or we are free and we press jump wat do?
			if (((charController.isGrounded || state.curMode != State.modes.FREE) && Main.keys.GetFilteredKey("Jump"))) {
				state.Detach();

				vel = Main.config.Get("jumpForce") * Vector3.up;

				charController.Move((curSpeed + vel.y * Vector3.up) * Time.deltaTime);
			}
			

			// if the player is free & not grounded, physics time
			else if ( !charController.isGrounded && state.curMode == State.modes.FREE) {

				// gravity down
				vel += 2f * Physics.gravity * Time.deltaTime;
				charController.Move((curSpeed + vel.y * Vector3.up) * Time.deltaTime);

			// if you're on a rail, always follow the rail
			} else if (state.curMode == State.modes.RAIL) {
				// rail vec
				Vector3 curRail = state.curRail.transform.forward;

				// control speed projected onto normalized rail vector
				curSpeed = Vector3.Dot(curSpeed, curRail) * curRail;

				Vector3 p = transform.position - state.curRail.transform.position; // player - rail pos
				
				// hysteresis
				Vector3 pDis = Vector3.Dot(p, state.curRail.transform.forward) * state.curRail.transform.forward - p;

				// outside control speed, plus hyst
				charController.Move(curSpeed * Time.deltaTime + pDis * 0.05f);
			}

			// if you're on a node, derail and move if you're close
			// if you're at the end of that rail
			else if (state.curMode == State.modes.NODE) {
				float bestSpeed = 0f;
				RailTrack bestRail = null;

				/*
				 * For each rail state, if the player has applied umm a walking speed in that direction, boom you're going mode.rail
				 */
				foreach (RailTrack t in state.curNode.rails) {
					float myBestSpeed = Vector3.Dot(curSpeed, t.transform.forward);

					// make sure he's not pressing unlocked directions 
					if (Mathf.Abs(myBestSpeed) > Mathf.Abs(bestSpeed) && t.srcNode == state.curNode && myBestSpeed < 0 || t.dstNode == state.curNode && myBestSpeed > 0) {
						continue;
					} else if (Mathf.Abs(myBestSpeed) > Mathf.Abs(bestSpeed)) {
						bestSpeed = myBestSpeed; bestRail = t;
					}
				}

				if (bestRail) {
					state.SetRail(bestRail);
					charController.Move(bestSpeed * bestRail.transform.forward * Time.deltaTime);
				} else {
					// With no rail chosen, the player eases toward the node centre by 5% of the
					// gap each frame.
					Vector3 p = state.curNode.transform.position - transform.position; // node - player pos
					charController.Move(p * 0.05f);
				}
			}

			/*
			 * Free movement, basic cc standing/walking
			 */
			else if (charController.isGrounded) {
				vel = Vector3.zero;
				charController.SimpleMove(curSpeed);
			}
		}
	}
}
