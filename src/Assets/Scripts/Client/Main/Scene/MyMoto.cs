/*
 * Drives the player's motorcycle in a race scene. The constructor builds two state machines, one
 * for movement and one for attacks, each with its own reusable state objects bound to this
 * instance. Create then loads the bike, rider, weapon mounts and effects, and Update ticks both
 * machines every frame. Outside the create, ready, reset and death states, Update also advances
 * timed power-ups, eases the current speed toward a cap and recovers from slowdowns. Boosts write
 * into m_AddSpeed and call Speed to recompute that cap. Raycasts place the bike on the ground,
 * accumulate distance, and find targets by parsing hit object names as indices into scene lists.
 */
using System;
using UnityEngine;



/// <summary>
/// 玩家摩托车类
/// </summary>
public class MyMoto
{
    /// <summary>
    /// Client实例指针
    /// </summary>
    private Client m_Client;

    /// <summary>
    /// 场景窗口指针
    /// </summary>
    public SceneWin m_Win;

    /// <summary>
    /// 我的摩托状态
    /// </summary>
    public MyMotoState.STATUS m_eStatus;

    /// <summary>
    /// 摩托名称
    /// </summary>
    public string m_strName;

    #region 摩托状态

    /// <summary>
    /// 状态机
    /// </summary>
    public StateMachine<MyMoto> m_StateMachine;

    /// <summary>
    /// 无
    /// </summary>
    public MyMotoState.None m_StateNone;

    /// <summary>
    /// 创建
    /// </summary>
    public MyMotoState.Create m_StateCreate;

    /// <summary>
    /// 复位
    /// </summary>
    public MyMotoState.Reset m_StateReset;

    /// <summary>
    /// 走 前进
    /// </summary>
    public MyMotoState.Walk m_StateWalk;

    /// <summary>
    /// 左走 左移
    /// </summary>
    public MyMotoState.MoveLeft m_StateMoveLeft;

    /// <summary>
    /// 右走 右移
    /// </summary>
    public MyMotoState.MoveRight m_StateMoveRight;

    /// <summary>
    /// 循轨前进
    /// </summary>
    public MyMotoState.LineWalk m_StateLineWalk;

    /// <summary>
    /// 循轨左移
    /// </summary>
    public MyMotoState.LineMoveLeft m_StateLineMoveLeft;

    /// <summary>
    /// 循轨右移
    /// </summary>
    public MyMotoState.LineMoveRight m_StateLineMoveRight;

    /// <summary>
    /// 左跳车
    /// </summary>
    public MyMotoState.JumpLeft m_StateJumpLeft;

    /// <summary>
    /// 右跳车
    /// </summary>
    public MyMotoState.JumpRight m_StateJumpRight;

    /// <summary>
    /// 前跳车
    /// </summary>
    public MyMotoState.Jump m_StateJump;

    /// <summary>
    /// 停止
    /// </summary>
    public MyMotoState.Stop m_StateStop;

    /// <summary>
    /// 死亡
    /// </summary>
    public MyMotoState.Death m_StateDeath;

    /// <summary>
    /// 场景准备
    /// </summary>
    public MyMotoState.Ready m_StateReady;

    #endregion

    #region 摩托攻击状态

    /// <summary>
    /// 摩托攻击类型
    /// </summary>
    public MyMotoSecondState.STATUS m_eSecondStatus;

    /// <summary>
    /// 摩托攻击状态机
    /// </summary>
    public StateMachine<MyMoto> m_StateSecondMachine;

    /// <summary>
    /// 无状态
    /// </summary>
    public MyMotoSecondState.None m_StateSecondNone;

    /// <summary>
    /// 待机
    /// </summary>
    public MyMotoSecondState.Idle m_StateSecondIdle;

    /// <summary>
    /// 左攻击
    /// </summary>
    public MyMotoSecondState.AttackLeft m_StateSecondAttackLeft;

    /// <summary>
    /// 右攻击
    /// </summary>
    public MyMotoSecondState.AttackRight m_StateSecondAttackRight;

    /// <summary>
    /// 前攻击
    /// </summary>
    public MyMotoSecondState.AttackForward m_StateSecondAttackForward;

    /// <summary>
    /// 投掷攻击
    /// </summary>
    public MyMotoSecondState.AttackMissile m_StateSecondAttackMissile;

    #endregion

    #region 摩托对象相关

    /// <summary>
    /// 机身对象
    /// </summary>
    public GameObject m_Obj;

    /// <summary>
    /// 摩托骑手 
    /// </summary>
    public GameObject m_MotoPlayer;

    /// <summary>
    /// 玩家摩托车对象
    /// </summary>
    public GameObject m_SubObj;

    /// <summary>
    /// 轮子转向
    /// </summary>
    public GameObject m_TurnObj;

    /// <summary>
    /// 射线检测对象
    /// </summary>
    public GameObject m_RayPosObj;

    /// <summary>
    /// 射线检测后面镭射对象
    /// </summary>
    public GameObject m_RayPosObj_Tail;

    /// <summary>
    /// 后轮对象
    /// </summary>
    public GameObject m_WheelBackObj;

    /// <summary>
    /// 前轮对象
    /// </summary>
    public GameObject m_WheelFrontObj;

    /// <summary>
    /// 指定攻击目标AI敌方摩托
    /// </summary>
    public AiMotoDeath m_TargetMoto;

    /// <summary>
    /// 摩托动画
    /// </summary>
    public Animation m_MotoDriver;

    /// <summary>
    /// 索引
    /// </summary>
    public int m_nIndex = 8;

    /// <summary>
    /// 速度
    /// </summary>
    public float m_nSpeed = 30.0f;

    /// <summary>
    /// 当前速度
    /// </summary>
    public float m_nCurrentSpeed;

    /// <summary>
    /// 当前最大速度
    /// </summary>
    public float m_nMaxCurrentSpeed;

    /// <summary>
    /// 加速处理值
    /// </summary>
    public float[] m_AddSpeed = new float[2];

    /// <summary>
    /// 减速处理值
    /// </summary>
    public float m_nSlow = 1.0f;

    /// <summary>
    /// 减速恢复标识
    /// </summary>
    public bool m_bSlowResume;

    /// <summary>
    ///  减速恢复时间
    /// </summary>
    public float m_nSlowResumeTime;

    /// <summary>
    /// 攻击等待次数
    /// </summary>
    public float m_nAttackTime = 0.001f;

    //磁铁
    /// <summary>
    /// 磁铁开启
    /// </summary>
    public bool m_bMagnet;

    /// <summary>
    /// 磁铁开启时间
    /// </summary>
    public float m_nMagnetTime;

    /// <summary>
    /// 氮气加速
    /// </summary>
    public bool m_bNitrogenEnable;

    /// <summary>
    /// 氮气加速时间
    /// </summary>
    public float m_nNitrogenEnableTime;

    /// <summary>
    /// 加速区加速
    /// </summary>
    public bool m_bAddSpeedArea;

    /// <summary>
    ///  加速区时间
    /// </summary>
    public float m_nAddSpeedAreaTime;

    /// <summary>
    /// 护盾开启
    /// </summary>
    public bool m_bShield;

    /// <summary>
    ///  护盾开启时间
    /// </summary>
    public float m_nShieldTime;

    /// <summary>
    /// 氮气加速效果
    /// </summary>
    public GameObject m_AddSpeedEffect;

    /// <summary>
    ///  碰撞火花
    /// </summary>
    public GameObject m_SparksEffect;

    /// <summary>
    ///  拾取磁铁
    /// </summary>
    public GameObject m_MagnetEffect;

    /// <summary>
    ///  拾取金币
    /// </summary>
    public GameObject m_GoldEffect;

    /// <summary>
    ///  拾取氮气
    /// </summary>
    public GameObject m_GetN20Effect;

    /// <summary>
    ///  冲撞屏幕
    /// </summary>
    public GameObject m_ScreenEffect;

    /// <summary>
    ///  拾取生命药剂
    /// </summary>
    public GameObject m_GetAddHpEffect;

    /// <summary>
    /// 拾取护盾
    /// </summary>
    public GameObject m_GetShieldEffect;

    /// <summary>
    ///  护盾启动
    /// </summary>
    public GameObject m_ShieldEffect;

    /// <summary>
    /// 终点半圈标识
    /// </summary>
    public bool m_bDestinationBegin;

    /// <summary>
    /// 摩托单圈计数
    /// </summary>
    public int m_nMotoCircleCount;

    /// <summary>
    /// 近战武器配制ID
    /// </summary>
    public int m_nWeaponID;
    public float m_ntest;

    /// <summary>
    /// 近战武器1对象
    /// </summary>
    public GameObject m_MotoWeapon1;

    /// <summary>
    /// 近战武器2对象
    /// </summary>
    public GameObject m_MotoWeapon2;

    /// <summary>
    /// 近战武器3对象
    /// </summary>
    public GameObject m_MotoWeapon3;

    /// <summary>
    /// 武器挂接点1
    /// </summary>
    public GameObject m_objWeapon1;

    /// <summary>
    /// 武器挂接点2
    /// </summary>
    public GameObject m_objWeapon2;

    /// <summary>
    /// 武器挂接点3
    /// </summary>
    public GameObject m_objWeapon3;

    /// <summary>
    /// 近战武器1拖尾
    /// </summary>
    public MeleeWeaponTrail m_meleeWeaponTrail1;

    /// <summary>
    /// 近战武器2拖尾
    /// </summary>
    public MeleeWeaponTrail m_meleeWeaponTrail2;

    /// <summary>
    /// 摩托使用道具启动加速标识
    /// </summary>
    public bool m_bBeginAddSpeedEnable;

    /// <summary>
    /// 摩托使用道具启动加速计时时间
    /// </summary>
    public float m_nBeginAddSpeedTime;

    /// <summary>
    /// 摩托到终点--减速标志
    /// </summary>
    public bool m_bEndReduceSpeedEnable;

    /// <summary>
    /// 摩托使用道具启动加速值
    /// </summary>
    public float m_nMotoBeginAddSpeed;

    #endregion

    /// <summary>
    /// 摩托行驶距离
    /// </summary>
    public float m_nSceneDistance = 0.0f;

    /// <summary>
    /// 摩托模板
    /// </summary>
    public MotoTemplate m_Template;

    /// <summary>
    /// 上一次到达的路径
    /// </summary>
    public Transform m_LastHit;

    /// <summary>
    /// 转弯对象的欧拉角
    /// </summary>
    public Vector3 m_TurnObjEulerAngles = Vector3.zero;

    /// <summary>
    /// 骑手对象的欧拉角
    /// </summary>
    public Vector3 m_MotoPlayerEulerAngles = Vector3.zero;

    /// <summary>
    /// 骑手对象的位置
    /// </summary>
    public Vector3 m_MotoPlayerPosition = Vector3.zero;

    public int m_nDieCount = 0;

    /// <summary>
    /// Name of the last obstacle passed to Impact; a repeat impact with an object of the same name
    /// is ignored until a differently named object is hit.
    /// </summary>
    public string m_strLastHitName = string.Empty;

    /// <summary>
    /// Set to 0 by ChangeToLineMoveLeft and to 1 by ChangeToLineMoveRight, so it records the side
    /// of the most recent track-following lateral move.
    /// </summary>
    public int m_nLastDir = 0;

    /// <summary>
    /// 摩托起跑点
    /// </summary>
    public Vector3 m_MotoStarPos;

    #region 碰撞

    /// <summary>
    /// 血量
    /// </summary>
    public int m_nHp;

    /// <summary>
    ///  满血
    /// </summary>
    public int m_nHpMax;

    /// <summary>
    /// Buff增加伤害
    /// </summary>
    public int BuffATK = 0;

    /// <summary>
    /// 受击后增加血量减少时间
    /// </summary>
    private float m_nHpTime;

    /// <summary>
    /// 受击后开启增加血量减少时间
    /// </summary>
    private bool m_bHpTime;

    /// <summary>
    ///  每道具处理对应ID与BOOL数组
    /// </summary>
    private int[] m_ThreePos;

    /// <summary>
    ///  与Car的碰撞后保存索引
    /// </summary>
    private int m_nLastCollideCarIndex;

    /// <summary>
    /// 碰撞点
    /// </summary>
    public Vector3 m_HitPos = new Vector3();

    /// <summary>
    /// 复活不超过1次
    /// </summary>
    public bool m_bRevive;
    #endregion

    #region 碰撞检测

    /// <summary>
    /// 射线检测
    /// </summary>
    private Vector3 collectPos = new Vector3();

    private float m_nTestTime;

    /// <summary>
    ///  碰到的高度
    /// </summary>
    public float m_nHeight;

    /// <summary>
    /// 碰到对象信息
    /// </summary>
    public RaycastHit m_Hit;

    /// <summary>
    /// 与地面最近距离
    /// </summary>
    private Vector3 m_RankTargetPos;

    /// <summary>
    /// 一次累计到达
    /// </summary>
    private float m_nRankLength;

    /// <summary>
    /// 固定距离
    /// </summary>
    private float m_nFixedDistance;

    /// <summary>
    /// 轨道修改记数
    /// </summary>
    public int m_nRoadCount;

    #endregion

    /// <summary>
    /// 构造函数
    /// </summary>
    public MyMoto()
    {
        // The Client singleton must already exist. m_Win takes the scene window the client holds
        // at construction time, and later calls go through that reference.
        m_Client = Client.GetInstance();
        m_Win = m_Client.m_SceneWin;
        m_eStatus = MyMotoState.STATUS.NONE;

        #region 实例化状态机

        // Every state object is created once here and bound to this moto; the ChangeTo methods
        // below pass these same instances to ChangeState rather than creating new ones.
        m_StateMachine = new StateMachine<MyMoto>(this);
        m_StateNone = new MyMotoState.None(this);
        m_StateCreate = new MyMotoState.Create(this);
        m_StateReset = new MyMotoState.Reset(this);
        m_StateWalk = new MyMotoState.Walk(this);
        m_StateMoveLeft = new MyMotoState.MoveLeft(this);
        m_StateMoveRight = new MyMotoState.MoveRight(this);
        m_StateLineWalk = new MyMotoState.LineWalk(this);
        m_StateLineMoveLeft = new MyMotoState.LineMoveLeft(this);
        m_StateLineMoveRight = new MyMotoState.LineMoveRight(this);
        m_StateJumpLeft = new MyMotoState.JumpLeft(this);
        m_StateJumpRight = new MyMotoState.JumpRight(this);
        m_StateJump = new MyMotoState.Jump(this);
        m_StateStop = new MyMotoState.Stop(this);
        m_StateDeath = new MyMotoState.Death(this);
        m_StateReady = new MyMotoState.Ready(this);

        #endregion

        #region 实例化攻击状态机

        // The attack machine runs in parallel with the movement machine. Both are ticked in
        // Update, and Create puts this one into the idle state.
        m_eSecondStatus = MyMotoSecondState.STATUS.NONE;
        m_StateSecondMachine = new StateMachine<MyMoto>(this);
        m_StateSecondNone = new MyMotoSecondState.None(this);
        m_StateSecondIdle = new MyMotoSecondState.Idle(this);
        m_StateSecondAttackLeft = new MyMotoSecondState.AttackLeft(this);
        m_StateSecondAttackRight = new MyMotoSecondState.AttackRight(this);
        m_StateSecondAttackForward = new MyMotoSecondState.AttackForward(this);
        m_StateSecondAttackMissile = new MyMotoSecondState.AttackMissile(this);

        #endregion
        m_nSceneDistance = 0.0f;
        m_nMotoCircleCount = 0;

        m_TurnObjEulerAngles = Vector3.zero;
        m_MotoPlayerEulerAngles = Vector3.zero;
        m_MotoPlayerPosition = Vector3.zero;

        m_nDieCount = 0;
        m_strLastHitName = string.Empty;
        m_nLastDir = 0;
        m_nWeaponID = 0;

        // Three slots, matching the 0 to 2 bounds check in SetThreePos and GetThreePos.
        m_ThreePos = new int[3];

        // Starting false lets the first death in battle or race mode open the revive window
        // instead of entering the death state.
        m_bRevive = false;
    }

    /// <summary>
    /// 自定义名称
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Formats the name and both status enums for logging.
        return string.Format(" 我的摩托 name = {0}, state = {1}, attack state = {2}",
                             m_strName, m_eStatus, m_eSecondStatus);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update(float nTime)
    {
        //状态机更新
        m_StateMachine.Update(nTime);
        // The movement machine is updated before the attack machine on every frame.
        m_StateSecondMachine.Update(nTime);

        // In these four states, all power-up timers, speed easing, wheel spin, hit cooldown and
        // slow recovery are frozen, so a magnet or shield timer does not run down while the bike
        // is resetting or dead.
        if (m_eStatus != MyMotoState.STATUS.CREATE
        && m_eStatus != MyMotoState.STATUS.READY
        && m_eStatus != MyMotoState.STATUS.RESET
        && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            //更新磁铁
            UpdateMagnet(nTime);

            //氮气加速更新
            UpdateNitrogen(nTime);

            //加速区更新
            UpdateAddSpeedArea(nTime);
            
            //使用道具加速
            UpdateBeginAddSpeed(nTime);

            //到达终点减速
            UpdateEndRuduceSpeed(nTime);

            //护盾更新
            UpdateShield(nTime);

            //加速或减速匀速
            if (m_nCurrentSpeed < m_nMaxCurrentSpeed)
            {
                // Below the cap, speed rises by twice m_nMotoBeginAddSpeed per second. For
                // example, with 10 and a 0.02 s frame the gain is 0.4 per frame. If
                // m_nMotoBeginAddSpeed is zero, this branch adds nothing.
                m_nCurrentSpeed +=  m_nMotoBeginAddSpeed * 2 * nTime;
                // Clamps the overshoot so the last step lands exactly on the cap instead of
                // passing it.
                if (m_nCurrentSpeed > m_nMaxCurrentSpeed)
                {
                    m_nCurrentSpeed = m_nMaxCurrentSpeed;
                }
            }
            else if (m_nCurrentSpeed > m_nMaxCurrentSpeed)
            {
                // Above the cap, which happens when a boost ends and Speed lowers
                // m_nMaxCurrentSpeed, speed drops by the template's m_nAdd_Speed per second. For
                // example, 5 × 0.02 gives 0.1 per frame, clamped at the cap.
                m_nCurrentSpeed -= m_Template.m_nAdd_Speed * nTime;
                if (m_nCurrentSpeed < m_nMaxCurrentSpeed)
                {
                    m_nCurrentSpeed = m_nMaxCurrentSpeed;
                }
            }

            //后轮自转
            m_WheelBackObj.transform.RotateAround(m_WheelBackObj.transform.position,
                                                  m_WheelBackObj.transform.right,
                                                  40f);

            //前轮自转
            m_WheelFrontObj.transform.RotateAround(m_WheelFrontObj.transform.position,
                                                  m_WheelFrontObj.transform.right,
                                                  40f);

            //受击增加血量
            if (m_bHpTime)
            {
                // Hit cooldown: SetHP sets m_bHpTime on damage and ignores further damage until
                // 0.5 s have passed here.
                m_nHpTime += nTime;
                if (m_nHpTime >= 0.5f)
                {
                    m_bHpTime = false;
                    m_nHpTime = 0f;
                }
            }

            //减速回复
            if (m_bSlowResume)
            {
                // Slow recovery adds 0.1 to the multiplier every 0.1 s. Starting from Slow's 0.1,
                // it takes about nine steps (roughly 0.9 s) to reach 1, where it is clamped and
                // recovery stops.
                m_nSlowResumeTime += nTime;
                if (m_nSlowResumeTime >= 0.1f)  //减速倍数累加
                {
                    m_nSlow += 0.1f;
                    m_nSlowResumeTime = 0;
                    if (m_nSlow >= 1f)
                    {
                        m_nSlow = 1;
                        m_bSlowResume = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建
    /// </summary>
    public bool Create()
    {
        // The template comes from the player's current selection. Its mesh name chooses the prefab
        // loaded from the "Perfabs/" resource folder.
        m_Template = m_Client.m_nPlayerBase.GetCurrentTemplate();
        m_Obj = UnityEngine.Object.Instantiate(Resources.Load("Perfabs/" + m_Template.m_strMesh)) as GameObject;
        // The root object is named with the numeric index, the same value CheckItem passes to
        // Item.Collect. It is parented under the map object, so local and world coordinates can
        // differ.
        m_Obj.name = m_nIndex.ToString();
        m_Obj.transform.parent = m_Client.m_MapObj.transform;

        // Each lookup assumes these children exist in the prefab. Transform.Find returns null for
        // a missing child, and the following .gameObject access then throws.
        m_SubObj = m_Obj.transform.Find("moto").gameObject;
        m_RayPosObj = m_SubObj.transform.Find("RayPos").gameObject;
        m_RayPosObj_Tail = m_SubObj.transform.Find("RayPos_Tail").gameObject;
        m_TurnObj = m_SubObj.transform.Find("TurnNode").gameObject;
        m_WheelBackObj = m_TurnObj.transform.Find("Motorcycle").Find("WheelBack").gameObject;
        m_WheelFrontObj = m_TurnObj.transform.Find("Motorcycle").Find("Steer").Find("WheelFront").gameObject;
        m_MotoPlayer = m_TurnObj.transform.Find("Player").gameObject;
        // The rider's legacy Animation component.
        m_MotoDriver = m_MotoPlayer.transform.animation;
        // Bone path down to the RFinger bone. The result is stored in LeftHandPos and receives the
        // WeaponPos1 mount that AttachWeapon uses as m_objWeapon1.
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

        #region 左手武器挂接点
        if (LeftHandPos == null)
        {
            Debug.LogError("左手武器挂接点查找错误!!");
        }
        else
        {
            //查武器挂接点
            Transform weaponPos1 = LeftHandPos.transform.Find("WeaponPos1");
            // A WeaponPos1 child is reused if the prefab already has one; otherwise an empty node
            // is created under the bone. Either way it is zeroed so AttachWeapon starts from a
            // known local frame.
            if (weaponPos1 == null)
            {
                m_objWeapon1 = new GameObject();
                m_objWeapon1.transform.name = "WeaponPos1";
                m_objWeapon1.transform.parent = LeftHandPos.transform;
            }
            else
            {
                m_objWeapon1 = weaponPos1.gameObject;
            }

            // Reset to the bone's origin and orientation. AttachWeapon then applies
            // weapon-specific offsets on top.
            m_objWeapon1.transform.localPosition = new Vector3(0, 0, 0);
            m_objWeapon1.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        #endregion

        // Bone path down to the LFinger bone. The result is stored in RightHandPos and hosts
        // WeaponPos2, the mount used as m_objWeapon2.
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

        #region 右手武器挂接点
        if (RightHandPos == null)
        {
            Debug.LogError("右手武器挂接点查找错误!!");
        }
        else
        {
            //查武器挂接点
            Transform weaponPos2 = RightHandPos.transform.Find("WeaponPos2");
            // Same reuse-or-create rule as the first mount, applied to WeaponPos2.
            if (weaponPos2 == null)
            {
                m_objWeapon2 = new GameObject();
                m_objWeapon2.transform.name = "WeaponPos2";
                m_objWeapon2.transform.parent = RightHandPos.transform;
            }
            else
                m_objWeapon2 = weaponPos2.gameObject;
            m_objWeapon2.transform.localPosition = new Vector3(0, 0, 0);
            m_objWeapon2.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        #endregion

        // The chest bone hosts WeaponPos3, the back mount used as m_objWeapon3.
        GameObject BackPos = m_TurnObj.transform.Find("Player")
                                                .Find("Root")
                                                .Find("Waist")
                                                .Find("Chest").gameObject;
        #region 背部武器挂接点
        if (BackPos == null)
        {
            Debug.LogError("背部武器挂接点查找错误!!");
        }
        else
        {
            //查武器挂接点
            Transform weaponPos3 = BackPos.transform.Find("WeaponPos3");
            // Same reuse-or-create rule, applied to WeaponPos3.
            if (weaponPos3 == null)
            {
                m_objWeapon3 = new GameObject();
                m_objWeapon3.transform.name = "WeaponPos3";
                m_objWeapon3.transform.parent = BackPos.transform;
            }
            else
                m_objWeapon3 = weaponPos3.gameObject;
            m_objWeapon3.transform.localPosition = new Vector3(0, 0, 0);
            m_objWeapon3.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        #endregion

        // The weapon id comes from player data. AttachWeapon dereferences all three mounts, so it
        // has to run after they are found or created above.
        m_nWeaponID = m_Client.m_nPlayerBase.m_nWeaponID;

        // 新版近战武器挂接点调整
        AttachWeapon(m_nWeaponID);

        //加载场景配置
        RoadTemplate tempMap = m_Client.m_SceneWin.m_Scene.m_Template;

        //设置位置
        m_Obj.transform.position = new Vector3(tempMap.m_nBrith_Pos[0], 0.6f, tempMap.m_nBrith_Pos[1]);
        // m_nBrith_Pos supplies x, z and yaw in indices 0, 1 and 2, with height fixed at 0.6. The
        // start point is read back as a local position under the map object after the world
        // position is set.
        m_MotoStarPos = m_Obj.transform.localPosition;

        //设置角度
        m_Obj.transform.localEulerAngles = new Vector3(0.0f, tempMap.m_nBrith_Pos[2], 0.0f);


        #region 特效配置

        //摩托碰撞时火花
        SetEffObj(ref m_SparksEffect, 
                  "effect/effect_sparks",
                  "sparksEffect",
                  new Vector3(0f, 0.8f, 0f),
                  new Vector3(0f, 180f, 0f));
        // Each effect is instantiated once under the turn node and hidden. Gameplay code later
        // shows or restarts it with SetActive instead of spawning new copies.
        m_SparksEffect.SetActive(false);

        //摩托吸取磁铁时效果
        SetEffObj(ref m_MagnetEffect, 
                  "effect/effect_pick_magnet",
                  "magnetEffect",
                  new Vector3(0f, -0.6f, 0f),
                  new Vector3(0f, 0f, 0f));
        // The magnet effect stays hidden until Magnet activates it and UpdateMagnet hides it again
        // after three seconds.
        m_MagnetEffect.SetActive(false);

        //摩托吸取金币时效果
        SetEffObj(ref m_GoldEffect, 
                  "effect/effect_getGold",
                  "goldEffect",
                  new Vector3(0f, -0.6f, 0f),
                  Vector3.zero);
        m_GoldEffect.SetActive(false);

        //摩托吸取氮气时效果
        SetEffObj(ref m_GetN20Effect, 
                  "effect/effect_getN2O",
                  "getn20Effect",
                  new Vector3(0f, 1.29f, 0f),
                  new Vector3(180f, 0f, 0f));
        m_GetN20Effect.SetActive(false);

        //摩托加速时效果
        SetEffObj(ref m_AddSpeedEffect, 
                  "effect/effect_speed",
                  "speedEffect",
                  Vector3.zero,
                  Vector3.zero, 
                  new Vector3(1.3f, 1.3f, 1.3f));
        // The speed effect uses the scaled overload (1.3 on each axis). ShowAddSpeed toggles it
        // together with the screen effect.
        m_AddSpeedEffect.SetActive(false);

        //摩托加速时屏幕效果
        SetEffObj(ref m_ScreenEffect,
                  "effect/effect_screen", 
                  "screenEffect",
                  Vector3.zero,
                  new Vector3(180f, 0f, 0f),
                  Vector3.one);
        // The screen effect is shown alongside the speed effect whenever any boost flag is set.
        m_ScreenEffect.SetActive(false);

        //摩托吸取加血药剂时效果
        SetEffObj(ref m_GetAddHpEffect,
                  "effect/effect_getAddHp",
                  "getaddHpEffect",
                  new Vector3(0f, 0f, 0f),
                  new Vector3(0f, 0f, 0f));
        m_GetAddHpEffect.SetActive(false);

        //摩托吸取护盾时效果
        SetEffObj(ref m_GetShieldEffect,
                  "effect/effect_getShield",
                  "getShieldEffect",
                  new Vector3(0f, 1.29f, 0f),
                  new Vector3(180f, 0f, 0f));
        m_GetShieldEffect.SetActive(false);

        //摩托护盾效果
        SetEffObj(ref m_ShieldEffect,
                  "effect/effect_shield_on",
                  "shieldEffect",
                  Vector3.zero,
                  Vector3.zero,
                  new Vector3(1.3f, 1.3f, 1.3f));
        // The shield visual is turned on by Shield and off by UpdateShield after five seconds.
        m_ShieldEffect.SetActive(false);
        #endregion

        // Clearing the last road piece makes the first Rank call only record the piece, without
        // adding distance.
        m_LastHit = null;
        m_nSceneDistance = 0f;
        // The local angles of the turn node and the rider's local pose are captured after the
        // hierarchy is built and stored in public fields.
        m_TurnObjEulerAngles = m_TurnObj.transform.localEulerAngles;
        m_MotoPlayerEulerAngles = m_MotoPlayer.transform.localEulerAngles;
        m_MotoPlayerPosition = m_MotoPlayer.transform.localPosition;

        //基础属性加载
        int nLevel = m_Client.m_nPlayerBase.m_lMotoItems[m_Client.m_nPlayerBase.m_nCurrentMotoIndex].m_nLevel;
        // Levels are 1-based, so level n reads array slot n-1; for example, level 3 reads m_nHp[2]
        // and m_nSpeed[2]. HP starts full, equal to the maximum.
        m_nHpMax = m_nHp = m_Template.m_nHp[nLevel - 1];
        m_nSpeed = m_Template.m_nSpeed[nLevel - 1];

        // The movement machine enters the create state first, then the attack machine goes to
        // idle.
        ChangeToCreate();  //加载场景摩托准备
        ChangeToSecondIdle();

        // Any bonus damage from a previous run is cleared on creation.
        BuffATK = 0;


        // Returns true on every path that reaches the end.
        return true;
    }

    /// <summary>
    /// 设置特效物体基础属性（包括缩放定义）
    /// </summary>
    private void SetEffObj(ref GameObject obj,
                           string path,
                           string name,
                           Vector3 pos,
                           Vector3 eulerAngles,
                           Vector3 scale)
    {
        // Delegates placement to the five-argument overload, then applies the scale that overload
        // leaves untouched.
        SetEffObj(ref obj, path, name, pos, eulerAngles);
        obj.transform.localScale = scale;
    }

    /// <summary>
    /// 设置特效物体基础属性
    /// </summary>
    private void SetEffObj(ref GameObject obj,
                           string path,
                           string name,
                           Vector3 pos,
                           Vector3 eulerAngles)
    {
        // Instantiates the effect and parents it to the turn node, so the effect follows the
        // bike's steering. Position and angles are set in the node's local space.
        obj = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
        obj.name = name;
        obj.transform.parent = m_TurnObj.transform;
        obj.transform.localPosition = pos;
        obj.transform.localEulerAngles = eulerAngles;
    }

    /// <summary>
    /// 使用摩托车道具
    /// </summary>
    public void MyMotoUseItem()
    {
        // Each item slot consumes one unit if any remain. Slot 4 raises the base speed m_nSpeed,
        // which feeds every later Speed cap.
        if (m_Client.m_nPlayerBase.m_nItemsCount[4] > 0)
        {
            m_nSpeed += Comm.ITEM_ATTRIBUTE[4];
            m_Client.m_nPlayerBase.m_nItemsCount[4]--;
        } 

       if (m_Client.m_nPlayerBase.m_nItemsCount[5] > 0)
        {
            // Slot 5 raises m_nMotoBeginAddSpeed, the acceleration factor Update uses when speed
            // is below the cap.
            m_nMotoBeginAddSpeed += Comm.ITEM_ATTRIBUTE[5];
            m_Client.m_nPlayerBase.m_nItemsCount[5]--;
        }

       if (m_Client.m_nPlayerBase.m_nItemsCount[2] > 0)
       {
            // Slot 2 starts the timed start boost. BeginAddSpeed ignores the call if that boost is
            // already running, but the count is still decremented here.
            BeginAddSpeed();
            m_Client.m_nPlayerBase.m_nItemsCount[2]--;
        }

       // The new counts are saved once, after all three slots have been processed.
       m_Client.m_nPlayerBase.SaveItemCount();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Release()
    {

    }

    /// <summary>
    /// 加速
    /// </summary>
    public void Speed()
    {
        // Cap = base speed + 2 × (slot 0 + slot 1), limited to 80. For example, base 30 with slot
        // 0 = 5 and slot 1 = 10 gives 30 + 30 = 60; base 50 with 20 and 10 gives 110, which is
        // clamped to 80. Speed then refreshes the boost visuals.
        m_nMaxCurrentSpeed = m_nSpeed + (m_AddSpeed[0] + m_AddSpeed[1]) * 2;
        if (m_nMaxCurrentSpeed >= 80f)//速度小于80
        {
            m_nMaxCurrentSpeed = 80f;
        }

        //显示速度效果(氮气 加速区 启动加速时)
        ShowAddSpeed();

    }

    /// <summary>
    /// 减速
    /// </summary>
    public void Slow()
    {
        // Movement multiplies distance by m_nSlow, so at 0.1 the bike covers a tenth of its normal
        // step. The value stays there until Resume arms the recovery in Update.
        m_nSlow = 0.1f;
    }

    /// <summary>
    /// 减速恢复
    /// </summary>
    public void Resume()
    {
        // Only sets the flag; Update raises the multiplier back to 1 in 0.1 steps.
        m_bSlowResume = true;
    }

    /// <summary>
    /// 拾取金币效果
    /// </summary>
    public void Gold()
    {
    }

    /// <summary>
    /// 拾取磁铁
    /// </summary>
    public void Magnet()
    {
        
        // A pickup while the magnet is active neither restarts nor extends the three-second
        // window.
        if (!m_bMagnet)
        {
            m_bMagnet = true;
            m_nMagnetTime = 0.0f;

            //增大金币碰撞范围(磁铁吸取)
            for (int i = 0; i < m_Win.m_Scene.m_GoldList.Count; i++)
            {
                Item item = (Item)m_Win.m_Scene.m_GoldList[i];
                // Calls SetCollider(16f, false) on every gold item in the scene; UpdateMagnet
                // later calls SetCollider(1.6f, true) on the same list.
                item.SetCollider(16f, false);
            }

            m_MagnetEffect.SetActive(true);//打开吸取金币磁铁效果
            
        }

    }

    /// <summary>
    /// 金币自由状态
    /// </summary>
    public void UpdateMagnet(float nTime)
    { 
         if (m_bMagnet)
         {
            m_nMagnetTime += nTime;
            // The magnet lasts three seconds of updated time. The timer only advances while Update
            // runs its power-up block.
            if (m_nMagnetTime >= 3.0f)
            {
                m_bMagnet = false;
                m_MagnetEffect.SetActive(false);//关闭吸取金币磁铁效果

                //金币自由状态
                for (int i = 0; i < m_Win.m_Scene.m_GoldList.Count; i++)
                {
                    Item item = (Item)m_Win.m_Scene.m_GoldList[i];
                    item.SetCollider(1.6f, true);
                }
            }
         }
    }
    /// <summary>
    /// 使用道具启动加速计时时间倒计时
    /// </summary>
    /// <param name="nTime"></param>
    public void UpdateBeginAddSpeed(float nTime)
    {
        if (m_bBeginAddSpeedEnable)
        {
            m_nBeginAddSpeedTime += nTime;
            // The start boost lasts ITEM_ATTRIBUTE[2] seconds.
            if (m_nBeginAddSpeedTime >= Comm.ITEM_ATTRIBUTE[2])
            {
                // The engine sound is restored only if neither nitrogen nor a boost area is still
                // active, so overlapping boosts keep the boost sound playing.
                if (!m_bNitrogenEnable && !m_bAddSpeedArea)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 1f);
                }
                m_bBeginAddSpeedEnable = false;
                // Slot 1 is the same slot NitrogenEnable writes, so zeroing it here and
                // recomputing removes whatever value it currently holds.
                m_AddSpeed[1] = 0;
                Speed();
            }
        }
    }

    /// <summary>
    /// 到达终点改变速度
    /// </summary>
    /// <param name="nTime"></param>
    public void UpdateEndRuduceSpeed(float nTime)
    {
        if (m_bEndReduceSpeedEnable)
        {
            // Speed drops by one unit per call, which is per frame rather than per second. For
            // example, from 40 at 60 frames per second it reaches zero in about 0.67 s. The flag
            // clears at zero.
            m_nCurrentSpeed--;

            // The nitrogen flag is cleared on every braking frame; m_AddSpeed is left untouched
            // here.
            m_bNitrogenEnable = false;
            if (m_nCurrentSpeed <= 0)
            {
                m_nCurrentSpeed = 0;
                m_bEndReduceSpeedEnable = false;
            }

        }
    }

    /// <summary>
    /// 使用道具启动加速
    /// </summary>
    public void BeginAddSpeed()
    {
        if (!m_bBeginAddSpeedEnable)
        {
            m_bBeginAddSpeedEnable = true;
            SoundManger.playAnotherMusic(Comm.SOUND_ADD_SPEED, true, 1f);
            m_nBeginAddSpeedTime = 0.0f;
            // The boost starts just under base speed. Update then accelerates toward the new cap
            // at the m_nMotoBeginAddSpeed rate.
            m_nCurrentSpeed = m_nSpeed - 2;//增大比摩托速度慢一点              


            // Slot 1 is set to 2 and slot 0 cleared, so the cap becomes base + 4; for example,
            // base 30 gives a cap of 34.
            m_AddSpeed[1] = 2;
            m_AddSpeed[0] = 0;
            Speed();
        }
    }

       /// <summary>
    /// 氮气加速
    /// </summary>
    public void UpdateNitrogen(float nTime)
    { 
        if (m_bNitrogenEnable)
        {
            m_nNitrogenEnableTime += nTime;
            // Nitrogen lasts three seconds. The timer is reset only here, at expiry.
            if (m_nNitrogenEnableTime >= 3f)
            {
                if (!m_bAddSpeedArea && !m_bBeginAddSpeedEnable)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 1f);
                }
                m_nNitrogenEnableTime = 0;
                m_bNitrogenEnable = false;
                m_AddSpeed[1] = 0;
                Speed();
            }
        }
    }

    /// <summary>
    /// 启动氮气加速
    /// </summary>
    public void NitrogenEnable()
    {
        if (!m_bNitrogenEnable)
        {
            SoundManger.playAnotherMusic(Comm.SOUND_ADD_SPEED, true, 1f);
            m_bNitrogenEnable = true;
            // Nitrogen writes its bonus into slot 1, the same slot used by the start boost.
            m_AddSpeed[1] = Comm.ADDSPEED_AREAORNITROGEN[1];
            Speed();
        }
    }

    /// <summary>
    /// 启动加速区加速
    /// </summary>
    public void AddSpeedArea(int id)
    {
        if (!m_bAddSpeedArea)
        {
            SoundManger.playAnotherMusic(Comm.SOUND_ADD_SPEED, true, 1f);
            m_bAddSpeedArea = true;
            m_nAddSpeedAreaTime = 0;
            // The area bonus goes into slot 0 only long enough for Speed to fold it into the cap,
            // then slot 0 is zeroed. The cap keeps the bonus until the next Speed call, such as
            // when any boost expires. For example, base 30 with an area value of 10 gives a cap of
            // 50.
            m_AddSpeed[0] = Comm.ADDSPEED_AREAORNITROGEN[0];
            Speed();
            m_AddSpeed[0] = 0;
            // Counts this pickup under its item id in the scene's tally.
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }      
    }

    /// <summary>
    /// 加速区加速
    /// </summary>
    public void UpdateAddSpeedArea(float nTime)
    { 
        if (m_bAddSpeedArea)
        {
            m_nAddSpeedAreaTime += nTime;
            // A boost area lasts one second, after which the cap is recomputed without it.
            if (m_nAddSpeedAreaTime >= 1.0f)
            {
                if (!m_bNitrogenEnable && !m_bBeginAddSpeedEnable)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 1f);
                }
                m_bAddSpeedArea = false;
                m_AddSpeed[0] = 0;
                Speed();
            }
        }
    }

    /// <summary>
    /// 显示加速效果
    /// </summary>
    public void ShowAddSpeed()
    {
        // Visuals stay on while any of the three boost flags is set. Speed calls this method, so
        // every boost start or expiry refreshes them.
        if (m_bNitrogenEnable || m_bAddSpeedArea || m_bBeginAddSpeedEnable)
        {
            m_AddSpeedEffect.SetActive(true);
            m_ScreenEffect.SetActive(true);

        }
        else
        {
            m_AddSpeedEffect.SetActive(false);
            m_ScreenEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 碰撞到物体
    /// </summary>
    /// <param name="?"></param>
    public void Impact(GameObject obj, int id)
    {
        // Consecutive impacts with objects of the same name count once. The stored name is only
        // replaced when a differently named object is hit.
        if (obj.name == m_strLastHitName)
        {
            return;
        }
        m_strLastHitName = obj.name;

        SoundManger.playOneShot(Comm.MUSIC_HitBlocks, 0.7f);
        Vector3 vectorForce = Vector3.zero;
        float z = 40.0f;
        // The obstacle is pushed away from the bike's side and forward. If the bike's local x is
        // smaller, the push is (-5, 0, 40) in the obstacle's frame, otherwise (5, 0, 40); both are
        // multiplied by 30, giving for example (-150, 0, 1200).
        if (m_Obj.transform.localPosition.x - obj.transform.localPosition.x < 0)
        {
            vectorForce = obj.transform.TransformDirection(new Vector3(-5f, 0, z));
        }
        else
        {
            vectorForce = obj.transform.TransformDirection(new Vector3(5f, 0, z));
        }
        obj.rigidbody.AddForce(vectorForce * 30f);
        m_Win.m_Scene.m_MotoGetItems[id]++;//碰撞计数

        // Damage is the item template's HP value. A missing template yields 0, so SetHP only
        // refreshes the HP bar.
        ItemTemplate template = Client.GetInstance().m_ItemManager.GetTemplate(id);
        SetHP(template != null ? -template.m_nHp : 0);

        //碰撞火花特效
        m_SparksEffect.SetActive(false);
        // Deactivating and then reactivating the sparks restarts the effect even if it is still
        // playing from the previous hit.
        m_SparksEffect.SetActive(true);

    }

    /// <summary>
    /// 碰撞到初期缓冲区（到达成功隧道后固定血扣除）
    /// </summary>
    /// <param name="?"></param>
    public void Bump(int id)
    {
        SoundManger.playOneShot(Comm.MUSIC_HitBlocks, 0.7f);
        // Flag 4 subtracts 5 from the current speed, clamped to the 10 to 80 range. Unlike Impact,
        // this method deals no damage.
        SetCurrentSpeed(4);
        m_Win.m_Scene.m_MotoGetItems[id]++;
    }

    /// <summary>
    /// 扣减血量
    /// </summary>
    /// <param name="hp"></param>
    public void SetHP(int hp)
    {
        // Damage applies only outside the 0.5 s hit cooldown. A second hit inside that window is
        // dropped, along with its blood flash and vibration. Healing always applies, and zero only
        // refreshes the bar.
        if (hp < 0)
        {
            if (!m_bHpTime)
            {
                m_bHpTime = true;
                m_nHp += hp;
                m_Win.ShowBoold();
                Handheld.Vibrate();
            }
        }
        else if (hp > 0)
        {
            m_nHp += hp;
        }
        // HP is clamped to 0..m_nHpMax; for example, 3 HP with a 5-point hit becomes -2, which is
        // clamped to 0.
        if (m_nHp <= 0)
        {
            m_nHp = 0;
        }
        if (m_nHp >= m_nHpMax)
        {
            m_nHp = m_nHpMax;
        }

        // The bar shows the HP fraction; for example, 30 of 120 gives 0.25.
        m_Win.SetHpBar((float)m_nHp / (float)m_nHpMax);

        // Reaching zero requests death, but ChangeToDeath may open the revive window instead.
        if (m_nHp == 0)
        {
            ChangeToDeath();
        }
    }

    /// <summary>
    /// 赛场中将所使用过的特殊道具进行记录（0代表不吸取，1代表吸取）
    /// </summary>
    /// <param name="index"></param>
    public void SetThreePos(int index,int value)
    {
        // Indices outside 0..2 are ignored on write; the getter returns -1 for them.
        if (index < 0 || index > 2)
        {
            return;
        }

        m_ThreePos[index] = value;
    }

    /// <summary>
    /// 获取道具吸取情况
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetThreePos(int index)
    {
        if (index < 0 || index > 2)
        {
            return -1;
        }
        return m_ThreePos[index];
    }

    /// <summary>
    /// 开启护盾
    /// </summary>
    public void Shield()
    {
        // The shield lasts five seconds. A pickup while it is active does not extend it.
        if (!m_bShield)
        {
            m_bShield = true;
            m_nShieldTime = 0;

            m_ShieldEffect.SetActive(true);//开启护盾效果    
        }
    }

    /// <summary>
    /// 更新护盾
    /// </summary>
    public void UpdateShield(float nTime)
    {
        if (m_bShield)
        {
            m_nShieldTime += nTime;
            // When the shield expires, the bike becomes vulnerable to car hits again in
            // CollideCar.
            if (m_nShieldTime >= 5.0f)
            {
                m_bShield = false;

                m_ShieldEffect.SetActive(false);//关闭护盾
            }
        }
    }
    
    /// <summary>
    /// 碰撞车
    /// </summary>
    /// <param name="type"></param>
    public void CollideCar(int type,int index)
    {
        // Only types 1 to 4 and car ids 10000 to 10999 are handled. The car list index is the id
        // minus 10000; for example, 10003 maps to m_CarList[3].
        if (type < 1 || type > 4 || index < 10000 || index >= 11000)
        {
            return;
        }

        //如果开启了护盾
        if (m_bShield)
        {
            // With the shield active, the car is ejected, and the bike's speed and HP stay
            // unchanged.
            Car car = m_Win.m_Scene.m_CarList[index - 10000];
            car.ChangeToEject();
        }
        else
        {

            
            SoundManger.playOneShot(Comm.MUSIC_HitBox, 0.6F);
            if (type == 1)
            {
                // Front hit: speed is set to 20 by flag 2. The 5 damage and sparks apply only when
                // this car differs from the last one hit head-on, so staying in contact with the
                // same car hurts once.
                SetCurrentSpeed(2);
                if (m_nLastCollideCarIndex != index)
                {
                    m_nLastCollideCarIndex = index;
                    SetHP(-5);

                    //碰撞火花特效
                    m_SparksEffect.SetActive(false);
                    m_SparksEffect.SetActive(true);
                }
            }
            else if (type == 2)
            {
                SetCurrentSpeed(2);

                // Left-ray hit: the bike yaws 6° and takes 5 damage on each call. SetHP's 0.5 s
                // cooldown still limits how often that damage lands.
                m_Obj.transform.Rotate(0f, 6f, 0f);

                SetHP(-5);
            }
            else if (type == 3)
            {
                SetCurrentSpeed(2);

                // Right-ray hit: the bike yaws -6°. The rotation and damage mirror the left-ray
                // case.
                m_Obj.transform.Rotate(0f, -6f, 0f);
                SetHP(-5);
            }
            else if (type == 4)
            {
                // Rear hit: flag 3 adds 5 speed, capped at 80, and deals no damage.
                SetCurrentSpeed(3);
            }
        }
    }

    /// <summary>
    /// 挂接近战武器
    /// </summary>
    /// <param name="id"></param>
    public void AttachWeapon(int id)
    {
        //先删除原来的武器
        if (m_MotoWeapon1 != null)
        {
            // Previous weapons are destroyed first so that calling this again swaps weapons
            // instead of stacking copies.
            UnityEngine.Object.Destroy(m_MotoWeapon1);
            m_MotoWeapon1 = null;
        }
        if (m_MotoWeapon2 != null)
        {
            UnityEngine.Object.Destroy(m_MotoWeapon2);
            m_MotoWeapon2 = null;
        }
        if (m_MotoWeapon3 != null)
        {
            UnityEngine.Object.Destroy(m_MotoWeapon3);
            m_MotoWeapon3 = null;
        }
        //设置武器挂接点位置
        //安装铁棍d
        if (id == 18)
        {
            // Id 18 only repositions the second mount, because only one weapon copy is created for
            // it below.
            m_objWeapon2.transform.localPosition = new Vector3(-0.1071629f, -0.006191805f, 0.1208149f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(86.34842f, 130.7981f, -52.57166f);
            m_objWeapon2.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        // 安装狼牙棒
        if (id == 19)
        {
            // The per-id values are hand-tuned local offsets, angles and scales that fit each
            // weapon model to the hand and back mounts.
            m_objWeapon1.transform.localPosition = new Vector3(0.07280067f, -0.0324486f, 0.1501728f);
            m_objWeapon1.transform.localEulerAngles = new Vector3(-77.91757f, -81.19885f, -74.26431f);
            m_objWeapon1.transform.localScale = new Vector3(1f, 1.5f, 1f);
            m_objWeapon2.transform.localPosition = new Vector3(-0.05741867f, 0.006579156f, -0.1246074f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(83.89086f, 114.6448f, -91.34381f);
            m_objWeapon2.transform.localScale = new Vector3(1f, 1.5f, 1f);
            m_objWeapon3.transform.localPosition = new Vector3(-0.3597585f, -0.1585454f, -0.1196047f);
            m_objWeapon3.transform.localEulerAngles = new Vector3(4.396255f, 156.3315f, 98.33978f);
            m_objWeapon3.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // 安装霸王钢d
        if (id == 20)
        {
            m_objWeapon1.transform.localPosition = new Vector3(0.07280067f, -0.0324486f, 0.1501728f);
            m_objWeapon1.transform.localEulerAngles = new Vector3(19.78514f, -78.26971f, -87.14697f);
            m_objWeapon1.transform.localScale = new Vector3(1f, 2f, 1f);
            m_objWeapon2.transform.localPosition = new Vector3(-0.05741867f, 0.006579156f, -0.1246074f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(36.12486f, 84.69231f, -103.7477f);
            m_objWeapon2.transform.localScale = new Vector3(1f, 2f, 1f);
            m_objWeapon3.transform.localPosition = new Vector3(-0.3639261f, -0.1742577f, -0.0983618f);
            m_objWeapon3.transform.localEulerAngles = new Vector3(4.651283f, 154.64f, 90.96233f);
            m_objWeapon3.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        //安装道具----双截棍
        if (id == 27)
        {
            m_objWeapon1.transform.localPosition = new Vector3(0.001337086f, -0.006398161f, 0.1370614f);
            m_objWeapon1.transform.localEulerAngles = new Vector3(-19.72183f, -100.3929f, -82.21973f);
            m_objWeapon1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon2.transform.localPosition = new Vector3(-0.006337837f, -0.05324984f, -0.08115769f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(41.7377f, 49.61312f, -131.2238f);
            m_objWeapon2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon3.transform.localPosition = new Vector3(-0.4200973f, -0.1626927f, -0.2672453f);
            m_objWeapon3.transform.localEulerAngles = new Vector3(3.554509f, 140.7421f, 93.15228f);
            m_objWeapon3.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        //安装道具----利剑
        if (id == 28)
        {
            m_objWeapon1.transform.localPosition = new Vector3(0.07280067f, -0.0324486f, 0.1501728f);
            m_objWeapon1.transform.localEulerAngles = new Vector3(13.55029f, -69.91397f, -81.66687f);
            m_objWeapon1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon2.transform.localPosition = new Vector3(-0.05741867f, 0.006579156f, -0.1246074f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(22.57131f, 114.6923f, -103.7687f);
            m_objWeapon2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon3.transform.localPosition = new Vector3(-0.3f, -0.1742577f, -0.4f);
            m_objWeapon3.transform.localEulerAngles = new Vector3(4.651282f, 110.83f, 90.96233f);
            m_objWeapon3.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        //安装道具----光剑
        if (id == 29)
        {
            m_objWeapon1.transform.localPosition = new Vector3(0.006950086f, 0.02513764f, 0.1486427f);
            m_objWeapon1.transform.localEulerAngles = new Vector3(-53.71713f, -89.70068f, -95.73459f);
            m_objWeapon1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon2.transform.localPosition = new Vector3(-0.05741867f, 0.006579156f, -0.1246074f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(74.83414f, -8.052277f, 150.9921f);
            m_objWeapon2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon3.transform.localPosition = new Vector3(-0.4339619f, -0.1742598f, -0.1981482f);
            m_objWeapon3.transform.localEulerAngles = new Vector3(90f, 56.42702f, 0f);
            m_objWeapon3.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        //安装道具----流星锤
        if (id == 30)
        {
            m_objWeapon1.transform.localPosition = new Vector3(-0.07827114f, 0.00305683f, 0.184417f);
            m_objWeapon1.transform.localEulerAngles = new Vector3(4.052892f, -123.6054f, -96.43216f);
            m_objWeapon1.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon2.transform.localPosition = new Vector3(0.03199742f, -0.03614499f, -0.1846902f);
            m_objWeapon2.transform.localEulerAngles = new Vector3(13.41529f, 78.0394f, -107.2704f);
            m_objWeapon2.transform.localScale = new Vector3(1f, 1f, 1f);
            m_objWeapon3.transform.localPosition = new Vector3(-0.3538938f, -0.2437253f, -0.337401f);
            m_objWeapon3.transform.localEulerAngles = new Vector3(3.472461f, 142.2132f, 93.24244f);
            m_objWeapon3.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        //安装道具---- 其他
        if (id != 18 && id != 19 && id != 20 && id != 27 && id != 28 && id != 29 && id != 30)
        {
            // Ids without a tuned layout get identity transforms on all three mounts.
            m_objWeapon1.transform.localPosition = new Vector3(0, 0, 0);
            m_objWeapon1.transform.localEulerAngles = new Vector3(0, 0, 0);
            m_objWeapon1.transform.localScale = new Vector3(1, 1, 1);
            m_objWeapon2.transform.localPosition = new Vector3(0, 0, 0);
            m_objWeapon2.transform.localEulerAngles = new Vector3(0, 0, 0);
            m_objWeapon2.transform.localScale = new Vector3(1, 1, 1);
            m_objWeapon3.transform.localPosition = new Vector3(0, 0, 0);
            m_objWeapon3.transform.localEulerAngles = new Vector3(0, 0, 0);
            m_objWeapon3.transform.localScale = new Vector3(1, 1, 1);
        }

        // Id 18 skips the first-hand and back copies; all other ids get three instances of the
        // same mesh.
        if (id != 18)
        {
            //挂接左手武器
            GameObject RightModelWeapon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Perfabs/" + Client.GetInstance().m_ItemManager.GetTemplate(id).m_strMesh));
            // Each copy is parented to its mount and reset to identity, so the mount's tuned
            // transform alone sets its pose.
            if (RightModelWeapon != null)
            {
                if (m_objWeapon1 != null)
                {
                    RightModelWeapon.transform.parent = m_objWeapon1.transform;
                    // Keeps the text before the first '(', which removes the "(Clone)" suffix
                    // Instantiate adds; for example, "Sword(Clone)" becomes "Sword".
                    string[] strTempName = RightModelWeapon.transform.name.Split('(');
                    RightModelWeapon.transform.name = strTempName[0];
                    RightModelWeapon.transform.localPosition = new Vector3(0, 0, 0);
                    RightModelWeapon.transform.localEulerAngles = new Vector3(0, 0, 0);
                    RightModelWeapon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    // The weapon's BoxCollider is disabled, and the trail component is kept for
                    // the attack code. The hand copy starts hidden.
                    RightModelWeapon.transform.GetComponent<BoxCollider>().enabled = false;
                    m_meleeWeaponTrail1 = RightModelWeapon.GetComponent<MeleeWeaponTrail>();
                    RightModelWeapon.SetActive(false);
                    m_MotoWeapon1 = RightModelWeapon;
                }
            }
        }
        //挂接右手武器
        GameObject LeftModelWeapon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Perfabs/" + Client.GetInstance().m_ItemManager.GetTemplate(id).m_strMesh));
        if (LeftModelWeapon != null)
        {
            if (m_objWeapon2 != null)
            {
                LeftModelWeapon.transform.parent = m_objWeapon2.transform;
                string[] strTempName = LeftModelWeapon.transform.name.Split('(');
                LeftModelWeapon.transform.name = strTempName[0];
                LeftModelWeapon.transform.localPosition = new Vector3(0, 0, 0);
                LeftModelWeapon.transform.localEulerAngles = new Vector3(0, 0, 0);
                LeftModelWeapon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                LeftModelWeapon.transform.GetComponent<BoxCollider>().enabled = false;
                // For id 18, the single copy stays visible with no trail reference taken. For
                // other ids, the second-hand copy starts hidden, like the first.
                if (id != 18)
                {
                    m_meleeWeaponTrail2 = LeftModelWeapon.GetComponent<MeleeWeaponTrail>();
                    LeftModelWeapon.SetActive(false);
                }
                else
                    LeftModelWeapon.SetActive(true);

                m_MotoWeapon2 = LeftModelWeapon;
            }
        }

        //挂接背部武器
        if (id != 18)
        {
            // The back copy is neither hidden nor given a trail, so it stays visible on the mount.
            GameObject waistModelWeapon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Perfabs/" + Client.GetInstance().m_ItemManager.GetTemplate(id).m_strMesh));
            if (waistModelWeapon != null)
            {
                if (m_objWeapon3 != null)
                {
                    waistModelWeapon.transform.parent = m_objWeapon3.transform;
                    string[] strTempName = waistModelWeapon.transform.name.Split('(');
                    waistModelWeapon.transform.name = strTempName[0];
                    waistModelWeapon.transform.localPosition = new Vector3(0, 0, 0);
                    waistModelWeapon.transform.localEulerAngles = new Vector3(0, 0, 0);
                    waistModelWeapon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    waistModelWeapon.transform.GetComponent<BoxCollider>().enabled = false;
                    m_MotoWeapon3 = waistModelWeapon;
                }
            }
        }
    }

    #region 检测碰撞

    //获取高度y
    public float Ground()
    {
        // Probes the ground under the bike's current world position.
        return Ground(m_Obj.transform.position.x, m_Obj.transform.position.y, m_Obj.transform.position.z);
    }

    /// <summary>
    /// 探测目标对象高度y
    /// </summary>
    public float Ground(float nX, float nY, float nZ)
    {
        // The ray starts 16 units above the given point and reaches 100 down on the Ground layer.
        // For example, y = 2 covers 18 down to -82. If nothing is hit, the fixed height 1.5 is
        // returned instead.
        collectPos.Set(nX, nY + 16f, nZ);
        if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100f, (int)WindowLayer.Ground))
        {
            m_nHeight = m_Hit.point.y;
        }
        else
        {
            m_nHeight = 1.5f;
        }
        return m_nHeight;
    }

    /// <summary>
    /// 前方道路检测
    /// </summary>
    public int CheckCollect(out float nAngle)
    {

        // Both probes start 0.6 above the bike's root and look 3 units forward along its heading.
        collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.6f, m_Obj.transform.position.z);

        UnityEngine.Debug.DrawRay(collectPos, m_Obj.transform.forward * 3.0f);//前方测悬崖
        // Layers 10 and 11 are tested first and return 2, with angle = 90° minus the angle between
        // the surface normal and forward. For example, a normal at 120° to forward gives -30, and
        // a face-on wall (180°) gives -90.
        if (Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, 3.0f, (1 << 10) + (1 << 11)))//向前方探测
        {
            nAngle = -(Vector3.Angle(m_Hit.normal, m_Obj.transform.forward) - 90.0f);
            return 2;
        }

        // Layers 9 and 12 return 1, with the normal-to-forward angle plus 270; for example, a
        // face-on hit at 180° gives 450.
        if (Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, 3.0f, (1 << 9) + (1 << 12)))//障碍物
        {
            nAngle = Vector3.Angle(m_Hit.normal, m_Obj.transform.forward) + 270f;
            return 1;
        }
        // Returns 0 with angle 0 when neither probe hits.
        nAngle = 0.0f;
        return 0;
    }

    /// <summary>
    /// 比较两个物体方向上的距离,前两个点定义了方向,返回target到这条方向的延伸的距离
    /// </summary>
    public float Distance(Vector3 target, Vector3 a, Vector3 b)
    {
        // Vector3.Project treats a and b as vectors from the world origin, so the projection lies
        // on the line through the origin along b. The result is target's distance to that point.
        // The debug lines only appear in the editor's scene view.
        Vector3 project = Vector3.Project(a, b);//计算向量a在向量b上的投影,返回投影点
        float distance = (target - project).magnitude;
        UnityEngine.Debug.DrawLine(target, project, Color.yellow);
        UnityEngine.Debug.DrawLine(a, project, Color.white);
        UnityEngine.Debug.DrawLine(target, a, Color.red);
        UnityEngine.Debug.DrawLine(target, b, Color.green);
        return distance;
    }
        
    /// <summary>
    /// 计算此次路线的长度
    /// </summary>
    public void Rank(float d)
    {
        // RACE scenes skip distance tracking entirely, so m_nSceneDistance keeps its last value
        // there.
        if(m_Client.m_SceneWin.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.RACE)//血战模式不需要计算
        {
            return;
        }
        // Reads m_Hit from the ground raycast just made by the caller, so Rank has to run right
        // after a successful hit.
        if (m_LastHit != null)
        {
            // On entering a differently named road piece, the straight-line distance between the
            // two pieces' positions is added to the fixed total and the partial count restarts.
            // For example, a fixed total of 100 with pieces 12 apart becomes 112.
            if (m_LastHit.name != m_Hit.transform.name)
            {
                m_nFixedDistance += Vector3.Distance(m_Hit.transform.position, m_LastHit.position);
                m_LastHit = m_Hit.transform;
                m_nRoadCount++;
                m_nRankLength = 0;
            }
            // Scene distance = fixed total + distance moved on the current piece; for example, 112
            // + 0.8 = 112.8 after one 0.8 step.
            m_nRankLength += d;
            m_nSceneDistance = (m_nFixedDistance + m_nRankLength);

        }
        else
        {
            // The first call only records the piece; no distance is added.
            m_LastHit = m_Hit.transform;
        }
    }

    /// <summary>
    /// 前进(如果不包含udpate内部处理，nTimeCount则为秒)
    /// 如果为LineForward生成摩托循环行驶车道，需要添加隧道对象
    /// </summary>
    public void LineForward(float nTimeCount, float nHeight,bool bIsRank)
    {
        Vector3 cur = m_Obj.transform.position;
        // Step length = time × current speed × slow multiplier; for example, 0.02 × 40 × 1 = 0.8
        // units.
        float d = nTimeCount * m_nCurrentSpeed * m_nSlow;
        Vector3 pre = cur + m_Obj.transform.forward * d;

        // The ground probe starts 1.6 above the current height at the target x/z, so small rises
        // ahead are still found.
        collectPos.Set(pre.x, cur.y + 1.6f, pre.z);
        if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100f, (int)WindowLayer.Ground)
            && bIsRank)
        {
            Rank(d);
        }
        // The bike is set 0.5 above the hit point at the target x/z, whether or not ranking ran.
        m_Obj.transform.position = new Vector3(pre.x, m_Hit.point.y + 0.5f, pre.z);
    }

    /// <summary>
    /// 正常前行(方案2) 如果Rank添加了编辑器轨道基础上面一定增加对象Hit
    /// </summary>
    public void Forward(float nTimeCount)
    {
        Vector3 cur = m_Obj.transform.position;
        // Same step formula as LineForward, and the step also feeds the distance dial.
        float d = nTimeCount * m_nCurrentSpeed * m_nSlow;
        Vector3 pre = cur + m_Obj.transform.forward * d;

        //显示距离终点Distance_Circle仪表盘
        GetRoadLenght.Instance().SetFillAnount(d);

        collectPos.Set(pre.x, cur.y + 1.6f, pre.z);
        // When ground is found ahead, distance is ranked and the bike sits 0.1 above the surface.
        if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100f, (int)WindowLayer.Ground))//这里是surface层
        {

            Rank(d);
            m_Obj.transform.position = new Vector3(pre.x, m_Hit.point.y + 0.1f, pre.z);

        }
        else//碰到墙了
        {
            //在墙上旋转来寻找路线
            for (float r = 3f; r <= 90f; r += 3f)
            {
                // With no ground ahead, headings are tried at +3°, -3°, +6°, -6° and so on up to
                // ±90°, positive first at each step. The first angle with ground commits the turn,
                // the move and a flag-4 speed loss. If all 60 probes miss, the bike does not move
                // this frame.
                pre = cur + Quaternion.Euler(0f, r, 0f) * m_Obj.transform.rotation * Vector3.forward * d;
                collectPos.Set(pre.x, cur.y + 1.6f, pre.z);

                if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100.0f, (int)WindowLayer.Ground))
                {
                    Rank(d);

                    // 如果碰到运量变化方向,则减速-4
                    SetCurrentSpeed(4);

                    m_Obj.transform.Rotate(0f, r, 0f);
                    m_Obj.transform.position = new Vector3(pre.x, m_Hit.point.y + 0.1f, pre.z);
                    break;
                }


                //反方向
                pre = cur + Quaternion.Euler(0f, -1.0f * r, 0f) * m_Obj.transform.rotation * Vector3.forward * d;
                collectPos.Set(pre.x, cur.y + 1.6f, pre.z);
                if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100.0f, (int)WindowLayer.Ground))
                {
                    Rank(d);
                    // 如果碰到运量变化方向,则减速-4
                    SetCurrentSpeed(4);

                    m_Obj.transform.Rotate(0f, -r, 0f);
                    m_Obj.transform.position = new Vector3(pre.x, m_Hit.point.y + 0.1f, pre.z);
                    break;

                }
            }
        }
    }
    /// <summary>
    /// 计算二向量夹角
    /// </summary>
    /// <param name="vectorAim"></param>
    /// <returns></returns>
    public float AngleBetweenForward2Vector(Vector3 vectorAim)
    {
        // Height is ignored. When x > 0, the unsigned angle to forward is returned as is;
        // otherwise it is mirrored as 360 minus that angle. For example, aim (-1, 0, 0) with
        // forward (0, 0, 1) gives 360 - 90 = 270.
        vectorAim.y = 0.0f;
        float angle = 0.0f;
        if (vectorAim.x > 0)//在1 4象限
        {
            angle = Vector3.Angle(m_Obj.transform.forward, vectorAim);
        }
        else
        {
            angle = 360.0f - Vector3.Angle(m_Obj.transform.forward, vectorAim);
        }
        return angle;
    }
    /// <summary>
    /// 近战攻击射线检测左手(若单纯使用RayPos._Left则比较麻烦;比如有时出现射线部分检测不到Landy的情况)
    /// </summary>
    /// <returns></returns>
    public AiMotoDeath CheckLeftAttack()
    {
        AiMotoDeath result = null;
        // The first ray runs 1.1 units left from RayPos on the Hit layer. If it finds no enemy, a
        // second ray is cast from the body.
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);

        if (Physics.Raycast(collectPos, m_RayPosObj.transform.right * -1, out m_Hit, 1.1f, (int)WindowLayer.Hit))//检测左边是否有物体
        {
            // Hit object names must parse as integers, or int.Parse throws. Ids 5000 to 9999 map
            // to m_AiMotoDeathList[id - 5000]; for example, "5002" gives entry 2.
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 5000 && index < 10000)//只检测敌方摩托车
            {
                result = m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
            }
        }

        if (result == null)
        {
            // The fallback ray starts 1 above the root and 1 unit back along world z, not along
            // the bike's own axis.
            collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 1f, m_Obj.transform.position.z - 1f);

            if (Physics.Raycast(collectPos, m_Obj.transform.right * -1, out m_Hit, 1.1f, (int)WindowLayer.Hit))//检测左边是否有物体
            {
                int index = int.Parse(m_Hit.transform.gameObject.name);
                if (index >= 5000 && index < 10000)//只检测敌方摩托车
                {
                    result = m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 近战攻击射线检测右手(若单纯使用RayPos._Right则比较麻烦;比如有时出现射线部分检测不到Landy的情况)
    /// </summary>
    /// <returns></returns>
    public AiMotoDeath CheckRightAttack()
    {
        AiMotoDeath result = null;
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        
        if (Physics.Raycast(collectPos, m_RayPosObj.transform.right, out m_Hit, 1.1f, (int)WindowLayer.Hit))//检测右边是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 5000 && index < 10000)//只检测敌方摩托车
            {
                result = m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
            }
        }

        if (result == null)
        {
            // The right-side fallback is raised by 1 with no z offset.
            collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 1f, m_Obj.transform.position.z);

            if (Physics.Raycast(collectPos, m_Obj.transform.right, out m_Hit, 1.1f, (int)WindowLayer.Hit))//检测右边是否有物体
            {
                int index = int.Parse(m_Hit.transform.gameObject.name);
                if (index >= 5000 && index < 10000)//只检测敌方摩托车
                {
                    result = m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 近战攻击射线检测前方
    /// </summary>
    /// <returns></returns>
    public AiMotoDeath CheckForwardAttack()
    {
        // Only a 1-unit forward ray from RayPos is used, with the same 5000 to 9999 id mapping.
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);

        if (Physics.Raycast(collectPos, m_RayPosObj.transform.forward, out m_Hit, 1f, (int)WindowLayer.Hit))//检测前方是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 5000 && index < 10000)//只检测敌方摩托车
            {
                return m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
            }
        }

        return null;
    }

    /// <summary>
    /// 投掷攻击射线检测
    /// </summary>
    /// <param name="nDistance">投掷攻击射线检测距离</param>
    /// <returns></returns>
    public AiMotoDeath CheckForwardAttack(float nDistance)
    {
        // 从摩托座椅后方往前面发射RayPos,会被座椅挡住，故调整为Obj对象
        collectPos.Set(m_Obj.transform.position.x,
                       m_Obj.transform.position.y + 0.1f,
                       m_Obj.transform.position.z);

        //摩托前方20米点，转屏幕坐标后转UI坐标
        Vector3 worldPos = m_Obj.transform.position + m_Obj.transform.forward * 20f;
        // Projects the point 20 units ahead through the main camera to the screen, then through
        // the UI camera back to world space with z = 0. The aim sprite is shown there on every
        // call.
        Vector3 screenPos = m_Client.m_Camera.WorldToScreenPoint(worldPos);
        Vector3 uiWorldPos = m_Client.m_UiCamera.ScreenToWorldPoint(screenPos);
        uiWorldPos.z = 0f;
        m_Win.m_AimSprte.gameObject.SetActive(true);
        m_Win.m_AimSprte.transform.position = uiWorldPos;

        Debug.DrawRay(collectPos, m_Obj.transform.forward * nDistance, Color.white);//瞄准线检测

        // A hit counts only if the enemy is more than 3 units away, so enemies closer than that
        // are never thrown at.
        if (Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, nDistance, (int)WindowLayer.Hit))//检测前方是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            UnityEngine.Debug.Log("投掷攻击射线检测碰撞对象索引:" + index);
            if (index >= 5000 && index < 10000)//只检测敌方摩托车
            {
                float dis = Vector3.Distance(m_Hit.transform.position, m_Obj.transform.position);
                UnityEngine.Debug.Log("投掷攻击射线检测碰撞对象距离:" + dis);
                if (dis > 3f)
                {
                    return m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 检测左边电流道具
    /// </summary>
    /// <returns></returns>
    public AiMotoDeath CheckLeftRear()
    {
        // The tail probes reach 16 units to either side, much farther than the 1.1-unit melee
        // rays.
        collectPos.Set(m_RayPosObj_Tail.transform.position.x, m_RayPosObj_Tail.transform.position.y, m_RayPosObj_Tail.transform.position.z);

        if (Physics.Raycast(collectPos, m_RayPosObj_Tail.transform.right * -1, out m_Hit, 16f, (int)WindowLayer.Hit))//检测左边是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 5000 && index < 10000)//只检测敌方摩托车
            {
                return m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
            }
        }

        return null;
    }

    /// <summary>
    /// 检测右边电流道具
    /// </summary>
    /// <returns></returns>
    public AiMotoDeath CheckRightRear()
    {
        collectPos.Set(m_RayPosObj_Tail.transform.position.x, m_RayPosObj_Tail.transform.position.y, m_RayPosObj_Tail.transform.position.z);

        if (Physics.Raycast(collectPos, m_RayPosObj_Tail.transform.right, out m_Hit, 16f, (int)WindowLayer.Hit))//检测右边是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 5000 && index < 10000)//只检测敌方摩托车
            {
                return m_Win.m_Scene.m_AiMotoDeathList[index - 5000];
            }
        }

        return null;
    }

    /// <summary>
    /// 摩托检测射线
    /// </summary>
    /// <returns></returns>
    public Item CheckItem()
    {
        //采集物
        collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.5f, m_Obj.transform.position.z);
        // Layer 14 is probed 3.6 units ahead from 0.5 above the root. Ids below 10000 map to
        // m_ItemList[id - 100]; for example, "105" gives entry 5, which is collected with this
        // moto's index.
        if (Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, 3.6f, 1 << 14))
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index < 10000)//选中物块信息（索引）
            {
                Item item = m_Win.m_Scene.m_ItemList[index - 100];
                item.Collect(m_nIndex);
            }           
        } 
        return null;
    }

    /// <summary>
    /// 与场景中车辆的碰撞
    /// </summary>
    public void CheckCar()
    {
        // Four layer-14 rays check for scene cars (ids of 10000 and up): front at 1 unit, then
        // left, right and rear at 0.8. They report collision types 1, 2, 3 and 4 in that order.
        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        if (Physics.Raycast(collectPos, m_RayPosObj.transform.forward, out m_Hit, 1f, 1 << 14))//检测前方是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 10000)
            {
                CollideCar(1, index);
            }
        }

        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        if (Physics.Raycast(collectPos, m_Obj.transform.right * -1, out m_Hit, 0.8f, 1 << 14))//检测左边是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 10000)
            {
                CollideCar(2, index);
            }
        }

        collectPos.Set(m_RayPosObj.transform.position.x, m_RayPosObj.transform.position.y, m_RayPosObj.transform.position.z);
        if (Physics.Raycast(collectPos, m_Obj.transform.right, out m_Hit, 0.8f, 1 << 14))//检测右边是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 10000)
            {
                CollideCar(3, index);
            }
        }

        collectPos.Set(m_RayPosObj_Tail.transform.position.x, m_RayPosObj_Tail.transform.position.y, m_RayPosObj_Tail.transform.position.z);
        Debug.DrawRay(collectPos,m_RayPosObj_Tail.transform.forward * -0.8f, Color.red);
        // The rear probe runs backward from the tail point, opposite its forward axis.
        if (Physics.Raycast(collectPos, -m_RayPosObj_Tail.transform.forward, out m_Hit, 0.8f, 1 << 14))//检测领域后面射线是否有物体
        {
            int index = int.Parse(m_Hit.transform.gameObject.name);
            if (index >= 10000)
            {
                CollideCar(4, index);
            }
        }
    }

    /// <summary>
    /// 碰撞效果(根据flag参数进行对应配置)
    /// </summary>
    public void SetCurrentSpeed(int flag)
    {
        // Flag 1 subtracts 2, flag 2 sets 20, flag 3 adds 5 and flag 4 subtracts 5. Any other flag
        // changes nothing before the clamp.
        if (flag == 1) // 车和车碰撞(速度减2)
        {
            m_nCurrentSpeed -= 2;
        }
        else if (flag == 2) // 碰撞场景中车(速度20)
        {
            m_nCurrentSpeed = 20;
        }
        else if (flag == 3) // 碰撞场景中车,但盾不为0(速度+5)
        {
            m_nCurrentSpeed += 5;
        }
        else if (flag == 4) //碰撞到初期缓冲区(速度扣减-5)
        {
            m_nCurrentSpeed -= 5;
        }
        // The result is clamped to 10 to 80; for example, 78 + 5 becomes 80, and 12 - 5 becomes
        // 10.
        if (m_nCurrentSpeed >= 80)//速度小于80
        {
            m_nCurrentSpeed = 80;
        }
        //加个小限制（后续缓冲区碰撞扣除后速度不会低于10）
        if (m_nCurrentSpeed <= 10f)
        {
            m_nCurrentSpeed = 10f;
        }
    }

    /// <summary>
    /// 起点半圈
    /// </summary>
    public void DestinationBegin(int id)
    {
        // The start marker arms the lap. The end marker counts a lap only when armed, so repeated
        // crossings of either marker cannot double count.
        if (!m_bDestinationBegin)
        {
            m_bDestinationBegin = true;
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    /// <summary>
    /// 终点半圈
    /// </summary>
    public void DestinationEnd(int id)
    {
        if (m_bDestinationBegin)
        {
            m_bDestinationBegin = false;
            m_nMotoCircleCount++;
            // The race ends when the lap count equals the scene's required laps.
            if (m_nMotoCircleCount == m_Win.m_Scene.m_Template.m_nCircle_Count)
            {
                //单人赛模式
                if (m_Win.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
                {
                    // In MATCH mode, the rank is one plus the position of the value 8, equal to
                    // m_nIndex's default, in the finish order. For example, 8 at slot 2 gives rank
                    // 3. If 8 is absent, m_nRank is left unchanged.
                    for (int i = 0; i < m_Win.m_Scene.m_MotoEndRank.Length; i++)
                    {
                        if (m_Win.m_Scene.m_MotoEndRank[i] == 8)
                        {
                            m_Win.m_Scene.m_nRank = i + 1;
                            break;
                        }
                    }
                }
                m_Win.UpdateSceneInfo();
                m_Win.m_Scene.DebugPrint();
                // The braking flag is set before the scene switches to its end state, and Update
                // brings the bike to a stop.
                m_bEndReduceSpeedEnable = true;
                m_Win.m_Scene.ChangeToEnd();
            }else
            {
                // For an unfinished race, the lap UI is shown and the end marker is tallied under
                // its id.
                m_Client.m_SceneWin.ShowSceneCircle();
                m_Win.m_Scene.m_MotoGetItems[id]++;
            }
        }
    }

    #endregion

    #region 摩托状态机响应函数

    /// <summary>
    /// 切换到 空闲状态
    /// </summary>
    public bool ChangeToNone()
    {
        // The None and Create transitions are unconditional and always return true.
        m_StateMachine.ChangeState(m_StateNone);
        return true;
    }

    /// <summary>
    /// 切换到 创建状态
    /// </summary>
    public bool ChangeToCreate()
    {
        m_StateMachine.ChangeState(m_StateCreate);
        return true;
    }

    /// <summary>
    /// 切换到 死亡状态
    /// </summary>
    public void ChangeToDeath()
    {
        // Further death requests are ignored once the death state is reached.
        if (m_eStatus == MyMotoState.STATUS.DEATH)
        {
           return;
        }

        //死亡关闭氮气加速
        if (m_bNitrogenEnable)
        {
            m_bNitrogenEnable = false;
            m_AddSpeed[1] = 0;
            Speed();
        }

        //死亡获取一次复活机会
        if (m_Client.m_SceneWin.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.BATTLE || m_Client.m_SceneWin.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.RACE)
        {
            if (!m_bRevive)
            {
                m_bRevive = true;
                m_Client.m_SceneWin.m_bIsPase = true;
                m_Client.m_ReviveWin.Init(0);
                return;
            }
        }
        m_StateMachine.ChangeState(m_StateDeath);
    }

    

    /// <summary>
    /// 切换到 复位状态
    /// </summary>
    public void ChangeToReset()
    {
        // Reset, Ready and None switch unconditionally, even from death.
        m_StateMachine.ChangeState(m_StateReset);
    }

    /// <summary>
    /// 切换到 准备状态
    /// </summary>
    public void ChangeToReady()
    {
        m_StateMachine.ChangeState(m_StateReady);
    }

    /// <summary>
    /// 切换到 停止状态
    /// </summary>
    public void ChangeToStop()
    {
        // Re-entering Stop is skipped when the bike is already stopped.
        if (m_eStatus != MyMotoState.STATUS.STOP)
        {
            m_StateMachine.ChangeState(m_StateStop);
        }
    }

    /// <summary>
    /// 切换到 走 状态
    /// </summary>
    public void ChangeToWalk()
    {
        // Walking cannot interrupt any of the three jumps or death, and is skipped when already
        // walking.
        if (m_eStatus != MyMotoState.STATUS.WALK
         && m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateWalk);
        }
    }

    /// <summary>
    /// 切换到 左走 状态
    /// </summary>
    public void ChangeToMoveLeft()
    {
        // Lateral moves cannot interrupt jumps or death.
        if (m_eStatus != MyMotoState.STATUS.MOVE_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateMoveLeft);
        }
    }

    /// <summary>
    /// 切换到 右走 状态
    /// </summary>
    public void ChangeToMoveRight()
    {
        if (m_eStatus != MyMotoState.STATUS.MOVE_RIGHT
         && m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateMoveRight);
        }
    }

    /// <summary>
    /// 切换到 循轨前进 状态
    /// </summary>
    public void ChangeToLineWalk()
    {
        if (m_eStatus != MyMotoState.STATUS.LINE_WALK
         && m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateLineWalk);
        }
    }

    /// <summary>
    /// 切换到 循轨左移 状态
    /// </summary>
    public void ChangeToLineMoveLeft()
    {
        if (m_eStatus != MyMotoState.STATUS.LINE_MOVE_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            // Records left as 0 before entering the track-following left move.
            m_nLastDir = 0;
            m_StateMachine.ChangeState(m_StateLineMoveLeft);
        }
    }

    /// <summary>
    /// 切换到 循轨右移 状态
    /// </summary>
    public void ChangeToLineMoveRight()
    {
        if (m_eStatus != MyMotoState.STATUS.LINE_MOVE_RIGHT
         && m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            // Records right as 1 before entering the track-following right move.
            m_nLastDir = 1;
            m_StateMachine.ChangeState(m_StateLineMoveRight);
        }
    }

    /// <summary>
    /// 切换到 左跳走 状态
    /// </summary>
    public void ChangeToJumpLeft(int id)
    {
        // A jump only blocks re-entering the same jump and death, so a left jump can be replaced
        // by a forward or right jump. Each accepted jump is tallied under the trigger's id.
        if (m_eStatus != MyMotoState.STATUS.JUMP_LEFT
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateJumpLeft);
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    /// <summary>
    /// 切换到 右跳走 状态
    /// </summary>
    public void ChangeToJumpRight(int id)
    {
        if (m_eStatus != MyMotoState.STATUS.JUMP_RIGHT
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateJumpRight);
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    /// <summary>
    /// 切换到 前跳走 状态
    /// </summary>
    public void ChangeToJump(int id)
    {
        if (m_eStatus != MyMotoState.STATUS.JUMP
         && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateJump);
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    #endregion

    #region 摩托攻击状态机处理

    /// <summary>
    /// 切换到  左攻击 状态机
    /// </summary>
    public void ChangeToSecondAttackLeft()
    {
        // Attack transitions are skipped when the machine is already in that attack, so a held
        // input does not restart it.
        if (m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_LEFT)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackLeft);
        }
    }

    /// <summary>
    /// 切换到  右攻击 状态机
    /// </summary>
    public void ChangeToSecondAttackRight()
    {
        if (m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_RIGHT)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackRight);
        }
    }

    /// <summary>
    /// 切换到  前攻击 状态机
    /// </summary>
    public void ChangeToSecondAttackForward()
    {
        if (m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_FORWARD)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackForward);
        }
    }

    /// <summary>
    /// 切换到  投掷攻击 状态机
    /// </summary>
    public void ChangeToSecondAttackMissile()
    {
        if (m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_MISSILE)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAttackMissile);
        }
    }

    /// <summary>
    /// 切换到 待机中 状态机
    /// </summary>
    public void ChangeToSecondIdle()
    {
        // Idle is entered unconditionally, even when already idle.
        m_StateSecondMachine.ChangeState(m_StateSecondIdle);
    }

    #endregion

}
