/*
 * Attack sub-states for the player's motorcycle, starting with NONE.
 */
namespace MyMotoSecondState
{
    // 玩家摩托攻击状态
    public enum STATUS
    {
        NONE, IDLE, ATTACK_LEFT, ATTACK_RIGHT, ATTACK_FORWARD, ATTACK_MISSILE
    }
}
