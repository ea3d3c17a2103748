/*
 * On entry, plays the add-HP sound at half volume, marks the item ADD_HP, switches it to death,
 * and restarts the player's add-HP effect.
 */
using UnityEngine;


namespace ItemState 
{
	public class AddHp: State<Item> 
	{
		public AddHp(Item owner)
        {
            m_pOwner = owner;
		}
		
		public override void Enter() 
		{

			SoundManger.playOneShot(Comm.SOUND_AddHP,0.5f);
			m_pOwner.m_eStatus = STATUS.ADD_HP;
			m_pOwner.ChangeToDeath();
			// Turning the effect off and then on makes it replay, even if it was still showing.
			m_pOwner.m_Scene.m_MyMoto.m_GetAddHpEffect.SetActive(false);
			m_pOwner.m_Scene.m_MyMoto.m_GetAddHpEffect.SetActive(true);
		}

		public override void Execute(float nTime)
        {

		}
		
		public override void Exit() 
		{
		}
		
	}
}
