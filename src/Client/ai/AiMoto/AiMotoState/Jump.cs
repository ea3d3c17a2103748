/*
 * AI jump state: height rises at 4.5 per second until it reaches 2.5, then falls at 5 per second,
 * and each step moves the bike forward at that height; at or below zero it switches to Walk.
 */
using UnityEngine;

namespace AiMotoState
{
  // 跳跃: 起跳到2.5米再落下, 落地后继续前进
  public class Jump : State<AiMoto>
  {
    private float m_nJumpHeight;
    public Jump(AiMoto owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.JUMP;
      m_nTick = 1;
      m_nTime = 0;
      // At 30 frames a second each frame passes the 0.006-second threshold, so each frame is one
      // step whose length is the whole frame time.
      m_nTimeMax = 0.006f;
      m_nJumpHeight = 0;
    }

    public override void Execute(float nTime)
    {
      m_nTime += nTime;
      if (m_nTime >= m_nTimeMax)
      {
        m_nTimeCount = m_nTime;
        m_nTime = 0;
        if (m_nTick == 1)
        {
          // Example at 1/30 second per frame: the height rises 0.15 a frame and reaches 2.55 after
          // 17 frames, then falls about 0.167 a frame and lands after 16 more.
          m_nJumpHeight += m_nTimeCount * 2.5f * 1.8f;
          if (m_nJumpHeight >= 2.5f)
          {
            m_nTick = 2;
          }
        }
        else if (m_nTick == 2)
        {
          m_nJumpHeight -= m_nTimeCount * 2.5f * 2.0f;
          if (m_nJumpHeight <= 0)
          {
            m_pOwner.ChangeToWalk();
            m_nTick = -1;
            // Returning skips Forward on the landing step, so the bike never moves at a negative
            // height.
            return;
          }
        }
        m_pOwner.Forward(m_nTimeCount, m_nJumpHeight, true, true);
      }
    }

    public override void Exit()
    {
    }
  }
}
