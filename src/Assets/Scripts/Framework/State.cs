// 状态基类: 每个状态机拥有者的状态都从这里派生
public abstract class State<T>
{
	public T m_pOwner;// 状态拥有者
	public int m_nTick;// 状态内的步骤
	public int m_nFrame;// 帧计数
	public float m_nTime;// 计时
	public float m_nTimeMax;// 计时上限
	public float m_nTimeCount;// 累计时间

	public abstract void Enter();
	public abstract void Execute(float nTime);
	public abstract void Exit();
}
