/*
 * Forwards Unity's animator-move callback to a fitter component, and removes itself when it has
 * nowhere to send it.
 */
using UnityEngine;

namespace FIMSpace.GroundFitter
{
    public class FGroundFitter_RootMotionHelper : MonoBehaviour
    {
        public FGroundFitter_Movement MovementController;
        public FGroundFitter_Base_RootMotion OptionalFitter;

        private void OnAnimatorMove()
        {
            // The movement controller takes priority when both are assigned.
            if (MovementController)
                MovementController.OnAnimatorMove();
            else if (OptionalFitter)
                OptionalFitter.OnAnimatorMove();
            else
                Destroy(this);
        }

    }
}
