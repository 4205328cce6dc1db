/*
 * Holds the bike templates in a list that Create fills with six hard-coded entries. The first
 * three are player bikes with prices. The last three are AI bikes, marked by m_nAimoto 1, that
 * cost 0 and reuse the first three's UI meshes. GetTemplate looks up an entry by id.
 */
using System.Collections;

public class MotoTemplateManager
{
	public ArrayList	m_List = new ArrayList();

	public MotoTemplateManager()
	{
	}
			
	//获取模板
	public MotoTemplate GetTemplate(int nId)
	{
		// The fast path assumes id n sits at position n-1; for example, id 4 reads m_List[3]. If
		// that entry's id differs, a linear scan follows. Ids outside 1..Count return null even if
		// such an id exists in the list.
		if(nId > 0 && nId - 1 < m_List.Count)
		{
			MotoTemplate template = (MotoTemplate)m_List[nId - 1];
			if(template.m_nId == nId)return template;
			
			for(int i = 0; i < m_List.Count; i++)
			{
				template = (MotoTemplate)m_List[i];
				if(template.m_nId == nId)return template;
			}
		}
		return null;
	}
	
	public void Create()
	{
		MotoTemplate motoTemplate = null;
		
		//1
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 1;
		motoTemplate.m_strName = "长岭战豹";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto1";
		motoTemplate.m_nDiamond_Price = 50;
		motoTemplate.m_strMesh = "moto1";
		motoTemplate.m_nAdd_Speed = 3.0f;
		motoTemplate.m_nSpeed = 36.2f;
		motoTemplate.m_strDes = "单缸低排量,速度有待考验的入门级摩托.";
		motoTemplate.m_nAimoto = 0;
		
		m_List.Add(motoTemplate);
		
		//2
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 2;
		motoTemplate.m_strName = "蓝宝龙300";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto2";
		motoTemplate.m_nDiamond_Price = 70000;
		motoTemplate.m_strMesh = "moto2";
		motoTemplate.m_nAdd_Speed = 5.0f;
		motoTemplate.m_nSpeed = 38.0f;
		motoTemplate.m_strDes = "发动机功率大的双缸轻型的进阶型摩托.";
		motoTemplate.m_nAimoto = 0;
		
		m_List.Add(motoTemplate);
		
		//3
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 3;
		motoTemplate.m_strName = "川崎忍者";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto3";
		motoTemplate.m_nDiamond_Price = 120000;
		motoTemplate.m_strMesh = "moto3";
		motoTemplate.m_nAdd_Speed = 7.0f;
		motoTemplate.m_nSpeed = 40.0f;
		motoTemplate.m_strDes = "敏捷的操控性与更快极速结合的进阶型摩托.";
		motoTemplate.m_nAimoto = 0;
		
		m_List.Add(motoTemplate);
		
		//=============================
		
		//4AI
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 4;
		motoTemplate.m_strName = "AI1";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto1";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto4";
		motoTemplate.m_nAdd_Speed = 3.0f;
		motoTemplate.m_nSpeed = 36.0f;
		motoTemplate.m_strDes = "这是一摩托车d";
		motoTemplate.m_nAimoto = 1;
		
		m_List.Add(motoTemplate);
		
		//5AI
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 5;
		motoTemplate.m_strName = "AI2";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto2";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto5";
		motoTemplate.m_nAdd_Speed = 5.0f;
		motoTemplate.m_nSpeed = 38.0f;
		motoTemplate.m_strDes = "这是一摩托车e";
		motoTemplate.m_nAimoto = 1;
		
		m_List.Add(motoTemplate);
		
		//6AI
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 6;
		motoTemplate.m_strName = "AI3";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto3";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto6";
		motoTemplate.m_nAdd_Speed = 7.0f;
		motoTemplate.m_nSpeed = 40.0f;
		motoTemplate.m_strDes = "这是一摩托车f";
		motoTemplate.m_nAimoto = 1;
		
		m_List.Add(motoTemplate);
	}
}
