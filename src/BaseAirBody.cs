/*
 * Airborne body that delays initialisation one second past Awake and tracks walking with a flag,
 * halting momentum when walking stops.
 */
using UnityEngine;

public abstract class BaseAirBody : BaseBody {
	protected bool isGrounded = false;

	protected void Awake () {
		base.Awake ();
		Invoke ("Init", 1f);
	}

	public override void StartWalk () {
		__ifWalking = true;
        
        HideHealthBar(true);
	}
	
	public override void StopWalk () {
		// Only a body still flagged as walking has its momentum stopped.
		if(__ifWalking) {
			StopMomentum ();
			__ifWalking = false;
		}
	}
	
	public override void StopWalk (float time) {
		Invoke ("StopWalk", time);
	}

	private void Init () {
		base.InitGame ();
		InitGame ();
	}
}
