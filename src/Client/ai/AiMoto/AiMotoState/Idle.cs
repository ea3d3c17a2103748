/*
 * AI idle state only marks STATUS.IDLE; Execute does nothing, so a caller outside this state must
 * change it.
 */
using UnityEngine;

namespace AiMotoState
{
  // 空闲: 创建后在起跑线等待
  public class Idle : State<AiMoto>
  {
    public Idle(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.IDLE;
    }

    public override void Execute(float nTime)
    {
    }

    public override void Exit()
    {
    }
  }
}
