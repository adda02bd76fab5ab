// Stand-in of Standard Assets' AbstractTargetFollower: only the base the camera rig derives from.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
    }
}
