/*
 * Holds the fixed table of item templates and looks them up by id. Create appends templates with
 * ids 1 to 24 in ascending order, which lets GetTemplate find each one by direct index. Other
 * states read these fields: Death uses m_nRelive and id 15, PickWeapons poses ids 18 to 20, and
 * ThrowWeapons indexes a counter by m_nId. The list starts empty, so GetTemplate returns null for
 * every id until Create has run.
 */
using UnityEngine;
using System.Collections;

public class ItemTemplateManager
{
    /// <summary>
    /// Templates in insertion order. The fast path in GetTemplate relies on the template with id n
    /// sitting at index n - 1.
    /// </summary>
    public ArrayList m_List = new ArrayList();

    public ItemTemplateManager()
    {
    }

    /// <summary>
    /// Tries index nId - 1 first and falls back to a linear scan only when that slot holds another
    /// id. With the table from Create, GetTemplate(15) reads m_List[14], whose id is 15. Ids of 0
    /// or below, or above the list count, return null without scanning, as does an id that no
    /// template has.
    /// </summary>
    public ItemTemplate GetTemplate(int nId)
    {
        if (nId > 0 && nId - 1 < m_List.Count)
        {
            ItemTemplate template = (ItemTemplate)m_List[nId - 1];
            if (template.m_nId == nId)
            {
                return template;
            }
            else
            {
                for (int i = 0; i < m_List.Count; ++i)
                {
                    template = (ItemTemplate)m_List[i];
                    if (template.m_nId == nId)
                    {
                        return template;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Each call appends a fresh set. A second call gives 48 entries, and lookups still return the
    /// first set because ids 1 to 24 stay at indices 0 to 23.
    /// </summary>
    public void Create()
    {
        ItemTemplate it;

        it = new ItemTemplate();
        it.m_nId = 1;
        it.m_strName = "金币";
        // In this table m_nType ranges from 0 to 4 and m_nBreach is 0 or 1. An m_nRelive above 0
        // makes Death re-create the item through ChangeToCreate 3.6 seconds after it dies.
        it.m_nType = 1;
        it.m_nBreach = 0;
        it.m_strMesh = "gold";
        it.m_strShow_Effect = "";
        it.m_nRelive = 1;
        it.m_nCollider_Size = new float[3] { 1.6f, 1.6f, 1.6f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 2;
        it.m_strName = "氮气";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "";
        it.m_strShow_Effect = "effect_nitrogen";
        it.m_nRelive = 1;
        it.m_nCollider_Size = new float[3] { 1.6f, 1.6f, 1.6f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 3;
        it.m_strName = "磁铁";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "";
        it.m_strShow_Effect = "effect_magnet";
        it.m_nRelive = 1;
        it.m_nCollider_Size = new float[3] { 1.6f, 1.2f, 1.6f };
        m_List.Add(it);

        it = new ItemTemplate();
        // The jump meshes, ids 4 to 6, have m_nBreach 1 and an m_nRelive of 0. Id 6, with mesh
        // jump, gets a larger 4 by 2 by 4 collider.
        it.m_nId = 4;
        it.m_strName = "跳台_左";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "jump_left";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3] { 3f, 1f, 3f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 5;
        it.m_strName = "跳台_右";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "jump_right";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3] { 3f, 1f, 3f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 6;
        it.m_strName = "跳台_中";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "jump";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3] { 4f, 2f, 4f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 7;
        it.m_strName = "加速带";
        // Id 7 is the only template with m_nType 3.
        it.m_nType = 3;
        it.m_nBreach = 0;
        it.m_strMesh = "add_speed_area";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3] { 2f, 1.6f, 5f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 8;
        it.m_strName = "雪糕桶";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        // new float[3] leaves all three collider sizes at 0, here and in the later templates that
        // give no explicit size.
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 9;
        it.m_strName = "铁桶";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 10;
        it.m_strName = "木桶";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 11;
        it.m_strName = "铁马";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "horse";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 12;
        it.m_strName = "木箱";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "box";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 13;
        it.m_strName = "水泥隔离墩";
        it.m_nType = 0;
        it.m_nBreach = 1;
        it.m_strMesh = "block";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 14;
        it.m_strName = "汽车";
        // m_nType 2 is used by ids 14, 21, 22 and 23, and ids 14 and 22 share the car_2 mesh.
        it.m_nType = 2;
        it.m_nBreach = 1;
        it.m_strMesh = "car_2";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        // Id 15 is the only m_nType 4 entry. Death.Enter checks this id to clear the scene's
        // missile slot and release the item.
        it.m_nId = 15;
        it.m_strName = "导弹";
        it.m_nType = 4;
        it.m_nBreach = 0;
        it.m_strMesh = "missle";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 16;
        it.m_strName = "终点标志1";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "destination_1";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 17;
        it.m_strName = "终点标志2";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "destination_2";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        // Ids 18 to 20 are the weapons that PickWeapons mounts with per-id poses. All three have
        // m_nRelive 1, so Death re-creates them 3.6 seconds after they die.
        it.m_nId = 18;
        it.m_strName = "啤酒瓶";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "bottle";
        it.m_strShow_Effect = "effect_jiuping";
        it.m_nRelive = 1;
        it.m_nCollider_Size = new float[3] { 1.8f, 1.8f, 1.8f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 19;
        it.m_strName = "棒球棒";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "bat";
        it.m_strShow_Effect = "effect_bangqiubang";
        it.m_nRelive = 1;
        it.m_nCollider_Size = new float[3] { 1.8f, 1.8f, 1.8f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 20;
        it.m_strName = "狗腿刀";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "knife";
        it.m_strShow_Effect = "effect_goutuidao";
        it.m_nRelive = 1;
        it.m_nCollider_Size = new float[3] { 1.8f, 1.8f, 1.8f };
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 21;
        it.m_strName = "小汽车";
        it.m_nType = 2;
        it.m_nBreach = 1;
        it.m_strMesh = "car_1";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 22;
        it.m_strName = "警车";
        it.m_nType = 2;
        it.m_nBreach = 1;
        it.m_strMesh = "car_2";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 23;
        it.m_strName = "大卡车";
        it.m_nType = 2;
        it.m_nBreach = 1;
        it.m_strMesh = "car_3";
        it.m_strShow_Effect = "";
        it.m_nRelive = 0;
        it.m_nCollider_Size = new float[3];
        m_List.Add(it);

        it = new ItemTemplate();
        it.m_nId = 24;
        it.m_strName = "礼包";
        it.m_nType = 0;
        it.m_nBreach = 0;
        it.m_strMesh = "";
        it.m_strShow_Effect = "effect_libao";
        it.m_nRelive = 0;
        // Id 24 has the largest collider, 20 units on its first axis. Unlike ids 2 and 3, which
        // also have no mesh and only a show effect, it has m_nRelive 0.
        it.m_nCollider_Size = new float[3] { 20f, 2f, 1f };
        m_List.Add(it);

    }
}
