/*
 * Car state that only sets the car's status to NONE, with nothing done per frame or on exit.
 */
using UnityEngine;

namespace CarState
{
  public class None : State<Car>
  {
    public None(Car owner)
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
