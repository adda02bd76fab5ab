/*
 * Each physics step, this script reads movement and jump intent, turns it into a world-space move
 * vector and passes that to the ThirdPersonCharacter controller that the base class fetched in
 * Start. Movement comes from a joystick direction set by code, which stays in place until Idle or
 * a zero vector clears it, or else from keyboard axes. Jump is a flag that lasts one step, and
 * MoveVector is reset to zero after every Move call. Attack, skill and eating requests go straight
 * to AttackManager and AnimationManager.
 */
using UnityEngine;

namespace FIMSpace.GroundFitter
{
    public class FGroundFitter_Input : FGroundFitter_InputBase
    {
        [Header("Custom Params:")]
        /// <summary>
        /// 用于运动的摇杆方向
        /// </summary>
        public Vector2 joystickDir;
        /// <summary>
        /// 攻击工具类
        /// </summary>
        public AttackManager attackManager;
        /// <summary>
        /// Actor工具类
        /// </summary>
        public ActorComponent _actorComponent;
        /// <summary>
        /// 动画器管理
        /// </summary>
        public AnimationManager AnimationManager;
        /// <summary>
        /// 主相机
        /// </summary>
        private Camera mainCamera;
        /// <summary>
        /// 主相机初始视野角度
        /// </summary>
        private float originFOV;
        /// <summary>
        /// 是否跳跃
        /// </summary>
        private bool isJump;
        /// <summary>
        /// 相机视野补间动画
        /// </summary>
        private DG.Tweening.Tweener _tweenerFov;
        /// <summary>
        /// 相机水平朝向
        /// </summary>
        private Vector3 m_CamForward;

        private void Awake()
        {
            // An attackManager assigned in the inspector is kept, but the other two fields are
            // always overwritten by GetComponent. A missing ActorComponent leaves null, which
            // FixedUpdate treats like a keyboard-driven character.
            if (attackManager == null)
            {
                attackManager = GetComponent<AttackManager>();
            }

            _actorComponent = GetComponent<ActorComponent>();
            AnimationManager = GetComponent<AnimationManager>();
        }
        /// <summary>
        /// 设置是否奔跑
        /// </summary>
        /// <param name="enable"></param>
        public void SetSprint(bool enable)
        {
            this.Sprint = enable;
        }
        /// <summary>
        /// 跳跃
        /// </summary>
        public void Jump()
        {
            // FixedUpdate reads this flag and clears it, so several calls before the next step
            // still produce one jump.
            isJump = true;
        }
        /// <summary>
        /// 普通攻击
        /// </summary>
        public void Attack()
        {
            attackManager.Attack();
        }
        /// <summary>
        /// 特殊攻击
        /// </summary>
        public bool SpecialAttack()
        {
            return attackManager.SpecialAttack();
        }
        /// <summary>
        /// 技能攻击
        /// </summary>
        /// <param name="skillId">技能ID</param>
        public bool DoSkill(int skillId)
        {
            return attackManager.DoSkill(skillId);
        }
        /// <summary>
        /// 捕食
        /// </summary>
        /// <param name="actor">捕食目标</param>
        /// <param name="callBack">捕食动作状态回调</param>
        public bool Eat(ActorComponent actor, System.Action<EatingState, float> callBack)
        {
            return AnimationManager.Eating(actor, callBack);
        }
        /// <summary>
        /// 停留
        /// </summary>
        public void Idle()
        {
            MoveVector = Vector3.zero;
            // Clearing joystickDir lets FixedUpdate fall back to keyboard axes.
            joystickDir = Vector2.zero;
        }
        /// <summary>
        /// 设置当前移动方向
        /// </summary>
        public void SetMoveVector(Vector3 vector)
        {
            if (vector.Equals(Vector3.zero))
            {
                Idle(); return;
            }
            // x and z become horizontal and forward amounts, and y is dropped. For characters with
            // a camera these are then made camera-relative, so (0.5, 0, 1) means half right and
            // full forward from the camera's view, not a world direction.
            joystickDir = new Vector2(vector.x, vector.z);
        }

        // Fixed update is called in sync with physics
        protected virtual void FixedUpdate()
        {
            if (_actorComponent == null || _actorComponent.ActorType == ActorType.Character)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    Jump();
                }
            }

            float h = 0f;
            float v = 0f;

            // A nonzero joystick direction overrides the keyboard entirely.
            if (joystickDir.x != 0 || joystickDir.y != 0)
            {
                h = joystickDir.x;
                v = joystickDir.y;
            }
            else
            {
                if (_actorComponent == null || _actorComponent.ActorType == ActorType.Character)
                {
                    // 使用左Shift切换走/跑
                    if (Input.GetKeyDown(KeyCode.LeftShift))
                    {
                        // Each press flips the state, so walking or running persists between
                        // presses.
                        this.Sprint = !this.Sprint;
                    }
                    // Read the inputs.
                    h = Input.GetAxis("Horizontal");
                    v = Input.GetAxis("Vertical");
                }
            }
            // 获得相机对象
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
            // 在正在攻击或死亡时不能再改变其移动方向
            if (_actorComponent == null || (!_actorComponent.AnimationManager.IsAnimation
                && !_actorComponent.Actor.IsDie))
            {
                if (mainCamera != null
                    && (_actorComponent == null || _actorComponent.ActorType == ActorType.Character))
                {
                    // 适应摄像机朝向
                    m_CamForward = Vector3.Scale(mainCamera.transform.forward, new Vector3(1, 0, 1)).normalized;
                    this.MoveVector = v * m_CamForward + h * mainCamera.transform.right;
                }
                else
                {
                    // 只以世界坐标运动
                    this.MoveVector = v * Vector3.forward + h * Vector3.right;
                }
            }
            controller.Sprint = Sprint;
            // Pass all parameters to the character control script.
            controller.Move(MoveVector, false, isJump);
            // Resetting after Move keeps jump one-shot and stops stale movement from carrying into
            // the next step.
            isJump = false;
            MoveVector = Vector3.zero;
        }
    }
}
