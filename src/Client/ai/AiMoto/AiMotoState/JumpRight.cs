/*
 * A Jump state whose Enter runs Jump's own Enter, then marks the owner's status JUMP_RIGHT.
 */
namespace AiMotoState
{
  // 右跳: 跳跃过程同前跳
  public class JumpRight : Jump
  {
    public JumpRight(AiMoto owner) : base(owner)
    {
    }

    public override void Enter()
    {
      base.Enter();
      m_pOwner.m_eStatus = STATUS.JUMP_RIGHT;
    }
  }
}
