using UnityEngine;

namespace AiMotoDeathSecondState
{
    //无状态
    public class None : State<AiMotoDeath>
    {
        public None(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.NONE;
        }

        public override void Execute(float nTime)
        {
        }

        public override void Exit()
        {
        }
    }

    //待机: 检查玩家摩托是否在攻击范围内
    public class Idle : State<AiMotoDeath>
    {
        public Idle(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.IDLE;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.05f;
        }

        public override void Execute(float nTime)
        {
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTime = 0.0f;
                if (m_pOwner.m_eStatus == AiMotoDeathState.STATUS.WALK || m_pOwner.m_eStatus == AiMotoDeathState.STATUS.FOLLOW)
                {
                    if (m_pOwner.CheckLeftAttack() != null)
                    {
                        m_pOwner.ChangeToSecondAttackLeft();
                    }
                    else if (m_pOwner.CheckRightAttack() != null)
                    {
                        m_pOwner.ChangeToSecondAttackRight();
                    }
                    else if (m_pOwner.CheckForwardAttack() != null)
                    {
                        m_pOwner.ChangeToSecondAttackForward();
                    }
                }
            }
        }

        public override void Exit()
        {
        }
    }

    //左攻击
    public class AttackLeft : State<AiMotoDeath>
    {
        public AttackLeft(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.ATTACK_LEFT;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;
            m_pOwner.m_MotoDriver.CrossFade("Player1_Attack_Left");
            if (m_pOwner.m_MotoWeapon1 != null)
            {
                m_pOwner.m_MotoWeapon1.SetActive(true);
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                MyMoto pMyMoto = m_pOwner.CheckLeftAttack();
                if (pMyMoto != null)
                {
                    ItemTemplate temp = Client.GetInstance().m_ItemManager.GetTemplate(m_pOwner.m_nWeaponID);
                    pMyMoto.SetHP(temp != null ? -temp.m_nHp : 0);
                }
                m_nTick = 2;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
            if (m_pOwner.m_MotoWeapon1 != null)
            {
                m_pOwner.m_MotoWeapon1.SetActive(false);
            }
            m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
        }
    }

    //右攻击
    public class AttackRight : State<AiMotoDeath>
    {
        public AttackRight(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.ATTACK_RIGHT;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;
            m_pOwner.m_MotoDriver.CrossFade("Player1_Attack_Right");
            if (m_pOwner.m_MotoWeapon2 != null)
            {
                m_pOwner.m_MotoWeapon2.SetActive(true);
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                MyMoto pMyMoto = m_pOwner.CheckRightAttack();
                if (pMyMoto != null)
                {
                    ItemTemplate temp = Client.GetInstance().m_ItemManager.GetTemplate(m_pOwner.m_nWeaponID);
                    pMyMoto.SetHP(temp != null ? -temp.m_nHp : 0);
                }
                m_nTick = 2;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
            if (m_pOwner.m_MotoWeapon2 != null)
            {
                m_pOwner.m_MotoWeapon2.SetActive(false);
            }
            m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
        }
    }

    //前攻击
    public class AttackForward : State<AiMotoDeath>
    {
        public AttackForward(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = STATUS.ATTACK_FORWARD;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;
            m_pOwner.m_MotoDriver.CrossFade("Player1_Attack_Left");
            if (m_pOwner.m_MotoWeapon1 != null)
            {
                m_pOwner.m_MotoWeapon1.SetActive(true);
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                MyMoto pMyMoto = m_pOwner.CheckForwardAttack();
                if (pMyMoto != null)
                {
                    ItemTemplate temp = Client.GetInstance().m_ItemManager.GetTemplate(m_pOwner.m_nWeaponID);
                    pMyMoto.SetHP(temp != null ? -temp.m_nHp : 0);
                }
                m_nTick = 2;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
            if (m_pOwner.m_MotoWeapon1 != null)
            {
                m_pOwner.m_MotoWeapon1.SetActive(false);
            }
            m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
        }
    }
}
