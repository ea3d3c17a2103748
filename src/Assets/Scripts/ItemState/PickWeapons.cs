/*
 * Weapon pickup. On entry it hides the item's main object and show object. On the first Execute it
 * runs its one-time effect and then sets the tick to -1, so nothing repeats.
 */
using UnityEngine;


namespace ItemState 
{
	public class PickWeapons: State<Item> 
	{
		GameObject m_Obj2;
		
		public PickWeapons(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.PICK_WEAPONS;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0;
			m_pOwner.m_Obj.SetActive(false);
			if(m_pOwner.m_ShowObj != null)
			{
				m_pOwner.m_ShowObj.SetActive(false);
			}
		}
		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				// Only template id 18 calls SetMissileCount(1) on the scene.
				if(m_pOwner.m_Template.m_nId == 18)
				{
					m_pOwner.m_Scene.SetMissileCount(1);
				}
				m_nTick = -1;
			}
		}
		
		public override void Exit() 
		{
		}
		
	}
}
