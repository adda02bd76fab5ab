// Stand-in of FIMSpace Ground Fitter's movement and root-motion fitters, which the root-motion helper forwards to.
using UnityEngine;

namespace FIMSpace.GroundFitter
{
    public class FGroundFitter_Movement : MonoBehaviour
    {
        public void OnAnimatorMove()
        {
        }
    }

    public class FGroundFitter_Base_RootMotion : MonoBehaviour
    {
        public void OnAnimatorMove()
        {
        }
    }
}
