/*
 * Shows a short text popup: Awake registers this component on the Client and hides the PromptWin
 * object, and Open fills its label and shows it for 1.5 seconds.
 */
using UnityEngine;

//弹出提示窗口
public class PromptWin : MonoBehaviour {

	//全局对象
	private Client m_Client;
	//提示界面
	private GameObject m_Win;
	//提示文字
	private UILabel m_Label;

	void Awake(){
		m_Client = Client.GetInstance();
		m_Client.m_PromptWin = this;

		m_Win = GameObject.Find("PromptWin");
		m_Label = m_Win.transform.Find("text").GetComponent<UILabel>();
		m_Win.SetActive(false);
	}

	//显示提示, 片刻后关闭
	public void Open(string strText){
		m_Label.text = strText;
		m_Win.SetActive(true);
		// Cancelling first restarts the timer, so a second Open within 1.5 seconds still shows its
		// text for the full time.
		CancelInvoke("Close");
		Invoke("Close", 1.5f);
	}

	private void Close(){
		m_Win.SetActive(false);
	}
}
