/*
 * Runs a simpler bike picker on MotoChangePanel. It registers itself with the Client, pages
 * through PlayerBase's bike list and shows each bike's name through PublicWin. It shows either a
 * buy button or a start button depending on whether the bike is locked. Buying spends gold and
 * saves; starting makes the picked bike current, saves it and opens the battle window.
 */
using UnityEngine;

public class MotoChangeWin : MonoBehaviour 
{
	private Client			m_Client;						//客户端
	
	private GameObject 		m_Win;							//窗口obj
	

	private GameObject		m_StartGameBtn;					//开始游戏
	private GameObject		m_BuyMotoBtn;					//购买摩托车
	
	private int				m_nCurrentMotoIndex;			//当前摩托位置
	
	void Awake () 
	{
		m_Client = Client.GetInstance();
		m_Client.m_MotoChangeWin = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_Win = GameObject.Find("MotoChangePanel");
		
		m_StartGameBtn = m_Win.transform.Find("StarGame").gameObject;
		m_BuyMotoBtn = m_Win.transform.Find("Buy").gameObject;
		
		// Always opens on the first bike rather than the saved current one.
		m_nCurrentMotoIndex = 0;
		ShowMoto();
		WinEvent();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	//按钮消息挂接
	void WinEvent()
	{
		//左右
		m_Win.transform.Find("back").GetComponent<UIGameEvent>().onClick = MotoChange_BackBt_Event;
		m_Win.transform.Find("font").GetComponent<UIGameEvent>().onClick = MotoChange_FrontBt_Event;
		
		m_StartGameBtn.GetComponent<UIGameEvent>().onClick = MotoChange_StartGameBt_Event;
		m_BuyMotoBtn.GetComponent<UIGameEvent>().onClick = MotoChange_BuyBt_Event;
	}
	
	//显示摩托车
	void ShowMoto()
	{
		MotoItem motoItem = m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
		m_Client.m_PublicWin.ShowMotoName(motoItem);

		// A locked bike (state 0) shows only the buy button. Every other state shows only the
		// start button.
		if(motoItem.m_nState == 0)
		{
			m_StartGameBtn.SetActive(false);
			m_BuyMotoBtn.SetActive(true);
		}
		else
		{
			m_StartGameBtn.SetActive(true);
			m_BuyMotoBtn.SetActive(false);
		}
	}
	
	//向左
	void MotoChange_FrontBt_Event(GameObject obj, int index)
	{
		// Steps back and wraps around to the last index when it passes the first.
		m_nCurrentMotoIndex--;
		if(m_nCurrentMotoIndex == -1)
		{
			m_nCurrentMotoIndex = m_Client.m_PlayerBase.m_lMotoItems.Count - 1;
		}
		
		ShowMoto();
	}
	
	//向右
	void MotoChange_BackBt_Event(GameObject obj, int index)
	{
		m_nCurrentMotoIndex++;
		if(m_nCurrentMotoIndex == m_Client.m_PlayerBase.m_lMotoItems.Count)
		{
			m_nCurrentMotoIndex = 0;
		}
		
		ShowMoto();
	}

	//开始过关
	void MotoChange_StartGameBt_Event(GameObject obj, int index)
	{
		// Hands the picked bike on as the current one and saves it, then starts the race and hides
		// the shared public UI.
		m_Client.m_PlayerBase.m_lMotoItems[m_Client.m_PlayerBase.m_nCurrentMotoIndex].m_nState = 1;
		m_Client.m_PlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
		m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nState = 2;
		m_Client.m_PlayerBase.SaveMotoItem();
		m_Client.ShowBattleWindow();
		m_Client.m_PublicWin.ShowPublic(false);
	}

	//购买
	void MotoChange_BuyBt_Event(GameObject obj, int index)
	{
		MotoItem motoItem = m_Client.m_PlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
		// With enough gold the bike becomes state 1 (owned but not current), UseGold receives the
		// negated price and both saves run. ShowMoto then swaps in the start button. Otherwise
		// gift template 10 is offered.
		if(m_Client.m_PlayerBase.m_nGold >= motoItem.m_Template.m_nDiamond_Price)
		{
			motoItem.m_nState = 1;
			m_Client.m_PlayerBase.UseGold(-motoItem.m_Template.m_nDiamond_Price);
			m_Client.m_PlayerBase.SaveCurrency();
			m_Client.m_PlayerBase.SaveMotoItem();
			m_Client.m_PublicWin.ShowCurrency();
			ShowMoto();
		}
		else
		{
			m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(10);
			m_Client.m_PublicWin.ShowGiftInfo();
		}
	}
}
