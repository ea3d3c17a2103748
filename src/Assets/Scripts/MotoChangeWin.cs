/*
 * Runs a bike chooser panel that registers itself on the client singleton, starts at bike 0 and
 * cycles through the player's bike list in both directions with wraparound. Each change redraws
 * the bike name and shows the start button for an unlocked bike or the buy button for a locked
 * one. The start handler opens the battle window and hides the shared public window.
 */
using UnityEngine;

public class MotoChangeWin : MonoBehaviour {

	//主程
	private Client m_Client;
	//主界面
	private GameObject m_Win;

	//开始按钮
	private GameObject m_StartGameBtn;
	//购买按钮
	private GameObject m_ButMotoBtn;

	//当前摩托
	private int m_nCurrentMotoIndex;
	
	void Awake(){
		
		m_Client = Client.GetInstance();
		m_Client.m_MotoChangeWin = this;
	}
	
	// Use this for initialization
	void Start () {

		m_Win = GameObject.Find("MotoChangePanel");
		//开始按钮
		m_StartGameBtn = m_Win.transform.Find("StarGame").gameObject;
		//购买按钮
		m_ButMotoBtn = m_Win.transform.Find("Buy").gameObject;
		
		// The chooser always starts at index 0 instead of the saved current bike.
		m_nCurrentMotoIndex = 0;
		ShowMoto();
		
		WindEvent();
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	private void WindEvent(){
		//后一辆
		m_Win.transform.Find("back").GetComponent<UIGameEvent>().onClick = MotoChange_BackBt_Event;
		//前一辆
		m_Win.transform.Find("font").GetComponent<UIGameEvent>().onClick = MotoChange_FrontBt_Event;
		//开始游戏按钮
		m_StartGameBtn.GetComponent<UIGameEvent>().onClick = MotoChange_StartGameBt_Event;
		//购买游戏
		m_ButMotoBtn.GetComponent<UIGameEvent>().onClick = MotoChange_BuyBt_Event;
	}
	
	//显示摩托
	private void ShowMoto(){
		MotoItem motoItem = m_Client.m_nPlayerBase.m_lMotoItems[m_nCurrentMotoIndex];
		//显示摩托名
		m_Client.m_PublicWin.ShowMotoName(motoItem);
		// State 0 counts as locked; any other value shows the start button.
		if(motoItem.m_nState == 0)
		{
			m_StartGameBtn.SetActive(false);
			m_ButMotoBtn.SetActive(true);
		}else{
			m_StartGameBtn.SetActive(true);
			m_ButMotoBtn.SetActive(false);
		}
	}

	//前一辆
	private void MotoChange_FrontBt_Event(GameObject obj, int index){
		// Going back from 0 wraps to the last index.
		m_nCurrentMotoIndex --;
		if(m_nCurrentMotoIndex == -1)
		{
			m_nCurrentMotoIndex = m_Client.m_nPlayerBase.m_lMotoItems.Count - 1;
		}
		ShowMoto();
	}
	//后一辆
	private void MotoChange_BackBt_Event(GameObject obj, int index){
		// Going forward from the last index wraps to 0.
		m_nCurrentMotoIndex ++;
		if(m_nCurrentMotoIndex == m_Client.m_nPlayerBase.m_lMotoItems.Count)
		{
			m_nCurrentMotoIndex = 0;
		}
		ShowMoto();
	}
	
	//开始游戏按钮事件
	private void MotoChange_StartGameBt_Event(GameObject obj, int index){
		
		m_Client.ShowBattleWindow();
        m_Client.m_PublicWin.ShowPublic(false);
	}
	
	//解锁摩托按钮事件
	private void MotoChange_BuyBt_Event(GameObject obj, int index){
		
	}
	
	
}
