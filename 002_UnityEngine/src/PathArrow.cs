/*
 * Places an arrow at a point, snapped to 0.1 units above the Default-layer surface found below it
 * or left at the point when nothing is hit, and turns it to face a given direction.
 */
using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// 控制地形管理器中的路径箭头
/// </summary>
public class PathArrow : MonoBehaviour {
    public SpriteRenderer SpriteRenderer;
    private RaycastHit hit;

    public void SetPosition(Vector3 postion) {
        transform.position = postion;        
        //向上偏移500，然后向底下打一条1000的射线
        if (Physics.Raycast(new Ray(transform.position + (Vector3.up * 500), -Vector3.up), out hit, 1000, LayerMask.GetMask("Default"))) {
            transform.position = hit.point + Vector3.up * 0.1f;
        }
    }

    public void SetDirection(Vector3 dir) {
        transform.forward = dir;
    }
}
