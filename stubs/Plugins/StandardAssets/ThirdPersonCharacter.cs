// Stand-in of Standard Assets' ThirdPersonCharacter, as the project joined it to its own AnimalMovement.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// AnimalMovement driven by a move vector in world axes: it walks that way at once (turned by the camera
    /// yaw when camera rotation is on, as for the player) while the facing turns toward it.
    /// </summary>
    public class ThirdPersonCharacter : AnimalMovement
    {
        // Mirrors AnimalMovement's camera rotation switch, which is on until set.
        private bool isCameraRoate = true;

        public bool IsGrounded => !InAir;

        public new void SetIsCameraRoate(bool isEnable)
        {
            base.SetIsCameraRoate(isEnable);
            isCameraRoate = isEnable;
        }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            move.y = 0;
            if (move != Vector3.zero)
            {
                // The yaw AnimalMovement turns to: camera yaw (or 0) plus this offset.
                RotationOffset = Mathf.Atan2(move.x, move.z) * Mathf.Rad2Deg;
                Camera cam = isCameraRoate ? Camera.main : null;
                float yaw = (cam != null ? cam.transform.eulerAngles.y : 0) + RotationOffset;
                // MoveVector is local, so the facing that is still turning does not bend the path.
                MoveVector = Quaternion.Inverse(transform.rotation) * (Quaternion.Euler(0, yaw, 0) * Vector3.forward) * move.magnitude;
            }
            else
            {
                MoveVector = Vector3.zero;
            }
            if (jump)
            {
                Jump();
            }
        }
    }
}
