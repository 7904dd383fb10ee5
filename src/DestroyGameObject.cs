/*
 * When an obstacle's destroy state is entered, it is removed from its generator's list. Once that
 * list is empty the mission advances, and the paddle, found as the parent's first child, is
 * restarted and paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyGameObject : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Objects whose parent has no generator are left untouched.
        if(animator.gameObject.transform.parent.GetComponent<ArcrackProceduralGeneration>() != null)
        {
            var v = animator.gameObject.transform.parent.GetComponent<ArcrackProceduralGeneration>().Obstacles;

            v.Remove(animator.gameObject);
            if(v.Count == 0)
            {
                Mission.Next("Arcrack");
                animator.gameObject.transform.parent.GetChild(0).GetComponent<ArcrackPlatformController>().Restart();
                animator.gameObject.transform.parent.GetChild(0).GetComponent<ArcrackPlatformController>().pause = true;
            }
            Destroy(animator.gameObject);
        }
    }
}
