/*
 * Ends an item's life. Enter marks it DEATH and hides its model and show object, then does one of
 * three things: it releases a missile, arms a respawn timer, or leaves the state idle. Execute
 * only runs that respawn timer.
 */
using UnityEngine;

namespace ItemState
{
    public class Death : State<Item>
    {
        public Death(Item owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.DEATH;

            if (m_pOwner.m_Obj != null)
            {
                m_pOwner.m_Obj.SetActive(false);
            }
            if (m_pOwner.m_ShowObj != null)
            {
                m_pOwner.m_ShowObj.SetActive(false);
            }

            // Id 15 is checked before the respawn count, so a missile always clears the scene's
            // missile slot and is released.
            if (m_pOwner.m_Template.m_nId == 15)
            {
                m_pOwner.m_MissleAttackDis = 0.0f;
                m_pOwner.m_Scene.m_MissleItem = null;

                m_pOwner.Release();
            }
            else if (m_pOwner.m_Template.m_nRelive > 0)
            {
                m_nTick = 1;
                m_nTime = 0.0f;
                m_nTimeMax = 3.6f;
            }
            else
            {
                m_nTick = -1;
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                // After more than 3.6 seconds the item goes back through ChangeToCreate, and tick
                // -1 stops it from repeating.
                if (m_nTime > m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    m_pOwner.ChangeToCreate();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
        }
    }
}
