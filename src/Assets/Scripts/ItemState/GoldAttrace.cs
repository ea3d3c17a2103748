/*
 * Pulls a collected gold item onto the player's moto. Enter credits the gold through Gold(),
 * restarts the moto's gold effect and records the item's start position. Execute then moves the
 * item from that fixed start toward the moto in 0.03-second steps, pulsing its scale. Once it
 * arrives or runs out of steps, it snaps onto the moto and is sent to ChangeToDeath.
 */
using UnityEngine;


namespace ItemState 
{
	public class GoldAttrace: State<Item> 
	{
		public GoldAttrace(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.GOLD_ATTRACE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;
			m_nFrame = 0;
			m_pOwner.m_Scene.m_MyMoto.Gold();
			pos = m_pOwner.m_Obj.transform.localPosition;
			m_nTimeCount = 0;
			

			// Turning the effect off before on makes it restart even when it is already active.
			m_pOwner.m_Scene.m_MyMoto.m_GoldEffect.SetActive(false);
			m_pOwner.m_Scene.m_MyMoto.m_GoldEffect.SetActive(true);

		}
		
		Vector3 pos;
		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					// m_nTimeCount is the total time pulled so far, so the travel allowed from the
					// start position grows with each step.
					m_nTimeCount += m_nTime;
					m_nTime  = 0;
					Vector3 motoLocalPosition = m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.localPosition;
					float   dis = Vector3.Distance(m_pOwner.m_Obj.transform.localPosition,motoLocalPosition);
					
					//吸铁石效果
					int nCount = 2;
					// With the magnet, frames 0 to 8 allow nine moves instead of three. This lets
					// gold from farther away visibly fly in before the snap.
					if(m_pOwner.m_Scene.m_MyMoto.m_bMagnet)
					{
						nCount = 8;
					}
					
					if(dis > 1 && m_nFrame <= nCount)
					{
						// Moving from the recorded start rather than the current position makes
						// the reach equal to elapsed time times 35. For example, after 0.09
						// seconds the item can be up to about 3.15 units from its start.
						m_pOwner.m_Obj.transform.localPosition = Vector3.MoveTowards(pos,motoLocalPosition,m_nTimeCount * 35);
						if(m_nFrame%2 == 0)
						{
							m_pOwner.m_Obj.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
						}
						else
						{
							m_pOwner.m_Obj.transform.localScale = new Vector3(1f,1f,1f);
						}
						
						m_nFrame ++;
						
					}
					else
					{
						m_pOwner.m_Obj.transform.localPosition = m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.localPosition;
						m_nTick = 2;
						m_pOwner.m_Obj.transform.localScale = new Vector3(1,1,1);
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
