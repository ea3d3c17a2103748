/*
 * Moves an item along a looping path stored in m_ParameterList as x,z pairs, at height 0.5. Tick 1
 * waits, then picks the next point. Tick 2 steps toward that point every 0.1 s, and on arrival
 * waits a random 2 to 5 s before going back to tick 1.
 */
using UnityEngine;

namespace ItemState 
{
	public class Patrol: State<Item> 
	{
		public Patrol(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.PATROL;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.6f;
			// Without a path the item drops to Idle, and tick -1 keeps Execute inert.
			if(m_pOwner.m_ParameterList == null)
			{
				m_pOwner.ChangeToIdle();
				m_nTick = -1;
			}
			
		}
		
		/// <summary>
		/// Index of the current point pair. Enter does not reset it, so re-entering the state
		/// carries on from it.
		/// </summary>
		int m_nCurrentPos = 0;//当前第几个点
		Vector3 m_TargetPos = new Vector3();
		
		public override void Execute(float nTime)
        {
			//路径以 x0,z0, x1,z1, x2,z2……格式，数字分别代表路径的x和y(就是2d场景中的x和z)
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTime = 0;
					m_nTimeMax = 0.1f;
					m_nTick = 2;
					m_nCurrentPos ++;
					// Wraps back to the first pair past the end. With 6 values (3 points), index 3
					// gives 6 >= 6 and resets to 0.
					if(m_nCurrentPos*2 >= m_pOwner.m_ParameterList.Length)
					{
						m_nCurrentPos = 0;
					}
					m_TargetPos.Set(m_pOwner.m_ParameterList[m_nCurrentPos*2],0.5f,m_pOwner.m_ParameterList[m_nCurrentPos*2 +1]);
				
				}
			}	
			else if(m_nTick == 2)
			{	
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTimeCount = m_nTime;
					m_nTime  = 0;
					float dis = Vector3.Distance(m_TargetPos,m_pOwner.m_Obj.transform.position);
					// Step length is elapsed time times 6, so 0.1 s gives 0.6 units. A target
					// within that distance ends the move without snapping onto it.
					float dis2 =m_nTimeCount*6;
					if(dis > dis2)
					{
						m_pOwner.m_Obj.transform.position = Vector3.MoveTowards(m_pOwner.m_Obj.transform.position,m_TargetPos,dis2);
					}
					else
					{
						m_nTime = 0;
						m_nTimeMax = Random.Range(2f,5f);
						m_nTick = 1;
						
					}
				}
			}		
		}
		
		public override void Exit() 
		{
		
		}
		
	}
}
