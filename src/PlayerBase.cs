/*
 * Holds one player's saved progress and moves it to and from Unity PlayerPrefs. PlayerBase keeps
 * currencies, stamina, item counts, gift flags, moto items and level records. Init loads all of
 * them, seeding moto items and levels on first run, then loads the stamina cap and brings stamina
 * up to date from the saved clock. Read methods pull values from PlayerPrefs and matching Save
 * methods write them back under the same keys, while the Use methods change only memory. MotoItem
 * and LevelItem store each record as one comma-separated string through ToString and Set, and
 * attach their templates from the Client singleton's managers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerBase
{
	public int m_nGold = 0; 				//金币
	public int m_nDiamond = 0;  	//钻石
	public int m_nStar = 0;  			//星
	public int m_nPhysical = 0;  	//体力
	
	public int m_nCurrentMotoIndex = 0;  					//当前已穿赛车
	public int m_nChangerMapIndex = 0;  					//当前地图id
	/// <summary>
	/// Sized by ReadItemCount to Comm.ITEM_PRICE.Length and null until then, so SaveItemCount must
	/// not run first.
	/// </summary>
	public int[] m_nItemsCount = null; 		//当前拥有的道具数量
	
	public List<MotoItem> m_lMotoItems = new List<MotoItem>();
	public List<LevelItem> m_lLevelItems = new List<LevelItem>();
	/// <summary>
	/// Seconds since the base time used by SaveTime. A value of 0 means no stamina timestamp has
	/// been saved yet, which EnergyInit treats as a first run.
	/// </summary>
	public int m_nGetPhysicalTime = 0;    //上次领取体力时间（距离1970）
	public int m_nMaxPhysical = 0;     //上限体力
	public int m_nGetFreeGift = 0;      //是否领取了免费大礼包
	public int m_nBuyNewGift = 0;       //是否购买了新手礼包
	public int m_nBuyHappyGift = 0;      //是否购买了祝福礼包
	/// <summary>
	/// Six flags, loaded and saved by index through ReadGiftLevelInfo and SaveGiftLevelInfo.
	/// </summary>
	public int[] m_nGetGiftLevel;      //是否领取了过关礼品
	
	/// <summary>
	/// 加载玩家数据
	/// </summary>
	public void Init ()
	{
		// These reads run before the first-run check, so currencies, item counts and gift flags
		// come from PlayerPrefs, or their defaults, on every start.
		ReadCurrency ();
		ReadItemCount ();
		ReadGiftInfo ();
		ReadGiftLevelInfo ();
		// moto_init is set to 1 at once, so the seeding branch runs only while that key is 0 or
		// absent. SaveMotoItem and SaveMapLevel then write the seeded lists so the load branch
		// finds them next time.
		if (PlayerPrefs.GetInt ("moto_init", 0) == 0) {
			PlayerPrefs.SetInt ("moto_init", 1);
			
			MotoItem item1 = new MotoItem ();
			item1.m_nID = 1;
			// State 2 marks the equipped moto item, matching m_nCurrentMotoIndex = 0 below and
			// what the load branch looks for.
			item1.m_nState = 2;
			item1.InitTemplate ();
			m_lMotoItems.Add (item1);
			
			MotoItem item2 = new MotoItem ();
			item2.m_nID = 2;
			item2.m_nState = 0;
			item2.InitTemplate ();
			m_lMotoItems.Add (item2);
			
			MotoItem item3 = new MotoItem ();
			item3.m_nID = 3;
			item3.m_nState = 0;
			item3.InitTemplate ();
			m_lMotoItems.Add (item3);
			
			m_nCurrentMotoIndex = 0;
			
			// Creates one LevelItem per road template, all in state 2, the locked state that
			// IsOpenNextLevel turns into 0. Client's road templates must already be loaded, and
			// there must be at least one, or the [0] index below throws.
			for (int i = 0; i < Client.GetInstance ().m_RoadTemplateManager.m_List.Count; i++) {
				LevelItem item = new LevelItem ();
				item.m_nID = ((RoadTemplate)Client.GetInstance ().m_RoadTemplateManager.m_List [i]).m_nId;
				item.m_nState = 2;
				item.m_nTime = 0;
				item.m_nFinishFlag = 0;
				item.InitTemplate ();
				m_lLevelItems.Add (item);
			}
			m_lLevelItems [0].m_nState = 0;    //第一关为开启状态
			SaveMotoItem ();
			SaveMapLevel ();
		} else {
			int count = PlayerPrefs.GetInt ("moto_item_count", 0);
			for (int i = 0; i < count; ++i) {
				MotoItem item = new MotoItem ();
				// Reads each record under the same key prefix SaveMotoItem writes. A missing key
				// gives an empty string, which splits into one part, so Set logs an error.
				string[] value = PlayerPrefs.GetString ("moto_item_" + i).Split (',');
				item.Set (value);
				item.InitTemplate ();
				m_lMotoItems.Add (item);
				// If several items have state 2, the last one wins; if none does, the index stays
				// 0.
				if (item.m_nState == 2) {   //当前已穿上的赛车
					m_nCurrentMotoIndex = i;
				}
			}
			count = PlayerPrefs.GetInt ("moto_levelItem_count", 0);
			for (int i = 0; i < count; ++i) {
				LevelItem item = new LevelItem ();
				// The key has no underscore before the index, matching SaveMapLevel; the two must
				// change together.
				string[] value = PlayerPrefs.GetString ("moto_levelItem" + i).Split (',');
				item.Set (value);
				item.InitTemplate ();
				m_lLevelItems.Add (item);
			}
		}
		// The cap must load before EnergyInit because UsePhysical with type 0 clamps to
		// m_nMaxPhysical. With the cap still 0, a first-run grant would be clamped to 0.
		GetPhysicalMax ();
		EnergyInit (); //恢复体力
	}
	/// <summary>
	/// 加载玩家货币
	/// </summary>
	public void ReadCurrency ()
	{
		m_nGold = PlayerPrefs.GetInt ("moto_currency_gold", 0);
		m_nDiamond = PlayerPrefs.GetInt ("moto_currency_diamond", 0);
		m_nStar = PlayerPrefs.GetInt ("moto_currency_star", 0);
		m_nPhysical = PlayerPrefs.GetInt ("moto_currency_physical", 0);
	}
	/// <summary>
	/// 使用金币
	/// </summary>
	/// <param name="gold">消耗值，负数向下，正数向上</param>
	public void UseGold (int gold)
	{
		// Adds the signed amount with no bounds check, so spending more than the balance leaves
		// m_nGold negative. The change reaches storage only when SaveCurrency runs.
		m_nGold += gold;
	}
	/// <summary>
	/// 使用钻石
	/// </summary>
	/// <param name="diamond">消耗值，负数向下，正数向上</param>
	public void UseDiamond (int diamond)
	{
		m_nDiamond += diamond;
	}
	/// <summary>
	/// 使用星
	/// </summary>
	/// <param name="star">消耗值，负数向下，正数向上</param>
	public void UseStar (int star)
	{
		m_nStar += star;
	}
	
	/// <summary>
	///体力上限
	/// </summary>
	public void GetPhysicalMax ()
	{
		// With no saved value this falls back to Comm.PHYSICAL_MAX; SavePhysicalMax only needs to be
		// called once the cap has been raised.
		m_nMaxPhysical = PlayerPrefs.GetInt ("moto_max_physicl", Comm.PHYSICAL_MAX);
	}
	/// <summary>
	///保存体力上限 
	/// </summary>
	public void SavePhysicalMax ()
	{
		PlayerPrefs.SetInt ("moto_max_physicl", m_nMaxPhysical);
	}
	
	/// <summary>
	/// 使用体力
	/// </summary>
	/// <param name="physical">上涨值</param>
	/// <param name="type">0补给量 1增加量</param>
	public void UsePhysical (int physical, int type = 0)
	{
		// Type 0 clamps to the cap, while any other type may exceed it. With cap 5 and 4 points,
		// adding 3 gives 5 with type 0 and 7 with type 1. A type-0 call also cuts a value that is
		// already above the cap back down to it.
		m_nPhysical += physical;
		if (type == 0 && m_nPhysical > m_nMaxPhysical) {
			m_nPhysical = m_nMaxPhysical;
		}
	}
	/// <summary>
	/// 保存货币
	/// </summary>
	public void SaveCurrency ()
	{
		// Writes only to PlayerPrefs, which Unity flushes to disk on PlayerPrefs.Save or a normal
		// quit.
		PlayerPrefs.SetInt ("moto_currency_gold", m_nGold);
		PlayerPrefs.SetInt ("moto_currency_diamond", m_nDiamond);
		PlayerPrefs.SetInt ("moto_currency_star", m_nStar);
		PlayerPrefs.SetInt ("moto_currency_physical", m_nPhysical);
	}
	
	/// <summary>
	/// 当前地图里，开启下一关
	/// </summary>
	public void IsOpenNextLevel ()
	{
		// Returns without changes if any level before m_nChangerMapIndex is still locked (state
		// 2). Here m_nChangerMapIndex is used as an index into m_lLevelItems.
		for (int i = 0; i < m_nChangerMapIndex; i++)//先判断小于前面的,已经通关无需二次判定
		{                                               //不可能还存在else的情况  因为只操作下一关
			if (m_lLevelItems [i].m_nState == 2) {      //如果已经开了 直接跳出来
				return;
			} 
		}
		// Walks forward from the level after the current one. A locked level is opened and ends
		// the walk, an open level that is not won also ends it, and a won level is passed over.
		// For example, at index 2 with level 3 won and level 4 locked, level 4 becomes state 0; at
		// most one level opens per call.
		for (int i = 1; i < m_lLevelItems.Count; i++) {
			int nIndex = m_nChangerMapIndex + i;         //在当前关卡上+1
			if (nIndex < m_lLevelItems.Count) {
				
				if (m_lLevelItems [nIndex].m_nState == 2) {   //如果下一关也封印 则开启
					m_lLevelItems [nIndex].m_nState = 0;
					break;
				} else {
					if (!m_lLevelItems [nIndex].IsWin ()) {   //该关卡未赢才跳出循环
						break;
					} else {                                //只有胜利才会判断下一关 while +1
						continue;
					}
				}
			} else {
				break;
			}
		}
	}
	/// <summary>
	/// 保存摩托车数据
	/// </summary>
	public void SaveMotoItem ()
	{
		// The count is written with the records so Init knows how many keys to read back.
		PlayerPrefs.SetInt ("moto_item_count", m_lMotoItems.Count);
		for (int i = 0; i < m_lMotoItems.Count; i++) {
			PlayerPrefs.SetString ("moto_item_" + i, m_lMotoItems [i].ToString ());
		}
	}
	/// <summary>
	/// 保存关卡信息
	/// </summary>
	public void SaveMapLevel ()
	{
		PlayerPrefs.SetInt ("moto_levelItem_count", m_lLevelItems.Count);
		for (int i = 0; i < m_lLevelItems.Count; i++) {
			PlayerPrefs.SetString ("moto_levelItem" + i, m_lLevelItems [i].ToString ());
		}
	}
	
	/// <summary>
	/// 加载道具数量
	/// </summary>
	public void ReadItemCount ()
	{
		// When no saved value exists, item 0 defaults to 1 and every other item to 0. The key text
		// has a space before the index, and SaveItemCount uses the same text.
		m_nItemsCount = new int[Comm.ITEM_PRICE.Length];
		for (int i = 0; i < m_nItemsCount.Length; i++) {
			if (i == 0) {
				m_nItemsCount [i] = PlayerPrefs.GetInt ("moto_items_count_ " + i, 1);
			} else {
				m_nItemsCount [i] = PlayerPrefs.GetInt ("moto_items_count_ " + i, 0);
			}
		}
	}
	
	/// <summary>
	/// 保存道具数量
	/// </summary>
	public void SaveItemCount ()
	{
		for (int i = 0; i < m_nItemsCount.Length; i++) {
			PlayerPrefs.SetInt ("moto_items_count_ " + i, m_nItemsCount [i]);
		}
	}
	
	public MotoTemplate GetCurrentTemplate ()
	{
		// Requires at least one moto item and a valid m_nCurrentMotoIndex, or the list index
		// throws.
		return m_lMotoItems [m_nCurrentMotoIndex].m_Template;
	}
	/// <summary>
	/// 更新领取体力时间状态
	/// </summary>
	public void SaveTime ()
	{
		DateTime nowTime = DateTime.Now;
		// Seconds are counted from 08:00 on 1 Jan 1970 in local DateTime.Now, not UTC. The same
		// base must be used in UpdateEnergy, or refill amounts will drift.
		DateTime firstTime = new DateTime (1970, 1, 1, 8, 0, 0);
		TimeSpan timeSpan = nowTime - firstTime;
		// The stored stamp and the in-memory stamp get the same whole-second value, with the
		// fraction truncated.
		PlayerPrefs.SetInt ("moto_physicl_time", (int)(timeSpan.TotalSeconds));
		m_nGetPhysicalTime = (int)(timeSpan.TotalSeconds);
	}

	/// <summary>
	/// 体力恢复更新
	/// </summary>
	public TimeSpan UpdateEnergy ()
	{
		DateTime nowTime = DateTime.Now;
		DateTime firstTime = new DateTime (1970, 1, 1, 8, 0, 0);
		// Rebuilds the last refill moment from the stored seconds on the same base as SaveTime.
		firstTime = firstTime.AddSeconds (m_nGetPhysicalTime);
		TimeSpan timeSpan = nowTime - firstTime;
		// Only whole refill periods count. For example, with PHYSICAL_ADD_TIME 300, 700 s gives 2
		// points.
		int energy = (int)(timeSpan.TotalSeconds / Comm.PHYSICAL_ADD_TIME);
		if (energy > 0) {
			if (m_nPhysical < m_nMaxPhysical) {
				UsePhysical (energy, 0);
			}
			// SaveTime resets the stamp to now, so any leftover part of a period is dropped; in
			// the 700 s example the extra 100 s do not carry over. The stamp resets even when
			// stamina is already at the cap, so time spent full earns nothing later.
			SaveTime ();
			SaveCurrency ();
		} else if (energy < 0) {
			SaveTime ();
		}
		// The returned span is measured from the old stamp, before any reset above.
		return timeSpan;
	}

	public void EnergyInit ()
	{
		// A stored 0, or no key, is taken as never having collected. The player then gets
		// Comm.PHYSICAL_MAX, clamped by the cap already loaded, and both currency and stamp are
		// saved.
		m_nGetPhysicalTime = PlayerPrefs.GetInt ("moto_physicl_time", 0);
		//如果没有领取过体力了
		if (m_nGetPhysicalTime == 0) {
			//领取最大体力
			UsePhysical (Comm.PHYSICAL_MAX, 0);
			SaveCurrency ();
			SaveTime ();
		} else {
			UpdateEnergy ();
		}
	}

	/// <summary>
	/// 读取礼包信息
	/// </summary>
	public void ReadGiftInfo ()
	{
		// Each flag defaults to 0 when nothing is saved.
		m_nGetFreeGift = PlayerPrefs.GetInt ("moto_free_gift", 0);
		m_nBuyNewGift = PlayerPrefs.GetInt ("moto_new_gift", 0);
		m_nBuyHappyGift = PlayerPrefs.GetInt ("moto_happy_gift", 0);
	}
	/// <summary>
	/// 保存礼包信息
	/// </summary>
	public void SaveGiftInfo ()
	{
		PlayerPrefs.SetInt ("moto_free_gift", m_nGetFreeGift);
		PlayerPrefs.SetInt ("moto_new_gift", m_nBuyNewGift);
		PlayerPrefs.SetInt ("moto_happy_gift", m_nBuyHappyGift);
	}
	/// <summary>
	/// 读取无尽过关奖励信息
	/// </summary>
	public void ReadGiftLevelInfo ()
	{

		// Always six slots, each defaulting to 0. SaveGiftLevelInfo writes back as many as the
		// array holds.
		m_nGetGiftLevel = new int[6];
		for (int i = 0; i < m_nGetGiftLevel.Length; i++) {
			m_nGetGiftLevel [i] = PlayerPrefs.GetInt ("moto_level_gift" + i, 0);
		}
	}
	/// <summary>
	/// 保存无尽过关奖励信息
	/// </summary>
	public void SaveGiftLevelInfo()
	{  
		for (int i = 0; i < m_nGetGiftLevel.Length; i++) {
			PlayerPrefs.SetInt ("moto_level_gift" + i, m_nGetGiftLevel [i]);
		}
	}
}

/// <summary>
/// 摩托车道具
/// </summary>
public class MotoItem
{
	public int m_nID;
	public int m_nState;
	
	public MotoTemplate m_Template;
	
	public void InitTemplate ()
	{
		m_Template = Client.GetInstance ().m_MotoTemplateManager.GetTemplate (m_nID);
	}
	
	public override string ToString ()
	{
		// The id,state format must stay in step with Set, which splits on the comma and expects
		// exactly two parts. For example, "1,2" restores id 1 in state 2.
		return string.Format ("{0},{1}", m_nID, m_nState);
	}
	
	public void Set (string[] data)
	{
		// On a wrong part count only an error is logged and the fields keep their previous values.
		// A non-numeric part makes int.Parse throw FormatException.
		if (data.Length == 2) {
			m_nID = int.Parse (data[0]);
			m_nState = int.Parse (data[1]);
		} else {
			Debug.LogError ("数据出错");
		}
	}
}

/// <summary>
/// 游戏关卡
/// </summary>
public class LevelItem{
    public int m_nID;       //关卡ID   
    public int m_nState;    //关卡状态
    public int m_nFinishFlag;   //完成条件
    public int m_nTime;     //通关时间
    public int m_nRanking;  //通关排行
	
	public RoadTemplate m_Template;
    
	public void InitTemplate ()
	{
		m_Template = Client.GetInstance ().m_RoadTemplateManager.GetTemplate (m_nID);
	}
    
	public override string ToString ()
	{
		// Five comma-separated fields, in the order Set reads them back.
		return string.Format ("{0},{1},{2},{3},{4}", m_nID, m_nState, m_nFinishFlag, m_nTime, m_nRanking);
	}
    
	public void Set (string[] data)
	{
		if (data.Length == 5) {
			m_nID = int.Parse (data[0]);
			m_nState = int.Parse (data[1]);
			m_nFinishFlag = int.Parse (data[2]);
			m_nTime = int.Parse (data[3]);
			m_nRanking = int.Parse (data[4]);
		} else {
			Debug.LogError ("数据出错");
		}
	}

    /// <summary>
    /// 地图id     
    /// </summary>
    /// <returns></returns>
    public int GetMapId()
    {
        // Loads the template on first use if InitTemplate has not run; if the lookup still yields
        // null, the next line throws.
        if (m_Template == null)
        {
            InitTemplate();
        }
        return m_Template.m_nMapid;
    }


    /// <summary>
    /// 经过该关后得到的星数
    /// </summary>
    /// <returns></returns>
    public int GetStar()
    {
        // Rankings 1, 2 and 3 give 3, 2 and 1 stars, and finish flag 1 adds 2 more. For example,
        // ranking 1 with flag 1 gives 5, ranking 4 with flag 1 gives 2, and ranking 0 with flag 0
        // gives 0.
        int numberTotal = 0;
        if (m_nRanking <= 3 && m_nRanking > 0)
        {
            numberTotal += 4 - m_nRanking;
        }
        if (m_nFinishFlag == 1)
        {
            numberTotal += 2;
        }
        return numberTotal;
    }
    /// <summary>
    /// 是否通过游戏
    /// </summary>
    /// <returns></returns>
    public bool IsWin()
    {
        // A win needs both a nonzero ranking of at most 3 and finish flag 1. IsOpenNextLevel uses
        // this to decide whether to walk past a level.
        if (m_nRanking <= 3 && m_nRanking != 0 && m_nFinishFlag == 1)
        {
            return true;
        }
        return false;
    }
}
