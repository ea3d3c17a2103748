namespace AiMotoState
{
  // Ai摩托状态
  public enum STATUS { NONE, CREATE, READY, IDLE, RESET, WALK, HIT, JUMP_LEFT, JUMP_RIGHT, JUMP, STOP }
}
