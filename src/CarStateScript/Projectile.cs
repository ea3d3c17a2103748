/*
 * Moves the object at a fixed velocity every frame once EjectCar is called, spinning it as it
 * goes.
 */
using UnityEngine;

// 卡车飞出: 被撞飞后向前上方飞离路面并翻滚, 由Eject状态计时结束
public class Projectile : MonoBehaviour
{
  private Vector3 m_Velocity;   // 飞出速度
  private bool    m_bEject;     // 是否已飞出

  public void EjectCar()
  {
    // Without gravity the speed stays 20 forward and 10 up per second: after 0.5 seconds it is 10
    // ahead and 5 higher.
    m_Velocity = transform.forward * 20f + Vector3.up * 10f;
    m_bEject = true;
  }

  void Update()
  {
    if (m_bEject)
    {
      transform.position += m_Velocity * Time.deltaTime;
      transform.Rotate(360f * Time.deltaTime, 0, 0);
    }
  }
}
