namespace CarState
{
  // 车辆状态
  public enum STATUS { NONE, CREATE, IDLE, WALK, STOP, EJECT, DEATH }
}
