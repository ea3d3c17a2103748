/*
 * Race states for the player's motorcycle, each run by a StateMachine: Enter writes the owner's
 * m_eStatus and resets the step counter and timers, and Execute runs once a frame. Stop and Ready
 * hold still, Stop keeping the camera on the bike, while Death waits one second and then asks the
 * scene to end the race.
 */
using UnityEngine;

namespace MyMotoState
{
    /**
     * 前跳状态: 与左跳同样的弧线, 落地后回到行走
     */
    public class Jump : JumpLeft
    {
        public Jump(MyMoto owner) : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Set after base.Enter, so JUMP is the status left in place even if the inherited
            // Enter writes its own.
            m_pOwner.m_eStatus = MyMotoState.STATUS.JUMP;
        }
    }

    /**
     * 停止状态
     */
    public class Stop : State<MyMoto>
    {
        public Stop(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.STOP;
            // Stop has no timed steps; these values are reset only so the state starts clean.
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.0f;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
        }

        public override void Exit()
        {

        }
    }

    /**
     * 死亡状态(放弃复活, 比赛失败)
     */
    public class Death : State<MyMoto>
    {
        public Death(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.DEATH;
            Debug.Log("MyMoto进入死亡状态");

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 1.0f;
            m_pOwner.m_nCurrentSpeed = 0.0f;
            // Counted once on each entry into this state, so entering Death twice adds two.
            m_pOwner.m_nDieCount++;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
            // FollowCamera runs every frame, even after the timer has finished.
            if(m_nTick == 1)
            {
                m_nTime += nTime;
                // m_nTime accumulates the frame times until it reaches m_nTimeMax of 1.0 second;
                // ChangeToEnd then runs, and m_nTick -1 keeps it from running a second time.
                if(m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    m_pOwner.m_Win.m_Scene.ChangeToEnd();
                    m_nTick = -1;
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /**
     * 准备状态: 在起跑线等待倒计时, 由场景切换到行走
     */
    public class Ready : State<MyMoto>
    {
        public Ready(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.READY;
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.0f;
            // Speed is forced to zero, so a bike coming from any other state stands still at the
            // line.
            m_pOwner.m_nCurrentSpeed = 0.0f;
        }

        public override void Execute(float nTime)
        {
        }

        public override void Exit()
        {

        }
    }
}
