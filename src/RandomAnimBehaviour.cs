using UnityEngine;

public class RandomAnimBehaviour : StateMachineBehaviour {


    public string m_parameterName = "idleIndex";   // name of the parameter which will be set
    public int[] m_stateIDArray = { 0, 1, 2 };     // the possible randon values

	// OnStateMachineEnter is called when entering a state machine via its Entry Node
	override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
        // An empty array falls back to 0, so the parameter is always set on entry.
        if (m_stateIDArray.Length > 0) //only do something if we have some values
            {
            // Integer Random.Range excludes the maximum, so rnd is always a valid index from 0 to
            // Length-1.
            int rnd = Random.Range(0, m_stateIDArray.Length);   // the first time the state machine is entered we pick a random value here

            animator.SetInteger(m_parameterName, m_stateIDArray[rnd]);  //we set the int parameter with the ID of the random choose
            }
        else
            {
                animator.SetInteger(m_parameterName, 0);
            }
    }

	// OnStateMachineExit is called when exiting a state machine via its Exit Node
	override public void OnStateMachineExit(Animator animator, int stateMachinePathHash)
	{
		Debug.Log ("OnStateMachineExit");
	}
}
