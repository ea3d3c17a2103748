/*
 * Hides an item's objects on death. It then releases the item, revives it after a delay, or leaves
 * it inert with m_nTick at -1.
 */
using UnityEngine;


namespace ItemState 
{
	public class Death: State<Item> 
	{
		public Death(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.DEATH;
			if(m_pOwner.m_Obj != null)
			{
				m_pOwner.m_Obj.SetActive(false);
			}
			
			if(m_pOwner.m_ShowObj != null)
			{
				m_pOwner.m_ShowObj.SetActive(false);
			}
			// Template id 15 clears the missile distance and the scene's missile item, then
			// releases the item, so it never revives.
			if(m_pOwner.m_Template.m_nId == 15)//导弹弹药箱
			{
				m_pOwner.m_MissleAttackDis = 0;
				m_pOwner.m_Scene.m_MissleItem = null;
				
				m_pOwner.Release();
				return;
			}
			
			// When m_nRelive is above 0, Execute calls ChangeToCreate once more than 3.6 s have
			// built up, because the check is strictly greater.
			if(m_pOwner.m_Template.m_nRelive > 0)
			{
				m_nTick = 1;
				m_nTime = 0;
				m_nTimeMax = 3.6f;
			}
			else
			{
				m_nTick = -1;
			}
		
		
		}

		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime > m_nTimeMax)
				{
					m_nTime = 0;
					m_pOwner.ChangeToCreate();
					m_nTick = -1;
				}
			}
		
		}
		
		public override void Exit() 
		{
		}
		
	}
}
