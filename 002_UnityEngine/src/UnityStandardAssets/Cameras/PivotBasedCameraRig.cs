using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    // This script is designed to be placed on the root object of a camera rig,
    // comprising 3 gameobjects, each parented to the next:

    // 	Camera Rig
    // 		Pivot
    // 			Camera

    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        protected Transform m_Cam; // the transform of the camera
        protected Transform m_Pivot; // the point at which the camera pivots around
        protected Vector3 m_LastTargetPosition;


        protected virtual void Awake()
        {
            // Takes the first Camera found on this object or any child; if none exists, reading
            // its transform throws.
            m_Cam = GetComponentInChildren<Camera>().transform;
            // The pivot is always the camera's direct parent, so the Camera must sit directly
            // under the Pivot.
            m_Pivot = m_Cam.parent;
        }
    }
}
