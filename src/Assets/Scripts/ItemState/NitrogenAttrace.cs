/*
 * Nitrogen pickup. It marks the item NITROGEN_ATTRACE, calls SetNitrogenCount(1) on the scene and
 * restarts the bike's N2O effect. It then pulses the show object's scale and switches the item to
 * death.
 */
using UnityEngine;


namespace ItemState 
{
	public class NitrogenAttrace: State<Item> 
	{
		public NitrogenAttrace(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.NITROGEN_ATTRACE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;
			m_nFrame = 0;

			m_pOwner.m_Scene.SetNitrogenCount(1);
			// Deactivating before activating makes the effect replay if it was already on.
			m_pOwner.m_Scene.m_MyMoto.m_GetN20Effect.SetActive(false);
			m_pOwner.m_Scene.m_MyMoto.m_GetN20Effect.SetActive(true);
		}
		
		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTime  = 0;
					// Same pulse as the magnet state: four steps of at least 0.03 s at scales 1.3,
					// 1, 1.3 and 1. So about 0.12 s pass before death is called on the following
					// Execute.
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
