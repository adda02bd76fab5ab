using System;
using UnityEngine;

/// <summary>
/// Raises events when the Animator enters or leaves the state it sits on.
/// </summary>
public class StateEventsBehaviour : StateMachineBehaviour
{
    public event Action<AnimatorStateInfo> ActionOnEnterState;
    public event Action<AnimatorStateInfo> ActionOnExitState;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ActionOnEnterState?.Invoke(stateInfo);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ActionOnExitState?.Invoke(stateInfo);
    }
}
