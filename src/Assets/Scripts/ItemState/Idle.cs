/*
 * Resting state that only sets the item's status to IDLE on entry. It does nothing per frame or on
 * exit.
 */
using UnityEngine;

namespace ItemState 
{
	public class Idle: State<Item> 
	{
		public Idle(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.IDLE;
		}

		public override void Execute(float nTime)
        {
		}
		
		public override void Exit() 
		{
		
		}
	}
}
