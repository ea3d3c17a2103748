/*
 * Runs one AI motorcycle and its rider: it spawns them from the scene's road template, moves the
 * bike along a path or alongside the player's motorcycle, and tracks health, damage and an
 * on-screen health bar. Two state machines share this object: m_StateMachine drives the bike's
 * movement states and m_StateSecondMachine drives the rider's idle and attack states. Update eases
 * speed, recovers from slowdowns and spins the wheels, then advances both machines. Create must
 * run before Update, because Update reads m_Template and the wheel objects that Create fills in.
 * Forward, Follow, Ground, Rank and the attack checks all write or read the shared m_Hit,
 * collectPos and m_nCurrentPos.
 */
using UnityEngine;

public class AiMotoDeath 
{
    /// <summary>
    /// Index into every per-AI array of the road template (model, birth position, HP, speed,
    /// weapon); Create also names the root object index + 5000, so index 3 gives "5003".
    /// </summary>
    public int m_nIndex;
    private Client m_Client;
    public SceneWin m_Win;
    public Scene m_Scene;

    //AI车状态机
    public AiMotoDeathState.STATUS m_eStatus;
    public string m_strName;
    public StateMachine<AiMotoDeath> m_StateMachine;
    public AiMotoDeathState.None m_StateNone;
    public AiMotoDeathState.Create m_StateCreate;
    public AiMotoDeathState.Walk m_StateWalk;
    public AiMotoDeathState.Follow m_StateFollow;
    public AiMotoDeathState.Stop m_StateStop;
    public AiMotoDeathState.Death m_StateDeath;
    public AiMotoDeathState.Reset m_StateReset;

    //AI人状态机
    public AiMotoDeathSecondState.STATUS m_eSecondStatus;
    public StateMachine<AiMotoDeath> m_StateSecondMachine;
    public AiMotoDeathSecondState.None m_StateSecondNone;
    public AiMotoDeathSecondState.Idle m_StateSecondIdle;
    public AiMotoDeathSecondState.AttackLeft m_StateSecondAttackLeft;
    public AiMotoDeathSecondState.AttackRight m_StateSecondAttackRight;
    public AiMotoDeathSecondState.AttackForward m_StateSecondAttackForward;

    //AI车
    public GameObject m_Obj;
    public GameObject m_MotoPlayer;        //玩家
    public Vector3 m_MotoPlayerPos;        //玩家原始位置
    public GameObject m_SubObj;            //摩托
    public GameObject m_TurnObj;            //转弯节点
    public GameObject m_RayPosObj;        //检测位置
    public GameObject m_WheelBackObj;    //后轮
    public GameObject m_WheelFrontObj;    //前轮
    
    public Animation m_MotoDriver;    //真人状态机
    public int m_nWeaponID;
    public GameObject m_MotoWeapon1;
    public GameObject m_MotoWeapon2;
    public GameObject m_objWeapon1;					// 左手武器挂接节点
    public GameObject m_objWeapon2;					// 右手武器挂接节点
    public MeleeWeaponTrail m_meleeWeaponTrail1;		// 武器刀光1
    public MeleeWeaponTrail m_meleeWeaponTrail2;		// 武器刀光2

    //路线
    public float m_nSpeed = 10.0f;                //行进速度
    /// <summary>
    /// Eased toward m_nMaxCurrentSpeed by Update every frame, so changing the cap through Speed
    /// takes effect gradually, not at once.
    /// </summary>
    public float m_nCurrentSpeed;                //当前速度
    public float m_nMaxCurrentSpeed;            //最大值速度
    /// <summary>
    /// Multiplies the distance moved per frame in Forward and Follow. Slow drops it to 0.1, and
    /// Resume lets Update step it back up by 0.1 every 0.1 s.
    /// </summary>
    public float m_nSlow = 1.0f;                //减速比率
    /// <summary>
    /// One of the scene's four paths; GetNearestPosFromPath can swap it for another path as a side
    /// effect.
    /// </summary>
    public Vector3[] m_PathList;                //路线
    public int m_nCurrentPos;                    //当前路线位置
    public Quaternion m_TargetQuat;
    public Vector3 m_HitPos = new Vector3();    //障碍物碰撞点
    public MotoTemplate m_Template;                //模板

    //减速恢复
    public bool m_bSlowResume;                    //减速恢复
    public float m_nSlowResumeTime;                //减速恢复时间

    public int m_nRoadDir = 1;                    //行进方向:1为正方向 -1为负方向
    //aimoto，跟随
    //---------------------------------
    public MyMoto m_TargetMoto;                    //跟随目标
    /// <summary>
    /// Lateral offset multiplier for the follow target; Follow eases it toward 1 while there is
    /// ground ahead and toward 0 when there is none.
    /// </summary>
    public float m_nFollowDirScale = 1.0f;        //左右缩小系数
    /// <summary>
    /// Forward offset for the follow target; Follow eases it toward 2 while there is ground ahead
    /// and toward -2 when there is none, which moves the target from ahead of the player to behind.
    /// </summary>
    public float m_nFollowForwardScale = 2.0f;    //前进缩小系数
    public GameObject m_BloodEffect;            //被击中特效
    public GameObject m_DeathFireEffect;        //死亡火焰特效
    /// <summary>
    /// Values used here: at 2, reaching the follow target calls SetThreePos on the player's bike
    /// and sets it to 3. At 3, Forward resets it to 0 and restores normal speed once the player is
    /// 10 units away.
    /// </summary>
    public int m_nFollow;                        //跟随
    public int m_nFollowDir;                    //在摩托左右 -1左 0中 1右
    public int m_nHp;                            //Ai摩托血量
    public int m_nHpMax;                        //Ai摩托最大血量
    private bool m_bAiBloodBar;                    //显示Ai摩托血条
    /// <summary>
    /// Zero means no health-bar slot is held; UpdateAiBloodBarValue requests one and HideAiBloodBar
    /// returns it to zero.
    /// </summary>
    private int m_nAiHpBarIndex;                //Ai摩托血条索引
    private float m_nAiHpBarTime;                //Ai摩托血条更新时间
    public int m_nDeathType;                    //死亡类型
    /// <summary>
    /// Sum of m_nFixedDistance and m_nRankLength, rebuilt by Rank on every call after the first.
    /// </summary>
    public float m_nSceneDistance;                //全部场景路线报错的总距离
    public Transform m_LastHit;                    //检测到的地面物体
    /// <summary>
    /// Shared result of every raycast in this class. Rank reads m_Hit.transform, so it relies on
    /// the most recent cast being a ground hit.
    /// </summary>
    public RaycastHit m_Hit;                    //检测地面
    /// <summary>
    /// Ground hit height minus 0.73, or -10 when Ground finds no ground below.
    /// </summary>
    public float m_nHeight;                        //地面距离

    private float m_nRankLength;                //当前段距离
    private float m_nFixedDistance;                //路线段距离
    public int m_nRoadCount;                    //路线断个数
    private float m_nTestTime;                    //测试时间(direction)

    public int m_nRank = -1;

    /// <summary>
    /// Scratch ray origin reused by every raycast here; it only ever holds the origin of the latest
    /// cast.
    /// </summary>
    private Vector3 collectPos = new Vector3();

    /// <summary>
    /// Builds every state object once with this instance as owner, so later state changes reuse
    /// them. No scene objects exist until Create runs.
    /// </summary>
    public AiMotoDeath(int nIndex,Scene scene)
	{
		m_nIndex = nIndex;
		m_Scene =scene;

		m_Client = Client.GetInstance();
        m_Win = m_Client.m_SceneWin;

		//AI状态机
        m_eStatus = AiMotoDeathState.STATUS.NONE;
        m_StateMachine = new StateMachine<AiMotoDeath>(this);
        m_StateNone = new AiMotoDeathState.None(this);
        m_StateCreate = new AiMotoDeathState.Create(this);
        m_StateWalk = new AiMotoDeathState.Walk(this);
        m_StateFollow = new AiMotoDeathState.Follow(this);
        m_StateStop = new AiMotoDeathState.Stop(this);
        m_StateDeath = new AiMotoDeathState.Death(this);
        m_StateReset = new AiMotoDeathState.Reset(this);

        //AI人状态机
        m_eSecondStatus = AiMotoDeathSecondState.STATUS.NONE;
        m_StateSecondMachine = new StateMachine<AiMotoDeath>(this);
        m_StateSecondNone = new AiMotoDeathSecondState.None(this);
        m_StateSecondIdle = new AiMotoDeathSecondState.Idle(this);
        m_StateSecondAttackLeft = new AiMotoDeathSecondState.AttackLeft(this);
        m_StateSecondAttackRight = new AiMotoDeathSecondState.AttackRight(this);
        m_StateSecondAttackForward = new AiMotoDeathSecondState.AttackForward(this);
    }

    public override string ToString()
    {
        return string.Format(" 杀戮模式AI摩托 name = {0}, state = {1}", m_strName, m_eStatus);
    }
    
    //更新
    public void Update(float nTime)
    {		
        // While creating or dead, speed, health bar, slowdown and wheels are frozen, but both
        // state machines below still update.
        if (m_eStatus != AiMotoDeathState.STATUS.CREATE && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            //速度
            if (m_nCurrentSpeed < m_nMaxCurrentSpeed)
            {
                m_nCurrentSpeed += m_Template.m_nAdd_Speed * 2f * nTime;
                if (m_nCurrentSpeed > m_nMaxCurrentSpeed)
                {
                    m_nCurrentSpeed = m_nMaxCurrentSpeed;
                }
            }
            else if(m_nCurrentSpeed > m_nMaxCurrentSpeed)
            {
                m_nCurrentSpeed -= m_Template.m_nAdd_Speed * nTime;
                if (m_nCurrentSpeed < m_nMaxCurrentSpeed)
                {
                    m_nCurrentSpeed = m_nMaxCurrentSpeed;
                }
            }
            //血条
            if (m_bAiBloodBar)
            {
                // The bar position refreshes only after 0.02 s of accumulated time while the bar
                // is shown.
                m_nAiHpBarTime += nTime;
                if (m_nAiHpBarTime >= 0.02f)
                {
                    UpdateAiBloodBarPos();
                }
            }
            //减速恢复
            if (m_bSlowResume)
            {
                // Recovery from the 0.1 set by Slow takes about nine or ten 0.1 s steps, depending
                // on float rounding, before the multiplier clamps to 1 and recovery stops.
                m_nSlowResumeTime += nTime;
                if (m_nSlowResumeTime >= 0.1f)
                {
                    m_nSlow += 0.1f;
                    m_nSlowResumeTime = 0;
                    if (m_nSlow >= 1.0f)
                    {
                        m_nSlow = 1.0f;
                        m_bSlowResume = false;
                    }
                }
            }
            //轮子动画
            m_WheelBackObj.transform.RotateAround(m_WheelBackObj.transform.position, m_WheelBackObj.transform.right, 40.0f);
            m_WheelFrontObj.transform.RotateAround(m_WheelFrontObj.transform.position, m_WheelFrontObj.transform.right, 40.0f);
        }
        // The movement machine updates before the rider machine each frame.
        m_StateMachine.Update(nTime);
        m_StateSecondMachine.Update(nTime);
    }

    //创建
    public bool Create()
    {
        RoadTemplate template = m_Scene.m_Template;

        int nMotoID = template.m_nAimotodeath_List[m_nIndex];
        m_Template = m_Client.m_MotoTemplateManager.GetTemplate(nMotoID);

        float[] pos = template.m_nAimotodeath_Birth_Pos[m_nIndex];
        m_nHp = m_nHpMax = template.m_nAimotodeath_Hp[m_nIndex];
        // pos[2] is a 1-based path number folded onto the scene's four paths, so 1 selects path 0
        // and 5 also selects path 0.
        m_PathList = m_Win.m_Scene.m_PathList[(int)(pos[2] - 1) % 4];
        m_nRoadDir = template.m_nDir;
        if (m_nRoadDir == 1)
        {
            m_nCurrentPos = 1;
        }
        else if (m_nRoadDir == -1)
        {
            m_nCurrentPos = m_PathList.Length - 1;
        }

        // The mesh loads from the template's model name under Resources/Perfabs.
        GameObject obj = Resources.Load("Perfabs/" + m_Template.m_strMesh) as GameObject;
        m_Obj = UnityEngine.GameObject.Instantiate(obj)as GameObject;
        m_Obj.name = (m_nIndex + 5000).ToString();
        m_Obj.transform.parent = m_Client.m_MapObj.transform;
        // The current speed starts from m_nSpeed before the template speed replaces it below.
        // Update then eases it toward the new cap; for example, it climbs from 10 to 12.
        m_nCurrentSpeed = m_nSpeed;
        //初始位置、角度
        try
        {
            // A bad birth index logs an error and leaves the bike at the prefab's spawn transform
            // instead of aborting Create.
            m_nCurrentPos = (int)pos[0];
            m_Obj.transform.position = m_PathList[m_nCurrentPos];
            m_Obj.transform.localEulerAngles = new Vector3(0, pos[1], 0);
        }
        catch (System.IndexOutOfRangeException e)
        {
            Debug.LogError("错误的杀戮模式AI摩托出生位置: index = " + m_nIndex + ",error=" + e.Message);
        }
        
        try
        {
            //速度
            m_nSpeed = template.m_nAimotodeath_Speed[m_nIndex];
        }
        catch (System.IndexOutOfRangeException e)
        {
            Debug.LogError("错误杀戮模式AI摩托速度： index = " + m_nIndex + ",error=" + e.Message);
            // Random.Range with floats picks a speed anywhere from 9 to 13 when the template has
            // no entry for this index.
            m_nSpeed = Random.Range(9f, 13f);
        }        
        // Sets the speed cap to the cruise speed just loaded.
        Speed(0);

        //加进列表
        m_Scene.m_BreachAiMotoDeathList.Add(this);

        //Ai摩托
        m_SubObj = m_Obj.transform.Find("moto").gameObject;
        m_TurnObj = m_SubObj.transform.Find("TurnNode").gameObject;
        m_RayPosObj = m_SubObj.transform.Find("RayPos").gameObject;
        m_WheelBackObj = m_TurnObj.transform.Find("Motorcycle").Find("WheelBack").gameObject;
        m_WheelFrontObj = m_TurnObj.transform.Find("Motorcycle").Find("Steer").Find("WheelFront").gameObject;

        //Ai人
        m_MotoPlayer = m_TurnObj.transform.Find("Player").gameObject;
        m_MotoDriver = m_MotoPlayer.transform.animation;
        m_MotoPlayerPos = m_MotoPlayer.transform.localPosition;
        //左手武器
        GameObject LeftHandPos = m_TurnObj.transform.Find("Player")
                                .Find("Root")
                                .Find("Waist")
                                .Find("Chest")
                                .Find("Neck")
                                .Find("RShoulder")
                                .Find("RArm")
                                .Find("Rforearm")
                                .Find("RHand")
                                .Find("RFinger").gameObject;
        if (LeftHandPos == null)
        {
            Debug.LogError("左手武器挂接点查找错误!!");
        }
        else
        {
            // Reuses an existing WeaponPos1 or creates one, then zeroes its local transform so a
            // second Create starts from the same pose.
            Transform tran = LeftHandPos.transform.Find("WeaponPos1");
            if (tran == null)
            {
                m_objWeapon1 = new GameObject();
                m_objWeapon1.transform.name = "WeaponPos1";
                m_objWeapon1.transform.parent = LeftHandPos.transform;
            }
            else
            {
                m_objWeapon1 = tran.gameObject;
            }
            m_objWeapon1.transform.localPosition = Vector3.zero;
            m_objWeapon1.transform.localEulerAngles = Vector3.zero;
        }

        //右手武器
        GameObject RightHandPos = m_TurnObj.transform.Find("Player")
                                .Find("Root")
                                .Find("Waist")
                                .Find("Chest")
                                .Find("Neck")
                                .Find("LShoulder")
                                .Find("LArm")
                                .Find("Lforearm")
                                .Find("LHand")
                                .Find("LFinger").gameObject;
        if (RightHandPos == null)
        {
            Debug.LogError("右手武器挂接点查找错误!!");
        }
        else
        {
            Transform tran = RightHandPos.transform.Find("WeaponPos2");
            if (tran == null)
            {
                m_objWeapon2 = new GameObject();
                m_objWeapon2.transform.name = "WeaponPos2";
                m_objWeapon2.transform.parent = RightHandPos.transform;
            }
            else
            {
                m_objWeapon2 = tran.gameObject;
            }
            m_objWeapon2.transform.localPosition = Vector3.zero;
            m_objWeapon2.transform.localEulerAngles = Vector3.zero;
        }

        // Only weapon IDs 19 and 20 spawn weapon meshes here. For other IDs, m_MotoWeapon1 and
        // m_MotoWeapon2 stay null, which Release handles.
        m_nWeaponID = template.m_nAimotodeath_Weapon[m_nIndex];
        //双节棍
        if (m_nWeaponID == 19 || m_nWeaponID == 20)
        {
            if (m_nWeaponID == 19)
            {
                // Fixed hand offsets for each ID; the y scale stretches the weapon by 1.5 for ID
                // 19 and by 2 for ID 20.
                m_objWeapon1.transform.localPosition = new Vector3(0.07280067f, -0.0324486f, 0.1501728f);
                m_objWeapon1.transform.localEulerAngles = new Vector3(-77.91757f, -81.19885f, -74.26431f);
                m_objWeapon1.transform.localScale = new Vector3(1, 1.5f, 1);

                m_objWeapon2.transform.localPosition = new Vector3(-0.05741867f, 0.006579156f, -0.1246074f);
                m_objWeapon2.transform.localEulerAngles = new Vector3(83.89086f, 114.6448f, -91.34381f);
                m_objWeapon2.transform.localScale = new Vector3(1, 1.5f, 1);
            }
            else if (m_nWeaponID == 20)
            {
                m_objWeapon1.transform.localPosition = new Vector3(0.07280067f, -0.0324486f, 0.1501728f);
                m_objWeapon1.transform.localEulerAngles = new Vector3(19.78514f, -78.26971f, -87.14697f);
                m_objWeapon1.transform.localScale = new Vector3(1, 2, 1);

                m_objWeapon2.transform.localPosition = new Vector3(-0.05741867f, 0.006579156f, -0.1246074f);
                m_objWeapon2.transform.localEulerAngles = new Vector3(36.12486f, 84.69231f, -103.7477f);
                m_objWeapon2.transform.localScale = new Vector3(1, 2, 1);
            }
            else
            {
                m_objWeapon1.transform.localPosition = Vector3.zero;
                m_objWeapon1.transform.localEulerAngles = Vector3.zero;
                m_objWeapon1.transform.localScale = new Vector3(1, 1, 1);

                m_objWeapon2.transform.localPosition = Vector3.zero;
                m_objWeapon2.transform.localEulerAngles = Vector3.zero;
                m_objWeapon2.transform.localScale = new Vector3(1, 1, 1);
            }

            //左手武器
            GameObject rwObj1 = GameObject.Instantiate(Resources.Load("Perfabs/" + Client.GetInstance().m_ItemManager.GetTemplate(m_nWeaponID).m_strMesh)) as GameObject;

            if (rwObj1 != null && m_objWeapon1 != null)
            {
                rwObj1.transform.parent = m_objWeapon1.transform;
                string[] name = rwObj1.transform.name.Split('(');
                rwObj1.transform.name = name[0];
                rwObj1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                rwObj1.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                rwObj1.transform.localScale = new Vector3(1, 1, 1);

                // Each weapon starts inactive with its collider disabled, and its trail component
                // is kept so it can be used later.
                rwObj1.transform.GetComponent<BoxCollider>().enabled = false;
                m_meleeWeaponTrail1 = rwObj1.GetComponent<MeleeWeaponTrail>();
                rwObj1.SetActive(false);

                m_MotoWeapon1 = rwObj1;
            }

            //右手武器
            GameObject rwObj2 = GameObject.Instantiate(Resources.Load("Perfabs/" + Client.GetInstance().m_ItemManager.GetTemplate(m_nWeaponID).m_strMesh)) as GameObject;
            if (rwObj2 != null && m_objWeapon2 != null)
            {
                rwObj2.transform.parent = m_objWeapon2.transform;
                string[] name = rwObj2.transform.name.Split('(');
                rwObj2.transform.name = name[0];
                rwObj2.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                rwObj2.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                rwObj2.transform.localScale = new Vector3(1, 1, 1);

                rwObj2.transform.GetComponent<BoxCollider>().enabled = false;
                m_meleeWeaponTrail2 = rwObj2.GetComponent<MeleeWeaponTrail>();
                rwObj2.SetActive(false);

                m_MotoWeapon2 = rwObj2;
            }
         }

        //被击中特效
        SetEffObj(ref m_BloodEffect, "effect/effect_blood", "bloodEffect", new Vector3(0.0f, 1.29f, 0.0f), new Vector3(180.0f, 0.0f, 0.0f));
        m_BloodEffect.SetActive(false);

        //死亡火焰
        SetEffObj(ref m_DeathFireEffect, "effect/effect_death_fire", "deathFireEffect", new Vector3(0.0f, 1.0f, 0.0f), new Vector3(180.0f, 0.0f, 0.0f));
        m_DeathFireEffect.SetActive(false);

        //状态
        ChangeToCreate();
        ChangeToSecondIdle();
		return true;		
	}

    //释放杀戮AI摩托
    public void Release()
    {
        UnityEngine.GameObject.Destroy(m_Obj);
        m_Obj = null;

        if (m_MotoWeapon1 != null)
        {
            UnityEngine.GameObject.Destroy(m_MotoWeapon1);
            m_MotoWeapon1 = null;
        }

        if (m_MotoWeapon2 != null)
        {
            UnityEngine.GameObject.Destroy(m_MotoWeapon2);
            m_MotoWeapon2 = null;
        }
    }

    //加速,flag(0.AI摩托正常速度,1.AI摩托加速追赶玩家摩托,2.AI摩托速度于玩家摩托相同,3.AI摩托速度小于玩家摩托,4.AI摩托速度比玩家摩托慢很多)
    public void Speed(int flag)
    {
        if (flag == 0)
        {
            m_nMaxCurrentSpeed = m_nSpeed;
        }
        else if (flag == 1)
        {
            m_nMaxCurrentSpeed = m_Scene.m_MyMoto.m_nCurrentSpeed + 8.0f;
        }
        else if (flag == 2)
        {
            m_nMaxCurrentSpeed = m_Scene.m_MyMoto.m_nCurrentSpeed;
        }
        else if (flag == 3)
        {
            m_nMaxCurrentSpeed = m_Scene.m_MyMoto.m_nCurrentSpeed - 1.0f;
        }
        else if (flag == 4)
        {
            m_nMaxCurrentSpeed = m_Scene.m_MyMoto.m_nCurrentSpeed - 10.0f;
        }
        if (m_nMaxCurrentSpeed >= 80)
        {
            m_nMaxCurrentSpeed = 80.0f;
        }
    }

    //从当前路线中检测路点
    public int GetNearestPosFromPath(Vector3 pos)
    {
        int nPos = m_nCurrentPos + 1;
        for (int i = 0; i < 4; i++)
        {
            for (int j = nPos; j < m_Win.m_Scene.m_PathList[i].Length; j++)
            {
                Vector3 road = m_Win.m_Scene.m_PathList[i][j];
                Vector3 sub = road - pos;
                float nDis = sub.sqrMagnitude;
                if (nDis < 25)
                {
                    nPos = j + 1;
                    m_PathList = m_Win.m_Scene.m_PathList[i];
                    break;
                }
            }
        }
        return nPos < m_PathList.Length ? nPos : m_PathList.Length - 1;
    }
    
    //设置血量
    public void SetHP(int id)
    {
        if (id <= 0) 
            return;
        ItemTemplate temp = Client.GetInstance().m_ItemManager.GetTemplate(id);
        int nHp = temp != null ? temp.m_nHp + Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.BuffATK : 0;
        m_nHp -= nHp;
        UpdateAiBloodBarValue();
        // ChangeToDeath's guard keeps the kill count from rising twice if more hits arrive after
        // death.
        if (m_nHp <= 0)
        {
            ChangeToDeath();
            HideAiBloodBar();
        }
    }

    //设置效果对象
    private void SetEffObj(ref GameObject obj, string path, string name, Vector3 pos, Vector3 eulerAngles)
    {
        obj = UnityEngine.GameObject.Instantiate(Resources.Load(path)) as GameObject;
        obj.name = name;
        obj.transform.parent = m_TurnObj.transform;
        obj.transform.localPosition = pos;
        obj.transform.localEulerAngles = eulerAngles;
    }

    //跟随
    public void SetFollow(int flag,int dir)
    {
        m_nFollow = flag;
        m_nFollowDir = dir;
    }

    //减速
    public void Slow()
    {
        // Takes effect immediately; recovery only begins once Resume is called.
        m_nSlow = 0.1f;
    }

    //减速恢复
    public void Resume()
    {
        m_bSlowResume = true;
    }

    //更新Ai摩托血条值
    public void UpdateAiBloodBarValue()
    {
        m_bAiBloodBar = true;
        if (m_nAiHpBarIndex == 0)
        {
            m_nAiHpBarIndex = m_Client.m_SceneWin.UpdateAiHpBarVisible();
        }
        if (m_nAiHpBarIndex > 0)
        {
            m_Client.m_SceneWin.SetAiHpBar(m_nAiHpBarIndex, m_nHp < 0 ? 0 : (float)m_nHp / m_nHpMax);
        }
    }

    //更新Ai摩托血条位置
    private void UpdateAiBloodBarPos()
    {
        Vector3 dis = m_Obj.transform.position - m_Scene.m_MyMoto.m_Obj.transform.position;
        if (dis.sqrMagnitude > 30 * 30)
        {
            HideAiBloodBar();
        }
        else
        {
            float nAngle = Mathf.Acos(Vector3.Dot(dis.normalized, m_Scene.m_MyMoto.m_Obj.transform.forward)) * Mathf.Rad2Deg;
            if (nAngle > 90)
            {
                HideAiBloodBar();
            }
            else
            {
                Vector3 vScreenPoint = Camera.main.WorldToScreenPoint(m_Obj.transform.position);
                // Zeroing z places the point on the UI camera's plane before converting back.
                vScreenPoint.z = 0;
                // Convert to world coords.
                Vector3 vWorldPoint = UICamera.currentCamera.ScreenToWorldPoint(vScreenPoint);
                m_Client.m_SceneWin.SetAiHpBarPos(m_nAiHpBarIndex, vWorldPoint);
            }
        }
    }

    //隐藏Ai摩托血条
    private void HideAiBloodBar()
    {
        // Releases the slot index, so the next value update requests a fresh slot.
        m_bAiBloodBar = false;
        m_Client.m_SceneWin.SetAiHpBarVisible(m_nAiHpBarIndex, false);
        m_nAiHpBarIndex = 0;
    }

    //射线检测水平面位置,记录地面高度
    public void Ground()
    {
        collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 16.0f, m_Obj.transform.position.z);
        if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100f, (int)WindowLayer.Ground))
        {
            m_nHeight = m_Hit.point.y - 0.73f;
        }
        else
        {
            m_nHeight = -10.0f;
            Debug.LogError("无地面");
        }
    }

    //检测摩托与路线断距离
    public void Rank(float d)
    {
        if (m_LastHit != null)
        {
            if (m_LastHit.name != m_Hit.transform.name)
            {
                m_nFixedDistance += Vector3.Distance(m_Hit.transform.position, m_LastHit.position);
                m_LastHit = m_Hit.transform;
                m_nRoadCount++;
                m_nRankLength = 0.0f;
            }
            m_nRankLength += d;
            m_nSceneDistance = m_nFixedDistance + m_nRankLength;
        }
        else
        {
            m_LastHit = m_Hit.transform;
            m_nRankLength = 0.0f;
            m_nFixedDistance = 0.0f;
            m_nSceneDistance = 0.0f;
            m_nRoadCount = 0;
        }
    }

    //---------------------------------
    //向前走
    public void Forward(float nTimeCount)
    {
        //摩托距离
        if (m_nFollow == 3)
        {
            Vector3 pos = m_Scene.m_MyMoto.m_Obj.transform.position - m_Obj.transform.position;
            float nDis = pos.sqrMagnitude;
            if (nDis >= 100.0f)
            {
                Speed(0);
                m_nFollow = 0;
            }
        }

        //获取方向
        for (int i = 0; i < 2; i++)
        {
            Vector3 pos = m_Obj.transform.position;
            // The target is always m_nCurrentPos + 1, so the index wraps to 0 before it would read
            // past the end.
            if (m_nCurrentPos + 1 >= m_PathList.Length)
            {
                m_nCurrentPos = 0;
            }
            Vector3 target = m_PathList[m_nCurrentPos + 1];
            Vector3 sub = target - pos;
            float nCurrentDis = sub.magnitude;
            float nLength = nTimeCount * m_nCurrentSpeed * m_nSlow;
            if (nCurrentDis < nLength)
            {
                if (m_nRoadDir == 1)
                {
                    m_nCurrentPos++;
                    if (m_nCurrentPos >= m_PathList.Length)
                    {
                        m_nCurrentPos = 0;
                    }
                }
                else if (m_nRoadDir == -1)
                {
                    m_nCurrentPos--;
                    if (m_nCurrentPos <= -1)
                    {
                        // In reverse, wrapping to Length - 2 makes the next target the last point.
                        m_nCurrentPos = m_PathList.Length - 2;
                    }
                }
            }
            else
            {
                m_Obj.transform.rotation = Quaternion.LookRotation(sub);
                // The bike moves by exactly one step along the unit direction, so its height
                // follows the path points.
                m_Obj.transform.position = pos + ((sub / nCurrentDis) * nLength);
                return;
            }
        }
    }

    //跟随
    public void Follow(float nTimeCount)
    {
        //目标位置
        Vector3 pos = m_Obj.transform.position;//自身车位置
        Vector3 target;
        Vector3 right = m_Scene.m_MyMoto.m_Obj.transform.right;
        right = new Vector3(right.x, 0, right.z);
        Vector3 forward = m_Scene.m_MyMoto.m_Obj.transform.forward;
        forward = new Vector3(forward.x, 0, forward.z);
        Vector3 motoPos = m_Scene.m_MyMoto.m_Obj.transform.position;
        motoPos = new Vector3(motoPos.x, 0, motoPos.z);
        Vector3 offsetHeight = new Vector3(0, pos.y, 0);//高度偏移
        target = motoPos + right * m_nFollowDir * m_nFollowDirScale + forward * m_nFollowForwardScale + offsetHeight;

        //aimoto 与目标位置向量
        Vector3 sub = target - pos;
        float nCurrentDis = sub.magnitude;

        float nLength = nTimeCount * m_nCurrentSpeed * m_nSlow;

        //无下坡力时转向摩托
        Vector3 nextpos = pos + m_Obj.transform.forward * nLength;//下一个位置
        // Checks for ground 2 units above the next point before committing the move.
        collectPos.Set(nextpos.x, pos.y + 2f, nextpos.z);
        if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100.0f, (int)WindowLayer.Ground))
        {
            m_Obj.transform.rotation = Quaternion.LookRotation(sub);//刚体位置不变
            m_Obj.transform.position = new Vector3(nextpos.x, pos.y, nextpos.z);
            if (m_nFollowDirScale >= 0 && m_nFollowDirScale < 1.0f)
            {
                // Lerp by frame time closes a fraction of the gap each frame, restoring the normal
                // offsets while ground is present.
                m_nFollowDirScale = Mathf.Lerp(m_nFollowDirScale, 1.0f, nTimeCount);
            }
            if (m_nFollowForwardScale >= -2 && m_nFollowForwardScale < 2.0f)
            {
                m_nFollowForwardScale = Mathf.Lerp(m_nFollowForwardScale, 2.0f, nTimeCount);
            }

            // Distance bands: 6 or more sets chase speed; 4 to 6 attacks with the arm facing the
            // player, so a bike on the player's left (side -1) attacks right.
            if (nCurrentDis >= 6.0f)
            {
                Speed(1);
            }
            if (nCurrentDis >= 4.0f && nCurrentDis < 6.0f)
            {
                if (m_nFollowDir == -1)
                {
                    ChangeToSecondAttackRight();
                }
                else if (m_nFollowDir == 1)
                {
                    ChangeToSecondAttackLeft();
                }
            }

            // Once the target is within one step, the bike rejoins a path. The loop runs twice,
            // and the second pass searches from the index the first pass returned, so the bike
            // aims further along the path. The guard in ChangeToWalk and the switch from flag 2 to
            // 3 make the walk change and SetThreePos happen only once.
            if (nCurrentDis <= nLength)
            {
                for (int i = 0; i < 2; i++)
                {
                    m_nCurrentPos = GetNearestPosFromPath(pos);
                    target = m_PathList[m_nCurrentPos];
                    sub = target - pos;
                    m_Obj.transform.rotation = Quaternion.LookRotation(sub);

                    ChangeToWalk();

                    if (m_nFollow == 2)
                    {
                        //玩家摩托
                        m_Scene.m_MyMoto.SetThreePos(m_nFollowDir == -1 ? 0 : 1, 0);
                        m_nFollow = 3;
                    }
                }
            }
        }
        else
        {
            // With no ground ahead, the bike matches the player's speed and eases the offsets
            // toward 0 and -2, so the target drifts behind the player's centre line.
            Speed(2);
            if (m_nFollowDirScale > 0 && m_nFollowDirScale <= 1.0f)
            {
                m_nFollowDirScale = Mathf.Lerp(m_nFollowDirScale, 0.0f, nTimeCount);
            }
            if (m_nFollowForwardScale > -2.0f && m_nFollowForwardScale <= 2.0f)
            {
                m_nFollowForwardScale = Mathf.Lerp(m_nFollowForwardScale, -2.0f, nTimeCount);
            }
            //无地时转向检查周围
            for (float i = 3.0f; i <= 90; i += 3.0f)
            {
                nextpos = pos + Quaternion.Euler(0, i, 0) * m_Obj.transform.rotation * Vector3.forward * nLength;
                collectPos.Set(nextpos.x, pos.y + 1.6f, nextpos.z);
                if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100.0f, (int)WindowLayer.Ground))
                {
                    m_Obj.transform.Rotate(0, i, 0f);
                    m_Obj.transform.position = new Vector3(nextpos.x, m_Hit.point.y + 0.1f, nextpos.z);
                    break;
                }
                nextpos = pos + Quaternion.Euler(0, -1.0f * i, 0) * m_Obj.transform.rotation * Vector3.forward * nLength;
                collectPos.Set(nextpos.x, pos.y + 1.6f, nextpos.z);
                if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100.0f, (int)WindowLayer.Ground))
                {
                    m_Obj.transform.Rotate(0, -i, 0f);
                    m_Obj.transform.position = new Vector3(nextpos.x, m_Hit.point.y + 0.1f, nextpos.z);
                    break;
                }
            }
        }
    }

    //Ai摩托左手射线检测,检查玩家摩托是否在刀攻击范围内
	public MyMoto CheckLeftAttack()
    {
        MyMoto result = null;
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        if (Physics.Raycast(collectPos, m_RayPosObj.transform.right * -1f, out m_Hit, 1.0f, (int)WindowLayer.Hit))
        {
            int id = int.Parse(m_Hit.transform.gameObject.name);
            if (id == (int)HitObjType.HIT_MOTO)
            {
                result = m_Win.m_Scene.m_MyMoto;
            }
        }
        if (result == null)
        {
            collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y, m_Obj.transform.position.z);
            if (Physics.Raycast(collectPos, m_Obj.transform.right * -1f, out m_Hit, 1.0f, (int)WindowLayer.Hit))
            {
                int id = int.Parse(m_Hit.transform.gameObject.name);
                if (id == (int)HitObjType.HIT_MOTO)
                {
                    result = m_Win.m_Scene.m_MyMoto;
                }
            }
        }
        return result;
    }

    //Ai摩托右手射线检测,检查玩家摩托是否在刀攻击范围内
    public MyMoto CheckRightAttack()
    {
        MyMoto result = null;
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        if (Physics.Raycast(collectPos, m_RayPosObj.transform.right, out m_Hit, 1.0f, (int)WindowLayer.Hit))
        {
            int id = int.Parse(m_Hit.transform.gameObject.name);
            if (id == (int)HitObjType.HIT_MOTO)
            {
                result = m_Win.m_Scene.m_MyMoto;
            }
        }
        if (result == null)
        {
            collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y, m_Obj.transform.position.z);
            if (Physics.Raycast(collectPos, m_Obj.transform.right, out m_Hit, 1.0f, (int)WindowLayer.Hit))
            {
                int id = int.Parse(m_Hit.transform.gameObject.name);
                if (id == (int)HitObjType.HIT_MOTO)
                {
                    result = m_Win.m_Scene.m_MyMoto;
                }
            }
        }
        return result;
    }

    //Ai摩托前方射线检测,检查玩家摩托是否在攻击范围内
	public MyMoto CheckForwardAttack()
	{
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        if (Physics.Raycast(collectPos, m_RayPosObj.transform.forward, out m_Hit, 1.0f, (int)WindowLayer.Hit))
		{
			int id = int.Parse(m_Hit.transform.gameObject.name);
			if (id == (int)HitObjType.HIT_MOTO)
			{
				return m_Win.m_Scene.m_MyMoto;
			}
		}
		return null;
	}

    //Ai摩托转状态
    public bool ChangeToNone()
    {
        m_StateMachine.ChangeState(m_StateNone);
        return true;
    }

    public bool ChangeToCreate()
    {
        m_StateMachine.ChangeState(m_StateCreate);
        return true;
    }

    public void ChangeToStop()
    {
        if (m_eStatus != AiMotoDeathState.STATUS.STOP)
        {
            m_StateMachine.ChangeState(m_StateStop);
        }
    }

    /// <summary>
    /// Walking is blocked once dead and does not re-enter when already walking.
    /// </summary>
    public void ChangeToWalk()
    {
        if (m_eStatus != AiMotoDeathState.STATUS.WALK && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateWalk);
        }
    }

    /// <summary>
    /// Skips two points past the nearest path point. The index can pass the end, and Forward wraps
    /// it to 0 before reading.
    /// </summary>
    public void ChangeToWalkAtEnd()
    {
        if (m_eStatus != AiMotoDeathState.STATUS.WALK && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            m_nCurrentPos = GetNearestPosFromPath(m_Obj.transform.position) + 2;
            ChangeToWalk();
        }
    }

    public void ChangeToFollow()
    {
        if (m_eStatus != AiMotoDeathState.STATUS.FOLLOW && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            // Sets chase speed before entering follow, so the state starts with the player's speed
            // + 8 as its cap.
            Speed(1);
            m_StateMachine.ChangeState(m_StateFollow);
        }
    }

    public void ChangeToDeath()
    {
        if (m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateDeath);
            // The kill count rises only on the first transition into death.
            m_Scene.m_nKill_Num++;
        }
    }

    public void ChangeToHit()
    {
        //被击中特效
        m_BloodEffect.SetActive(false);
        m_BloodEffect.SetActive(true);
    }

    public void ChangeToReset()
    {
        // Reset is only accepted from the death state, and it also hides the health bar.
        if (m_eStatus == AiMotoDeathState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateReset);
            HideAiBloodBar();
        }
    }

    public void ChangeToSecondAttackLeft()
    {
        // Each attack is refused while already in that attack or while the bike is dead; Idle and
        // None below have no guard.
        if (m_eSecondStatus != AiMotoDeathSecondState.STATUS.ATTACK_LEFT && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackLeft);
        }
    }

    public void ChangeToSecondAttackRight()
    {
        if (m_eSecondStatus != AiMotoDeathSecondState.STATUS.ATTACK_RIGHT && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackRight);
        }
    }

    public void ChangeToSecondAttackForward()
    {
        if (m_eSecondStatus != AiMotoDeathSecondState.STATUS.ATTACK_FORWARD && m_eStatus != AiMotoDeathState.STATUS.DEATH)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackForward);
        }
    }

    public void ChangeToSecondIdle()
    {
        m_StateSecondMachine.ChangeState(m_StateSecondIdle);
    }

    public void ChangeToSecondNone()
    {
        m_StateSecondMachine.ChangeState(m_StateSecondNone);
    }

}
