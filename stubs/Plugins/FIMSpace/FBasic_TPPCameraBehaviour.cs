// Stand-in of FIMSpace's third-person camera (with the project's look-at target, auto rotate and shake).
using UnityEngine;

namespace FIMSpace.Basics
{
    /// <summary>
    /// Keeps the camera behind and above ToFollow at FollowingOffset (turned by the camera's own yaw) and
    /// looks at it, or at tranLookAt while that is set.
    /// </summary>
    public class FBasic_TPPCameraBehaviour : MonoBehaviour
    {
        public Transform ToFollow;
        public Transform tranLookAt;
        public Vector3 FollowingOffset = new Vector3(0, 3, -6);
        public float ShakePower = 0.3f;
        public float ShakeTime = 0.3f;

        private float yaw;
        private float shakeLeft;

        private void Start()
        {
            yaw = transform.eulerAngles.y;
        }

        /// <summary>
        /// Turns the camera behind the followed object at once.
        /// </summary>
        public void AutoRotateNow()
        {
            if (ToFollow)
            {
                yaw = ToFollow.eulerAngles.y;
            }
        }

        public void CameraShake()
        {
            shakeLeft = ShakeTime;
            Debug.Log("[camera shake]");
        }

        private void LateUpdate()
        {
            if (!ToFollow)
            {
                return;
            }
            Vector3 look = ToFollow.position;
            if (tranLookAt)
            {
                // Stands behind the followed object on the line toward the look target.
                Vector3 dir = tranLookAt.position - ToFollow.position;
                if (dir.x != 0 || dir.z != 0)
                {
                    yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
                }
                look = tranLookAt.position;
            }
            Vector3 pos = ToFollow.position + Quaternion.Euler(0, yaw, 0) * FollowingOffset;
            transform.rotation = Quaternion.LookRotation(look - pos);
            if (shakeLeft > 0)
            {
                // A random offset that fades out over the shake time.
                shakeLeft -= Time.deltaTime;
                pos += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * ShakePower * Mathf.Max(0, shakeLeft) / ShakeTime;
            }
            transform.position = pos;
        }
    }
}
