// Stand-in of the Off Screen Indicator's Target: keeps its distance from the main camera while enabled.
using UnityEngine;

public class Target : MonoBehaviour
{
    public float distanceFromCamera;

    private void OnEnable()
    {
        UpdateDistance();
    }

    private void Update()
    {
        UpdateDistance();
    }

    private void UpdateDistance()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            distanceFromCamera = Vector3.Distance(cam.transform.position, transform.position);
        }
    }
}
