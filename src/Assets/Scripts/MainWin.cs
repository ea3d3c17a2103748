/*
 * Drives the main menu panel: a singleton client holds shared player data and other windows, and
 * this component registers itself there in Awake. Start finds child widgets under "MainPanel",
 * picks which motorbike to show, wires button callbacks and hides the sub-panels, so the lookups
 * must come before ShowMoto and WindEvent. ShowMoto rebuilds the 3D preview and the start or
 * unlock button from a MotoItem's state. The purchase, start and gift handlers edit the player
 * data, save it and hand gift templates to the public window for display.
 */
using UnityEngine;

public class MainWin : MonoBehaviour {

	//全局对象
	public Client m_Client;

	//主界面对象
	public GameObject m_Win;
	
	//屏幕显示左坐标
	public float m_nLeft;
	//屏幕显示上坐标
	public float m_nTop;
	
	//摩托显示节点
	public GameObject m_MotoNodeObj;
	//当前摩托索引
	public int m_nCurrentMotoIndex;
	//开始按钮
	public GameObject m_StarBtn;
	//购买按钮
	public GameObject m_LockBtn;

	//设置界面
	public GameObject m_SetWin;
	//关于界面
	public GameObject m_AboutWin;
	//帮助界面
	public GameObject m_HelpWin;
	
	//礼包对象
	public GameObject m_GiftObj;
	//礼包模版
	public GiftTemplate m_nGiftTemplate;
	//当前礼包类型
	public int m_nGiftType;
	//新手礼包
	public int m_nNewGiftID = 5;
	//欢乐礼包
	public int m_nHappyGiftID = 6;

	//更多游戏按钮
	public GameObject m_MoreGameObj;

	public UILabel m_MotoDes;
	
	public GameObject m_PorpertyObj;
	public	GameObject m_WeaponObj;

	void Awake(){
		
		m_Client = Client.GetInstance();
		m_Client.m_MainWin = this;

		//计算屏幕坐标
		m_nLeft = - Screen.width * 0.5f * m_Client.m_nRatio;
		m_nTop = (Screen.height * 0.5f - Screen.height * 0.22f) * m_Client.m_nRatio;
	}

	// Use this for initialization
	void Start () {
		m_Win = GameObject.Find("MainPanel");
		
		//开始按钮
		m_StarBtn = m_Win.transform.Find("start").gameObject;
		//设置对象
		m_SetWin = m_Win.transform.Find("SetPanel").gameObject;
		//礼包对象
		m_GiftObj = m_Win.transform.Find("gift").gameObject;
		//关于界面
		m_AboutWin = m_Win.transform.Find("AboutPanel").gameObject;
		//更多游戏按钮
		m_MoreGameObj = m_Win.transform.Find("more").gameObject;
		//帮助界面
		m_HelpWin = m_Win.transform.Find("HelpPanel").gameObject;

		//摩托说明
		m_MotoDes = m_Win.transform.Find("MotoDes").GetComponent<UILabel>();

		//购买摩托按钮
		m_LockBtn = m_Win.transform.Find("lock").gameObject;
		
		m_PorpertyObj = m_Win.transform.Find("Property").gameObject;
		m_WeaponObj = m_Win.transform.Find("Weapon").gameObject;
		//显示返回按钮
		m_Client.m_PublicWin.ShowReturnBtn();

		//得到摩托显示节点
		m_MotoNodeObj = m_Win.transform.Find("moto").gameObject;
		// Begins from the saved index; when IsTutorial is 1 this is replaced by a choice that
		// checks items 3, 2, 1 and 0 in that order and takes the index paired with the first one
		// whose state is nonzero.
		m_nCurrentMotoIndex = m_Client.m_nPlayerBase.m_nCurrentMotoIndex;
		//显示摩托
		if (m_Client.m_nPlayerBase.IsTutorial == 1)
		{
			//检查当前可用摩托
			if (m_Client.m_nPlayerBase.m_lMotoItems[3].m_nState != 0)
			{
				m_nCurrentMotoIndex = 3;
			}
			else if (m_Client.m_nPlayerBase.m_lMotoItems[2].m_nState != 0){
				m_nCurrentMotoIndex = 3;
			}
			else if (m_Client.m_nPlayerBase.m_lMotoItems[1].m_nState != 0)
			{
				m_nCurrentMotoIndex = 2;
			}
			else if (m_Client.m_nPlayerBase.m_lMotoItems[0].m_nState != 0)
			{
				// When only item 0 is unlocked, the index depends on IsTutorialUpdate: 0 gives 0,
				// any other value gives 1.
				if (m_Client.m_nPlayerBase.IsTutorialUpdate == 0)
					m_nCurrentMotoIndex = 0;
				else
					m_nCurrentMotoIndex = 1;
			}
			else
			{
				m_nCurrentMotoIndex = 0;
			}
		}
		// Must run after the button and label lookups above, because ShowMoto toggles m_StarBtn
		// and m_LockBtn and writes m_MotoDes.
		ShowMoto(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);


		//判断是否显示更多游戏
		if(m_Client.m_RunSdk.GetMoreGame() > 0)
		{
			m_MoreGameObj.SetActive(true);
		}else{
			m_MoreGameObj.SetActive(false);
		}

		//注册事件
		WindEvent();
		//显示关于界面信息
		ShowAboutInfo();
		
		//关闭设置界面
		m_SetWin.SetActive(false);
		//关闭关于界面
		m_AboutWin.SetActive(false);
		//关闭帮助界面
		m_HelpWin.SetActive(false);
		//关闭礼包
		m_GiftObj.SetActive(false);
		
		
		// Tutorial wiring runs only while IsTutorialUpdate is 0, and the branch is chosen by the
		// tutorial's current step; each branch registers the widgets that the step will point at.
		if (Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0)
		{
			m_PorpertyObj.transform.Find("hand").gameObject.SetActive(false);
			if (Client.GetInstance().m_Tutorial.m_StepCount == UITutorial.TUTORIAL_BUYMOTO_EVENT)
			{
				Client.GetInstance().m_Tutorial.InitMain();
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_BUYMOTO_EVENT, m_LockBtn);
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_GOTOWEAPON_EVENT, m_WeaponObj);
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_BACKMAIN_EVENT, Client.GetInstance().m_PublicWin.m_ReturnBtn);
			}
			else if (Client.GetInstance().m_Tutorial.m_StepCount == UITutorial.TUTORIAL_ENDGAMING_EVENT)
			{
				// For the end-of-game step, the tutorial progress is written to PlayerPrefs first,
				// then the step is moved on to the upgrade step and the background click handler
				// is cleared.
				PlayerPrefs.SetInt("moto_tutroial", UITutorial.TUTORIAL_ENDGAMING_EVENT);
				PlayerPrefs.SetInt("moto_tutroial_pos", 8);
				Client.GetInstance().m_Tutorial.InitMain();
				Client.GetInstance().m_Tutorial.m_StepCount = UITutorial.TUTORIAL_GOTOUPDATE_EVENT;
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_GOTOUPDATE_EVENT, m_PorpertyObj);
				Client.GetInstance().m_Tutorial.BtnBgObj.GetComponent<UIGameEvent>().onClick = null;
				Client.GetInstance().m_Tutorial.SetMainTutorial(UITutorial.TUTORIAL_GOTOUPDATE_EVENT);
			}
            else if (Client.GetInstance().m_Tutorial.m_StepCount == UITutorial.TUTORIAL_GOTOWEAPON_EVENT)
            {
				Client.GetInstance().m_Tutorial.InitMain();
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_GOTOWEAPON_EVENT, m_WeaponObj);
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_BACKMAIN_EVENT, Client.GetInstance().m_PublicWin.m_ReturnBtn);
				Client.GetInstance().m_Tutorial.SetMainTutorial(UITutorial.TUTORIAL_GOTOWEAPON_EVENT);

			}
			else if (Client.GetInstance().m_Tutorial.m_StepCount == UITutorial.TUTORIAL_GOTOGAME_EVENT)
			{
				Client.GetInstance().m_Tutorial.InitMain();
				Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_GOTOGAME_EVENT, m_StarBtn); 
				Client.GetInstance().m_Tutorial.SetMainTutorial(UITutorial.TUTORIAL_GOTOGAME_EVENT);
            }

		}

	}
	/// <summary>
	/// Binds each button's UIGameEvent.onClick; Music and Sound share one handler and are told
	/// apart by m_nIndex 0 and 1.
	/// </summary>
	private void WindEvent(){
		
		//开始按钮
		m_Win.transform.Find("start").GetComponent<UIGameEvent>().onClick = Main_StartBt_Event;
		//购买游戏
		m_Win.transform.Find("lock").GetComponent<UIGameEvent>().onClick = Main_BuyBt_Event;
		//设置界面
		m_Win.transform.Find("set").GetComponent<UIGameEvent>().onClick = Main_SetBt_Event;
		//商店界面
		m_Win.transform.Find("shop").GetComponent<UIGameEvent>().onClick = Main_ShoBt_Event;
		//更多游戏按钮
		m_MoreGameObj.GetComponent<UIGameEvent>().onClick = Main_MoreBt_Event;
		//后一辆
		m_Win.transform.Find("back").GetComponent<UIGameEvent>().onClick = Main_BackBt_Event;
		//前一辆
		m_Win.transform.Find("font").GetComponent<UIGameEvent>().onClick = Main_FrontBt_Event;
		
		//属性
		m_PorpertyObj.GetComponent<UIGameEvent>().onClick = Main_Porperty_Event;
		//武器
		m_WeaponObj.GetComponent<UIGameEvent>().onClick = Main_Weapon_Event;
		//关闭关于界面
		m_AboutWin.transform.Find("about").Find("Close").GetComponent<UIGameEvent>().onClick = About_CloseBt_Event;
		//设置界面按钮
		UIGameEvent uiEvent = null;
		//音乐
		uiEvent = m_SetWin.transform.Find("set").Find("Music").GetComponent<UIGameEvent>();
		uiEvent.onClick = SetPanel_SetBt_Event;
		uiEvent.m_nIndex = 0;
		//声音
		uiEvent = m_SetWin.transform.Find("set").Find("Sound").GetComponent<UIGameEvent>();	
		uiEvent.onClick = SetPanel_SetBt_Event;
		uiEvent.m_nIndex = 1;

		//礼包按钮
		m_GiftObj.GetComponent<UIGameEvent>().onClick = Main_ShowGiftBt_Event;
		
		//关闭帮助界面
		m_HelpWin.transform.Find("help").Find("Close").GetComponent<UIGameEvent>().onClick = Help_CloseBt_Event;
	}

	//显示摩托
	private void ShowMoto(MotoItem motoItem){
		
		//清理摩托
		ClearMotoModle();
 			// The preview is parented under m_MotoNodeObj at zero local position and rotation,
 			// scaled to 0.7.
 			LoadUIModel(motoItem.m_nTemplate.m_strUimesh, m_MotoNodeObj, Vector3.zero, Vector3.zero, new Vector3(0.7f, 0.7f, 0.7f));
		

		//显示摩托名
		m_Client.m_PublicWin.ShowMotoName(motoItem);

		// A nonzero state counts as unlocked: the previously current item is set back to 1, this
		// index becomes the saved current one and its item is set to 2, so only one item is 2 at a
		// time.
		if(motoItem.m_nState != 0)
		{
			m_Client.m_nPlayerBase.m_lMotoItems[m_Client.m_nPlayerBase.m_nCurrentMotoIndex].m_nState = 1;
			m_Client.m_nPlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
			motoItem.m_nState = 2;
			m_StarBtn.SetActive(true);
			m_LockBtn.SetActive(false);
			
		}else{
			m_StarBtn.SetActive(false);
			m_LockBtn.SetActive(true);
			
			//购买按钮
			if(m_nCurrentMotoIndex == 3)
			{
				m_LockBtn.GetComponentInChildren<UILabel>().text = "解锁哈雷蓝鸟";
				m_LockBtn.GetComponentInChildren<UILabel>().transform.localPosition = new Vector3(-69f, 4f, 0f);
				m_LockBtn.transform.Find("Sprite").gameObject.SetActive(false);
			}else{
				m_LockBtn.GetComponentInChildren<UILabel>().text = "" + motoItem.m_nTemplate.m_nDiamond_Price + "解锁";
				m_LockBtn.GetComponentInChildren<UILabel>().transform.localPosition = new Vector3(-44f, 4f, 0f);
				m_LockBtn.transform.Find("Sprite").gameObject.SetActive(true);
			}
		}

		int nLevel = motoItem.m_nLevel;
		string strDes = motoItem.m_nTemplate.m_strDes + "\n";
		// Speed is the level's table entry doubled plus 8 per level above 1; for level 3 with
		// m_nSpeed[2] = 50 that is 50*2 + 2*8 = 116. Level must be at least 1 or the index is -1.
		// Bracketed hex codes are NGUI colour tags.
		strDes += "[0ecbcb]速度: [ffffff]" + (motoItem.m_nTemplate.m_nSpeed[nLevel - 1] * 2 + (nLevel - 1) * 8) + "km/h    ";
		strDes += "[0ecbcb]加速度: [ffffff]" + motoItem.m_nTemplate.m_nAdd_Speed + "m/s*s    ";
		strDes += "[0ecbcb]生命: [ffffff]" + motoItem.m_nTemplate.m_nHp[nLevel - 1];
		m_MotoDes.text = strDes;


        //关闭时间轴上的摩托
        GameObject.Find("TurnNode/Player").SetActive(false);
	}
	//开始按钮事件
	public void Main_StartBt_Event(GameObject obj, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		
		// The displayed index is saved before leaving, so the next menu opens on this bike.
		m_Client.m_nPlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
		m_Client.m_nPlayerBase.SaveMotoItem();
		
		// While IsTutorial is 0, the tutorial battle is loaded directly instead of the map.
		if (Client.GetInstance().m_nPlayerBase.IsTutorial == 0)
		{
			m_Client.SetLoadingWindow(2, "新手教程", (int)SceneState.TYPE.GUILD);
			m_Client.ShowBattleWindow();
            m_Client.m_PublicWin.ShowPublic(false);
		}
		else
			m_Client.ShowMapWindow();

		// A gift popup follows only when the SDK popup order is nonzero and the tutorial upgrade
		// flag is set.
		if (m_Client.m_RunSdk.GetPopupOrder() == 0 || Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0)
		{
			return;
		}
		else
		{
			int nGiftId = 0;
			//如果是10元包
			if (m_Client.m_PublicWin.GetDateType() == 1)
			{
				// A random entry from the 10 or 20 list is picked according to GetDateType;
				// Random.Range with int bounds excludes the upper bound, so any index of the array
				// can be chosen.
				nGiftId = m_Client.m_PublicWin.m_n10RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n10RMBGift.Length)];
			
			}
			else //20元包
			{
				nGiftId = m_Client.m_PublicWin.m_n20RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
			}
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(nGiftId);

			//显示礼包
			m_Client.m_PublicWin.ShowGiftInfo();
		}
		
		
	}
	//购买按钮事件
	public void Main_BuyBt_Event(GameObject obj, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		
		//获得摩托项
		MotoItem motoItem = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
		// Bikes 0 to 2 are bought with gold when there is enough; otherwise a gift sized to the
		// shortfall is offered.
		if (m_nCurrentMotoIndex == 0 || m_nCurrentMotoIndex == 1 || m_nCurrentMotoIndex == 2)
		{
			//判断钻石是否足够
			if(m_Client.m_nPlayerBase.m_nGold >= motoItem.m_nTemplate.m_nDiamond_Price)
			{
				// Tutorial progress is stored before BuyMotoUpdate runs.
				PlayerPrefs.SetInt("moto_tutroial", UITutorial.TUTORIAL_GOTOWEAPON_EVENT);
				PlayerPrefs.SetInt("moto_tutroial_pos", 1);

				BuyMotoUpdate();
			
				
			}else{
				m_Client.m_PublicWin.m_nGiftType = 19;
				//计算补足
				var nLackGold = motoItem.m_nTemplate.m_nDiamond_Price - m_Client.m_nPlayerBase.m_nGold;
				int nGiftId = 0;
				// Example: price 5000 with 1000 gold leaves a shortfall of 4000, which falls in
				// the 3000 to 30000 range and selects gift 11.
				if (nLackGold <= 3000)
				{
					nGiftId = 12;
				}
				else
                    if (nLackGold > 3000 && nLackGold <= 30000)
				{
					nGiftId = 11;
				}
				else if (nLackGold > 30000 && nLackGold <= 80000)
				{
					nGiftId = 10;
				}
				else 
				{
					nGiftId = 14;
				}
				m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(nGiftId);
				//显示礼包
				m_Client.m_PublicWin.ShowGiftInfo();
			}
		}
		else if (m_nCurrentMotoIndex == 3)
		{
			// Bike 3 is never bought with gold here; gift template 15 is shown instead.
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(15);
			//显示礼包
			m_Client.m_PublicWin.ShowGiftInfo();
		}
		
	}

	//购买后更新界面
	public void BuyMotoUpdate()
	{
		m_LockBtn.SetActive(false);
		m_StarBtn.SetActive(true);
		
		// Same state swap as in ShowMoto: the old current item becomes 1 and the bought one 2.
		m_Client.m_nPlayerBase.m_lMotoItems[m_Client.m_nPlayerBase.m_nCurrentMotoIndex].m_nState = 1;
		m_Client.m_nPlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
		m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nState = 2;
		
		// Only indices 1 and 2 pass the negated price to UseGold; index 0 changes state without
		// that call.
		if(m_nCurrentMotoIndex == 1 || m_nCurrentMotoIndex == 2)
		{
			
			//减掉金币
			MotoItem motoItem = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
			m_Client.m_nPlayerBase.UseGold( -motoItem.m_nTemplate.m_nDiamond_Price);
		}

		//保存数据
		m_Client.m_nPlayerBase.SaveCurrency();
		m_Client.m_nPlayerBase.SaveMotoItem();
		
		//显示货币
		m_Client.m_PublicWin.ShowCurrency();
	}
	
	//商店按钮事件
	public void Main_ShoBt_Event(GameObject obj, int index)
	{
		// Opens the shop by calling the public window's gift handler as if the "gift" entry under
		// GoldList had been clicked.
		m_Client.m_PublicWin.ShopPanel_GiftBt_Event(m_Client.m_PublicWin.m_ShopWin.transform.Find("GoldList").Find("gift").gameObject, 0);
	}

	//前一辆
	private void Main_FrontBt_Event(GameObject obj, int index){
		
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		// Stepping back from index 0 wraps to the last item; with four bikes, 0 becomes 3.
		m_nCurrentMotoIndex --;
		if(m_nCurrentMotoIndex == -1)
		{
			m_nCurrentMotoIndex = m_Client.m_nPlayerBase.m_lMotoItems.Count - 1;
		}
		ShowMoto(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);
	}
	//后一辆
	private void Main_BackBt_Event(GameObject obj, int index){

		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		// Stepping forward past the last item wraps to 0.
		m_nCurrentMotoIndex ++;
		if(m_nCurrentMotoIndex == m_Client.m_nPlayerBase.m_lMotoItems.Count)
		{
			m_nCurrentMotoIndex = 0;
		}
		ShowMoto(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);
	}
	//清理摩托
	public void ClearMotoModle(){
		// Each pass destroys the node's first child until the loop has run once per child counted.
		for(int i = 0; i<m_MotoNodeObj.transform.childCount; i++){
			Destroy(m_MotoNodeObj.transform.GetChild(0).gameObject);
		}
	}

	//设置按钮设置
	public void Main_SetBt_Event(GameObject ojb, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		//切换设置界面的显示
		m_SetWin.SetActive(!m_SetWin.activeSelf);
		//设置设置面板状态
		ShowSetPanel();
	}


	//---------------------------动态加载-----------------------------------\
	public static GameObject LoadUIModel(string name,GameObject father,Vector3 pos,Vector3 euler,Vector3 scale)
	{
		// A null name returns null and loads nothing, so callers must expect null.
		if(name == null)
		{
			return null;
		}
		
		//生成模型
		string path = "Perfabs/" + name;	
		// The path is relative to a Resources folder.
		GameObject go = Resources.Load(path) as GameObject;	
		GameObject obj = Instantiate(go) as GameObject;	
		obj.name =name;
		//设置父子关系
		obj.transform.parent = father.transform;
		obj.transform.localPosition = pos;
		obj.transform.localEulerAngles= euler;
		obj.transform.localScale = scale;
		
		return obj;
	}


	//设置面板的设置事件
	public 	void ShowSetPanel(){

		//判断背景建图片
		UISprite targetSpr = m_SetWin.transform.Find("set").Find("Music").GetComponent<UISprite>();
		// Reflects each flag in its button sprite and resumes or pauses music to match, then plays
		// the button sound.
		if(SoundManger.isMusicEnabled){
			targetSpr.spriteName = "public_musicbtn1";
			SoundManger.resumeMusic();
		}else{
			targetSpr.spriteName = "public_musicbtn2";
			SoundManger.pauseMusic();
		}
		
		targetSpr = m_SetWin.transform.Find("set").Find("Sound").GetComponent<UISprite>();
		if(SoundManger.isButtonSound){
			targetSpr.spriteName = "public_musicbtn1";
		}else{
			targetSpr.spriteName = "public_musicbtn2";
		}
		//播放设置音效
		SoundManger.playOneShot(Comm.SOUND_BTN,0.5f);
	}

	//设置界面按钮事件
	public 	void SetPanel_SetBt_Event(GameObject obj, int index){
		
		//设置音效设置
		if(index == 0 ){
			// index 0 comes from the Music button and toggles music; any other index toggles
			// button sounds.
			SoundManger.isMusicEnabled = !SoundManger.isMusicEnabled;
		}else{
			SoundManger.isButtonSound = !SoundManger.isButtonSound;
		}

		// The flags are saved before the panel is redrawn.
		SoundManger.SaveEnble();
		//设置设置面板状态
		ShowSetPanel();
	}

	//礼包按钮事件
	public void Main_ShowGiftBt_Event(GameObject obj, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		// Passes the template picked earlier by IsShowGiftBtn; if that has not run, the field
		// keeps its existing value.
		m_Client.m_PublicWin.m_nGiftTemplate = m_nGiftTemplate;

		m_Client.m_PublicWin.ShowGiftInfo();
	}

	//判断是否显示礼包
	public void IsShowGiftBtn()
	{
		//随机获得礼包
		int nGiftId = m_Client.m_PublicWin.m_n20RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
		//获得礼包模版
		m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(nGiftId);
		//设置礼包按钮文字
		UILabel uiTxt = m_GiftObj.GetComponentInChildren<UILabel>();
		uiTxt.text = m_nGiftTemplate.m_strName;
	}

	//关于界面事件
	private void About_CloseBt_Event(GameObject obj, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		m_AboutWin.SetActive(false);
	}

	//显示关于界面信息
	private void ShowAboutInfo()
	{
		//从渠道关信息信息中获得关于游戏介绍信息
		string strInfo = m_Client.m_RunSdk.GetCompanyDesc();
		// The about text is taken from the SDK.
		m_AboutWin.transform.Find("about").Find("info").GetComponent<UILabel>().text = strInfo;
	}

	//更多游戏按钮事件
	private void Main_MoreBt_Event(GameObject obj, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		//跳转更多游戏
		m_Client.m_RunSdk.MoreGame();
	}
	//关闭帮助界面
	private void Help_CloseBt_Event(GameObject obj, int index)
	{
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);

		//关闭帮助界面
		m_HelpWin.SetActive(false);
	}
	
	
	private void Main_Porperty_Event(GameObject obj, int index){
		
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		
		
		
		//显示属性界面
		m_Client.ShowPorpertyWindow();
	}
	
	
	private void Main_Weapon_Event(GameObject obj, int index){
		
		//播放按钮音效
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		
		
		
		//显示武器界面
		m_Client.ShowWeaponWindow();
	}
}
