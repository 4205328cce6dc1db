/*
 * Throws the held weapon at the player's current target. Enter plays the attack animation,
 * destroys the mounted copy, places the shared attack effect at the motorcycle and sets a launch
 * speed. Tick 1 flies the effect toward the target, tick 2 hits the target and returns the
 * motorcycle to its second idle, and tick 3 kills the item.
 */
using UnityEngine;

namespace ItemState
{
    public class ThrowWeapons : State<Item>
    {
        public Vector3 m_TargetPos = new Vector3();

        Transform m_AttackTrans = null;
        public ThrowWeapons(Item owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.THROW_WEAPONS;

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.01f;

            // Without a target the item dies at once, and the return skips all the setup below.
            if (m_pOwner.m_Scene.m_MyMoto.m_TargetMoto == null)
            {
                Debug.LogError("扔武器出现空对象");
                m_pOwner.ChangeToDeath();

                return;
            }

            m_pOwner.m_Scene.m_MyMoto.m_MotoDriver.CrossFade("Player1_Attack");

            m_pOwner.m_Obj.SetActive(false);
            if (m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons != null)
            {
                Object.Destroy(m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons);
                m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons = null;
            }

            Vector3 pos = m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.position;

            // The attack effect is one shared object taken from the client's scene window. It is
            // shown and moved to the motorcycle, while the item's own object stays hidden.
            m_AttackTrans = Client.GetInstance().m_SceneWin.m_AttackEffect.transform;
            m_AttackTrans.gameObject.SetActive(true);
            m_AttackTrans.position = new Vector3(pos.x, pos.y, pos.z);
            // The launch speed is 1.2 times the motorcycle's speed, so 25 becomes 30.
            m_pOwner.m_nSpeed = m_pOwner.m_Scene.m_MyMoto.m_nSpeed * 1.2f;

            // m_MotoGetItems needs an entry at index m_nId, which is up to 24 in the template
            // table.
            m_pOwner.m_Scene.m_MotoGetItems[m_pOwner.m_Template.m_nId]++;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTimeCount = m_nTime;
                    m_nTime = 0.0f;

                    try
                    {
                        Vector3 startPos = m_AttackTrans.position;
                        Vector3 targetPoint = m_pOwner.m_Scene.m_MyMoto.m_TargetMoto.m_Obj.transform.position;
                        Vector3 toTarget = targetPoint - startPos;

                        m_AttackTrans.rotation = Quaternion.LookRotation(toTarget);

                        float mag = toTarget.magnitude;
                        // The step length uses the speed from before this step's boost. Speed then
                        // grows by 30 per second.
                        float amount = m_nTimeCount * m_pOwner.m_nSpeed;
                        m_pOwner.m_nSpeed += m_nTimeCount * 30;
                        // The effect has arrived when the target is closer than this step or under
                        // 3 units. For example, speed 30 and 0.02 seconds give a 0.6-unit step, so
                        // at 2.5 units away the 3-unit rule ends the flight.
                        if (mag < amount || mag < 3)
                        {
                            // The ride animation is restored only if no new weapon copy has been
                            // mounted in the meantime.
                            if (m_pOwner.m_Scene.m_MyMoto.m_MotoDriver != null && m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons == null)
                            {
                                m_pOwner.m_Scene.m_MyMoto.m_MotoDriver.CrossFade("Player1_Ride");
                            }
                            m_nTick = 2;
                        }
                        else
                        {
                            // Moves exactly the step length along the unit direction toward the
                            // target.
                            m_AttackTrans.position = startPos + toTarget / mag * amount;
                            m_AttackTrans.position = new Vector3(m_AttackTrans.position.x, 1, m_AttackTrans.position.z);//武器飞出高度为1
                        }
                    }
                    catch (System.NullReferenceException)
                    {
                        Debug.LogError("扔武器，目标对象为空");
                    }
                }
            }
            else if (m_nTick == 2)
            {
                m_AttackTrans.gameObject.SetActive(false);

                m_pOwner.m_Obj.SetActive(false);
                m_pOwner.m_Scene.m_MyMoto.m_TargetMoto.ChangeToHit();
                m_pOwner.m_Scene.m_MyMoto.m_TargetMoto = null;

                m_pOwner.m_Scene.m_MyMoto.ChangeToSecondIdle();

                m_nTick = 3;
            }
            else if (m_nTick == 3)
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
