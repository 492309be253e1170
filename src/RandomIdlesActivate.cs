using UnityEngine;

/// <summary>
/// Rolls again on every entry into this state, while RandomAnimBehaviour rolls only when its state
/// machine is entered.
/// </summary>
public class RandomIdlesActivate : StateMachineBehaviour {
    public string m_parameterName = "idles";   //the shared property between "idles" state machine and Parent state machine
    public int[] m_stateIDArray = { 0,1 };     //the list of the states in the idle machine that have different times between the transition

    // OnStateEnter is called on the frame where this state machine transition from any other state on the same layer
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_stateIDArray.Length > 0)                                                              //only do something if we have some values
        {
            // Integer Random.Range excludes the maximum, so with {0,1} each entry is equally
            // likely.
            int rnd = Random.Range(0, m_stateIDArray.Length);                       //pick a random value of the array above
            animator.SetInteger(m_parameterName, m_stateIDArray[rnd]);
        }
        else
        {
            animator.SetInteger(m_parameterName, 0);
        }

        
    }
}
