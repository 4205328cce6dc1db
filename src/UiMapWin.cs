/*
 * Shows the level selection map four levels at a time, with a details panel for the chosen level
 * and buttons to page, start or unlock. Two identical slot containers take turns: each page turn
 * slides the visible one out and the other in, toggles m_nPageChange, and then fills the newly
 * visible one from PlayerBase's level list. Start caches every slot's widgets and wires the
 * buttons. ShowCurrentPageMap redraws the slots, selects the page's first level and updates the
 * page label. A slot click updates the details panel, m_LevelItem and PlayerBase's
 * m_nChangerMapIndex, and unlocking spends gold and saves through PlayerBase.
 */
using UnityEngine;

public class UiMapWin : MonoBehaviour
{
    private Client m_Client;
    private GameObject m_Win;
    private int m_nPageCount;//每一页要显示几个
    private int m_nCurrentPage;//当前的页数

    //关卡关卡
    private Transform m_MapIndexFather;
    /// <summary>
    /// Widget caches for the Map1 container, filled in Start with m_nPageCount entries, where slot
    /// i sits at index i. The m_AMap arrays below mirror them for Map2.
    /// </summary>
    private Transform[] m_MapIndexObj;
    private UILabel[] m_MapNameLabel;
    private UILabel[] m_MapTypeLabel;
    private UISprite[] m_MapTrophySprite;
    private UISprite[] m_MapIconSprite;
    private UISprite[] m_MapLockSprite;
    private Transform[] m_MapLevelObj;

    //备用关卡
    private Transform m_AMapIndexFather;
    private Transform[] m_AMapIndexObj;
    private UILabel[] m_AMapNameLabel;
    private UILabel[] m_AMapTypeLabel;
    private UISprite[] m_AMapTrophySprite;
    private UISprite[] m_AMapIconSprite;
    private UISprite[] m_AMapLockSprite;
    private Transform[] m_AMapLevelObj;

    private GameObject m_StartBtn;
    private GameObject m_LockClearBtn;
    /// <summary>
    /// 0 while Map1 is the visible container and 1 while Map2 is. MovePage and ShowCurrentPageMap
    /// choose their arrays by it.
    /// </summary>
    private int m_nPageChange;
    /// <summary>
    /// Level last shown in the details panel. Map_LockClearBt_Event unlocks this one.
    /// </summary>
    private LevelItem m_LevelItem;
    private UILabel m_PageLabel;
    private Transform m_SelectedSlot;//要改变的目标, 有底色的
    public int m_nItemGiftID=19;

    void Awake()
    {
        m_Client = Client.GetInstance();
        // Stored on the Client so that UiBagDrag's swipe can call the page buttons of this window.
        m_Client.m_MapWin = this;
    }

    void Start()
    {
        m_Win = GameObject.Find("MapPanel");
        m_MapIndexFather = m_Win.transform.Find("MapList").Find("List").Find("Map1");
        m_AMapIndexFather = m_Win.transform.Find("MapList").Find("List").Find("Map2");

        m_StartBtn = m_Win.transform.Find("start").gameObject;
        m_LockClearBtn = m_Win.transform.Find("lock").gameObject;
        m_PageLabel = m_Win.transform.Find("page").GetComponent<UILabel>();

        // Four slots per page. Every slot array and every page calculation uses this count, so
        // each container needs children named 0 to 3.
        m_nPageCount = 4;
        m_nCurrentPage = 0;
        m_nPageChange = 0;

        m_MapNameLabel = new UILabel[m_nPageCount];
        m_MapIndexObj = new Transform[m_nPageCount];
        m_MapTypeLabel = new UILabel[m_nPageCount];
        m_MapTrophySprite = new UISprite[m_nPageCount];
        m_MapLockSprite = new UISprite[m_nPageCount];
        m_MapLevelObj = new Transform[m_nPageCount];
        m_MapIconSprite = new UISprite[m_nPageCount];
        UIGameEvent eventGame = null;

        for (int i = 0; i < m_nPageCount; i++)
        {
            m_MapIndexObj[i] = m_MapIndexFather.Find(i.ToString());
            m_MapNameLabel[i] = m_MapIndexObj[i].Find("name").GetComponent<UILabel>();
            m_MapTypeLabel[i] = m_MapIndexObj[i].Find("type").GetComponent<UILabel>();
            m_MapTrophySprite[i] = m_MapIndexObj[i].Find("trophy").GetComponent<UISprite>();
            m_MapLockSprite[i] = m_MapIndexObj[i].Find("lock").GetComponent<UISprite>();
            m_MapLevelObj[i] = m_MapIndexObj[i].Find("level");
            m_MapIconSprite[i] = m_MapIndexObj[i].Find("Icon").GetComponent<UISprite>();

            eventGame = m_MapIndexObj[i].GetComponent<UIGameEvent>();
            eventGame.onClick = Map_ChangerBt_Event;
            // Both containers pass the slot position (0 to 3), not a level index.
            // Map_ChangerBt_Event adds the page offset.
            eventGame.m_nIndex = i;
        }

        m_AMapNameLabel = new UILabel[m_nPageCount];
        m_AMapIndexObj = new Transform[m_nPageCount];
        m_AMapTypeLabel = new UILabel[m_nPageCount];
        m_AMapTrophySprite = new UISprite[m_nPageCount];
        m_AMapLockSprite = new UISprite[m_nPageCount];
        m_AMapLevelObj = new Transform[m_nPageCount];
        m_AMapIconSprite = new UISprite[m_nPageCount];

        for (int i = 0; i < m_nPageCount; i++)
        {
            m_AMapIndexObj[i] = m_AMapIndexFather.Find(i.ToString());
            m_AMapNameLabel[i] = m_AMapIndexObj[i].Find("name").GetComponent<UILabel>();
            m_AMapTypeLabel[i] = m_AMapIndexObj[i].Find("type").GetComponent<UILabel>();
            m_AMapTrophySprite[i] = m_AMapIndexObj[i].Find("trophy").GetComponent<UISprite>();
            m_AMapLockSprite[i] = m_AMapIndexObj[i].Find("lock").GetComponent<UISprite>();
            m_AMapLevelObj[i] = m_AMapIndexObj[i].Find("level");
            m_AMapIconSprite[i] = m_AMapIndexObj[i].Find("Icon").GetComponent<UISprite>();

            eventGame = m_AMapIndexObj[i].GetComponent<UIGameEvent>();
            eventGame.onClick = Map_ChangerBt_Event;
            eventGame.m_nIndex = i;
        }

        //让战业隐藏
        m_AMapIndexFather.localPosition = new Vector3(0, 2000, 0);
        // ShowChange reads the stored selection to clear its frame, so it must be set before
        // ShowCurrentPageMap runs.
        m_SelectedSlot = m_MapIndexObj[0];
        ShowCurrentPageMap();
        WinEvent();
        m_Client.m_PublicWin.ShowReturnBtn();
        m_Client.m_PublicWin.ShowMotoName(m_Client.m_PlayerBase.m_lMotoItems[m_Client.m_PlayerBase.m_nCurrentMotoIndex]);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void WinEvent() 
    {
        m_Win.transform.Find("back").GetComponent<UIGameEvent>().onClick = Map_BackBt_Event;
        m_Win.transform.Find("font").GetComponent<UIGameEvent>().onClick = Map_FrontBt_Event;
        m_Win.transform.Find("start").GetComponent<UIGameEvent>().onClick = Map_ItemChangeBt_Event;
        m_LockClearBtn.GetComponent<UIGameEvent>().onClick = Map_LockClearBt_Event;
    }

    void ShowChange(Transform father)
    {
        UISprite sprite = m_SelectedSlot.GetComponent<UISprite>();
        sprite.spriteName = "map_frame_2";
        sprite = father.GetComponent<UISprite>();
        sprite.spriteName = "map_change_frame";
        m_SelectedSlot = father;
    }

    public void ShowCurrentPageMap() 
    {
        Transform[] parent = null;
        UILabel[] label = null;
        UILabel[] typeLabel = null;
        Transform[] level = null;
        UISprite[] lockObj = null;
        UISprite[] trophyObj = null;
        UISprite[] iconSprite = null;

        // Works on the widget set of the container that is currently shown.
        if (m_nPageChange == 0)
        {
            parent = m_MapIndexObj;
            label = m_MapNameLabel;
            typeLabel = m_MapTypeLabel;
            level = m_MapLevelObj;
            lockObj = m_MapLockSprite;
            trophyObj = m_MapTrophySprite;
            iconSprite = m_MapIconSprite;
        }
        else
        {
            parent = m_AMapIndexObj;
            label = m_AMapNameLabel;
            typeLabel = m_AMapTypeLabel;
            level = m_AMapLevelObj;
            lockObj = m_AMapLockSprite;
            trophyObj = m_AMapTrophySprite;
            iconSprite = m_AMapIconSprite;
        }

      

        int itemIndex;

        for (int i = 0; i < m_nPageCount; i++)
        {
            // Slot i of page p shows level p * 4 + i; for example, page 2, slot 3 shows level 11.
            // Slots past the end of the level list are hidden.
            itemIndex = m_nCurrentPage * m_nPageCount + i;
            if (itemIndex < m_Client.m_PlayerBase.m_lLevelItems.Count)
            {
                LevelItem levelItem = m_Client.m_PlayerBase.m_lLevelItems[itemIndex];
                parent[i].gameObject.SetActive(true);
                iconSprite[i].spriteName = levelItem.m_Template.m_strIcon;
                label[i].text = levelItem.m_Template.m_strName;
                lockObj[i].gameObject.SetActive(false);
                typeLabel[i].gameObject.SetActive(true);
                level[i].gameObject.SetActive(true);

                if (levelItem.m_nState == 0)//前一关已经完成解锁
                {
                    // State 0 shows the new badge with five empty stars.
                    trophyObj[i].gameObject.SetActive(true);
                    trophyObj[i].spriteName = "map_new";
                    trophyObj[i].MakePixelPerfect();
                    typeLabel[i].text = GetMapType(levelItem.m_Template.m_nType);
                    ShowLevel(0, level[i]);
                }
                else if (levelItem.m_nState == 1)
                {
                    typeLabel[i].text = GetMapType(levelItem.m_Template.m_nType);
                    if (levelItem.m_nRanking == 1 && levelItem.m_nFinishFlag == 1)//奖杯显示状态
                    {
                        trophyObj[i].gameObject.SetActive(true);
                        trophyObj[i].spriteName = "map_trophy";
                        trophyObj[i].MakePixelPerfect();
                    }
                    else
                    {
                        trophyObj[i].gameObject.SetActive(false);
                    }

                    // A finished level (state 1) shows its GetStar count. The trophy needs both
                    // ranking 1 and finish flag 1.
                    ShowLevel(levelItem.GetStar(), level[i]);
                }
                else
                {
                    // Any other state counts as locked: the name and icon stay, the lock icon
                    // shows, and the type, stars and trophy are hidden.
                    trophyObj[i].gameObject.SetActive(false);
                    lockObj[i].gameObject.SetActive(true);
                    typeLabel[i].gameObject.SetActive(false);
                    level[i].gameObject.SetActive(false);
                }

                // Gives every slot the normal frame; ShowChange below then highlights slot 0.
                parent[i].GetComponent<UISprite>().spriteName = "map_frame_2";
            }
            else
            {
                parent[i].gameObject.SetActive(false);
            }
        }

        // The details panel shows the page's first level. This index is in range because
        // Map_FrontBt_Event only advances while the next page's first index is below the level
        // count.
        m_LevelItem = m_Client.m_PlayerBase.m_lLevelItems[(m_nCurrentPage * m_nPageCount)];
        ShowMapIndexInfo(m_LevelItem);
        // Moves the highlight to slot 0 of the shown container. The slot stored before, possibly
        // in the other container, gets the normal frame.
        ShowChange(parent[0]);
        ShowPage();
    }

    /// <summary>
    /// Sets the five star sprites named 0 to 4 under obj. The first level stars get the filled
    /// sprite and the rest the empty one. Example: level 3 fills stars 0, 1 and 2 and empties 3 and
    /// 4. Mathf.Clamp(5, 0, 5) is simply 5.
    /// </summary>
    private void ShowLevel(int level, Transform obj)
    {
        UISprite sprite = null;

        for (int i = 0; i < Mathf.Clamp(5, 0, 5); i++)
        {
            sprite = obj.Find(i.ToString()).GetComponent<UISprite>();
            if (level > i)
            {
                sprite.spriteName = "map_star_1";
            }
            else
            {
                sprite.spriteName = "map_star_2";
            }
        }
    }

    /// <summary>
    /// Flips m_nPageChange between 0 and 1. Callers run it after MovePage, so the tween still
    /// starts from the container that was visible.
    /// </summary>
    private void ChangePage()
    {
        if (m_nPageChange == 0)
        {
            m_nPageChange = 1;
        }
        else
        {
            m_nPageChange = 0;
        }
    }

    /// <summary>
    /// Slides the visible container out and the other one in, over 0.5 s. Type 1 moves the visible
    /// one from x 0 to -490 while the other enters from 490, and any other type mirrors this.
    /// Because the tween sets the whole position, Map2 also leaves its y 2000 start offset the
    /// first time it enters.
    /// </summary>
    private void MovePage(int type)
    {
        TweenPosition start = null;
        TweenPosition end = null;

        if (m_nPageChange == 0)
        {
            start = m_MapIndexFather.GetComponent<TweenPosition>();
            end = m_AMapIndexFather.GetComponent<TweenPosition>();
        }
        else
        {
            start = m_AMapIndexFather.GetComponent<TweenPosition>();
            end = m_MapIndexFather.GetComponent<TweenPosition>();
        }
        //左移
        if (type == 1)
        {
            TweenPosBegin(start, new Vector3(0, 0, 0), new Vector3(-490, 0, 0), 0.5f, 0);
            TweenPosBegin(end, new Vector3(490, 0, 0), new Vector3(0, 0, 0), 0.5f, 0);
        }
        else
        {
            TweenPosBegin(start, new Vector3(0, 0, 0), new Vector3(490, 0, 0), 0.5f, 0);
            TweenPosBegin(end, new Vector3(-490, 0, 0), new Vector3(0, 0, 0), 0.5f, 0);
        }
    }

    public void Map_FrontBt_Event(GameObject obj, int index) 
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
        // Advances only while the next page has at least one level. With 10 levels, page 1 can go
        // on (1*4+4 = 8 < 10), but page 2 stops (12 >= 10).
        if (m_nCurrentPage * m_nPageCount + m_nPageCount >= m_Client.m_PlayerBase.m_lLevelItems.Count)
        {
            return;
        }
        // The page number changes first. MovePage then reads the old m_nPageChange to pick the
        // container that leaves, ChangePage flips it, and ShowCurrentPageMap fills the container
        // now sliding in.
        m_nCurrentPage++;
        MovePage(1);
	   ChangePage();
        ShowCurrentPageMap();
    }

    public void Map_BackBt_Event(GameObject obj, int index) 
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
        // Page 0 is the first page, and there is no wrap-around to the last.
        if(m_nCurrentPage==0)
        {
            return;
        }
        m_nCurrentPage--;
        MovePage(2);
		ChangePage();
        ShowCurrentPageMap();
    }

    private void ShowPage()
    {
        // The page total is the level count divided by four, rounded up. With 10 levels there are
        // 3 pages, so the second page reads "2/3".
        m_PageLabel.text = (m_nCurrentPage + 1).ToString() + "/" + Mathf.CeilToInt((m_Client.m_PlayerBase.m_lLevelItems.Count*1.0f)/m_nPageCount);
        // Resets the stored level choice to the page's first level, matching the slot 0 highlight.
        m_Client.m_PlayerBase.m_nChangerMapIndex = m_nCurrentPage * m_nPageCount;
    }

    /// <summary>
    /// Types 1 and 2 get their own names. Every other value, including 0, falls to the third name.
    /// </summary>
    private string GetMapType(int type)
    {
        string tempType = string.Empty;
        if (type == 1)
        {
            tempType = "经典竞速";
        }
        else if (type == 2)
        {
            tempType = "生存模式";
        }
        else
        {
            tempType = "障碍模式";
        }

        return tempType;
    }

    private void ShowMapIndexInfo(LevelItem levelItem) 
    {
        Transform levelInfo = m_Win.transform.Find("levelInfo");
        UILabel infoLabel = levelInfo.Find("name").GetComponent<UILabel>();
        infoLabel.text = levelItem.m_Template.m_strName;

        infoLabel = levelInfo.Find("type").GetComponent<UILabel>();
        infoLabel.text = GetMapType(levelItem.m_Template.m_nType); 

        infoLabel = levelInfo.Find("time").GetComponent<UILabel>(); 
        // A best time shows only for finished levels (state 1), and the last three characters of
        // the formatted time are dropped.
        if (levelItem.m_nState == 1)
        {
            string tempTime = SceneWin.GetTimeString(levelItem.m_nTime);
            infoLabel.text = "最佳记录: " + tempTime.Substring(0, tempTime.Length - 3);
        }
        else
        {
            infoLabel.text = string.Empty;
        }


        infoLabel = levelInfo.Find("criclecount").GetComponent<UILabel>();
        infoLabel.text = "圈数 " + levelItem.m_Template.m_nCircle_Count;

        infoLabel = levelInfo.Find("playercount").GetComponent<UILabel>();
        // The rider count adds one to the length of the AI bike list.
        infoLabel.text = "车手数 " + (levelItem.m_Template.m_nAimoto_List.Length + 1);


        //显示达成任务
        for (int i = 0; i < 3; i++)
        {
            // Three labels, condition1 to condition3, are filled in turn. Label i gets
            // m_strTask_Des[i] while i is below the number of win conditions, so m_strTask_Des
            // needs at least that many entries; the other labels are cleared.
            infoLabel = levelInfo.Find("condition" + (i+1).ToString()).GetComponent<UILabel>();
            
            if (levelItem.m_Template.m_nWin_Conditions.Length > i)
            {
                infoLabel.text = levelItem.m_Template.m_strTask_Des[i];
            }
            else
            {
                infoLabel.text=string.Empty;
            }
        }

        // With no win conditions, condition1 gets a default text in place of the blank the loop
        // left.
        if (levelItem.m_Template.m_nWin_Conditions.Length == 0)
        {
            infoLabel = levelInfo.Find("condition1").GetComponent<UILabel>();
            infoLabel.text = "前三名可通关";
        }

        // A locked level (state 2) hides the start button and shows the unlock button, labelled
        // with Comm.LOCK_NEED_GOLD. Any other state shows start.
        if (levelItem.m_nState == 2)
        {
            m_StartBtn.SetActive(false);
            m_LockClearBtn.SetActive(true);
            m_LockClearBtn.GetComponentInChildren<UILabel>().text = string.Empty + Comm.LOCK_NEED_GOLD + "解锁";
        }
        else
        {
            m_LockClearBtn.SetActive(false);
            m_StartBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Turns each row of data into a text. data[i][0] picks the wording and data[i][1] is the
    /// number shown with it. Type 0 reads only the first element. Types 1, 2, 4, 5, 6, 18, 19 and
    /// 20 have their own wording, and any other type, 3 included, prints both numbers after a
    /// generic prefix. The result has one entry for each row.
    /// </summary>
    public static string[] GetRoadCondition(int[][] data) 
    {
        string[] array = new string[data.Length];

        for (int i = 0; i < array.Length; i++)
        {
            //无损害
            if (data[i][0] == 0)
            {
                array[i] = "无损害";
            }

            //收集金币
            else if (data[i][0] == 1)
            {
                array[i] = "收集金币"+data[i][1]+"个";
            }
            //收集氮气
            else  if (data[i][0] == 2)
            {
                array[i] = "收集氮气"+data[i][1]+"个";
            }
            //跳台左
            else  if (data[i][0] == 4)
            {
                array[i] = "跳台左 "+data[i][1];
            }

            //跳台右
            else  if (data[i][0] == 5)
            {
                array[i] = "跳台右 "+data[i][1];
            }

            //水平螺旋
            else  if (data[i][0] == 6)
            {
                array[i] = "水平螺旋"+data[i][1]+"次";
            }

            //啤酒瓶
            else  if (data[i][0] == 18)
            {
                array[i] = "使用啤酒瓶"+data[i][1]+"次";
            }

            //棒球棒
            else  if (data[i][0] == 19)
            {
                array[i] = "使用棒球棒"+data[i][1]+"次";
            }

            //狗腿刀
            else  if (data[i][0] == 20)
            {
                array[i] = "使用狗腿刀"+data[i][1]+"次";
            }
            else  
            {
                array[i] = "类型 "+data[i][0]+" "+data[i][1];
            }

           

        }

        return array;
    }


    private void Map_ChangerBt_Event(GameObject obj, int index) 
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
        // index is the slot position; for example, slot 2 on page 1 selects level 6.
        int nLevelIndex = m_nCurrentPage * m_nPageCount + index;

        m_Client.m_PlayerBase.m_nChangerMapIndex = nLevelIndex;

        m_LevelItem = m_Client.m_PlayerBase.m_lLevelItems[nLevelIndex];
        ShowMapIndexInfo(m_LevelItem);
        ShowChange(obj.transform);

        ChangeMapEffect(index); 
    }

    private void Map_LockClearBt_Event(GameObject obj,int index) 
    {

        // The sound plays only when the unlock goes through. When gold is short, the gold prompt
        // opens and nothing changes.
        if (m_Client.m_PlayerBase.m_nGold >= Comm.LOCK_NEED_GOLD)
        {
            SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
            // Unlocks m_LevelItem, the level last shown in the info panel. It is set to state 0
            // and saved before the gold is taken.
            m_LevelItem.m_nState = 0;
            m_Client.m_PlayerBase.SaveMapLevel();
            m_Client.m_PlayerBase.UseGold(-Comm.LOCK_NEED_GOLD);
            m_Client.m_PlayerBase.SaveCurrency();
            // After unlocking, the buy item window opens straight away.
            m_Client.ShowBuyItemWindow();
            m_Client.m_PublicWin.ShowCurrency();

        }
        else
        {
            m_Client.m_PublicWin.UIPublic_GoldBt_Event(gameObject, 0);
        }
    }

    private void Map_ItemChangeBt_Event(GameObject obj, int index) 
    {
        // Moving on to the buy item window needs at least PHYSICAL_REDUCE stamina; otherwise the
        // stamina prompt opens.
        if (m_Client.m_PlayerBase.m_nPhysical >= Comm.PHYSICAL_REDUCE)
        {
            SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
            m_Client.ShowBuyItemWindow();

        }else
        {
            m_Client.m_PublicWin.UIPublic_PhysicalBt_Event(gameObject, 0);
        }
    }

    void ChangeMapEffect(int index)
    {
        // The details panel flies from the clicked slot to (233, 15) while growing from scale 0 to
        // 1, both over 0.5 s. The slots form a 2 by 2 grid: x is -280 for even indexes and -70 for
        // odd ones, and y is 70 for slots 0 and 1 and -60 for slots 2 and 3. For example, slot 3
        // starts at (-70, -60).
        Vector3 begin = new Vector3(-280 + index % 2 * 210, 70 - Mathf.Clamp(index - 1, 0, 1) * 130, 0);
        Vector3 end = new Vector3(233, 15, 0);

        Transform levelInfo=m_Win.transform.Find("levelInfo");
        TweenPosBegin(levelInfo.GetComponent<TweenPosition>(), begin, end, 0.5f, 0);

        begin = new Vector3(0, 0, 0);
        end = new Vector3(1, 1, 1);

        TweenScaleBegin(levelInfo.GetComponent<TweenScale>(), begin, end, 0.5f, 0);
    }

    /// <summary>
    /// Reconfigures a tween and restarts it. ResetToBeginning comes after from and to are set, so
    /// playback starts at the new from, and enabling the component starts it.
    /// </summary>
    public static void TweenPosBegin(TweenPosition tweenPos, Vector3 from, Vector3 to, float duration, float delay)
    {
        tweenPos.from = from;
        tweenPos.to = to;
        tweenPos.duration = duration;
        tweenPos.delay = delay;
        tweenPos.ResetToBeginning();
        tweenPos.enabled = true;
    }

    /// <summary>
    /// Runs the same restart sequence as TweenPosBegin, for scale.
    /// </summary>
    public static void TweenScaleBegin(TweenScale tweenScale, Vector3 from, Vector3 to, float duration, float delay)
    {
        tweenScale.from = from;
        tweenScale.to = to;
        tweenScale.duration = duration;
        tweenScale.delay = delay;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
    }

}
