// Stand-in of Dynamic Shadow Projector's DrawTargetObject: the shadow follows its target when asked to.
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public Transform target;
        public bool followTarget = true;

        void LateUpdate()
        {
            if (followTarget && target != null) transform.position = target.position;
        }
    }
}
