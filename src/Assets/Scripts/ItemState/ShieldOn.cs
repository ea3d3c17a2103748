/*
 * On entry, marks the item SHIELD, switches it to death, restarts the bike's shield effect and
 * calls Shield on the bike.
 */
using UnityEngine;

namespace ItemState 
{
	public class ShieldOn: State<Item> 
	{
		public ShieldOn(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.SHIELD;
			m_pOwner.ChangeToDeath();
			

			// Off then on replays the shield effect even if it is active.
			m_pOwner.m_Scene.m_MyMoto.m_GetShieldEffect.SetActive(false);
			m_pOwner.m_Scene.m_MyMoto.m_GetShieldEffect.SetActive(true);
			
			m_pOwner.m_Scene.m_MyMoto.Shield();
		}

		public override void Execute(float nTime)
        {
		}
		
		public override void Exit() 
		{
		}
		
	}
}
