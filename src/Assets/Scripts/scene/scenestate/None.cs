/*
 * Idle scene state: entering it only marks the owning scene's status as NONE, while per-frame
 * execution and exit do nothing.
 */
using UnityEngine;

//SceneState命名空间
namespace SceneState
{
	//无状态
	public class None : State<Scene>
    {
        public None(Scene owner)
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
}
