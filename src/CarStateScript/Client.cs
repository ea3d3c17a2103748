/*
 * Acts as the global game hub on one scene object, which other code such as Car reaches through
 * GetInstance. Awake sets app-wide settings and finds the scene root. Start depends on that root:
 * it locates the cameras and the UI anchor, builds the template managers and player data, and
 * loads the UI windows. Screen switches go through the Show methods, which remove the current
 * script component, swap the current window prefab under the UI anchor and add the new script by
 * name. Update watches for a double Escape press and counts frames per second.
 */
using System;
using UnityEngine;
using System.Collections;

public class Client : MonoBehaviour
{
  //全局主游戏
  public RunSdk                   m_RunSdk;

  //单例static变量
  private static Client           m_Instance;
  //全局main摄像机 
  public Camera                   m_Camera;
  //UI摄像机
  public Camera                   m_UiCamera;
  //UI包
  public GameObject               m_UiAnchor;
  //摄像机、屏幕、UI比例转换
  public float                    m_nRatio;
  //Scene场景摄像机
  public Camera                   m_SceneCamera;
  //随机数种子
  public System.Random            m_Random;
	
  //3D场景物体根节点, 全局变量, 静态子类
  public GameObject               m_SceneRoot;
  //地形与物件
  public GameObject               m_MapObj;
  //平行光
  public Light                    m_DirectionalLight;
  //获取的左侧坐标
  public float                    m_nLeft;
  //获取的顶部坐标
  public float                    m_nTop;
  //捕获返回键
  public float                    m_nEscape;
  /// <summary>
  /// Counts Escape presses seen within the current 1.5-second window, while m_nEscape holds the
  /// time elapsed in that window.
  /// </summary>
  public int                      m_nEscapeCount;
  //当前window
  public GameObject               m_CurrentWindow;
  //当前脚本名称
  public string                   m_strCurrentScriptName;
  //MainWin脚本
  public MainWin                  m_MainWin;
  //SceneWin脚本
  public SceneWin                 m_SceneWin;
  //PromptWin
  public PromptWin                m_PromptWin;
  //公共脚本
  public UIPublicWin              m_PublicWin;
  //选择地图脚本
  public UiMapWin                 m_MapWin;
  //选择摩托车脚本
  public MotoChangeWin            m_MotoChangeWin;
  //购买道具脚本
  public UiBuyItemWin             m_BuyItemWin;
  //loading脚本
  public GameObject               m_LoadWin;
  //属性脚本
  public UIProperty               m_PropertyWin;
  //武器脚本
  public UIWeapon                 m_WeaponWin;
  //对话框
  public UiDialog                 m_DialogWin;
  //新手教程
  public UITutorial               m_Tutorial;
  //复活界面
  public UIRevive                 m_ReviveWin;

	//公路信息
  public RoadTemplateManager      m_RoadTemplateManager;
	//道具信息
	public ItemTemplateManager      m_ItemManager;
	//摩托车数据
	public MotoTemplateManager      m_MotoTemplateManager;
  //抽奖数据
  public GiftTemplateManager      m_GiftTemplateManager;


	//金币数
	public int                      m_nGoldCount;
	//导弹数
	public int                      m_nNitrogenCount;
	//当前公路index
	public int                      m_nCurrentMapIndex;
  //当前我的摩托车数据
  public PlayerBase               m_nPlayerBase;
  //fps计时变量
  private float                   m_fLastTime;
  
  /// <summary>
  /// Holds the number of frames counted in the last full real-time second; m_nCount is the running
  /// count for the current one.
  /// </summary>
  public int                      m_nFPS;
  public int                      m_nCount;

  //构造函数
  private Client()
  {
    // Unity creates the component, so this constructor only seeds the shared random source.
    m_Random = new System.Random();
  }

  public void Awake()
  {
    Application.runInBackground = true;
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    Application.targetFrameRate = 30;

    // 物件根节点
    m_SceneRoot = GameObject.Find("Scene Root");

  }

  void Start()
  {
    //查找 设置main摄像机
    m_Camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    // The main camera rig starts hidden.
    m_Camera.transform.parent.gameObject.SetActive(false);

    //获取平行光
    m_DirectionalLight = m_SceneRoot.transform.Find("Directional light").GetComponent<Light>();

    //查找 缩放比例
    GameObject uiRoot = GameObject.Find("UI Root");
    UIRoot root = uiRoot.GetComponent<UIRoot>();
    // Ratio of UI units to pixels. With activeHeight 640 on a 1280-pixel-high screen it is 0.5, so
    // a 720-pixel-wide screen gives m_nLeft of -180 and m_nTop of 1280 × 0.28 × 0.5 = 179.2.
    m_nRatio = (float)root.activeHeight / (float)Screen.height;
    // 设置左坐标
    m_nLeft = -Screen.width * 0.5f * m_nRatio;
    // 设置顶坐标
    m_nTop = (Screen.height * 0.5f - Screen.height * 0.22f) * m_nRatio;

    // 获取UIroot锚点
    m_UiAnchor = GameObject.Find("Anchor");
    m_UiCamera = GameObject.Find("Camera").GetComponent<Camera>();

    //全局脚本加载
    m_RoadTemplateManager = new RoadTemplateManager();
    m_RoadTemplateManager.Create();

    m_ItemManager = new ItemTemplateManager();
    m_ItemManager.Create();

    m_MotoTemplateManager = new MotoTemplateManager();
    m_MotoTemplateManager.Create();

    m_GiftTemplateManager = new GiftTemplateManager();
    m_GiftTemplateManager.Create();

    m_nPlayerBase = new PlayerBase();
    m_nPlayerBase.Init();

    // The loading window must exist before SetLoadingWindow runs, since that method reads
    // m_LoadWin; passing 0 hides it.
    m_LoadWin = LoadWindow("LoadPanel");
    SetLoadingWindow(0);

    //公正脚本
    LoadWindow("UIPublicPanel");
    //对话框
    LoadWindow("DialogPanel");

    AddOtherScript("UIPublicWin");
    AddOtherScript("UiDialog");

    //弹出窗口
    LoadWindow("PromptWin");
    AddOtherScript("PromptWin");

    // 加载默认window
    ShowWindow("MainPanel");
    // Records MainWin as the current script so that the first Show call can remove it.
    AddScript("MainWin");

    //新手教程
    m_Tutorial = LoadWindow("TutorialPanel").GetComponent<UITutorial>();


    //对话框
    LoadWindow("DialogPanel");
    AddOtherScript("UiDialog");

    //复活界面
    m_ReviveWin = LoadWindow("RevivePanel").GetComponent<UIRevive>();
  }


  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      m_nEscapeCount++;
    }
    // The first press opens a 1.5-second window. A second press inside it asks the SDK to exit and
    // shows the exit dialog when that call returns 0; otherwise the window expires and the count
    // resets.
    if(m_nEscapeCount > 0)
    {
      m_nEscape += Time.deltaTime;
      if (m_nEscape < 1.5f)
      {
        if(m_nEscapeCount >= 2)
        {
          if (m_RunSdk.ExitGame() == 0)
          {
            m_PublicWin.ShowExitWin();
          }
          m_nEscapeCount = 0;
          m_nEscape = 0;
        }
      }
      else
      {
        m_nEscape = 0;
        m_nEscapeCount = 0;
      }
    }

    //fps统计
    m_nCount++;
    // Once per real-time second, the frame count is published as m_nFPS and restarted.
    if (Time.realtimeSinceStartup - m_fLastTime >= 1)
    {
      m_fLastTime = Time.realtimeSinceStartup;
      m_nFPS = m_nCount;
      m_nCount = 0;
    }
  }
  void OnApplicationQuit()
  {
  }

  /* necessary functions */
  // 获取单例
  public static Client GetInstance() {
    // Unity's object test treats a destroyed instance as missing, so the lookup runs again. If it
    // fails, null is returned after logging.
    if (!m_Instance) {
      m_Instance = FindObjectOfType(typeof(Client)) as Client;
      if (!m_Instance) {
        Debug.LogError("Main单例失败");
      }
    }
    return m_Instance;
  }

  // 加载/替换当前脚本
  public void AddScript(string strName) {
    m_strCurrentScriptName = strName;
    // The component type is chosen by name at runtime and remembered, so RemoveScript can drop it
    // on the next screen switch.
    m_UiAnchor.AddComponent(strName);
  }
  // 加载其他脚本
  public void AddOtherScript(string strName) {
    m_UiAnchor.AddComponent(strName);
  }

  // 卸载当前脚本
  public void RemoveScript(string strName) {
    if (strName != string.Empty) {
      Destroy(m_UiAnchor.GetComponent(strName));
    }
  }
	
  // 加载window
  public GameObject LoadWindow(string name) {
    GameObject objWinRes = Resources.Load ("Windows/" + name) as GameObject;
    GameObject objWin = UnityEngine.Object.Instantiate (objWinRes) as GameObject;
    // 更改预制体名称
    objWin.name = name;

    // The instance keeps the prefab name so UnloadWindow can find it by name. It is then parented
    // to the UI anchor with a zeroed position and unit scale.
    objWin.transform.parent = m_UiAnchor.transform;
    objWin.transform.localPosition = new Vector3(0, 0, 0);
    objWin.transform.localScale = new Vector3(1, 1, 1);
    
    return objWin;
  }

  // 卸载window
  public void UnloadWindow(string name) {
    GameObject obj = GameObject.Find(name);
    if(obj != null)
    {
      NGUITools.Destroy(obj);
    }
    obj = null;
  }

  // 加载window
  public void ShowWindow(string name) {
    if(m_CurrentWindow != null)
    {
      // The old window is hidden at once before being destroyed, then replaced by the new one.
      m_CurrentWindow.SetActive(false);
      NGUITools.Destroy(m_CurrentWindow);
    }
    m_CurrentWindow = LoadWindow(name);
  }

  // 加载mainpanel
  public void ShowMainWindow() {
    // Each Show method follows the same order: drop the current script component, swap the window,
    // then add and record the new script.
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("MainPanel");
    AddScript("MainWin");
  }
  // 加载MapPanel
  public void ShowMapWindow() {
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("MapPanel");
    AddScript("UiMapWin");
  }
  // 加载MotoChangerPanel
  public void ShowMotoChangerWindow() {
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("MotoChangePanel");
    AddScript("MotoChangeWin");
  }
  // 加载BuyItemPanel
  public void ShowBuyItemWindow() {
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("BuyItemPanel");
    AddScript("UiBuyItemWin");
  }
  // 加载SceneWin
  public void ShowBattleWindow() {
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("SceneWin");
    AddScript("SceneWin");
  }
  // 加载PropertyWin
  public void ShowPorpertyWindow() {
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("PropertyPanel");
    AddScript("UIProperty");
  }
  // 加载WeaponWin
  public void ShowWeaponWindow() {
    RemoveScript(m_strCurrentScriptName);
    ShowWindow("WeaponPanel");
    AddScript("UIWeapon");
  }
  // 设置loading界面
  public void SetLoadingWindow(int show, string name = "", int mode = 0) {
    // show 0 hides the loader and any other value shows it; only 2 also shows the detail panel.
    m_LoadWin.SetActive(show != 0);
    GameObject minObj = m_LoadWin.transform.Find("Panel1").gameObject;
    minObj.SetActive(show == 2);
    minObj.transform.Find("name").GetComponent<UILabel>().text = name;

    string strTips = string.Empty;
    // Integer Range excludes 100, so values run from 1 to 99. Values 70 to 99 pick the first tip
    // (30 values), 40 to 69 the second (30), and 1 to 39 the third (39).
    int nRandom = UnityEngine.Random.Range(1, 100);
    if(nRandom >= 70)
    {
      strTips = "注意：刷机、恢复出厂设置或卸载游戏将导致游戏数据被清除，请及时备份。";
    }
    else if(nRandom >= 40 && nRandom < 70)
    {
      strTips = "注意：关卡中拾取到的导弹只能在本关卡中使用。";
    }
    else
    {
      strTips = "注意：装备武器和道具可以更轻松地赢得比赛。";
    }
    minObj.transform.Find("Tips").GetComponent<UILabel>().text = strTips;
    string strName = string.Empty;
    string strContent = string.Empty;
    // The mode selects the title and goal text. A mode that matches none leaves both empty and
    // leaves the goal label as it was.
    if (mode == (int)SceneState.TYPE.MATCH)
    {
			strName = "经典竞速";
			strContent = "以最快速度甩开对手到达终点！";
      minObj.transform.Find("targetTxt").gameObject.SetActive(true);
    } 
		else if (mode == (int)SceneState.TYPE.BATTLE)
		{
			strName = "生存模式";
			strContent = "比赛结束前击败足够多的对手！";
      minObj.transform.Find("targetTxt").gameObject.SetActive(true);
		}
		else if (mode == (int)SceneState.TYPE.RACE)
		{
			strName = "障碍模式";
			strContent = "以最短的时间躲避赛道上的所有障碍到达终点！";
      minObj.transform.Find("targetTxt").gameObject.SetActive(true);
		}    
    else if(mode == (int)SceneState.TYPE.GUILD)
    {
      strName = "新手教程";
      strContent = string.Empty;
      minObj.transform.Find("targetTxt").gameObject.SetActive(false);
    }
    minObj.transform.Find("mode").GetComponent<UILabel>().text = strName;

    minObj.transform.Find("content").GetComponent<UILabel>().text = strContent;
  }

  /// <summary>
  /// 震动屏幕
  /// </summary>
  public void ScreenVibration()
  {
    // iTween shakes the UI anchor by up to 20 units vertically in local space over 0.3 seconds.
    Hashtable ht = new Hashtable();
    Vector3 amount = new Vector3(0, 20, 0);
    ht.Add("amount", amount);
    ht.Add("easeType", iTween.EaseType.easeInOutQuad);
    ht.Add("time", 0.30f);
    ht.Add("islocal", true);
    iTween.ShakePosition(m_UiAnchor, ht);
  }

  void OnGUI()
  {
  }
}
