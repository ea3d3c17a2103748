using UnityEngine;

namespace MyMotoState
{
    /**
     * 前跳状态
     */
    public class Jump : State<MyMoto>
    {
        private float m_nHeight;
        private float m_nFieldOfView;
        public Jump(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.JUMP;
            Debug.Log("进入前跳状态: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
            m_nHeight = 0.0f;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.JumpCamera(m_nHeight, m_nFieldOfView);
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;
                if(m_nTick == 1)
                {
                    m_nHeight += m_nTimeCount * 2.5f * 1.8f;
                    if (m_nHeight >= 2.5f)
                    {
                        m_nTick = 2;
                    }
                }
                else if(m_nTick == 2)
                {
                    m_nHeight -= m_nTimeCount * 2.5f * 2.0f;
                    if (m_nHeight <= 0.0f)
                    {
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }
                m_pOwner.Forward(m_nTimeCount);
            }
        }

        public override void Exit()
        {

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
            m_pOwner.m_nDieCount++;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
            if(m_nTick == 1)
            {
                m_nTime += nTime;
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
