/*
 * Turns the animator off whenever a state carrying this behaviour exits.
 */
using UnityEngine;

public class DisableAnimator : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.enabled = false;
    }
}
