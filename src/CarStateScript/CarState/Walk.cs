/*
 * Car state that marks the car walking and calls Forward each time at least 0.006 s has built up.
 */
using UnityEngine;

namespace CarState
{
  public class Walk : State<Car>
  {
    public Walk(Car owner)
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
          // Forward gets all the time that built up. For example, two frames of 0.004 s pass 0.008
          // on the second frame, and the timer then restarts at zero.
          m_nTimeCount = m_nTime;

          m_nTime = 0;

          m_pOwner.Forward(m_nTimeCount);
        }
      }
    }

    public override void Exit()
    {
    }
  }
}
