/*
 * Entering this state has the object's EndScript fire the camera End trigger.
 */
using UnityEngine;

public class StartBlur : StateMachineBehaviour {
    override
    public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<EndScript>().SetEndTrigger();
    }
}
