/*
 * Builds and looks up a fixed in-memory table of gift package templates. Create fills m_List with
 * twenty GiftTemplate entries, each holding an id, an SDK id, art resource names, a price,
 * description text and a list of (type, amount) content rows. GetTemplate finds an entry by its
 * own id, using the list position as a shortcut, while GetTemplateOfSdkID returns the first entry
 * carrying a given SDK id. Both lookups return null until Create has run, because the constructor
 * leaves the list empty.
 */
using UnityEngine;
using System;
using System.Collections;

//礼包模板管理器
public class GiftTemplateManager{
    /// <summary>
    /// Holds only GiftTemplate objects. Because it is an untyped ArrayList, each lookup casts its
    /// entries, so adding any other type would make those casts throw InvalidCastException. Entries
    /// stay in the order Create adds them, which puts id n at index n - 1.
    /// </summary>
    public ArrayList m_List = new ArrayList();

    public GiftTemplateManager(){
    }

    /// <summary>
    /// Looks up a template by m_nId. The fast path assumes id n sits at index n - 1, as Create
    /// arranges; for example, id 5 reads index 4 and returns it at once. If that entry holds
    /// another id, the whole list is scanned instead.
    /// </summary>
    public GiftTemplate GetTemplate(int nId){
        // Ids outside 1 to Count return null without any scan. With the twenty entries from
        // Create, 0, negative ids and 21 upward all give null.
        if (nId > 0 && nId - 1 < m_List.Count)
        {
            GiftTemplate template = (GiftTemplate)m_List[nId - 1];
            if (template.m_nId == nId)
            {
                return template;
            }

            // This scan is reached only when list order no longer matches ids. It starts at index
            // 0, so when an id appears twice the earliest entry is returned.
            for (int i = 0; i < m_List.Count; i++)
            {
                template = (GiftTemplate)m_List[i];
                if (template.m_nId == nId)
                {
                    return template;
                }
            }
        }
        return null;
    }
	/// <summary>
	/// 通过sdk ID 获取道具ID
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public GiftTemplate GetTemplateOfSdkID(int id)
	{
		// Linear scan that returns the first entry with the matching SDK id, or null for an
		// unknown id. SDK ids repeat: 0 is shared by templates 1 to 4, and 1 by templates 5 and
		// 20. So 0 returns template 1 and 1 returns template 5.
		for (int i = 0; i < m_List.Count; i++) 
		{
			if(((GiftTemplate)m_List[i]).m_nSdk_Id==id)
			{
				return (GiftTemplate)m_List[i];
			}
		}
		return null;
	}

    /// <summary>
    /// 初始化礼包模板数据
    /// </summary>
    public void Create()
    {
        // Create appends rather than replaces, so a second call adds another twenty entries.
        // Lookups would then keep returning the first copies, because the index shortcut and both
        // scans reach the earlier entries first. Each block allocates a new GiftTemplate before
        // filling it, so entries already added are not altered.
        GiftTemplate template = null;

        template = new GiftTemplate();
        template.m_nId = 1;
        template.m_strName = "免费大礼包";
        // SDK id 0 is used by all four gifts priced at 0, ids 1 to 4.
        template.m_nSdk_Id = 0;
        template.m_strIcon = "libaotubiao";
        template.m_strLogo = String.Empty;
        template.m_nPrice = 0;
        // m_nContent is an array of two-element rows, each read as {type, amount}. This gift holds
        // two rows: type 8 with amount 1, and type 2 with amount 1.
        template.m_nContent = new int[2][] { new int[2] { 8, 1 }, new int[2] { 2, 1 } };
        template.m_strDes_Flag = "libao_flag2";         //图片资源名
        template.m_strDes = "购买免费大礼包，原价6元，现免费可得";       //文本资源
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 2;
        template.m_strName = "免费爱心大礼包";
        template.m_nSdk_Id = 0;
        template.m_strIcon = "libaotubiao";
        template.m_strLogo = String.Empty;
        template.m_nPrice = 0;
        template.m_nContent = new int[1][] { new int[2] { 7, 150 } };
        template.m_strDes_Flag = "libao_flag2";
        template.m_strDes = "购买免费爱心大礼包，原价6元，现免费可得";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 3;
        template.m_strName = "免费技巧手套礼包";
        template.m_nSdk_Id = 0;
        template.m_strIcon = "libaotubiao";
        template.m_strLogo = String.Empty;
        template.m_nPrice = 0;
        template.m_nContent = new int[1][] { new int[2] { 2, 1 } };
        template.m_strDes_Flag = "libao_flag2";
        template.m_strDes = "购买免费技巧手套礼包，原价6元，现免费可得";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 4;
        template.m_strName = "免费开局冲刺礼包";
        template.m_nSdk_Id = 0;
        template.m_strIcon = "libaotubiao";
        template.m_strLogo = String.Empty;
        template.m_nPrice = 0;
        template.m_nContent = new int[1][] { new int[2] { 3, 1 } };
        template.m_strDes_Flag = "libao_flag2";
        template.m_strDes = "购买免费开局冲刺礼包，原价6元，现免费可得";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 5;
        template.m_strName = "新手礼包";
        // From here each gift gets its own SDK id, counting 1 to 15 for ids 5 to 19; id 20 reuses
        // 1.
        template.m_nSdk_Id = 1;
        template.m_strIcon = "libao_xishou";
        template.m_strLogo = "caozhi";
        // m_nPrice is a float, so a fractional price such as 0.01 is stored as the nearest float
        // value, not exactly.
        template.m_nPrice = 0.01f;          //原价6元
        template.m_nContent = new int[1][] { new int[2] { 7, 200 } };
        template.m_strDes_Flag = "libao_flag3";
        template.m_strDes = "购买新手礼包，原价6元，现仅需0.01元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 6;
        template.m_strName = "祝福礼包";
        template.m_nSdk_Id = 2;
        template.m_strIcon = "libao_zhufu";
        template.m_strLogo = "caozhi";
        template.m_nPrice = 0.01f;          //原价6元
        template.m_nContent = new int[1][] { new int[2] { 6, 1 } };
        template.m_strDes_Flag = "libao_flag3";
        template.m_strDes = "购买祝福礼包，原价6元，现仅需0.01元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 7;
        template.m_strName = "20点体力";
        template.m_nSdk_Id = 3;
        template.m_strIcon = "tilitubiao2";
        template.m_strLogo = "wuzhe";
        template.m_nPrice = 20f;             //原价50元
        template.m_nContent = new int[1][] { new int[2] { 8, 20 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买20点体力礼包，原价50元，现仅需20元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 8;
        template.m_strName = "5点体力";
        template.m_nSdk_Id = 4;
        template.m_strIcon = "tilitubiao";
        template.m_strLogo = "liuzhe";
        template.m_nPrice = 6f;
        template.m_nContent = new int[1][] { new int[2] { 8, 5 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "恢复5体力";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 9;
        template.m_strName = "体力上限+1";
        template.m_nSdk_Id = 5;
        template.m_strIcon = "tilitubiao";
        template.m_strLogo = "caozhi";
        template.m_nPrice = 4f;
        // Type 11 with amount 1 matches this gift raising the stamina cap, which PlayerBase keeps
        // in m_nMaxPhysical and saves with SavePhysicalMax.
        template.m_nContent = new int[1][] { new int[2] { 11, 1 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "体力上限+1";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 10;
        template.m_strName = "金币大礼包";
        template.m_nSdk_Id = 6;
        template.m_strIcon = "jinbitubiao3";
        template.m_strLogo = "xianshi";
        template.m_nPrice = 20f;
        template.m_nContent = new int[1][] { new int[2] { 7, 100000 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买金币大礼包礼包，原价50元，现仅需20元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 11;
        template.m_strName = "3万金币";
        template.m_nSdk_Id = 7;
        template.m_strIcon = "jinbitubiao2";
        template.m_strLogo = "caozhi";
        template.m_nPrice = 6f;
        template.m_nContent = new int[1][] { new int[2] { 7, 30000 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "3万金币";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 12;
        template.m_strName = "3000金币";
        template.m_nSdk_Id = 8;
        template.m_strIcon = "jinbitubiao1";
        template.m_strLogo = "chanxiao";
        template.m_nPrice = 2f;
        template.m_nContent = new int[1][] { new int[2] { 7, 3000 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "3000金币";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 13;
        template.m_strName = "限时大礼包";
        template.m_nSdk_Id = 9;
        template.m_strIcon = "libao_xianshi";
        template.m_strLogo = "xianshi";
        template.m_nPrice = 6f;
        // Six content rows, one each of types 8, 2, 3, 4, 1 and 5, all with amount 1. Rows may
        // list their types in any order.
        template.m_nContent = new int[6][] { new int[2] { 8, 1 }, new int[2] { 2, 1 }, new int[2] { 3, 1 }, new int[2] { 4, 1 }, new int[2] { 1, 1 }, new int[2] { 5, 1 } };   //原价20元
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买限时大礼包，原价20元，现仅需6元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 14;
        template.m_strName = "蓝宝龙300礼包";
        template.m_nSdk_Id = 10;
        template.m_strIcon = "libao_moto2";
        template.m_strLogo = "xianshi";
        template.m_nPrice = 10f;
        template.m_nContent = new int[4][] { new int[2] { 9, 1 }, new int[2] { 7, 5000 }, new int[2] { 1, 2 }, new int[2] { 2, 2 } };    //原价30元
        template.m_strDes_Flag = "libao_flag1";
        template.m_strDes = "购买蓝宝龙300礼包，原价30元，现仅需10元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 15;
        template.m_strName = "川崎忍者礼包";
        template.m_nSdk_Id = 11;
        template.m_strIcon = "libao_moto3";
        template.m_strLogo = "xianshi";
        template.m_nPrice = 20f;
        template.m_nContent = new int[6][] { new int[2] { 10, 1 }, new int[2] { 7, 5000 }, new int[2] { 1, 3 }, new int[2] { 2, 3 }, new int[2] { 3, 3 }, new int[2] { 4, 3 } };  //原价50元
        template.m_strDes_Flag = "libao_flag1";
        template.m_strDes = "购买川崎忍者礼包，原价50元，现仅需20元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 16;
        template.m_strName = "导弹大礼包";
        template.m_nSdk_Id = 12;
        template.m_strIcon = "libao_daodan";
        template.m_strLogo = "caozhi";
        template.m_nPrice = 6f;
        // The row uses new int[] without a size, but the initializer still yields a two-element
        // row, {1, 6}.
        template.m_nContent = new int[1][] { new int[] { 1, 6 } };      //原价20元
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买导弹大礼包，原价20元，现仅需6元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 17;
        template.m_strName = "通关大礼包";
        template.m_nSdk_Id = 13;
        template.m_strIcon = "libao_tonguan";
        template.m_strLogo = "caozhi";
        template.m_nPrice = 8f;
        template.m_nContent = new int[4][] { new int[2] { 2, 2 }, new int[2] { 8, 2 }, new int[2] { 1, 2 }, new int[2] { 7, 6000 } };     //原价30元
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买通关大礼包，原价30元，现仅需8元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 18;
        template.m_strName = "闯关大礼包";
        template.m_nSdk_Id = 14;
        template.m_strIcon = "libao_chuanguan";
        template.m_strLogo = "rexiao";
        template.m_nPrice = 10f;
        template.m_nContent = new int[7][] { new int[2] { 8, 2 }, new int[2] { 1, 2 }, new int[2] { 2, 2 }, new int[2] { 3, 2 }, new int[2] { 4, 2 }, new int[2] { 5, 2 }, new int[2] { 6, 2 } };     //原价30元
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买闯关大礼包，原价30元，现仅需10元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 19;
        template.m_strName = "豪华大礼包";
        template.m_nSdk_Id = 15;
        template.m_strIcon = "libao_haohua";
        template.m_strLogo = "xianshi";
        template.m_nPrice = 20f;
        template.m_nContent = new int[8][] { new int[2] { 8, 10 }, new int[2] { 1, 10 }, new int[2] { 2, 10 }, new int[2] { 3, 10 }, new int[2] { 4, 10 }, new int[2] { 5, 10 }, new int[2] { 6, 10 }, new int[2] { 7, 10000 } };     //原价50元
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买豪华大礼包，原价50元，现仅需20元";
        m_List.Add(template);

        template = new GiftTemplate();
        template.m_nId = 20;
        template.m_strName = "超级打折礼包";
        // Reuses SDK id 1, already taken by template 5. GetTemplateOfSdkID(1) therefore returns
        // template 5, and this gift is fetched with GetTemplate(20).
        template.m_nSdk_Id = 1;
        template.m_strIcon = string.Empty;
        template.m_strLogo = string.Empty;
        // The price 35000 matches the amount in this gift's description. The other paid gifts are
        // priced in single or double digits.
        template.m_nPrice = 35000f;
        template.m_nContent = new int[5][] { new int[2] { 2, 2 }, new int[2] { 3, 2 }, new int[2] { 4, 2 }, new int[2] { 5, 2 }, new int[2] { 6, 2 } };
        template.m_strDes_Flag = "libao_flag4";
        template.m_strDes = "购买超级打折礼包，原价70000金币，现仅需35000金币";
        m_List.Add(template);
    }
}
