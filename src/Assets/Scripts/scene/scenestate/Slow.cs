/*
 * Slow-down phase of a scene: on entry it marks the scene SLOW, slows the player's moto and
 * switches it to walking, and slows each AI death moto. Each Execute keeps updating all these
 * motos and counts elapsed time. After one second it resets the camera, switches the scene to
 * racing and resumes every moto.
 */
using UnityEngine;

//SceneState命名空间
namespace SceneState
{
	//慢/Slow状态
	public class Slow : State<Scene>
    {
        public float m_nDir = 1.0f;

        public Slow(Scene owner)
        {
            m_pOwner = owner;
        }

        //进入
        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.SLOW;

            // A tick of 1 arms the one-second countdown, and m_nTimeMax sets its length.
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 1.0f;
            m_nFrame = 0;

            m_pOwner.m_MyMoto.Slow();
            m_pOwner.m_MyMoto.ChangeToWalk();

            {
                AiMotoDeath mMotoAiDeath;
                for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                {
                    mMotoAiDeath = m_pOwner.m_AiMotoDeathList[i];
                    mMotoAiDeath.Slow();
                }
            }
        }

        //执行
        public override void Execute(float nTime)
        {
            m_pOwner.m_MyMoto.Update(nTime);
            {
                AiMotoDeath mMotoAiDeath;
                for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                {
                    mMotoAiDeath = m_pOwner.m_AiMotoDeathList[i];
                    mMotoAiDeath.Update(nTime);
                }
            }

            // The countdown runs only while the tick is 1. For example, frames of 0.25 seconds
            // reach 1.0 on the fourth call.
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    m_pOwner.SetCameraType(0, 0);
                    m_pOwner.ChangeToRace();
                    m_pOwner.m_MyMoto.Resume();

                    {
                        AiMotoDeath mMotoAiDeath;
                        for (int i = 0; i < m_pOwner.m_AiMotoDeathList.Length; i++)
                        {
                            mMotoAiDeath = m_pOwner.m_AiMotoDeathList[i];
                            mMotoAiDeath.Resume();
                        }
                    }

                    // A tick of -1 stops the countdown, so the race switch and the resumes happen
                    // only once.
                    m_nTick = -1;
                }
            }
        }

        //退出
        public override void Exit()
        {

        }
    }
}
