/*
 * Defines the obstacle truck's state codes and its six states, each bound to one Car and run by
 * the Car's state machine. Each Enter records its code on the owner. Create aims the truck at its
 * first path point and, after a short wait, hands over to Walk, which steps the truck along the
 * path. Stop and Idle do nothing per frame, and Death hides the body and destroys it after a short
 * delay.
 */
using UnityEngine;

namespace CarState {
    /// <summary>
    /// 障碍车状态
    /// </summary>
    public enum STATUS
    {
        NONE,
        CREATE,
        IDLE,
        WALK,
        STOP,
        DEATH,
    }

    public class None : State<Car>
    {

        public None(Car owner)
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

    public class Create : State<Car>
    {

        public Create(Car owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.CREATE;

            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.01f;

            // Forward only replaces this rotation on reaching a point, so this value guides the
            // turning on the first leg.
            Vector3 currentPos = m_pOwner.m_Obj.transform.position;
            Vector3 targetPos = m_pOwner.m_PathList[m_pOwner.m_nCurrentPos];
            Vector3 dir = targetPos - currentPos;
            m_pOwner.m_TargetQuat = Quaternion.LookRotation(dir);
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                // Waits at least 0.01 s of frame time, then switches to walking on the following
                // Execute call, so walking begins one update later.
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                //出生动作结束
                m_pOwner.ChangeToWalk();
                m_nTick = -1;
            }
        }

        public override void Exit()
        {

        }

        /// <summary>
        /// Switches the truck to idle, which ends its movement because Idle does nothing per frame.
        /// </summary>
        public void MoveEnd()
        {
            m_pOwner.ChangeToIdle();
        }
    }

    public class Idle : State<Car>
    {

        public Idle(Car owner)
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

    public class Walk : State<Car>
    {

        public Walk(Car owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.WALK;

            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.006f;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                // Frame time is pooled into steps of at least 0.006 s. The pooled time is passed
                // to Forward, so the distance still matches the elapsed time, and rotation
                // blending is on.
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0;
                    m_pOwner.Forward(m_nTimeCount, 0, true);
                }
            }
        }

        public override void Exit()
        {

        }
    }

    public class Stop : State<Car>
    {
        public Stop(Car owner)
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

        /// <summary>
        /// Nothing happens per frame, so the truck stays where it stopped until another state is
        /// entered.
        /// </summary>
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

    public class Death : State<Car>
    {

        public Death(Car owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.DEATH;

            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.03f;

            // Hiding the body removes it from view at once. The destroy waits until more than 0.03
            // s has passed, and tick -1 ensures Release runs once.
            if (m_pOwner.m_Obj != null)
            {
                m_pOwner.m_Obj.SetActive(false);
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime > m_nTimeMax)
                {
                    m_nTime = 0;
                    m_pOwner.Release();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }
}
