// Level templates and their manager (Client.Start fills them; the map placeholders are Perfabs/Map1*).
using System.Collections;

/// <summary>
/// 关卡模板
/// </summary>
public class RoadTemplate
{
    public int m_nId;                   //关卡ID
    public string m_strName;            //名称
    public string m_strIcon;            //图标
    public int m_nType;                 //模式 1竞速 2生存 3障碍（按限时排名）
    /// <summary>
    /// Only read as ranking limits for mode 3; the other levels give an empty array. In level 4,
    /// {34, 38, 44}, entry 0 (34 s) is the limit for first place and entry 2 (44 s) the limit for
    /// third.
    /// </summary>
    public int[] m_nLimit_Time;         //障碍模式的名次限时（秒），第i个对应第i+1名
    public int m_nMapid;                //地图ID Perfabs/Map<id>
    public int m_nItempathid;           //道具路径组 Perfabs/Map<id>_<组>_Item<k>
    /// <summary>
    /// Each inner array holds one item path id. Every level here lists paths 1 to 4, and
    /// m_nItempathid picks the group they are taken from.
    /// </summary>
    public int[][] m_nItem_List;        //道具路径，一条一项
    public int m_nDir;                  //方向 1正向 -1反向
    public int m_nCircle_Count;         //圈数
    public float[] m_nBirth_Pos;        //玩家出生点 x, z, 朝向
    public int[] m_nAimoto_List;        //Ai摩托ID
    /// <summary>
    /// Read together with m_nAimoto_List and m_nAimoto_Speed. In every level here all three have
    /// three entries, and entry i of each belongs to the same rider: bike 4 starts at (-6.5, 18)
    /// and runs at 28 in level 1.
    /// </summary>
    public float[][] m_nAimoto_Birth_Pos;   //Ai出生点 x, z, 朝向, 里程
    public float[] m_nAimoto_Speed;     //Ai速度
    public int[] m_nCar_List;           //障碍车道具ID
    /// <summary>
    /// Parallel to m_nCar_List and m_nCar_Speed. The first value is a path point index rather than
    /// a coordinate, so {160, 90} starts a car at point 160 facing 90.
    /// </summary>
    public float[][] m_nCar_Birth_Pos;  //障碍车出生点 路径点下标, 朝向
    public float[] m_nCar_Speed;        //障碍车速度
    /// <summary>
    /// Each row is {counted item id, value, relation} and matches m_strTask_Des by index. {1, 30,
    /// 0} means at least 30 of item 1, the 30-coin goal. {11, 3, 1} means fewer than 3 of item 11.
    /// Rows with id 0 and relation 2, such as {0, 1, 2}, cap deaths at 1.
    /// </summary>
    public int[][] m_nWin_Conditions;   //通关条件 {计数道具ID, 数值, 关系 0至少 1少于 2死亡至多}
    public string[] m_strTask_Des;      //通关条件描述
    /// <summary>
    /// Row i rewards condition i. Level 2 gives reward 3 once for its coin goal and 300 of reward 7
    /// for dying at most once.
    /// </summary>
    public int[][] m_nWin_Reward;       //奖励 {奖励ID 1-8, 数量}，与条件同序
}

/// <summary>
/// 关卡模板管理器，ID n 放在下标 n-1
/// </summary>
public class RoadTemplateManager
{
    /// <summary>
    /// Filled only by Create, which appends in id order, so id n lands at index n - 1. The list is
    /// empty until Create runs.
    /// </summary>
    public ArrayList m_List = new ArrayList();

    public RoadTemplateManager()
    {
    }

    //获取模板
    public RoadTemplate GetTemplate(int nId)
    {
        // Ids below 1 or past the list size return null at once, without scanning. With the five
        // levels here, GetTemplate(6) and GetTemplate(0) both give null.
        if (nId > 0 && nId - 1 < m_List.Count)
        {
            RoadTemplate template = (RoadTemplate)m_List[nId - 1];
            if (template.m_nId == nId)
            {
                return template;
            }

            // Reached only when the direct slot holds another id. The scan returns the first
            // template whose id matches.
            for (int i = 0; i < m_List.Count; ++i)
            {
                template = (RoadTemplate)m_List[i];
                if (template.m_nId == nId)
                {
                    return template;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Appends five levels on each call. A second call would add ids 1 to 5 again at indexes 5 to
    /// 9, and GetTemplate would keep returning the first copies through the direct slot.
    /// </summary>
    public void Create()
    {
        // 地图1：顺时针的矩形环路，起点在西侧直道，起跑门(17)和终点门(16)在 z = 20、24
        RoadTemplate rt;

        // Levels 1, 2, 3 and 5 share map 1, the start point, the three AI bikes and item path
        // group 1. They differ in mode, AI speeds, cars and goals.
        rt = new RoadTemplate();
        rt.m_nId = 1;
        rt.m_strName = "新手赛道";
        rt.m_strIcon = "map_icon1";
        rt.m_nType = 1;
        rt.m_nLimit_Time = new int[0];
        rt.m_nMapid = 1;
        rt.m_nItempathid = 1;
        rt.m_nItem_List = new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4 } };
        rt.m_nDir = 1;
        rt.m_nCircle_Count = 2;
        rt.m_nBirth_Pos = new float[] { -7.4f, 12f, 0f };
        rt.m_nAimoto_List = new int[] { 4, 5, 6 };
        rt.m_nAimoto_Birth_Pos = new float[][] { new float[] { -6.5f, 18f, 0f, 0f }, new float[] { -3f, 14f, 0f, 0f }, new float[] { 1f, 16f, 0f, 0f } };
        rt.m_nAimoto_Speed = new float[] { 28f, 26f, 24f };
        rt.m_nCar_List = new int[] { 21 };
        rt.m_nCar_Birth_Pos = new float[][] { new float[] { 32f, 0f } };
        rt.m_nCar_Speed = new float[] { 12f };
        rt.m_nWin_Conditions = new int[][] { new int[] { 1, 30, 0 } };
        rt.m_strTask_Des = new string[] { "收集金币至少30个" };
        rt.m_nWin_Reward = new int[][] { new int[] { 7, 200 } };
        m_List.Add(rt);

        rt = new RoadTemplate();
        rt.m_nId = 2;
        rt.m_strName = "城市环线";
        rt.m_strIcon = "map_icon2";
        rt.m_nType = 1;
        rt.m_nLimit_Time = new int[0];
        rt.m_nMapid = 1;
        rt.m_nItempathid = 1;
        rt.m_nItem_List = new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4 } };
        rt.m_nDir = 1;
        rt.m_nCircle_Count = 2;
        rt.m_nBirth_Pos = new float[] { -7.4f, 12f, 0f };
        rt.m_nAimoto_List = new int[] { 4, 5, 6 };
        rt.m_nAimoto_Birth_Pos = new float[][] { new float[] { -6.5f, 18f, 0f, 0f }, new float[] { -3f, 14f, 0f, 0f }, new float[] { 1f, 16f, 0f, 0f } };
        rt.m_nAimoto_Speed = new float[] { 32f, 30f, 28f };
        rt.m_nCar_List = new int[] { 21, 22 };
        rt.m_nCar_Birth_Pos = new float[][] { new float[] { 32f, 0f }, new float[] { 160f, 90f } };
        rt.m_nCar_Speed = new float[] { 12f, 14f };
        rt.m_nWin_Conditions = new int[][] { new int[] { 1, 50, 0 }, new int[] { 0, 1, 2 } };
        rt.m_strTask_Des = new string[] { "收集金币至少50个", "死亡不超过1次" };
        rt.m_nWin_Reward = new int[][] { new int[] { 3, 1 }, new int[] { 7, 300 } };
        m_List.Add(rt);

        rt = new RoadTemplate();
        rt.m_nId = 3;
        rt.m_strName = "生存挑战";
        rt.m_strIcon = "map_icon3";
        rt.m_nType = 2;
        rt.m_nLimit_Time = new int[0];
        rt.m_nMapid = 1;
        rt.m_nItempathid = 1;
        rt.m_nItem_List = new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4 } };
        rt.m_nDir = 1;
        rt.m_nCircle_Count = 2;
        rt.m_nBirth_Pos = new float[] { -7.4f, 12f, 0f };
        rt.m_nAimoto_List = new int[] { 4, 5, 6 };
        rt.m_nAimoto_Birth_Pos = new float[][] { new float[] { -6.5f, 18f, 0f, 0f }, new float[] { -3f, 14f, 0f, 0f }, new float[] { 1f, 16f, 0f, 0f } };
        rt.m_nAimoto_Speed = new float[] { 32f, 31f, 30f };
        rt.m_nCar_List = new int[] { 21, 23 };
        rt.m_nCar_Birth_Pos = new float[][] { new float[] { 32f, 0f }, new float[] { 160f, 90f } };
        rt.m_nCar_Speed = new float[] { 12f, 10f };
        rt.m_nWin_Conditions = new int[][] { new int[] { 0, 0, 2 }, new int[] { 11, 3, 1 } };
        rt.m_strTask_Des = new string[] { "不能死亡", "撞倒铁马少于3次" };
        rt.m_nWin_Reward = new int[][] { new int[] { 8, 2 }, new int[] { 1, 1 } };
        m_List.Add(rt);

        rt = new RoadTemplate();
        rt.m_nId = 4;
        rt.m_strName = "障碍赛道";
        rt.m_strIcon = "map_icon4";
        // The only timed obstacle level: one lap, item path group 2, and rank limits of 34, 38 and
        // 44 seconds.
        rt.m_nType = 3;
        rt.m_nLimit_Time = new int[] { 34, 38, 44 };
        rt.m_nMapid = 1;
        rt.m_nItempathid = 2;
        rt.m_nItem_List = new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4 } };
        rt.m_nDir = 1;
        rt.m_nCircle_Count = 1;
        rt.m_nBirth_Pos = new float[] { -7.4f, 12f, 0f };
        rt.m_nAimoto_List = new int[] { 4, 5, 6 };
        rt.m_nAimoto_Birth_Pos = new float[][] { new float[] { -6.5f, 18f, 0f, 0f }, new float[] { -3f, 14f, 0f, 0f }, new float[] { 1f, 16f, 0f, 0f } };
        rt.m_nAimoto_Speed = new float[] { 30f, 30f, 30f };
        rt.m_nCar_List = new int[] { 14 };
        rt.m_nCar_Birth_Pos = new float[][] { new float[] { 96f, 0f } };
        rt.m_nCar_Speed = new float[] { 10f };
        rt.m_nWin_Conditions = new int[][] { new int[] { 0, 2, 2 }, new int[] { 1, 10, 0 } };
        rt.m_strTask_Des = new string[] { "死亡不超过2次", "收集金币至少10个" };
        rt.m_nWin_Reward = new int[][] { new int[] { 4, 1 }, new int[] { 7, 300 } };
        m_List.Add(rt);

        rt = new RoadTemplate();
        rt.m_nId = 5;
        rt.m_strName = "极速狂飙";
        rt.m_strIcon = "map_icon5";
        rt.m_nType = 1;
        rt.m_nLimit_Time = new int[0];
        rt.m_nMapid = 1;
        rt.m_nItempathid = 1;
        rt.m_nItem_List = new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4 } };
        rt.m_nDir = 1;
        rt.m_nCircle_Count = 2;
        rt.m_nBirth_Pos = new float[] { -7.4f, 12f, 0f };
        rt.m_nAimoto_List = new int[] { 4, 5, 6 };
        rt.m_nAimoto_Birth_Pos = new float[][] { new float[] { -6.5f, 18f, 0f, 0f }, new float[] { -3f, 14f, 0f, 0f }, new float[] { 1f, 16f, 0f, 0f } };
        rt.m_nAimoto_Speed = new float[] { 35f, 34f, 33f };
        rt.m_nCar_List = new int[] { 22, 23 };
        rt.m_nCar_Birth_Pos = new float[][] { new float[] { 32f, 0f }, new float[] { 160f, 90f } };
        rt.m_nCar_Speed = new float[] { 14f, 10f };
        // There are three conditions here, so m_nWin_Reward and m_strTask_Des also carry three
        // entries in the same order.
        rt.m_nWin_Conditions = new int[][] { new int[] { 1, 90, 0 }, new int[] { 6, 2, 0 }, new int[] { 0, 1, 2 } };
        rt.m_strTask_Des = new string[] { "收集金币至少90个", "飞跃跳台至少2次", "死亡不超过1次" };
        rt.m_nWin_Reward = new int[][] { new int[] { 5, 1 }, new int[] { 6, 1 }, new int[] { 7, 500 } };
        m_List.Add(rt);
    }
}
