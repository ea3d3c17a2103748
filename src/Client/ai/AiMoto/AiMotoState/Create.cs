/*
 * First AI motorcycle state: it zeroes speed, stores the facing toward the current path point,
 * waits a moment and then hands off to Idle.
 */
using UnityEngine;

namespace AiMotoState
{
  public class Create : State<AiMoto>
  {
    public Create(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.CREATE;
      m_nTick = 1;
      m_nTime = 0;
      // A 0.01-second wait is shorter than one frame at 30 frames a second, so the first Execute
      // moves to tick 2 and the next one calls ChangeToIdle.
      m_nTimeMax = 0.01f;
      m_pOwner.m_nCurrentSpeed = 0;

      //获取当前朝向
      Vector3 pos = m_pOwner.m_Obj.transform.position;
      // Only m_TargetQuat is set here, pointing from the bike to m_PathList[m_nCurrentPos]; the
      // transform itself is not turned in this state.
      m_pOwner.m_TargetQuat = Quaternion.LookRotation(m_pOwner.m_PathList[m_pOwner.m_nCurrentPos] - pos);
    }

    public override void Execute(float nTime)
    {
      if (m_nTick == 1)
      {
        m_nTime += nTime;
        if (m_nTime >= m_nTimeMax)
        {
          m_nTime = 0;
          m_nTick = 2;
        }
      }
      else if (m_nTick == 2)
      {
        m_pOwner.ChangeToIdle();
        m_nTick = -1;
      }
    }

    public override void Exit()
    {
    }
  }
}
