/*
 * Each frame, in edit mode too, lays the child named picDecal on the Default-layer surface below
 * this object along its local down axis, 0.02 above the hit height and facing into the surface.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SelectDecal : MonoBehaviour
{

    Transform picDecal;
    Transform myTran;
    RaycastHit hit;
    Ray ray;
    LayerMask _layerMask;

    void Awake()
    {
        picDecal = transform.Find("picDecal");
        myTran = transform;
        _layerMask = LayerMask.GetMask("Default");
    }

    void Update()
    {
        if (picDecal != null)
        {
            InGround();
        }
    }

    public void InGround()
    {
        Vector3 v = myTran.position;
        ray.origin = v;
        ray.direction = -myTran.up;
        Debug.DrawRay(v, -myTran.up);
        if (Physics.Raycast(ray, out hit, 9999f, _layerMask))
        {
            // x and z stay this object's own, not the hit's.
            v = new Vector3(v.x, hit.point.y + 0.02f, v.z);
            picDecal.position = v;
            picDecal.forward = -hit.normal;
        }
    }
}
