/*
 * Drives a map camera: a pinch or the scroll wheel moves it along its view direction, moveX and
 * moveY pan it, rotateX and rotateY orbit it around the map point under the screen centre, and
 * MoveToPoint tweens it until a point sits under that centre. Each Update runs at most one of
 * these, in the order pinch, tween, pan, orbit, wheel. Awake stores the start position and the
 * centre hit, which bounds panning, while zoom is bounded by the summed dolly distance offsetZ.
 * Centre rays hit only the MapCollider layer; without a hit, pan, orbit and MoveToPoint do
 * nothing.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 处理大地图
/// </summary>
public class Map : MonoBehaviour
{
    /// <summary>
    /// 缩放范围
    /// </summary>
    public float rangZoom = 200f;
    /// <summary>
    /// 移动范围X
    /// </summary>
    public float rangMoveX = 200f;
    /// <summary>
    /// 移动范围Y
    /// </summary>
    public float rangMoveY = 200f;
    /// <summary>
    /// 旋转范围
    /// </summary>
    public Vector2 rangRotate = new Vector2(30, 90);
    /// <summary>
    /// 镜头移动时间
    /// </summary>
    public float moveTime = 2f;

    /// <summary>
    /// 开始点
    /// </summary>
    private Vector3 posStart;
    /// <summary>
    /// 中心开始点
    /// </summary>
    private Vector3 posRayStart;

    /// <summary>
    /// My camera
    /// </summary>
    private Camera myCamera;
    /// <summary>
    /// 镜头中心点位置
    /// </summary>
    private Vector3 posCameraHalf;
    /// <summary>
    /// Tran parent
    /// </summary>
    private Transform tranParent;

    #region zoom
    /// <summary>
    /// 开始点1
    /// </summary>
    private Vector2 posStartPoint1;
    /// <summary>
    /// 开始点2
    /// </summary>
    private Vector2 posStartPoint2;
    /// <summary>
    /// 开始点1和2之间的距离
    /// </summary>
    private float distancStart;
    /// <summary>
    /// 目前点1和2之间的距离
    /// </summary>
    private float nowDistanc;
    #endregion

    private Vector3 nextZoom;
    private Vector3 nextMove;
    private Vector3 nextRay;

    [HideInInspector]
    public float moveX;
    [HideInInspector]
    public float moveY;
    [HideInInspector]
    public float rotateX;
    [HideInInspector]
    public float rotateY;

    private float offsetX;
    private float offsetY;
    private float offsetZ;

    private bool isMoveTo = false;
    private float tempMoveToX;
    private float tempMoveToY;
    private void Awake()
    {
        // Touches also generate mouse events.
        Input.simulateMouseWithTouches = true;

        posStart = transform.position;
        tranParent = transform.parent;
        myCamera = GetComponent<Camera>();
        // Integer division drops a half pixel, e.g. a 1081-pixel-wide camera gives x 540.
        posCameraHalf = new Vector3(myCamera.pixelWidth / 2, myCamera.pixelHeight / 2, 0);

        _ray = myCamera.ScreenPointToRay(posCameraHalf);
        RaycastHit hit;
        // Without a hit here, posRayStart stays at the world origin and pan limits are measured
        // from there.
        if (Physics.Raycast(_ray, out hit, int.MaxValue, LayerMask.GetMask("MapCollider")))
        {
            posRayStart = hit.point;
        }
    }

    private void Start()
    {   
    }

    private Ray _ray;
    private void Update()
    {
        // Wheel input is the fallback zoom amount; during a pinch it is overwritten below.
        float axis_M = Input.GetAxis("Mouse ScrollWheel");
        #region 双指按下检测
        // The first finger's position is stored again when the second finger lands, so the pinch
        // distance is measured from where both fingers are then.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                posStartPoint1 = Input.GetTouch(0).position;
            }
        }

        //双指皆接触屏幕
        if(Input.touchCount ==2)
        {
            if (Input.GetTouch(1).phase == TouchPhase.Began)
            {
                posStartPoint1 = Input.GetTouch(0).position;
                posStartPoint2 = Input.GetTouch(1).position;
                distancStart = Vector2.Distance(posStartPoint1, posStartPoint2);
            }
        }
        #endregion

        if (Input.touchCount == 2)
        {

            //计算目前距离
            nowDistanc = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            // Pinch zoom uses the change in finger distance since the previous frame, in pixels,
            // as world units, e.g. fingers going from 300 to 320 pixels apart move the camera 20
            // units forward.
            axis_M = nowDistanc - distancStart;
            
            nextZoom = transform.position + transform.forward.normalized * axis_M;
            // off is the signed step length; a step that would push the absolute offsetZ past
            // rangZoom is skipped whole rather than clamped.
            float off = Vector3.Distance(transform.position, nextZoom) * (axis_M > 0 ? 1 : -1);
            if (Mathf.Abs(offsetZ + off) <= rangZoom)
            {
                transform.position = nextZoom;
                offsetZ += off;
            }
            // Moving the reference each frame makes the zoom incremental.
            distancStart = nowDistanc;

            posStartPoint1 = Input.GetTouch(0).position;
            posStartPoint2 = Input.GetTouch(1).position;
        }
        else if (isMoveTo)
        {
            // While a MoveToPoint tween runs, x and z follow the tweened values, y is kept, and
            // offsets are rebuilt from posStart.
            Vector3 posTemp = transform.position;
            posTemp.x = tempMoveToX;
            posTemp.z = tempMoveToY;
            transform.position = posTemp;

            offsetX = posTemp.x - posStart.x;
            offsetY = posTemp.z - posStart.z;
        }
        else if (moveX != 0 || moveY != 0)
        {
            _ray = myCamera.ScreenPointToRay(posCameraHalf);
            RaycastHit hit;
            if (Physics.Raycast(_ray, out hit, int.MaxValue, LayerMask.GetMask("MapCollider")))
            {
                offsetY += moveY;

                // Undoing the local pitch about the right axis levels the forward vector when
                // there is no roll, so moveY slides across the map rather than toward it.
                Vector3 rootForward = Quaternion.AngleAxis(-transform.localEulerAngles.x, transform.right) * transform.forward;
                nextMove = transform.position + rootForward * moveY;

                // The map point under the centre, shifted by the same step, must stay within
                // rangMoveY of posRayStart; the forward and sideways steps are checked and applied
                // separately, so one may pass while the other is dropped, and offsetX and offsetY
                // change either way.
                if (Vector3.Distance(hit.point + (nextMove - transform.position), posRayStart) <= rangMoveY)
                {
                    transform.position = nextMove;
                }

                offsetX += moveX;

                nextMove = transform.position + transform.right * moveX;
                if (Vector3.Distance(hit.point + (nextMove - transform.position), posRayStart) <= rangMoveX)
                {
                    transform.position = nextMove;
                }
            }
        }
        else if (rotateX != 0 || rotateY != 0)
        {
            _ray = myCamera.ScreenPointToRay(posCameraHalf);
            RaycastHit hit;
            if (Physics.Raycast(_ray, out hit, int.MaxValue, LayerMask.GetMask("MapCollider")))
            {
                // Yaw turns around world up through the centre hit and has no limit.
                transform.RotateAround(hit.point, Vector3.up, rotateX);

                Quaternion tempRo = transform.rotation;
                Vector3 tempPos = transform.position;
                // Pitch is tried first and undone if eulerAngles.x leaves rangRotate. That value
                // lies in 0..360, so the limits use that range. Past straight down it turns back
                // below 90 while the camera flips upside down, so a flip is undone too.
                transform.RotateAround(hit.point, transform.right, rotateY);
                Vector3 ro = transform.eulerAngles;
                if (ro.x < rangRotate.x || ro.x > rangRotate.y || transform.up.y < 0)
                {
                    transform.rotation = tempRo;
                    transform.position = tempPos;
                }
            }

        }
        else if (axis_M != 0)
        {
            // The wheel value is scaled by 50, e.g. 0.1 moves the camera 5 units along its view
            // direction.
            nextZoom = transform.position + transform.forward.normalized * axis_M *50f;
            float off = Vector3.Distance(transform.position, nextZoom) * (axis_M > 0 ? 1 : -1);
            if (Mathf.Abs(offsetZ + off) <= rangZoom)
            {
                transform.position = nextZoom;
                offsetZ += off;
            }
        }

    }

    /// <summary>
    /// Ignored while a move is running. The camera shifts in x and z by the gap between point and
    /// the map point under the centre, so on a flat map point ends up under the centre.
    /// </summary>
    public void MoveToPoint(Vector3 point)
    {
        if (!isMoveTo)
        {
            _ray = myCamera.ScreenPointToRay(posCameraHalf);
            RaycastHit hit;
            if (Physics.Raycast(_ray, out hit, int.MaxValue, LayerMask.GetMask("MapCollider")))
            {
                float offX = point.x - hit.point.x;
                float offY = point.z - hit.point.z;

                float tempPointX = transform.position.x + offX;
                float tempPointY = transform.position.z + offY;

                Vector3 startV= transform.position;
                isMoveTo = true;
                // Both tweens share moveTime, so the x tween's completion alone clears isMoveTo;
                // meanwhile Update copies the tweened values onto the camera.
                Tween tweenX= DOTween.To(() => startV.x, x => tempMoveToX = x, tempPointX, moveTime);
                DOTween.To(() => startV.z, y => tempMoveToY = y, tempPointY, moveTime);
                tweenX.onComplete += () =>
                {
                    isMoveTo = false;
                };
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Shows the last centre ray in the Scene view.
        Gizmos.DrawRay(_ray);
    }
}
