/*
 * On entry, marks the item MAGNET_ATTRACE and calls Magnet on the player's bike. It then pulses
 * the show object's scale before switching the item to death.
 */
using UnityEngine;


namespace ItemState 
{
	public class MagnetAttrace: State<Item> 
	{
		public MagnetAttrace(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.MAGNET_ATTRACE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;
			m_nFrame = 0;
			m_pOwner.m_Scene.m_MyMoto.Magnet();
		}
		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTime  = 0;
					// Every 0.03 s the scale alternates: frames 0 to 3 give 1.3, 1, 1.3, 1. Tick 2
					// then resets the scale, and the next call sends the item to death.
					if(m_nFrame%2 == 0)
					{
						m_pOwner.m_ShowObj.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
					}
					else
					{
						m_pOwner.m_ShowObj.transform.localScale = new Vector3(1f,1f,1f);
					}
					m_nFrame ++;
					if(m_nFrame > 3)
					{
						m_nTick = 2;
						m_pOwner.m_ShowObj.transform.localScale = new Vector3(1,1,1);	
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
