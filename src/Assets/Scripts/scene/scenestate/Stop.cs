using UnityEngine;

//SceneState命名空间
namespace SceneState
{
    //停止状态
    public class Stop : State<Scene>
    {
        public Stop(Scene owner)
        {
            m_pOwner = owner;
        }

        //进入
        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.STOP;
            Debug.LogError("Scene 进入停止状态: " + m_pOwner.ToString());

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.03f;

            {
                AiMoto AiMoto;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    AiMoto = m_pOwner.m_MotoList[i];
                    AiMoto.ChangeToStop();
                }
            }
            {
                Car Car;
                for (int i = 0; i < m_pOwner.m_CarList.Length; i++)
                {
                    Car = m_pOwner.m_CarList[i];
                    Car.ChangeToStop();
                }
            }
            {
                AiMotoDeath AiMotoDeath;
                for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                {
                    AiMotoDeath = m_pOwner.m_AiMotoDeathList[i];
                    AiMotoDeath.ChangeToStop();
                }
            }
        }

        //执行
        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {

            }
        }

        //退出
        public override void Exit()
        {
            {
                AiMoto AiMoto;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    AiMoto = m_pOwner.m_MotoList[i];
                    AiMoto.ChangeToWalk();
                }
            }
            {
                Car Car;
                for (int i = 0; i < m_pOwner.m_CarList.Length; i++)
                {
                    Car = m_pOwner.m_CarList[i];
                    Car.ChangeToWalk();
                }
            }
            {
                AiMotoDeath AiMotoDeath;
                for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                {
                    AiMotoDeath = m_pOwner.m_AiMotoDeathList[i];
                    AiMotoDeath.ChangeToWalk();
                }
            }
        }
    }
}
