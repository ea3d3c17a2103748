/*
 * Car state that starts the projectile's ejection of the car, waits about three seconds, then
 * moves the car to the death state.
 */
using UnityEngine;

namespace CarState
{
  public class Eject : State<Car>
  {
    public Eject(Car owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.EJECT;

      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 2;

      m_pOwner.m_Projectile.EjectCar();
 
    }

    public override void Execute(float nTime)
    {
      // Phase 1 waits until 2 s have built up, then sets a 1 s limit. Phase 2 uses a strict
      // comparison, so it needs more than 1 s before ChangeToDeath. Tick -1 stops any repeat.
      if (m_nTick == 1)
      {
        m_nTime += nTime;
        if(m_nTime >= m_nTimeMax)
        {
          m_nTime = 0;
          m_nTick = 2;
          m_nTimeMax = 1;
        }
      }
      else if (m_nTick == 2)
      {
        m_nTime += nTime;
        if(m_nTime > m_nTimeMax)
        {
          m_nTime = 0;
          m_pOwner.ChangeToDeath();
          m_nTick = -1;
        }
      }
    }

    public override void Exit()
    {
    }
  }
}
