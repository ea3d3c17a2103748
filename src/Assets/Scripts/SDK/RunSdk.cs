/*
 * Bridges the game to the Android current activity. Start registers this object on the Client
 * singleton and fetches the activity. Query methods call Java methods of the same name and fall
 * back to 0 or a fixed text when the call throws. OrderBack turns a payment result string into a
 * prompt and an item grant.
 */
using UnityEngine;

public class RunSdk : MonoBehaviour {
	AndroidJavaClass jc;
	AndroidJavaObject jo;
	void Start()
	{
		Client.GetInstance().m_RunSdk = this;
		// Until Start runs jo is null, so the guarded queries return their fallbacks.
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	/****************runsdk 启动时数据请求  *************************/
	public int GetRunType()
	{
		try{
			return jo.Call<int>("GetRunType");
		}
		catch(System.Exception ex)
		{
		}
		return 0;
	}
	/// <summary>
	/// Gets the company desc.
	/// </summary>
	/// <returns>The company desc.</returns>
	public string GetCompanyDesc()
	{
		try{
			return jo.Call<string>("GetCompanyDesc");
		}
		catch(System.Exception ex)
		{
			return "游戏名称：暴力摩托极速狂飚\n应用类型：赛车竞速";
		}
	}
	/// <returns>The phone type.</returns>
	public int GetPhoneType()
	{
		try{
			return jo.Call<int>("GetPhoneType");
		}
		catch(System.Exception ex)
		{
		}
		return 0;
	}
	/// <returns>The popup order.</returns>
	public int GetPopupOrder()
	{
		try{
			return jo.Call<int>("GetPopupOrder");
		}
		catch(System.Exception ex)
		{
			return 0;
		}
	}
	/// <returns>The one click buy.</returns>
	public int GetOneClickBuy()
	{
		try{
			return jo.Call<int>("GetOneClickBuy");
		}
		catch(System.Exception ex)
		{
			return 0;
		}
	}
	/// <summary>
	/// Gets the more game.
	/// </summary>
	/// <returns>The more game.</returns>
	public int GetMoreGame()
	{
		try{
			return jo.Call<int>("GetMoreGame");
		}
		catch(System.Exception ex)
		{
		}
		return 0;
	}
	/*******************获得运营商请求end ********************/
	
	/********************支付相关的处理************************/
	/// <param name="nId">道具id.</param>
	public void Order(int nId)
	{
		Debug.Log("RunSdk支付请求: " + nId);
		// Unlike the queries this call is unguarded, so a failed call propagates to the caller.
		jo.Call("Order",nId);
	}
	/// <param name="str">支付状态及道具id.</param>
	public void OrderBack(string str)
	{
		Debug.Log("RunSdk支付回调: " + str);
		// Expects "code,type": "1,2" parses to success with type 2, while fewer than two fields or
		// non-numeric text throws before any prompt opens.
		string[] res = str.Split(',');
		int code = int.Parse(res[0]);//支付状态 0失败， 1成功。
		int type = int.Parse(res[1]);//道具类型 0不添加；1增加子弹；2增加摩托车；3增加关卡
		Debug.Log(code);		
		Debug.Log(type);
		// Only 0 counts as failure; any other code is treated as success.
		if (code == 0)
		{
			Client.GetInstance().m_PromptWin.Open("支付失败");
			//支付失败
		}
		else
		{
			//支付成功
			Client.GetInstance().m_PromptWin.Open("支付成功");
			Client.GetInstance().m_PublicWin.BuyItemBack(type);
			//增加相应道具
		}
	}
	/****************更多游戏*************************/
	public void MoreGame()
	{
		try{
			jo.Call("MoreGame");
		}
		catch(System.Exception ex)
		{
		}
	}
	/****************退出游戏*************************/
	public int ExitGame()
	{
		try{
			return jo.Call<int>("ExitGame");
		}
		catch(System.Exception ex)
		{
		}
		return 0;
	}
	public void OnExitGame()
	{
		Application.Quit();
	}
}
