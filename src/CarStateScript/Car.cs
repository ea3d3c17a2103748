/*
 * Drives one car in a road scene. The constructor wires the car to the client, its scene and seven
 * state objects. Create loads the template, prefab, path, spawn point and speed, then enters the
 * Create state. After that, Update eases the current speed toward the target and ticks the state
 * machine, Forward steps the object along the waypoint path, and Ground finds the ground height
 * below it. Create must run before Update, Forward or Ground, because m_Obj and m_PathList stay
 * unset until it does.
 */
using System;
using UnityEngine;

public class Car
{
  public int                  m_nIndex;

  private Client              m_Client;
  public SceneWin             m_Win;
  public Scene                m_Scene;

  public CarState.STATUS     m_eStatus;

  public string               m_strName;
  public StateMachine <Car>  m_StateMachine;
  public CarState.None       m_StateNone;
  public CarState.Create     m_StateCreate;
  public CarState.Idle       m_StateIdle;
  public CarState.Walk       m_StateWalk;
  public CarState.Stop       m_StateStop;
  public CarState.Death      m_StateDeath;
  public CarState.Eject      m_StateEject;

  public GameObject           m_Obj;
  /// <summary>
  /// This is the speed actually used for movement; Update moves it toward m_nSpeed by nTime on each
  /// call.
  /// </summary>
  public float                m_nCurrentSpeed;
  public float                m_nSpeed = 10;
  public float                m_nSlow = 1;
  private Vector3             collectPos = new Vector3();
  public Vector3[]            m_PathList;
  /// <summary>
  /// Forward always heads for m_PathList[m_nCurrentPos + 1].
  /// </summary>
  public int                  m_nCurrentPos;
  public Quaternion           m_TargetQuat;

  public ItemTemplate         m_Template;
  public int                  m_nRoadDir;
  private RoadTemplate        m_RoadTemplate;

  /// <summary>
  /// 1 while a boost from SpeedFlag(1) is running, -1 after SpeedFlag(-1), and 0 otherwise;
  /// SpeedFlag ignores any request unless this is 0.
  /// </summary>
  public int                  m_nSpeedFlag;
  public Projectile           m_Projectile;

  public float                m_nHeight;
  public RaycastHit           m_Hit;

  public Car(int nIndex, Scene scene)
  {
    m_nIndex = nIndex;
    m_Scene = scene;

    m_Client = Client.GetInstance();
    m_Win = m_Client.m_SceneWin;
    m_eStatus = CarState.STATUS.NONE;
    m_StateMachine = new StateMachine<Car>(this);
    m_StateNone = new CarState.None(this);
    m_StateCreate = new CarState.Create(this);
    m_StateIdle = new CarState.Idle(this);
    m_StateWalk = new CarState.Walk(this);
    m_StateStop = new CarState.Stop(this);
    m_StateDeath = new CarState.Death(this);
    m_StateEject = new CarState.Eject(this);
    m_RoadTemplate = m_Scene.m_Template;
  }

  public override string ToString()
  {
    return string.Format(" 卡车 name = {0}, state = {1}", m_strName, m_eStatus);
  }

  /// <summary>
  /// Update对应MonoBehavior的Update
  /// </summary>
  public void Update(float nTime)
  {
    // Speed stays frozen while the car is in the Create status, but the state machine still ticks.
    if (m_eStatus != CarState.STATUS.CREATE)
    {
      if (m_nCurrentSpeed < m_nSpeed)
      {
        // Example: current 8, target 10 and nTime 0.5 give 8.5. Once the value passes 10 it is
        // clamped, and a running boost ends by taking one off the scene's boost count.
        m_nCurrentSpeed += nTime;
        if (m_nCurrentSpeed > m_nSpeed)
        {
          m_nCurrentSpeed = m_nSpeed;
          if (m_nSpeedFlag == 1)
          {
            m_Scene.m_nAddSpeedCount--;
          }
          m_nSpeedFlag = 0;
        }
      }
      else if (m_nCurrentSpeed > m_nSpeed)
      {
        m_nCurrentSpeed -= nTime;
        if (m_nCurrentSpeed < m_nSpeed)
        {
          m_nCurrentSpeed = m_nSpeed;
          m_nSpeedFlag = 0;
        }
      }
      else
      {
        m_nSpeedFlag = 0;
      }
    }

    m_StateMachine.Update(nTime);
  }

  public void SpeedFlag(int n)
  {
    if(m_nSpeedFlag == 0)
    {
      if(n == 1)
      {
        m_nSpeedFlag = 1;
        // Boost: with a road speed of 10, the target becomes 14 to 18 and the current speed 14 to
        // 19, so Update then eases the current speed toward the target from either side.
        m_nSpeed = UnityEngine.Random.Range(4f, 8f) + m_RoadTemplate.m_nCar_Speed[m_nIndex];
        m_nCurrentSpeed = UnityEngine.Random.Range(4f, 9f) + m_RoadTemplate.m_nCar_Speed[m_nIndex];
      }
      else if(n == -1)
      {
        m_nSpeedFlag = -1;
        m_nSpeed = 15;
      }
      else if(n == 2)
      {
        m_nSpeed = m_RoadTemplate.m_nCar_Speed[m_nIndex];
      }
    }
  }

  public bool Create()
  {
    int nItemIndex = m_RoadTemplate.m_nCar_List[m_nIndex];
    m_Template = m_Client.m_ItemManager.GetTemplate(nItemIndex);
    m_PathList = m_Win.m_Scene.m_PathList[m_nIndex%4];
    m_nRoadDir = m_RoadTemplate.m_nDir;
    if (m_nRoadDir == 1) {
      m_nCurrentPos = 1;
    } else if(m_nRoadDir == -1){
      m_nCurrentPos = m_PathList.Length - 1;
    }

    //set scene
    GameObject objCreate  = Resources.Load ("Perfabs/" + m_Template.m_strMesh) as GameObject;
    m_Obj = UnityEngine.Object.Instantiate (objCreate) as GameObject;
    // 对应卡车的编号
    m_Obj.name = (m_nIndex + 10000).ToString();
    m_Obj.transform.parent = m_Client.m_MapObj.transform;


    //控制每个车的飞出状态
    m_Projectile = m_Obj.AddComponent<Projectile>();


    // The starting speed is whatever m_nSpeed holds before the road speed is read below, which is
    // 10 unless SpeedFlag ran first.
    m_nCurrentSpeed = m_nSpeed;
    
    // 摆放原始位置
    float[] coords = m_RoadTemplate.m_nCar_Birth_Pos[m_nIndex];
    try {
      m_nCurrentPos = (int)coords[0];
      m_Obj.transform.position = m_PathList[m_nCurrentPos];
      m_Obj.transform.localEulerAngles = new Vector3(0, coords[1], 0);
    } catch (System.IndexOutOfRangeException e) {
      Debug.LogError("错误的卡车出生位置: index = "+ m_nIndex +",error="+e.Message);
    }

    // 设置卡车初始速度
    try {
      m_nSpeed = m_RoadTemplate.m_nCar_Speed[m_nIndex];
    } catch (System.IndexOutOfRangeException e) {
      Debug.LogError("错误卡车速度： index = "+m_nIndex+",error="+e.Message);
      // A missing speed entry falls back to a random speed between 9 and 13.
      m_nSpeed = UnityEngine.Random.Range(9f, 13f);
    }

    // 如果是阻碍物，加入阻碍物队列
    if(m_Template.m_nBreach == 1)
    {
      m_Scene.m_BreachCarList.Add(this);
    }
    ChangeToCreate();
    return true;
  }

  public void Release()
  {
    UnityEngine.Object.Destroy(m_Obj);
    m_Obj = null;
  }

  public void Ground()
  {
    // Casts down for up to 100 units on the ground layer, starting 16 units above the car. The
    // height is 0.73 below the hit point, or -10 when nothing is hit.
    collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y+ 16, m_Obj.transform.position.z);
    if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100, (int)WindowLayer.Ground)) {
      m_nHeight = m_Hit.point.y - 0.73f;
    } else {
      m_nHeight = -10;
      Debug.LogError("无地面");
    }
  }
  public void Forward(float nTimeCount)
  {
    Vector3 pos;
    Vector3 target;
    // Takes at most two passes. A pass that reaches or overshoots the next waypoint only advances
    // the index and sets the heading, and the following pass moves. Leftover distance is not
    // carried over, so if both passes advance, the car does not move on this call.
    for (int i = 0; i < 2; ++i) {
      pos = m_Obj.transform.position;

      //计算路点
      if (m_nCurrentPos + 1 >= m_PathList.Length) {
        m_nCurrentPos = 0;
      }
      target = m_PathList[m_nCurrentPos + 1];

      Vector3 offset = target - pos;
      float nLenth = offset.magnitude;
      // Example: time 0.1, speed 10 and slow 1 give a step of 1, so a waypoint 0.5 away counts as
      // reached.
      float dis = nTimeCount * m_nCurrentSpeed * m_nSlow;

      // 如果距离不到或已经到达，计算下一点数据
      if (nLenth < dis || nLenth == 0) {

        // 取下一个点
        if (m_nRoadDir == 1) {
          m_nCurrentPos++;
          if (m_nCurrentPos >= m_PathList.Length) {
            m_nCurrentPos = 0;
          }
        } else if(m_nRoadDir == -1) {
          m_nCurrentPos--;
          if (m_nCurrentPos <= -1)
          {
            // Reverse travel wraps to Length - 2, so the next target is the last waypoint.
            m_nCurrentPos = m_PathList.Length - 2;
          }
        }
        
        // 计算当前朝向

        if (offset != Vector3.zero) {
          m_TargetQuat = Quaternion.LookRotation(offset);
        }
      }else{
        // Quaternion.Lerp clamps its factor to 1, so at 0.03 s per frame (a factor of about 1.1)
        // the car snaps to the target heading.
        m_Obj.transform.rotation = Quaternion.Lerp(m_Obj.transform.rotation, m_TargetQuat, nTimeCount * 36.6f);

        m_Obj.transform.position = pos + offset / nLenth * dis;
        break;
      }
    }
  }

  public bool ChangeToNone() {
    m_StateMachine.ChangeState(m_StateNone);
    return true;
  }

  public bool ChangeToCreate()
  {
    m_StateMachine.ChangeState(m_StateCreate);
    return true;
  }

  public void ChangeToIdle()
  {
    m_StateMachine.ChangeState(m_StateIdle);
  }
  public void ChangeToStop()
  {
    // Stop, Death and Eject refuse to re-enter a status the car already reports in m_eStatus; Stop
    // also logs an error when asked twice.
    if (m_eStatus != CarState.STATUS.STOP)
    {
      m_StateMachine.ChangeState(m_StateStop);
    }
    else
    {
      Debug.LogError("Car已经是停止状态");
    }
  }
  public void ChangeToWalk()
  {
    m_StateMachine.ChangeState(m_StateWalk);
  }
 
  public void ChangeToDeath()
  {
    if(m_eStatus != CarState.STATUS.DEATH)
    {
      m_StateMachine.ChangeState(m_StateDeath);
    }
  }

  public void ChangeToEject()
  {
    if(m_eStatus != CarState.STATUS.EJECT)
    {
      m_StateMachine.ChangeState(m_StateEject);
    }
  }
}
