/*
 * An inert AiMoto state: entering only sets the owner's status to NONE, and Execute and Exit do
 * nothing.
 */
using UnityEngine;

namespace AiMotoState
{
  public class None : State<AiMoto>
  {
    public None(AiMoto owner)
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
