/*
 * Level-select screen: Awake registers it as the Client singleton's m_MapWin, and Start fills the
 * MapPanel list with one row per level item and wires the buttons. A row click stores its index in
 * Client.m_nCurrentMapIndex and opens the buy-item window, while the gift button hands PublicWin
 * gift template 18 to show.
 */
using UnityEngine;

//选择关卡界面
public class UiMapWin : MonoBehaviour {

	//全局对象
	private Client m_Client;
	//地图界面
	private GameObject m_Win;
	//关卡列表
	private Transform m_ListObj;
	//模式名称
	private string[] m_strModeName = new string[]{"", "经典竞速", "生存模式", "障碍模式", "新手教程"};
	//闯关大礼包
	private int m_nGiftID = 18;

	void Awake(){
		m_Client = Client.GetInstance();
		m_Client.m_MapWin = this;
	}

	void Start () {
		m_Win = GameObject.Find("MapPanel");
		m_ListObj = m_Win.transform.Find("List");
		//显示返回按钮
		m_Client.m_PublicWin.ShowReturnBtn();
		ShowLevelList();
		//礼包按钮
		m_Win.transform.Find("gift").GetComponent<UIGameEvent>().onClick = Map_GiftBt_Event;
	}

	//显示关卡列表
	private void ShowLevelList(){
		for (int i = 0; i < m_Client.m_nPlayerBase.m_lLevelItems.Count; i++)
		{
			LevelItem levelItem = m_Client.m_nPlayerBase.m_lLevelItems[i];
			// Rows are children named by list index ("0", "1", ...), so the panel needs one for
			// every level item.
			Transform item = m_ListObj.Find(i.ToString());
			item.Find("name").GetComponent<UILabel>().text = levelItem.m_nTemplate.m_strName;
			// m_nType 1..4 picks a mode name; index 0 is an empty string.
			item.Find("mode").GetComponent<UILabel>().text = m_strModeName[levelItem.m_nTemplate.m_nType];
			item.Find("star").GetComponent<UILabel>().text = levelItem.GetStar().ToString();
			//锁定状态
			item.Find("lock").gameObject.SetActive(levelItem.m_nState == 2);

			UIGameEvent uiEvent = item.GetComponent<UIGameEvent>();
			uiEvent.onClick = Map_LevelBt_Event;
			// This index comes back as the second argument of Map_LevelBt_Event.
			uiEvent.m_nIndex = i;
		}
	}

	//关卡按钮事件
	private void Map_LevelBt_Event(GameObject obj, int index){
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		// State 2 marks a locked level: the click sound still plays but nothing opens.
		if (m_Client.m_nPlayerBase.m_lLevelItems[index].m_nState == 2)
		{
			return;
		}
		m_Client.m_nCurrentMapIndex = index;
		m_Client.ShowBuyItemWindow();
	}

	//礼包按钮事件
	private void Map_GiftBt_Event(GameObject obj, int index){
		SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
		m_Client.m_PublicWin.m_nGiftType = 18;
		m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftID);
		m_Client.m_PublicWin.ShowGiftInfo();
	}

	//闯关大礼包购买成功
	public void PaymentSuccess(){
		ShowLevelList();
	}
}
