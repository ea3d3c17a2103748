/*
 * Car state that only sets the car's status to IDLE; Execute and Exit do nothing.
 */
using UnityEngine;
namespace CarState
{
  public class Idle : State<Car>
  {
    public Idle(Car owner)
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
