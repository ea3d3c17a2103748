/*
 * Runs the pre-race shop panel. Start finds the panel's children, fills each item slot with the
 * owned count and price, wires each buy button, shows the selected bike with the player's weapon
 * posed on the character's chest, and hooks up the start button. Items 0 and 3 are sold through
 * the public window's gift flow; other items are bought with gold and saved at once. Starting a
 * race needs an unlocked bike and enough stamina, then loads the current map's level after a short
 * delay. All player state is read from and written to the Client singleton's player base.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UiBuyItemWin : MonoBehaviour
{
	private Client m_Client;

	private GameObject m_Win;

	private GameObject m_StarBtn;

	/// <summary>
	/// Index into m_lMotoItems of the bike shown. It is copied from the player base in Start, and
	/// ShowMoto writes it back when a state-1 bike is selected.
	/// </summary>
	public int m_nCurrentMotoIndex;

	private GameObject m_MotoNode;


	private int m_nDaoDanID = 19;


	void Awake ()
	{
		// Registering on the Client in Awake lets other code reach this window before Start runs.
		m_Client = Client.GetInstance ();
		m_Client.m_BuyItemWin = this;
	}
	
	void Start ()
	{
		// m_Win must be found first, because ShowItemList, ShowMoto and WinEvent all search under
		// it.
		m_Win = GameObject.Find ("BuyItemPanel");

		m_MotoNode = m_Win.transform.Find ("moto").gameObject;
		
		m_StarBtn = m_Win.transform.Find ("StarGame").gameObject;
		
		ShowItemList ();
		
		m_nCurrentMotoIndex = m_Client.m_nPlayerBase.m_nCurrentMotoIndex;

		ShowMoto (m_Client.m_nPlayerBase.m_lMotoItems [m_nCurrentMotoIndex]);

		WinEvent ();
	}

	private void WinEvent ()
	{
		m_Win.transform.Find ("StarGame").GetComponent<UIGameEvent> ().onClick = BuyItem_StarGameBt_Event;
	}

	private void BuyItem_StarGameBt_Event (GameObject obj, int index)
	{
		//音效
		SoundManger.playOneShot (Comm.SOUND_BTN, 0.5f);
		
		
		MotoItem motoItem = m_Client.m_nPlayerBase.m_lMotoItems [m_nCurrentMotoIndex];
		
		// A state-0 bike shows the lock sprite in ShowMoto, so clicking start does nothing for it.
		if (motoItem.m_nState == 0) {
		} else {
			// Without enough stamina, the stamina purchase is opened through the public window
			// instead of starting the race.
			if (m_Client.m_nPlayerBase.m_nPhysical >= Comm.PHYSICL_REDUCE) {
				// Records the current map as the target, then reads that level's name and type for
				// loading window mode 2.
				m_Client.m_nPlayerBase.m_nChangerMapIndex = m_Client.m_nCurrentMapIndex;
				
				String nName = m_Client.m_nPlayerBase.m_lLevelItems [m_Client.m_nPlayerBase.m_nChangerMapIndex].m_nTemplate.m_strName;
				
				int nType = m_Client.m_nPlayerBase.m_lLevelItems [m_Client.m_nPlayerBase.m_nChangerMapIndex].m_nTemplate.m_nType;
				
				m_Client.SetLoadingWindow (2, nName, nType);
				
				m_Client.m_PublicWin.ShowPublic (false);
				
				// Invoke names the method as a string, so renaming ChangeToGaming would stop the
				// call without an error.
				ClearMotoModle ();
				
				//加载关卡
				Invoke ("ChangeToGaming", 0.3f);
			} else {
				m_Client.m_PublicWin.UIPublic_PhysicalBt_Event (this.gameObject, 0);
			}
		}
	}

	private void ChangeToGaming ()
	{
		
		m_Client.ShowBattleWindow ();
	}

	private void ShowItemList ()
	{
		Transform nListFather = m_Win.transform.Find ("List").Find ("ItemList").Find ("UIGrid");
		
		Transform nItemFather = null;
		
		UILabel nCountLabel = null;
		
		UIGameEvent nBtn = null;

		// Slot children are named "0", "1" and so on, matching indexes into ITEM_PRICE and
		// m_nItemsCount. A missing child makes Find return null, and the next lookup throws.
		for (int i = 0; i < Comm.ITEM_PRICE.Length; i++) {
		
			nItemFather = nListFather.Find (i.ToString ());
			
			{
				nCountLabel = nItemFather.Find ("count").GetComponent<UILabel> ();
				
				nCountLabel.text = m_Client.m_nPlayerBase.m_nItemsCount [i].ToString ();
			}
			
			{
				nCountLabel = nItemFather.Find ("const").GetComponent<UILabel> ();
				
				nCountLabel.text = Comm.ITEM_PRICE [i].ToString ();
			}
			
			{
                //按钮购买
                nBtn = nItemFather.Find("Buy").GetComponent<UIGameEvent>();
			
				nBtn.onClick = BuyItem_BuyBt_Event;
                // The stored index comes back as the second argument of BuyItem_BuyBt_Event and
                // picks the item.
                nBtn.m_nIndex = i;
            }
		}
	}

	private void ShowMoto (MotoItem motoItem)
	{
		//清除
		ClearMotoModle ();
		
		LoadMoto (motoItem.m_nTemplate.m_strUimesh, m_MotoNode);
		
		m_Client.m_PublicWin.ShowMotoName (motoItem);
		
		// States: 0 is locked, 1 is owned but not current, and any other value is current. Showing
		// a state-1 bike makes it the current one.
		if (motoItem.m_nState == 0) {
			m_StarBtn.GetComponent<UISprite> ().spriteName = "Main_lock_bt";
		} else if (motoItem.m_nState == 1) {
			
			m_Client.m_nPlayerBase.m_lMotoItems [m_Client.m_nPlayerBase.m_nCurrentMotoIndex].m_nState = 1;
			
			m_Client.m_nPlayerBase.m_nCurrentMotoIndex = m_nCurrentMotoIndex;
			
			motoItem.m_nState = 2;
			
			m_StarBtn.GetComponent<UISprite> ().spriteName = "Main_Start_Bt";
		} else {
			m_StarBtn.GetComponent<UISprite> ().spriteName = "Main_Start_Bt";
		}
		
		//模拟捡武器
		int nID = m_Client.m_nPlayerBase.m_nWeaponID;
		
		GameObject weaponPosObj;
		
		GameObject chestObj;

		// WeaponPos3 is created under the chest once and reused on later calls.
		chestObj = GameObject.Find ("TurnNode/Player/Root/Waist/Chest");

		Transform nWeaponPos = chestObj.transform.Find ("WeaponPos3");
		
		if (nWeaponPos == null) {
			weaponPosObj = new GameObject ();
			
			weaponPosObj.name = "WeaponPos3";
			weaponPosObj.transform.parent = chestObj.transform;
		} else {
			weaponPosObj = nWeaponPos.gameObject;
		}
		
		// The pose is reset here so that AttachWeapon's fallback starts from zero. Known ids
		// overwrite it.
		weaponPosObj.transform.localPosition = Vector3.zero;
		weaponPosObj.transform.localEulerAngles = Vector3.zero;
		
		AttachWeapon (nID, weaponPosObj);
		
		// NGUITools.SetLayer also applies the UI layer to the children, including the attached
		// weapon.
		NGUITools.SetLayer (weaponPosObj, LayerMask.NameToLayer ("UI"));
	}


	/// <summary>
	/// Loads "Perfabs/&lt;name&gt;" from Resources and names the clone after the prefab, so it
	/// carries no "(Clone)" suffix. It is placed at the parent's origin at 0.8 scale.
	/// </summary>
	public static GameObject LoadMoto (string name, GameObject father)
	{
		string nStr = "Perfabs/" + name;
		
		GameObject nObj = Resources.Load (nStr) as GameObject;
		
		GameObject motoObj = Instantiate (nObj) as GameObject;
		
		motoObj.name = name;
		
		motoObj.transform.parent = father.transform;
		
		motoObj.transform.localPosition = new Vector3 (0, 0, 0);
		
		motoObj.transform.localEulerAngles = new Vector3 (0, 0, 0);
		
		motoObj.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		
		return motoObj;
	}

	public void UpDateItemCount (int index)
	{
		// Refreshes only one slot's count label, unlike ShowItemList, which rebuilds every slot.
		Transform nBtn = m_Win.transform.Find ("List").Find ("ItemList").Find ("UIGrid").Find (index.ToString ());
		
		UILabel nLabel = nBtn.Find ("count").GetComponent<UILabel> ();
		
		nLabel.text = m_Client.m_nPlayerBase.m_nItemsCount [index].ToString ();
	}

	private void BuyItem_BuyBt_Event (GameObject obj, int index)
	{
		Debug.Log (index);
		
		// Items 0 and 3 skip the gold check. For example, index 0 sets gift type 10 with template
		// 16, then runs the public window's gift purchase with (null, -1).
		if (index == 0) {
			//音效
			SoundManger.playOneShot (Comm.SOUND_BTN, 0.5f);
			
			m_Client.m_PublicWin.m_nGiftType = 10;
			
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate (16);
			
			m_Client.m_PublicWin.GiftWin_BuyBt_Event (null, -1);
		} else if (index == 3) {
			//音效
			SoundManger.playOneShot (Comm.SOUND_BTN, 0.5f);
			
			m_Client.m_PublicWin.m_nGiftType = 13;
			
			m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate (9);
			
			m_Client.m_PublicWin.GiftWin_BuyBt_Event (null, -1);
			
		} else if (m_Client.m_nPlayerBase.m_nGold >= Comm.ITEM_PRICE [index]) {
			//音效
			SoundManger.playOneShot (Comm.SOUND_BTN, 0.5f);
			
			// Example: a count of 2 becomes 3. The count and the gold are saved separately, each
			// right after it changes.
			m_Client.m_nPlayerBase.m_nItemsCount [index]++;

                    m_Client.m_nPlayerBase.SaveItemCount();
			
			// UseGold is given the negated price.
			m_Client.m_nPlayerBase.UseGold (-Comm.ITEM_PRICE [index]);

                    m_Client.m_nPlayerBase.SaveCurrency();
			
			m_Client.m_PublicWin.ShowCurrency ();
			
			UpDateItemCount (index);
		} else {
			Debug.LogWarning ("金币不够");
			
			// Too little gold opens the gold purchase flow through the public window.
			m_Client.m_PublicWin.UIPublic_GoldBt_Event (this.gameObject, 0);
		}
	}






	public void ClearMotoModle ()
	{
		// Destroy is deferred to the end of the frame, so childCount does not shrink during the
		// loop and every child is visited. The old model still exists for the rest of the frame.
		for (int i = 0; i < m_MotoNode.transform.childCount; i++) {
			Destroy (m_MotoNode.transform.GetChild (i).gameObject);
		}
	}

	public void AttachWeapon (int id, GameObject weaponPosObj)
	{
		// Id 18 gets no offset and no model; the code marks it as empty-handed. Ids 19, 20 and 27
		// to 30 get fixed local poses, and any other id uses the zero pose.
		if (id == 18) {
		} else if (id == 19) {
			weaponPosObj.transform.localPosition = new Vector3 (-0.3597585f, -0.1585454f, -0.1196047f);
			weaponPosObj.transform.localEulerAngles = new Vector3 (4.396255f, 156.3315f, 98.33978f);
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		} else if (id == 20) {
			weaponPosObj.transform.localPosition = new Vector3 (-0.3639261f, -0.1742577f, -0.0983618f);
			weaponPosObj.transform.localEulerAngles = new Vector3 (4.651283f, 154.64f, 90.96233f);
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		} else if (id == 27) {
			weaponPosObj.transform.localPosition = new Vector3 (-0.4200973f, -0.1626927f, -0.2672453f);
			weaponPosObj.transform.localEulerAngles = new Vector3 (3.554509f, 140.7421f, 93.15228f);
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		} else if (id == 28) {
			weaponPosObj.transform.localPosition = new Vector3 (-0.3f, -0.1742577f, -0.4f);
			weaponPosObj.transform.localEulerAngles = new Vector3 (4.651282f, 110.83f, 90.96233f);
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		} else if (id == 29) {
			weaponPosObj.transform.localPosition = new Vector3 (-0.4339619f, -0.1742598f, -0.1981482f);
			weaponPosObj.transform.localEulerAngles = new Vector3 (90f, 56.42702f, 0f);
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		} else if (id == 30) {
			weaponPosObj.transform.localPosition = new Vector3 (-0.3538938f, -0.2437253f, -0.337401f);
			weaponPosObj.transform.localEulerAngles = new Vector3 (3.472461f, 142.2132f, 93.24244f);
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			weaponPosObj.transform.localPosition = Vector3.zero;
			weaponPosObj.transform.localEulerAngles = Vector3.zero;		
			weaponPosObj.transform.localScale = new Vector3 (1, 1, 1);
		}
		//装载模型

		if (id != 18) {	//非空手
			// The prefab path comes from the item template's mesh name.
			GameObject weapon = (GameObject)GameObject.Instantiate (Resources.Load ("Perfabs/" + Client.GetInstance ().m_ItemManager.GetTemplate (id).m_strMesh));
			if (weapon != null && weaponPosObj != null) {
				weapon.transform.parent = weaponPosObj.transform;
				// Keeps the text before the first '('. For example, "Sword(Clone)" becomes
				// "Sword".
				string[] names = weapon.transform.name.Split ('(');
				weapon.transform.name = names [0];
				weapon.transform.localPosition = new Vector3 (0, 0, 0);
				weapon.transform.localEulerAngles = new Vector3 (0, 0, 0);
				weapon.transform.localScale = new Vector3 (1, 1, 1);
				// Turns off the model's BoxCollider on this display copy.
				weapon.transform.GetComponent<BoxCollider> ().enabled = false;
			}
		}

	}

}
