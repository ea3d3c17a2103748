/*
 * Drives the race state. On each frame it updates every AI moto and checks its items, then updates
 * the player's moto, checks its items and calls CheckCar on it. Enter only sets the status and
 * clears the timer fields.
 */
using UnityEngine;

//SceneState命名空间
namespace SceneState
{
	//比赛状态
	public class Race : State<Scene>
    {
        public Race(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.RACE;
            Debug.Log("Scene 进入/比赛状态: " + m_pOwner.ToString());

            m_nTime = 0f;
            m_nTimeMax = 0f;
        }

        public override void Execute(float nTime)
        {
            {
                AiMoto aiMoto;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    aiMoto = m_pOwner.m_MotoList[i];
                    aiMoto.Update(nTime);
                    aiMoto.CheckItem();
                }
            }
            
            m_pOwner.m_MyMoto.Update(nTime);
            m_pOwner.m_MyMoto.CheckItem();

            m_pOwner.m_MyMoto.CheckCar();
        }

        public override void Exit()
        {

        }
    }
}
