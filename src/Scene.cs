/*
 * Runs one race: Create builds the player bike, AI bikes, six lane paths, pickup items and
 * obstacle cars from the selected level template, then enters the Create state of a StateMachine
 * whose SceneState classes keep m_eStatus current. Each frame Update drives that machine and ticks
 * items, the missile and cars. It also advances the race clock and HUD outside the CREATE and END
 * states. MotoCurrentRank sorts every bike by distance and uses the result to speed up or hold
 * back AI bikes relative to the player. The camera methods place the camera behind or around the
 * player bike. Create must run before Update or any camera call, because it sets m_Camera,
 * m_MyMoto and m_CarList.
 */
using UnityEngine;
using SceneState;
using System.Collections;
using System.Collections.Generic;

public class Scene
{
    private Client m_Client;
    /// <summary>
    /// Damping velocity for SmoothDampAngle, shared by FollowCamera and JumpCamera so switching
    /// between them keeps the yaw motion continuous.
    /// </summary>
    private float yVelocity = 0.1f;

    //摄像机相关参数
    private Camera m_Camera;
    /// <summary>
    /// Chase camera settings: damping time, distance behind, height above the bike and fixed pitch
    /// in degrees.
    /// </summary>
    private float m_nSmooth = 0.3f;
    private float m_nDistance = 6.5f;
    private float m_nHeight = 2.2f;
    private float m_nAngle = 10f;


    //场景状态机
    public SceneState.STATUS m_eStatus; //场景当前状态
    public string m_strName; //场景名称
    public StateMachine<Scene> m_StateMachine;
    public SceneState.None m_StateNone;
    public SceneState.Create m_StateCreate;
    public SceneState.Race m_StateRace;
    public SceneState.Slow m_StateSlow;
    public SceneState.Stop m_StateStop;
    public SceneState.End m_StateEnd;

    public RoadTemplate m_Template;


    public MyMoto m_MyMoto; //玩家
    public AiMoto[] m_MotoList; //Ai玩家列表
    public List<Item> m_ItemList; //道具物列表（可获得）
    public ArrayList m_ItemUpdateList; //当前更新的道具
    public ArrayList m_GoldList; //金币物列表（必获得）
    public ArrayList m_BreachList; //打砸物列表
    public ArrayList m_BreachCarList; //撞车列表

    public Item m_MissleItem; //玩家发射的导弹物品（摩托车自带）
    public Item m_Weapons; //玩家拥有的武器

    /// <summary>
    /// Six lane paths filled by Create from iTweenPath data, each resampled by PathHelper.PathList.
    /// </summary>
    public Vector3[][] m_PathList = new Vector3[6][]; //坐标


    /// <summary>
    /// Per-item pickup counters indexed directly by item id. End reads index 1 as gold and checks
    /// win conditions against these counts.
    /// </summary>
    public int[] m_MotoGetItems; //摩托车获得的物品
    public List<MotoRank> m_MotoRankList; //摩托车排名


    public Car[] m_CarList; //障碍车列表

    /// <summary>
    /// 场景身份参数
    /// </summary>
    /// 
    public int m_nRank; //排名
    public float m_fCurrentTime; //当前时间


    /// <summary>
    /// SmoothDamp velocity used only by RotationCamera.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private float smoothTime = 0.3f;
    /// <summary>
    /// 记录增加使用获得的武器
    /// </summary>
    public float m_nGetWeapon;

    /// <summary>
    /// Seconds since the HUD was last refreshed by Update.
    /// </summary>
    private float m_nLastTime;
    public int m_nAddSpeedCount;

    public Scene()
    {
        m_Client = Client.GetInstance();
        m_ItemUpdateList = new ArrayList();
        m_GoldList = new ArrayList();
        m_BreachList = new ArrayList();
        m_BreachCarList = new ArrayList();

        m_eStatus = SceneState.STATUS.NONE;
        m_StateMachine = new StateMachine<Scene>(this);
        m_StateNone = new SceneState.None(this);
        m_StateCreate = new SceneState.Create(this);
        m_StateRace = new SceneState.Race(this);
        m_StateSlow = new SceneState.Slow(this);
        m_StateStop = new SceneState.Stop(this);
        m_StateEnd = new SceneState.End(this);
        // One slot more than the item count, so an id equal to Count is still a valid index.
        m_MotoGetItems = new int[m_Client.m_ItemManager.m_List.Count + 1];
        m_MotoRankList = new List<MotoRank>();
        m_nRank = 0;

        m_fCurrentTime = 0.0f;
        // Weapon multiplier defaults to 1. If the player owns item 1, one unit is spent and saved
        // right away, at construction, before the race starts.
        m_nGetWeapon = 1;
        if (m_Client.m_PlayerBase.m_nItemsCount[1] > 0)
        {
            m_nGetWeapon = Comm.ITEM_ATTRIBUTE[1];
            m_Client.m_PlayerBase.m_nItemsCount[1]--;
            m_Client.m_PlayerBase.SaveItemCount();
        }
    }

    public override string ToString()
    {
        return string.Format(" 场景 name = {0}, state = {1}", m_strName, m_eStatus);
    }

    /// <summary>
    /// Ticks the state machine first, so state changes made this frame apply before items, the
    /// missile and cars update.
    /// </summary>
    public void Update(float nTime)
    {
        m_StateMachine.Update(nTime);

        Item objItem = null;

        for (int i = 0; i < m_ItemUpdateList.Count; i++)
        {
            objItem = (Item)m_ItemUpdateList[i];          
            objItem.Update(nTime);     
        }

        if (m_MissleItem != null)
        {
            m_MissleItem.Update(nTime);
        }

        // The clock stands still during the countdown and after the finish, so m_fCurrentTime
        // measures racing time only. End relies on this when it ranks by time.
        if (m_eStatus != STATUS.END && m_eStatus != STATUS.CREATE)
        {
            m_nLastTime += nTime;
            // Refreshes the HUD about six times per second instead of every frame. The timer
            // resets to 0, so any overshoot past 0.16 is dropped.
            if (m_nLastTime >= 0.16f)
            {
                m_Client.m_SceneWin.ShowSceneBaseInfo();
                m_nLastTime = 0;
            }
            m_fCurrentTime += nTime;
        }
        // Cars keep moving in every state, including CREATE and END.
        for (int i = 0; i < m_CarList.Length; i++)
        {
            m_CarList[i].Update(nTime);
        }                    
    }

    /// <summary>
    /// Damps the camera yaw toward the bike's yaw at a fixed 10 degree pitch, then places the
    /// camera 6.5 units back along its own view direction and 2.2 units above m_SubObj.
    /// </summary>
    public void FollowCamera()
    {
        float nfov= m_Camera.fieldOfView;
        float angleY = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y, ref yVelocity, m_nSmooth);       
        m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angleY, 0);
        Vector3 direction = m_Camera.transform.rotation * -Vector3.forward;
        m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0f, m_nHeight, 0f) + direction * m_nDistance;

        // The field of view widens by 1.5 per call while any boost flag is set, capped at 90, and
        // narrows back by 1.5 per call to a floor of 60. From 60 it takes 20 boosted calls to
        // reach 90.
        if (m_MyMoto.m_bNitrogenEnable || m_MyMoto.m_bAddSpeedArea || m_MyMoto.m_bBeginAddSpeedEnable)
        {
            nfov += 1.5f;
            if (nfov > 90)
                nfov = 90;
        }
        else
        {
            nfov-=1.5f;
            if (nfov < 60)
                nfov = 60;
        }
        m_Camera.fieldOfView = nfov;
    }

    /// <summary>
    /// Rebuilds the ranking from scratch on each call: one entry per AI bike, holding its array
    /// index, plus the player.
    /// </summary>
    public void MotoRankSort()
    {
        m_MotoRankList.Clear();

        for (int i = 0; i < m_MotoList.Length; i++)
        {
            MotoRank rank = new MotoRank(i, m_MotoList[i].m_nSceneDistance);
            m_MotoRankList.Add(rank);
        }

        // Index 8 marks the player's entry, and MotoCurrentRank and DebugPrint test for it. An AI
        // array of more than 8 bikes would make index 8 ambiguous.
        MotoRank myrank = new MotoRank(8, m_MyMoto.m_nSceneDistance);
        m_MotoRankList.Add(myrank);

        // Sorts by distance, largest first. For AI at 100 and 300 and the player at 200, the order
        // is AI1, player, AI0.
        m_MotoRankList.Sort(
            delegate(MotoRank m1, MotoRank m2) { return (m2.Distance).CompareTo(m1.Distance); }
        );
    }

    /// <summary>
    /// Returns the player's 1-based place and stores each AI bike's place in its m_nRank. During
    /// CREATE and END it returns 0 without sorting.
    /// </summary>
    public int MotoCurrentRank()
    {
        if (m_eStatus == STATUS.CREATE || m_eStatus == STATUS.END)
        {
            return 0;
        }
        MotoRankSort();
        m_nRank = 0;
        MotoRank myRank = null;
        for (int i = 0; i < m_MotoRankList.Count; i++)
        {
            if (m_MotoRankList[i].Index == 8)
            {
                myRank = m_MotoRankList[i];
                m_nRank = i + 1;
            }
            else
            {
                AiMoto moto = m_MotoList[m_MotoRankList[i].Index];
                moto.m_nRank = i + 1;
            }
        }

        // When the player leads, a count drawn from m_Random picks that many of the last-placed
        // bikes, and each of them gets SpeedFlag(1).
        if (m_nRank == 1)
        {
            int gap = m_Client.m_Random.Next(1, 4);
            for (int i = 1; i <= gap; i++)
            {
                MotoRank rank = m_MotoRankList[m_MotoRankList.Count - i];
                AiMoto moto = m_MotoList[rank.Index];
                moto.SpeedFlag(1);
            }
        }
        else
        {
            // Otherwise each AI bike is compared with the player's distance. For a player at 500:
            // an AI at 750 is more than 200 ahead and gets -1; one at 300 trails by more than 160
            // and gets 1; one at 450 falls in neither band and, being placed behind, gets 2.
            for (int i = 0; i < m_MotoRankList.Count; i++ )
            {
                MotoRank rank = m_MotoRankList[i];
                if (rank.Index != 8)
                {
                    AiMoto moto = m_MotoList[rank.Index];
                    if (rank.Distance - 200 > myRank.Distance)
                    {
                        moto.SpeedFlag(-1);
                    }
                    else if (rank.Distance + 160 < myRank.Distance)
                    {
                        moto.SpeedFlag(1);
                    }
                    else
                    {
                        if (moto.m_nRank > m_nRank)
                        {
                            moto.SpeedFlag(2);
                        }
                    }
                }
            }
        }
        if (m_nRank == 0)
        {
            Debug.LogError("没有找到名次!" + "nRank = 0");
        }
        return m_nRank;
    }


    /// <summary>
    /// Reads m_MotoRankList as it was left by the last sort, so call MotoCurrentRank or
    /// MotoRankSort first for current data.
    /// </summary>
    public void DebugPrint()
    {
        string strRanks = string.Empty;
        for (int i = 0; i < m_MotoRankList.Count; i++)
        {
            MotoRank rank = m_MotoRankList[i];
            strRanks += "[index = " + rank.Index + ", distance = " + rank.Distance + ", ";
            if (rank.Index != 8)
            {
                strRanks += m_MotoList[rank.Index].m_nSpeed + ", count = " + m_MotoList[rank.Index].m_nRoadCount + "]";

            }
            else
            {
                strRanks += m_MyMoto.m_nSpeed + ", count = " + m_MyMoto.m_nRoadCount + "]";

            }
        }
        Debug.LogWarning("排名: " + strRanks);
    }

    /// <summary>
    /// 摄像机
    /// </summary>
    public void RotationCamera(float nDir)
    {
        // Eases the camera over 0.6 seconds toward a point 5 units to the side given by the sign
        // of nDir, 5 up and 2 along world z from the bike, then turns it to face the bike.
        Vector3 newPos = m_MyMoto.m_Obj.transform.position + new Vector3(5 * nDir, 5, 2);
        m_Camera.transform.position = Vector3.SmoothDamp(m_Camera.transform.position, newPos, ref velocity, 0.6f);

        Vector3 relativePos = m_MyMoto.m_Obj.transform.position - m_Camera.transform.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        m_Camera.transform.rotation = rotation;
    }

    /// <summary>
    /// 增加速度摄像机
    /// </summary>
    public void AddSpeedCamera()
    {

    }

    /// <summary>
    /// 主角准备阶段镜头
    /// </summary>
    public void ReadyCamera()
    {

    }


    /// <summary>
    /// 主角跳跃时镜头
    /// </summary>
    public void JumpCamera(float height,float fieldOfView)
    {
        // Same placement as FollowCamera, but the field of view shrinks with jump height: 15
        // degrees per 2.5 units, so height 2.5 with fieldOfView 75 gives 60.
        float nHeightRatio = height / 2.5f;
        float angleY = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y, ref yVelocity, m_nSmooth);
        m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angleY, 0);
        Vector3 direction = m_Camera.transform.rotation * -Vector3.forward;
        m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0f, m_nHeight, 0f) + direction * m_nDistance;

        m_Camera.fieldOfView = fieldOfView - nHeightRatio * 15;
    }

    /// <summary>
    /// 创建场景
    /// </summary>
    ///
    public bool Create()
    {
        // The template comes from the level entry the player selected, and it drives the map id,
        // AI count, item paths and car count below.
        m_Camera = m_Client.m_Camera;
        m_Template = m_Client.m_PlayerBase.m_lLevelItems[m_Client.m_PlayerBase.m_nChangerMapIndex].m_Template;
        // Resets the per-race state so that a Scene object reused for another race starts clean.
        m_MotoRankList.Clear();
        m_nRank = 0;

        for (int i = 0; i < m_MotoGetItems.Length; i++)
        {
            m_MotoGetItems[i] = 0;
        }

        m_MyMoto = new MyMoto();
        m_MyMoto.Create();

        for (int i = 0; i < 6; i++)
        {
            // Lane paths are looked up by name, Map{mapid}_Path1 to _Path6.
            string path = "Map" + m_Template.m_nMapid + "_Path" + (i + 1);
            Vector3[] paths = iTweenPath.GetPath(path);
            m_PathList[i] = PathHelper.PathList(paths, 16);
            Debug.Log("获得路径:" + path);
        }

        m_MissleItem = null;

        int nMotoCount = m_Template.m_nAimoto_List.Length;
        m_MotoList = new AiMoto[nMotoCount];
        for (int i = 0; i < m_MotoList.Length; i++)
        {
            m_MotoList[i] = new AiMoto(i, this);
            m_MotoList[i].Create();
            m_MotoList[i].m_nSceneDistance = 0;
        }

        m_ItemUpdateList.Clear();
        m_GoldList.Clear();
        m_BreachList.Clear();
        m_BreachCarList.Clear();
        m_ItemList = new List<Item>();

        int nPos = 0;

        Debug.Log("开始加载地图道具路径---------" );
        // If the first item list is empty, the loop runs zero times and no item paths load at all.
        // Each pass instantiates the item path prefab under the map object and then reads the
        // points and ids registered under the same name.
        for (int i = 0; i < m_Template.m_nItem_List.Length && m_Template.m_nItem_List[0].Length > 0; i++)
        {
            GameObject itemPathPrefab = Resources.Load("Perfabs/Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i + 1)) as GameObject;
            GameObject itemPathObj = GameObject.Instantiate(itemPathPrefab) as GameObject;
            itemPathObj.name = "Path" + (i + 1);
            itemPathObj.transform.parent = m_Client.m_MapObj.transform;
            
            Debug.Log("加载地图道具路径：" + "Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i + 1) + "成功！");
            Vector3[] paths = iTweenPath.GetPath("Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i + 1));
            int[] nIds = iTweenPath.GetItemIds("Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i + 1));
            // Points and ids must pair one to one. A path whose counts differ is logged and
            // skipped entirely.
            if (paths.Length != nIds.Length)
            {
                Debug.LogError("道具配置错误, Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i + 1));
            }
            else
            {
                float[] nExtras = null;
                for (int j = 0; j < paths.Length; j++)
                {
                    // Ids of 0 or less mark empty slots on the path.
                    if (nIds[j] > 0)
                    {
                        // Item 24 is left out whenever the SDK reports popup order 0.
                        if (nIds[j] == 24 && m_Client.m_RunSdk.GetPopupOrder() == 0)
                        {
                            continue;
                        }

                        // nPos runs across all paths, so each placed item gets a unique,
                        // consecutive index that matches its list position.
                        m_ItemList.Add(null);
                        m_ItemList[nPos] = new Item();
                        try
                        {
                            m_ItemList[nPos].Create(nPos, nIds[j], paths[j], nExtras);
                        }
                        catch (System.IndexOutOfRangeException)
                        {
                            Debug.LogError("nPos = " + nPos + ", PathPos = " + j + ", i = " + i + ", j = " + j);
                        }
                        // The index advances even when Create threw, so a failed item keeps its
                        // slot and later indices stay aligned.
                        nPos++;
                    }
                }
            }
        }
        Debug.Log("结束加载地图道具路径---------");
        int nCarCount = m_Template.m_nCar_List.Length;
        m_CarList = new Car[nCarCount];
        for (int i = 0; i < m_CarList.Length; i++)
        {
            m_CarList[i] = new Car(i, this);
            m_CarList[i].Create();
        }

        SoundManger.playMusic(Comm.SOUND_SCENEBG, true, 0.7f);
        SoundManger.playAnotherMusic(Comm.SOUND_BEGIN, true, 0.5f);
        
        // Switching to Create comes last, so the countdown starts only once every bike, item and
        // car exists.
        ChangeToCreate();
        return true;
    }

    public void Release()
    {

    }

    /// <summary>
    /// 创建道弹
    /// </summary>
    public void CreateMissle()
    {
        // Only one missile can be active. A call made while m_MissleItem is set does nothing and
        // spends no stock.
        if (m_MissleItem == null)
        {
            m_Client.m_PlayerBase.m_nItemsCount[0]--;
            m_Client.m_PlayerBase.SaveItemCount();
            m_Client.m_SceneWin.ShowDaoDanCount();
            SoundManger.playOneShot(Comm.DAODAN_ATTACK, 1f);
            

            m_MissleItem = new Item();
            Vector3 pos = m_MyMoto.m_Obj.transform.position;
            m_MissleItem.Create(99, 15, pos, null);
        }
    }

    /// <summary>
    /// 场景状态
    /// </summary>

    //game场景状态改变
    public bool ChangeToNone()
    {
        m_StateMachine.ChangeState(m_StateNone);
        return true;
    }
    public bool ChangeToCreate()
    {
        m_StateMachine.ChangeState(m_StateCreate);
        return true;
    }

    public void ChangeToRace()
    {
        m_StateMachine.ChangeState(m_StateRace);
    }

    public void ChangeToSlow()
    {
        m_StateMachine.ChangeState(m_StateSlow);
    }

    public void ChangeToStop()
    {
        // A repeated Stop request is logged and ignored, so Stop's Enter does not run twice.
        if (m_eStatus != STATUS.STOP)
        {
            m_StateMachine.ChangeState(m_StateStop);
        }
        else
        {
            Debug.LogError("场景已经是停止状态");
        }
    }

    public void ChangeToEnd()
    {
        // Repeated End requests are ignored silently, which keeps End's rewards from being applied
        // twice.
        if (m_eStatus != STATUS.END)
        {
            m_StateMachine.ChangeState(m_StateEnd);
        }
    }
}
