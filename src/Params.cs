/*
 * Holds tuning values such as movement speeds, look rates, sprint multipliers and jump force in a
 * name-to-float table filled with defaults at construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Params : ScriptableObject {

	private Dictionary<string, float> paramVals;
	
	public Params() {
		paramVals = new Dictionary<string, float>();

		// Player movement fields
		paramVals.Add("stepSpeed", 25f); // m/s
		paramVals.Add("strafeSpeed", 25f); // m/s
		paramVals.Add("railSpeed", 0.5f);
		paramVals.Add("yaw", 5.0f);
		paramVals.Add("pitch", 3f);

		paramVals.Add("stepSprintScale", 2f);
		paramVals.Add("railSprintScale", 3f);

		paramVals.Add("jumpForce", 10f); // m/s?

	}

	public float Get(string field) {
		// Throws KeyNotFoundException for an unknown name, while Set adds or overwrites.
		return paramVals[field];
	}

	public void Set(string field, float value) {
		paramVals[field] = value;
	}
}
