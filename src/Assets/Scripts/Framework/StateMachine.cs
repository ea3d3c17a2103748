// 状态机: 切换状态时先退出旧状态再进入新状态, 每帧执行当前状态
public class StateMachine<T>
{
	public T m_pOwner;// 状态机拥有者
	public State<T> m_pCurrentState;// 当前状态

	public StateMachine(T owner)
	{
		m_pOwner = owner;
	}

	public void ChangeState(State<T> state)
	{
		// The old state's Exit runs before the new state's Enter; the first change has no old
		// state to exit.
		if (m_pCurrentState != null) {
			m_pCurrentState.Exit();
		}
		m_pCurrentState = state;
		m_pCurrentState.Enter();
	}

	public void Update(float nTime)
	{
		// Nothing runs until the first ChangeState.
		if (m_pCurrentState != null) {
			m_pCurrentState.Execute(nTime);
		}
	}
}
