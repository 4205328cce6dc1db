// Ranking entry (Scene.MotoRankSort builds and sorts them).

/// <summary>
/// 摩托车排名：Index 为 Ai摩托下标（玩家为 8），Distance 为比赛里程。
/// </summary>
public class MotoRank
{
    private int m_nIndex;
    private float m_nDistance;

    public MotoRank(int nIndex, float nDistance)
    {
        m_nIndex = nIndex;
        m_nDistance = nDistance;
    }

    public int Index
    {
        get { return m_nIndex; }
    }

    public float Distance
    {
        get { return m_nDistance; }
    }
}
