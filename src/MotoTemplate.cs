// Bike template (filled by MotoTemplateManager.Create).

/// <summary>
/// 摩托车模板
/// </summary>
public class MotoTemplate
{
    /// <summary>
    /// RoadTemplate.m_nAimoto_List refers to bikes by this ID, and all five levels use 4, 5 and 6.
    /// </summary>
    public int m_nId;                   //摩托ID
    public string m_strName;            //名称
    public int m_nType;                 //类型
    public string m_strUimesh;          //界面模型名
    public int m_nDiamond_Price;        //价格（金币）
    public string m_strMesh;            //比赛模型名
    public float m_nAdd_Speed;          //加速度
    public float m_nSpeed;              //速度
    public string m_strDes;             //描述
    public int m_nAimoto;               //1为Ai摩托
}
