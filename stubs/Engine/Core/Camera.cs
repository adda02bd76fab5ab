// Stand-in of Unity's Camera: a perspective camera on a 1920x1080 screen, for rays and screen positions.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in Runtime.AllActive())
                    if (go.CompareTag("MainCamera"))
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float TanHalf => Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => pixelWidth / (float)pixelHeight;

        public Ray ScreenPointToRay(Vector3 p)
        {
            float x = (p.x / pixelWidth * 2 - 1) * TanHalf * Aspect;
            float y = (p.y / pixelHeight * 2 - 1) * TanHalf;
            // The ray starts at the camera's position in this stub, while Unity starts it on the
            // near clip plane.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float z = Mathf.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
            return new Vector3((l.x / (z * TanHalf * Aspect) + 1) / 2 * pixelWidth, (l.y / (z * TanHalf) + 1) / 2 * pixelHeight, l.z);
        }
    }
}
