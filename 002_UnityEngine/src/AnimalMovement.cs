/*
 * Drives a CharacterController once per physics step. FixedUpdate probes the ground with a short
 * downward ray and eases ActiveSpeed toward a walk or sprint target. It then builds a velocity
 * from MoveVector in local space, flattened onto the ground slope, adds jump and gravity, moves,
 * and turns the body toward the camera's yaw. Callers steer it by setting MoveVector, Sprint and
 * RotationOffset and by calling Jump, while SetMoveSpeed rescales the speed targets and pushes
 * matching animator floats. IsJump and InAir raise their events only on real changes, and IsJump
 * is cleared in the step where the ground returns after being airborne.
 */
using System;
using UnityEngine;

public class AnimalMovement : MonoBehaviour
{
    private CharacterController _characterController;
    private Camera mainCamera;
    private Animator animator;

    /// <summary>
    /// Multipliers that SetMoveSpeed scales; the values FixedUpdate actually lerps toward are
    /// baseSpeed and runSpeed below.
    /// </summary>
    public float BaseSpeedStart = 0.8f;
    public float SprintingSpeedStart = 8f;

    /// <summary>
    /// Lerp targets read by FixedUpdate and replaced only by SetMoveSpeed; for example, speed 1.5
    /// with BaseSpeedStart 0.8 gives baseSpeed 1.2.
    /// </summary>
    protected float baseSpeed = 0.8f;
    protected float runSpeed = 8f;

    public float RotateToTargetSpeed = 6;
    public float AccelerationSpeed = 2f;
    public float jumpSpeed = 10;
    public float gravity = 9.8f;

    private bool isJump;
    private Vector3 pointTop;
    private Vector3 pointBottom;
    private float radius;
    private float height;
    private float capsuleOffset;
    private Transform myTransform;
    private float margin = 1f;
    [SerializeField]
    private float m_GroundCheckDistance = 0.3f;

    private Vector3 m_GroundNormal;
    private float delta;

    private Vector3 vZero = Vector3.zero;
    /// <summary>
    /// Kept between steps: while airborne it is not rebuilt from input, so the horizontal part
    /// carries over and y keeps accumulating gravity.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;

    private bool isGround;

    internal float UpAxisRotation;

    private bool isCameraRoate = true;

    public float RotationOffset { get; set; }

    public bool Sprint { get; set; }

    public Vector3 MoveVector { get; set; }

    public float ActiveSpeed { get; protected set; }

    void Awake()
    {

        mainCamera = Camera.main;
        _characterController = GetComponent<CharacterController>();
        animator = transform.GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Only raises the flag; FixedUpdate applies jumpSpeed on a later step, and only if that step
    /// finds ground.
    /// </summary>
    public void Jump()
    {
        if (!IsJump)
        {
            IsJump = true;
        }
    }

    private void InitCapsule()
    {
        myTransform = transform;
        radius = _characterController.radius;
        height = _characterController.height;
        capsuleOffset = _characterController.center.y;
    }

    /// <summary>
    /// Any collider on the "Terrain" layer that overlaps a capsule built from the controller's
    /// radius, height and center counts as ground.
    /// </summary>
    private bool IsGrounded()
    {
        Vector3 center = myTransform.position;
        Vector3 up = myTransform.up;
        pointBottom = center + up * radius - up * capsuleOffset;
        pointTop = center + up * height - up * radius;
        LayerMask LayerMask = LayerMask.GetMask("Terrain");
        Collider[] hits = Physics.OverlapCapsule(pointBottom, pointTop, radius, LayerMask);
        Debug.DrawLine(pointBottom, pointTop, Color.green);

        if (hits.Length != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Casts down from pos along the body's down axis and counts a hit closer than 1 unit as
    /// ground.
    /// </summary>
    private bool IsGrounded(Vector3 pos)
    {
        Ray ray = new Ray(pos, -transform.up);
        Debug.DrawRay(pos, -transform.up);
        RaycastHit raycastHit;
        if (Physics.Raycast(ray, out raycastHit))
        {
            if (raycastHit.distance < 1f)
            {
                return true;
            }
            Debug.Log($"=================distance:{raycastHit.distance}");
            return false;
        }
        return false;

    }



    /// <summary>
    /// Samples the pivot and points half a unit ahead and behind, so a single supported point is
    /// enough.
    /// </summary>
    private bool IsGroundedAll()
    {
        if (IsGrounded(transform.position))
        {
            return true;
        }
        else if (IsGrounded(transform.position + transform.forward * 0.5f))
        {
            return true;
        }
        else if (IsGrounded(transform.position - transform.forward * 0.5f))
        {
            return true;
        }
        return false;
    }

    private void CheckGroundStatus()
    {
        RaycastHit hitInfo;

        // Starting 0.1 above the pivot lets a pivot resting exactly on the surface still register
        // a hit.
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, m_GroundCheckDistance))
        {
            m_GroundNormal = hitInfo.normal;
            isGround = true;
        }
        else
        {
            isGround = false;
            m_GroundNormal = Vector3.up;
        }
    }

    void FixedUpdate()
    {
        delta = Time.fixedDeltaTime;
        CheckGroundStatus();
        // InAir still holds the previous step's value here, so true together with isGround means
        // the character has just landed.
        if (InAir && isGround)
        {
            IsJump = false;
        }
        InAir = !isGround;

        if (MoveVector != Vector3.zero)
        {
            if (!Sprint)
            {
                // Lerp factor is delta * AccelerationSpeed; with a 0.02 step and 2 that is 0.04,
                // so sprinting from rest gives 0.32 on the first step.
                ActiveSpeed = Mathf.Lerp(ActiveSpeed, baseSpeed, delta * AccelerationSpeed);
            }
            else
            {
                ActiveSpeed = Mathf.Lerp(ActiveSpeed, runSpeed, delta * AccelerationSpeed);
            }
        }
        else if (ActiveSpeed > 0)//do the character decelerationx
        {
            // The target sits just below zero so the value actually crosses 0 and the else branch
            // snaps it to 0; lerping toward 0 would only approach it.
            ActiveSpeed = Mathf.Lerp(ActiveSpeed, -0.01f, delta * AccelerationSpeed);
        }
        else
        {
            ActiveSpeed = 0;
        }


        if (isGround)
        {
            moveDirection = MoveVector;
            moveDirection = transform.TransformDirection(moveDirection);
            // Projects onto the ground normal so motion follows slopes instead of pushing into or
            // lifting off them.
            moveDirection = Vector3.ProjectOnPlane(moveDirection, m_GroundNormal);


            moveDirection *= ActiveSpeed;
            if (IsJump)
            {
                // Overwrites y rather than adding to it, so the take-off velocity is always
                // jumpSpeed.
                moveDirection.y = jumpSpeed;
            }
        }
        // Gravity is also applied while grounded, which keeps the controller pressed onto the
        // surface.
        moveDirection.y -= gravity * delta;//add gravity

        // Move takes a displacement, hence velocity times the step length.
        _characterController.Move(moveDirection * delta);
        RotationCalculations();
    }

    /// <summary>
    /// When disabled, the target yaw is RotationOffset alone.
    /// </summary>
    public void SetIsCameraRoate(bool isEnable)
    {
        isCameraRoate = isEnable;
    }

    public event System.Action<bool> ActionOnInAirChanged;
    public event System.Action<bool> ActionOnJumpChanged;

    public bool InAir
    {
        get => inAir;
        protected set
        {
            if (inAir != value)
            {
                inAir = value;
                ActionOnInAirChanged?.Invoke(inAir);
                Debug.Log($"=====================InAir:{InAir}");
            }
        }
    }

    private bool inAir;
    public bool IsJump
    {
        get => isJump;
        protected set
        {
            if (isJump != value)
            {
                isJump = value;
                ActionOnJumpChanged?.Invoke(isJump);
            }
        }
    }

    /// <summary>
    /// speed is a factor on the start values; sprint speed 1 gives runSpeed 8 and a "RunSpeed"
    /// float of 1.
    /// </summary>
    public void SetMoveSpeed(bool isSprint, float speed)
    {
        if (isSprint)
        {
            runSpeed = speed * SprintingSpeedStart;
            animator.SetFloat("RunSpeed", runSpeed / 8);
        }
        else
        {
            baseSpeed = speed * BaseSpeedStart;
            animator.SetFloat("WalkSpeed", baseSpeed / 1.3f);
        }
    }

    /// <summary>
    /// Checks if the character needs to rotate to a new desired rotation and handles the simulation
    /// </summary>
    internal virtual void RotationCalculations()
    {       
        if (MoveVector != Vector3.zero)
        {
            // LerpAngle takes the short way around 360 degrees; the factor is delta *
            // RotateToTargetSpeed * 0.15, for example 0.02 * 6 * 0.15 = 0.018 per step.
            UpAxisRotation = Mathf.LerpAngle(UpAxisRotation, (isCameraRoate ? mainCamera.transform.eulerAngles.y : 0) + RotationOffset, delta * RotateToTargetSpeed * 0.15f);
            // Rotation is rebuilt from yaw alone, so any pitch or roll is dropped.
            transform.rotation = Quaternion.AngleAxis(UpAxisRotation, Vector3.up);
        }
    }
}
