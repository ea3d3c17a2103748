/*
 * This is the movement state machine of AiMotoDeath, kept in m_eStatus. Create waits 0.01 s and
 * then walks. Walk advances along the route in steps of at least 0.006 s and switches to Follow
 * once m_nFollow is 1; Follow marks m_nFollow 2 and steps the same way through the owner's Follow.
 * Death shows the fire effect, sends the attack machine to None, and after 3 s enters Reset. Reset
 * refills HP, clears following, hides the fire and zeroes speed, then after 0.01 s restarts
 * walking and the Idle attack state together.
 */
using UnityEngine;

namespace AiMotoDeathState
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
            m_pOwner.m_eStatus = STATUS.NONE;
        }

        public override void Execute(float nTime)
        {
        }

        public override void Exit()
        {
        }
    }

    //创建: 比赛开始后上路
    public class Create : State<AiMotoDeath>
    {
        public Create(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.CREATE;
            m_nTick = 1;
            m_nTime = 0.0f;
            // Any single frame of 0.01 s or more ends Create on its first update.
            m_nTimeMax = 0.01f;
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    m_pOwner.ChangeToWalk();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
        }
    }

    //沿路线前进, 被要求跟随时转入跟随
    public class Walk : State<AiMotoDeath>
    {
        public Walk(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.WALK;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
        }

        public override void Execute(float nTime)
        {
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;
                // As in Walk, the whole accumulated time is passed on. Frames of 0.004 s reach
                // 0.008 on the second update, so Forward(0.008) runs.
                m_pOwner.Forward(m_nTimeCount);
                // m_nFollow is read only after a step, so a request waits for the next 0.006 s
                // step. Value 1 is the request; Follow raises it to 2.
                if (m_pOwner.m_nFollow == 1)
                {
                    m_pOwner.ChangeToFollow();
                }
            }
        }

        public override void Exit()
        {
        }
    }

    //跟随玩家摩托
    public class Follow : State<AiMotoDeath>
    {
        public Follow(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.FOLLOW;
            // Value 2 records that following has begun. Reset reads it to see whether the bike
            // died while following, then clears it.
            m_pOwner.m_nFollow = 2;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
        }

        public override void Execute(float nTime)
        {
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;
                // Follow never leaves by itself; another caller must change the state.
                m_pOwner.Follow(m_nTimeCount);
            }
        }

        public override void Exit()
        {
        }
    }

    //停止
    public class Stop : State<AiMotoDeath>
    {
        public Stop(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.STOP;
            m_nTick = 1;
            m_nTime = 0.0f;
            // Execute is empty, so the bike stays put until some other state is chosen.
            m_nTimeMax = 0.0f;
        }

        public override void Execute(float nTime)
        {
        }

        public override void Exit()
        {
        }
    }

    //死亡: 原地着火, 不再攻击, 3秒后复位
    public class Death : State<AiMotoDeath>
    {
        public Death(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.DEATH;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 3.0f;
            m_pOwner.m_DeathFireEffect.SetActive(true);
            // The attack machine goes to None here and stays there until Reset calls
            // ChangeToSecondIdle, so Idle's polling stops while the bike burns.
            m_pOwner.ChangeToSecondNone();
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                // Any remainder past 3 s is dropped, and tick -1 makes the switch to Reset happen
                // once.
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    m_pOwner.ChangeToReset();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {
        }
    }

    //复位: 满血, 回到最近的路线上继续前进
    public class Reset : State<AiMotoDeath>
    {
        public Reset(AiMotoDeath owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.RESET;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.01f;
            // HP is refilled before the bike rejoins the route, so it returns at full health.
            m_pOwner.m_nHp = m_pOwner.m_nHpMax;
            // Example: an m_nFollowDir of -1 passes 0 to SetThreePos, and any other value passes
            // 1; the second argument is always 0.
            if (m_pOwner.m_nFollow == 2)
            {
                //跟随中死亡, 让出玩家摩托这一侧
                m_pOwner.m_Scene.m_MyMoto.SetThreePos(m_pOwner.m_nFollowDir == -1 ? 0 : 1, 0);
            }
            // This is cleared only after the test above, which needs the value held at death.
            m_pOwner.m_nFollow = 0;
            m_pOwner.m_DeathFireEffect.SetActive(false);
            // Speed is zeroed on entry, so the bike does not move during the 0.01 s wait.
            m_pOwner.Speed(0);
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    // Both machines restart in the same update: movement through
                    // ChangeToWalkAtEnd, then attacks through Idle, which Death had sent to None.
                    m_pOwner.ChangeToWalkAtEnd();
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
