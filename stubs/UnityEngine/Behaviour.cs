// Stand-in for Unity 4's UnityEngine.MonoBehaviour (Invoke timers, coroutines) and its yield instructions; the engine loop in Engine.cs calls the messages.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bStarted;

		public void Invoke(string methodName, float time) { Engine.AddTimer(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddTimer(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.s_Timers.RemoveAll(t => t.m_Owner == this && t.m_strMethod == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = this, m_Routine = routine };
			if (c.Step()) Engine.s_Coroutines.Add(c);
			return c;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal float m_fResumeTime;
		internal int m_nFrame;

		// 运行到下一个 yield; 结束或出错时返回 false
		internal bool Step()
		{
			try
			{
				if (!m_Routine.MoveNext()) return false;
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine(e);
				return false;
			}
			// Any yield except WaitForSeconds, even a Coroutine, resumes next frame in this stub;
			// Unity waits for a yielded Coroutine to finish.
			WaitForSeconds w = m_Routine.Current as WaitForSeconds;
			m_fResumeTime = Time.time + (w != null ? w.m_fSeconds : 0f);
			m_nFrame = Engine.s_nFrame;
			return true;
		}
	}
}
