/*
 * Defines the AI motorbike's state codes and three of its states, each bound to one AiMoto owner
 * and run by its state machine through Enter, repeated Execute calls with the frame time, and
 * Exit. Enter records the status code on the owner and resets the shared tick, timer and step
 * fields. The two jump states pool frame time into steps of at least 0.006 s, raise and then lower
 * a height, spin a turn object once, and pass each step to the owner's Forward. On landing they
 * hand control to the owner's walk state. Ready rocks the body forward and back in place.
 */
using UnityEngine;

namespace AiMotoState
{
    /// <summary>
    /// Ai摩托状态
    /// </summary>
    public enum STATUS
    {
        NONE,
        CREATE,
        IDLE,
        RESET,
        READY,
        WALK,
        HIT,
        JUMP_LEFT,
        JUMP_RIGHT,
        JUMP,
        STOP,
    }

    public class JumpRight : State<AiMoto>
    {
        private float m_nHeight = 0;
        private float m_nAngle = 0;
        private float m_nFieldOfView = 0;

        private float m_nAngleSpeed = 0;
        private float yVelocity = 0;

        public JumpRight(AiMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.JUMP_RIGHT;


            Debug.Log("进入: " + m_pOwner.ToString());

            // Tick 1 is the rise and tick 2 the fall. The angle starts at -15, so the first
            // rotation written is already tilted, and the turn speed starts at zero, so the spin
            // accelerates from rest.
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;
            m_nAngle = -15;
            m_nHeight = 0;
            m_nAngleSpeed = 0;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;


            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public override void Execute(float nTime)
        {
            // Frame time is pooled until it reaches m_nTimeMax, and the whole pooled amount
            // becomes this step's duration. At 30 frames a second, each frame is therefore one
            // step of about 0.033 s.
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0;

                if (m_nTick == 1)
                {
                    // Rises at 4 units a second (2.5 × 1.6), so the peak of 2.5 is reached after
                    // about 0.63 s. The last rising step may overshoot it slightly.
                    m_nHeight += m_nTimeCount * 10.0f / 4.0f * 1.6f;
                    if (m_nHeight >= 10.0f / 4.0f)
                    {
                        m_nTick = 2;
                    }
                }
                else if (m_nTick == 2)
                {
                    // Falls at 4.75 units a second (2.5 × 1.9), so landing from the 2.5 peak takes
                    // about 0.53 s.
                    m_nHeight -= m_nTimeCount * 10.0f / 4.0f * 1.9f;
                    if (m_nHeight <= 0)
                    {
                        // Returning here skips the spin and the Forward call on the landing step,
                        // so Forward is never given a height of zero or below. Tick -1 leaves
                        // neither branch active if Execute runs again.
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }

                // The flip starts only once the rider is above half the jump peak (1.25 of 2.5);
                // the turn speed grows by 7200 degrees a second each second (2 a step at 60 steps
                // a second), so the angle passes -360 after about 0.3 s at any frame rate.
                if (m_nHeight >= 10.0f / 8.0f && m_nAngle > -360)
                {
                    // The angle is written before it is decremented, so each rotation applied is
                    // the value left by the previous step.
                    m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, m_nAngle);
                    m_nAngle -= m_nAngleSpeed * m_nTimeCount;
                    if (m_nAngle <= -360)
                    {
                        //结束后矫正
                        m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    m_nAngleSpeed += 7200f * m_nTimeCount;
                }

                m_pOwner.Forward(m_nTimeCount, m_nHeight, false, true);
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// Uses the same timing and height curve as JumpRight, but spins the turn object around its Y
    /// axis instead of Z and cross-fades the driver's jump animation on entry.
    /// </summary>
    public class Jump : State<AiMoto>
    {
        private float m_nHeight = 0;
        private float m_nAngle = 0;
        private float m_nFieldOfView = 0;

        private float m_nAngleSpeed = 0;
        private float yVelocity = 0;

        public Jump(AiMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.JUMP;


            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;
            m_nAngle = -15;
            m_nHeight = 0;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            m_nAngleSpeed = 0;


            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);

            // The driver is optional; without one the jump still runs, only without the animation.
            if (m_pOwner.m_MotoDriver != null)
            {
                m_pOwner.m_MotoDriver.CrossFade("Player1_Jump1");
            }
        }

        public override void Execute(float nTime)
        {
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0;

                if (m_nTick == 1)
                {
                    m_nHeight += m_nTimeCount * 10.0f / 4.0f * 1.6f;
                    if (m_nHeight >= 10.0f / 4.0f)
                    {
                        m_nTick = 2;
                    }
                }
                else if (m_nTick == 2)
                {
                    m_nHeight -= m_nTimeCount * 10.0f / 4.0f * 1.9f;
                    if (m_nHeight <= 0)
                    {
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }

                if (m_nHeight >= 10.0f / 8.0f && m_nAngle > -360)
                {
                    m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, m_nAngle, 0);
                    m_nAngle -= m_nAngleSpeed * m_nTimeCount;
                    if (m_nAngle <= -360)
                    {
                        //结束后矫正
                        m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    m_nAngleSpeed += 7200f * m_nTimeCount;
                }

                m_pOwner.Forward(m_nTimeCount, m_nHeight, false, true);
            }
        }

        public override void Exit()
        {

        }

    }

    /// <summary>
    /// Idles by creeping the body forward in four steps and then snapping it back, repeating for as
    /// long as the state lasts.
    /// </summary>
    public class Ready : State<AiMoto>
    {
        private float m_nSpeed = 0;
        private Vector3 m_OldPos = new Vector3();

        public Ready(AiMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.READY;

            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.15f;
            m_nFrame = 0;
            // Speed is raised before each move, so the four moves are 0.011, 0.012, 0.013 and
            // 0.014 units, 0.05 in all, each at least 0.15 s apart.
            m_nSpeed = 0.01f;


            // Stores a copy of the position on entry. The fifth step returns the body here, so the
            // creep never drifts.
            m_OldPos.Set(m_pOwner.m_Obj.transform.position.x, m_pOwner.m_Obj.transform.position.y, m_pOwner.m_Obj.transform.position.z);
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {

                m_nTime += nTime;
                // The comparison is strict and the excess time is discarded rather than carried
                // over, so steps are always more than 0.15 s apart.
                if (m_nTime > m_nTimeMax)
                {
                    m_nTime = 0;

                    if (m_nFrame < 4)
                    {
                        m_nSpeed += 0.001f;
                        m_pOwner.m_Obj.transform.position += (m_pOwner.m_Obj.transform.forward * m_nSpeed);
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
}
