/*
 * Destroys the animator's object 0.1 seconds before the entered state's length runs out.
 */
using UnityEngine;

public class DestroyTextOnExit : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject, stateInfo.length-0.1f);
    }
}
