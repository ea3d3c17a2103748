/*
 * Spawn state for an item. It shows either the show object or the main object, and puts the main
 * object at its birth position. It then calls the owner's switch to a behaviour state, chosen by
 * template type. Execute only runs a short two-step timer that ends with m_nTick at -1.
 */
using UnityEngine;

namespace ItemState 
{
	public class Create: State<Item> 
	{
		public Create(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.CREATE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.01f;
			// A non-empty show-effect name displays the show object and hides the main one. An
			// empty name displays the main object.
			if(m_pOwner.m_Template.m_strShow_Effect != string.Empty)
			{
				if(m_pOwner.m_Obj != null)
				{
					m_pOwner.m_Obj.SetActive(false);
				}
				m_pOwner.m_ShowObj.SetActive(true);
			}
			else
			{
				m_pOwner.m_Obj.SetActive(true);
			}
			

			if(m_pOwner.m_Obj != null)
			{
				m_pOwner.m_Obj.transform.position = m_pOwner.m_BirthPos;		
			}
			
			// Type 1 rotates, 2 patrols, 3 zooms and 4 goes to the missile state. Any other value,
			// including 0, idles.
			if(m_pOwner.m_Template.m_nType == 1)//弹簧箱0度10度
			{
				m_pOwner.ChangeToRotation();
			}
			else if(m_pOwner.m_Template.m_nType == 2)//弹簧箱巡逻
			{
				m_pOwner.ChangeToPatrol();
			}
			else if(m_pOwner.m_Template.m_nType == 3)//弹簧伸缩
			{
				m_pOwner.ChangeToZoom();
			}
			else if(m_pOwner.m_Template.m_nType == 4)
			{
				m_pOwner.ChangeToMissle();
			}
			else
			{
				m_pOwner.ChangeToIdle();
			}
			
			
		}

		public override void Execute(float nTime)
        {
			// Tick 1 waits 0.01 s, tick 2 lasts one call, and -1 stops all further work.
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTime  = 0;
					m_nTick = 2;
				}
			}
			else if(m_nTick == 2)
			{
				m_nTick = -1;
			}
		}
		
		public override void Exit() 
		{
		
		}
		
	}
}
