/*
 * AI hit state: speed drops to zero, the hit position is stored in m_HitPos, and after one second
 * of accumulated time the owner is sent to Reset.
 */
using UnityEngine;

namespace AiMotoState
{
  // 被撞击: 停下1秒后复位
  public class Hit : State<AiMoto>
  {
    public Hit(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.HIT;
      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 1.0f;
      m_pOwner.m_HitPos = m_pOwner.m_Obj.transform.position;
      m_pOwner.m_nCurrentSpeed = 0;
    }

    public override void Execute(float nTime)
    {
      if (m_nTick == 1)
      {
        m_nTime += nTime;
        if (m_nTime >= m_nTimeMax)
        {
          m_pOwner.ChangeToReset();
          // m_nTick -1 keeps ChangeToReset from being called again if Execute runs once more.
          m_nTick = -1;
        }
      }
    }

    public override void Exit()
    {
    }
  }
}
