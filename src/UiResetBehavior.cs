/*
 * Clears the animator's "Reset" bool when the state this behaviour is attached to is entered, so
 * the flag does not stay set.
 */
using UnityEngine;

public class UiResetBehavior : StateMachineBehaviour
{
    private const string AnimatorResetParameterName = "Reset";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(AnimatorResetParameterName, false);
    }
}
