/*
 * Destroys the animated object as soon as its attached animator state is entered.
 */
using UnityEngine;

public class ArcrackDestroySelfExplosion : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
