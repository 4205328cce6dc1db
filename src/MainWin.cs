/*
 * Runs the main menu screen. On Awake it registers itself with the Client singleton. On Start it
 * finds its panels and buttons under MainPanel, wires their click handlers and shows the bike that
 * PlayerBase marks as current. Paging through PlayerBase's bike list shows each bike's UI model,
 * name and description, and then either selects the bike or offers to unlock it. Start records the
 * chosen bike, saves it and opens the map window. Gold purchases and the settings, about, help and
 * more-games panels are handled here too, while gift dialogs and the currency display go through
 * the Client's PublicWin.
 */
using UnityEngine;

public class MainWin : MonoBehaviour 
{
	public Client				m_Client;					//客户端

	public GameObject			m_Win;						//主界面
	
	//---------------------------------
	public float				m_nLeft;					//摩托左边
	public float				m_nTop;						//摩托上边
	public GameObject			m_MotoNodeObj;				//摩托显示坐标
	public int					m_nCurrentMotoIndex;		//当前摩托位置
	public GameObject			m_StartBtn;					//开始按钮
	public GameObject			m_LockBtn;					//购买按钮

	//-----------------------------
	public GameObject			m_SetWin;					//设置界面
	public GameObject			m_AboutWin;					//关于界面

	public GameObject			m_HelpWin;					//帮助界面

	//---------------------------
	public GameObject			m_GiftObj;					//主窗口的
	public GiftTemplate			m_GiftTemplate;
	public int					m_nGiftType;				//礼包类型 1新手 2每日

	public int					m_nNewGiftID = 5;			//新手礼包id
	public int					m_nHappyGiftID = 6;			//每日礼包ID

	public GameObject			m_MoreGameObj;				//更多游戏

	public UILabel				m_MotoDes;					//摩托车描述

	private MainWin()
	{
	}

	// Use this for initialization
	void Awake()
	{
		m_Client = Client.GetInstance();
		m_Client.m_MainWin = this;

		// These values come from the screen size and the client ratio. For example, on a 1280x720
		// screen with ratio 1, m_nLeft is -640 and m_nTop is 360 - 158.4 = 201.6.
		m_nLeft = -(Screen.width * 0.5f) * m_Client.m_nRatio;
		m_nTop = (Screen.height * 0.5f - Screen.height * 0.22f) * m_Client.m_nRatio;
	}

	void Start () 
	{
		m_Win = GameObject.Find("MainPanel");
		m_StartBtn	=m_Win.transform.Find("start").gameObject;
		m_SetWin	=m_Win.transform.Find("SetPanel").gameObject;
		m_GiftObj	=m_Win.transform.Find("gift").gameObject;
		m_AboutWin	=m_Win.transform.Find("AboutPanel").gameObject;
		m_MoreGameObj=m_Win.transform.Find("more").gameObject;
		m_HelpWin   =m_Win.transform.Find("HelpPanel").gameObject;

		m_MotoDes	=m_Win.transform.Find("MotoDes").GetComponent<UILabel>();

		m_LockBtn=m_Win.transform.Find("lock").gameObject;

		m_Client.m_PublicWin.ShowReturnBtn();
		

		m_MotoNodeObj = m_Win.transform.Find("moto").gameObject;
		// Opens on the bike the player last used. The saved index must be within m_lMotoItems.
		m_nCurrentMotoIndex = m_Client.m_PlayerBase.m_nCurrentMotoIndex;
		ShowMoto(m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);

		// The more-games button is shown only when the SDK reports a count above zero.
		if(m_Client.m_RunSdk.GetMoreGame() > 0)
		{
			m_MoreGameObj.SetActive(true);
		}
		else
		{
			m_MoreGameObj.SetActive(false);
		}

		WinEvent();
		ShowAboutInfo();
		
		// Sub-panels are hidden only after WinEvent has found them. Transform.Find does not
		// return inactive children of an inactive parent, so hiding them earlier would break the
		// lookups.
		m_SetWin.SetActive(false);
		m_AboutWin.SetActive(false);
		m_HelpWin.SetActive(false);
		m_GiftObj.SetActive(false);
		m_LockBtn.SetActive(false);
	}
	
	//按钮消息挂接
	void WinEvent()
	{
		//开始
		m_Win.transform.Find("start").GetComponent<UIGameEvent>().onClick = Main_StartBt_Event;
		m_Win.transform.Find("lock").GetComponent<UIGameEvent>().onClick = Main_BuyBt_Event;
		m_Win.transform.Find("set").GetComponent<UIGameEvent>().onClick = Main_SetBt_Event;
		m_Win.transform.Find("shop").GetComponent<UIGameEvent>().onClick = Main_ShopBt_Event;
		m_Win.transform.Find("about").GetComponent<UIGameEvent>().onClick = Main_AboutBt_Event;
		m_Win.transform.Find("help").GetComponent<UIGameEvent>().onClick = Main_HelpBt_Event;
		m_MoreGameObj.GetComponent<UIGameEvent>().onClick = Main_MoreBt_Event;
		m_Win.transform.Find("back").GetComponent<UIGameEvent>().onClick = Main_BackBt_Event;
		m_Win.transform.Find("font").GetComponent<UIGameEvent>().onClick = Main_FrontBt_Event;

		m_SetWin.transform.Find("set").Find("Close").GetComponent<UIGameEvent>().onClick = SetPanel_CloseBt_Event;

		m_AboutWin.transform.Find("about").Find("Close").GetComponent<UIGameEvent>().onClick = About_CloseBt_Event;
		
		// The Set panel's controls sit under its "set" child. Music and Sound share one handler
		// and are told apart by m_nIndex: 0 for music, 1 for sound.
		UIGameEvent gameEvent = null;
		gameEvent = m_SetWin.transform.Find("set").Find("Music").GetComponent<UIGameEvent>();
		gameEvent.onClick = SetPanel_SetBt_Event;
		gameEvent.m_nIndex = 0;

		gameEvent = m_SetWin.transform.Find("set").Find("Sound").GetComponent<UIGameEvent>();
		gameEvent.onClick = SetPanel_SetBt_Event;
		gameEvent.m_nIndex = 1;
		
		m_GiftObj.GetComponent<UIGameEvent>().onClick = Main_ShowGiftBt_Event;

		//帮助
		m_HelpWin.transform.Find("help").Find("Close").GetComponent<UIGameEvent>().onClick = Help_CloseBt_Event;

	}

	void Update () 
	{
	}
	
	void OnDestroy()
	{
		// Clears the Client's back-reference so that m_MainWin no longer points at this destroyed
		// component.
		m_Client.m_MainWin = null;
	}
	
	//显示摩托车
	void ShowMoto(MotoItem motoItem)
	{
		ClearMotoModel();
		LoadMoto(motoItem.m_Template.m_strUimesh, m_MotoNodeObj);

		m_Client.m_PublicWin.ShowMotoName(motoItem);

		// State 0 shows the lock sprite. State 1 makes the bike current just by browsing to it:
		// the previously current entry drops back to 1 and this one becomes 2. The new index is
		// written into PlayerBase here but only saved on start or purchase.
		if(motoItem.m_nState == 0)
		{
			m_StartBtn.GetComponent<UISprite>().spriteName = "Main_lock_bt";
		}
		else if(motoItem.m_nState == 1)
		{
			m_Client.m_PlayerBase.m_lMotoItems[m_Client.m_PlayerBase.m_nCurrentMotoIndex].m_nState = 1;
			m_Client.m_PlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
			motoItem.m_nState = 2;
			m_StartBtn.GetComponent<UISprite>().spriteName = "Main_Start_Bt";
		}
		else
		{			
			m_StartBtn.GetComponent<UISprite>().spriteName = "Main_Start_Bt";
		}

		m_MotoDes.text = motoItem.m_Template.m_strDes;
	}

	//开始
	public void Main_StartBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		MotoItem motoItem = m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
		// A locked bike opens a purchase offer through PublicWin instead of starting. The bike at
		// index 2 gets template 15 and any other locked bike gets template 14.
		if(motoItem.m_nState == 0)
		{
			if(m_nCurrentMotoIndex == 2)
			{
				//购买摩托车界面
				m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(15);
				m_Client.m_PublicWin.ShowGiftInfo();
			}
			else
			{
				m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(14);
			}
			
			m_Client.m_PublicWin.ShowGiftInfo();
		}
		else
		{
			m_Client.m_PlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
			
			m_Client.ShowMapWindow();
			m_Client.m_PlayerBase.SaveMotoItem();

			// When the SDK popup order is 1, a random gift offer follows. If GetDateType() is 1
			// the id comes from m_n10RMBGift, otherwise from m_n20RMBGift. Random.Range with int
			// bounds excludes the upper bound, so a 3-entry list yields index 0, 1 or 2.
			if(m_Client.m_RunSdk.GetPopupOrder() == 1)
			{
				int giftId = 0;
				if(m_Client.m_PublicWin.GetDateType() == 1)
				{
					giftId = m_Client.m_PublicWin.m_n10RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n10RMBGift.Length)];
				}
				else
				{
					giftId = m_Client.m_PublicWin.m_n20RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
				}
				m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(giftId);
				m_Client.m_PublicWin.ShowGiftInfo();
			}
		}
	}

	//买摩托车
	public void Main_BuyBt_Event(GameObject obj, int index)
	{	
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		MotoItem motoItem = m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
		// The purchase goes through only when gold covers m_nDiamond_Price. In that case UseGold
		// receives the negated price, currency and bike states are saved, and the display is
		// refreshed. Otherwise m_bIsMotoGold is set and gift template 10 is shown.
		if(m_Client.m_PlayerBase.m_nGold >= motoItem.m_Template.m_nDiamond_Price)
		{
			BuyMotoUpdate();
			m_Client.m_PlayerBase.UseGold(-motoItem.m_Template.m_nDiamond_Price);
			m_Client.m_PlayerBase.SaveCurrency();	
			m_Client.m_PlayerBase.SaveMotoItem();
			m_Client.m_PublicWin.ShowCurrency();
		}	
		else
		{
			m_Client.m_PublicWin.m_bIsMotoGold = true;
			m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(10);
			m_Client.m_PublicWin.ShowGiftInfo();
		}
	}

	/// <summary>
	/// Makes the browsed bike current. The demotion to state 1 must read PlayerBase's old index
	/// before that index is overwritten. After that, the browsed entry becomes state 2.
	/// </summary>
	public void BuyMotoUpdate()
	{
		m_StartBtn.GetComponent<UISprite>().spriteName = "Main_Start_Bt";
		m_Client.m_PlayerBase.m_lMotoItems[m_Client.m_PlayerBase.m_nCurrentMotoIndex].m_nState = 1; 
		m_Client.m_PlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
		m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nState = 2;
	}
	
	public void Main_SetBt_Event(GameObject obj, int index)
	{	
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		
		m_SetWin.SetActive(true);
		ShowSetPanel();
	}
	
	public void Main_ShopBt_Event(GameObject obj, int index)
	{		
		// Opens the shop by reusing PublicWin's gift handler with the gift object under GoldList
		// and index 0. No click sound is played here.
		m_Client.m_PublicWin.ShopPanel_GiftBt_Event(m_Client.m_PublicWin.m_ShopWin.transform.Find("GoldList").Find("gift").gameObject,0);
	}
	
	//向左
	void Main_FrontBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		// Steps back and wraps around: with three bikes, index 0 goes to 2.
		m_nCurrentMotoIndex--;
		if(m_nCurrentMotoIndex == -1)
		{
			m_nCurrentMotoIndex = m_Client.m_PlayerBase.m_lMotoItems.Count - 1;
		}
		
		ShowMoto(m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);
	}
	
	//向右
	void Main_BackBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		
		// Steps forward and wraps around: with three bikes, index 2 goes to 0.
		m_nCurrentMotoIndex++;
		if(m_nCurrentMotoIndex == m_Client.m_PlayerBase.m_lMotoItems.Count)
		{
			m_nCurrentMotoIndex = 0;
		}
		
		ShowMoto(m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);
	}
	
	public void ClearMotoModel()
	{
		for(int i = 0; i < m_MotoNodeObj.transform.childCount; i++)
		{
			GameObject.Destroy(m_MotoNodeObj.transform.GetChild(0).gameObject);	
		}	
	}
	
	/// <summary>
	/// Loads the prefab from Resources under "Perfabs/"; for example, ui_moto1 becomes
	/// Perfabs/ui_moto1. It then instantiates the prefab under that name, parents it to father and
	/// resets its local position, rotation and scale so it sits at the node's origin.
	/// </summary>
	public static GameObject LoadMoto(string name, GameObject father)
	{
		string strPath = "Perfabs/" + name; 
		GameObject prefab = Resources.Load(strPath) as GameObject;
		GameObject motoObj = Instantiate(prefab) as GameObject;
		motoObj.name = name;
		
		motoObj.transform.parent = father.transform;
		motoObj.transform.localPosition = new Vector3(0, 0, 0);
		motoObj.transform.localEulerAngles = new Vector3(0, 0, 0);
		motoObj.transform.localScale = new Vector3(1, 1, 1);
		
		return motoObj;	
	}
	
	//显示设置界面
	public void ShowSetPanel()
	{

		// Each label's parent is moved to x 37 when on and x 120 when off, at y 50 for music and y
		// -38 for sound. Music is also resumed or paused here, so redrawing the panel applies the
		// saved setting.
		UILabel label = m_SetWin.transform.Find("set").Find("Music").GetComponentInChildren<UILabel>();
		if(SoundManger.isMusicEnabled)
		{
			label.text 			= "开";
			label.transform.parent.localPosition = new Vector3(37, 50, 0);
			SoundManger.resumeMusic();
		}
		else
		{
			label.text 			= "关";
			label.transform.parent.localPosition = new Vector3(120, 50, 0);
			SoundManger.pauseMusic();
		}

		label = m_SetWin.transform.Find("set").Find("Sound").GetComponentInChildren<UILabel>();
		if(SoundManger.isButtonSound)
		{
			label.text 			= "开";
			label.transform.parent.localPosition = new Vector3(37, -38, 0);
		}
		else
		{
			label.text 			= "关";
			label.transform.parent.localPosition = new Vector3(120, -38, 0);
		}

		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
	}

	public void SetPanel_CloseBt_Event(GameObject obj, int index)
	{	
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		m_SetWin.SetActive(false);	
	}

	public void SetPanel_SetBt_Event(GameObject obj, int index)
	{
		// index is the m_nIndex set in WinEvent: 0 flips music, and any other value flips button
		// sound. The flags are saved and the panel is redrawn.
		if(index == 0)
		{
			SoundManger.isMusicEnabled =! SoundManger.isMusicEnabled;
		}
		else
		{
			SoundManger.isButtonSound = !SoundManger.isButtonSound;
		}
		
		SoundManger.SaveEnable();
		ShowSetPanel();
	}

	//主窗口礼包
	public void Main_ShowGiftBt_Event(GameObject obj,int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);

		// Passes on whatever template IsShowGiftBtn last stored, so IsShowGiftBtn must have run
		// first.
		m_Client.m_PublicWin.m_GiftTemplate = m_GiftTemplate;
		m_Client.m_PublicWin.ShowGiftInfo();
	}

	//显示礼物按钮
	public void IsShowGiftBtn()
	{
		// Draws a random id from m_n20RMBGift, caches its template for the gift button and writes
		// the template's name onto the button label.
		int id = m_Client.m_PublicWin.m_n20RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
		m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(id);
		
		UILabel label = m_GiftObj.GetComponentInChildren<UILabel>();
		label.text = m_GiftTemplate.m_strName;
	}

	//关于
	void Main_AboutBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		m_AboutWin.SetActive(true);
	}
	
	void About_CloseBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		m_AboutWin.SetActive(false);	
	}
	
	void ShowAboutInfo()
	{
		// Fills the about text from the SDK once, during Start.
		string des = m_Client.m_RunSdk.GetCompanyDesc();

		m_AboutWin.transform.Find("about").Find("info").GetComponent<UILabel>().text = des;
	}

	void Main_MoreBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		m_Client.m_RunSdk.MoreGame();
	}

	//帮助
	void Main_HelpBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		m_HelpWin.SetActive(true);	
	}
	
	void Help_CloseBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 1);
		m_HelpWin.SetActive(false);	
	}
}
