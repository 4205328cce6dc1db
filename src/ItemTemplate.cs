// Item template (filled by ItemTemplateManager.Create).

/// <summary>
/// 道具模板
/// </summary>
public class ItemTemplate
{
    public int m_nId;                   //道具ID
    public string m_strName;            //名称
    public int m_nType;                 //初始状态 1旋转 2巡逻 3缩放 4导弹 其他静止
    public int m_nBreach;               //1可被导弹打砸
    public string m_strMesh;            //模型名 Perfabs/
    public string m_strShow_Effect;     //显示特效名 effect/
    public int m_nRelive;               //是否重生
    /// <summary>
    /// Three floats in x, y, z order, the same order as a Vector3's components.
    /// </summary>
    public float[] m_nCollider_Size;    //碰撞盒 x, y, z
}
