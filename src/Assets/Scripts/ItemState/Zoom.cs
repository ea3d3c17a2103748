/*
 * Only sets the item's status to ZOOM on entry. It runs no timer and does nothing per frame or on
 * exit.
 */
using UnityEngine;

namespace ItemState 
{
	public class Zoom: State<Item> 
	{
		public Zoom(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.ZOOM;
		}

		public override void Execute(float nTime)
        {
		}
		
		public override void Exit() 
		{
		}
	}
}
