/*
 * Runs one motorbike race: it builds the track, the player bike, AI bikes, cars, crash bikes and
 * pickups from the chosen level template, then drives them every frame. Create must run after
 * construction and before Update or any camera call, because it assigns the camera, template and
 * entity arrays those methods read. Update advances the state machine, then ticks entities,
 * recomputes distance ranks every 0.16 s and, in battle mode, steers crash bikes toward the
 * player. FollowCamera and JumpCamera place the camera from the fields SetCameraType fills.
 * Missile and nitrogen counts fall back to the saved inventory once the in-race count runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene
{
	private Client m_Client;         		//实例自身实例
	private Camera m_Camera;                //摄像机
	/// <summary>
	/// Smoothing time passed to Mathf.SmoothDampAngle; larger values make the camera turn toward
	/// the bike's heading more slowly.
	/// </summary>
	private float m_nSmooth;                //摄像机追踪速度
	/// <summary>
	/// Angular velocity carried between SmoothDampAngle calls; it is shared by every camera mode
	/// and by JumpCamera, so switching modes keeps the current turning speed.
	/// </summary>
	private float yVelocity = 0.1F;
	private float m_nDistance;              //摄像机追踪距离
	private float m_nHaight;                //摄像机追踪及高度
	private float m_nAngle;                 //摄像机追踪俯视角度
	
	public SceneState.STATUS m_eStatus;     //场景当前状态
	public string m_strName;								//场景名称
	public StateMachine<Scene> m_StateMachine;				//场景状态机
	public SceneState.None m_StateNone;						//场景未开始状态
	public SceneState.Create m_StateCreate;					//场景准备状态
	public SceneState.Race m_StateRace;						//场景比赛状态
	public SceneState.Slow m_StateSlow;						//场景缓慢状态
	public SceneState.Stop m_StateStop;						//场景停止状态
	public SceneState.End m_StateEnd;						//场景结束状态
	
	public RoadTemplate m_Template;                			//场景配置
	public MyMoto m_MyMoto;                                 //玩家摩托
	public AiMoto[] m_MotoList;								//Ai摩托数组
	public List<Item> m_ItemList;							//场景道具列表
	public ArrayList m_ItemUpdateList;						//场景更新道具
	public ArrayList m_GoldList;							//金币更新列表
	public ArrayList m_BreachList;							//地洞更新列表
	public ArrayList m_BreachCarList;						//地洞Car更新列表
	public ArrayList m_BreachAiMotoDeathList;				//地洞Ai摩托撞死列表
	public Item m_MissleItem;                               //导弹道具
	public int[] m_MotoGetItems;                            //各摩托车获得道具情况
	public List<MotoRank> m_MotoRankList;                   //各摩托车距离排名{摩托车下标、摩托车与起点距离}
	public int[] m_MotoEndRank;                             //各摩托车车最终排名
	public Car[] m_CarList;									//场景汽车列表
	public AiMotoDeath[] m_AiMotoDeathList;					//场景碰撞Ai摩托车
	/// <summary>
	/// Six lane slots, but Create fills only indexes 0 to 3.
	/// </summary>
	public Vector3[][] m_PathList = new Vector3[6][];		//Ai摩托路标
	
	public int m_nRank;										 //当前名次
	public float m_fCurrenTime;                             //当前关总用时
	public float m_nGetWeapon;								//比赛开始获得导弹数量
	/// <summary>
	/// Accumulates frame time so ranking and the info panel refresh every 0.16 s instead of every
	/// frame.
	/// </summary>
	private float m_nLastTime;								//经过时间 ms
	private Color m_LightColor;								//存储光照颜色
	
	public int m_nKill_Num;                                 //撞死摩托车数
	public int m_nDir;                                      //出发方向 1，顺时针  2， 逆时针
	
	public int m_nCameraType;								//摄像机状态 0，默认车后   1，漂移左右  2，全景 3，倒车头追逐  4，倒车头底下追逐 5， 地下移动
	/// <summary>
	/// Only these two values are named here; the other camera modes are used as plain numbers.
	/// </summary>
	public class CAMERA_TYPE { public const int BUTTON = 0, LINE = 2; }	//按键操作的摄像机状态: 车后行走 / 全景沿线行走
	
	public int GameMissile;                                 //游戏内拾取道具数
	public int m_nGameNitrogen;                             //游戏内拾取氮气道具数
	
	public bool m_bWin;                                     //是否赢了
	
	/// <summary>
	/// Seconds of racing in battle mode; once it reaches one second, Update checks each empty side
	/// of the player every frame.
	/// </summary>
	public float m_ThreePosTime;							 //受第三的警告时间 1 / s
	/// <summary>
	/// Accumulates frame time between crash-bike jumps; the reset interval depends on the player's
	/// current bike index.
	/// </summary>
	private float m_nMoveAiForwardTime;						//非玩家车第三时AI往前走时间 
	
	public int m_nAddSpeedCount;
	//----------------------------------------
	public Scene()
	{
		// m_Camera is still null at this point; type 0 only sets numbers, so this call is safe
		// here, while types 3 to 7 would fail before Create.
		SetCameraType(0);					//默认后视车
		
		m_Client = Client.GetInstance();    //实例自身实例
		
		m_ItemUpdateList = new ArrayList();
		m_GoldList = new ArrayList();
		m_BreachList = new ArrayList();
		m_BreachCarList = new ArrayList();
		m_BreachAiMotoDeathList = new ArrayList();
		
		m_eStatus = SceneState.STATUS.NONE;				//默认状态
		m_StateMachine = new StateMachine<Scene>(this);	//场景状态机
		m_StateNone = new SceneState.None(this);		//默认场景状态
		m_StateCreate = new SceneState.Create(this);	//就绪场景状态
		m_StateRace = new SceneState.Race(this);		//比赛场景状态
		m_StateSlow = new SceneState.Slow(this);		//缓慢场景状态
		m_StateStop = new SceneState.Stop(this);		//停止场景状态
		m_StateEnd = new SceneState.End(this);			//结束场景状态
		
		// One counter per item type plus one extra slot; Create zeroes it at the start of each
		// race.
		m_MotoGetItems = new int[m_Client.m_ItemManager.m_List.Count + 1];                  //各摩托车获得过的道具数组，元素代表对应道具数目
		m_MotoRankList = new List<MotoRank>();                                              //各摩托车距离排名{摩托车下标、摩托车与起点距离} 最后一个为我车位置索引
		// Every slot starts at 100 and the loop below writes 100 again.
		m_MotoEndRank = new int[8]{100, 100, 100, 100, 100, 100, 100, 100};                 //各摩托车车最终排名
		
		for (int i = 0; i < m_MotoEndRank.Length; ++i)
		{
			m_MotoEndRank[i] = 100;
		}
		m_nRank = 0;                                                                        //当前名次
		m_fCurrenTime = 0.0f;                                                               //当前关总用时
		m_nGetWeapon = 1;                                                                   //比赛开始获得导弹数量
		
		//比赛前导弹数量
		if (m_Client.m_nPlayerBase.m_nItemsCount[1] > 0)
		{
			m_nGetWeapon = Comm.ITEM_ATTRIBUTE[1];
			m_Client.m_nPlayerBase.m_nItemsCount[1]--;
			m_Client.m_nPlayerBase.SaveItemCount();
		}
		
		m_LightColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);	//环境光默认绿起颜色
		
		m_nKill_Num = 0;									// 撞死摩托车数
		m_bWin = false;                                   	//默认没有赢
	}
	
	//字符串
	public override string ToString()
	{
		return string.Format(" 场景 name = {0}, state = {1}", m_strName, m_eStatus);
	}
	
	public void Update(float nTime)
	{
		m_StateMachine.Update(nTime);

		// The state machine still updates during CREATE and END, but the race clock, ranking and
		// entities are frozen.
		if(m_eStatus != SceneState.STATUS.END && m_eStatus != SceneState.STATUS.CREATE)
		{
			m_nLastTime += nTime;
			if (m_nLastTime >= 0.16f)
			{
				// Ranking runs before the UI refresh so the panel shows the rank computed in the
				// same tick.
				MotoCurrentRank();
				m_Client.m_SceneWin.UpdateSceneInfo();
				m_nLastTime = 0.0f;
			}
			m_fCurrenTime += nTime;

			//比赛汽车更新
			for (int i = 0; i < m_CarList.Length; ++i)
			{
				m_CarList[i].Update(nTime);
			}

			//比赛碰撞AI摩托更新
			for (int i = 0; i < m_AiMotoDeathList.Length; ++i)
			{
				m_AiMotoDeathList[i].Update(nTime);
			}

			// The extra crash-bike logic runs only while racing on a battle-type template.
			if (m_eStatus == SceneState.STATUS.RACE && m_Template.m_nType == (int)SceneState.TYPE.BATTLE)
			{
				m_ThreePosTime += nTime;
				if (m_ThreePosTime >= 1)                                            //受第三计时结束
				{
					// Side 0 is the left and side 1 the right; GetThreePos returning 0 means that
					// side has no follower yet.
					for (int side = 0; side < 2; ++side)
					{
						if (m_MyMoto.GetThreePos(side) == 0)
						{
							SetAiMotoDeathFollow(side);
						}
					}
				}
				
				// The start delay shrinks with the bike index: index 1 waits until 8.5 s, 2 until
				// 7 s, 3 until 5.5 s. Higher indexes still add to the timer but match none of the
				// branches below, so they never move crash bikes.
				if (m_Client.m_nPlayerBase.m_nCurrentMotoIndex >= 1 && m_fCurrenTime > (10.0f - m_Client.m_nPlayerBase.m_nCurrentMotoIndex * 1.5f))
				{
					m_nMoveAiForwardTime += nTime;
					
					if (m_Client.m_nPlayerBase.m_nCurrentMotoIndex == 1)
					{
						if (m_nMoveAiForwardTime >= 0.5f)
						{
							MoveDeathAiMotoForward();
							m_nMoveAiForwardTime = 0.0f;
						}
					}
					else if (m_Client.m_nPlayerBase.m_nCurrentMotoIndex == 2)
					{
						if (m_nMoveAiForwardTime >= 0.2f)
						{
							MoveDeathAiMotoForward();
							m_nMoveAiForwardTime = 0.0f;
						}
					}
					else if (m_Client.m_nPlayerBase.m_nCurrentMotoIndex == 3)
					{
						if (m_nMoveAiForwardTime >= 0.1f)
						{
							MoveDeathAiMotoForward();
							m_nMoveAiForwardTime = 0.0f;
						}
					}
				}
			}

			if (m_MissleItem != null)			// 导弹道具更新
			{
				m_MissleItem.Update(nTime);
			}
			Item item = null;                                       //场景道具更新
			for (int i = 0; i < m_ItemUpdateList.Count; ++i)
			{
				item = (Item)m_ItemUpdateList[i];
				item.Update(nTime);
			}
		}
	}
	
	//摄像机跟随
	public void FollowCamera()
	{
		// The field of view is read first so the boost branches below can widen or narrow it step
		// by step from its current value.
		float FieldOfView = m_Camera.fieldOfView;

		if (m_nCameraType == 0)
		{
			float angle = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y, ref yVelocity, m_nSmooth);
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angle, 0);
			// Rotating the back vector by the camera's own rotation keeps the camera behind the
			// bike's smoothed heading at the set pitch.
			Vector3 dir = (m_Camera.transform.rotation) * -(Vector3.forward);
				
			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + dir * m_nDistance;
			// While any speed boost is active the view widens by 1.2 degrees per call up to 80;
			// otherwise it narrows by 1 per call down to 60, so the change is per frame.
			if (m_MyMoto.m_bNitrogenEnable || m_MyMoto.m_bAddSpeedArea || m_MyMoto.m_bBeginAddSpeedEnable)
			{
				FieldOfView += 1.2f;
				if (FieldOfView > 80)
					FieldOfView = 80;
			}
			else
			{	
				FieldOfView -= 1f;
				if (FieldOfView < 60)
					FieldOfView = 60;
			}
			m_Camera.fieldOfView = FieldOfView;

		} 
		else if (m_nCameraType == 1)
		{
			float offset = 0;
			
			// The drift direction picks the yaw offset: 1 gives -90, 2 gives -150, 3 gives 90, 4
			// gives 150, and any other value keeps the camera straight behind.
			if (m_nDir == 1)
			{
				offset = -90;
			} 
			else if (m_nDir == 2)
			{
				offset = -150;
			}
			else if (m_nDir == 3)
			{
				offset = 90;
			}
			else if (m_nDir == 4)
			{
				offset = 150;
			}
			
			float angle = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y + offset, ref yVelocity, m_nSmooth);
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angle, 0);
			Vector3 dir = (m_Camera.transform.rotation) * -(Vector3.forward);
			
			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + dir * m_nDistance;
		}
		else if (m_nCameraType == 2)
		{
			// The overview camera stays at x = 100 and follows only the bike's z coordinate,
			// trailing behind or ahead by m_nDistance depending on the template's start direction.
			if (m_Template.m_nDir == 1)
			{
				m_Camera.transform.eulerAngles = new Vector3(m_nAngle, 0, 0);
				m_Camera.transform.position = new Vector3(100, m_nHaight, m_MyMoto.m_SubObj.transform.position.z - m_nDistance);
			}
			else
			{
				m_Camera.transform.eulerAngles = new Vector3(m_nAngle, -180, 0);
				m_Camera.transform.position = new Vector3(100, m_nHaight, m_MyMoto.m_SubObj.transform.position.z + m_nDistance);
			}
			// Distance changes after the position is set, so a new value takes effect on the next
			// call; it moves 0.15 per call between 8 and 15.
			if (m_MyMoto.m_bNitrogenEnable || m_MyMoto.m_bAddSpeedArea || m_MyMoto.m_bBeginAddSpeedEnable)
			{
				m_nDistance+= 0.15f;
				if (m_nDistance > 15f)
					m_nDistance = 15f;
			}
			else
			{
				m_nDistance-= 0.15f;
				if (m_nDistance < 8f)
					m_nDistance = 8f;
			}

		} else if (m_nCameraType == 3)
		{
			float angle = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y - 180, ref yVelocity, m_nSmooth);
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angle, 0);
			Vector3 dir = (m_Camera.transform.rotation) * Vector3.back;
			
			// Lerp by 0.9 times the frame time moves the camera only a small share of the way each
			// frame, so it drifts toward the front view instead of snapping.
			m_Camera.transform.position = Vector3.Lerp(m_Camera.transform.position, m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + dir * m_nDistance, 0.9f * Time.deltaTime);
			
		} 
		else if (m_nCameraType == 4)
		{
			float angle = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y - 280, ref yVelocity, m_nSmooth);
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angle, 0);
			Vector3 dir = (m_Camera.transform.rotation) * (Vector3.back);

			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + dir * m_nDistance;
		}
		else if (m_nCameraType == 5)
		{
			float angle = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y, ref yVelocity, m_nSmooth);
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angle, 0);
			Vector3 dir = (m_Camera.transform.rotation) * Vector3.back;
			
			// MoveTowards caps the camera move at 5 units per second.
			m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + dir * m_nDistance, 5 * Time.deltaTime);
		}
	}
	
	//切换摄像机状态
	public void SetCameraType(int type, int dir = 0)
	{
		//0,默认车后
		if (type == 0)
		{
			// Types 0, 1 and 2 only set parameters and let the next FollowCamera call move the
			// camera; the others also place the camera at once.
			m_nCameraType = 0;
			m_nSmooth = 0.3f;
			m_nDistance = 6.5f;
			m_nHaight = 2.2f;
			m_nAngle = 10;
		}
		//1，漂移左右
		else if (type == 1)
		{
			m_nCameraType = 1;							//超级漂移
			m_nDir = dir;
			m_nSmooth = 0.6f;
			m_nDistance = 5;
			m_nHaight = 2.2f;
			m_nAngle = 10;
		}
		//2，全景
		else if (type == 2)
		{
			m_nCameraType = 2;							//轨道出发后点
			m_nSmooth = 0.3f;
			m_nDistance = 8;
			m_nHaight = 5;
			m_nAngle = 10;
		}
		//3，倒车头
		else if (type == 3)
		{
			m_nCameraType = 3;							//倒车头追逐镜头
			m_nDistance = 5;
			m_nHaight = 2;
			m_nSmooth = 0.3f;
			m_nAngle = 0;
			
			// Yaw is the bike heading minus 180, so the camera faces the bike from the front; the
			// extra offset of -8 along the camera's z pushes it further out for the first frame.
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, m_MyMoto.m_Obj.transform.eulerAngles.y - 180, 0);
			Vector3 vDir = (m_Camera.transform.rotation) * (Vector3.back);
			Vector3 offset = (m_Camera.transform.rotation) * new Vector3(0, 0, -8);
			
			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + vDir * m_nDistance + offset;
		}
		//4，倒车
		else if (type == 4)
		{
			m_nCameraType = 4;							//倒车头底下追逐镜头
			m_nSmooth = 0.8f;
			m_nDistance = 5;
			m_nHaight = 2;
			m_nAngle = 0;
			
			// Yaw is set 220 degrees back here, while FollowCamera mode 4 aims at 280 back, so the
			// camera swings between the two after the switch.
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, m_MyMoto.m_Obj.transform.eulerAngles.y - 220, 0);
			Vector3 vDir = (m_Camera.transform.rotation) * (Vector3.back);
			
			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + vDir * m_nDistance;
		}
		//5，超级漂移
		else if (type == 5)
		{
			m_nCameraType = 5;							//超级漂移镜头
			m_nSmooth = 0.3f;
			m_nDistance = 6.5f;
			m_nHaight = 2.2f;
			m_nAngle = 10;
			
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, m_MyMoto.m_Obj.transform.eulerAngles.y, 0);
			Vector3 vDir = (m_Camera.transform.rotation) * (Vector3.back);
			Vector3 offset = (m_Camera.transform.rotation) * new Vector3(0, 0, -5);
			
			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + vDir * m_nDistance + offset;
		}
		//6，地下移动
		else if (type == 6)
		{
			// Type 6 reuses the default behind-camera mode but snaps the camera to the bike at
			// once instead of smoothing toward it.
			m_nCameraType = 0;							//默认后面镜头
			m_nSmooth = 0.3f;
			m_nDistance = 6.5f;
			m_nHaight = 2.2f;
			m_nAngle = 10;
			
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, m_MyMoto.m_Obj.transform.eulerAngles.y, 0);
			Vector3 vDir = (m_Camera.transform.rotation) * (-Vector3.forward);
			
			m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + vDir * m_nDistance;
		}
		//7, 复活坐标摄像头
		else if (type == 7)
		{
			// Type 7 leaves m_nCameraType unchanged and places the camera behind the template's
			// start point, taking x and z from entries 0 and 1, yaw from entry 2 and height 0.6
			// plus m_nHaight. Any type above 7 changes nothing.
			m_nDistance = 6.5f;
			m_nHaight = 2.2f;
			m_nAngle = 10;
			
			m_Camera.transform.eulerAngles = new Vector3(m_nAngle, m_Template.m_nBrith_Pos[2], 0);
			Vector3 vDir = (m_Camera.transform.rotation) * (-Vector3.forward);
			
			m_Camera.transform.position = new Vector3(m_Template.m_nBrith_Pos[0], 0.6f, m_Template.m_nBrith_Pos[1]) + new Vector3(0, m_nHaight, 0) + vDir * m_nDistance;
		}
	}
	
	//摩托所跑距离排名
	public int MotoCurrentRank()
	{
		// Returns 0 while the race is being created or has ended; in non-match templates it
		// returns the last stored rank unchanged.
		if(m_eStatus == SceneState.STATUS.CREATE || m_eStatus == SceneState.STATUS.END)
			return 0;

		if (m_Template.m_nType == (int)SceneState.TYPE.MATCH)
		{
			m_MotoRankList.Clear();
	
			for (int i = 0; i < m_MotoList.Length; ++i)
			{
				MotoRank mr = new MotoRank(i, m_MotoList[i].m_nSceneDistance);
				m_MotoRankList.Add(mr);
			}
			// Index 8 marks the player, so AI lists must stay below nine entries for the player
			// entry to stay unique.
			m_MotoRankList.Add(new MotoRank(8, m_MyMoto.m_nSceneDistance));
	
			// Sorting by distance in descending order puts the furthest bike first, so list
			// position plus one is the rank.
			m_MotoRankList.Sort(delegate(MotoRank m1, MotoRank m2) {
				return m2.Distance.CompareTo(m1.Distance);
			});
	
			m_nRank = 0;
	
			MotoRank mrPlayer = null;
			for (int i = 0; i < m_MotoRankList.Count; ++i)
			{
				if (m_MotoRankList[i].Index == 8)
				{
					mrPlayer = m_MotoRankList[i];
					m_nRank = i + 1;
				}
				else
				{
					AiMoto moto = m_MotoList[m_MotoRankList[i].Index];
					moto.m_nRank = i + 1;
				}		
			}
			if (m_nRank == 1)
			{
				// Next(1, 4) yields 1 to 3. With the player leading, that many bikes from the tail
				// of the list get a speed-up; with six entries and a roll of 2, the last two do.
				int upNum = Client.GetInstance().m_Random.Next(1, 4);
				
				for (int i = 1; i <= upNum; ++i)
				{
					if (i >= m_MotoRankList.Count)
						break;
						
					MotoRank mr = m_MotoRankList[m_MotoRankList.Count - i];
					AiMoto moto = m_MotoList[mr.Index];
					moto.SpeedFlag(1);
				}
			  
			}
			
			//玩家落后， 电脑全部减速
			else
			{
				for (int i = 0; i < m_MotoRankList.Count; ++i)
				{
					MotoRank mr = m_MotoRankList[i];
					
					if (mr.Index == 8)
						continue;
					
					AiMoto moto = m_MotoList[mr.Index];
					
					// Trailing player at distance 300: an AI at 360 is more than 50 ahead and
					// slows, one at 270 is more than 20 behind and speeds up, and one at 290
					// ranked behind the player gets flag 2.
					if (mr.Distance - 50 > mrPlayer.Distance)
					{
						moto.SpeedFlag(-1);
					}
					
					else if (mr.Distance + 20 < mrPlayer.Distance)
					{
						moto.SpeedFlag(1);
					}
					else if (moto.m_nRank > m_nRank)
					{
						moto.SpeedFlag(2);
					}
				}
			}
			// Rank stays 0 only if the player entry was never found in the list.
			if (m_nRank == 0)
			{
				Debug.LogError ("没有找到名次!nRank = 0");
			}
		}

		return m_nRank;
	}
	
	//打印排名
	public void DebugPrint()
	{
		// Builds one line per bike with index, distance, speed and road count, then logs the whole
		// ranking as a single warning.
		string str = string.Empty;
		for (int i = 0; i < m_MotoRankList.Count; ++i)
		{
			MotoRank mr = m_MotoRankList[i];
			str = str + "[index = " + mr.Index.ToString() + ", distance = " + mr.Distance.ToString() + ", "; 
			if (mr.Index != 8)
			{
				str = str + m_MotoList[mr.Index].m_nSpeed + ", count = " + m_MotoList[mr.Index].m_nRoadCount + "]";
			}
			else
			{
				str = str + m_MyMoto.m_nSpeed + ", count = " + m_MyMoto.m_nRoadCount + "]";
			}
		}
		Debug.LogWarning("排名: " + str);
	}
	
	/// <summary>
	/// 跳摩时摄像机行为
	///	根据落点高度来改变摄像机视角
	/// </summary>
	public void JumpCamera(float height, float fieldOfView)
	{
		//上坡时height为正值
		float ratio = height / 2.5f;
		
		// Heading and position follow the same rules as the default camera, so jumps do not jolt
		// the camera sideways.
		float angle = Mathf.SmoothDampAngle(m_Camera.transform.eulerAngles.y, m_MyMoto.m_Obj.transform.eulerAngles.y, ref yVelocity, m_nSmooth);
		m_Camera.transform.eulerAngles = new Vector3(m_nAngle, angle, 0);
		Vector3 dir = (m_Camera.transform.rotation) * -(Vector3.forward);
			
		m_Camera.transform.position = m_MyMoto.m_SubObj.transform.position + new Vector3(0, m_nHaight, 0) + dir * m_nDistance;
		
		//比率：每2.5米减少15度
		m_Camera.fieldOfView = fieldOfView - ratio * 15;
		
		return;
	}
	
	//场景比赛前初始化
	public Boolean Create()
	{
		//场景摄像机创立
		m_Camera = m_Client.m_Camera;
		//场景模板数据
		m_Template = m_Client.m_nPlayerBase.m_lLevelItems[m_Client.m_nPlayerBase.m_nChangerMapIndex].m_nTemplate;
		
		//---------比赛数据-----------
		m_MotoRankList.Clear();
		m_nRank = 0;
		for (int i = 0; i < m_MotoGetItems.Length; ++i )
		{
			m_MotoGetItems[i] = 0;
		}
		//玩家摩托车创立
		m_MyMoto = new MyMoto();
		m_MyMoto.Create();
		//非玩家摩托车创立
		
		for (int i = 0; i < 4; ++i)
		{
			// Each lane path is read by name from the template's map and lane ids, then resampled
			// by PathHelper; this runs before the AI bikes, which are built with this scene.
			string pathStr = "Map" + m_Template.m_nMapid + "_" + m_Template.m_nLanepathid + "_Path" + (i+1);
			Vector3[] pathlist = iTweenPath.GetPath(pathStr);
			m_PathList[i] = PathHelper.PathList(pathlist, 8);
		}
		
		//----------比赛创立--------------
		
		m_MissleItem = null;
		
		//-------创立AI摩托-----------
		int nNum = m_Template.m_nAimoto_List.Length;
		m_MotoList = new AiMoto[nNum];
		for (int i = 0; i < m_MotoList.Length; ++i)
		{
			m_MotoList[i] = new AiMoto(i, this);
			m_MotoList[i].Create();
			m_MotoList[i].m_nSceneDistance = 0;
		}
		
		//------------创立道具-------------------
		m_ItemUpdateList.Clear();
		m_GoldList.Clear();
		m_BreachList.Clear();
		m_BreachCarList.Clear();
		m_BreachAiMotoDeathList.Clear();
		
		m_ItemList = new List<Item>();
		int pos = 0;
		
		// No pickups are created when the first item path entry is empty, whatever the other
		// entries hold.
		for (int i = 0; i < m_Template.m_nItem_List.Length && m_Template.m_nItem_List[0].Length > 0; ++i)
		{
			GameObject itemObj = Resources.Load("Perfabs/" + "Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i+1)) as GameObject;
			GameObject mapItemObj = UnityEngine.Object.Instantiate(itemObj) as GameObject;
			mapItemObj.name = "ItemPath" + (i+1);
			mapItemObj.transform.parent = m_Client.m_MapObj.transform;
			string itemPath = "Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i+1);
			Vector3[] itemList = iTweenPath.GetPath(itemPath);
			int[] itemIdList = iTweenPath.GetItemIds(itemPath);

			// A path whose position count differs from its id count is logged and skipped, but its
			// prefab has already been placed under the map.
			if (itemList.Length != itemIdList.Length)
			{
				Debug.LogError("道具配置错误, " + "Map" + m_Template.m_nMapid + "_" + m_Template.m_nItempathid + "_Item" + (i+1));
				continue;
			}
			
			float[] specialPara = null;
			
			for (int j = 0; j < itemList.Length; ++j )
			{
				// Ids of 0 or below are empty path points; id 24 is also skipped when
				// GetPopupOrder returns 0.
				if (itemIdList[j] > 0)
				{
					if(itemIdList[j] == 24 && m_Client.m_RunSdk.GetPopupOrder() == 0)
						continue;

					// pos counts only created items, so each item's index matches its slot in
					// m_ItemList.
					m_ItemList.Add(null);									//提前添加数组空间
					m_ItemList[pos] = new Item();							//创立物体列表
					try {
						m_ItemList[pos].Create(pos, itemIdList[j], itemList[j], specialPara);
					}
					catch (IndexOutOfRangeException e) {
						Debug.LogError ("nPos = " + pos + ", PathPos = " + j + ", i = " + i + ", j = " + j + ",error=" + e);
					}					
					pos++;
				}
			}
		}
		
		//---------创立汽车--------------------
		
		int nNumCar = m_Template.m_nCar_List.Length;
		m_CarList = new Car[nNumCar];
		
		for (int i = 0; i < m_CarList.Length; ++i)
		{
			m_CarList[i] = new Car(i, this);
			m_CarList[i].Create();
		}
		
		//--------创立碰撞AI摩托车--------------
		
		int nNumAiMotoDeath = m_Template.m_nAimotodeath_List.Length;
		
		m_AiMotoDeathList = new AiMotoDeath[nNumAiMotoDeath];
		
		for (int i = 0; i < m_AiMotoDeathList.Length; ++i)
		{
			m_AiMotoDeathList[i] = new AiMotoDeath(i, this);
			m_AiMotoDeathList[i].Create();
		}
		
		//-------------创立环境--------------------
		
		//设置场景背景
		UnityEngine.Material skyboxMaterial = Resources.Load("Skybox/" + m_Template.m_strMapskybox) as Material;
		Skybox sk = m_Camera.GetComponent<Skybox>();
		if (sk != null)
		{
			sk.material = skyboxMaterial;
		}
		else
		{
			Debug.LogError("Mapskybox is error !!!!!!!!!");
		}

		//设置场景环境锭色
		if (m_Template.m_nAmbientlightcolor.Length == 4)
		{
			// Template colour channels are 0 to 255 and are scaled to 0 to 1; 51 becomes 0.2.
			m_LightColor = new Color(m_Template.m_nAmbientlightcolor[0] / 255f, m_Template.m_nAmbientlightcolor[1] / 255f, m_Template.m_nAmbientlightcolor[2] / 255f, m_Template.m_nAmbientlightcolor[3] / 255f);
			RenderSettings.ambientLight = m_LightColor;
		}
		
		//设置场景灯光颜色
		if (m_Template.m_nDirectionallightcolor.Length == 4)
		{
			m_LightColor = new Color(m_Template.m_nDirectionallightcolor[0] / 255f, m_Template.m_nDirectionallightcolor[1] / 255f, m_Template.m_nDirectionallightcolor[2] / 255f, m_Template.m_nDirectionallightcolor[3] / 255f);
			m_Client.m_DirectionalLight.color = m_LightColor;
		}
		
		//设置场景灯光角度
		if (m_Template.m_nDirectionallightrotation.Length == 3)
		{
			Vector3 eulerAngles = new Vector3(m_Template.m_nDirectionallightrotation[0], m_Template.m_nDirectionallightrotation[1], m_Template.m_nDirectionallightrotation[2]);
			m_Client.m_DirectionalLight.transform.eulerAngles = eulerAngles;
		}

		//比赛计数变量
		m_nKill_Num = 0;                                                    //撞死AI汽车个数
		GameMissile = 0;                                               	   //游戏中拾取导弹数
		m_nGameNitrogen = 0;                                                //游戏内拾取氮气
		
		//播放场景声音
		SoundManger.playMusic(Comm.SOUND_SCENEBG, true, 0.3f);
		SoundManger.playAnotherMusic(Comm.SOUND_BEGIN, true, 0.5f);
		
		
		Client.GetInstance().m_DialogWin.SetIndex(0);
		
		// Entering the create state comes before the road length setup, which is given the same
		// template.
		ChangeToCreate();    //激活准备状态
	
		GetRoadLenght.Instance().Init(m_Template);
		
		return true;
	}
	
	//释放比赛资源
	public void Release()
	{
		
	}
	
	//创立导弹
	public void CreateMissle()
	{
		// Only one missile can be in flight; calls made while one exists do nothing.
		if (m_MissleItem == null)
		{
			SetMissileCount(-1);                             //导弹用右烟雾 - 1
			SoundManger.playOneShot(Comm.SOUND_MissileAttack, 0.5f);
			m_MissleItem = new Item();										//创立导弹
			Vector3 initPos = m_MyMoto.m_MotoWeapon2.transform.position;
			// The missile spawns at the bike's second weapon mount and is updated separately from
			// m_ItemUpdateList in Update.
			m_MissleItem.Create(99, 15, initPos, null);
		}
	}
	
	//设置比赛导弹
	public void SetMissileCount(int value)
	{
		// When the in-race count would drop below zero it is held at 0 and the whole value is
		// applied to the saved inventory: with 0 missiles and value -1, the saved count drops by
		// one; with 1 missile and value -3, it drops by three.
		this.GameMissile += value;
		if (this.GameMissile < 0)
		{
			this.GameMissile = 0;
			//用负数减
			m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.MISSILE] += value;
			m_Client.m_nPlayerBase.SaveItemCount();
		}
		
		m_Client.m_SceneWin.ShowMissileCount();
	}
	
	//设置比赛氮气数量
	public void SetNitrogenCount(int value, int type = 0)
	{
		// Type 0 spends in-race pickups first in the same way as missiles; any other type goes
		// straight to the saved inventory.
		if (type == 0)
		{
			this.m_nGameNitrogen += value;
			if (this.m_nGameNitrogen < 0)
			{
				this.m_nGameNitrogen = 0;
				m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.NITROUGEN] += value;
				m_Client.m_nPlayerBase.SaveItemCount();
			}
		}
		else
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.NITROUGEN] += value;
			m_Client.m_nPlayerBase.SaveItemCount();
		}
		
		m_Client.m_SceneWin.ShowNitrogenCount();
	}
	
	/// <summary>
	/// dir 1 looks on the player's right and 0 on the left; other values match nothing.
	/// </summary>
	private void SetAiMotoDeathFollow(int dir)
	{
		Vector3 vecDir = Vector3.zero;
		Vector3 right = m_MyMoto.m_Obj.transform.right;
		Vector3 left = -m_MyMoto.m_Obj.transform.right;
		Vector3 back = -m_MyMoto.m_Obj.transform.forward;
		for (int i = 0; i < m_AiMotoDeathList.Length; ++i)
		{
			vecDir =  m_AiMotoDeathList[i].m_Obj.transform.position - m_MyMoto.m_Obj.transform.position;
			// Squared distances 25 to 225 keep only crash bikes 5 to 15 units away.
			if (vecDir.sqrMagnitude >= 25f && vecDir.sqrMagnitude <= 225f)
			{
				float rdir = Vector3.Dot(vecDir.normalized, right);
				float ldir = Vector3.Dot(vecDir.normalized, left);
				float bdir = Vector3.Dot(vecDir.normalized, back);
				// A positive dot product with the backward vector means the crash bike is behind
				// the player.
				if (bdir > 0)
				{
					if (dir == 1)
					{
						if (rdir > 0)
						{
							m_AiMotoDeathList[i].SetFollow(1, 1);
							// Marking the side means Update's GetThreePos check skips this side
							// from now on, and the break assigns at most one follower per call.
							m_MyMoto.SetThreePos(1, 1);
							m_AiMotoDeathList[i].ChangeToFollow();
							break;
						}
					}
					else if (dir == 0)
					{
						if (ldir > 0)
						{
							m_AiMotoDeathList[i].SetFollow(1, -1);
							m_MyMoto.SetThreePos(0, 1);
							m_AiMotoDeathList[i].ChangeToFollow();
							break;
						}
					}
				}
			}
		}
	}
	
	private void MoveDeathAiMotoForward()
	{
		Vector3 dir = Vector3.zero;
		float angle = 0;
		int pos = 20;
		AiMotoDeath aiMotoDeath = null;
		for (int i = 0; i < m_AiMotoDeathList.Length; ++i)
		{
			aiMotoDeath = m_AiMotoDeathList[i];
			dir =  aiMotoDeath.m_Obj.transform.position - m_MyMoto.m_Obj.transform.position;
			// Only crash bikes 4 to 20 units away that are not following, dead or resetting are
			// moved.
			if (dir.sqrMagnitude >= 16 && dir.sqrMagnitude <= 20 * 20)
			{
				if (aiMotoDeath.m_nFollow != 0 || aiMotoDeath.m_eStatus == AiMotoDeathState.STATUS.DEATH || aiMotoDeath.m_eStatus == AiMotoDeathState.STATUS.RESET)
					continue;
				
				angle = Mathf.Acos(Vector3.Dot(dir.normalized, m_MyMoto.m_Obj.transform.forward)) * Mathf.Rad2Deg;
				// More than 100 degrees from the player's forward means the bike is mostly behind.
				if (angle > 100)
				{
					//有加速时移动距离减小
					if (m_MyMoto.m_nSpeed <= 43)
					{
						// Random.Range with integers excludes the upper bound, so this gives 15 to
						// 19 path points; faster player speeds allow longer jumps.
						pos = UnityEngine.Random.Range(15, 20);
					}
					else if (m_MyMoto.m_nSpeed > 43 && m_MyMoto.m_nSpeed <= 45)
					{
						pos = UnityEngine.Random.Range(20, 30);
					}
					else if (m_MyMoto.m_nSpeed > 45 && m_MyMoto.m_nSpeed <= 47)
					{
						pos = UnityEngine.Random.Range(20, 35);
					}
					else if (m_MyMoto.m_nSpeed > 47 && m_MyMoto.m_nSpeed <= 49)
					{
						pos = UnityEngine.Random.Range(20, 40);
					}
					else
					{
						pos = UnityEngine.Random.Range(20, 45);
					}
					
					// Example: nearest point 90 and speed 44 gives 20 to 29 points, so 110 to 119;
					// on a path of 100 points that goes past the end and resets to point 0 instead
					// of wrapping.
					aiMotoDeath.m_nCurrentPos = aiMotoDeath.GetNearestPosFromPath(aiMotoDeath.m_Obj.transform.position) + pos;
					if (aiMotoDeath.m_nCurrentPos >= aiMotoDeath.m_PathList.Length)
					{
						aiMotoDeath.m_nCurrentPos = 0;
					}
					aiMotoDeath.m_Obj.transform.position = aiMotoDeath.m_PathList[aiMotoDeath.m_nCurrentPos];
					aiMotoDeath.m_Obj.transform.localEulerAngles = new Vector3(0, 0, 0);
				}
			}
		}
	}
	
	//切换场景状态None,设定场景参数
	public Boolean ChangeToNone()
	{
		// None and Create always change state, even if already in it; the later methods skip the
		// change when already in the target state.
		m_StateMachine.ChangeState(m_StateNone);
		return true;
	}
	
	//切换场景状态为Create
	public Boolean ChangeToCreate()
	{
		m_StateMachine.ChangeState(m_StateCreate);
		return true;
	}
	
	//切换场景状态为Ready
	public void ChangeToRace()
	{
		if (m_eStatus != SceneState.STATUS.RACE)
		{
			m_StateMachine.ChangeState(m_StateRace);
		}
	}
	
	//切换场景状态为Slow慢动作
	public void ChangeToSlow()
	{
		if (m_eStatus != SceneState.STATUS.SLOW)
		{
			m_StateMachine.ChangeState(m_StateSlow);
		}
	}
	
	//切换场景状态为Stop
	public void ChangeToStop()
	{
		if (m_eStatus != SceneState.STATUS.STOP)
		{
			m_StateMachine.ChangeState(m_StateStop);
		}
	}
	
	//切换场景状态为End
	public void ChangeToEnd()
	{
		if (m_eStatus != SceneState.STATUS.END)
		{
			m_StateMachine.ChangeState(m_StateEnd);	
		}
	}
}
