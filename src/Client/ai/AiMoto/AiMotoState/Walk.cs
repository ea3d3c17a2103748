/*
 * Each update adds the frame time. Once at least 0.006 s has built up, the AiMoto moves forward by
 * that whole sum and calls UpdateEndRuduceSpeed with it. It then checks for an obstacle ahead that
 * starts a jump.
 */
using UnityEngine;

namespace AiMotoState
{
  // 沿自己的路线前进
  public class Walk : State<AiMoto>
  {
    public Walk(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.WALK;
      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 0.006f;
    }

    public override void Execute(float nTime)
    {
      if (m_nTick == 1)
      {
        m_nTime += nTime;
        if (m_nTime >= m_nTimeMax)
        {
          // Example: frames of 0.004 s give sums of 0.004 and then 0.008, so Forward receives
          // 0.008 and the sum restarts at zero.
          m_nTimeCount = m_nTime;
          m_nTime = 0;

          m_pOwner.Forward(m_nTimeCount, 0, true, true);
          m_pOwner.UpdateEndRuduceSpeed(m_nTimeCount);

          //前方有障碍物: 向右边有空的一侧跳过, 否则向左
          float nAngle;
          if (m_pOwner.CheckCollect(out nAngle) == 1)
          {
            if (m_pOwner.CheckRight() == 2)
            {
              m_pOwner.ChangeToJumpRight();
            }
            else
            {
              m_pOwner.ChangeToJumpLeft();
            }
          }
        }
      }
    }

    public override void Exit()
    {
    }
  }
}
