/*
 * Drives one computer-controlled motorbike. Create reads the road template for this index, spawns
 * the bike's prefab under the map object, places it, picks a point path and finds the child nodes,
 * then enters the create state. Each frame Update eases the current speed toward the target speed,
 * spins the back wheel and runs the state machine. Forward moves the bike point by point along the
 * path and feeds travelled distance to Rank. Create must run before Update or Forward, which use
 * the template, path and nodes it sets. The raycast helpers share collectPos and m_Hit, so each
 * sees what the last cast left.
 */
using UnityEngine;
using System;

// Ai摩托类外部接口
//@这是一个摩托类,创建控制Ai摩托
public class AiMoto
{
	/// <summary>
	/// Selects this bike's entries in the road template arrays, names its GameObject, and scales
	/// the CheckRight thresholds.
	/// </summary>
	public int m_nIndex;// Ai摩托编号
	Client m_Client;// 这是客户端类对象
	public SceneWin m_Win;// 这是游戏场景界面类对象,通过它获取必要数据
	public Scene m_Scene;// 场景类
	/// <summary>
	/// Update skips speed easing in CREATE, READY, RESET and HIT, and the jump changes read it to
	/// avoid re-entering a state.
	/// </summary>
	public AiMotoState.STATUS m_eStatus;// Ai摩托对象的状态
	public string m_strName;// 这个Ai摩托的名字,用于四个模型显示玩家姓名	
	public StateMachine<AiMoto> m_StateMachine;// Ai摩托状态机对象
	public AiMotoState.None m_StateNone;// Ai摩托状态:无状态
	public AiMotoState.Create m_StateCreate;// Ai摩托状态:创建
	public AiMotoState.Idle m_StateIdle;// Ai摩托状态:空闲
	public AiMotoState.Reset m_StateReset;// Ai摩托状态:重置
	public AiMotoState.Walk m_StateWalk;// Ai摩托状态:行走,普通状态
	public AiMotoState.Hit m_StateHit;// Ai摩托状态:撞击, 但是被其他人撞击后进入这个状态
	public AiMotoState.JumpLeft m_StateJumpLeft;// Ai摩托状态:向左跳跃,剩余动作为从左向右跳跃, 状态会逐渐转换过去
	public AiMotoState.JumpRight m_StateJumpRight;// Ai摩托状态:向右跳跃,剩余动作为从右向左跳跃, 状态会逐渐转换过去
	public AiMotoState.Jump m_StateJump;// Ai摩托状态:跳跃
	public AiMotoState.Stop m_StateStop;// Ai摩托状态:停止
	public AiMotoState.Ready m_StateReady;// Ai摩托状态: 在倒数计时状态中状态
	public Vector3 m_HitPos = new Vector3();// 摩托撞击后的位置, 保存在这个Vec3里面.
	
	public GameObject m_Obj;// Ai摩托对象,指向摩托的GameObject
	public GameObject m_MotoPlayer;// 代表骑手的对象
	public GameObject m_SubObj;// 代表摩托的对象
	public GameObject m_TurnObj;// 转动摩托时,用于转动节点矩阵
	public GameObject m_WheelBackObj;// 该节点用于在移动是旋转后轮
	public Animation m_MotoDriver;// Ai摩托骑手的动画对象	
	public MotoTemplate m_Template;// 这个摩托的模板
	public float m_nCurrentSpeed;// Ai摩托当前速度
	public Vector3[] m_PathList;// 积分路线
	public int m_nCurrentPos;// 当前积分路线点索引
	public Quaternion m_TargetQuat;// 目标朝向四元数
	public float m_nSceneDistance;// 距离终点距离
	public Transform m_LastHit;// 上一次积分线碰撞刚体
	public int m_nRoadDir;// 路线移动方向, 1正  -1 反
	public Vector3 m_TurnObjEulerAngles;// 转弯节点的局部旋转角度
	public Vector3 m_MotoPlayerEulerAngles;// 骑手的欧拉角
	public Vector3 m_MotoPlayerPosition;// 骑手的位置
	/// <summary>
	/// Target speed; Update moves m_nCurrentSpeed toward it rather than setting it outright.
	/// </summary>
	public float m_nSpeed = 6.0f;// ai移动速度
	public float m_nSlow = 1.0f;// Ai摩托移动速度误差
	/// <summary>
	/// Takes 1, 0 or -1. While it is 1 this bike holds one of the scene's boost slots in
	/// m_nAddSpeedCount.
	/// </summary>
	public int m_nSpeedFlag;// 是否正加速 1是 0否 
	public float m_nAttackTime;// 本次加速持续的时间
	public bool m_bEndReduceSpeedEnable;// 抵达终点后, 摩托将会持续减速,当速度为0时,将不再减速
	public float m_nHeight;// 高度, 地形的高度
	public RaycastHit m_Hit;// 射线碰撞后的数据,一般情况用于获取高度信息
	public int m_nRank = -1;// 排名
	/// <summary>
	/// Shared scratch origin for every raycast here; CheckRight reuses whatever the previous cast
	/// left in it.
	/// </summary>
	Vector3 collectPos = new Vector3();
	Vector3 m_RankTargetPos;// 排名目标点位置
	/// <summary>
	/// Distance moved since the last new marker was hit; added to m_nFixedDistance to give
	/// m_nSceneDistance.
	/// </summary>
	float m_nRankLength;// 临时距离
	/// <summary>
	/// Sum of straight-line gaps between consecutive distinct markers passed.
	/// </summary>
	float m_nFixedDistance;// 固定距离
	public int m_nRoadCount;// 通过路线的个数
	
	/// <summary>
	/// Builds the state objects once; no GameObject exists until Create runs.
	/// </summary>
	public AiMoto(int nIndex, Scene scene)
	{
		m_nIndex = nIndex;

		m_Scene = scene;
		m_Client = Client.GetInstance();
		m_Win = m_Client.m_SceneWin;// 场景界面
		m_eStatus = AiMotoState.STATUS.NONE;// 设置无状态
		m_StateMachine = new StateMachine<AiMoto>(this);// 创建状态机
		m_StateNone = new AiMotoState.None(this);// 创建无状态
		m_StateCreate = new AiMotoState.Create(this);// 创建准备状态
		m_StateIdle = new AiMotoState.Idle(this);
		m_StateReset = new AiMotoState.Reset(this);
		m_StateWalk = new AiMotoState.Walk(this);// 创建前进状态
		m_StateHit = new AiMotoState.Hit(this);
		m_StateStop = new AiMotoState.Stop(this);// 创建停止状态
		m_StateJumpLeft = new AiMotoState.JumpLeft(this);// 创建转弯状态
		m_StateJumpRight = new AiMotoState.JumpRight(this);// 创建转弯状态
		m_StateJump = new AiMotoState.Jump(this);// 创建转弯状态
		m_StateReady = new AiMotoState.Ready(this);// 创建准备状态
		m_nSceneDistance = 0.0f;
		m_TurnObjEulerAngles = Vector3.zero;
		m_MotoPlayerEulerAngles = Vector3.zero;
		m_MotoPlayerPosition = Vector3.zero;
	}
	
	public override string ToString ()
	{
		return string.Format (" Ai摩托 name = {0}, state = {1}", m_strName, m_eStatus);
	}
	
	// 刷新
	public void Update (float nTime)
	{
		if (m_eStatus != AiMotoState.STATUS.CREATE
			&& m_eStatus != AiMotoState.STATUS.READY 
			&& m_eStatus != AiMotoState.STATUS.RESET 
			&& m_eStatus != AiMotoState.STATUS.HIT) {
			// 加速
			if (m_nCurrentSpeed < m_nSpeed) {
				// The step scales with frame time, e.g. m_nAdd_Speed 5 at 0.02 s adds 0.2 per
				// frame, clamped at the target.
				m_nCurrentSpeed += m_Template.m_nAdd_Speed * 2 * nTime;
				if (m_nCurrentSpeed > m_nSpeed) {
					m_nCurrentSpeed = m_nSpeed;
					// Only a bike that took a boost slot gives it back when it reaches its target.
					if (m_nSpeedFlag == 1) {
						m_Scene.m_nAddSpeedCount--;
					}
					m_nSpeedFlag = 0;
				}
			} else if (m_nCurrentSpeed > m_nSpeed) {// 减速
				m_nCurrentSpeed -= m_Template.m_nAdd_Speed * 2 * nTime;
				if (m_nCurrentSpeed < m_nSpeed) {
					m_nCurrentSpeed = m_nSpeed;
					if (m_nSpeedFlag == 1) {
						m_Scene.m_nAddSpeedCount--;
					}
					m_nSpeedFlag = 0;
				}
			} else {
				m_nSpeedFlag = 0;
			}
			// Turns 30 degrees per call about the wheel's right axis, whatever the speed or frame
			// time.
			m_WheelBackObj.transform.RotateAround (m_WheelBackObj.transform.position,
			                       m_WheelBackObj.transform.right, 30);
		}
		
		m_StateMachine.Update (nTime);
	}
	
	public void SpeedFlag (int n)
	{
		// 当加速标记为0的时候
		if (m_nSpeedFlag == 0) {
			// The slot check allows a boost while the count is 0, 1 or 2, so the count can reach
			// 3.
			if (n == 1 && m_Scene.m_nAddSpeedCount <= 2) {
				m_Scene.m_nAddSpeedCount++;
				m_nSpeedFlag = 1;
				// Both values follow the player's bike, e.g. player at 30 gives a target of 34 to
				// 38 and a start of 34 to 39. A start above the target makes Update slow the bike
				// back down.
				m_nSpeed = UnityEngine.Random.Range (4.0f, 8.0f) + m_Scene.m_MyMoto.m_nCurrentSpeed;
				m_nCurrentSpeed = UnityEngine.Random.Range (4.0f, 9.0f) + m_Scene.m_MyMoto.m_nCurrentSpeed;
			} else if (n == -1) {
				// The flag stays -1, so later SpeedFlag calls are ignored until Update clears it
				// when the speed reaches 38.
				m_nSpeedFlag = -1;
				m_nSpeed = 38;
			} else if (n == 2) {
				// Restores the template speed for this index without touching the flag.
				m_nSpeed = m_Scene.m_Template.m_nAimoto_Speed [m_nIndex];
			}
		}
	}
	
	/**
	 * 创建ai摩托
	 */
	public bool Create ()
	{
		// 创建摩托
		RoadTemplate roadTemplate = m_Scene.m_Template;
		int nId = roadTemplate.m_nAimoto_List [m_nIndex];
		
		m_Template = m_Client.m_MotoTemplateManager.GetTemplate (nId);
		// 创建ai摩托
		GameObject res = Resources.Load ("Perfabs/" + m_Template.m_strMesh) as GameObject;
		try {
			m_Obj = MonoBehaviour.Instantiate (res) as GameObject;
		} catch (System.ArgumentException e) {
			Debug.LogError (m_Template.m_strMesh + e.ToString ());
		}
		
		// 配置摩托
		m_Obj.transform.name = m_nIndex.ToString ();
		m_Obj.transform.parent = m_Client.m_MapObj.transform;

		// 位置
		float[] pos = roadTemplate.m_nAimoto_Birth_Pos [m_nIndex];
		try {
			// Birth entry layout as read here: [0] x, [1] z, [2] yaw, [3] path number; y is fixed
			// at 0.6.
			m_Obj.transform.position = new Vector3 (pos [0], 0.6f, pos [1]);
			m_Obj.transform.localEulerAngles = new Vector3 (0f, pos [2], 0f);
		} catch (IndexOutOfRangeException e) {
			Debug.LogError ("错误的ai摩托出生位置: index = " + m_nIndex + ",error=" + e.ToString ());
		}
		m_LastHit = null;
		// 速度
		try {
			m_nSpeed = roadTemplate.m_nAimoto_Speed [m_nIndex];
		}catch (IndexOutOfRangeException e) {
			Debug.LogError("错误ai摩托速度： index = " + m_nIndex + ",error=" + e.ToString());	
			// With no speed entry for this index, a random target from 25 to 35 is used.
			m_nSpeed = UnityEngine.Random.Range(25.0f, 35.0f);
		}
		
		m_nCurrentSpeed = 0.0f;
		
		// gameobject 构建
		m_SubObj = m_Obj.transform.Find ("moto").gameObject;
		// Path number is one-based and wraps over four paths, e.g. 1 gives path 0 and 5 also gives
		// path 0.
		m_PathList = m_Win.m_Scene.m_PathList [(int)(pos [3] - 1) % 4];// 获取路线列表 
		
		m_nRoadDir = roadTemplate.m_nDir;
		// Forward travel starts at point 1 and reverse at the last point; other direction values
		// leave the index as it was.
		if (m_nRoadDir == 1) {
			m_nCurrentPos = 1;
		} else if (m_nRoadDir == -1) {
			m_nCurrentPos = m_PathList.Length - 1;
		}
		
		m_TurnObj = m_SubObj.transform.Find ("TurnNode").gameObject;
		m_WheelBackObj = m_TurnObj.transform.Find ("Motorcycle").Find("WheelBack").gameObject;
		m_MotoPlayer = m_TurnObj.transform.Find ("Player").gameObject;
		m_MotoDriver = m_MotoPlayer.transform.animation;
		
		// 克隆欧拉角 
		m_TurnObjEulerAngles = m_TurnObj.transform.localEulerAngles;
		m_MotoPlayerEulerAngles = m_MotoPlayer.transform.localEulerAngles;
		m_MotoPlayerPosition = m_MotoPlayer.transform.localPosition;
	
		// Entered last, once every node has been found.
		ChangeToCreate();
		return true;
	}
	
	// 释放
	public void Release ()
	{
		
	}
	
	/**
	 * 获取摩托应该处于几米高的位置
	 */
	public void Ground ()
	{
		// Casts from 16 above the bike, up to 100 down; height is the hit point minus 0.73, or -10
		// with no ground.
		collectPos.Set (m_Obj.transform.position.x, m_Obj.transform.position.y + 16, m_Obj.transform.position.z);
		if (Physics.Raycast (collectPos, Vector3.down, out m_Hit, 100, (int)WindowLayer.Ground)) {
			m_nHeight = m_Hit.point.y - 0.73f;
		} else {
			m_nHeight = -10;
			Debug.LogError ("无地面");
		}
	}
	
	// 终点后自动减速
	public void UpdateEndRuduceSpeed (float nTime)
	{
		if (m_bEndReduceSpeedEnable) {
			// Drops by 1 per call, not scaled by nTime, e.g. speed 5 stops after 5 calls, then the
			// flag turns off.
			m_nCurrentSpeed--;
			if (m_nCurrentSpeed <= 0.0f) {
				m_nCurrentSpeed = 0.0f;
				m_bEndReduceSpeedEnable = false;
			}
		}
	}

	// 检测碰撞
	public Item CheckItem ()
	{
		collectPos.Set (m_Obj.transform.position.x,
			m_Obj.transform.position.y + 0.1f,
			m_Obj.transform.position.z);
		// Looks 3 units ahead on layer 14. The hit object's name is parsed as an id: under 10000
		// it is an item at index id-100, otherwise a car at id-10000 whose speed the bike takes
		// on. The method returns null in every case.
		if (Physics.Raycast (collectPos, m_Obj.transform.forward, out m_Hit, 3f, 1 << 14)) {
			int i = int.Parse (m_Hit.transform.gameObject.name);
			
			if (i < 10000) {// 道具
				Item item = m_Win.m_Scene.m_ItemList [i - 100];
				item.Collect (m_nIndex);
			} else {// 汽车
				Car car = m_Win.m_Scene.m_CarList [i - 10000];
				m_nCurrentSpeed = car.m_nCurrentSpeed; // 借速度
			}
		}
		return null;
	}

	// 减速
	public void Slow ()
	{
		// Scales the iTween animations running on the bike's object.
		iTween.SetSpeed (m_Obj, 0.1f);
	}
	
	// 恢复速度	
	public void Resume ()
	{
		iTween.SetSpeed (m_Obj, 1.0f);
	}

	/// <summary>
	/// Returns 2 for a wall on layer 10, 1 for layer 9, 0 for nothing; the wall cast runs first and
	/// wins. A normal facing straight back gives an angle of 180, so nAngle is -90 for a wall and
	/// 450 for layer 9.
	/// </summary>
	public int CheckCollect (out float nAngle)
	{
		// 射线检测参数定义
		collectPos.Set (m_Obj.transform.position.x,
		                m_Obj.transform.position.y + 0.6f,
		                m_Obj.transform.position.z);
		// The drawn ray is 3 long, while both casts reach 6.
		Debug.DrawRay (collectPos, m_Obj.transform.forward * 3);

		// 墙检测
		if (Physics.Raycast (collectPos, m_Obj.transform.forward, out m_Hit, 6f, 1 << 10)) {
			nAngle = -(Vector3.Angle (m_Hit.normal, m_Obj.transform.forward) - 90);	// 反向
			Debug.DrawRay (m_Hit.point, m_Hit.normal);
			return 2;
		}
		
		// 碰撞检测
		if (Physics.Raycast (collectPos, m_Obj.transform.forward, out m_Hit, 6f, 1 << 9)) {
			nAngle = Vector3.Angle (m_Hit.normal, m_Obj.transform.forward) + 270;
			Debug.DrawRay (m_Hit.point, m_Hit.normal);
			return 1;
		}
		nAngle = 0;
		return 0;
	}

	// 寻找更近指向的位置
	public void Rank (float d)
	{
		// The first call only records the marker and zeroes the counters. Markers are told apart
		// by name. Crossing markers 10 apart with a 2-unit step gives a fixed distance of 10 and a
		// scene distance of 12.
		if (m_LastHit != null) {
			if (m_LastHit.name != m_Hit.transform.name) {
				m_nFixedDistance += Vector3.Distance (m_Hit.transform.position, m_LastHit.position);
				m_LastHit = m_Hit.transform;
				m_nRoadCount++;
				m_nRankLength = 0;
			}
		
			m_nRankLength += d;
			m_nSceneDistance = m_nFixedDistance + m_nRankLength;
		} else {
			m_LastHit = m_Hit.transform;

			m_nRankLength = 0;
			m_nFixedDistance = 0;
			m_nSceneDistance = 0;
			m_nRoadCount = 0;
		}
	}
	
	// 向前移动
	public void Forward (float nTimeCount, 
	                     float nHeight,
	                     bool bRotation,
	                     bool bIsRank)
	{
		// Two passes let a bike that reaches a point aim at the next one in the same frame. If
		// both passes reach a point, the bike does not move that frame.
		for (int i = 0; i < 2; ++i) {
			Vector3 motoPos, target;
			motoPos = m_Obj.transform.position;
			target = m_PathList [m_nCurrentPos];
			Vector3 offset = target - motoPos;			// 获得我于目标的差
			
			// 保留原始位置
			float magnitude = offset.magnitude;// 矢量长度
			// Step length is time times speed times m_nSlow, e.g. 0.02 × 30 × 1 = 0.6.
			float nLength = nTimeCount * m_nCurrentSpeed * m_nSlow;// 简化矢量
			// Treating a zero gap as arrival keeps the division by magnitude below from dividing
			// by zero.
			if (magnitude < nLength || magnitude == 0) {// 判断是否已经达到某一个点的位置
				
				// The index wraps at both ends, so the path is run as a loop.
				if (m_nRoadDir == 1) {
					m_nCurrentPos++;
					if (m_nCurrentPos >= m_PathList.Length) {
						m_nCurrentPos = 0;
					}
				} else if (m_nRoadDir == -1) {
					m_nCurrentPos--;
					if (m_nCurrentPos <= -1) {
						m_nCurrentPos = m_PathList.Length - 1;
					}
				}
				
				// Aims along the segment just finished; the Lerp below turns toward it on later
				// frames.
				m_TargetQuat = Quaternion.LookRotation (offset);
			} else {
				// 转向		
				if (bRotation) {
					// The blend factor is time × 36.6, e.g. 0.732 at 0.02 s, so turning is quick.
					m_Obj.transform.rotation =
				            	Quaternion.Lerp (m_Obj.transform.rotation,
				                   	m_TargetQuat, nTimeCount * 36.6f);
				}
				
				// 前移
				Vector3 Pos = motoPos + (offset / magnitude) * nLength;
				
				float nDistance = Vector3.Distance (Pos, m_Obj.transform.position);
				
				m_Obj.transform.position = Pos;
				
				motoPos = m_Obj.transform.position;
				collectPos.Set (motoPos.x, motoPos.y + 1.6f, motoPos.z);
			
				// 重新计算高度
				if (Physics.Raycast (collectPos, Vector3.down, out m_Hit, 100, (int)WindowLayer.Ground)) {
					// Only the child "moto" node takes the ground height plus nHeight; the root
					// keeps its own y.
					m_SubObj.transform.position = new Vector3 (m_Obj.transform.position.x,
						m_Hit.point.y + nHeight, 
						m_Obj.transform.position.z);
					// 排名标记
					if (bIsRank)
						Rank (nDistance);
				}
				
				return;
			}
		}
	}

	// 检测右边
	public int CheckRight ()
	{
		// With index 3 the threshold is 2.4: a wall at 5 gives 2, one at 2 gives 1; no wall within
		// 13 gives -1.
		if (Physics.Raycast (collectPos, m_Obj.transform.right, out m_Hit, 13, 1 << 10)) {
			if (m_Hit.distance > 0.8f * m_nIndex) {
				return 2;
			} else if (m_Hit.distance - 0.9f < 0.8f * m_nIndex) {
				return 1;
			} 
		}

		return -1;
	}

	/**
	 * 摩托Ai外部状态切换接口
	 */
	// 转到无状态
	public bool ChangeToNone ()
	{
		m_StateMachine.ChangeState (m_StateNone);
		return true;
	}

	public bool ChangeToCreate ()
	{
		m_StateMachine.ChangeState (m_StateCreate);
		return true;
	}
	
	// 转到空闲
	public void ChangeToIdle ()
	{
		m_StateMachine.ChangeState (m_StateIdle);
	}
	
	// 重置状态
	public void ChangeToReset ()
	{
		m_StateMachine.ChangeState (m_StateReset);
	}			

	// 转换到停止状态
	public void ChangeToStop ()
	{
		// A repeat stop request only logs an error.
		if (m_eStatus != AiMotoState.STATUS.STOP) {
			m_StateMachine.ChangeState (m_StateStop);         			
		} else {
			UnityEngine.Debug.LogError ("Ai摩托已经是停止状态");
		}
	}
	
	// 转换到行走状态
	public void ChangeToWalk ()
	{
		m_StateMachine.ChangeState (m_StateWalk);
	}
	
	
	// 转到左跳
	public void ChangeToJumpLeft ()
	{
		// Ignored while already jumping left or while in HIT.
		if (m_eStatus != AiMotoState.STATUS.JUMP_LEFT
			&& m_eStatus != AiMotoState.STATUS.HIT) {
			m_StateMachine.ChangeState (m_StateJumpLeft);
		}
	}
	// 转到右跳
	public void ChangeToJumpRight ()
	{
		if (m_eStatus != AiMotoState.STATUS.JUMP_RIGHT 
			&& m_eStatus != AiMotoState.STATUS.HIT) {
			m_StateMachine.ChangeState (m_StateJumpRight);
		}
	}

	public void ChangeToJump ()
	{
		// Same guard as the side jumps, for the plain jump.
		if (m_eStatus != AiMotoState.STATUS.JUMP && m_eStatus != AiMotoState.STATUS.HIT) {
			m_StateMachine.ChangeState (m_StateJump);
		}
	}
	
	//	转换到准备状态, 该方法在游戏场景中有多次调用,请注意
	public void ChangeToReady ()
	{
		// Has no guard, so each call re-enters the ready state.
		m_StateMachine.ChangeState (m_StateReady);
	}
	

}
