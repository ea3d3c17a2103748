/*
 * Runs the in-race HUD for one level. Start loads the level's map and four lane path prefabs under
 * a fresh "Map" root, wires every button through WinEvent, and creates the Scene. FixedUpdate then
 * advances the Scene unless paused, while Update turns held buttons or filtered tilt into steering
 * calls on the player's moto and counts down the HUD timers. When the Scene reports the end,
 * ShowResultPanelInfo fills the result panel and starts a chain: gold panel, then experience
 * panel, then ShowGift, each step waiting 0.3 s after OK. The exit, restart and next handlers tear
 * down the map root and camera rig before switching windows.
 */
using UnityEngine;
using System.Collections;

public class SceneWin : MonoBehaviour 
{
	/// <summary>
	/// Values are compared against Comm.DIR_MODE after a uint cast, so their numbers must stay in
	/// step with that shared setting.
	/// </summary>
	public enum DIRECT
	{
		BUTTON		= 0,
		GRAVITION	= 1,
	}

	public Client m_Client	= null;

	public GameObject m_Win				= null;
	public GameObject m_MapObj			= null;
		
	public bool m_bLeftMouseDown		= false;
	public bool m_bRightMouseDown		= false;

	public int m_nLeftRight 			= 0;			// head left or right variable,0 middle,1 left,2 right.

	/// <summary>
	/// Which direction button was pressed last: 0 before any press, 1 left, 2 right; Left_Event and
	/// Right_Event use it to detect a repeated press of the same side.
	/// </summary>
	public int m_nLastButton 			= 0;
	/// <summary>
	/// Repeat-press timer in seconds. A negative value means idle; a repeated press sets it to 0,
	/// and Update counts it up until it passes 0.2 s, then makes it negative again and clears
	/// m_nSerialCount.
	/// </summary>
	public float m_nSerialTime 			= -0.1f;
	public float m_nPos					= 0.0f;			// head's pos.

	public float m_nLeftPos				= 0.0f;
	public float m_nRightPos			= 0.0f;

	/// <summary>
	/// Number of quick repeats of the same button that came within the 0.2 s window; reset to 0
	/// when the window lapses or the other button is pressed.
	/// </summary>
	public int m_nSerialCount			= 0;

	public Transform m_LeftTransform	= null;
	public Transform m_RightTransform	= null;
	private UILabel m_TimeLabel			= null;
	private UILabel m_GoldLabel			= null;
	private GameObject m_RankInfo		= null;
	private UILabel m_RankingLabel		= null;
	private GameObject m_KillInfo		= null;
	private UILabel m_KillLabel			= null;

	private UILabel m_DaoDanLabel		= null;
	public UILabel m_NitrogenCount		= null;
	private UISprite m_BloodSprite		= null;

	private GameObject m_PaseWin		= null;					// pase window.

	private UISprite m_ControlSprite	= null;

	private GameObject m_ResultWin		= null;
	private UILabel m_LabelPrompt		= null;
	private GameObject m_HpBar			= null;
	private GameObject m_AiHpBar1		= null;
	private GameObject m_AiHpBar2		= null;

	public UISprite m_AimSprte 			= null;			// sprite,direct to the aim.
	/// <summary>
	/// While true, FixedUpdate stops advancing the Scene; the pause button, the continue button and
	/// the out-of-item branches of the nitrogen and missile handlers write it.
	/// </summary>
	public bool m_bIsPase				= false;

	public float m_nTime				= 0.0f;
	public Scene m_Scene				= null;
	public LevelItem m_nLevelItem		= null;

	public UISprite m_NumberSprite 		= null;

	public GameObject m_nTaskRewardWin 	= null;
	/// <summary>
	/// Per win condition after the race: 1 if met, 0 if failed or if the pattern is not 0, 1 or 2,
	/// because a new int array starts zeroed.
	/// </summary>
	private int[] m_nTaskFlag 			= null;
	private int m_nTaskIndex			= 0;
	private int[] m_bTaskPrompt			= null;				// task prompt show,0 no show,1 show finish.
	private float m_fTaskTime			= 0.0f;				// time,2 seconds to close.
	private bool m_bTask				= false;			// is window.
	private bool m_bBlood				= false;
	private float m_fBloodTime			= 0.0f;

	public UILabel m_labLevel			= null;				// motobike level.
	public UISlider m_sliExperience		= null;				// motobike experience.
	public UILabel m_labExpPercentage	= null;				// integer percentage.

	public GameObject m_ResultPanel_Frame 	= null;

	public GameObject GetRewardPanel 		= null;
	public UILabel GetRewardGold			= null;
	public UILabel GetRewardExp				= null;

	/// <summary>
	/// Selects what happens when m_GetReward_Time runs out in Update: 1 moves on to the experience
	/// panel, 2 moves on to ShowGift.
	/// </summary>
	public int m_GetReward_Type				= 0;		//1 gold 2,exp
	/// <summary>
	/// Delay in seconds before the next reward step. ShowGetRewardPanel_Event sets it to 0.3, and
	/// Update counts it down only while the Scene status is END.
	/// </summary>
	public float m_GetReward_Time			= 0.0f;

	private GameObject m_MissleDisable		= null;
	private GameObject m_TargetBar			= null;

	/// <summary>
	/// Blend weight for the tilt filter, set in Start and Mode_Event to (1/60)/0.045, about 0.37.
	/// Each GravityDir call therefore moves the filtered value about 37% of the way to the new
	/// reading.
	/// </summary>
	private float LowPassFilterFactor		= 0.0f;			// low pass filter factor.
 	private float AccelerometerUpdateInterval		= 1.0f / 60.0f;
	private float LowPassKernelWidthInSeconds		= 0.045f;
	/// <summary>
	/// Smoothed accelerometer reading. Mode_Event seeds it with the current reading when tilt mode
	/// is switched on, so the filter does not start from a stale value.
	/// </summary>
	private Vector3 lowPassValue 					= Vector3.zero;

	void Awake()
	{
		m_Client = Client.GetInstance();
		m_Client.m_SceneWin = this;
	}

	void Start () 
	{
		// Picks the level being played from the player's level list, using the chosen map index as
		// the position.
		m_nLevelItem = m_Client.m_nPlayerBase.m_lLevelItems[m_Client.m_nPlayerBase.m_nChangerMapIndex];
		m_Client.m_Camera.transform.parent.gameObject.SetActive(true);
		m_Win = GameObject.Find("SceneWin");

		// A new empty root for the map. The map and path instances are parented under it, so
		// Battle_Exit, restart and next can remove them all with a single Destroy.
		m_Client.m_MapObj 						= new GameObject();
		m_Client.m_MapObj.name					= "Map";
		m_Client.m_MapObj.transform.parent 		= m_Client.m_SceneRoot.transform;
		m_Client.m_MapObj.transform.position 		= new Vector3(0, 0, 0);
		m_Client.m_MapObj.transform.localScale 	= new Vector3(1, 1, 1);

		// Integer division on the screen size. On 1280x720 this gives 96 - 360 = -264 for the
		// head, and -640 + 64 = -576 and 576 for the left and right positions.
		m_nPos 				= -(Screen.height / 2) + 96;
		m_nLeftPos			= -(Screen.width / 2) + 64;
		m_nRightPos			=  (Screen.width / 2) - 64;

		m_LeftTransform 	= m_Win.transform.Find("BattleWin").Find("Left");
		m_RightTransform 	= m_Win.transform.Find("BattleWin").Find("Right");
		m_TimeLabel			= m_Win.transform.Find("BattleWin").Find("time").GetComponentInChildren<UILabel>();
		m_GoldLabel			= m_Win.transform.Find("BattleWin").Find("GoldInfo").Find("text").GetComponentInChildren<UILabel>();
		m_RankInfo			= m_Win.transform.Find("BattleWin").Find("RankInfo").gameObject;
		m_RankingLabel		= m_Win.transform.Find("BattleWin").Find("RankInfo").Find("text").GetComponentInChildren<UILabel>();
		m_KillInfo			= m_Win.transform.Find("BattleWin").Find("KillInfo").gameObject;
		m_KillLabel			= m_Win.transform.Find("BattleWin").Find("KillInfo").Find("text").GetComponentInChildren<UILabel>();
		m_DaoDanLabel		= m_Win.transform.Find("BattleWin").Find("Missle").GetComponentInChildren<UILabel>();

		m_NitrogenCount		= m_Win.transform.Find("BattleWin").Find("Nitrogen").GetComponentInChildren<UILabel>();
		m_BloodSprite		= m_Win.transform.Find("BattleWin").Find("blood").GetComponent<UISprite>();

		m_PaseWin			= m_Win.transform.Find("PasePanel").gameObject;

		m_ResultWin			= m_Win.transform.Find("ResultPanel").gameObject;
		m_ResultPanel_Frame = m_ResultWin.transform.Find("Frame").gameObject;

		GetRewardPanel 		= m_ResultWin.transform.Find("GetRewardPanel").gameObject;
		GetRewardGold 		= GetRewardPanel.transform.Find("gold").Find("Label").GetComponent<UILabel>();
		GetRewardExp 		= GetRewardPanel.transform.Find("Exp").Find("Label").GetComponent<UILabel>();

		m_sliExperience		= m_ResultPanel_Frame.transform.Find("ExpPanel").GetComponent<UISlider>();
		m_labLevel 			= m_ResultPanel_Frame.transform.Find("Level").Find("value").GetComponent<UILabel>();
		m_labExpPercentage 	= m_ResultPanel_Frame.transform.Find("ExpPanel").Find("ExpPercentage").GetComponent<UILabel>();

		m_NumberSprite		= m_Win.transform.Find("Number").GetComponent<UISprite>();

		m_ControlSprite		= m_Win.transform.Find("BattleWin").Find("Mode").GetComponentInChildren<UISprite>();
		m_nTaskRewardWin	= m_Win.transform.Find("TaskPanel").gameObject;
		m_LabelPrompt		= m_Win.transform.Find("BattleWin").Find("TaskPrompt").GetComponent<UILabel>();

		m_HpBar				= m_Win.transform.Find("BattleWin").Find("HpBar").gameObject;
		m_AiHpBar1			= m_Win.transform.Find("BattleWin").Find("AiHpBar1").gameObject;
		m_AiHpBar2			= m_Win.transform.Find("BattleWin").Find("AiHpBar2").gameObject;

		m_MissleDisable		= m_Win.transform.Find("BattleWin").Find("MissleDisable").gameObject;
		m_TargetBar			= m_Win.transform.Find("BattleWin").Find("target").gameObject;

		// The tutorial runs only when IsTutorial is 0 and the level template type is GUILD. It
		// hides the mode toggle and registers tutorial steps against the direction, nitrogen and
		// missile buttons; some steps are registered with no object.
		if ( Client.GetInstance().m_nPlayerBase.IsTutorial == 0 && Client.GetInstance().m_SceneWin.m_nLevelItem.m_nTemplate.m_nType == (int)SceneState.TYPE.GUILD )
		{
			m_ControlSprite.gameObject.SetActive(false);

			Client.GetInstance().m_Tutorial.InitGame();
			Client.GetInstance().m_Tutorial.RegistListen( 0, m_LeftTransform.Find("LeftBtn").gameObject);
			Client.GetInstance().m_Tutorial.RegistListen( 20, m_RightTransform.Find("RightBtn").gameObject);
			
			Client.GetInstance().m_Tutorial.RegistListen( 1, null);

			Client.GetInstance().m_Tutorial.RegistListen( 2, m_Win.transform.Find("BattleWin").Find("Nitrogen").gameObject);

			Client.GetInstance().m_Tutorial.RegistListen( 4, null);

			Client.GetInstance().m_Tutorial.RegistListen( 5, m_Win.transform.Find("BattleWin").Find("Missle").gameObject);

			Client.GetInstance().m_Tutorial.RegistListen( 3, null);

			Client.GetInstance().m_Tutorial.RegistListen( 6, null);

			Client.GetInstance().m_Tutorial.Begin();
		}

		// The aim sprite is looked up and hidden here, before the button wiring and the map load.
		m_AimSprte			= m_Win.transform.Find("Aim").GetComponent<UISprite>();
		m_AimSprte.transform.gameObject.SetActive(false);

		// Button callbacks have to be wired before GetRewardPanel and the other panels are hidden
		// below. Every object they look up was already found above.
		WinEvent();

		// The map prefab path is built from the level's map id, and the instance is put under the
		// map root so it is removed along with it.
		GameObject map 		= (GameObject)Resources.Load("Perfabs/Map" + m_nLevelItem.GetMapId());
		GameObject obj 		= (GameObject)GameObject.Instantiate(map);
		obj.transform.parent 	= m_Client.m_MapObj.transform;

		// path init.
		for(int i = 0; i < 4; i++ )
		{
			// The four lane paths are loaded as Perfabs/Map{map}_{lane}_Path{1..4} and renamed
			// Path{lane}_{n}. A missing prefab makes Resources.Load return null and the
			// Instantiate call fail.
			string path = "Perfabs/Map" + m_nLevelItem.GetMapId() + "_" + m_nLevelItem.GetLanePathId() + "_Path" + (i + 1).ToString();
			GameObject path_prefab = (GameObject)Resources.Load(path);
			GameObject newObj = (GameObject)GameObject.Instantiate(path_prefab);
			newObj.name = "Path" + m_nLevelItem.GetLanePathId() + "_" + (i + 1).ToString();
			newObj.transform.parent = m_Client.m_MapObj.transform;
		}

		// scene init.
		m_Scene 			= new Scene();
		m_Scene.Create();

		m_bIsPase			= false;
		LowPassFilterFactor 		= AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
		m_bTask				= false;

		// All overlay panels start hidden, and the result frame is set active so it is ready
		// whenever the result panel itself is shown.
		m_PaseWin.SetActive(false);
		m_ResultWin.SetActive(false);
		m_NumberSprite.gameObject.SetActive(false);
		m_nTaskRewardWin.SetActive(false);
		m_LabelPrompt.gameObject.SetActive(false);
		m_ResultPanel_Frame.SetActive(true);
		GetRewardPanel.SetActive(false);

		// One "already announced" flag per win condition, so TaskPrompt reports each condition at
		// most once per race.
		m_bTaskPrompt 		= new int[m_nLevelItem.m_nTemplate.m_nWin_Conditions.Length];
		for( int i = 0; i < m_bTaskPrompt.Length; i++ )
		{
			m_bTaskPrompt[i] = 0;
		}

		m_AiHpBar1.SetActive(false);
		m_AiHpBar2.SetActive(false);

		m_BloodSprite.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Binds HUD, pause, result, reward and task buttons to this window's handlers. Left and right
	/// use onPress, which also reports release; the others use onClick. While IsTutorial is 0 the
	/// pause button is hidden.
	/// </summary>
	private void WinEvent()
	{
		m_LeftTransform.Find("LeftBtn").GetComponent<UIGameEvent>().onPress			= Left_Event;
		m_Win.transform.Find("BattleWin").Find("Missle").GetComponent<UIGameEvent>().onClick		= Missle_Event;
		m_RightTransform.Find("RightBtn").GetComponent<UIGameEvent>().onPress			= Right_Event;
		m_Win.transform.Find("BattleWin").Find("Nitrogen").GetComponent<UIGameEvent>().onClick	= Nitrogen_Event;
		GetRewardPanel.transform.Find("OkBtn").GetComponent<UIGameEvent>().onClick		= ShowGetRewardPanel_Event;
		m_Win.transform.Find("BattleWin").Find("Mode").GetComponent<UIGameEvent>().onClick	= Mode_Event;

		m_Win.transform.Find("BattleWin").Find("Interrupt").GetComponent<UIGameEvent>().onClick	= SceneWind_InterruptBt_Event;
		m_PaseWin.transform.Find("continue").GetComponent<UIGameEvent>().onClick				= PasuePanel_ContinueBt_Event;
		m_PaseWin.transform.Find("Exit").GetComponent<UIGameEvent>().onClick					= PasusPanel_ExitBt_Event;

		m_ResultPanel_Frame.transform.Find("restart").GetComponent<UIGameEvent>().onClick		= ResultPanel_RestartBt_Event;
		m_ResultPanel_Frame.transform.Find("exit").GetComponent<UIGameEvent>().onClick			= ResultPanel_ExitBt_Event;
		m_ResultPanel_Frame.transform.Find("next").GetComponent<UIGameEvent>().onClick			= ResultPanel_NextBt_Event;
		m_nTaskRewardWin.transform.Find("get").GetComponent<UIGameEvent>().onClick				= Task_GetWardBt_Event;
		if( Client.GetInstance().m_nPlayerBase.IsTutorial == 0)
		{
			m_Win.transform.Find("BattleWin").Find("Interrupt").gameObject.SetActive(false);
		}
	}

	void Update () 
	{
		// Sets the global shader LOD ceiling to 500 on every frame.
		Shader.globalMaximumLOD = 500;	

		if( m_Scene != null )
		{
			if( m_Scene.m_eStatus == SceneState.STATUS.RACE )
			{
				// Only button mode uses the repeat-press timer and the camera-specific button
				// steering; any other DIR_MODE value goes to tilt steering.
				if( Comm.DIR_MODE == (uint)SceneWin.DIRECT.BUTTON )
				{
					// The repeat window is open while the timer is at least 0. It closes once it
					// passes 0.2 s, and then the count is cleared.
					if(m_nSerialTime >= 0.0f)
					{
						if(m_nSerialTime <= 0.2f )
						{
							m_nSerialTime += Time.deltaTime;
						}
						else
						{
							m_nSerialTime	= -0.01f;
							m_nSerialCount	= 0;
						}
					}

					// The camera type picks the family of moto state calls: plain move/walk for
					// BUTTON, the Line variants for LINE. Other camera types give no steering.
					if( m_Scene.m_nCameraType == Scene.CAMERA_TYPE.BUTTON)
					{
						ButtonDir();
					}
					else if( m_Scene.m_nCameraType == Scene.CAMERA_TYPE.LINE )
					{
						LineButtonDir();
					}
				}
				else
				{
					GravityDir();
				}
			}
		}


		if( m_Scene != null )
		{
			if(m_Scene.m_eStatus == SceneState.STATUS.END )
			{
				// The reward chain advances only while the Scene is at END. When 0.3 s have passed
				// after OK, the gold step (type 1) opens the experience step and the experience
				// step (type 2) calls ShowGift. The timer is then set to 0 so the step fires once.
				if( m_GetReward_Time > 0 )
				{
					m_GetReward_Time 	-= Time.deltaTime;
					if( m_GetReward_Time <= 0 )
					{
						if( m_GetReward_Type == 1 )
						{
							SetGetRewardPanel( 2, 0, 0 );
						}
						else if( m_GetReward_Type == 2 )
						{
							ShowGift();
						}
						m_GetReward_Time 	= 0;
					}
				}
			}
		}

		// The space key toggles the Scene between RACE and STOP, and prints the Scene's debug
		// output when stopping.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			if( m_Scene.m_eStatus == SceneState.STATUS.RACE )
			{
				m_Scene.DebugPrint();
				m_Scene.ChangeToStop();
			}
			else if( m_Scene.m_eStatus == SceneState.STATUS.STOP )
			{
				m_Scene.ChangeToRace();
			}
		}

		// The task prompt label stays up for 2 s of Update time after TaskPrompt last showed it.
		if(m_bTask )
		{
			m_fTaskTime += Time.deltaTime;
			if( m_fTaskTime >= 2.0f)
			{
				m_bTask					= false;
				m_LabelPrompt.gameObject.SetActive(false);
			}
		}

		if( m_bBlood)
		{
			// The check comes before the increment, so the red flash from ShowBoold hides on the
			// first frame after at least 0.5 s have added up.
			if( m_fBloodTime >= 0.5f )
			{
				m_bBlood = false;
				m_fBloodTime = 0;
				m_BloodSprite.gameObject.SetActive(false);
			}
			m_fBloodTime += Time.deltaTime;
		}
	}


	/// <summary>
	/// Maps the held-button state to moto states: 1 moves left, 2 moves right, and anything else (0
	/// when no button is held) drives straight.
	/// </summary>
	private void ButtonDir()
	{
		if( m_nLeftRight == 1 )
		{
			m_Scene.m_MyMoto.ChangeToMoveLeft();
		}
		else if( m_nLeftRight == 2 )
		{
			m_Scene.m_MyMoto.ChangeToMoveRight();
		}
		else
		{
			m_Scene.m_MyMoto.ChangeToWalk();
		}
	}

	private void LineButtonDir()
	{
		if( m_nLeftRight == 1 )
		{
			m_Scene.m_MyMoto.ChangeToLineMoveLeft();
		}
		else if( m_nLeftRight == 2 )
		{
			m_Scene.m_MyMoto.ChangeToLineMoveRight();
		}
		else
		{
			m_Scene.m_MyMoto.ChangeToLineWalk();
		}
	}

	private void GravityDir()
	{
		// The filtered x tilt must go past ±0.12 to steer. Between those limits the moto drives
		// straight, which keeps small hand shake from steering.
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
		if( lowPassValue.x < -0.12f )
		{
			m_Scene.m_MyMoto.ChangeToMoveLeft();
		}
		else if( lowPassValue.x > 0.12f )
		{
			m_Scene.m_MyMoto.ChangeToMoveRight();
		}
		else
		{
			m_Scene.m_MyMoto.ChangeToWalk();
		}
	}

	/// <summary>
	/// The simulation steps in FixedUpdate. Unity returns the fixed step from Time.deltaTime there,
	/// so the Scene advances at the physics rate, and not at all while paused.
	/// </summary>
	private void FixedUpdate()
	{
		if( !m_bIsPase && m_Scene != null )
		{
			m_Scene.Update(Time.deltaTime);
		}
	}

	/// <summary>
	/// A press sets left as the held direction. A release falls back to right if the right button
	/// is still down, else to straight. Repeat counting: a press after a right press clears the
	/// count without starting the timer. A left press after a left press adds one only if the timer
	/// is still open, then restarts it. So in a press-left, press-left, press-left sequence with
	/// each press inside 0.2 s, the count reaches 1 on the third press.
	/// </summary>
	public void Left_Event( GameObject obj, bool b, int nIndex )
	{
		if( b )
		{
			if(m_nLastButton == 1)
			{
				if(m_nSerialTime >= 0.0f)
				{
					m_nSerialCount ++;
				}
				m_nSerialTime = 0;
			}
			else
				m_nSerialCount = 0;

			m_nLastButton 	= 1;
			m_bLeftMouseDown = true;
			m_nLeftRight 	= 1;

		}
		else
		{
			m_bLeftMouseDown = false;
			if( m_bRightMouseDown )
				m_nLeftRight 	= 2;
			else
				m_nLeftRight 	= 0;
		}
	}
	
	/// <summary>
	/// Mirror of Left_Event for the right button, with m_nLastButton value 2.
	/// </summary>
	public void Right_Event( GameObject obj, bool b, int nIndex )
	{
		if( b )
		{
			if(m_nLastButton == 2)
			{
				if(m_nSerialTime >= 0.0f)
				{
					m_nSerialCount ++;
				}
				m_nSerialTime = 0;
			}
			else
				m_nSerialCount = 0;

			m_nLastButton 	= 2;

			m_bRightMouseDown = true;
			m_nLeftRight 	= 2;
		}
		else
		{
			m_bRightMouseDown = false;
			if( m_bLeftMouseDown )
				m_nLeftRight = 1;
			else
				m_nLeftRight 	= 0;
		}
	}

	/// <summary>
	/// Works only during RACE. The usable count is stored items plus those picked up in this race.
	/// A boost starts only if none is active, and SetNitrogenCount(-1,0) is then called on the
	/// Scene. With none left, GUILD levels do nothing. Other levels pause the simulation and open a
	/// gift offer with type 12 and template 9.
	/// </summary>
	public void Nitrogen_Event( GameObject obj, int nIndex )
	{
		if( m_Scene.m_eStatus != SceneState.STATUS.RACE )
		{
			return;
		}
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		int nCount = m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.NITROUGEN] + m_Scene.m_nGameNitrogen;
		if( nCount > 0 )
		{
			if( !m_Scene.m_MyMoto.m_bNitrogenEnable )
			{
				m_Scene.m_MyMoto.NitrogenEnable();
				m_Scene.SetNitrogenCount(-1,0);
			}
		}
		else
		{
			Debug.LogError("氮气不够!");
			if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.GUILD )
			{
				return;
			}
			m_bIsPase = true;
			m_Client.m_PublicWin.m_nGiftType = 12;
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(9);
			m_Client.m_PublicWin.ShowGiftInfo();

		}
	}

	/// <summary>
	/// Hides the current reward panel and arms the 0.3 s countdown that Update uses to advance to
	/// the next step.
	/// </summary>
	public void ShowGetRewardPanel_Event( GameObject obj, int nIndex )
	{
		GetRewardPanel.SetActive(false);
		m_GetReward_Time	= 3f / 10f;
	}

	/// <summary>
	/// Type 1 shows the gold row with its tip, type 2 the experience row with its tip, and any
	/// other type changes nothing. The amounts shown come from GetRewardGold and GetRewardExp,
	/// which ShowResultPanelInfo fills beforehand.
	/// </summary>
	public void SetGetRewardPanel(int type, int gold = 0, int exp = 0)
	{
		if( type == 1 )
		{
			GetRewardPanel.transform.Find("tips").GetComponent<UILabel>().text = "金币可以升级摩托、购买武器道具。";
			GetRewardPanel.transform.Find("gold").gameObject.SetActive(true);
			GetRewardPanel.transform.Find("Exp").gameObject.SetActive(false);
			GetRewardPanel.SetActive(true);
			m_GetReward_Type	= 1;
		}
		else if( type == 2 )
		{
			GetRewardPanel.transform.Find("tips").GetComponent<UILabel>().text = "摩托积累经验可以免费升级。";
			GetRewardPanel.transform.Find("gold").gameObject.SetActive(false);
			GetRewardPanel.transform.Find("Exp").gameObject.SetActive(true);
			GetRewardPanel.SetActive(true);
			m_GetReward_Type	= 2;
		}
	}

	public void Missle_Event( GameObject obj, int nIndex )
	{
		//停止状态下不能使用武器
		if( m_Scene.m_eStatus != SceneState.STATUS.RACE )
		{
			return;
		}
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		// Same pool rule as nitrogen: stored missiles plus those picked up in this race. With none
		// left on a non-GUILD level it pauses and opens a gift offer with type 11 and template 16.
		if(m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.MISSILE] + m_Scene.GameMissile > 0)
		{
			m_Scene.m_MyMoto.ChangeToSecondAttackMissile();
		}
		else
		{
			if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.GUILD )
			{
				return;
			}
			Debug.LogError("导弹数量不够!");
			m_bIsPase	= true;
			m_Client.m_PublicWin.m_nGiftType = 11;
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(16);
			m_Client.m_PublicWin.ShowGiftInfo();

		}
	}

	/// <summary>
	/// Toggles between button and tilt steering. Because Comm.DIR_MODE is shared, the choice
	/// carries over to later races. Switching to tilt reseeds the filter with the current reading
	/// so steering does not jump.
	/// </summary>
	public void Mode_Event( GameObject obj, int nIndex )
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		if( Comm.DIR_MODE == (uint)SceneWin.DIRECT.BUTTON )
		{
			Comm.DIR_MODE = (uint)SceneWin.DIRECT.GRAVITION;
		
			lowPassValue 				= Input.acceleration;
			LowPassFilterFactor 		= AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;

			m_ControlSprite.spriteName	= "battle_chuping";

		}
		else 

		{
			Comm.DIR_MODE = (uint)SceneWin.DIRECT.BUTTON;
			
			m_ControlSprite.spriteName	= "battle_zhongli";
		}

		ForwardBtnShow();
	}

	/// <summary>
	/// In tilt mode the whole left control group and the right direction button are hidden. Other
	/// children under the right transform stay visible.
	/// </summary>
	private void ForwardBtnShow()
	{
		if( Comm.DIR_MODE == (uint)DIRECT.GRAVITION )
		{
			m_LeftTransform.gameObject.SetActive(false);
			m_RightTransform.Find("RightBtn").gameObject.SetActive(false);
		}
		else
		{
			m_LeftTransform.gameObject.SetActive(true);
			m_RightTransform.Find("RightBtn").gameObject.SetActive(true);
		}
	}

	public void Reset_Event( GameObject obj, int nIndex )
	{
		m_Scene.m_MyMoto.ChangeToReset();
	}

	/// <summary>
	/// Resumes sound, destroys the map root (map plus paths), clears iTweenPath and hides the
	/// camera rig. It then returns to the main window while IsTutorial is 0 and to the property
	/// window otherwise, and restarts the menu music.
	/// </summary>
	public void Battle_Exit()
	{
		SoundManger.PlaySound();
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		Destroy(m_Client.m_MapObj);

		iTweenPath.Clear();
		m_Client.m_Camera.transform.parent.gameObject.SetActive(false);

		if ( Client.GetInstance().m_nPlayerBase.IsTutorial == 0)
		{
			m_Client.ShowMainWindow();
		}
		else
		{
			m_Client.ShowPorpertyWindow();
		}
			
		m_Client.m_PublicWin.ShowPublic(true);

		SoundManger.playMusic(Comm.SOUND_BG, true,0.5f);
	}

	/// <summary>
	/// Pauses the simulation and shows the pause panel, pausing music, engine sound and effects
	/// together; PasuePanel_ContinueBt_Event reverses all of these.
	/// </summary>
	public void SceneWind_InterruptBt_Event( GameObject obj, int index )
	{
		SoundManger.playOneShot( Comm.SOUND_BTN, 0.5f  );
		m_bIsPase	= true;
		m_PaseWin.SetActive(true);

		SoundManger.PauseAnotherMusic();
		SoundManger.pauseMusic();
		SoundManger.PaseSound();
	}

	// show self heap.
	public void SetHpBar(float value)
	{
		// Only negative values are clamped. A value of 0.456 fills 45.6% of the bar and prints
		// 45%, because the percent is truncated by the int cast.
		m_HpBar.transform.Find("hp").GetComponent<UISprite>().fillAmount = value >= 0 ? value : 0;
		m_HpBar.transform.Find("text").GetComponent<UILabel>().text = (value >= 0 ? (int)(value * 100) : 0) + "%";
	}

	// show the team heap visible.
	public void SetAiHpBarVisible(int index, bool isVisible)
	{
		// Only indexes 1 and 2 are handled; other values are ignored.
		if( index == 1 )
		{
			m_AiHpBar1.SetActive(isVisible);
		}
		else if( index == 2 )
		{
			m_AiHpBar2.SetActive(isVisible);
		}
	}

	// show the team heap value.
	public void SetAiHpBar(int index, float value)
	{
		if( index == 1 )
		{
			m_AiHpBar1.transform.Find("hp").GetComponent<UISprite>().fillAmount = value >= 0 ? value : 0;
		}
		else if( index == 2 )
		{
			m_AiHpBar2.transform.Find("hp").GetComponent<UISprite>().fillAmount = value >= 0 ? value : 0;
		}
	}

	// show the team heap pos.
	public void SetAiHpBarPos(int index, Vector3 pos)
	{
		if( index == 1 )
		{
			m_AiHpBar1.transform.position = pos;
		}
		else if( index == 2 )
		{
			m_AiHpBar2.transform.position = pos;
		}
	}

	/// <summary>
	/// Gives out the next free teammate bar. Bar 1 is used if it is hidden, otherwise bar 2. The
	/// chosen bar is made visible and its index returned. Once bar 1 is showing, every call returns
	/// 2.
	/// </summary>
	public int UpdateAiHpBarVisible()
	{
		int index = 0;
		if( m_AiHpBar1.activeSelf )
		{
			index = 2;
		}
		else
		{
			index = 1;
		}

		SetAiHpBarVisible(index, true);
		return index;
		
	}

	/// <summary>
	/// Refreshes the one counter that matters for the level type. MATCH shows rank out of AI count
	/// plus the player, so rank 3 with five AI bikes reads 3/6. BATTLE shows kills against the
	/// third entry of the kill targets, and RACE shows the running clock.
	/// </summary>
	public void UpdateSceneInfo()
	{
		m_GoldLabel.text = m_Scene.m_MotoGetItems[(int)Comm.ITEM.GOLD].ToString();

		if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
		{
			m_RankingLabel.text 	= m_Scene.m_nRank.ToString() + "/" + (m_Scene.m_Template.m_nAimoto_List.Length + 1);
		}
		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.BATTLE )
		{
			m_KillLabel.text = m_Scene.m_nKill_Num.ToString() + "/" + m_Scene.m_Template.m_nKill_Num[2].ToString();
		}
		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.RACE )
		{
			m_TimeLabel.text		= GetFlotString(m_Scene.m_fCurrenTime);
		}
	}

	public void ShowSceneCircle()
	{
	}

	//Show missile and Nitrogen count.
	public void ShowMissileCount()
	{
		// The displayed missile count is the stored count plus the in-race count, the same sum
		// Missle_Event checks.
		m_DaoDanLabel.text 		= (m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.MISSILE] + m_Scene.GameMissile).ToString();
	}

	public void ShowNitrogenCount()
	{
		m_NitrogenCount.text	= (m_Client.m_nPlayerBase.m_nItemsCount[(int)Comm.ITEM.NITROUGEN] + m_Scene.m_nGameNitrogen).ToString();
	}


	/// <summary>
	/// Sets which HUD widgets exist for the level type and fills their first values. It expects
	/// m_Scene to be set, since every branch reads its template. Only MATCH hides the HP bar and
	/// shows the missile-disabled overlay, and GUILD hides the target bar.
	/// </summary>
	public void InitSceneInfo()
	{
		//Show misslecount and nitrogen count
		ShowMissileCount();
		ShowNitrogenCount();
		ShowSceneCircle();

		m_GoldLabel.text 		= m_Scene.m_MotoGetItems[(int)Comm.ITEM.GOLD].ToString();
		if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
		{
			m_RankInfo.SetActive(true);
			m_KillInfo.SetActive(false);
			m_MissleDisable.SetActive(true);
			m_TimeLabel.gameObject.SetActive(false);

			m_TargetBar.SetActive(true);
			m_TargetBar.transform.Find("text").GetComponent<UILabel>().text = "目标:获得前三名到达终点";

			m_HpBar.SetActive(false);
			m_RankingLabel.text 	= m_Scene.m_nRank.ToString() + "/" + (m_Scene.m_Template.m_nAimoto_List.Length + 1);
		}
		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.BATTLE )
		{
			m_RankInfo.SetActive(false);
			m_KillInfo.SetActive(true);
			m_MissleDisable.SetActive(false);
			m_TimeLabel.gameObject.SetActive(false);

			m_TargetBar.SetActive(true);
			m_TargetBar.transform.Find("text").GetComponent<UILabel>().text = "目标:击杀"+m_Scene.m_Template.m_nKill_Num[2].ToString()+"人到达终点";
			
			m_HpBar.SetActive(true);
			m_KillLabel.text = m_Scene.m_nKill_Num.ToString() + "/" + m_Scene.m_Template.m_nKill_Num[2].ToString();
		}
		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.RACE )
		{
			m_RankInfo.SetActive(false);
			m_KillInfo.SetActive(false);
			m_MissleDisable.SetActive(false);
			m_TimeLabel.gameObject.SetActive(true);

			m_TargetBar.SetActive(true);
			m_TargetBar.transform.Find("text").GetComponent<UILabel>().text = "目标:"+m_Scene.m_Template.m_nLimit_Time[2].ToString()+"秒到达终点";

			m_HpBar.SetActive(true);
			m_TimeLabel.text		= GetFlotString(m_Scene.m_fCurrenTime);
		}
		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.GUILD )
		{
			m_RankInfo.SetActive(false);
			m_KillInfo.SetActive(false);
			m_MissleDisable.SetActive(false);
			m_TimeLabel.gameObject.SetActive(false);
			m_TargetBar.SetActive(false);
			m_HpBar.SetActive(true);
		}
	}

	/// <summary>
	/// Undoes the pause: resumes sound, hides the panel, clears the pause flag, and restarts the
	/// race music and engine loop.
	/// </summary>
	private void PasuePanel_ContinueBt_Event( GameObject obj, int index )
	{
		SoundManger.PlaySound();
		SoundManger.playOneShot( Comm.SOUND_BTN, 0.5f  );
		m_PaseWin.SetActive(false);
		m_bIsPase	= false;
		SoundManger.playMusic(Comm.SOUND_SCENEBG, true,0.3f);
		SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 1f);
	}

	/// <summary>
	/// Builds the end-of-race panel and hides the battle HUD. The rank label text depends on level
	/// type and win. For RACE it also writes the three place times into condition1, but that label
	/// is overwritten further down whenever the level has win conditions. The method then sets
	/// stars, conditions, time, gold by rank, experience bar and next button, and finally opens the
	/// gold reward step.
	/// </summary>
	public void ShowResultPanelInfo()
	{
		m_ResultWin.SetActive(true);
		m_Win.transform.Find("BattleWin").gameObject.SetActive(false);

		int nGold 		= 0;
		string str		= string.Empty;

		UILabel Label	= m_ResultPanel_Frame.transform.Find("Rank").GetComponent<UILabel>();
		if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.MATCH )
		{
			if( m_Scene.m_bWin )
			{
				Label.text = "[ffffff]排名:[6699ff]第 [00ff00]" + m_Scene.m_nRank +" [6699ff]名";
			}
			else
			{
				Label.text = "[ff0000]排名:第 [00ff00]" + m_Scene.m_nRank +" [ff0000]名，请再接再厉";
			}
		}

		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.BATTLE )
		{
			if( m_Scene.m_bWin )
			{
				Label.text = "[6699ff]恭喜您完成[00ff00]" + m_Scene.m_nKill_Num.ToString() + "[6699ff]个击杀";
			}
			else
			{
				// Kills still needed to reach the third kill target; zero or fewer falls back to a
				// plain retry message.
				int nTempKillNum = m_Scene.m_Template.m_nKill_Num[2] - m_Scene.m_nKill_Num;
				if( nTempKillNum > 0 )
				{
					Label.text = "[ff0000]还差[00ff00]" + nTempKillNum.ToString() + "[ff0000]个击杀，请再接再厉";
				}
				else
				{
					Label.text = "请再接再厉";
				}
				
			}
		}
		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.RACE )
		{
			if( m_Scene.m_bWin )
			{
				Label.text = "[ffffff]排名:[6699ff]第 [00ff00] " + m_Scene.m_nRank +" [6699ff]名";

				Label = m_ResultPanel_Frame.transform.Find("condition1").GetComponent<UILabel>();
				str = "[ff0000]第一名[00ff00]" + Comm.GetTimeString(m_Scene.m_Template.m_nLimit_Time[0]) + "\n";
				str += "[ff0000]第二名[00ff00]" + Comm.GetTimeString(m_Scene.m_Template.m_nLimit_Time[1]) + "\n";
				str += "[ff0000]第三名[00ff00]" + Comm.GetTimeString(m_Scene.m_Template.m_nLimit_Time[2]);
				Label.text = str;
			}
			else
			{
				Label.text = "[ff0000](真遗憾，您未获得名次)";

				Label = m_ResultPanel_Frame.transform.Find("condition1").GetComponent<UILabel>();

				str = "[ff0000]第一名[00ff00]" + Comm.GetTimeString(m_Scene.m_Template.m_nLimit_Time[0]) + "\n";
				str += "[ff0000]第二名[00ff00]" + Comm.GetTimeString(m_Scene.m_Template.m_nLimit_Time[1]) + "\n";
				str += "[ff0000]第三名[00ff00]" + Comm.GetTimeString(m_Scene.m_Template.m_nLimit_Time[2]);
				Label.text = str;
			}

		}

		else if( m_Scene.m_Template.m_nType == (int)SceneState.TYPE.GUILD )
		{
			Label.text = "[ffffff]排名:[6699ff]第 [00ff00]1 [6699ff]名";
		}

		if( m_Scene.m_bWin )
		{
			m_ResultPanel_Frame.transform.Find("win").gameObject.SetActive(true);
			m_ResultPanel_Frame.transform.Find("fail").gameObject.SetActive(false);
		}
		else
		{
			m_ResultPanel_Frame.transform.Find("win").gameObject.SetActive(false);
			m_ResultPanel_Frame.transform.Find("fail").gameObject.SetActive(true);
		}
		UISprite sprite = null;
		// Star child (2-i) is lit when rank - i is at most 1, which is rank ≤ i+1. Rank 1 lights
		// all three stars, rank 2 lights stars "1" and "0", rank 3 lights only "0", and a rank of
		// 4 or more lights none.
		for( int i = 0; i < 3; i++ )
		{
			sprite = m_ResultPanel_Frame.transform.Find("Star").Find((2-i).ToString()).GetComponent<UISprite>();
			if( (m_Scene.m_nRank - i) <= 1 )
			{
				sprite.spriteName	= "battle_star_1";
			}
			else
			{
				sprite.spriteName	= "battle_star_2";
			}
		}

		if(m_Scene.m_bWin)
		{
			m_ResultPanel_Frame.transform.Find("Star").Find("light").gameObject.SetActive(true);
		}
		else
		{
			m_ResultPanel_Frame.transform.Find("Star").Find("light").gameObject.SetActive(false);
		}

		if( m_nLevelItem.m_nTemplate.m_nWin_Conditions.Length > 0 )
		{
			m_nTaskFlag = new int[ m_nLevelItem.m_nTemplate.m_nWin_Conditions.Length ];
			
			Label =  m_ResultPanel_Frame.transform.Find("condition1").GetComponent<UILabel>();
			str = string.Empty;
			for( int i = 0; i < m_nLevelItem.m_nTemplate.m_nWin_Conditions.Length; i++ )
			{
				// Each condition is [item type, threshold, pattern]. Pattern 0 is met when the
				// race's count for that item reaches the threshold. Pattern 1 fails once the count
				// reaches it. Pattern 2 fails when the player's deaths exceed it. Any other
				// pattern adds the description with no colour or status.
				int[] array = m_nLevelItem.m_nTemplate.m_nWin_Conditions[i];
				int nType = array[0];
				int nValue = array[1];
				int nPattern = array[2];
				string sTaskIconStr = string.Empty;
				string sTaskState 	= string.Empty;
				if( nPattern == 0 )
				{
					if( m_Scene.m_MotoGetItems[nType] < nValue )
					{
						sTaskIconStr	= "[ff0000]";
						sTaskState 		= "(失败)";
						m_nTaskFlag[i]  = 0;
					}
					else
					{
						sTaskIconStr	= "[00ff00]";
						sTaskState 		= "(完成)";
						m_nTaskFlag[i]  = 1;
					}
				}
				else if( nPattern == 1 )
				{
					if( m_Scene.m_MotoGetItems[nType] >= nValue )
					{
						sTaskIconStr	= "[ff0000]";
						sTaskState 		= "(失败)";
						m_nTaskFlag[i]  = 0;
					}
					else
					{
						sTaskIconStr	= "[00ff00]";
						sTaskState 		= "(完成)";
						m_nTaskFlag[i]  = 1;
					}
				}
				else if( nPattern == 2 )
				{
					if( m_Scene.m_MyMoto.m_nDieCount > nValue )
					{
						sTaskIconStr	= "[ff0000]";
						sTaskState 		= "(失败)";
						m_nTaskFlag[i]  = 0;
					}
					else
					{
						sTaskIconStr	= "[00ff00]";
						sTaskState 		= "(完成)";
						m_nTaskFlag[i]  = 1;
					}
				}
				str += sTaskIconStr + m_nLevelItem.m_nTemplate.m_strTask_Des[i] + sTaskState + "\n";
			}
			Label.text = str;
		}

		Label =  m_ResultPanel_Frame.transform.Find("time").GetComponent<UILabel>();
		Label.text 		= "[ffffff]完成时间: [6699ff]" + GetFlotString(m_Scene.m_fCurrenTime);

		// Rank bonus gold uses integer math with the multiply first. An award of 100 gives 100, 66
		// or 33 for ranks 1 to 3, and 0 for any other rank.
		switch(m_Scene.m_nRank)
		{
		case 1:
			nGold			= m_Scene.m_Template.m_nAwardgold;
			break;

		case 2:
			nGold			= m_Scene.m_Template.m_nAwardgold * 2 / 3;
			break;

		case 3:
			nGold			= m_Scene.m_Template.m_nAwardgold / 3;
			break;

		default:
			break;
		}


		if( m_Scene.m_bWin )
		{
			SoundManger.playOneShot(Comm.SOUND_SUCESS, 1);
			// Next is offered after a win only when a later level exists in the list.
			if(m_Client.m_nPlayerBase.m_nChangerMapIndex < m_Client.m_nPlayerBase.m_lLevelItems.Count - 1)
			{
				m_ResultPanel_Frame.transform.Find("next").gameObject.SetActive(true);
			}
			else
			{
				m_ResultPanel_Frame.transform.Find("next").gameObject.SetActive(false);
			}
			// Runs before the moto's level and experience are read below, so any change it makes
			// appears in the experience panel.
			m_Client.m_nPlayerBase.SetMoteLevel(m_Scene.m_Template.m_nExp);
			GetRewardExp.text					= m_Scene.m_Template.m_nExp.ToString();
			GetRewardGold.text 					= m_Scene.m_MotoGetItems[(int)Comm.ITEM.GOLD].ToString() + "+" + nGold + "[00ff00](排名奖励)";
		}
		else
		{
			SoundManger.playOneShot(Comm.SOUND_FAIL, 1);
			m_ResultPanel_Frame.transform.Find("next").gameObject.SetActive(false);
			GetRewardExp.text 			= "1";
			GetRewardGold.text 			= m_Scene.m_MotoGetItems[(int)Comm.ITEM.GOLD].ToString();
		}

		// Opens the first reward step (gold); the amounts passed here are not used by
		// SetGetRewardPanel, which shows the labels filled above.
		SetGetRewardPanel( 1, m_Scene.m_MotoGetItems[(int)Comm.ITEM.GOLD] + nGold, m_Scene.m_Template.m_nExp );

		int tempMotoIndex		= m_Client.m_nPlayerBase.m_nCurrentMotoIndex;
		int tempLevel			= m_Client.m_nPlayerBase.m_lMotoItems[tempMotoIndex].m_nLevel;
		int tempExp				= m_Client.m_nPlayerBase.m_lMotoItems[tempMotoIndex].m_nExperience;
		// The top level is one more than the number of experience thresholds. Level L below the
		// top uses threshold L-1, so level 1 or higher is expected. Example: level 3 with 150 exp
		// and a threshold of 300 at index 2 gives a half-filled slider and "150/300".
		int nMaxLevel			= m_Client.m_nPlayerBase.m_lMotoItems[tempMotoIndex].m_nTemplate.m_nExp_Update.Length + 1;
		m_labLevel.text			= tempLevel.ToString()+"/"+nMaxLevel.ToString();
		if(tempLevel >= nMaxLevel){
			m_sliExperience.value		= 1.0f;
			m_labExpPercentage.text		= "--/--";
		}else{
			int nSliderMax				= 		m_Client.m_nPlayerBase.m_lMotoItems[tempMotoIndex].m_nTemplate.m_nExp_Update[tempLevel - 1];
			m_sliExperience.value		=		tempExp * 1.0f / nSliderMax;
			m_labExpPercentage.text		=		tempExp +"/"+ nSliderMax;
		}

		m_nTaskIndex			= 0;
		ShowTaskReward();

		// During the tutorial run (IsTutorial 0) only exit remains, even after a win.
		if( Client.GetInstance().m_nPlayerBase.IsTutorial == 0 )
		{
			m_ResultPanel_Frame.transform.Find("restart").gameObject.SetActive(false);
			m_ResultPanel_Frame.transform.Find("next").gameObject.SetActive(false);
		}
	}



	/// <summary>
	/// Called during the race to announce each win condition once, when its outcome is first
	/// settled. Pattern 0 announces success once reached, and patterns 1 and 2 announce failure
	/// once broken. If several settle in one call, the label shows the last one and the 2 s timer
	/// restarts.
	/// </summary>
	public void TaskPrompt()
	{
		for( int i = 0; i < m_nLevelItem.m_nTemplate.m_nWin_Conditions.Length; i++ )
		{
			if( m_bTaskPrompt[i] == 1 )
			{
				continue;
			}

			int[] array = m_nLevelItem.m_nTemplate.m_nWin_Conditions[i];
			int nType = array[0];
			int nValue = array[1];
			int nPattern = array[2];
			if( nPattern == 0 )
			{
				if( m_Scene.m_MotoGetItems[nType] >= nValue )
				{
					m_LabelPrompt.gameObject.SetActive(true);
					m_LabelPrompt.text 	= "[00FF00]" + m_nLevelItem.m_nTemplate.m_strTask_Des[i] + "(成功)";

					m_bTaskPrompt[i] 	= 1;
					m_bTask				= true;
					m_fTaskTime			= 0;
				}
			}
			else if( nPattern == 1 )
			{
				if( m_Scene.m_MotoGetItems[nType] >= nValue )
				{
					m_LabelPrompt.gameObject.SetActive(true);
					m_LabelPrompt.text 	= "[FF0000]" + m_nLevelItem.m_nTemplate.m_strTask_Des[i] + "(失败)";

					m_bTaskPrompt[i] 	= 1;
					m_bTask				= true;
					m_fTaskTime			= 0;
				}
			}
			else if( nPattern == 2 )
			{
				if( m_Scene.m_MyMoto.m_nDieCount > nValue )
				{
					m_LabelPrompt.gameObject.SetActive(true);
					m_LabelPrompt.text 	= "[FF0000]" + m_nLevelItem.m_nTemplate.m_strTask_Des[i] + "(失败)";

					m_bTaskPrompt[i] 	= 1;
					m_bTask				= true;
					m_fTaskTime			= 0;
				}
			}

		}
	}

	private IEnumerator TaskPromptCancle()
	{
		yield return new WaitForSeconds(2);
		m_LabelPrompt.gameObject.SetActive(false);
		Debug.Log("关闭");
	}

	//Show Task get reward.
	private void ShowTaskReward()
	{
	}

	private void Task_GetWardBt_Event( GameObject obj, int index )
	{
		m_nTaskIndex++;
		ShowTaskReward();
	}

	/// <summary>
	/// Ids 1 to 6 add to stored item counts, 7 goes through UseGold, 8 goes through UsePhysical
	/// with mode 1, and other ids change nothing. Physical max, currency and item counts are saved
	/// in every case.
	/// </summary>
	private void SaveReward(int id, int count)
	{
		if(id == 1)
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)ITEM.MISSILE] += count;
		}
		else if(id == 2)
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)ITEM.DRIVE] += count;
		}
		else if(id == 3)
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)ITEM.AMBUSH] += count;
		}
		else if(id == 4)
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)ITEM.NITROUGEN] += count;
		}
		else if(id == 5)
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)ITEM.OIL] += count;
		}
		else if(id == 6)
		{
			m_Client.m_nPlayerBase.m_nItemsCount[(int)ITEM.BRAKE] += count;
		}
		else if(id == 7)
		{
			m_Client.m_nPlayerBase.UseGold(count);
		}
		else if(id == 8)
		{
			m_Client.m_nPlayerBase.UsePhysical(count, 1);
		}
		m_Client.m_nPlayerBase.SavePhysiclMax();
		m_Client.m_nPlayerBase.SaveCurrency();
		m_Client.m_nPlayerBase.SaveItemCount();
	}

	/// <summary>
	/// Leaving from the pause panel calls UsePhysical with the negated reduce constant and saves
	/// currency before the shared exit. It also refreshes the currency display and stops any
	/// running tutorial.
	/// </summary>
	private void PasusPanel_ExitBt_Event(GameObject ojb, int index)
	{
		SoundManger.StopAnotherMusic();
		m_Client.m_nPlayerBase.UsePhysical( -Comm.PHYSICL_REDUCE, 1 );
		m_Client.m_nPlayerBase.SaveCurrency();
		m_Client.m_PublicWin.ShowCurrency();
		Client.GetInstance().m_Tutorial.Stop();

		Battle_Exit();
	}

	/// <summary>
	/// After the shared exit, a first tutorial run is marked finished by setting IsTutorial to 1
	/// and storing it under the moto_tutroial_index key in PlayerPrefs, so it is kept across
	/// launches.
	/// </summary>
	private void ResultPanel_ExitBt_Event(GameObject obj, int index)
	{
		Battle_Exit();
		if( Client.GetInstance().m_nPlayerBase.IsTutorial == 0 )
		{
			Client.GetInstance().m_nPlayerBase.IsTutorial = 1;
			PlayerPrefs.SetInt( "moto_tutroial_index", Client.GetInstance().m_nPlayerBase.IsTutorial );
		}
	}

	/// <summary>
	/// Same teardown as Battle_Exit (map root, iTween paths, camera rig), but it goes to the
	/// buy-item window so the level can be replayed.
	/// </summary>
	private void ResultPanel_RestartBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		Destroy(m_Client.m_MapObj);
		iTweenPath.Clear();
		m_Client.m_Camera.transform.parent.gameObject.SetActive(false);
		
		m_Client.ShowBuyItemWindow();
		m_Client.m_PublicWin.ShowPublic(true);
		SoundManger.playMusic(Comm.SOUND_BG, true, 0.5f);
	}

	private void ResultPanel_NextBt_Event(GameObject obj, int index)
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		Destroy(m_Client.m_MapObj);
		iTweenPath.Clear();
		// Points the Client at the level after the one just played before the buy-item window
		// opens; ResultPanel_NextBt_Event is reached only when that next level exists, because the
		// button is hidden otherwise.
		m_Client.m_nCurrentMapIndex = m_Client.m_nPlayerBase.m_nChangerMapIndex + 1;
		m_Client.m_Camera.transform.parent.gameObject.SetActive(false);

		m_Client.ShowBuyItemWindow();
		m_Client.m_PublicWin.ShowPublic(true);
		SoundManger.playMusic(Comm.SOUND_BG, true, 0.5f);
	}

	/// <summary>
	/// Formats seconds as MM:SS plus the last three characters of the value printed with two
	/// decimals. For 125.678: 2 minutes gives "02:", 5 seconds gives "05", and "125.68" gives
	/// ".68", so the result is "02:05.68". Minutes past 99 print in full. The separator follows the
	/// current culture.
	/// </summary>
	public static string GetFlotString(float fTime)
	{
		string str = string.Empty;
		// The cast applies to fTime before the division, so this is integer division of the whole
		// seconds.
		int n	= (int)fTime / 60;
		if( n < 10 )
		{
			str = str + "0" + n + ":";
		}
		else
		{
			str = str + n + ":";
		}

		n		= (int)fTime % 60;
		if( n < 10 )
		{
			str += "0"+n;
		}
		else
		{
			str += n;
		}

		string temp = fTime.ToString("F2");
		str += temp.Substring(temp.Length - 3,3);

		return str;
	}

	/// <summary>
	/// Runs after the experience step. Nothing is shown when the SDK's popup order is 0. Otherwise
	/// the gift depends on the level template id and, for some ids, on win and on the public
	/// window's date type. Ids outside 1 to 19 show nothing.
	/// </summary>
	private void ShowGift()
	{
		if( m_Client.m_RunSdk.GetPopupOrder() == 0 )
		{
			return;
		}

		int nId = m_nLevelItem.m_nTemplate.m_nId; 
		if( nId == 1 )
		{
			if( m_Client.m_RunSdk.GetOneClickBuy() == 1 )
			{
				if( m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.BEFOR_STDATE )
				{
					ShowRandomGift(17,18);
				}
				else if( !m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.AFTER_STDATE )
				{
					ShowRandomGift(19,20);
				}
			}
			else
			{
				ShowGift(6);
			}
		}
		else if( nId == 2 )
		{
			if( m_Scene.m_bWin )
			{
				ShowGift(2);
			}
		}
		else if( nId == 3 )
		{
			if( m_Scene.m_bWin )
			{
				ShowGift(4);
			}
		}
		else if( nId == 4 )
		{
			if( m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.BEFOR_STDATE )
			{
				ShowRandomGift(17,18);
			}
			else if( !m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.AFTER_STDATE )
			{
				ShowRandomGift(19,20);
			}
		}
		else if( nId == 5 )
		{
			if( m_Scene.m_bWin )
			{
				ShowGift(3);
			}
			else
			{
				ShowGift(13);
			}
		}
		else if( nId == 6 )
		{
			if( m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.BEFOR_STDATE )
			{
				ShowRandomGift(17,18);
			}
			else if( !m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.AFTER_STDATE )
			{
				ShowRandomGift(19,20);
			}
		}
		else if( nId == 7 )
		{
			if( m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.BEFOR_STDATE )
			{
				ShowRandomGift(17,18);
			}
			else if( !m_Scene.m_bWin && m_Client.m_PublicWin.GetDateType() == (int)SceneState.Result.AFTER_STDATE )
			{
				ShowRandomGift(19,20);
			}
		}
		else if( nId == 8 || nId == 11 || nId == 14 || nId == 17 )
		{
			ShowGift(4);
		}
		else if( nId == 9 || nId == 12 || nId == 15 || nId == 18 )
		{
			ShowRandomGift(19,20);
		}
		else if( nId == 10 || nId == 13 || nId == 16 || nId == 19 )
		{
			ShowRandomGift(19,20);
		}
	}

	public void ShowGift(int giftId)
	{
		m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(giftId);
		m_Client.m_PublicWin.ShowGiftInfo();
	}

	/// <summary>
	/// Random.Range with ints excludes 100, so values run 0 to 99. Only 51 to 99 pick the first id,
	/// which gives 49% for giftId1 and 51% for giftId2.
	/// </summary>
	public void ShowRandomGift(int giftId1, int giftId2)
	{
		int nRandom = Random.Range(0, 100);
		int giftId = 0;
		if( nRandom > 50 )
		{
			giftId = giftId1;
		}
		else
		{
			giftId = giftId2;
		}

		m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(giftId);
		m_Client.m_PublicWin.ShowGiftInfo();
	}

	/// <summary>
	/// Starts the red flash that Update hides after about 0.5 s. Calling it again while it is
	/// showing does not restart the timer.
	/// </summary>
	public void ShowBoold()
	{
		m_bBlood = true;
		m_BloodSprite.gameObject.SetActive(true);
	}

}
