/*
 * Behavior-tree action that switches the ground-fitter input to idle once on start and succeeds on
 * its first update, so it never waits.
 */
using BehaviorDesigner.Runtime.Tasks;
using FIMSpace.GroundFitter;
using UnityEngine;


[TaskDescription("待机")]
public class ActorIdleAction : Action
{
    private FGroundFitter_Input input;
    
    public override void OnAwake()
    {
        base.OnAwake();
        input = transform.GetComponent<FGroundFitter_Input>();
    }

    public override void OnStart()
    {
        input.Idle();
        
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    
}
