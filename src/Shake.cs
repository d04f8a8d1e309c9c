using UnityEngine;

/// <summary>
/// Jitters the background and the goal net together around the positions saved when the shake
/// starts, then snaps both back to those positions.
/// </summary>
public class Shake : MonoBehaviour {

	private Vector3 originPositionGoal;
	private Vector3 originPosition;

	[Header("Background")]
	public Transform bg;
	[Header("Goal Net")]
	public Transform goal;


	[Header("Public data")]
	public bool endShake;
	public bool isShaking;
	public float initShakingForce;
	public float shakeDecay;

	private bool shake;

	private bool startShake;
	private float shakingForce;
	
	
	/// <summary>
	/// Runs as a three-step state machine across frames: start saves positions, shake decays the
	/// force, end restores. Each step takes at least one frame.
	/// </summary>
	void Update () {
		if (startShake) {
			isShaking = true;
			// Save the current object transform
			originPosition = bg.position;
			originPositionGoal = goal.position;
			// Save the current shaking force
			startShake = false;
			shake = true;
			// The force drops by shakeDecay every frame, so the shake lasts about initShakingForce
			// / shakeDecay frames. For example, 1 / 0.1 gives 10 frames. A shakeDecay of 0 or less
			// never ends it.
			shakingForce = initShakingForce;
		} else if (shake && !endShake) {
			// Shake effect
			if (shakingForce > 0) {
				// Change transform to create a shaking effect
				bg.position = originPosition + Random.insideUnitSphere * shakingForce;
				goal.position = originPositionGoal + Random.insideUnitSphere * shakingForce;
				// Slow down the effect
				shakingForce -= shakeDecay;
			} else {
				// End shaking
				endShake = true;
			}
		} else if (endShake) {
			// Reset all shake values
			shake = false;
			isShaking = false;
			// Restores exactly the positions saved at the start, so anything else that moved these
			// transforms during the shake is overwritten.
			bg.position = originPosition;
			goal.position = originPositionGoal;
			endShake = false;
		}
	}

	void OnGUI() {
	}

	public void DoShake() {
		// Calls made while a shake is running are ignored, so the saved origin is never taken from
		// a displaced position.
		if (!isShaking) {
			startShake = true;
		}
	}
}
