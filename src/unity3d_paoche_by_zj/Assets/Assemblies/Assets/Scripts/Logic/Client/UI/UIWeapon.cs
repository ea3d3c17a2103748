/*
 * Builds the weapon shop's six slots, with slot i bound to item m_weaponIDs[i], ownership flag
 * m_WeaponIsBuy[i] and grid child i. Start finds each slot's objects, fills price and attack
 * labels from item templates, shows Buy for unowned slots and Equip for owned ones, and marks the
 * equipped weapon. Buy_Event pays from gold through BuyWeapon, or opens the gold purchase flow and
 * remembers the slot. BuyWeapon marks the slot owned, equips it and moves the highlight;
 * Equip_Event only switches the equipped weapon. While the menu tutorial is unfinished, Start
 * registers the first Buy button as tutorial step 32. The gift button is hidden while the shop is
 * shown and restored when it is disabled.
 */
using UnityEngine;

public class UIWeapon : MonoBehaviour {

    Client m_Client;
    GameObject m_Win;
    //装备按钮
    GameObject[] EquipObjs;
    //购买按钮
    GameObject[] BuyObjs;
    //是否选中
    GameObject[] SelectObj;
    //装备旗子
    GameObject[] FlagObj;
    UILabel[] EquipInfoLabel;
    /// <summary>
    /// Slot index maps to item ID. The six entries must match the six-element arrays built in Start
    /// and the grid children named 0..5.
    /// </summary>
    int[] m_weaponIDs = { 
                           19,
                           20,
                           27,
                           28,
                           29,
                           30,
                       };
    GameObject m_Grid;
	/// <summary>
	/// Records which slot's purchase fell back to the gold purchase flow.
	/// </summary>
	public int m_SelectedWeaponIndex;
    void Awake()
    {
        m_Client = Client.GetInstance();
        // Registering in Awake makes the reference available before any Start runs.
        m_Client.m_WeaponWin = this; 
    }

    void Start()
    {
        m_Win = GameObject.Find( "WeaponPanel" );
        EquipObjs = new GameObject[6];
        BuyObjs = new GameObject[6];
        SelectObj = new GameObject[6];
        FlagObj = new GameObject[6];
        
        EquipInfoLabel = new UILabel[6];
        for( int i = 0; i < SelectObj.Length; i++ )
        {
            SelectObj[i] = m_Win.transform.Find( string.Format( "List/ItemList/Grid/{0}/SelectBg", i ) ).gameObject;
            SelectObj[i].SetActive( m_Client.m_nPlayerBase.m_nWeaponID == m_weaponIDs[i] );
            FlagObj[i] = m_Win.transform.Find(string.Format("List/ItemList/Grid/{0}/flag",i)).gameObject;
            if (i == 0)
            {
                // Slot 0's flag additionally requires the weapon to be owned; the other slots'
                // flags depend only on the equipped ID.
                FlagObj[i].SetActive(m_Client.m_nPlayerBase.m_WeaponIsBuy[i] == 1 && m_Client.m_nPlayerBase.m_nWeaponID == m_weaponIDs[i]);
            }
            else
            {
                FlagObj[i].SetActive(m_Client.m_nPlayerBase.m_nWeaponID == m_weaponIDs[i]);
            }
        }
        for( int i = 0; i < EquipObjs.Length; i++ )
        {
            EquipObjs[i] = m_Win.transform.Find( string.Format( "List/ItemList/Grid/{0}/Equip", i ) ).gameObject;
            EquipObjs[i].SetActive( false );
        }
        UILabel[] priceLab = new UILabel[BuyObjs.Length];
        for( int i = 0; i < BuyObjs.Length; i++ )
        {
            BuyObjs[i] = m_Win.transform.Find( string.Format( "List/ItemList/Grid/{0}/Buy", i ) ).gameObject;
            priceLab[i] = BuyObjs[i].transform.Find( "const" ).GetComponent<UILabel>();
            priceLab[i].text = m_Client.m_ItemManager.GetTemplate( m_weaponIDs[i] ).m_nPrice.ToString();
            // Every Buy button starts hidden; the next loop shows only those for unowned slots.
            BuyObjs[i].SetActive( false );
        }
        for( int i = 0; i < BuyObjs.Length; i++ )
        {
            if( m_Client.m_nPlayerBase.m_WeaponIsBuy[i] == 0 )
            {
                BuyObjs[i].GetComponent<UIGameEvent>().onClick = Buy_Event;
                BuyObjs[i].SetActive( true );
            }
            else
            {
                EquipObjs[i].SetActive( true );
            }
            BuyObjs[i].GetComponent<UIGameEvent>().m_nIndex = i;
            // Each button is tagged with its slot number, and the handlers use their index
            // argument as that slot in m_weaponIDs and the object arrays.
            EquipObjs[i].GetComponent<UIGameEvent>().m_nIndex = i;
            EquipObjs[i].GetComponent<UIGameEvent>().onClick = Equip_Event;
        }
        m_Grid = m_Win.transform.Find( "List" ).Find( "ItemList" ).Find( "Grid" ).gameObject;
        // The grid's x position depends only on whether slot 0 is owned: -71 if it is, 61 if not.
        // BuyWeapon applies the same shift when slot 0 is bought.
        if( m_Client.m_nPlayerBase.m_WeaponIsBuy[0] == 1 )
        {
            m_Grid.transform.localPosition = new Vector3( -71, 3, 0 );
        }
        else
        {
            m_Grid.transform.localPosition = new Vector3( 61, 3, 0 );
        }
        for( int i = 0; i < EquipInfoLabel.Length; i++ )
        {
            EquipInfoLabel[i] = m_Win.transform.Find( string.Format( "List/ItemList/Grid/{0}/info", i ) ).GetComponent<UILabel>();
            EquipInfoLabel[i].text = "[43a0ff]攻击力[ffff00]" + m_Client.m_ItemManager.GetTemplate( m_weaponIDs[i] ).m_nHp.ToString();
        }
        if( Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0 )
        {
            // The tutorial must already have created its dictionary, and key 32 must not yet be
            // registered, or RegistListen fails. SetMainTutorial then shows menu text index 2.
            Client.GetInstance().m_Tutorial.RegistListen( UITutorial.TUTORIAL_EQUINWEAPON_EVENT, BuyObjs[0] );
            Client.GetInstance().m_Tutorial.SetMainTutorial( UITutorial.TUTORIAL_EQUINWEAPON_EVENT );
        }
        m_Client.m_PublicWin.ShowReturnBtn();
        m_Client.m_PublicWin.m_GiftObj.SetActive( false );
    }

    void OnDisable()
    {
        m_Client.m_PublicWin.m_GiftObj.SetActive( true );
    }
    //点击购买
    void Buy_Event( GameObject obj, int index )
    {
        SoundManger.playOneShot( Comm.SOUND_BTN, 0.5f );
        if( m_Client.m_nPlayerBase.m_nGold >= m_Client.m_ItemManager.GetTemplate( m_weaponIDs[index] ).m_nPrice )
        {
            // The saved tutorial state (step 34, finger position 4) is written before buying,
            // whichever slot is bought.
            PlayerPrefs.SetInt( "moto_tutroial", UITutorial.TUTORIAL_GOTOGAME_EVENT );
            PlayerPrefs.SetInt( "moto_tutroial_pos", 4 );
            BuyWeapon( index );
        }
        else
        {
            Debug.LogWarning( "金币不够" );
            m_Client.m_PublicWin.m_nGiftType = 14;//武器界面
            m_SelectedWeaponIndex = index;
            // Not enough gold: the gift type and slot are stored and the gold purchase flow is
            // opened instead.
            m_Client.m_PublicWin.UIPublic_GoldBt_Event( gameObject, 0 );
        }
    }
    public void BuyWeapon( int index )
    {
        // The template price is passed to UseGold as a negative amount. BuyWeapon itself does not
        // check the balance.
        m_Client.m_nPlayerBase.UseGold( -m_Client.m_ItemManager.GetTemplate( m_weaponIDs[index] ).m_nPrice );
        m_Client.m_nPlayerBase.SaveCurrency();
        m_Client.m_PublicWin.ShowCurrency();
        BuyObjs[index].SetActive( false );
        EquipObjs[index].SetActive( true );
        // Marks the slot as owned and equips it, so reopening the shop shows Equip instead of Buy.
        m_Client.m_nPlayerBase.SetWeaponIsBuy( 1, index );
        m_Client.m_nPlayerBase.SetWeaponEquip( m_weaponIDs[index] );
        for( int i = 0; i < SelectObj.Length; i++ )
        {
            SelectObj[i].SetActive( false );
        }
        SelectObj[index].SetActive( true );

        for( int i = 0; i < FlagObj.Length; i++ )
        {
            FlagObj[i].SetActive(false);
        }
        FlagObj[index].SetActive(true);

        if( index == 0 )
        {
            m_Grid.transform.localPosition = new Vector3(-71, 3, 0);
        }
    }

    //点击装备
    void Equip_Event( GameObject obj, int index )
    {
        SoundManger.playOneShot( Comm.SOUND_BTN, 0.5f );
        // There is no ownership check here, because Equip buttons are shown only for owned slots.
        m_Client.m_nPlayerBase.SetWeaponEquip( m_weaponIDs[index] );
        for( int i = 0; i < SelectObj.Length; i++ )
        {
            SelectObj[i].SetActive( false );
        }
        SelectObj[index].SetActive( true );
        for( int i = 0; i < FlagObj.Length; i++ )
        {
            FlagObj[i].SetActive(false);
        }
        FlagObj[index].SetActive(true);
    }
}
