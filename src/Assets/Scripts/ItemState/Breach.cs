/*
 * Plays a short blink before an item is removed. Enter shows the object and resets the timer.
 * Execute then switches its scale between 0.6 and 1 every 0.06 seconds, and after the blinking it
 * hands the item to ChangeToDeath.
 */
using UnityEngine;


namespace ItemState 
{
	public class Breach: State<Item> 
	{
		public Breach(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.BREACH;
			m_pOwner.m_Obj.SetActive(true);
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.06f;
			m_nFrame = 0;
		}
		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime > m_nTimeMax)
				{
					m_nTime  = 0;
					if(m_nFrame%2 == 0)
					{
						m_pOwner.m_Obj.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
					}
					else
					{
						m_pOwner.m_Obj.transform.localScale = new Vector3(1f,1f,1f);
					}
					m_nFrame ++;
					// Frames 0 to 5 give three shrink-and-restore pulses. Setting m_nTick to -1
					// afterwards leaves Execute idle, so death is requested only once.
					if(m_nFrame >= 6)
					{
						m_pOwner.m_Obj.transform.localScale = new Vector3(1,1,1);
						m_nTick = 2;
					}
				}
			}
			else if(m_nTick == 2)
			{
				m_pOwner.ChangeToDeath();
				m_nTick = -1;
			}
		
		}
		
		public override void Exit() 
		{
		}
		
	}
}
