/*
 * Spins the item's object about the y axis, one step every 0.3 s, for as long as the state lasts.
 */
using UnityEngine;

namespace ItemState 
{
	public class Rotation: State<Item> 
	{
		private float m_nAngle = 6f;
		
		public Rotation(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.ROTATION;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.3f;
			// Each entry picks a new step between 6 and 18 degrees. A 12-degree step turns the
			// item 40 degrees per second.
			m_nAngle = Random.Range(6f,18f);
		}

		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTime  = 0;
					// x and z are forced to 0 on each step, so any tilt is removed.
					m_pOwner.m_Obj.transform.localEulerAngles = new Vector3(0,m_pOwner.m_Obj.transform.localEulerAngles.y + m_nAngle,0);
				}
			}
		}
		
		public override void Exit() 
		{
		
		}
	}
}
