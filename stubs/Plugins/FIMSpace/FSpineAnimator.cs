// Stand-in of FIMSpace Spine Animator: the component the game switches on and off.
using UnityEngine;

namespace FIMSpace.FSpine
{
    public class FSpineAnimator : MonoBehaviour
    {
    }
}
