namespace AiMotoDeathSecondState
{
    // 生存模式AI攻击状态
    public enum STATUS { NONE, IDLE, ATTACK_LEFT, ATTACK_RIGHT, ATTACK_FORWARD }
}
