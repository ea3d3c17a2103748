/*
 * Runs the panel that shows the chosen motorbike's model and stats, and handles its level-up and
 * start buttons. Start stores this panel on the shared Client, finds the panel's widgets by child
 * path, wires the button handlers, loads the bike model, and fills the labels and sliders from the
 * bike's template arrays, indexed by level minus one. UpdateEvent spends gold, raises the level,
 * saves, and refreshes the same widgets. Main_StartBt_Event either offers a gift for a bike in
 * state 0, or stores the selection and opens the tutorial or map window, sometimes followed by a
 * random gift.
 */
using UnityEngine;
using System;

public class UIProperty : MonoBehaviour
{
	//---------------------------------------------------------订阅
	private Client m_Client;
	
	//---------------------------------------------------------界面对象
	private GameObject m_Win;
	private GameObject m_MotoNode; 		// 摩托车模型显示节点
	
	// 当前摩托车索引
	private int m_nCurrentMotoIndex;
	
	//---------------------------------------------------------数据显示
	// 属性列表
	private GameObject BtnLevelUpObj; 
	private UILabel LabCostValue; 		// 属性值
	private UILabel LabSpeedValue; 		
	private UILabel LabLiftValue; 
	private UILabel LabExpValue; 
	private UILabel LabLevelValue;
	private UISlider SliSpeedProgress; 		// 属性进度条
	private UISlider SliLiftProgress; 
	private UISlider SliExpProgress; 
	
	// 开始按钮
	private GameObject m_StarBtn; 

void Awake()
{
		// Awake runs before Start in Unity, so m_Client is set before Start reads it.
		m_Client = Client.GetInstance();
}
	
void Start ()
{
		m_Client.m_PropertyWin = this;
		
		//---------------------------------------------------------得到对象
		m_Win = GameObject.Find("PropertyPanel");
		
		// 摩托车模型
		m_MotoNode = m_Win.transform.Find("moto").gameObject;

		// 属性练级
		BtnLevelUpObj = m_Win.transform.Find("LevelUp").gameObject;
		
		// 属性列表
		LabCostValue	= m_Win.transform.Find("List/BgInfo/Value").GetComponent<UILabel>(); 	// 属性值
		// Items 0, 1 and 2 hold speed, life and experience, and the level label also sits under
		// item 2.
		LabSpeedValue	= m_Win.transform.Find("List/ItemList/0/BgInfo/Value").GetComponent<UILabel>(); 	
		LabLiftValue	= m_Win.transform.Find("List/ItemList/1/BgInfo/Value").GetComponent<UILabel>(); 	
		LabExpValue		= m_Win.transform.Find("List/ItemList/2/BgInfo/Value").GetComponent<UILabel>(); 	
		LabLevelValue	= m_Win.transform.Find("List/ItemList/2/LevelInfo/Value").GetComponent<UILabel>(); 
		
		SliSpeedProgress = m_Win.transform.Find("List/ItemList/0/Progress Bar").GetComponent<UISlider>(); 	// 属性进度条
		SliLiftProgress	= m_Win.transform.Find("List/ItemList/1/Progress Bar").GetComponent<UISlider>(); 	
		SliExpProgress	= m_Win.transform.Find("List/ItemList/2/Progress Bar").GetComponent<UISlider>(); 	

		// 开始按钮
		m_StarBtn = m_Win.transform.Find("start").gameObject;

		//---------------------------------------------------------添加事件
		BtnLevelUpObj.GetComponent<UIGameEvent>().onClick  = Property_LevelUpBt_Event; 
		m_StarBtn.GetComponent<UIGameEvent>().onClick  = Main_StartBt_Event; 
		
		//---------------------------------------------------------
		m_Client.m_PublicWin.ShowReturnBtn();
		
		//---------------------------------------------------------显示摩托车模型
		m_nCurrentMotoIndex = m_Client.m_nPlayerBase.m_nCurrentMotoIndex;
		
		ShowMoto(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex]);
		
		// Zero-based index into the template arrays, so a bike at level 1 reads element 0 of each
		// array.
		int level = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel-1;
		

		//---------------------------------------------------------显示属性值
		// 显示消费
		if(level < m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nGold_Update.Length)
		{
			LabCostValue.text 	= m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nGold_Update[level].ToString();
		}
		else
		{
			LabCostValue.text 	= string.Empty;	
		}
		
		
		// 显示测试用数值
		float value = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nSpeed[level];
		
		SliSpeedProgress.value = value/100f;

		// The label shows value * 2 + level * 8: a speed of 40 at index 2 shows 96, while the
		// slider shows 0.4.
		LabSpeedValue.text	= (value * 2 + level * 8).ToString();
		
		value =  m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nHp[level];
		
		// The life slider counts 660 as full, and the label shows the raw value.
		SliLiftProgress.value =  value/660f;
		
		LabLiftValue.text	= value.ToString(); 
		
		float uiTotal = 0.0f;
		
		// Experience is shown only while an upgrade threshold exists: 30 experience against a
		// threshold of 120 gives a slider of 0.25 and "30/120".
		if(level < m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length)
		{
			value = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nExperience;
			uiTotal = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update[level];
			
			SliExpProgress.value = value/uiTotal;
			
			LabExpValue.text = value.ToString() + "/" + uiTotal.ToString();
		}
		else
		{
			SliExpProgress.value = 1.0f;
			
			LabExpValue.text	= "--/--";
		}
		

		value = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel;

		// The maximum level is the number of experience thresholds plus one, so 5 thresholds at
		// level 3 shows "3/6".
		uiTotal = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length+1;

		LabLevelValue.text	= value + "/" + uiTotal;
		
		// The button reads "升  级" while the bike is below the maximum level, and "满  级" once it
		// reaches it.
		if(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel <= m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length)
		{
			BtnLevelUpObj.GetComponentInChildren<UILabel>().text = "升  级";
		}
		else
		{
			BtnLevelUpObj.GetComponentInChildren<UILabel>().text = "满  级";
		}
				
			// 教程
		if (Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0)
		{
			Client.GetInstance().m_Tutorial.RegistListen(UITutorial.TUTORIAL_UPDATE_EVENT, BtnLevelUpObj);
			Client.GetInstance().m_Tutorial.SetMainTutorial(UITutorial.TUTORIAL_UPDATE_EVENT);
		}
		

	}

	/// <summary>
   	/// 显示摩托车模型
  	/// </summary>
	private void ShowMoto(MotoItem motoItem)
	{
		// Old children are removed first, so only the newly loaded model stays under the node.
		ClearMotoModle();
		LoadMoto(motoItem.m_nTemplate.m_strUimesh, m_MotoNode);
		m_Client.m_PublicWin.ShowMotoName(motoItem);

		if(motoItem.m_nState == 0)
		{
		}
		else if(motoItem.m_nState == 1)
		{
			m_Client.m_nPlayerBase.m_lMotoItems[m_Client.m_nPlayerBase.m_nCurrentMotoIndex].m_nState = 1;
			m_Client.m_nPlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
			motoItem.m_nState = 2;
		}
		
		// Hides the object at "TurnNode/Player" each time a model is shown.
		GameObject player = GameObject.Find("TurnNode/Player");
		player.SetActive(false);

	}


	private void Property_LevelUpBt_Event(GameObject obj, int index)
	{
		UpdateEvent();
	}

	public void UpdateEvent()
	{
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);  
		// The level cap comes from m_nHp.Length, so the raised level still has a life entry, and
		// the cost is read for the level before raising it.
		if(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel < m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nHp.Length)
		{
			if(m_Client.m_nPlayerBase.m_nGold >= m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nGold_Update[m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel - 1] )
			{
				// Passes the upgrade cost negated, then saves and shows currency before the level
				// changes.
				m_Client.m_nPlayerBase.UseGold(-m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nGold_Update[m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel - 1]);

				m_Client.m_nPlayerBase.SaveCurrency();
				m_Client.m_PublicWin.ShowCurrency();
				
				m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel++;
				
				// 数据刷新
				int level = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel - 1;

				//---------------------------------------------------------显示属性值
				// 显示消费
				if(level < m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nGold_Update.Length)
				{
					LabCostValue.text 	= m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nGold_Update[level].ToString();
				}
				else
				{
					LabCostValue.text 	= string.Empty;	
				}
				
				
				// 显示测试用数值
				float value = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nSpeed[level];
				
				SliSpeedProgress.value = value/100f;

				LabSpeedValue.text	= (value * 2 + level * 8).ToString();
				
				value =  m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nHp[level];
				
				
				SliLiftProgress.value =  value/660f;
				
				LabLiftValue.text	= value.ToString(); 

				// The raised level is saved right after the stat labels are updated.
				m_Client.m_nPlayerBase.SaveMotoItem();
				
				float uiTotal = 0.0f;
				
				if(level < m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length)
				{
					value = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nExperience;
					uiTotal = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update[level];
					
					SliExpProgress.value = value/uiTotal;
					
					LabExpValue.text = value.ToString() + "/" + uiTotal.ToString();
				}
				else
				{
					SliExpProgress.value = 1.0f;
					
					LabExpValue.text	= "--/--";
				}
				

				value = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel;

				uiTotal = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length+1;

				LabLevelValue.text	= value + "/" + uiTotal;
			}
			else
			{
				// With too little gold, this calls the public window's gold button handler, and
				// nothing is spent or saved.
				Debug.LogWarning("金币不够");
				m_Client.m_PublicWin.UIPublic_GoldBt_Event(this.gameObject, 0);
			}
			
		}
		// Runs whether or not an upgrade happened, and only ever sets the full-level text, never
		// back.
		if(m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nLevel - 1 >= m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length)
		{
			BtnLevelUpObj.GetComponentInChildren<UILabel>().text = "满  级";
		}

	}
	/// <summary>
   	/// 加载摩托车模型
  	/// </summary>
	public static GameObject LoadMoto(string name, GameObject father)
	{
		// Loads the prefab from Resources under "Perfabs/", then places the copy at the parent's
		// origin with no rotation and 0.8 scale.
		string path = "Perfabs/" + name;
		GameObject asset = Resources.Load(path) as GameObject;
		GameObject item = GameObject.Instantiate(asset) as GameObject;
		item.name = name;
		item.transform.parent = father.transform;
			
		item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		item.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		return item;
	}
	
	///  清理摩托车模型
	public void ClearMotoModle()
	{
		// Unity's Destroy takes effect at the end of the frame, so childCount stays the same and
		// the loop reaches each child.
		for (int i = 0; i < m_MotoNode.transform.childCount; i++)
		{
			Destroy(m_MotoNode.transform.GetChild(i).gameObject);
		}
	}
	
	// 主界面特性选择
	public void Main_StartBt_Event(GameObject obj, int index)
	{	
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);    
		MotoItem motoItem = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex];

		// 判断选择车，不合法，弹出礼包选车
    	if (motoItem.m_nState == 0) // 不合法
		{
			// Index 2 gets gift template 15, and every other index gets template 14.
			if(m_nCurrentMotoIndex == 2)  // 弹出优惠礼包
			{
				m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(15);
				m_Client.m_PublicWin.ShowGiftInfo();
			}
			else
			{
				//弹出超值礼包
				m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(14);
			}
			m_Client.m_PublicWin.ShowGiftInfo();			
		}
		else
		{		
			// A usable bike becomes the player's current bike and is saved before any window
			// changes.
			m_Client.m_nPlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
			m_Client.m_nPlayerBase.SaveMotoItem();

			// 第一次进入游戏，自动选择教程
			if(Client.GetInstance().m_nPlayerBase.IsTutorial == 0)
			{
				m_Client.SetLoadingWindow(2, "新手教程", (int)SceneState.TYPE.GUILD);
				m_Client.ShowBattleWindow();
				m_Client.m_PublicWin.ShowPublic(false);
			}
			else
			{
				m_Client.ShowMapWindow();
			}
			
			// No extra gift is shown when the popup order is 0 or the upgrade tutorial is
			// unfinished.
			if(m_Client.m_RunSdk.GetPopupOrder() == 0 || Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0)
			{
				return;
			}
			
			int nGiftId = 0;
			// Date type 1 picks a random id from m_n10RMBGift, and any other type picks from
			// m_n20RMBGift. Random.Range excludes its upper bound for ints, so any element can be
			// chosen.
			if(m_Client.m_PublicWin.GetDateType() == 1)
			{
				nGiftId = m_Client.m_PublicWin.m_n10RMBGift[UnityEngine.Random.Range(0, m_Client.m_PublicWin.m_n10RMBGift.Length)];
			}
			else
			{
				nGiftId = m_Client.m_PublicWin.m_n20RMBGift[UnityEngine.Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
			}
			
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(nGiftId);
			m_Client.m_PublicWin.ShowGiftInfo();
		}
	}
}
