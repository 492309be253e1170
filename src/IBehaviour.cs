/*
 * Declares update and late-update hooks, transitions into five named states, and a trigger-enter
 * callback.
 */
using UnityEngine;

public interface IBehaviour {

	void UpdateBehaviour ();
	void LateUpdateBehaviour ();

	//transition
	void ToIdleState ();
	void ToEatState ();
	void ToSleepState ();
	void ToAttentionState ();
	void ToFetchState ();

	//collision
	void OnTriggerEnter (Collider other);
}
