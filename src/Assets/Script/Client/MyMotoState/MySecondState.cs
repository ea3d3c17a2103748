/*
 * Runs the second, attack-level state layer of the player moto, beside the movement layer that
 * writes m_eStatus. Idle polls every 0.05 s while the moto is walking or turning and the scene is
 * not in slow motion. When it finds a live target on the left or right, it stores it in
 * m_TargetMoto and calls the owner's ChangeToSecondAttack methods; in battle scenes it also sets
 * AI motos behind into following. Each attack state sets m_eSecondStatus, plays a weapon sound,
 * shows a weapon model, hits m_TargetMoto on its first Execute and returns to Idle through
 * ChangeToSecondIdle after a timer. AttackMissile instead runs a three-step launch timeline.
 */
using UnityEngine;

namespace MyMotoSecondState
{
    /**
     * 双开状态 无状态
     */
	public class None : State<MyMoto>
	{
		public None(MyMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter()
		{
            m_pOwner.m_eSecondStatus = MyMotoSecondState.STATUS.NONE;
		}
		
		public override void Execute(float nTime)
		{
		}
		
		public override void Exit()
		{

		}
	}

    /**
     * 双开状态 移动状态
     */
    public class Idle : State<MyMoto>
    {
        public Idle(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = MyMotoSecondState.STATUS.IDLE;
            m_nTick = 1;
            m_nTime = 0.0f;
            // Checks run at most once per 0.05 s period rather than on every frame.
            m_nTimeMax = 0.05f;
        }

        public override void Execute(float nTime)
        {
            m_nTime += nTime;

            if (m_nTime >= m_nTimeMax)
            {
                // The time past 0.05 s is dropped, so with 0.016 s frames a check runs on every
                // fourth frame (0.064 s) and the next period starts from zero. The reset comes
                // before the slow-motion test, so during SLOW the timer keeps cycling but no check
                // is made.
                m_nTime = 0.0f;

                if (m_pOwner.m_Win.m_Scene.m_eStatus == SceneState.STATUS.SLOW )
                    return;

				// Attacks and follow assignments are only considered while the movement layer is
				// in WALK, MOVE_LEFT or MOVE_RIGHT; line, jump, reset and create states are
				// excluded.
				if(m_pOwner.m_eStatus == MyMotoState.STATUS.WALK || m_pOwner.m_eStatus == MyMotoState.STATUS.MOVE_LEFT || m_pOwner.m_eStatus == MyMotoState.STATUS.MOVE_RIGHT)
                {
                    //---[攻击判定]------------------------------
                    if(m_pOwner.m_MotoWeapon1 != null)
                    {
						// The test depends on the numeric order of ITEM_WEAPON: the machine gun
						// and every value from MISSILE upward take part, and any other value below
						// MISSILE skips the side and forward checks.
						if(m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MACHINEGUN || m_pOwner.m_nWeaponID >= (int)ITEM_WEAPON.MISSILE)
						{
					        // Left is tried first, so when targets exist on both sides the left
					        // one wins; a side target only counts while its m_nHp is above zero.
					        AiMotoDeath pAiMotoDeath = m_pOwner.CheckLeftAttack();
					        if( pAiMotoDeath != null && pAiMotoDeath.m_nHp > 0)
					        {
                                // m_TargetMoto must be set before the state change, because the
                                // attack state's first Execute reads it to apply the hit.
                                m_pOwner.m_TargetMoto = pAiMotoDeath;
                                // The slow-motion direction is 1 for a left attack and -1 for a
                                // right one.
                                m_pOwner.m_Win.m_Scene.m_StateSlow.m_nDir = 1.0f;
                                m_pOwner.ChangeToSecondAttackLeft();
					        }
					        else
					        {
						        pAiMotoDeath = m_pOwner.CheckRightAttack();
						        if( pAiMotoDeath != null && pAiMotoDeath.m_nHp > 0)
						        {
                                    m_pOwner.m_TargetMoto = pAiMotoDeath;
                                    m_pOwner.m_Win.m_Scene.m_StateSlow.m_nDir = -1.0f;
                                    m_pOwner.ChangeToSecondAttackRight();
						        }
						        else
						        {
                                    // With no side target, the forward check starts no attack and
                                    // has no HP test: the moto takes the speed of the moto found
                                    // ahead, and the sparks effect is switched off and on again so
                                    // it is re-enabled on each such poll.
                                    pAiMotoDeath = m_pOwner.CheckForwardAttack();
							        if(pAiMotoDeath != null)
							        {
							            m_pOwner.m_nCurrentSpeed = pAiMotoDeath.m_nCurrentSpeed;
							            m_pOwner.m_SparksEffect.SetActive(false);
							            m_pOwner.m_SparksEffect.SetActive(true);
							        }
						        }
					        }
				        }
                    }


                    //---[追踪判定]------------------------------
                    if(m_pOwner.m_Win.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.BATTLE)
                    {
                        // Each rear slot is handed out once: GetThreePos must still return 0 for
                        // that side, and SetThreePos then marks it 1 so later polls do not
                        // reassign it. SetFollow gets -1 for the left rear and 1 for the right
                        // rear.
                        AiMotoDeath pAiMotoDeath = m_pOwner.CheckLeftRear();
                        if(pAiMotoDeath != null && m_pOwner.GetThreePos(0) == 0)
                        {
                            pAiMotoDeath.SetFollow(1, -1);
                            m_pOwner.SetThreePos(0, 1);
                        }

                        pAiMotoDeath = m_pOwner.CheckRightRear();
                        if(pAiMotoDeath != null && m_pOwner.GetThreePos(1) == 0)
                        {
                            pAiMotoDeath.SetFollow(1, 1);
                            m_pOwner.SetThreePos(1, 1);
                        }
                    }
                }
            }
        }

        public override void Exit()
        {

        }
    }




    /**
    * 左攻击状态
    */
    public class AttackLeft : State<MyMoto>
    {
        public AttackLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            // A weapon ID outside these six plays no sound, but the rest of Enter still runs.
            if(m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MACHINEGUN ) //機關槍
            {
                SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK1, 0.5f);
            }
            else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MISSILE) //飛彈
            {
                SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK2, 0.5f);
            }
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.FLAME) //火焰槍
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK3, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.TRACKING_MISSILE) 	//對空飛彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK4, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.EXPLOSIVE) 			//炸彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK5, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MAGNETIC) 			//磁力
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK6, 0.5f);
			}
			m_pOwner.m_eSecondStatus = MyMotoSecondState.STATUS.ATTACK_LEFT;
            // Tick 1 makes the next Execute apply the hit once; tick 2 then waits m_nTimeMax (0.4
            // s) before the weapon is put away.
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;

            m_pOwner.m_MotoDriver.CrossFade("Player1_Attack_Left");
            // The attack weapon and its trail are shown while m_MotoWeapon3 is hidden; Execute
            // reverses all of these when the timer ends.
            m_pOwner.m_MotoWeapon1.SetActive(true);
            m_pOwner.m_meleeWeaponTrail1.Emit = true;
            m_pOwner.m_meleeWeaponTrail1.SetTrailActive(true);
            m_pOwner.m_MotoWeapon3.SetActive(false);
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                if (m_pOwner.m_TargetMoto != null)
                {
                    // The hit goes to whatever m_TargetMoto holds at this moment, and SetHP is
                    // passed the weapon ID rather than an amount.
                    m_pOwner.m_TargetMoto.ChangeToHit();
                    m_pOwner.m_TargetMoto.SetHP(m_pOwner.m_nWeaponID);
                }

                m_nTick = 2;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                // Enter set m_nTime to 0 and the hit frame adds nothing, so the 0.4 s is measured
                // from the frame after the hit.
                if (m_nTime >= m_nTimeMax)
                {
                    if(m_pOwner.m_MotoWeapon1 != null)
                    {
                        m_pOwner.m_MotoWeapon1.SetActive(false);
                    }

                    m_pOwner.m_meleeWeaponTrail1.Emit = false;
                    m_pOwner.m_meleeWeaponTrail1.SetTrailActive(false);
                    m_pOwner.m_MotoWeapon3.SetActive(true);
                    m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
                    m_pOwner.ChangeToSecondIdle();
                    // A tick of -1 matches neither branch, so further Execute calls on this
                    // instance do nothing until Enter runs again.
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }
    /**
    * 右攻击状态
    */
    public class AttackRight : State<MyMoto>
    {
        public AttackRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

		public override void Enter()
		{
			if(m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MACHINEGUN ) //機關槍
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK1, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MISSILE) //飛彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK2, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.FLAME) //火焰槍
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK3, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.TRACKING_MISSILE) 	//對空飛彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK4, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.EXPLOSIVE) 			//炸彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK5, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MAGNETIC) 			//磁力
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK6, 0.5f);
			}
            m_pOwner.m_eSecondStatus = MyMotoSecondState.STATUS.ATTACK_RIGHT;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;

            m_pOwner.m_MotoDriver.CrossFade("Player1_Attack_Right");
            // Mirrors AttackLeft with the right-hand weapon model, trail 2 and the right attack
            // animation.
            m_pOwner.m_MotoWeapon2.SetActive(true);
            m_pOwner.m_meleeWeaponTrail2.Emit = true;
            m_pOwner.m_meleeWeaponTrail2.SetTrailActive(true);
            m_pOwner.m_MotoWeapon3.SetActive(false);
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                if (m_pOwner.m_TargetMoto != null)
                {
                    m_pOwner.m_TargetMoto.ChangeToHit();
                    m_pOwner.m_TargetMoto.SetHP(m_pOwner.m_nWeaponID);
                }

                m_nTick = 2;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    if(m_pOwner.m_MotoWeapon2 != null)
                    {
                        m_pOwner.m_MotoWeapon2.SetActive(false);
                    }

                    m_pOwner.m_meleeWeaponTrail2.Emit = false;
                    m_pOwner.m_meleeWeaponTrail2.SetTrailActive(false);

                    if(m_pOwner.m_MotoWeapon3 != null)
                    {
                        m_pOwner.m_MotoWeapon3.SetActive(true);
                    }

                    m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
                    m_pOwner.ChangeToSecondIdle();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }
    /**
    * 前攻击状态
    */
    public class AttackForward : State<MyMoto>
    {
        public AttackForward(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
			if(m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MACHINEGUN ) //機關槍
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK1, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MISSILE) //飛彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK2, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.FLAME) //火焰槍
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK3, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.TRACKING_MISSILE) 	//對空飛彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK4, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.EXPLOSIVE) 			//炸彈
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK5, 0.5f);
			}
			else if (m_pOwner.m_nWeaponID == (int)ITEM_WEAPON.MAGNETIC) 			//磁力
			{
				SoundManger.playOneShot(Comm.SOUND_WEAPONATTACK6, 0.5f);
			}
			
			m_pOwner.m_eSecondStatus = MyMotoSecondState.STATUS.ATTACK_FORWARD;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;

            // The forward attack reuses the left attack animation and m_MotoWeapon1 but leaves
            // trail 1 untouched; Execute only swaps the weapon models back.
            m_pOwner.m_MotoDriver.CrossFade("Player1_Attack_Left");
            m_pOwner.m_MotoWeapon1.SetActive(true);
            m_pOwner.m_MotoWeapon3.SetActive(false);
        }

        public override void Execute(float nTime)
        {
            if(m_nTick == 1)
            {
                if(m_pOwner.m_TargetMoto != null)
                {
                    m_pOwner.m_TargetMoto.ChangeToHit();
                    m_pOwner.m_TargetMoto.SetHP(m_pOwner.m_nWeaponID);
                }

                m_nTick = 2;
            }
            else if(m_nTick == 2)
            {
                m_nTime += nTime;
                if(m_nTime >= m_nTimeMax)
                {
                    m_pOwner.m_MotoWeapon1.SetActive(false);
                    m_pOwner.m_MotoWeapon3.SetActive(true);
                    m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
                    m_pOwner.ChangeToSecondIdle();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /**
    * 導彈攻擊狀態
    */
    public class AttackMissile : State<MyMoto>
    {
        public AttackMissile(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = MyMotoSecondState.STATUS.ATTACK_MISSILE;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.1f;
            // Weapon 18 is attached for the launch, and the end of the timeline reattaches
            // m_nWeaponID.
            m_pOwner.AttachWeapon(18);

            m_pOwner.m_MotoDriver.Play("Player1_LaunchMissile1");
        }

        public override void Execute(float nTime)
        {
            // m_nTime is never reset between ticks, so each new m_nTimeMax is a time since Enter:
            // the missile is created at 0.1 s, the second launch animation plays at 0.3 s and the
            // state returns to Idle at 1.0 s.
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    // Tick 1 moves to tick 2 in the same step, so only one missile is created for
                    // each entry.
                    m_pOwner.m_Win.m_Scene.CreateMissle();
                    m_nTimeMax = 0.3f;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.m_MotoDriver.Play("Player1_LaunchMissile2");
                    m_nTimeMax = 1.0f;
                    m_nTick = 3;
                }
            }
            else if (m_nTick == 3)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
                    m_pOwner.AttachWeapon(m_pOwner.m_nWeaponID);
                    m_pOwner.ChangeToSecondIdle();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }
}
