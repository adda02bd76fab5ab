/*
 * Conditional that succeeds only once the actor's AttackCDTime has dropped to zero or below, and
 * fails otherwise; ActorAttackAction resets this cooldown after each attack.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


    //攻击CD
    public class CheckAttackCD : Conditional
    {
        private ActorComponent actorComponent;
        public override void OnAwake()
        {
            base.OnAwake();
            actorComponent = transform.GetComponent<ActorComponent>();
        }


        public override TaskStatus OnUpdate()
        {
            if (actorComponent.AttackCDTime <= 0)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
