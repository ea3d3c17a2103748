/*
 * Runs two guided tutorials: in-race steps 0..6 and menu steps 30..38. Other UI registers buttons
 * under step keys with RegistListen. For each step, the tutorial clones the registered button
 * above its own overlay, enlarges it, points the finger sprite at it and opens the dialog window.
 * After a short delay it rewires the clone so a click advances the step. In a race, Begin starts
 * Logic polling; Logic waits until the player's z passes the step's threshold, then pauses the
 * scene and runs Tutoring, and ClickCB resumes. In the menu, SetMainTutorial chains the button's
 * own handler onto the clone, and ClickMainCB moves on or closes. InitGame or InitMain must run
 * first because they create m_Dic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//新手教程类
public class UITutorial : MonoBehaviour {

    /// <summary>
    /// This is the full-screen overlay. In race steps without a cloned button, SetEvent makes it
    /// the click target.
    /// </summary>
    public GameObject BtnBgObj;
    public GameObject Finger;
    private GameObject m_targetObj;
    private GameObject m_targetRightObj;
    /// <summary>
    /// Holds the current step: 0..7 in a race and 30..38 in the menu. It is used as the key into
    /// m_Dic and as the index into m_text and m_stamps. Subtracting TUTORIAL_BUYMOTO_EVENT gives
    /// the index into m_maintext and m_Info.
    /// </summary>
    public int m_StepCount;
    /// <summary>
    /// Indexes the finger position in m_posArray. Each Copy increments it, whichever tutorial is
    /// running. Awake restores it from PlayerPrefs, and neither InitGame nor InitMain resets it.
    /// </summary>
    private int m_PosIndex;
    /// <summary>
    /// Holds the registered menu button's original onClick. SetMainEvent adds it to the clone so
    /// the clone still performs the button's own action.
    /// </summary>
    private UIGameEvent.VoidDelegate m_MainEvent;
    State m_state;
    /// <summary>
    /// Maps step keys to registered buttons. It stays null until InitGame or InitMain creates it.
    /// </summary>
    Dictionary<int, GameObject> m_Dic;

    /// <summary>
    /// Finger positions, used strictly in order as m_PosIndex advances.
    /// </summary>
    Vector3[] m_posArray = new Vector3[]{   new Vector3( 110, -130, 0 ),
                                            new Vector3( 379, -160, 0 ),
                                            new Vector3( -213, -119, 0 ),
                                            new Vector3( -320, 180, 0 ),
                                            new Vector3( 110, -130, 0 ),
                                            new Vector3( 360, -130, 0 ),
                                            new Vector3( -170, -140, 0 ),
                                            new Vector3( 240, -140, 0 ),
                                            new Vector3( -296, 75, 0 ),
                                            new Vector3( 20, -100, 0 ) };

    /// <summary>
    /// Logic starts step n once the moto's z is at least m_stamps[n]; for example, step 1 begins at
    /// z ≥ 444.
    /// </summary>
    float[] m_stamps = new float[]{ 108f, 444f, 452f, 700f,
                                    898f, 906f, 1384f, 100000f};
    string[] m_text = new string[]{ "按住下侧左右方向按钮，向左右转向", 
                                    "获取氮气可以自主加速", 
                                    "点击下侧加速按钮使用氮气加速", 
                                    "接近对手对其发起攻击",
                                    "获取导弹后可以自主发射攻击对手",
                                    "点击下侧导弹按钮发射导弹",
                                    "获取医疗包可以恢复生命"};
    /// <summary>
    /// Menu dialog texts, indexed by step minus 30. For example, step 38 reads entry 8.
    /// </summary>
    string[] m_maintext = new string[]{ "购买摩托",
                                    "进入武器界面，购买武器", 
                                    "点击购买按钮，购买武器，购买后会自动装备上哦", 
                                    "返回主界面，是时候开始游戏了",
                                    "体验暴力摩托",
                                    string.Empty,
                                    "点击强化，进入升级界面",
                                    "点击升级，强化属性",
                                    "恭喜您完成教程"};

    //dir,width,pos
    Info[] m_Info = new Info[]{ new Info(1, 300, new Vector3(-25, 0, 0)),
                                new Info(1, 446, new Vector3(-25, 0, 0)),
                                new Info(1, 446, new Vector3(-25, 200, 0)),
                                new Info(1, 446, new Vector3(-25, 0, 0)),
                                new Info(1, 300, new Vector3(-25, 0, 0)),
                                new Info(1, 446, new Vector3(-25, 0, 0)),
                                new Info(1, 446, new Vector3(-25, 0, 0)),
                                new Info(1, 446, new Vector3(-25, 200, 0)),
    };

    /// <summary>
    /// Describes the dialog layout for one menu step, at the same index as m_maintext. Dir goes to
    /// SetPanelVisibility, SetText and SetFrameSize; Width goes to SetFrameSize; Pos goes to
    /// SetPos.
    /// </summary>
    public struct Info
    {
        public int Dir;
        public Vector3 Pos;
        public int Width;
        public Info( int dir, int width, Vector3 pos )
        {
            Dir = dir;
            Width = width;
            Pos = pos;
        }
    }

    /// <summary>
    /// The race keys 0..7 are the same values m_StepCount takes in a race. Right-rotate uses key 20
    /// so it can be registered alongside left-rotate for step 0.
    /// </summary>
    public const int TUTORIAL_LEFTROTATE_EVENT = 0;
    public const int TUTORIAL_RIGHTROTATE_EVENT = 20;
    public const int TUTORIAL_NITROGENGET_EVENT = 1;
    public const int TUTORIAL_NITROGENUSE_EVENT = 2;
    public const int TUTORIAL_NPC_EVENT = 3;
    public const int TUTORIAL_MISSILEGET_EVENT = 4;
    public const int TUTORIAL_MISSILEUSE_EVENT = 5;
    public const int TUTORIAL_MEDICAL_EVENT = 6;
    public const int TUTORIAL_ENDGAMING_EVENT = 7;

    public const int TUTORIAL_BUYMOTO_EVENT = 30;
    public const int TUTORIAL_GOTOWEAPON_EVENT = 31;
    public const int TUTORIAL_EQUINWEAPON_EVENT = 32;
    public const int TUTORIAL_BACKMAIN_EVENT = 33;
    public const int TUTORIAL_GOTOGAME_EVENT = 34;
    public const int TUTORIAL_END_EVENT = 35;
    public const int TUTORIAL_GOTOUPDATE_EVENT = 36;
    public const int TUTORIAL_UPDATE_EVENT = 37;
    public const int TUTORIAL_ENDALL_EVENT = 38;
    Client m_Client;

    void Awake()
    {
        gameObject.SetActive( false );
        // A fresh install, with no saved value, starts the menu tutorial at 30.
        m_StepCount = PlayerPrefs.GetInt( "moto_tutroial", TUTORIAL_BUYMOTO_EVENT );
        m_PosIndex = PlayerPrefs.GetInt( "moto_tutroial_pos",0 );
        m_Client = Client.GetInstance();
        BtnBgObj = transform.Find( "BtnBgObj" ).gameObject;
        Finger = transform.Find( "Finger" ).gameObject;
    }

    public void InitGame()
    {
        // InitGame only acts in a guide-type level while IsTutorial is not 1. Begin and Stop apply
        // the same check.
        if( Client.GetInstance().m_nPlayerBase.IsTutorial == 1 
            || Client.GetInstance().m_SceneWin.m_nLevelItem.m_nTemplate.m_nType != (int)SceneState.TYPE.GUILD)
        {
            return;
        }
        // Activating the object lets Unity run Awake if it has not run yet. Otherwise Awake would
        // run later and overwrite the step reset on the next line with the saved menu step.
        gameObject.SetActive( true );
        m_StepCount = 0;
        m_state = State.InActive;
        BtnBgObj.SetActive( false );
        m_Dic = new Dictionary<int, GameObject>();
        gameObject.SetActive( false );
        // Cancelling here stops any Logic polling left over from an earlier race.
        CancelInvoke( "Logic" );
    }
    public void InitMain()
    {
        // A non-null m_Dic means InitMain or InitGame has already run. In that case the dictionary
        // and step are kept as they are.
        if( m_Dic != null )
        {
            return;
        }
        m_Dic = new Dictionary<int, GameObject>();
        gameObject.SetActive( true );
        BtnBgObj.SetActive( false );
        m_StepCount = PlayerPrefs.GetInt( "moto_tutroial", TUTORIAL_BUYMOTO_EVENT );
    }

    public void SetMainTutorial( int index )
    {
        // Once IsTutorialUpdate is 1, the menu tutorial is over and the call is ignored.
        if( Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 1 )
        {
            return;
        }
        BtnBgObj.SetActive( true );
        // Converts the step to an array index; for example, step 32 gives index 2 for both the
        // text and the layout.
        int mainIndex = m_StepCount - TUTORIAL_BUYMOTO_EVENT;
        OpenDialogWin( m_maintext[mainIndex], m_Info[mainIndex].Pos, m_Info[mainIndex].Dir );
        Client.GetInstance().m_DialogWin.SetFrameSize( m_Info[mainIndex].Dir, m_Info[mainIndex].Width );
        // The original handler is captured before Copy runs. The key must already be registered,
        // or the dictionary lookup throws.
        m_MainEvent = m_Dic[index].GetComponent<UIGameEvent>().onClick;
        
        Copy( m_Dic[index] );
        // The step is advanced before the clone is clicked, so ClickMainCB sees the next step.
        m_StepCount++;
        StartCoroutine( SetMainEvent( 0.1f ) );
    }

    public void Begin()
    {
        if( Client.GetInstance().m_nPlayerBase.IsTutorial == 1 
            || Client.GetInstance().m_SceneWin.m_nLevelItem.m_nTemplate.m_nType != (int)SceneState.TYPE.GUILD)
        {
            return;
        }
        // The repeat period is the frame time when Begin is called, so Logic polls about once per
        // frame.
        InvokeRepeating( "Logic", 0, Time.deltaTime );
        gameObject.SetActive( true );
    }

    public void Stop()
    {
        if( Client.GetInstance().m_nPlayerBase.IsTutorial == 1 
            || Client.GetInstance().m_SceneWin.m_nLevelItem.m_nTemplate.m_nType != (int)SceneState.TYPE.GUILD)
        {
            return;
        }
        CancelInvoke( "Logic" );
        // Stop empties the dictionary but leaves it non-null.
        m_Dic.Clear();
    }
    public void RegistListen( int key, GameObject obj )
    {
        // Dictionary.Add throws if the key is already registered, so each step key can be
        // registered only once between resets.
        m_Dic.Add( key,obj );
    }

    enum State
    {
        Active,
        InActive,
        Idle,
    }
    /// <summary>
    /// Logic cycles InActive → Active → Idle. InActive waits for the z threshold, Active runs
    /// Tutoring exactly once, and Idle waits for ClickCB, which advances the step and returns to
    /// InActive. For example, at step 1, reaching z 444 shows that step; the click moves to step 2,
    /// which then waits for z 452.
    /// </summary>
    void Logic()
    {
        switch( m_state )
        {
        case State.Active:
            Tutoring( m_Dic[m_StepCount] );
            m_state = State.Idle;
            break;
        case State.InActive:
            if (m_Client.m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position.z >= m_stamps[m_StepCount])
            {
                m_state = State.Active;
            }
            break;
        case State.Idle:
            break;
        default:
            break;
        }
    }

    void Tutoring( GameObject obj )
    {
        // The scene stays paused until ClickCB clears this flag.
        Client.GetInstance().m_SceneWin.m_bIsPase = true;
        switch( m_StepCount )
        {
        case 0:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            Client.GetInstance().m_DialogWin.SetFrameSize( 1, 446 );
            // Step 0 teaches both turn directions. The right-turn button is cloned inline rather
            // than through Copy, so the finger is placed only once.
            Copy( obj );

            //复制右转按钮
            m_targetRightObj = Instantiate( m_Dic[TUTORIAL_RIGHTROTATE_EVENT] ) as GameObject;
            m_targetRightObj.transform.parent = m_Dic[TUTORIAL_RIGHTROTATE_EVENT].transform.parent;
            m_targetRightObj.transform.position = m_Dic[TUTORIAL_RIGHTROTATE_EVENT].transform.position;
            m_targetRightObj.transform.rotation = m_Dic[TUTORIAL_RIGHTROTATE_EVENT].transform.rotation;
            m_targetRightObj.transform.localScale = m_Dic[TUTORIAL_RIGHTROTATE_EVENT].transform.localScale;
            m_targetRightObj.transform.parent = gameObject.transform;
            // Raising every widget's depth by one draws the clone in front of the original button.
            foreach( UIWidget item in m_targetRightObj.GetComponentsInChildren<UIWidget>( true ) )
            {
                ++item.depth;
            }

            TweenScale ts = m_targetRightObj.AddComponent<TweenScale>();
            ts.from = Vector3.one;
            ts.to = new Vector3( 1.3f, 1.3f, 1.3f );
            // PingPong keeps the right-turn clone pulsing. Copy's tween on the other clone has no
            // style set.
            ts.style = UITweener.Style.PingPong;
            ts.PlayForward();

            break;
        case 1:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            // Steps 1, 3, 4 and 6 create no clone, so the overlay is the only click target. Each
            // of them also moves the moto to a fixed spot with zero rotation and sets the camera
            // type.
            BtnBgObj.SetActive( true );


            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.rotation = Quaternion.identity;
            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position = new Vector3( 995f, Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position.y, 440f );
            Client.GetInstance().m_SceneWin.m_Scene.SetCameraType( 6, 0 );

            break;
        case 2:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            Copy( obj );

            break;
        case 3:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            BtnBgObj.SetActive( true );


            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.rotation = Quaternion.identity;
            // Step 3 places the moto relative to the scene object at that path rather than at
            // fixed coordinates.
            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position = GameObject.Find( "Map/5000" ).transform.position + new Vector3( 1f, 0, -8f );
            Client.GetInstance().m_SceneWin.m_Scene.SetCameraType( 6, 0 );
            
            break;
        case 4:
            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.rotation = Quaternion.identity;
            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position = new Vector3( 994f, Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position.y, 896f );
            Client.GetInstance().m_SceneWin.m_Scene.SetCameraType( 6, 0 );
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            BtnBgObj.SetActive( true );
            
            break;
        case 5:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            Copy( obj );

            break;
        case 6:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            BtnBgObj.SetActive( true );
            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.rotation = Quaternion.identity;
            Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position = new Vector3( 994f, Client.GetInstance().m_SceneWin.m_Scene.m_MyMoto.m_Obj.transform.position.y, 1380f );
            Client.GetInstance().m_SceneWin.m_Scene.SetCameraType( 6, 0 );
            break;
        default:
            OpenDialogWin( m_text[m_StepCount], new Vector3( 100, 160, 0 ) );
            Copy( obj );

            break;
        }

        // Click handling is attached only after 0.5 s, so clicks made before then do not advance
        // the step.
        StartCoroutine( SetEvent( 0.5f ) );
    }

    /// <summary>
    /// The same dir value selects both the visible panel and the text slot. Race steps use the
    /// default of 1.
    /// </summary>
    void OpenDialogWin( string text, Vector3 pos, int dir = 1 )
    {
        Client.GetInstance().m_DialogWin.SetObjActive( true );
        Client.GetInstance().m_DialogWin.SetPos( pos );
        Client.GetInstance().m_DialogWin.SetPanelVisibility( dir );
        Client.GetInstance().m_DialogWin.SetText( dir, text );
    }

    public void Copy( GameObject obj )
    {
        m_targetObj = Instantiate( obj ) as GameObject;
        // Parenting the clone under the original's parent first lets it copy the original's
        // transform. It is then moved under this object, and setting transform.parent keeps its
        // world position.
        m_targetObj.transform.parent = obj.transform.parent;
        m_targetObj.transform.position = obj.transform.position;
        m_targetObj.transform.rotation = obj.transform.rotation;
        m_targetObj.transform.localScale = obj.transform.localScale;
        m_targetObj.transform.parent = gameObject.transform;
        Finger.SetActive( true );
        Finger.transform.localPosition = m_posArray[m_PosIndex];
        // Indices 3 and 8 are the only positions with positive y. There the finger is left
        // unflipped; everywhere else it is flipped vertically.
        if( m_PosIndex == 3 || m_PosIndex == 8 )
        {
            Finger.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        }
        else
        {
            Finger.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
        }
        m_PosIndex++;
        foreach( UIWidget item in m_targetObj.GetComponentsInChildren<UIWidget>( true ) )
        {
            ++item.depth;
        }

        TweenScale ts = m_targetObj.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = new Vector3( 1.3f, 1.3f, 1.3f );
        ts.PlayForward();
        BtnBgObj.SetActive( true );
    }

    IEnumerator SetEvent( float time )
    {
        yield return new WaitForSeconds( time );
        // Each handler is assigned with =, so the clones and the overlay lose their original
        // actions. ClickCB performs those actions itself where a step needs them.
        BtnBgObj.GetComponent<UIGameEvent>().onClick = ClickCB;
        if( m_targetObj != null || m_targetRightObj != null )
        {
            UIGameEvent tempEvent = m_targetObj.GetComponentInChildren<UIGameEvent>();
            if( tempEvent != null )
                tempEvent.onClick = ClickCB;
            if( m_targetRightObj != null )
            {
                UIGameEvent tempEvent2 = m_targetRightObj.GetComponentInChildren<UIGameEvent>();
                if( tempEvent2 != null )
                    tempEvent2.onClick = ClickCB;
            }
        }
    }

    IEnumerator SetMainEvent( float time )
    {
        yield return new WaitForSeconds( time );
        if( m_targetObj != null )
        {
            UIGameEvent tempEvent = m_targetObj.GetComponentInChildren<UIGameEvent>();
            if( tempEvent != null )
            {
                if( m_MainEvent != null )
                {
                    // Here += is used, so the clone runs the original button's action first and
                    // then ClickMainCB.
                    tempEvent.onClick += m_MainEvent;
                }
                tempEvent.onClick += ClickMainCB;

            }
        }
    }

    /// <summary>
    /// Because the clone's own handler was replaced, the nitrogen step and the missile step trigger
    /// their game actions here. For example, a click during step 2 enables nitrogen and consumes
    /// one charge.
    /// </summary>
    void ClickCB( GameObject obj, int index )
    {
        Destroy( m_targetObj );
        //进入下一步判断
        if( m_StepCount == TUTORIAL_NITROGENUSE_EVENT )
        {
            //使用氮气
            m_Client.m_SceneWin.m_Scene.m_MyMoto.NitrogenEnable();
            m_Client.m_SceneWin.m_Scene.SetNitrogenCount( -1, 0 );
        }
        else if( m_StepCount == TUTORIAL_MISSILEUSE_EVENT )
        {
            m_Client.m_SceneWin.m_Scene.m_MyMoto.ChangeToSecondAttackMissile();
        }
        m_StepCount++;
        BtnBgObj.SetActive( false );
        Finger.SetActive( false );
        Client.GetInstance().m_SceneWin.m_bIsPase = false;
        Client.GetInstance().m_DialogWin.SetObjActive( false );
        m_state = State.InActive;
        if( m_targetRightObj != null )
        {
            Destroy( m_targetRightObj );
            m_targetRightObj = null;
        }
        // The click on step 6 raises the count to 7, which ends the race tutorial: polling stops
        // and the registered buttons are dropped.
        if( m_StepCount > 6)
        {
            m_targetObj = null;
            m_Dic.Clear();
            CancelInvoke( "Logic" );
            BtnBgObj.SetActive( false );
        }
    }

    void ClickMainCB( GameObject obj, int index )
    {
        BtnBgObj.SetActive( false );
        Finger.SetActive( false );
        Client.GetInstance().m_DialogWin.SetObjActive( false );
        Destroy( m_targetObj );
        //进入下一步判断
        if( m_StepCount == TUTORIAL_EQUINWEAPON_EVENT ||
            m_StepCount == TUTORIAL_GOTOGAME_EVENT ||
            m_StepCount == TUTORIAL_UPDATE_EVENT
            )
            return;
        if( m_StepCount == TUTORIAL_END_EVENT )
        {
            Close( null, 1 );
        }
        else if( m_StepCount == TUTORIAL_ENDALL_EVENT )
        {
            // The last step shows the final text (index 8) and leaves the overlay as the only way
            // to close. It also saves IsTutorialUpdate = 1, so SetMainTutorial is ignored from
            // then on.
            BtnBgObj.SetActive( true );
            BtnBgObj.GetComponent<UIGameEvent>().onClick = Close;
            OpenDialogWin( m_maintext[m_StepCount - TUTORIAL_BUYMOTO_EVENT], new Vector3( 0, 200, 0 ), 1 );
            Client.GetInstance().m_nPlayerBase.IsTutorialUpdate = 1;
            PlayerPrefs.SetInt( "moto_tutroialupdate_index", Client.GetInstance().m_nPlayerBase.IsTutorialUpdate );
        }
        else
            SetMainTutorial( m_StepCount );
    }

    /// <summary>
    /// The parameters are unused; the signature only matches the click delegate so this can be
    /// assigned to onClick.
    /// </summary>
    void Close( GameObject obj, int index )
    {
        m_StepCount = 0;
        Client.GetInstance().m_DialogWin.SetObjActive( false );
        gameObject.SetActive( false );
    }
}
