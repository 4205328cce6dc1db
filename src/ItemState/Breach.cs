/*
 * Plays an item's breach sequence. Enter marks it BREACH and hides its object. Execute, given
 * elapsed seconds on each call, then pulses the object's scale (tick 1), hands off to
 * ChangeToDeath (tick 2), and then does nothing (tick -1).
 */
using UnityEngine;

namespace ItemState
{
    public class Breach : State<Item>
    {
        public Breach(Item owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.BREACH;
            m_pOwner.m_Obj.SetActive(false);

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 3.6f;
            m_nFrame = 0;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                // Each pulse waits for more than 3.6 accumulated seconds, and the timer resets to
                // 0 instead of keeping the overshoot, so six pulses take at least 21.6 seconds.
                if (m_nTime > m_nTimeMax)
                {
                    m_nTime = 0.0f;

                    if (m_nFrame % 2 == 0)
                    {
                        m_pOwner.m_Obj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    else
                    {
                        m_pOwner.m_Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }

                    m_nFrame++;
                    // Frames 0 to 5 give scales 0.6, 1, 0.6, 1, 0.6, 1. After the sixth the scale
                    // is forced back to 1.
                    if (m_nFrame >= 6)
                    {
                        m_pOwner.m_Obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        m_nTick = 2;
                    }
                }
            }
            else if (m_nTick == 2)
            {
                m_pOwner.ChangeToDeath();
                m_nTick = -1;
            }
        }

        public override void Exit()
        {
        }
    }
}
