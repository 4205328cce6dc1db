/*
 * Shows the player's gold and stamina with a stamina refill countdown, and drives a three-tab
 * shop, gift pack popups, an item tip and an exit dialog. Awake registers the component on the
 * Client singleton. Start looks up every child object by path, wires button callbacks and fills
 * the shop lists from gift templates. It then hides all popups before possibly opening the free
 * gift. Most flows share m_GiftTemplate: a button or popup sets it, ShowGiftInfo renders it, and a
 * buy handler either grants it directly (free or gold-priced) or places an SDK order. BuyItemBack
 * then grants the matching template and runs follow-ups chosen by SDK id and m_nGiftType.
 */
using UnityEngine;
using System;

/// <summary>
/// Start expects an object named UIPublicPanel with the child hierarchy it looks up; a missing
/// child makes the chained Find calls throw.
/// </summary>
public class UIPublicWin : MonoBehaviour {

    /// <summary>
    /// Cached in Awake; every handler reads player data, the SDK and the other windows through it.
    /// </summary>
    Client m_Client;
    /// <summary>
    /// Root panel found by name in Start; every other child reference is found from it.
    /// </summary>
    GameObject m_Win;

    public UILabel m_GoldLabel;
    public UILabel m_DiamondLabel;
    public UILabel m_PhysicalLabel;
    public UILabel m_PhysicalTimeLabel;

    public GameObject m_ReturnBtn;
    public GameObject m_MainFlag;

    public UILabel m_MotoNameLabel;

    public GameObject m_ShopWin;
    public GameObject m_BuyGoldWin;
    public GameObject m_PhysicalWin;
    public GameObject m_GiftWin;

    /// <summary>
    /// Gift template ids for the gold tab in display order: index i fills child Item i of the gold
    /// list and is the index its buy button reports. Element 0 also backs the standalone gold
    /// popup.
    /// </summary>
    public int[] m_nGoldID = new int[] { 10, 11, 12 };
    /// <summary>
    /// Gift template ids for the stamina tab, used the same way as m_nGoldID; element 0 backs the
    /// standalone stamina popup.
    /// </summary>
    public int[] m_nPhysicalID = new int[] { 7, 8, 9 };
    /// <summary>
    /// Template ids for the gift slots; ShowGiftPanel indexes this and m_GiftObjList with the same
    /// i, so it needs at least as many entries as that list.
    /// </summary>
    public int[] m_nGiftID = new int[] { 19, 15, 18, 14, 17, 16, 13, 5, 6 };

    /// <summary>
    /// Caption for paid buy buttons, chosen in Start from the SDK popup order; it must be set
    /// before the panel fillers copy it onto buttons.
    /// </summary>
    public string m_strBtnName;

    /// <summary>
    /// When true and an order with SDK id 6 completes, BuyItemBack clears it and re-invokes the buy
    /// handler on the main or item window. This class only sets it to false.
    /// </summary>
    public bool m_bIsMotoGold;

    /*
     * 购买界面
     *  1:Physical、
     *  2:Gold、
     *  3:Gift
     *  */
    public int m_nWinIndex;

    //GiftInfo
    public GameObject m_GiftInfoWin;
    /// <summary>
    /// Popup ShowGiftInfo uses for templates with at most two content entries; larger packs use
    /// m_GiftInfoWin.
    /// </summary>
    public GameObject m_GiftInfoSmallWin;
    /// <summary>
    /// Template currently shown or being bought, shared by ShowGiftInfo, the buy handlers and
    /// BuyItemBack, so any handler that assigns it changes what the next purchase grants.
    /// </summary>
    public GiftTemplate m_GiftTemplate;
    /// <summary>
    /// Context of the open gift popup: 1 marks the free gift and 4 sets the first m_nGetGiftLevel
    /// flag on the free-grant path; 10 and 11 trigger refreshes in BuyItemBack. Reset to 0 when a
    /// gift popup closes or a purchase completes.
    /// </summary>
    public int m_nGiftType;

    /// <summary>
    /// Ids drawn at random for the shortcut gift button, and for the gift shown on leaving the item
    /// window outside daytime hours.
    /// </summary>
    public int[] m_n20RMBGift = new int[] { 7, 10, 19 };
    /// <summary>
    /// Ids used instead on leaving the item window when GetDateType returns 1.
    /// </summary>
    public int[] m_n10RMBGift = new int[] { 18, 19 };
    /// <summary>
    /// Id the shortcut gift button shows next; drawn in IsShowGiftBtn and redrawn after each click.
    /// </summary>
    int m_nGiftId;

    public GameObject m_GoldGiftWin;
    public GameObject m_PhysicalGiftWin;

    public GameObject m_BackObj;        //背景
    public GameObject m_BaseInfoObj;    //资源
    public GameObject m_ExitWin;        //退出框
    /// <summary>
    /// Template id IsShowFreeGift opens while m_nGetFreeGift is 0.
    /// </summary>
    public int m_nFreeGiftID = 1;

    public GameObject m_TipWin;
    public UILabel m_TipNameLabel;
    public UILabel m_TipDesLabel;

    /// <summary>
    /// These three arrays are parallel and indexed by content item type minus one, type 1 at index
    /// 0 through type 11 at index 10, matching the types handled in GetGift.
    /// </summary>
    public string[] m_strItemName = new string[] { "导弹", "技巧手套", "开局冲刺", "双倍气缸", "爆发增速", "润滑套件", "金币", "体力", "蓝宝龙300", "川崎忍者", "体力上限" };
    public string[] m_strItemDes = new string[] { "摧毁前方障碍物", "增加武器拾取成功率", "开局快速冲刺一段时间", "单局内氮气储量翻倍", "增加摩托能达到的最大速度", "增加摩托的加速能力", "游戏货币,可购买道具", "进入关卡的能量", "蓝宝龙300摩托车", "川崎忍者摩托车", "增加体力上限" };
    /// <summary>
    /// ShowGiftInfo picks each content slot's icon from here.
    /// </summary>
    public string[] m_strItemIcon = new string[] { "daodan", "jiqiao", "chongci", "danqitubiao", "addspeed1", "addspeed2", "jinbitubiao1", "tilitubiao", "Moto2", "Moto3", "tilitubiao" };

    /// <summary>
    /// Shortcut button in the info bar; clicking it opens a random gift through
    /// Main_ShowGiftBt_Event.
    /// </summary>
    public GameObject m_GiftObj;
    /// <summary>
    /// Filled in Start from children Item0 to Item8 of the gift tab; ShowGiftPanel may later hide
    /// or move entries.
    /// </summary>
    public Transform[] m_GiftObjList = new Transform[9];

    /// <summary>
    /// True while the gold-priced pack (template 20) is the pending popup. It lets the gold top-up
    /// popup restore that template when closed, and keeps BuyItemBack from closing the large gift
    /// window.
    /// </summary>
    public bool m_bIsGoldGift;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before Start, so the registration is already in place when Start builds the
        // UI.
        m_Client = Client.GetInstance();
        m_Client.m_PublicWin = this;
    }

    void Start()
    {
        m_bIsGoldGift = false;
        m_bIsMotoGold = false;

        // A popup order of 1 gets one caption; every other value, including 0, gets the other.
        if (m_Client.m_RunSdk.GetPopupOrder() == 1)
        {
            m_strBtnName = "立即获取";
        }
        else
        {
            m_strBtnName = "一键购买";
        }

        SoundManger.playMusic(Comm.SOUND_BG, true, 0.4f);

        // Starting at 0 lets Update refresh the countdown as soon as a second of real time has
        // passed since startup.
        m_nLastTime = 0;
        m_nWinIndex = 0;

        // GameObject.Find only returns active objects, so the panel must be active when Start
        // runs.
        m_Win = GameObject.Find("UIPublicPanel");

        // GetComponentInChildren checks the gold node itself before its children.
        m_GoldLabel = m_Win.transform.Find("Info").Find("gold").GetComponentInChildren<UILabel>();

        m_PhysicalLabel = m_Win.transform.Find("Info").Find("Physical").Find("count").GetComponent<UILabel>();
        m_PhysicalTimeLabel = m_Win.transform.Find("Info").Find("Physical").Find("time").GetComponent<UILabel>();
        
        m_ReturnBtn = m_Win.transform.Find("Info").Find("Return").gameObject;
        m_MotoNameLabel = m_Win.transform.Find("Info").Find("name").GetComponent<UILabel>();
        
        m_ShopWin = m_Win.transform.Find("ShopPanel").gameObject;
        m_BuyGoldWin = m_ShopWin.transform.Find("GoldList").Find("List").Find("goldWin").gameObject;
        m_PhysicalWin = m_ShopWin.transform.Find("GoldList").Find("List").Find("physicalWin").gameObject;
        m_GiftWin = m_ShopWin.transform.Find("GoldList").Find("List").Find("giftWin").gameObject;

        m_GiftInfoWin = m_Win.transform.Find("GiftInfo").gameObject;
        m_GiftInfoSmallWin = m_Win.transform.Find("SmallGiftInfo").gameObject;
        m_GoldGiftWin = m_Win.transform.Find("GoldGift").gameObject;
        m_PhysicalGiftWin = m_Win.transform.Find("PhysicalGift").gameObject;

        m_BackObj = m_Win.transform.Find("bk").gameObject;
        m_BaseInfoObj = m_Win.transform.Find("Info").gameObject;
        m_MainFlag = m_Win.transform.Find("Info").Find("Main_flag").gameObject;

        m_ExitWin = m_Win.transform.Find("Exit").gameObject;

        m_TipWin = m_Win.transform.Find("TipWind").gameObject;

        m_TipNameLabel = m_TipWin.transform.Find("name").GetComponent<UILabel>();
        m_TipDesLabel = m_TipWin.transform.Find("des").GetComponent<UILabel>();

        m_GiftObj = m_Win.transform.Find("Info").Find("gift").gameObject;

        // Slots must be named Item0 to Item8 under the gift tab; a missing one leaves a null entry
        // and ShowGiftPanel throws on it.
        for (int i = 0; i < m_GiftObjList.Length; i++ )
        {
            m_GiftObjList[i] = m_GiftWin.transform.Find("Item" + i);
        }

        ShowCurrency();

        WinEvent();

        // The shop lists and the two standalone popups are filled once here with the caption
        // chosen above; only the gift tab is rebuilt later, from BuyItemBack.
        ShowBuyGoldPanel();
        ShowPhysicalPanel();
        ShowGiftPanel();

        ShowGoldGiftWin();
        ShowPhysicalGiftWin();

        // Every popup and tab starts hidden; ShowPublic and the button handlers reopen them as
        // needed.
        m_BuyGoldWin.SetActive(false);
        m_ShopWin.SetActive(false);
        m_GiftWin.SetActive(false);
        m_PhysicalWin.SetActive(false);
        m_GiftInfoWin.SetActive(false);
        m_GoldGiftWin.SetActive(false);
        m_PhysicalGiftWin.SetActive(false);
        m_ExitWin.SetActive(false);
        m_TipWin.SetActive(false);
        m_GiftInfoSmallWin.SetActive(false);

        // This has to come after the hiding above, because it may open a gift window that would
        // otherwise be switched off again.
        IsShowFreeGift();
        // Draws the first shortcut gift id so the button has a valid id before its first click.
        IsShowGiftBtn();
    }

    /************************************************
     * 体力，倒计时显示
    ************************************************/
    float m_nLastTime;

    void Update()
    {
        // Refreshes the countdown about once per real second; realtimeSinceStartup ignores
        // Time.timeScale, so the timer keeps ticking while the game is paused.
        if (Time.realtimeSinceStartup - m_nLastTime >= 1)
        {
            m_nLastTime = Time.realtimeSinceStartup;
            ShowPhysicalTime();
        }
    }

    /************************************************
    * 显示资源
    ************************************************/
    public void ShowCurrency()
    {
        // Both labels are rebuilt from the stored values; stamina shows as current/max, for
        // example 3/10.
        m_GoldLabel.text = "" + m_Client.m_PlayerBase.m_nGold;
        m_PhysicalLabel.text = "" + m_Client.m_PlayerBase.m_nPhysical + "/" + m_Client.m_PlayerBase.m_nMaxPhysical;
    }

    /*
     * 显示摩托名
     * */
    public void ShowMotoName(MotoItem motoItem)
    {
        // Dereferences motoItem and its template directly, so neither may be null.
        m_MotoNameLabel.text = motoItem.m_Template.m_strName;
    }

    /*
     * 设置事件
     * */
    void WinEvent()
    {
        // Each hook assigns onClick rather than adding to it, so running WinEvent again replaces
        // handlers instead of stacking them.
        m_Win.transform.Find("Info").Find("Return").GetComponent<UIGameEvent>().onClick = UIPublic_ReturnBt_Event;
        m_Win.transform.Find("Info").Find("gold").Find("add").GetComponent<UIGameEvent>().onClick = UIPublic_GoldBt_Event;
        m_Win.transform.Find("Info").Find("Physical").Find("add").GetComponent<UIGameEvent>().onClick = UIPublic_PhysicalBt_Event;

        m_ShopWin.transform.Find("GoldList").Find("Close").GetComponent<UIGameEvent>().onClick = BuyGold_CloseBt_Event;
        m_ShopWin.transform.Find("GoldList").Find("physical").GetComponent<UIGameEvent>().onClick = ShopPanel_PhysicalBt_Event;
        m_ShopWin.transform.Find("GoldList").Find("gift").GetComponent<UIGameEvent>().onClick = ShopPanel_GiftBt_Event;
        m_ShopWin.transform.Find("GoldList").Find("Gold").GetComponent<UIGameEvent>().onClick = ShopPanel_GoldBt_Event;

        // Both gift windows share this Buy handler; it decides which window to close by checking
        // which one is active.
        m_GiftInfoWin.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;

        m_GiftInfoSmallWin.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoSmallWin.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftSmall_CloseBt_Event;

        m_GoldGiftWin.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GoldGift_BuyBt_Event;
        m_GoldGiftWin.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GoldGift_CloseBt_Event;

        m_PhysicalGiftWin.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = PhysicalGift_BuyBt_Event;
        m_PhysicalGiftWin.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = PhysicalGift_CloseBt_Event;

        m_ExitWin.transform.Find("ExitWinPart").Find("ExitOk").GetComponent<UIGameEvent>().onClick = Exit_OkBt_Event;
        m_ExitWin.transform.Find("ExitWinPart").Find("ExitCancel").GetComponent<UIGameEvent>().onClick = Exit_CancelBt_Event;

        m_TipWin.transform.Find("bk").GetComponent<UIGameEvent>().onClick = Tip_CloseBt_Event;

        m_GiftObj.GetComponent<UIGameEvent>().onClick = Main_ShowGiftBt_Event;
    }

    //显示退出框
    public void ShowExitWin()
    {
        // Pauses the scene window only when the dialog actually opens; a second call while it is
        // open does nothing.
        if (!m_ExitWin.activeSelf)
        {
            m_ExitWin.SetActive(true);
            if (m_Client.m_SceneWin != null)
            {
                m_Client.m_SceneWin.m_bIsPause = true;
            }
        }
    }

    public void Exit_OkBt_Event(GameObject obj, int index)
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    public void Exit_CancelBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);
        m_ExitWin.SetActive(false);

        // Resumes the scene window paused by ShowExitWin; skipped when no scene window is
        // registered.
        if (m_Client.m_SceneWin != null)
        {
            m_Client.m_SceneWin.m_bIsPause = false;
        }
    }

    /*
     * return按钮的事件
     * */
    void UIPublic_ReturnBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // The current script name picks the route back: map goes to main, item window goes to map,
        // and any other name only plays the click.
        if (m_Client.m_strCurrentScriptName == "UiMapWin")
        {
            m_Client.ShowMainWindow();
            // Going back from the map queues the gold-priced pack (template 20). It pops up, and
            // its flow starts, only when the SDK popup order is non-zero.
            m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(20);
            if (m_Client.m_RunSdk.GetPopupOrder() != 0)
            {
                m_bIsGoldGift = true;
                ShowGiftInfo();
            }
        }
        else if (m_Client.m_strCurrentScriptName == "UiBuyItemWin")
        {
            m_Client.ShowMapWindow();
            // With popup order 0 the player returns to the map without a gift popup.
            if (m_Client.m_RunSdk.GetPopupOrder() == 0)
            {
                return;
            }

            int id;
            // GetDateType 1 draws from m_n10RMBGift, otherwise from m_n20RMBGift; Random.Range
            // with int bounds excludes the upper bound, so every drawn index is valid.
            if (GetDateType() == 1)
            {
                id = m_n10RMBGift[UnityEngine.Random.Range(0, m_n10RMBGift.Length)];
            }
            else
            {
                id = m_n20RMBGift[UnityEngine.Random.Range(0, m_n20RMBGift.Length)];
            }

            m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(id);

            ShowGiftInfo();
        }
    }

    /*
     * 获取金币的事件
     * */
    public void UIPublic_GoldBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // Uses the first gold template so BuyItemBack's match and GoldGift_BuyBt_Event agree on
        // what is bought. This overwrites any pending gift template; GoldGift_CloseBt_Event and
        // BuyItemBack restore it for the gold-priced pack.
        m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[0]);
        m_GoldGiftWin.SetActive(true);
    }
    /*
     * 购买体力事件
     * */
    public void UIPublic_PhysicalBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // Also overwrites m_GiftTemplate, and closing the stamina popup restores nothing.
        m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[0]);
        m_PhysicalGiftWin.SetActive(true);
    }

    /*
     * "设置返回按钮的显示"
     * */
    public void ShowReturnBtn()
    {
        // On the main window the return button is swapped for the main flag; everywhere else the
        // button is shown.
        if (m_Client.m_strCurrentScriptName == "MainWin")
        {
            m_ReturnBtn.SetActive(false);
            m_MainFlag.SetActive(true);
        }
        else
        {
            m_ReturnBtn.SetActive(true);
            m_MainFlag.SetActive(false);
        }
    }

    /*
     * 是否显示时时信息
     * */
    public void ShowPublic(bool flag)
    {
        // Showing reactivates the root and redraws the shortcut gift id; hiding only turns off the
        // info bar and background, leaving the root and any open popup active.
        if (flag)
        {
            m_Win.SetActive(true);
            m_BaseInfoObj.SetActive(true);
            m_BackObj.SetActive(true);

            IsShowGiftBtn();

        }
        else
        {
            m_BaseInfoObj.SetActive(false);
            m_BackObj.SetActive(false);
        }
    }

    /************************************************
     * 结束商城
    ************************************************/
    public void BuyGold_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // The gift and stamina tabs keep their state here; the tab handlers set all three lists
        // when the shop reopens.
        m_ShopWin.SetActive(false);
        m_BuyGoldWin.SetActive(false);
    }


    /************************************************
     * 购买金币
    ************************************************/
    public void ShowBuyGoldPanel()
    {
        // Fills child Item i of the gold tab from template m_nGoldID[i]; each child needs name,
        // price, Count, Flag, Sprite and Buy nodes.
        Transform item = null;
        UILabel label = null;
        UISprite sprite = null;
        UIGameEvent buy = null;

        GiftTemplate template = null;

        for (int i = 0; i < m_nGoldID.Length; i++)
        {
            template = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[i]);

            item = m_BuyGoldWin.transform.Find("Item" + i);
            label = item.Find("name").GetComponent<UILabel>();
            label.text = template.m_strName;
            label = item.Find("price").GetComponent<UILabel>();
            // Template price with the currency text around it, for example price 6 reads 现仅需6元.
            label.text = "现仅需"+template.m_nPrice+"元";

            label = item.Find("Count").GetComponent<UILabel>();
            // Template 10 gets a fixed amount caption in place of its description.
            if (template.m_nId == 10)
            {
                label.text = "10W金币";
            }
            else
            {
                label.text = template.m_strDes;
            }

            sprite = item.Find("Flag").GetComponent<UISprite>();
            sprite.spriteName = template.m_strLogo;
            sprite = item.Find("Sprite").GetComponent<UISprite>();
            sprite.spriteName = template.m_strIcon;

            buy = item.Find("Buy").GetComponent<UIGameEvent>();
            buy.onClick = BuyGold_BuyBt_Event;
            // This index comes back to BuyGold_BuyBt_Event, which maps it to m_nGoldID[index].
            buy.m_nIndex = i;
            buy.GetComponentInChildren<UILabel>().text = m_strBtnName;
        }
    }

    /************************************************
     * 购买体力
    ************************************************/
    public void ShowPhysicalPanel()
    {
        Transform item = null;
        UILabel label = null;
        UISprite sprite = null;
        UIGameEvent buy = null;

        GiftTemplate template = null;

        for (int i = 0; i < m_nPhysicalID.Length; i++)
        {
            template = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[i]);

            // Same layout as the gold tab: child Item i shows template m_nPhysicalID[i], and its
            // Count label is cleared.
            item = m_PhysicalWin.transform.Find("Item" + i);
            label = item.Find("name").GetComponent<UILabel>();

            // Template 9 raises the stamina cap and the others restore stamina; both read the
            // amount from the first content entry's second value, for example {8,30} gives 恢复30体力.
            if (template.m_nId == 9)
            {
                label.text = "体力上限+" + template.m_nContent[0][1];
            }
            else
            {
                label.text = "恢复" + template.m_nContent[0][1] + "体力";
            }

            label = item.Find("price").GetComponent<UILabel>();
            label.text = "现仅需" + template.m_nPrice + "元";

            label = item.Find("Count").GetComponent<UILabel>();
            label.text = string.Empty;

            sprite = item.Find("Flag").GetComponent<UISprite>();
            sprite.spriteName = template.m_strLogo;
            sprite = item.Find("Sprite").GetComponent<UISprite>();
            sprite.spriteName = template.m_strIcon;

            buy = item.Find("Buy").GetComponent<UIGameEvent>();
            buy.onClick = BuyPhysical_BuyBt_Event;
            buy.m_nIndex = i;
            buy.GetComponentInChildren<UILabel>().text = m_strBtnName;
        }
    }


    /************************************************
     * 购买礼包
    ************************************************/
    public void ShowGiftPanel()
    {
        Transform item = null;
        UILabel label = null;
        UISprite sprite = null;
        UIGameEvent buy = null;

        GiftTemplate template = null;

        // Iterates over m_GiftObjList and uses the same i for m_nGiftID.
        for (int i = 0; i < m_GiftObjList.Length; i++)
        {
            template = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftID[i]);
            item = m_GiftObjList[i];

            // A slot hidden by an earlier call, such as a one-time pack already bought, keeps its
            // old contents and is skipped.
            if (!item.gameObject.activeSelf)
            {
                continue;
            }

            label = item.Find("Count").GetComponent<UILabel>();
            label.text = string.Empty;

            label = item.Find("name").GetComponent<UILabel>();
            label.text = template.m_strName;

            sprite = item.Find("Flag").GetComponent<UISprite>();
            sprite.spriteName = template.m_strLogo;
            sprite = item.Find("Sprite").GetComponent<UISprite>();
            sprite.spriteName = template.m_strIcon;

            buy = item.Find("Buy").GetComponent<UIGameEvent>();
            buy.onClick = BuyGift_BuyBt_Event;
            buy.m_nIndex = i;
            buy.GetComponentInChildren<UILabel>().text = m_strBtnName;

            label = item.Find("price").GetComponent<UILabel>();

            // Templates 5 and 6 take their price text from the SDK phone type (3, 2, 1 or other);
            // all other templates show their template price.
            if (template.m_nId == 5 || template.m_nId == 6)
            {
                if (m_Client.m_RunSdk.GetPhoneType() == 3)
                {
                    label.text = "现仅需1元";
                }
                else if (m_Client.m_RunSdk.GetPhoneType() == 2)
                {
                    label.text = "现仅需0.1元";
                }
                else if (m_Client.m_RunSdk.GetPhoneType() == 1)
                {
                    label.text = "现仅需0.01元";
                }
                else
                {
                    label.text = "现仅需" + template.m_nPrice + "元";
                }

                // Template 6 hides once m_nBuyHappyGift is 1 and template 5 once m_nBuyNewGift is
                // 1; BuyItemBack sets these flags for SDK ids 2 and 1.
                if ((template.m_nId == 6 && m_Client.m_PlayerBase.m_nBuyHappyGift == 1) 
                    || (template.m_nId == 5 && m_Client.m_PlayerBase.m_nBuyNewGift == 1))
                {
                    item.gameObject.SetActive(false);
                }

                // When only the first one-time pack has been bought, the slot moves to a fixed
                // position. This runs for both templates 5 and 6, so the hidden slot is moved as
                // well.
                if (m_Client.m_PlayerBase.m_nBuyNewGift == 1 
                    && m_Client.m_PlayerBase.m_nBuyHappyGift == 0)
                {
                    item.localPosition = new Vector3(782, -12, 0);
                }

            }
            else
            {
                label.text = "现仅需" + template.m_nPrice+"元";
            }
        }
    }

    //购买金币事件
    public void BuyGold_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // Storing the template lets BuyItemBack grant it directly when the completed SDK id
        // matches.
        m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[index]);

        // Without an SDK nothing is ordered or granted, but the template stays set.
        if (m_Client.m_RunSdk != null)
        {
            m_Client.m_RunSdk.Order(m_GiftTemplate.m_nSdk_Id);
        }

        Debug.Log(index);
    }

    //购买体力事件
    public void BuyPhysical_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[index]);

        if (m_Client.m_RunSdk != null)
        {
            m_Client.m_RunSdk.Order(m_GiftTemplate.m_nSdk_Id);
        }
        Debug.Log(index);
    }

    //购买礼包
    public void BuyGift_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        Debug.Log(index);
        // Gift slots open the detail popup instead of ordering; the order is placed from
        // GiftWin_BuyBt_Event.
        m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftID[index]);

        ShowGiftInfo();
    }

    /// <summary>
    /// Called about once a second from Update; shows the time left until the next refill as
    /// minutes:seconds.
    /// </summary>
    public void ShowPhysicalTime()
    {
        // At or above the cap there is nothing to refill, so the timer is blanked and UpdateEnergy
        // is not called.
        if (m_Client.m_PlayerBase.m_nPhysical >= m_Client.m_PlayerBase.m_nMaxPhysical)
        {
            m_PhysicalTimeLabel.text = string.Empty;
            return;
        }

        TimeSpan ts = m_Client.m_PlayerBase.UpdateEnergy();
        // Remaining time is the refill period minus the seconds since the last refill that
        // UpdateEnergy reports. For example, 125 seconds left shows as "02:05".
        m_PhysicalTimeLabel.text = GetTimeString(Comm.PHYSICAL_ADD_TIME - (int)ts.TotalSeconds);
        // ShowCurrency runs here too because UpdateEnergy can change the stamina count shown
        // beside the timer.
        ShowCurrency();
    }

    // 返回时间
    public string GetTimeString(int nSeconds)
    {

        // Formats seconds as minutes:seconds with each part padded to two digits, for example 65
        // gives 01:05 and 600 gives 10:00. Minutes are not capped, so 6000 gives 100:00.
        string result = string.Empty;

        // Integer division drops the leftover seconds.
        int value = (nSeconds / 60);

        if (value < 10)
        {
            result += "0" + value + ":";
        }
        else
        {
            result += value + ":";
        }

        // The remainder is the seconds part, 0 to 59 for non-negative input.
        value = nSeconds % 60;

        if (value < 10)
        {
            result += "0" + value;
        }
        else
        {
            result += value;
        }

        return result;
    }

    //购买体力按钮切换
    public void ShopPanel_PhysicalBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // ShopBtnChange runs before m_nWinIndex changes, so it can still grey out the previously
        // selected tab.
        ShopBtnChange(obj);

        m_nWinIndex = 1;
        m_ShopWin.SetActive(true);
        m_BuyGoldWin.SetActive(false);
        m_GiftWin.SetActive(false);
        m_PhysicalWin.SetActive(true);
    }
    //礼包切换
    public void ShopPanel_GiftBt_Event(GameObject obj,int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        ShopBtnChange(obj);

        m_nWinIndex = 3;
        m_ShopWin.SetActive(true);
        m_BuyGoldWin.SetActive(false);
        m_GiftWin.SetActive(true);
        m_PhysicalWin.SetActive(false);
    }

    //购买金币按钮切换
    public void ShopPanel_GoldBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        ShopBtnChange(obj);

        m_nWinIndex = 2;
        m_ShopWin.SetActive(true);
        m_BuyGoldWin.SetActive(true);
        m_GiftWin.SetActive(false);
        m_PhysicalWin.SetActive(false);
    }

    /// <summary>
    /// Greys out the tab recorded in m_nWinIndex, highlights the clicked one and scrolls the shared
    /// list back to its start. With m_nWinIndex 0, as after Start, no tab is greyed.
    /// </summary>
    void ShopBtnChange(GameObject current)
    {
        Transform goldList = m_ShopWin.transform.Find("GoldList");

        if (m_nWinIndex == 1)
        {
            goldList.Find("physical").GetComponent<UISprite>().spriteName = "shop_btn_1";
            goldList.Find("physical").Find("Label").GetComponent<UILabel>().color = Color.grey;
        }
        else if(m_nWinIndex==2)
        {
            goldList.Find("Gold").GetComponent<UISprite>().spriteName = "shop_btn_1";
            goldList.Find("Gold").Find("Label").GetComponent<UILabel>().color = Color.grey;
        }
        else if(m_nWinIndex==3)
        {
            goldList.Find("gift").GetComponent<UISprite>().spriteName = "shop_btn_1";
            goldList.Find("gift").Find("Label").GetComponent<UILabel>().color = Color.grey;
        }

        current.GetComponent<UISprite>().spriteName = "shop_btn_2";
        current.transform.Find("Label").GetComponent<UILabel>().color = new Color(0, 1, 1);

        // The three lists share goldWin's parent, a clipped panel; resetting both its position and
        // its clip offset returns the scroll view to its start for the new tab.
        m_BuyGoldWin.transform.parent.localPosition = Vector3.zero;
        m_BuyGoldWin.transform.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    /// <summary>
    /// Handles Buy in both gift windows in three ways: template 20 is paid for with gold, price 0
    /// is granted at once, and anything else is ordered through the SDK and granted later in
    /// BuyItemBack.
    /// </summary>
    void GiftWin_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);
        Debug.Log("购买");

        if (m_GiftTemplate.m_nId == 20)
        {
            // For example, with 500 gold and price 300 the pack is granted and 200 gold remains;
            // with 200 gold the gold top-up popup opens and the gift window stays open.
            if (m_Client.m_PlayerBase.m_nGold >= m_GiftTemplate.m_nPrice)
            {
                GetGift(m_GiftTemplate);
                // The price is negated before UseGold, the same call GetGift makes with a positive
                // amount to grant gold.
                m_Client.m_PlayerBase.UseGold(-(int)m_GiftTemplate.m_nPrice);
                // Closing also clears m_bIsGoldGift and m_nGiftType.
                GiftWin_CloseBt_Event(gameObject, 0);
                ShowCurrency();
            }
            else
            {
                // m_bIsGoldGift stays true, so closing the gold top-up popup restores template 20
                // for another try.
                UIPublic_GoldBt_Event(gameObject, 0);
            }

            return;
        }

        // Free templates are granted at once. Type 1 sets m_nGetFreeGift, which stops
        // IsShowFreeGift from reopening it; type 4 sets the first level-gift flag.
        if (m_GiftTemplate.m_nPrice == 0)
        {
            GetGift(m_GiftTemplate);

            if (m_nGiftType==1)
            {
                m_Client.m_PlayerBase.m_nGetFreeGift = 1;
                m_Client.m_PlayerBase.SaveGiftInfo();
            }
            else if (m_nGiftType == 4)
            {
                m_Client.m_PlayerBase.m_nGetGiftLevel[0] = 1;
                m_Client.m_PlayerBase.SaveGiftLevelInfo();
            }

            // Closes whichever gift window is open; both close handlers reset m_nGiftType.
            if (m_GiftInfoWin.activeSelf)
            {
                GiftWin_CloseBt_Event(gameObject, 0);
            }
            else
            {
                GiftSmall_CloseBt_Event(gameObject, 0);
            }
        }
        else if (m_Client.m_RunSdk != null)
        {
            m_Client.m_RunSdk.Order(m_GiftTemplate.m_nSdk_Id);
        }
    }

    /// <summary>
    /// Besides hiding the window, resumes the scene window if one is registered and clears the
    /// gold-priced pack flag.
    /// </summary>
    public void GiftWin_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        m_GiftInfoWin.SetActive(false);

        m_nGiftType = 0;

        if (m_Client.m_SceneWin != null)
        {
            m_Client.m_SceneWin.m_bIsPause = false;
        }

        m_bIsGoldGift = false;
    }

    /// <summary>
    /// Unlike the large window's close, this leaves m_bIsGoldGift unchanged.
    /// </summary>
    public void GiftSmall_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        m_GiftInfoSmallWin.SetActive(false);
        
        m_nGiftType = 0;
        
        if (m_Client.m_SceneWin != null)
        {
            m_Client.m_SceneWin.m_bIsPause = false;
        }
    }

    /// <summary>
    /// Renders m_GiftTemplate into one of the two gift windows, so callers must set it first. Each
    /// content slot's m_nIndex is set to its item type so a tap shows that item's tip.
    /// </summary>
    public void ShowGiftInfo()
    {
        GameObject obj = null;

        int nSlotCount;
        // More than two content entries use the large window's eight slots, for example three
        // entries fill slots 0 to 2 and hide 3 to 7; one or two entries use the small window's two
        // slots.
        if (m_GiftTemplate.m_nContent.Length > 2)
        {
            obj = m_GiftInfoWin;
            nSlotCount = 8;
        }
        else
        {
            obj = m_GiftInfoSmallWin;
            nSlotCount = 2;
        }

        obj.SetActive(true);

        UILabel label = obj.transform.Find("Info").Find("name").GetComponent<UILabel>();

        label.text =  m_GiftTemplate.m_strName;
        label = obj.transform.Find("Info").Find("info").GetComponent<UILabel>();

        // Templates 5 and 6 get fixed description text whose price depends on the SDK phone type,
        // matching the price labels in ShowGiftPanel.
        if (m_GiftTemplate.m_nId == 5 || m_GiftTemplate.m_nId == 6)
        {
            if (m_Client.m_RunSdk.GetPhoneType() == 3)
            {
                if (m_GiftTemplate.m_nId == 5)
                {
                    label.text = "购买新手礼包，原价6元，现仅需1元";
                }
                else
                {
                    label.text = "购买祝福礼包，原价6元，现仅需1元";
                }
            }
            else if (m_Client.m_RunSdk.GetPhoneType() == 2)
            {
                if (m_GiftTemplate.m_nId == 5)
                {
                    label.text = "购买新手礼包，原价6元，现仅需0.1元";
                }
                else
                {
                    label.text = "购买祝福礼包，原价6元，现仅需0.1元";
                }
            }
            else if (m_Client.m_RunSdk.GetPhoneType() == 1)
            {
                if (m_GiftTemplate.m_nId == 5)
                {
                    label.text = "购买新手礼包，原价6元，现仅需0.01元";
                }
                else
                {
                    label.text = "购买祝福礼包，原价6元，现仅需0.01元";
                }
            }
            else
            {
                label.text = m_GiftTemplate.m_strDes;
            }
        }
        else
        {
            label.text = m_GiftTemplate.m_strDes;
        }

        Transform trans = null;

        // Slot children are named 0, 1, and so on under Info; content entries beyond nSlotCount
        // are not shown.
        for (int i = 0; i < nSlotCount; i++)
        {
            trans = obj.transform.Find("Info").Find(i.ToString());
            if (m_GiftTemplate.m_nContent.Length > i)
            {
                trans.gameObject.SetActive(true);
                label = trans.Find("count").GetComponent<UILabel>();
                label.text = ""+m_GiftTemplate.m_nContent[i][1];

                // Content entries are pairs of item type and amount; type minus one indexes
                // m_strItemIcon, so types must be 1 to 11.
                trans.Find("icon").GetComponent<UISprite>().spriteName = m_strItemIcon[m_GiftTemplate.m_nContent[i][0]-1];
                trans.GetComponent<UIGameEvent>().onClick = Gift_TipBt_Event;
                // The stored item type is the index Gift_TipBt_Event receives.
                trans.GetComponent<UIGameEvent>().m_nIndex = m_GiftTemplate.m_nContent[i][0];
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }

        UISprite sprite = obj.transform.Find("Info").Find("Flag").GetComponent<UISprite>();
        sprite.spriteName = m_GiftTemplate.m_strDes_Flag;
        // The flag image changes per template, so the sprite is resized to its source size.
        sprite.MakePixelPerfect();

        sprite = obj.transform.Find("Info").Find("Buy").GetComponent<UISprite>();

        // Free templates get their own caption; GiftWin_BuyBt_Event also branches on price 0.
        if (m_GiftTemplate.m_nPrice == 0)
        {
            sprite.GetComponentInChildren<UILabel>().text = "免费获取";
        }
        else
        {
            sprite.GetComponentInChildren<UILabel>().text = m_strBtnName;
        }
    }

    //金币礼包
    public void ShowGoldGiftWin()
    {
        // Filled once in Start from the first gold template, with a fixed amount caption in place
        // of the description.
        GiftTemplate template = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[0]);

        Transform trans = m_GoldGiftWin.transform.Find("Info");

        UILabel label = trans.Find("name").GetComponent<UILabel>();
        label.text = template.m_strName;

        label = trans.Find("gold").GetComponentInChildren<UILabel>();
        label.text = "10W金币";

        label = trans.Find("prompt").GetComponent<UILabel>();
        label.text = "现仅需" + template.m_nPrice + "元";

        trans.Find("Buy").GetComponentInChildren<UILabel>().text = m_strBtnName;
    }
    public void GoldGift_BuyBt_Event(GameObject obj, int index)
    {
        // Orders the first gold template whatever m_GiftTemplate holds; if they differ,
        // BuyItemBack finds the template by SDK id.
        GiftTemplate template = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[0]);
        m_Client.m_RunSdk.Order(template.m_nSdk_Id);
    }
    public void GoldGift_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        m_GoldGiftWin.SetActive(false);
        // If the gold top-up popup was opened from the gold-priced pack, template 20 is restored
        // so the still-open pack window buys it.
        if (m_bIsGoldGift)
        {
            m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(20);
        }
    }

    //体力礼包
    public void ShowPhysicalGiftWin()
    {
        // Filled once in Start from the first stamina template; the amount comes from its first
        // content entry.
        GiftTemplate template = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[0]);

        Transform trans = m_PhysicalGiftWin.transform.Find("Info");

        UILabel label = trans.Find("name").GetComponent<UILabel>();
        label.text = template.m_strName;

        label = trans.Find("Physical").GetComponentInChildren<UILabel>();
        label.text = "恢复" + template.m_nContent[0][1] + "体力";

        label = trans.Find("prompt").GetComponent<UILabel>();
        label.text = "现仅需" + template.m_nPrice + "元";

        trans.Find("Buy").GetComponentInChildren<UILabel>().text = m_strBtnName;
    }
    public void PhysicalGift_BuyBt_Event(GameObject obj, int index)
    {
        // Orders the first stamina template whatever m_GiftTemplate holds, as the gold popup does.
        GiftTemplate template = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[0]);
        m_Client.m_RunSdk.Order(template.m_nSdk_Id);
    }
    public void PhysicalGift_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        m_PhysicalGiftWin.SetActive(false);
    }

    /// <summary>
    /// Opens the free gift with m_nGiftType 1 until m_nGetFreeGift is set, which
    /// GiftWin_BuyBt_Event does after granting it.
    /// </summary>
    public void IsShowFreeGift()
    {
        if (m_Client.m_PlayerBase.m_nGetFreeGift == 0)
        {
            m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nFreeGiftID);
            m_nGiftType = 1;
            ShowGiftInfo();
        }
    }

    /// <summary>
    /// Applies each content pair of type and amount to the player, then saves all four data groups
    /// and refreshes the labels, so a single call persists any mix of items.
    /// </summary>
    public void GetGift(GiftTemplate giftTemplate)
    {
        // Types 1 to 6 add to m_nItemsCount[type-1], for example {3,5} adds 5 to m_nItemsCount[2];
        // 7 and 8 go through UseGold and UsePhysical; 9 and 10 unlock bike slots 1 and 2; 11
        // raises the stamina cap; any other type logs an error and is skipped.
        for (int i = 0; i < giftTemplate.m_nContent.Length;i++ )
        {
            //导弹
            if (giftTemplate.m_nContent[i][0] == 1)
            {
                m_Client.m_PlayerBase.m_nItemsCount[0] += giftTemplate.m_nContent[i][1];
            }
            //技巧手套
            else if (giftTemplate.m_nContent[i][0] == 2)
            {
                m_Client.m_PlayerBase.m_nItemsCount[1] += giftTemplate.m_nContent[i][1];
            }
            //开局冲刺
            else if (giftTemplate.m_nContent[i][0] == 3)
            {
                m_Client.m_PlayerBase.m_nItemsCount[2] += giftTemplate.m_nContent[i][1];
            }
            //双倍气缸
            else if (giftTemplate.m_nContent[i][0] == 4)
            {
                m_Client.m_PlayerBase.m_nItemsCount[3] += giftTemplate.m_nContent[i][1];
            }
            //爆发增速
            else if (giftTemplate.m_nContent[i][0] == 5)
            {
                m_Client.m_PlayerBase.m_nItemsCount[4] += giftTemplate.m_nContent[i][1];
            }
            //润滑套件
            else if (giftTemplate.m_nContent[i][0] == 6)
            {
                m_Client.m_PlayerBase.m_nItemsCount[5] += giftTemplate.m_nContent[i][1];
            }
            //金币
            else if (giftTemplate.m_nContent[i][0] == 7)
            {
                m_Client.m_PlayerBase.UseGold(giftTemplate.m_nContent[i][1]);
            }
            //体力
            else if (giftTemplate.m_nContent[i][0] == 8)
            {
                m_Client.m_PlayerBase.UsePhysical(giftTemplate.m_nContent[i][1], 1);
            }
            //蓝宝龙
            else if (giftTemplate.m_nContent[i][0] == 9)
            {
                // An unlock only moves state 0 to 1; a bike in any other state keeps it, so
                // getting it again grants nothing.
                if (m_Client.m_PlayerBase.m_lMotoItems[1].m_nState == 0)
                {
                    m_Client.m_PlayerBase.m_lMotoItems[1].m_nState = 1;
                }
            }
            //川崎
            else if (giftTemplate.m_nContent[i][0] == 10)
            {
                if (m_Client.m_PlayerBase.m_lMotoItems[2].m_nState == 0)
                {
                    m_Client.m_PlayerBase.m_lMotoItems[2].m_nState = 1;
                }
            }
            //体力上线
            else if (giftTemplate.m_nContent[i][0] == 11)
            {
                m_Client.m_PlayerBase.m_nMaxPhysical += giftTemplate.m_nContent[i][1];
            }
            else
            {
                Debug.LogError("礼包出错");
            }
        }

        // Each group is saved after every grant, whatever the pack contained.
        m_Client.m_PlayerBase.SavePhysicalMax();
        m_Client.m_PlayerBase.SaveCurrency();
        m_Client.m_PlayerBase.SaveItemCount();
        m_Client.m_PlayerBase.SaveMotoItem();
        ShowCurrency();

    }

    /// <summary>
    /// Handles a completed order for the given SDK id. It closes the popup that placed the order,
    /// grants m_GiftTemplate when its SDK id matches or else the template found for the id, then
    /// runs follow-ups chosen by id and m_nGiftType.
    /// </summary>
    public void BuyItemBack(int id)
    {
        // The large gift window stays open when it holds the gold-priced pack; only the first
        // active popup in this chain is closed.
        if (m_GiftInfoWin.activeSelf && !m_bIsGoldGift)
        {
            m_GiftInfoWin.SetActive(false);
        }
        else if (m_GoldGiftWin.activeSelf)
        {
            m_GoldGiftWin.SetActive(false);
            // The gold window replaced m_GiftTemplate, so template 20 is restored before the
            // match below. This keeps the reward lookup and the later purchase aimed at the
            // gold-priced pack.
            if (m_bIsGoldGift)
            {
                m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(20);
            }
        }
        else if (m_PhysicalGiftWin.activeSelf)
        {
            m_PhysicalGiftWin.SetActive(false);
        }
        else if (m_GiftInfoSmallWin.activeSelf)
        {
            m_GiftInfoSmallWin.SetActive(false);
        }

        // An unknown id grants nothing but still runs the follow-ups below.
        if (m_GiftTemplate.m_nSdk_Id == id)
        {
            GetGift(m_GiftTemplate);
        }
        else
        {
            GiftTemplate template = m_Client.m_GiftTemplateManager.GetTemplateOfSdkID(id);

            if (template != null)
            {
                GetGift(template);
            }
        }

        // SDK ids 1 and 2 are the one-time packs: the flag is saved and the gift tab is rebuilt so
        // ShowGiftPanel hides that slot.
        if (id == 1)//新手礼包
        {
            m_Client.m_PlayerBase.m_nBuyNewGift = 1;
            m_Client.m_PlayerBase.SaveGiftInfo();
            ShowGiftPanel();
        }
        else if (id == 2)//祝福礼包
        {
            m_Client.m_PlayerBase.m_nBuyHappyGift = 1;
            m_Client.m_PlayerBase.SaveGiftInfo();
            ShowGiftPanel();
        }
        else if (id == 11 || id==10)//蓝宝龙和川崎
        {
            if (m_Client.m_MainWin != null)
            {
                m_Client.m_MainWin.BuyMotoUpdate();
            }
            else
            {
                m_Client.m_BuyItemWin.BuyMotoUpdate();
            }
        }
        else if (id == 6 && m_bIsMotoGold)//金币补充
        {
            m_bIsMotoGold = false;
            if (m_Client.m_MainWin != null)
            {
                m_Client.m_MainWin.Main_BuyBt_Event(gameObject, 0);
            }
            else
            {
                m_Client.m_BuyItemWin.Item_BuyBt_Event(gameObject, 0);
            }
        }

        // m_nGiftType 10 refreshes item counts on the item window; 11 refreshes the scene window's
        // count and resumes it.
        if (m_nGiftType == 10)
        {
            m_Client.m_BuyItemWin.UpdateItemCount(0);
        }
        else if (m_nGiftType == 11)
        {
            m_Client.m_SceneWin.ShowDaoDanCount();
            m_Client.m_SceneWin.m_bIsPause = false;
        }

        // Handled: reset as the Close buttons do, so a later purchase does not repeat it.
        m_nGiftType = 0;
    }

    /// <summary>
    /// index is the item type ShowGiftInfo stored on the slot; -1 opens no tip.
    /// </summary>
    void Gift_TipBt_Event(GameObject obj, int index)
    {
        if (index == -1)
        {
            return;
        }
        ShowTip(index);
    }

    /// <summary>
    /// An item type maps to index id-1 of the name and description arrays, for example type 8 shows
    /// entry 7.
    /// </summary>
    void ShowTip(int id)
    {
        m_TipWin.SetActive(true);
        m_TipNameLabel.text = m_strItemName[id-1];
        m_TipDesLabel.text = m_strItemDes[id-1];
    }

    void Tip_CloseBt_Event(GameObject obj, int index)
    {
        m_TipWin.SetActive(false);
    }

    /// <summary>
    /// Returns 1 from 08:00 up to 17:59 local time and 2 otherwise, for example 18:00 gives 2.
    /// </summary>
    public int GetDateType()
    {
        DateTime now = DateTime.Now;
        if (now.Hour >= 8 && now.Hour < 18)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    /// <summary>
    /// Shows the id drawn earlier, then draws the next one, so each click shows the previous draw
    /// and the same gift can come up again.
    /// </summary>
    public void Main_ShowGiftBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftId);
        ShowGiftInfo();
        m_nGiftId = m_n20RMBGift[UnityEngine.Random.Range(0, m_n20RMBGift.Length)];
    }

    /// <summary>
    /// Runs from Start and every time ShowPublic shows the panel, so the next gift is redrawn each
    /// time and the button caption is reset.
    /// </summary>
    public void IsShowGiftBtn()
    {
        m_nGiftId = m_n20RMBGift[UnityEngine.Random.Range(0, m_n20RMBGift.Length)];

        UILabel label = m_GiftObj.GetComponentInChildren<UILabel>();
        label.text = "点我";
    }

}
