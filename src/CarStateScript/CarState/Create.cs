/*
 * Car state that marks the car as being created, turns it toward the next path point, then
 * switches it to walking after a short delay.
 */
using UnityEngine;
namespace CarState
{
  public class Create : State<Car>
  {
    public Create(Car owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.CREATE;
      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 0.01f;

      //获取当前朝向
      Vector3 pos = m_pOwner.m_Obj.transform.position;
      // The next path point is the one after m_nCurrentPos. The rotation faces along the line from
      // the car's current position to that point.
      Vector3 target = m_pOwner.m_PathList[m_pOwner.m_nCurrentPos + 1];
      m_pOwner.m_TargetQuat = UnityEngine.Quaternion.LookRotation(target - pos); 
    }

    public override void Execute(float nTime)
    {
      // Tick 1 waits until at least 0.01 s has built up. Tick 2 calls ChangeToWalk once. Tick -1
      // then leaves Execute idle.
      if (m_nTick == 1)
      {
        m_nTime += nTime;
        if (m_nTime >= m_nTimeMax)
        {
          m_nTime = 0;
          m_nTick = 2;
        }
      }
      else if (m_nTick == 2)
      {
        m_pOwner.ChangeToWalk();
        m_nTick = -1;
      }
    }

    public override void Exit()
    {
    }

    public void MoveEnd()
    {
      m_pOwner.ChangeToIdle();
    }
  }
}
