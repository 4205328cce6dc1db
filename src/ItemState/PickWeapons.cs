/*
 * Equips a picked-up weapon on the player's motorcycle. Enter retires any previously held weapon
 * item and its mounted copy, then registers this item as the scene's weapon and hides it. It poses
 * the mount point by template id and mounts an inactive clone as m_MotoWeapons. Execute plays the
 * ready animation once the clone exists and shows the clone 0.2 seconds later.
 */
using UnityEngine;

namespace ItemState
{
    public class PickWeapons : State<Item>
    {
        /// <summary>
        /// The clone of the item's object, parented under m_objWeapons. The same object is stored
        /// in m_MotoWeapons, through which ThrowWeapons destroys it.
        /// </summary>
        private GameObject m_WeaponCopy = null;
        public PickWeapons(Item owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.PICK_WEAPONS;

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.0f;

            // Only one weapon item is held at a time. The previous one is killed here and its
            // mounted copy destroyed next, before this item is registered.
            if (m_pOwner.m_Scene.m_Weapons != null)
            {
                m_pOwner.m_Scene.m_Weapons.ChangeToDeath();
                m_pOwner.m_Scene.m_Weapons = null;
            }

            if (m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons != null)
            {
                Object.Destroy(m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons);
                m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons = null;
            }

            m_pOwner.m_Scene.m_Weapons = m_pOwner;
            m_pOwner.m_Obj.SetActive(false);
            if (m_pOwner.m_ShowObj != null)
            {
                m_pOwner.m_ShowObj.SetActive(false);
            }

            // Ids 18, 19 and 20 each get a fixed mount position, rotation and scale, with 19
            // stretching Y by 1.5 and 20 by 2. Any other id resets the mount to the origin with
            // unit scale.
            if (m_pOwner.m_Template.m_nId == 18)
            {
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localPosition = new Vector3(-0.07622245f, 0.02797932f, -0.0254367f);
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localEulerAngles = new Vector3(67.00854f, 13.76204f, 53.5565f);
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else if (m_pOwner.m_Template.m_nId == 19)
            {
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localPosition = new Vector3(-0.08190006f, 0.03847578f, -0.07780607f);
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localEulerAngles = new Vector3(-46.89423f, 3.936878f, 80.57964f);
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localScale = new Vector3(1.0f, 1.5f, 1.0f);
            }
            else if (m_pOwner.m_Template.m_nId == 20)
            {
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localPosition = new Vector3(-0.01816343f, 0.01147461f, -0.094363f);
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localEulerAngles = new Vector3(-0.08865356f, -35.14279f, 81.79695f);
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localScale = new Vector3(1.0f, 2.0f, 1.0f);
            }
            else
            {
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localPosition = Vector3.zero;
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localEulerAngles = Vector3.zero;
                m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            // The clone is zeroed in local space under the mount, so the mount's pose alone
            // decides where it shows.
            m_WeaponCopy = (GameObject)Object.Instantiate(m_pOwner.m_Obj);
            // If the mount is missing, m_MotoWeapons stays null and tick 1 in Execute never
            // advances.
            if (m_WeaponCopy != null && m_pOwner.m_Scene.m_MyMoto.m_objWeapons != null)
            {
                m_WeaponCopy.transform.parent = m_pOwner.m_Scene.m_MyMoto.m_objWeapons.transform;
                // Keeps the text before the first '(', which drops the suffix Unity appends to
                // instantiated names.
                string[] nameSplit = m_WeaponCopy.transform.name.Split('(');
                m_WeaponCopy.transform.name = nameSplit[0];

                m_WeaponCopy.transform.localPosition = new Vector3(0, 0, 0);
                m_WeaponCopy.transform.localEulerAngles = new Vector3(0, 0, 0);
                m_WeaponCopy.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                m_WeaponCopy.transform.GetComponent<BoxCollider>().enabled = false;

                m_WeaponCopy.SetActive(false);
                m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons = m_WeaponCopy;
            }
        }

        public override void Execute(float nTime)
        {
            // Tick 1 waits until the mounted copy exists, then starts the ready-attack crossfade
            // once.
            if (m_nTick == 1 && m_pOwner.m_Scene.m_MyMoto.m_MotoWeapons != null)
            {
                m_pOwner.m_Scene.m_MyMoto.m_MotoDriver.CrossFade("Player1_ReadyAttack");

                m_nTick = 2;
                m_nTime = 0.0f;
                m_nTimeMax = 0.2f;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;

                    // The copy may be destroyed before the delay ends, for example when
                    // ThrowWeapons destroys m_MotoWeapons. The resulting MissingReferenceException
                    // is logged and the state still reaches tick -1.
                    try
                    {
                        m_WeaponCopy.SetActive(true);
                    }
                    catch (MissingReferenceException ex)
                    {
                        Debug.LogError(ex.ToString());
                    }
                    m_nTick = -1;
                }
            }
            else if (m_nTick == 3)
            {
                m_pOwner.ChangeToDeath();
                m_nTick = -1;
            }
        }

        public override void Exit()
        { }
    }
}
