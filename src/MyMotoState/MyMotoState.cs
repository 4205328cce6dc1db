/*
 * Movement layer of the player bike's state machine: each class drives the bike's transform, speed
 * and animation for one phase of the race. The phases run from set-up and countdown, through
 * riding, steering and jumps, to crash and respawn. Enter records the phase in m_eStatus, which
 * the second-state layer reads to decide whether attacks and aiming are allowed. Execute advances
 * in steps: time piles up in m_nTime until m_nTimeMax, then one step uses the whole pile
 * (m_nTimeCount) as its delta, and m_nTick selects the phase. Death stores the crash spot in
 * m_HitPos and hands over to Reset, which puts the bike back there and resumes Walk.
 */
using UnityEngine;

#pragma warning disable 0219
namespace MyMotoState
{
    /// <summary>
    /// 玩家摩托状态
    /// </summary>
    public enum STATUS
    {
        NONE,
        CREATE,
        IDLE,
        RESET,
        READY,
        WALK,
        MOVE_LEFT,
        MOVE_RIGHT,
        JUMP_LEFT,
        JUMP_RIGHT,
        JUMP,
        STOP,
        DEATH,
    }

    /// <summary>
    /// Placeholder state: it only records NONE and does nothing per frame.
    /// </summary>
    public class None : State<MyMoto>
    {
        public None(MyMoto owner)
        {
            m_pOwner = owner;
        }

        
        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.NONE;
        }
        

        public override void Execute(float nTime)
        {

        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Fresh start for a bike. Enter zeroes the current speed and every boost, and reloads the base
    /// speed and start acceleration from m_Template. Execute only follows the camera and, after one
    /// 10 ms step, sets the phase to -1.
    /// </summary>
    public class Create : State<MyMoto>
    {
        public Create(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.CREATE;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.010f;

            m_pOwner.m_nCurrentSpeed = 0;
            m_pOwner.m_nSpeed = m_pOwner.m_Template.m_nSpeed;
            m_pOwner.m_nMotoBeginAddSpeed = m_pOwner.m_Template.m_nAdd_Speed;
            m_pOwner.m_AddSpeed[0] = 0;
            m_pOwner.m_AddSpeed[1] = 0;
            m_pOwner.Speed(0);

            m_pOwner.m_bMagnet = false;
            m_pOwner.m_nMagnetTime = 0;

            m_pOwner.m_bNitrogen = false;
            m_pOwner.m_nNitrogenTime = 0;
            m_pOwner.m_bNitrogenEnable = false;
            m_pOwner.m_nNitrogenValue = 0f;
            // Nitrogen starts empty with a cap of 8; ShowNitrogen is called only after the new
            // values are in place.
            m_pOwner.m_nMaxNitrogenValue = 8f;
            m_pOwner.ShowNitrogen();


            m_pOwner.m_bAddSpeedArea = false;
            m_pOwner.m_nAddSpeedAreaTime = 0;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                        m_nTime = 0;
                        m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                m_nTick = -1;
            }
        }

        public override void Exit()
        {

        }

        /// <summary>
        /// Moves the bike to Idle; Create's own Execute never calls this.
        /// </summary>
        public void MoveEnd()
        {
            m_pOwner.ChangeToIdle();
        }
    }

    /// <summary>
    /// Only records IDLE; the bike neither moves nor follows the camera here.
    /// </summary>
    public class Idle : State<MyMoto>
    {
        public Idle(MyMoto owner)
        {
            m_pOwner = owner;
        }


        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.IDLE;
        }

        public override void Execute(float nTime)
        {

        }

        public override void Exit()
        {

        }

    }

    /// <summary>
    /// Respawn after Death. It restarts the engine sound that Death paused and puts the bike at
    /// m_HitPos. It restores the turn object, the rider's angles and the rider's position from
    /// stored values, then switches to Walk.
    /// </summary>
    public class Reset : State<MyMoto>
    {
        public Reset(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.RESET;
            SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);

            Debug.Log("进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            // With m_nTimeMax at 0, the first Execute already moves to phase 2 and the second
            // calls ChangeToWalk, so Reset lasts two frames.
            m_nTimeMax = 0f;

            m_pOwner.m_Obj.transform.position = m_pOwner.m_HitPos;
            m_pOwner.m_TurnObj.transform.localEulerAngles = m_pOwner.m_TurnObjEulerAngles;
            m_pOwner.m_MotoPlayer.transform.localEulerAngles = m_pOwner.m_MotoPlayerEulerAngles;
            m_pOwner.m_MotoPlayer.transform.localPosition = m_pOwner.m_MotoPlayerPosition;

            // The ride animation is restarted only when a driver exists and no weapon is held.
            // Death had switched the driver to the death animation.
            if (m_pOwner.m_MotoDriver != null && m_pOwner.m_MotoWeapons == null)
                m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");

            // Hides the death overlay that Death showed.
            m_pOwner.m_Win.m_DieTex.SetActive(false);
        }


        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                m_pOwner.ChangeToWalk();
                m_nTick = -1;
            }
        }

        public override void Exit()
        {

        }

    }

    public class Walk : State<MyMoto>
    {
        public Walk(MyMoto owner)
        {
            m_pOwner = owner;
        }
        /// <summary>
        /// Velocity that SmoothDampAngle carries between steps while easing the lean back to 0; it
        /// is zeroed on each Enter.
        /// </summary>
        private float yVelocity;

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.WALK;
            if (m_pOwner.m_MotoDriver != null && m_pOwner.m_MotoWeapons == null)
                m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");

            m_nTime = 0;
            m_nTimeMax = 0.006f;

            yVelocity = 0f;
            // A bike that is already level goes straight to phase 2, plain forward movement. A
            // leaning one, for example just after steering, first eases back upright in phase 1.
            if (m_pOwner.m_SubObj.transform.localEulerAngles.z >= -0.001f && m_pOwner.m_SubObj.transform.localEulerAngles.z <= 0.001f)
            {
                m_nTick = 2;
                m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                m_nTick = 1;
            }
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;
                    m_pOwner.Forward(m_nTimeCount, 0f, true);

                    // Phase 1 snaps to exactly 0 once within 0.01 of level, a wider band than
                    // Enter's 0.001, and then continues in phase 2. Otherwise it damps the lean
                    // toward 0 with a 0.1 s smoothing time.
                    if (m_pOwner.m_SubObj.transform.localEulerAngles.z >= -0.01f && m_pOwner.m_SubObj.transform.localEulerAngles.z <= 0.01f)
                    {
                        m_nTick = 2;
                        m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        float angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.eulerAngles.z, 0, ref yVelocity, 0.1f);
                        m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, angle);
                    }
                }
            }
            else if (m_nTick == 2)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;
                    m_pOwner.Forward(m_nTimeCount, 0f, true);
                }
            }
        }

        public override void Exit()
        {

        }

    }

    /// <summary>
    /// Steering left: each step yaws m_Obj by rate × step time. The rate, in degrees a second,
    /// starts at the minimum and grows by m_nRotateSpeed per step up to the maximum, while the body
    /// leans toward 16 degrees.
    /// </summary>
    public class MoveLeft : State<MyMoto>
    {
        public MoveLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        private float m_nLeftRotate;
        private float m_nVelocity;

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.MOVE_LEFT;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;

            // Mode 0 turns harder: the rate runs from 33 to 43, rising 0.6 a step. Any other mode
            // runs from 16 to 23, rising 0.3 a step. The limits are written to the owner and set
            // the same way by MoveRight.
            if (m_pOwner.m_Win.m_nDirMode == 0)
            {
                m_nLeftRotate = 33;
                m_pOwner.m_nMaxAngle = 43;
                m_pOwner.m_nMinAngle = 33;
                m_pOwner.m_nRotateSpeed = 0.6f;
            }
            else
            {
                m_nLeftRotate = 16;
                m_pOwner.m_nMaxAngle = 23;
                m_pOwner.m_nMinAngle = 16;
                m_pOwner.m_nRotateSpeed = 0.3f;
            }

            m_nVelocity = 0f;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;

                    float angle = 0f;

                    m_pOwner.m_Obj.transform.Rotate(0, -m_nLeftRotate * m_nTimeCount, 0);

                    // The increase is per step, not per second. In mode 0 the rate reaches the cap
                    // after 17 steps (33 + 0.6 × 17 = 43.2, clamped to 43), about 0.28 s at 60
                    // steps a second.
                    m_nLeftRotate += m_pOwner.m_nRotateSpeed;

                    if (m_nLeftRotate >= m_pOwner.m_nMaxAngle)
                    {
                        m_nLeftRotate = m_pOwner.m_nMaxAngle;
                    }
                    else if (m_nLeftRotate <= m_pOwner.m_nMinAngle)
                    {
                        m_nLeftRotate = m_pOwner.m_nMinAngle;
                    }

                    // The lean eases toward 16 degrees with a 0.3 s smoothing time. The damping
                    // velocity lives in m_nVelocity and is reset on Enter.
                    angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.eulerAngles.z, 16f, ref m_nVelocity, 0.3f);
                    m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, angle);

                    m_pOwner.Forward(m_nTimeCount, 0f, true);
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Mirror of MoveLeft: same rate limits, but it yaws in the positive direction and leans toward
    /// -16 degrees.
    /// </summary>
    public class MoveRight : State<MyMoto>
    {
        public MoveRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

        private float m_nRightRotate;
        private float m_nVelocity;


        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.MOVE_RIGHT;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;

            if (m_pOwner.m_Win.m_nDirMode == 0)
            {
                m_nRightRotate = 33;
                m_pOwner.m_nMaxAngle = 43;
                m_pOwner.m_nMinAngle = 33;
                m_pOwner.m_nRotateSpeed = 0.6f;
            }
            else
            {
                m_nRightRotate = 16;
                m_pOwner.m_nMaxAngle = 23;
                m_pOwner.m_nMinAngle = 16;
                m_pOwner.m_nRotateSpeed = 0.3f;
            }
            
            m_nVelocity = 0f;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;

                    float angle = 0f;

                    m_pOwner.m_Obj.transform.Rotate(0, +m_nRightRotate * m_nTimeCount, 0);

                    m_nRightRotate += m_pOwner.m_nRotateSpeed;

                    if (m_nRightRotate >= m_pOwner.m_nMaxAngle)
                    {
                        m_nRightRotate = m_pOwner.m_nMaxAngle;
                    }
                    else if (m_nRightRotate <= m_pOwner.m_nMinAngle)
                    {
                        m_nRightRotate = m_pOwner.m_nMinAngle;
                    }

                    angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.eulerAngles.z, -16f, ref m_nVelocity, 0.3f);
                    m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, angle);
                    m_pOwner.Forward(m_nTimeCount, 0f, true);
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Jump with a barrel roll around z. Height climbs at 4.5 a second (2.5 × 1.8) to 2.5, about
    /// 0.56 s, then falls at 5 a second, about 0.5 s. On landing the bike returns to Walk.
    /// </summary>
    public class JumpLeft : State<MyMoto>
    {
        public JumpLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        private float m_nHeight;
        private float m_nAngle;
        private float m_nFieldOfView;
        private float m_nAngleSpeed;
        private float yVelocity;

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.JUMP_LEFT;
            Debug.Log("进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;

            m_nAngle = 15;
            m_nHeight = 0;
            // The camera's field of view at take-off is captured so that JumpCamera gets the same
            // value for the whole jump.
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            m_nAngleSpeed = 0f;

            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public override void Execute(float nTime)
        {
            // The camera update runs every frame, before the step check, using the height from the
            // last step.
            m_pOwner.m_Win.m_Scene.JumpCamera(m_nHeight, m_nFieldOfView);

            m_nTime = m_nTime + nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0;

                if (m_nTick == 1)
                {
                    m_nHeight += m_nTimeCount * 2.5f * 1.8f;
                    // Height can overshoot 2.5 by up to one step before the fall begins. Landing
                    // triggers once it reaches 0 or below.
                    if (m_nHeight >= 2.5f)
                    {
                        m_nTick = 2;
                    }
                }
                else if (m_nTick == 2)
                {
                    m_nHeight -= m_nTimeCount * 2.5f * 2f;
                    if (m_nHeight <= 0)
                    {
                        // Switches through the state machine directly to m_StateWalk; the return
                        // skips the roll and Forward for that step.
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }

                // The roll runs only in the upper half of the jump, at height 1.25 or more. That
                // is about 0.28 s on the way up and 0.25 s on the way down.
                if (m_nHeight >= 1.25f)
                {
                    // Roll speed grows by 7200 degrees a second each second (2 a step at 60 steps a
                    // second), so the roll passes 360 after about 0.3 s at any frame rate; then it
                    // is set back to 0 and stops.
                    if (m_nAngle < 360)
                    {
                        m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, m_nAngle);
                        m_nAngle += m_nAngleSpeed * m_nTimeCount;
                        if (m_nAngle >= 360)
                            m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                        m_nAngleSpeed = m_nAngleSpeed + 7200f * m_nTimeCount;
                    }
                }

                // Forward is given the current height, so the bike keeps moving while raised.
                m_pOwner.Forward(m_nTimeCount, m_nHeight, true);


            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Same timing as JumpLeft, rolling the other way: the angle starts at -15 and decreases, with
    /// the same 7200 degrees a second growth in roll speed. Once it passes -360 the roll is set
    /// back to 0.
    /// </summary>
    public class JumpRight : State<MyMoto>
    {
        public JumpRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

        private float m_nHeight;
        private float m_nAngle;
        private float m_nFieldOfView;
        private float m_nAngleSpeed;
        private float yVelocity;

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.JUMP_RIGHT;
            Debug.Log("进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;

            m_nAngle = -15;
            m_nHeight = 0;
            m_nAngleSpeed = 0f;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.JumpCamera(m_nHeight, m_nFieldOfView);

            m_nTime = m_nTime + nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0;

                if (m_nTick == 1)
                {
                    m_nHeight += m_nTimeCount * 2.5f * 1.8f;
                    if (m_nHeight >= 2.5f)
                    {
                        m_nTick = 2;
                    }
                }
                else if (m_nTick == 2)
                {
                    m_nHeight -= m_nTimeCount * 2.5f * 2f;
                    if (m_nHeight <= 0)
                    {
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }

                if (m_nHeight >= 1.25f)
                {
                    if (m_nAngle > -360)
                    {
                        m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, m_nAngle);
                        m_nAngle -= m_nAngleSpeed * m_nTimeCount;
                        if (m_nAngle <= -360)
                            m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                        m_nAngleSpeed = m_nAngleSpeed + 7200f * m_nTimeCount;
                    }
                }
                m_pOwner.Forward(m_nTimeCount, m_nHeight, true);
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Straight jump with the same height curve as JumpLeft. It plays the jump animation when a
    /// driver exists and no weapon is held, and spins the turn object about y instead of rolling
    /// it.
    /// </summary>
    public class Jump : State<MyMoto>
    {
        public Jump(MyMoto owner)
        {
            m_pOwner = owner;
        }

        private float m_nHeight;
        private float m_nAngle;
        private float m_nFieldOfView;
        private float m_nAngleSpeed;
        private float yVelocity;

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.JUMP;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;

            m_nAngle = -15;
            m_nHeight = 0;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            m_nAngleSpeed = 0f;
            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);

            if (m_pOwner.m_MotoDriver != null && m_pOwner.m_MotoWeapons == null)
                m_pOwner.m_MotoDriver.CrossFade("Player1_Jump1");
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.JumpCamera(m_nHeight, m_nFieldOfView);

            m_nTime = m_nTime + nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0;

                if (m_nTick == 1)
                {
                    m_nHeight += m_nTimeCount * 2.5f * 1.8f;
                    if (m_nHeight >= 2.5f)
                    {
                        m_nTick = 2;
                    }
                }
                else if (m_nTick == 2)
                {
                    m_nHeight -= m_nTimeCount * 2.5f * 2f;
                    if (m_nHeight <= 0)
                    {
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }

                if (m_nHeight >= 1.25f)
                {
                    if (m_nAngle > -360)
                    {
                        // The angle goes in the y slot. Reaching -360 resets the turn object to no
                        // rotation.
                        m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, m_nAngle, 0);
                        m_nAngle -= m_nAngleSpeed * m_nTimeCount;
                        if (m_nAngle <= -360)
                            m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                        m_nAngleSpeed = m_nAngleSpeed + 7200f * m_nTimeCount;
                    }
                }

                m_pOwner.Forward(m_nTimeCount, m_nHeight, true);
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Records STOP and logs entry as an error; Execute has no effect.
    /// </summary>
    public class Stop : State<MyMoto>
    {
        public Stop(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.STOP;
            Debug.LogError("进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.03f;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
            }
        }

        public override void Exit()
        {

        }

    }

    /// <summary>
    /// Start line during the countdown: the bike rocks forward in four small nudges 0.15 s apart,
    /// then snaps back to where it stood, as a rival does in AiMotoState.Ready; the camera keeps
    /// following.
    /// </summary>
    public class Ready : State<MyMoto>
    {
        public Ready(MyMoto owner)
        {
            m_pOwner = owner;
        }

        private float m_nSpeed;
        private Vector3 m_OldPos = new Vector3();

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.READY;
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.15f;
            m_nFrame = 0;
            m_nSpeed = 0.01f;

            m_OldPos.Set(m_pOwner.m_Obj.transform.position.x, m_pOwner.m_Obj.transform.position.y, m_pOwner.m_Obj.transform.position.z);
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime > m_nTimeMax)
                {
                    m_nTime = 0;
                    // The nudges grow by 0.001 each: 0.011, 0.012, 0.013 and 0.014, together 0.05
                    // along forward. The fifth interval restores m_OldPos and the cycle restarts.
                    if (m_nFrame < 4)
                    {
                        m_nSpeed += 0.001f;
                        m_pOwner.m_Obj.transform.position += m_pOwner.m_Obj.transform.forward * m_nSpeed;
                        m_nFrame++;
                    }
                    else
                    {
                        m_pOwner.m_Obj.transform.position = m_OldPos;
                        m_nFrame = 0;
                        m_nSpeed = 0.01f;
                    }
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Crash. Enter records the crash spot, tips the bike and rider over, drops any weapon and
    /// applies Speed(0). Execute slides the rider for 0.3 s and shows the death overlay. About 1.8
    /// s later it restores the body and calls ChangeToReset.
    /// </summary>
    public class Death : State<MyMoto>
    {
        public Death(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            SoundManger.playOneShot(Comm.SOUND_DIE, 1f);
            SoundManger.PauseAnotherMusic();
            
            m_pOwner.m_eStatus = STATUS.DEATH;
            Debug.LogError("进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.3f;
            m_nFrame = 0;

            
            // m_HitPos is where Reset puts the bike back.
            m_pOwner.m_HitPos.Set(m_pOwner.m_Obj.transform.position.x, m_pOwner.m_Obj.transform.position.y, m_pOwner.m_Obj.transform.position.z);
            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 90);

            m_pOwner.m_MotoPlayer.transform.localEulerAngles = new Vector3(0, 0, -90);

            if (m_pOwner.m_MotoDriver != null)
                m_pOwner.m_MotoDriver.CrossFade("Player1_Death");

            // The weapon object is destroyed and both references are cleared, so the second-state
            // Idle finds m_Weapons null and moves the aim away.
            if (m_pOwner.m_MotoWeapons != null)
            {
                Object.Destroy(m_pOwner.m_MotoWeapons);
                m_pOwner.m_MotoWeapons = null;
                m_pOwner.m_Win.m_Scene.m_Weapons = null;
            }

            m_pOwner.Speed(0);

            Handheld.Vibrate();
            m_pOwner.m_nDieCount++;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime = m_nTime + nTime;
                // Phase 1 passes the total time since entry as m_nTimeCount, not the frame's
                // share. At 0.1 s a frame, for example, the values are 0.1, 0.2 and 0.3 until 0.3
                // s have passed.
                if (m_nTime <= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    // The rider's slide scales with m_nSpeed × 0.05. Forward keeps the current
                    // m_nHeight and gets false as its last argument, where the riding states pass
                    // true.
                    m_pOwner.m_MotoPlayer.transform.Translate(Vector3.forward * m_nTimeCount * m_pOwner.m_nSpeed * 0.05f);
                    m_pOwner.Forward(m_nTimeCount, m_pOwner.m_nHeight, false);
                }
                else
                {
                    m_nTick = 2;
                    m_nTime = 0;
                    m_nTimeMax = 1.8f;
                    m_pOwner.m_Win.m_DieTex.SetActive(true);
                }
            }
            else if (m_nTick == 2)
            {
                m_nTime = m_nTime + nTime;
                if (m_nTime > m_nTimeMax)
                {
                    m_nTime = 0;
                    // The body's scale and lean are restored here, before Reset restores the rider
                    // and turn transforms itself.
                    m_pOwner.m_SubObj.transform.localScale = new Vector3(1, 1, 1);
                    m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);

                    m_pOwner.m_bCollisionFlag = true;
                    m_pOwner.m_fCollisionTime = 0;

                    m_pOwner.ChangeToReset();

                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }
}
#pragma warning restore 0219
