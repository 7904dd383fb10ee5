/*
 * Leaving this animator state switches the game back to the Home task.
 */
using UnityEngine;

public class Disable : StateMachineBehaviour {

    override
    public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Task.instance.ChangeTask("Home", true);
    }
}
