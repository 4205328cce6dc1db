// Pack template (filled by GiftTemplateManager.Create).

/// <summary>
/// 礼包模板
/// </summary>
public class GiftTemplate
{
    public int m_nId;                   //礼包ID
    public string m_strName;            //名称
    public int m_nSdk_Id;               //计费ID
    public string m_strIcon;            //图标
    public string m_strLogo;            //角标
    public float m_nPrice;              //价格（元），0为免费
    /// <summary>
    /// Each inner array is one {item id, count} pair, so a pack holding two kinds of item has two
    /// rows.
    /// </summary>
    public int[][] m_nContent;          //内容 {道具id, 数量}
    public string m_strDes_Flag;        //图片资源名
    public string m_strDes;             //描述
}
