/*
 * Runs the pre-race window, where the player buys items with gold, browses bikes, buys locked
 * bikes and starts a race. Awake registers the window on the Client singleton. Start looks up the
 * panel's children, fills the item list, shows the player's current bike and wires the buttons.
 * Browsing wraps around PlayerBase's bike list, and showing an owned bike makes it the current
 * one. Purchases check gold, change PlayerBase and save through it, then refresh the currency and
 * count labels. A shortfall of gold or stamina opens a PublicWin prompt instead.
 */
using UnityEngine;

public class UiBuyItemWin : MonoBehaviour
{
    private Client m_Client;
    private GameObject m_Win;
    private GameObject m_StartBtn;
    public GameObject m_LockBtn;
    public int m_nCurrentMotoIndex;//当前摩托的下标
    private GameObject m_MotoNode;//摩托的节点
    /// <summary>
    /// Gift template id that the first item's buy button opens instead of charging gold.
    /// </summary>
    private int m_nDaoDanID=19;

    void Awake()
    {
        m_Client = Client.GetInstance();
        // Stored on the Client singleton so that code holding the Client can reach this window.
        m_Client.m_BuyItemWin = this;
    }

    void Start()
    {
        m_Win = GameObject.Find("BuyItemPanel");
        m_MotoNode = m_Win.transform.Find("moto").gameObject;
        m_StartBtn = m_Win.transform.Find("StarGame").gameObject;
        m_LockBtn = m_Win.transform.Find("lock").gameObject;

        ShowItemList();
        // Browsing starts at the player's current bike. The lookups above must run first because
        // ShowMoto uses m_MotoNode and m_StartBtn.
        m_nCurrentMotoIndex = m_Client.m_PlayerBase.m_nCurrentMotoIndex;
        ShowMoto(m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);
        WinEvent();
        // The lock button starts hidden, but its click handler Item_BuyBt_Event is still wired
        // above.
        m_LockBtn.SetActive(false);
    }

    private void WinEvent() 
    {
        m_Win.transform.Find("StarGame").GetComponent<UIGameEvent>().onClick = BuyItem_StartGameBt_Event;
        m_Win.transform.Find("back").GetComponent<UIGameEvent>().onClick = Main_BackBt_Event;
        m_Win.transform.Find("font").GetComponent<UIGameEvent>().onClick = Main_FrontBt_Event;
        m_Win.transform.Find("lock").GetComponent<UIGameEvent>().onClick = Item_BuyBt_Event;
    }

    private void BuyItem_StartGameBt_Event(GameObject obj,int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);

		MotoItem motoItem = m_Client.m_PlayerBase.m_lMotoItems [m_nCurrentMotoIndex];
        // A locked bike (state 0) opens its own gift window (index 2: 15, otherwise 14) instead of
        // starting a race. An owned bike still needs at least PHYSICAL_REDUCE stamina.
        if (motoItem.m_nState == 0)
        {
			m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate (m_nCurrentMotoIndex == 2 ? 15 : 14);
            m_Client.m_PublicWin.ShowGiftInfo();
		}else
        {
            if (m_Client.m_PlayerBase.m_nPhysical >= Comm.PHYSICAL_REDUCE)
            {
                m_Client.m_LoadWin.SetActive(true);
			    m_Client.ShowBattleWindow();
                m_Client.m_PublicWin.ShowPublic(false);

            }else
            {
                m_Client.m_PublicWin.UIPublic_PhysicalBt_Event(gameObject, 0);
            }
		}

    }
	void Update(){
	}

    /// <summary>
    /// Fills one row for each entry in Comm.ITEM_PRICE. Rows are found by their index as a name
    /// ("0", "1", …), so the panel needs that many rows and m_nItemsCount needs at least as many
    /// entries. Each Buy button keeps its row index in m_nIndex, which arrives as the index
    /// argument of BuyItem_BuyBt_Event.
    /// </summary>
    private void ShowItemList()
    {
        Transform itemList = m_Win.transform.Find("List").Find("ItemList");
        Transform child = null;
        UILabel label ;
        UIGameEvent eventObj ;

        for (int i = 0; i < Comm.ITEM_PRICE.Length; i++)
        {
            child = itemList.Find(i.ToString());
            label = child.Find("count").GetComponent<UILabel>();
            label.text = m_Client.m_PlayerBase.m_nItemsCount[i].ToString();

            label = child.Find("const").GetComponent<UILabel>();
            label.text=Comm.ITEM_PRICE[i].ToString();
            eventObj = child.Find("Buy").GetComponent<UIGameEvent>();
            eventObj.onClick = BuyItem_BuyBt_Event;
            eventObj.m_nIndex = i;
        }
    }

    /// <summary>
    /// Replaces the bike model under m_MotoNode and sets the start button by state. State 0 shows
    /// the lock sprite, and any other state shows the start sprite.
    /// </summary>
    private void ShowMoto(MotoItem motoItem)
    {
        //清空之前的显示
        ClearMotoModel();

        MainWin.LoadMoto(motoItem.m_Template.m_strUimesh, m_MotoNode);
        m_Client.m_PublicWin.ShowMotoName(motoItem);
        //解锁状态才显示出来为启动
        if (motoItem.m_nState ==0)
        {
            m_StartBtn.GetComponent<UISprite>().spriteName = "Main_lock_bt";
            
        }else if(motoItem.m_nState == 1)
        {
            // Showing an owned bike (state 1) makes it current: the previous current bike drops
            // back to 1 and this one becomes 2. Example: bike 0 is current in state 2 and the
            // player browses to bike 1 in state 1. Bike 0 becomes 1, the current index becomes 1
            // and bike 1 becomes 2. No save is called here.
            m_Client.m_PlayerBase.m_lMotoItems[m_Client.m_PlayerBase.m_nCurrentMotoIndex].m_nState = 1;
            m_Client.m_PlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
            motoItem.m_nState = 2;
            
            m_StartBtn.GetComponent<UISprite>().spriteName = "Main_Start_Bt";
        }else
        {
            m_StartBtn.GetComponent<UISprite>().spriteName = "Main_Start_Bt";
        }
    }

    /// <summary>
    /// Refreshes only the count label of row index, finding the row by the same name scheme as
    /// ShowItemList.
    /// </summary>
    public  void UpdateItemCount(int index)
    {
        m_Win.transform.Find("List").Find("ItemList").Find(index.ToString()).Find("count").GetComponent<UILabel>().text = m_Client.m_PlayerBase.m_nItemsCount[index].ToString();
    }

    private void BuyItem_BuyBt_Event(GameObject obj, int index)
    {
        Debug.Log(index);

        // Item 0 is not sold for gold. It opens the gift window for template m_nDaoDanID with gift
        // type 10 and returns without changing any count.
        if (index == 0)
        {
            SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
            m_Client.m_PublicWin.m_nGiftType = 10;
            m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nDaoDanID);
            m_Client.m_PublicWin.ShowGiftInfo();
            return;
        }


        //判断钱是否够
        if (m_Client.m_PlayerBase.m_nGold >= Comm.ITEM_PRICE[index])
        {
            SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
            // The count is incremented and saved first. UseGold then receives the negated price
            // and the currency is saved, and finally the currency and count labels refresh.
            m_Client.m_PlayerBase.m_nItemsCount[index]++;
            m_Client.m_PlayerBase.SaveItemCount(); 
            m_Client.m_PlayerBase.UseGold(-Comm.ITEM_PRICE[index]);
            m_Client.m_PlayerBase.SaveCurrency();

            m_Client.m_PublicWin.ShowCurrency(); 
            UpdateItemCount(index); 
        }
        else
        {
            Debug.LogWarning("金币不够"); 
			
		    // When gold is short, the gold prompt opens and no count or gold changes.
		    m_Client.m_PublicWin.UIPublic_GoldBt_Event(gameObject, 0);
        }
    }

    /// <summary>
    /// Steps to the previous bike and wraps from the first to the last. With 3 bikes, index 0 goes
    /// to -1 and then to 2.
    /// </summary>
    private void Main_FrontBt_Event(GameObject obj, int index) 
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
        m_nCurrentMotoIndex--;
        if (m_nCurrentMotoIndex == -1)
        {
            m_nCurrentMotoIndex = m_Client.m_PlayerBase.m_lMotoItems.Count - 1;
        }
         ShowMoto(m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);  
    }

    /// <summary>
    /// Steps to the next bike and wraps from the last back to 0. With 3 bikes, index 2 goes to 3
    /// and then to 0.
    /// </summary>
    private void Main_BackBt_Event(GameObject obj, int index) 
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
        m_nCurrentMotoIndex++;
        if (m_nCurrentMotoIndex == m_Client.m_PlayerBase.m_lMotoItems.Count)
        {
            m_nCurrentMotoIndex = 0;
        }
        ShowMoto(m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex]); 
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount does not shrink during
    /// this loop and every child is visited.
    /// </summary>
    public void ClearMotoModel()
    {
        for (int i = 0; i < m_MotoNode.transform.childCount; i++)
        {
            Destroy(m_MotoNode.transform.GetChild(i).gameObject);
        }

    }

    /// <summary>
    /// Buys the bike being browsed, comparing m_nGold with the bike's m_nDiamond_Price. On success
    /// the bike becomes current through BuyMotoUpdate before the gold is spent, and both the
    /// currency and the bike list are saved. Otherwise m_bIsMotoGold is set and gift template 10
    /// opens.
    /// </summary>
    public void Item_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);
        //获取要购买的物品
        MotoItem buyMotoItem = m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex];

        //判断钱是否够
        if (m_Client.m_PlayerBase.m_nGold >= buyMotoItem.m_Template.m_nDiamond_Price)
        {
            BuyMotoUpdate();
            m_Client.m_PlayerBase.UseGold(-buyMotoItem.m_Template.m_nDiamond_Price);
            //购买完保存摩托
            m_Client.m_PlayerBase.SaveCurrency();
            m_Client.m_PlayerBase.SaveMotoItem();
            m_Client.m_PublicWin.ShowCurrency(); 
        }
        else
        {
			m_Client.m_PublicWin.m_bIsMotoGold = true;//用于本界面显示
			m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(10);	
            m_Client.m_PublicWin.ShowGiftInfo();      
        }
    }

    //更换当前车的信息
    public void BuyMotoUpdate()
    {
		// Performs the same current-bike swap as ShowMoto's state 1 branch and also switches the
		// start sprite. The old current bike is set to 1 before the index moves. With those two
		// steps swapped, the newly bought bike would be set to 1 and then 2, and the old bike
		// would keep state 2.
		m_StartBtn.GetComponent<UISprite> ().spriteName = "Main_Start_Bt";

        m_Client.m_PlayerBase.m_lMotoItems[m_Client.m_PlayerBase.m_nCurrentMotoIndex].m_nState = 1;
        m_Client.m_PlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
        m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nState = 2;
    }

}
