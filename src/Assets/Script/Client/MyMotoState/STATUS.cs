/*
 * Player bike states; each value is its position counting from NONE = 0.
 */
namespace MyMotoState
{
    // 玩家摩托状态
    public enum STATUS
    {
        NONE, CREATE, READY, RESET, WALK, MOVE_LEFT, MOVE_RIGHT, LINE_WALK, LINE_MOVE_LEFT, LINE_MOVE_RIGHT,
        JUMP_LEFT, JUMP_RIGHT, JUMP, STOP, DEATH
    }
}
