/*
 * Drives a fired missile. Enter aims it along the player's moto, sets its height and speed, and
 * looks for a target in front of the moto. Execute is a tick machine. Tick 1 flies straight ahead
 * and accelerates. Tick 2 homes on the chosen car, item or AiMotoDeath and destroys it on contact.
 * Tick 3 waits one second after the burst effect, then calls ChangeToDeath on the missile item.
 */
using UnityEngine;


namespace ItemState 
{
	public class Missle: State<Item> 
	{
		public Missle(Item owner)
        {
            m_pOwner = owner;
        }
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.MISSILE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.06f;

			m_pOwner.m_Obj.transform.eulerAngles = m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.eulerAngles;

			m_pOwner.m_Obj.transform.position = new Vector3(m_pOwner.m_Obj.transform.position.x,2.4f,m_pOwner.m_Obj.transform.position.z);
			
			m_pOwner.m_nSpeed = 60;

            // The car, item and AiMotoDeath lists are scanned in that order. Each loop keeps only
            // its first match. A later list's match overwrites m_nTargetIndex, so the AiMotoDeath
            // target outranks an item, and an item outranks a car.
            for (int i = 0; i < m_pOwner.m_Scene.m_BreachCarList.Count; i++)
            {
                Car car = (Car)m_pOwner.m_Scene.m_BreachCarList[i];
                if (car.m_eStatus == CarState.STATUS.DEATH) continue;

                if (CheckTarget(car.m_Obj.transform.position) == true)
                {
                    m_TargetCar = car;
                    m_nTargetIndex = 1;
                    // With a target, homing starts straight away at the 0.06-second interval set
                    // above.
                    m_nTick = 2;
                    break;
                }
            }

			for(int i = 0;i < m_pOwner.m_Scene.m_BreachList.Count;i++)
			{
				Item item = (Item)m_pOwner.m_Scene.m_BreachList[i];
				if(item.m_eStatus == STATUS.DEATH) continue;
				
				if(CheckTarget(item.m_Obj.transform.position) == true)
				{
					m_TargetItem = item;
					m_nTargetIndex = 2;
					m_nTick = 2;
					break;
				}
			}

            for (int i = 0; i < m_pOwner.m_Scene.m_BreachAiMotoDeathList.Count; i++)
            {
                AiMotoDeath aiMoto = (AiMotoDeath)m_pOwner.m_Scene.m_BreachAiMotoDeathList[i];
                if (aiMoto.m_eStatus == AiMotoDeathState.STATUS.DEATH) continue;

                if (CheckTarget(aiMoto.m_Obj.transform.position) == true)
                {
                    m_TargeAiMotoDeath = aiMoto;
                    m_nTargetIndex = 3;
                    m_nTick = 2;
                    break;
                }
            }
		}
		
		/// <summary>
		/// Tests the target against the player's moto, not the missile. The squared distance must
		/// lie between 256 and 4000, which is roughly 16 to 63 units. The angle from the moto's
		/// forward direction must also be under 20 degrees. A target 30 units dead ahead gives 900
		/// and 0 degrees and passes.
		/// </summary>
		public bool CheckTarget(Vector3 targetPos)
        {
			bool isTarget = false;

			Vector3 vec = targetPos - m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.position;
			if(vec.sqrMagnitude > 16*16 && vec.sqrMagnitude < 4000)
			{
				float angle = Mathf.Acos(Vector3.Dot(vec.normalized ,m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.forward)) * Mathf.Rad2Deg;//转成角度
				if(angle < 20)
				{
					isTarget = true;
				}
			}
			
			return isTarget;
		}

		
		public override void Execute(float nTime)
        {
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime  > m_nTimeMax)
				{
					m_nTimeCount = m_nTime;
					m_nTime  = 0;
					m_nTimeMax = 0.06f;
					// Speed grows by 3 per 0.06-second step, so from 60 it reaches about 110 after
					// one second of straight flight.
					m_pOwner.m_nSpeed += 3;

					// A set target switches to homing with slower 0.1-second updates.
					if(m_nTargetIndex != 0)
					{
						m_nTime  = 0;
						m_nTimeMax = 0.1f;
						m_nTick = 2;
					}
					else
					{
			 			// Forward advances the missile by this step's elapsed time. Once
			 			// m_MissleAttackDis exceeds Comm.MISSLEATTACKDIS, the missile bursts in
			 			// place without hitting anything.
			 			m_pOwner.Forward(m_nTimeCount);
						 if(m_pOwner.m_MissleAttackDis > Comm.MISSLEATTACKDIS)
						 {
							ParticleSystem effect_burst = m_pOwner.m_Obj.transform.Find("effect_burst").GetComponent<ParticleSystem>();
							effect_burst.Play();	
							m_nTime  = 0;
							m_nTimeMax = 1f;
							m_nTick = 3;
						}
					}
					

				}
			}
			else if(m_nTick == 2)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTimeCount = m_nTime;
					m_nTime  = 0;
					
					// The target's height is replaced by the missile's own, so the closing
					// distance and steering stay horizontal.
					Vector3 targetpos = Vector3.zero;
                    if (m_nTargetIndex == 1)
                    {
                        targetpos = m_TargetCar.m_Obj.transform.position;
                        targetpos.y = m_pOwner.m_Obj.transform.position.y;
                    }
					else if(m_nTargetIndex == 2)
					{
						targetpos = m_TargetItem.m_Obj.transform.position;
						targetpos.y = m_pOwner.m_Obj.transform.position.y;
					}
                    else if (m_nTargetIndex == 3)
                    {
                        targetpos = m_TargeAiMotoDeath.m_Obj.transform.position;
                        targetpos.y = m_pOwner.m_Obj.transform.position.y;
                    }

					// Within 1 unit counts as a hit. The effect on the target depends on its kind:
					// a car dies, an item goes to ChangeToBreach, and an AiMotoDeath dies with
					// death type 1.
					if(Vector3.Distance(targetpos,m_pOwner.m_Obj.transform.position) < 1)
					{
						ParticleSystem effect_burst = m_pOwner.m_Obj.transform.Find("effect_burst").GetComponent<ParticleSystem>();
						effect_burst.Play();
						SoundManger.playOneShot(Comm.Sound_MissileBlast,0.5f);
                        if (m_nTargetIndex == 1)
                        {
                            m_TargetCar.ChangeToDeath();
                        }
						else if(m_nTargetIndex == 2)
						{
							m_TargetItem.ChangeToBreach();
						}
                        else if (m_nTargetIndex == 3)
                        {
                            m_TargeAiMotoDeath.m_nDeathType = 1;
                            m_TargeAiMotoDeath.ChangeToDeath();
                        }
						m_nTime  = 0;
						m_nTimeMax = 1f;
						m_nTick = 3;
					}
					else
					{
						Vector3 pos1 = m_pOwner.m_Obj.transform.position;
						
						Vector3 vec = targetpos - pos1;
						Quaternion q = Quaternion.LookRotation(vec);
						// The Lerp factor is elapsed time times 3.6. At a 0.1-second step the
						// missile turns 36 percent of the way toward the target, while MoveTowards
						// caps travel at speed times elapsed time.
						m_pOwner.m_Obj.transform.rotation = Quaternion.Lerp(m_pOwner.m_Obj.transform.rotation, q,m_nTimeCount * 3.6f);
						m_pOwner.m_Obj.transform.position = Vector3.MoveTowards(pos1,targetpos,m_pOwner.m_nSpeed*m_nTimeCount);
					}
				}
			}
			else if(m_nTick == 3)
			{
				m_nTime += nTime;
				if(m_nTime  > m_nTimeMax)
				{
					m_pOwner.ChangeToDeath();
					m_nTick = -1;
				}
			}	
		}
		
		Item 	m_TargetItem;
		
		Car m_TargetCar;
        AiMotoDeath m_TargeAiMotoDeath;
		

		int m_nTargetIndex = 0;
		
		public override void Exit() 
		{
		}
		
	}
}
