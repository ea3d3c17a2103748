/*
 * Pauses a Scene. Enter switches every AI moto, car and AI death moto to their stop state, Execute
 * does nothing, and Exit switches the same three lists back to walking. The player's moto is not
 * touched by either step. Leaving this state therefore always resumes these objects in their
 * walking state, whatever state they were in before the pause.
 */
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

            // These tick and timer values are set, but Execute does no work for any tick.
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.03f;

            {
                AiMoto aiMoto;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    aiMoto = m_pOwner.m_MotoList[i];
                    aiMoto.ChangeToStop();
                }
            }
            {
                Car car;
                for (int i = 0; i < m_pOwner.m_CarList.Length; i++)
                {
                    car = m_pOwner.m_CarList[i];
                    car.ChangeToStop();
                }
            }
            {
                AiMotoDeath aiMotoDeath;
                for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                {
                    aiMotoDeath = m_pOwner.m_AiMotoDeathList[i];
                    aiMotoDeath.ChangeToStop();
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
                // Every object is sent to walking, not back to the state it had before Enter
                // stopped it.
                AiMoto aiMoto;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    aiMoto = m_pOwner.m_MotoList[i];
                    aiMoto.ChangeToWalk();
                }
            }
            {
                Car car;
                for (int i = 0; i < m_pOwner.m_CarList.Length; i++)
                {
                    car = m_pOwner.m_CarList[i];
                    car.ChangeToWalk();
                }
            }
            {
                AiMotoDeath aiMotoDeath;
                for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                {
                    aiMotoDeath = m_pOwner.m_AiMotoDeathList[i];
                    aiMotoDeath.ChangeToWalk();
                }
            }
        }
    }
}
