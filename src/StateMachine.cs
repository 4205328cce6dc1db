// State base and state machine (used by every *State namespace).

/// <summary>
/// 状态基类：m_nTick 为阶段，m_nTime 累计时间，到 m_nTimeMax 时进入下一步。
/// </summary>
public abstract class State<T>
{
    public T m_pOwner;          //状态拥有者
    public int m_nTick;         //阶段
    public float m_nTime;       //累计时间
    public float m_nTimeMax;    //每步时长
    public float m_nTimeCount;  //本步经过的时间
    public int m_nFrame;        //帧计数

    public abstract void Enter();

    public abstract void Execute(float nTime);

    public abstract void Exit();
}

/// <summary>
/// 状态机：每次只执行当前状态。
/// </summary>
public class StateMachine<T>
{
    private T m_pOwner;
    private State<T> m_pCurrentState;

    public StateMachine(T owner)
    {
        m_pOwner = owner;
        m_pCurrentState = null;
    }

    /// <summary>
    /// 先退出当前状态，再设为新状态后进入；状态可在 Enter 里再次切换。
    /// </summary>
    public void ChangeState(State<T> pNewState)
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.Exit();
        }

        m_pCurrentState = pNewState;
        m_pCurrentState.Enter();
    }

    public void Update(float nTime)
    {
        if (m_pCurrentState != null)
        {
            m_pCurrentState.Execute(nTime);
        }
    }
}
