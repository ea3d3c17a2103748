/*
 * Car state that marks the car stopped, logs its entry as an error, and pauses iTween motion on
 * the car's object; Exit resumes nothing.
 */
using UnityEngine;
namespace CarState
{
  public class Stop : State<Car>
  {
    public Stop(Car owner)
    {
      m_pOwner = owner;
    }

    public override void Enter()
    {
      m_pOwner.m_eStatus = STATUS.STOP;
      Debug.LogError("进入: " + m_pOwner.ToString());

      m_nTick = 1;
      m_nTime = 0;
      m_nTimeMax = 0f;
      iTween.Pause(m_pOwner.m_Obj);
    }

    public override void Execute(float nTime)
    {
    }

    public override void Exit()
    {
    }
  }
}
