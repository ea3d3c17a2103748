/*
 * Marks the AiMoto's status STOP and resets the timer fields. Execute is empty, so Forward is not
 * called while in this state.
 */
using UnityEngine;

namespace AiMotoState
{
  // 停止: 不再前进
  public class Stop : State<AiMoto>
  {
    public Stop(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.STOP;
      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 0f;
    }

    public override void Execute(float nTime)
    {
    }

    public override void Exit()
    {
    }
  }
}
