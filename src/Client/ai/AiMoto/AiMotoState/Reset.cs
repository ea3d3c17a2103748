/*
 * Puts the AiMoto back at its stored hit position, restores the saved pose of its turning part and
 * rider, then hands control back to Walk.
 */
using UnityEngine;

namespace AiMotoState
{
  // 复位: 回到撞击点(路线上), 摆正骑手后继续前进
  public class Reset : State<AiMoto>
  {
    public Reset(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.RESET;
      m_nTick = 1;
      m_nTime = 0;
      // With a zero wait and a non-negative frame time, the first Execute only sets tick 2, and
      // the second Execute calls ChangeToWalk.
      m_nTimeMax = 0f;
      m_pOwner.m_Obj.transform.position = m_pOwner.m_HitPos;
      m_pOwner.m_TurnObj.transform.localEulerAngles = m_pOwner.m_TurnObjEulerAngles;
      m_pOwner.m_MotoPlayer.transform.localEulerAngles = m_pOwner.m_MotoPlayerEulerAngles;
      m_pOwner.m_MotoPlayer.transform.localPosition = m_pOwner.m_MotoPlayerPosition;
    }

    public override void Execute(float nTime)
    {
      if (m_nTick == 1)
      {
        m_nTime += nTime;
        if (m_nTime >= m_nTimeMax)
        {
          m_nTick = 2;
        }
      }
      else if (m_nTick == 2)
      {
        m_pOwner.ChangeToWalk();
        m_nTick = -1;
      }
    }

    public override void Exit()
    {
    }
  }
}
