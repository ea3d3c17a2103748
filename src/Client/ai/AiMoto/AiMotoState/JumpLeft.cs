/*
 * A Jump state that, after Jump's own Enter, sets the owner's status to JUMP_LEFT.
 */
namespace AiMotoState
{
  // 左跳: 跳跃过程同前跳
  public class JumpLeft : Jump
  {
    public JumpLeft(AiMoto owner) : base(owner)
    {
    }

    public override void Enter()
    {
      base.Enter();
      m_pOwner.m_eStatus = STATUS.JUMP_LEFT;
    }
  }
}
