namespace AiMotoDeathState
{
    // 生存模式AI摩托状态
    public enum STATUS { NONE, CREATE, WALK, FOLLOW, STOP, DEATH, RESET }
}
