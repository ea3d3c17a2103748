/*
 * Car state that marks the car dead. If the car has a game object, it hides that object and
 * releases the car; Execute does nothing.
 */
using UnityEngine;

namespace CarState
{
  public class Death : State<Car>
  {
    public Death(Car owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.DEATH;
      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 2;

      if (m_pOwner.m_Obj != null)
      {
        m_pOwner.m_Obj.SetActive(false);
        m_pOwner.Release();

      }
    }

    public override void Execute(float nTime)
    {
    }

    public override void Exit()
    {
    }
  }
}
