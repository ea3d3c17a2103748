/*
 * Flies the player's thrown weapon at the moto's current target. Enter checks that a target exists
 * and moves the item to the moto's second weapon, which it destroys. It sets the item's speed from
 * the moto's speed and counts the pickup by template id. Execute steps the item toward the target
 * every 0.1 seconds. On arrival it hits the target, clears it and returns the moto to
 * ChangeToSecondIdle, then ends the item through ChangeToDeath.
 */
using UnityEngine;


namespace ItemState 
{
	public class ThrowWeapons: State<Item> 
	{
		public ThrowWeapons(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.THROW_WEAPONS;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.1f;
			// Without a target there is nothing to fly at, so the item ends at once.
			if(m_pOwner.m_Scene.m_MyMoto.m_TargetMoto == null)
			{
				Debug.LogError("扔武器出现空对象");
				m_pOwner.ChangeToDeath();
				return;
			}
			m_pOwner.m_Obj.SetActive(false);
			
			Vector3 weaponPosition = new Vector3(0,0,0);
			// When the moto has no second weapon, the throw starts from the world origin.
			if(m_pOwner.m_Scene.m_MyMoto.m_MotoWeapon2 != null)
			{
				weaponPosition = m_pOwner.m_Scene.m_MyMoto.m_MotoWeapon2.transform.position;
				

				GameObject.Destroy(m_pOwner.m_Scene.m_MyMoto.m_MotoWeapon2);
				m_pOwner.m_Scene.m_MyMoto.m_MotoWeapon2 = null;
			}
			m_AttackTrans = m_pOwner.m_Obj.transform;
			m_AttackTrans.gameObject.SetActive(true);
			m_AttackTrans.position = weaponPosition;
			
			
			
			// The throw starts 20 percent faster than the moto.
			m_pOwner.m_nSpeed = m_pOwner.m_Scene.m_MyMoto.m_nSpeed*1.2f;
			
			m_pOwner.m_Scene.m_MotoGetItems[m_pOwner.m_Template.m_nId] ++;
		}
		
		Transform m_AttackTrans;
		
		public Vector3 m_TargetPos = new Vector3();
		
		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTimeCount = m_nTime;
					m_nTime  = 0;
					try
					{
						Vector3 pos1 = m_AttackTrans.position;
                        Vector3 targetPos = m_pOwner.m_Scene.m_MyMoto.m_TargetMoto.m_Obj.transform.position;
						targetPos = new Vector3(targetPos.x,2.3f,targetPos.z);
						Vector3 vec = targetPos - pos1;
					
						
						m_AttackTrans.rotation = Quaternion.LookRotation(vec);
					
						float dis = vec.magnitude;
						
						// The step is taken at the current speed, and only then is speed raised by
						// 30 per second. For example, speed 50 and 0.1 seconds give a 5-unit step
						// and a speed of 53 for the next one.
						float dis2 = m_nTimeCount * m_pOwner.m_nSpeed;
						m_pOwner.m_nSpeed += m_nTimeCount * 30;
						// Arrival means the remaining distance is shorter than one step or under 3
						// units.
						if(dis < dis2 || dis < 3)
						{
							m_nTick = 2;
						}
						else
						{
							m_AttackTrans.position = pos1 + vec/dis*dis2;
							// The position is flattened to height 1 after every move.
							m_AttackTrans.position = new Vector3(m_AttackTrans.position.x ,1,m_AttackTrans.position.z);
						}
					}
					catch(System.NullReferenceException error)
					{
                        Debug.LogError("扔武器，目标对象为空,error=" + error.ToString());
					}
					

				}
			}		
			else if(m_nTick == 2)
			{
				m_AttackTrans.gameObject.SetActive(false);
				m_pOwner.m_Obj.SetActive(false);
				
				// The hit is applied before the target reference is cleared, because ChangeToHit
				// is called through that reference.
				m_pOwner.m_Scene.m_MyMoto.m_TargetMoto.ChangeToHit();

				m_pOwner.m_Scene.m_MyMoto.m_TargetMoto = null;
				
				m_pOwner.m_Scene.m_MyMoto.ChangeToSecondIdle();
	
				m_nTick = 3;
			}
			else if(m_nTick == 3)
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
