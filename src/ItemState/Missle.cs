/*
 * Drives a fired missile item through numbered ticks. Enter aligns it to the ground below and
 * takes the player's current speed. Tick 1 flies it forward and searches for a target within 13
 * units. Tick 2 homes in on that car or item, tick 3 waits one second before killing or breaching
 * the target, and tick 4 waits before the missile's own ChangeToDeath. m_nTimeCount keeps the
 * interval used by the step that just fired and scales the movement.
 */
using UnityEngine;

namespace ItemState
{
    public class Missle : State<Item>
    {
        /// <summary>
        /// The target found in tick 1. m_nTargetType says which reference is live: 1 means
        /// m_TargetCar, 2 means m_TargetItem, and 0 means none yet.
        /// </summary>
        private Item m_TargetItem = null;
        private Car m_TargetCar = null;
        private int m_nTargetType = 0;

        public Missle(Item owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.MISSILE;

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.3f;

            Vector3 pos = m_pOwner.m_Obj.transform.position;
            // collectPos is taken from the position before the ground snap below, 1.6 units above
            // it.
            m_pOwner.collectPos.Set(pos.x, pos.y + 1.6f, pos.z);
            // Casts straight down up to 100 units against layer mask 256. If nothing is hit, the
            // missile keeps its rotation, height and previous speed.
            if (Physics.Raycast(pos, Vector3.down, out m_pOwner.m_Hit, 100, 256))
            {
                // Copies the hit surface's rotation, adding 180 degrees of yaw when the scene
                // template direction is -1, and rests the missile 0.5 units above the hit point.
                m_pOwner.m_Obj.transform.eulerAngles = new Vector3(m_pOwner.m_Hit.transform.eulerAngles.x, m_pOwner.m_Hit.transform.eulerAngles.y + ((m_pOwner.m_Scene.m_Template.m_nDir == -1) ? 1 : 0) * 180, m_pOwner.m_Hit.transform.eulerAngles.z);
                m_pOwner.m_Obj.transform.position = new Vector3(m_pOwner.m_Obj.transform.position.x, (m_pOwner.m_Hit.point.y + 0.5f), m_pOwner.m_Obj.transform.position.z);
                m_pOwner.m_nSpeed = m_pOwner.m_Scene.m_MyMoto.m_nCurrentSpeed;
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime > m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0.0f;

                    m_nTimeMax = 60 / 1000.0f;
                    //实现导弹按1000/60=17帧移动

                    m_pOwner.m_nSpeed += 0.8f;
                    m_pOwner.Forward(m_nTimeCount);

                    // Cars are scanned first, then items. Each loop stops at its first live match
                    // within 13 units. Because the item loop runs second, an item in range
                    // replaces a car target.
                    for (int i = 0; i < m_pOwner.m_Scene.m_BreachCarList.Count; ++i)
                    {
                        Car car = (Car)m_pOwner.m_Scene.m_BreachCarList[i];
                        if (car.m_eStatus != CarState.STATUS.DEATH && Vector3.Distance(car.m_Obj.transform.position, m_pOwner.m_Obj.transform.position) < 13)
                        {
                            m_TargetCar = car;
                            m_nTargetType = 1;

                            m_nTick = 2;
                            break;
                        }
                    }

                    for (int i = 0; i < m_pOwner.m_Scene.m_BreachList.Count; ++i)
                    {
                        Item item = (Item)m_pOwner.m_Scene.m_BreachList[i];
                        if (item.m_eStatus != STATUS.DEATH && Vector3.Distance(item.m_Obj.transform.position, m_pOwner.m_Obj.transform.position) < 13)
                        {
                            m_TargetItem = item;
                            m_nTargetType = 2;

                            m_nTick = 2;
                            break;
                        }
                    }

                    // This check runs after the search, so once m_MissleAttackDis exceeds
                    // Comm.MISSLEATTACKDIS the missile bursts and goes to tick 4, even if a target
                    // was just found.
                    if (m_pOwner.m_MissleAttackDis > Comm.MISSLEATTACKDIS)
                    {
                        ParticleSystem ps = m_pOwner.m_Obj.transform.Find("burst").GetComponent<ParticleSystem>();
                        ps.Play();

                        m_nTime = 0.0f;
                        m_nTimeMax = 1.0f;
                        m_nTick = 4;
                    }
                }
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0.0f;

                    Vector3 targetPos = Vector3.zero;
                    // If m_nTargetType is neither 1 nor 2, targetPos stays at the origin and the
                    // distance test below still runs this step.
                    if (m_nTargetType == 1)
                    {
                        targetPos = m_TargetCar.m_Obj.transform.position;
                    }
                    else if (m_nTargetType == 2)
                    {
                        targetPos = m_TargetItem.m_Obj.transform.position;
                    }
                    else
                    {
                        m_nTime = 0.0f;
                        m_nTimeMax = 1.0f;
                        m_nTick = 4;
                    }

                    // A hit needs the missile within 1 unit of the target's current position,
                    // which is read again on every step.
                    if (Vector3.Distance(targetPos, m_pOwner.m_Obj.transform.position) < 1)
                    {
                        ParticleSystem ps = m_pOwner.m_Obj.transform.Find("burst").GetComponent<ParticleSystem>();
                        ps.Play();
                        SoundManger.playOneShot(Comm.DAODAN_BAOZHA, 1.0f);

                        // Only a car is stopped at impact. An item target is breached later, in
                        // tick 3.
                        if (m_nTargetType == 1)
                        {
                            m_TargetCar.ChangeToStop();
                        }

                        m_nTime = 0.0f;
                        m_nTimeMax = 1.0f;
                        m_nTick = 3;
                    }
                    else
                    {
                        Vector3 startPos = m_pOwner.m_Obj.transform.position;
                        Vector3 dir = targetPos - startPos;

                        Quaternion q = Quaternion.LookRotation(dir);
                        // Turn rate scales with step time. At 0.06 seconds the lerp factor is
                        // 0.216 of the way toward facing the target.
                        m_pOwner.m_Obj.transform.rotation = Quaternion.Lerp(m_pOwner.m_Obj.transform.rotation, q, m_nTimeCount * 3.6f);

                        // MoveTowards caps the step at the remaining distance. With speed 20 and
                        // 0.06 seconds the missile advances 1.2 units but never passes the target.
                        m_pOwner.m_Obj.transform.position = Vector3.MoveTowards(startPos, targetPos, m_pOwner.m_nSpeed * m_nTimeCount);
                    }
                }
            }
            else if (m_nTick == 3)
            {
                m_nTime += nTime;
                if (m_nTime > m_nTimeMax)
                {
                    if (m_nTargetType == 1)
                    {
                        m_TargetCar.ChangeToDeath();
                    }
                    else if (m_nTargetType == 2)
                    {
                        m_TargetItem.ChangeToBreach();
                    }

                    m_nTime = 0.0f;
                    // A zero wait means the next Execute with any positive elapsed time ends the
                    // missile.
                    m_nTimeMax = 0.0f;
                    m_nTick = 4;
                }
            }
            else if (m_nTick == 4)
            {
                m_nTime += nTime;
                if (m_nTime > m_nTimeMax)
                {
                    m_pOwner.ChangeToDeath();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
        }
    }
}
