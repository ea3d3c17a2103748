/*
 * This is the attack state machine of AiMotoDeath, kept in m_eSecondStatus beside the movement
 * status. Idle polls every 0.05 s and enters the first attack whose check finds the player's
 * MyMoto, but only while the movement status is WALK or FOLLOW. An attack state shows its weapon
 * and plays its animation on entry, and deals damage at most once, on its first Execute. It
 * returns to Idle 0.4 s later, and its Exit hides the weapon and restores the riding animation.
 */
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
                // The remainder is dropped. With 0.03 s frames the sum reaches 0.06, a check runs,
                // and counting restarts at 0 rather than 0.01, so checks fall on every second
                // frame.
                m_nTime = 0.0f;
                // In any other movement status the poll still runs but starts nothing.
                if (m_pOwner.m_eStatus == AiMotoDeathState.STATUS.WALK || m_pOwner.m_eStatus == AiMotoDeathState.STATUS.FOLLOW)
                {
                    // Left is tested first, then right, so a player found on both sides gets the
                    // left attack. Forward is chosen only when neither side finds the player.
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

    //攻击: 挥动武器, 打中玩家则按武器攻击力扣血, 0.4秒后回到待机
    public abstract class Attack : State<AiMotoDeath>
    {
        private STATUS m_eAttackStatus;
        private string m_strAnimation;
        /// <summary>
        /// A value of 1 picks m_MotoWeapon1; any other value picks m_MotoWeapon2.
        /// </summary>
        private int m_nWeapon;

        public Attack(AiMotoDeath owner, STATUS eStatus, string strAnimation, int nWeapon)
        {
            m_pOwner = owner;
            m_eAttackStatus = eStatus;
            m_strAnimation = strAnimation;
            m_nWeapon = nWeapon;
        }

        //攻击范围内的玩家摩托
        protected abstract MyMoto Check();

        private GameObject Weapon()
        {
            return m_nWeapon == 1 ? m_pOwner.m_MotoWeapon1 : m_pOwner.m_MotoWeapon2;
        }

        public override void Enter()
        {
            m_pOwner.m_eSecondStatus = m_eAttackStatus;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.4f;
            m_pOwner.m_MotoDriver.CrossFade(m_strAnimation);
            // The weapon object may be unset, in which case only the animation plays.
            if (Weapon() != null)
            {
                Weapon().SetActive(true);
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                // Range is checked again here rather than reused from Idle. If the player is no
                // longer found, no damage is dealt, but the 0.4 s wait still runs.
                MyMoto pMyMoto = Check();
                if (pMyMoto != null)
                {
                    ItemTemplate temp = Client.GetInstance().m_ItemManager.GetTemplate(m_pOwner.m_nWeaponID);
                    // The damage is the weapon template's m_nHp, passed as a negative amount. For
                    // example, a template with m_nHp 20 gives SetHP(-20); with no template, SetHP
                    // gets 0.
                    pMyMoto.SetHP(temp != null ? -temp.m_nHp : 0);
                }
                // This update's frame time is not counted, so the 0.4 s wait starts from the next
                // update.
                m_nTick = 2;
            }
            else if (m_nTick == 2)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_pOwner.ChangeToSecondIdle();
                    // Tick -1 matches no branch, so a further call to Execute does nothing.
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
            if (Weapon() != null)
            {
                Weapon().SetActive(false);
            }
            // Every attack ends on Player1_Ride, whichever animation it started.
            m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
        }
    }

    //左攻击
    public class AttackLeft : Attack
    {
        public AttackLeft(AiMotoDeath owner) : base(owner, STATUS.ATTACK_LEFT, "Player1_Attack_Left", 1)
        {
        }

        protected override MyMoto Check()
        {
            return m_pOwner.CheckLeftAttack();
        }
    }

    //右攻击
    public class AttackRight : Attack
    {
        public AttackRight(AiMotoDeath owner) : base(owner, STATUS.ATTACK_RIGHT, "Player1_Attack_Right", 2)
        {
        }

        protected override MyMoto Check()
        {
            return m_pOwner.CheckRightAttack();
        }
    }

    //前攻击
    public class AttackForward : Attack
    {
        /// <summary>
        /// The forward attack reuses the left attack's animation and weapon 1, and differs only in
        /// its range check and status.
        /// </summary>
        public AttackForward(AiMotoDeath owner) : base(owner, STATUS.ATTACK_FORWARD, "Player1_Attack_Left", 1)
        {
        }

        protected override MyMoto Check()
        {
            return m_pOwner.CheckForwardAttack();
        }
    }
}
