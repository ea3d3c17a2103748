/*
 * Runs the menu's top bar, shop layer and gift popups: it finds its widgets under the
 * "UIPublicPanel" object, shows gold, energy and a once-per-second energy countdown, and switches
 * shop tabs. Every popup and buy handler reads the gift in m_nGiftTemplate, so callers set that
 * field before calling ShowGiftInfo or a Show...Win method. A buy click either grants a free gift
 * at once through GetGift or passes the gift's SDK id to m_Client.m_RunSdk.Order. BuyItemBack
 * grants the gift for a returned SDK id and uses m_nGiftType to pick which of the Client's other
 * windows to notify. Awake registers the instance on the Client singleton before Start wires
 * anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPublicWin : MonoBehaviour
{
    /// <summary>
    /// Client singleton cached in Awake; almost every method reads player data, gift templates and
    /// the SDK bridge through it.
    /// </summary>
    private Client m_Client;
    /// <summary>
    /// Root "UIPublicPanel" object. Start finds every widget below by child path under it, so
    /// renaming a child in the scene breaks the matching Find.
    /// </summary>
    private GameObject m_Win;
    public UILabel m_GoldLabel;
    public UILabel m_DiamondLabel;
    public UILabel m_PhysiclLabel;
    public UILabel m_PhysiclTimeLabel;
    public GameObject m_ReturnBtn;
    public GameObject m_HelpBtn;
    public GameObject m_AboutBtn;
    public UILabel m_MotoNameLabel;

    //Shop
    public GameObject m_ShopWin;
    public GameObject m_BuyGoldWin;
    public GameObject m_PhysicalWin;
    public GameObject m_GilfWin;
    public GameObject m_BuyGoldBtn;
    public GameObject m_PhysicalBtn;
    public GameObject m_GilfBtn;
    /// <summary>
    /// Shop tab last opened: 0 after Start, 1 energy, 2 gold, 3 gifts.
    /// </summary>
    public int m_nWinIndex;
    /// <summary>
    /// Gift template ids for the gold tab in slot order. Slot i is child "Item"+i of m_BuyGoldWin,
    /// and its buy button carries i back as an index into this array.
    /// </summary>
    public int[] m_nGoldID = new int[] { 14, 10, 11, 12 };
    /// <summary>
    /// Template ids for the energy tab, shown in slots "Item0" and "Item1" of m_PhysicalWin.
    /// </summary>
    public int[] m_nPhysicalID = new int[] { 7, 8 };
    /// <summary>
    /// Template ids for the gift tab. It needs at least as many entries as m_nGiftObjList (8),
    /// because ShowGiftPanel loops over the slot list and indexes this array with the same i.
    /// </summary>
    public int[] m_nGiftID = new int[] { 20, 19, 15, 18, 17, 16, 13, 5 };

    //Gift
    private GameObject m_GiftInfoWin1;
    private GameObject m_GiftInfoWin2;
    private GameObject m_GiftInfoWin3;
    private GameObject m_GiftInfoWin4;
    private GameObject m_GiftInfoWin5;
    private GameObject m_GiftInfoWin6;
    private GameObject m_GiftInfoWin7;
    /// <summary>
    /// Gift that the popups and buy handlers act on. Set it before ShowGiftInfo, any Show...Win
    /// call or a buy click; BuyItemBack compares its SDK id with the id returned from the SDK.
    /// </summary>
    public GiftTemplate m_nGiftTemplate;
    /// <summary>
    /// Why the current gift popup was opened. 1 is the free gift and 4 the level gift; 10 to 19
    /// choose the follow-up in BuyItemBack, and 15 and 17 also make GetGift skip gold content. It
    /// is reset to 0 when gift popups close and at the end of BuyItemBack.
    /// </summary>
    public int m_nGiftType;
    public GameObject m_GoldGiftWin;
    public GameObject m_PhysicalGiftWin;
    /// <summary>
    /// Pools from which a random gift id is drawn for popups. m_n10RMBGift is used when GetDateType
    /// returns 1 (8:00 to 17:59 local), and this one otherwise or for the gift button.
    /// </summary>
    public int[] m_n20RMBGift = new int[] { 18, 19, 20 };
    public int[] m_n10RMBGift = new int[] { 18, 19 };
    /// <summary>
    /// Template id that IsShowFreeGift offers while the player record says the free gift is
    /// unclaimed.
    /// </summary>
    public int m_nFreeGiftID = 1;

    //ItemInfo
    public string[] m_strItemName = new string[] { "导弹", "技巧手套", "开局冲刺", "氮气", "爆发增速", "润滑套件", "金币", "体力", string.Empty, "哈雷蓝鸟" };
    public string[] m_strItemDes = new string[] { "击杀敌人,摧毁汽车", "增加道具拾取成功率", "开局快速冲刺一段时间", "使用后加速一段时间", "增加摩托能达到的最大速度", "增加摩托的加速能力", "游戏货币,可购买道具", "进入关卡的能量", string.Empty, "哈雷蓝鸟摩托车" };
    public string[] m_strItemIcon = new string[] { "daodan", "jiqiao", "chongci", "danqitubiao2", "addspeed1", "addspeed2", "jinbitubiao1", "tilitubiao", string.Empty, "Moto4" };
    /// <summary>
    /// Backdrop "bk", shown and hidden together with the info bar by ShowPublic.
    /// </summary>
    public GameObject m_BackObj;

    //BaseInfo
    public GameObject m_BaseInfoObj;

    //退出
    public GameObject m_ExitWin;

    //提示
    public GameObject m_TipWind;
    public UILabel m_TipNameLabel;
    public UILabel m_TipDesLabel;
    /// <summary>
    /// Eight gift-tab slots, filled in Start from children "Item0" to "Item7" of m_GilfWin.
    /// ShowGiftPanel, IsShowMoto4Gift and IsShowNewPlayerGift address them by index.
    /// </summary>
    public Transform[] m_nGiftObjList = new Transform[8];

    //福利
    public GameObject m_GiftObj;
    /// <summary>
    /// Real time of the last countdown refresh; Update compares it with Time.realtimeSinceStartup.
    /// </summary>
    private float m_nLastTime;

    //计费
    public string m_nBtnName;

    /// <summary>
    /// Registers on the Client singleton in Awake, which Unity runs before Start, so other scripts
    /// can reach this window through Client.m_PublicWin.
    /// </summary>
    private void Awake() {
		m_Client = Client.GetInstance();
        m_Client.m_PublicWin = this;
    }

    void Start () {
        // One-click-buy value 1 picks the first caption and any other value the second. This must
        // run before ShowBuyGoldPanel, ShowPhysicalPanel and ShowGiftPanel, which copy m_nBtnName
        // into their buttons.
        if (m_Client.m_RunSdk.GetOneClickBuy() == 1) {
            m_nBtnName = "立即获取";
        }else {
            m_nBtnName = "一键购买";
        }
        
        SoundManger.playMusic(Comm.SOUND_BG, true, 0.5f);
        m_nLastTime = 0;
        m_nWinIndex = 0;
        // GameObject.Find returns only active objects, so the panel must be active in the scene
        // when Start runs.
        m_Win = GameObject.Find("UIPublicPanel");
        m_GoldLabel = m_Win.transform.Find("Info").Find("gold").GetComponentInChildren<UILabel>();
        m_PhysiclLabel = m_Win.transform.Find("Info").Find("Physical").Find("count").GetComponent<UILabel>();
        m_PhysiclTimeLabel = m_Win.transform.Find("Info").Find("Physical").Find("time").GetComponent<UILabel>();
        m_ReturnBtn = m_Win.transform.Find("Info").Find("Return").gameObject;
        m_HelpBtn = m_Win.transform.Find("Info").Find("help").gameObject;
        m_AboutBtn = m_Win.transform.Find("Info").Find("about").gameObject;
        m_MotoNameLabel = m_Win.transform.Find("Info").Find("name").GetComponent<UILabel>();

        m_ShopWin = m_Win.transform.Find("ShopPanel").gameObject;
        m_BuyGoldWin = m_ShopWin.transform.Find("GoldList").Find("List").Find("goldWin").gameObject;
        m_PhysicalWin = m_ShopWin.transform.Find("GoldList").Find("List").Find("physicalWin").gameObject;
        m_GilfWin = m_ShopWin.transform.Find("GoldList").Find("List").Find("giftWin").gameObject;
        m_BuyGoldBtn = m_ShopWin.transform.Find("GoldList").Find("Gold").gameObject;
        m_PhysicalBtn = m_ShopWin.transform.Find("GoldList").Find("physical").gameObject;
        m_GilfBtn = m_ShopWin.transform.Find("GoldList").Find("gift").gameObject;
        // Initial tab sprites mark the energy tab as selected (suffix 2) and the other two as
        // unselected (suffix 1), the same state ShopPanel_PhysicalBt_Event sets.
        m_PhysicalBtn.transform.GetComponent<UISprite>().spriteName = "shop_buyphysicalbtn2";
        m_BuyGoldBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygoldbtn1";
        m_GilfBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygiftbtn1";

        m_GiftInfoWin1 = m_Win.transform.Find("GiftInfo1").gameObject;
        m_GiftInfoWin2 = m_Win.transform.Find("GiftInfo2").gameObject;
        m_GiftInfoWin3 = m_Win.transform.Find("GiftInfo3").gameObject;
        m_GiftInfoWin4 = m_Win.transform.Find("GiftInfo4").gameObject;
        m_GiftInfoWin5 = m_Win.transform.Find("GiftInfo5").gameObject;
        m_GiftInfoWin6 = m_Win.transform.Find("GiftInfo6").gameObject;
        m_GiftInfoWin7 = m_Win.transform.Find("GiftInfo7").gameObject;
        m_GoldGiftWin = m_Win.transform.Find("GoldGift").gameObject;
        m_PhysicalGiftWin = m_Win.transform.Find("PhysicalGift").gameObject;
        m_BackObj = m_Win.transform.Find("bk").gameObject;

        m_BaseInfoObj = m_Win.transform.Find("Info").gameObject;

        m_ExitWin = m_Win.transform.Find("Exit").gameObject;

        m_TipWind = m_Win.transform.Find("TipWind").gameObject;
        m_TipNameLabel = m_TipWind.transform.Find("name").GetComponent<UILabel>();
        m_TipDesLabel = m_TipWind.transform.Find("des").GetComponent<UILabel>();

        m_GiftObj = m_Win.transform.Find("Info").Find("gift").gameObject;

        // Slots must be collected here, before ShowGiftPanel reads them below.
        for (int i = 0; i < m_nGiftObjList.Length; i++)
        {
            m_nGiftObjList[i] = m_GilfWin.transform.Find("Item" + i);
        }

        // Labels, handlers and panel contents are set up first, then every shop view and popup is
        // hidden. IsShowFreeGift comes after the hiding block, so a popup it opens stays visible.
        ShowCurrency();
        WinEvent();
        ShowBuyGoldPanel();
        ShowPhysicalPanel();
        ShowGiftPanel();
        m_BuyGoldWin.SetActive(false);
        m_ShopWin.SetActive(false);
        m_GilfWin.SetActive(false);
        m_PhysicalWin.SetActive(false);
        m_GiftInfoWin1.SetActive(false);
        m_GiftInfoWin2.SetActive(false);
        m_GiftInfoWin3.SetActive(false);
        m_GiftInfoWin4.SetActive(false);
        m_GiftInfoWin5.SetActive(false);
        m_GiftInfoWin6.SetActive(false);
        m_GiftInfoWin7.SetActive(false);
        m_GoldGiftWin.SetActive(false);
        m_PhysicalGiftWin.SetActive(false);
        m_ExitWin.SetActive(false);
        m_TipWind.SetActive(false);
        IsShowFreeGift();
        IsShowGiftBtn();
	}

    /// <summary>
    /// Refreshes the energy countdown at most once per real second. realtimeSinceStartup ignores
    /// Time.timeScale, so the timer keeps ticking while game time is scaled or stopped.
    /// </summary>
    void Update() {
        if (Time.realtimeSinceStartup - m_nLastTime >= 1.0f)
        {
            m_nLastTime = Time.realtimeSinceStartup;
            ShowPhysiclTime();
        }
    }

    #region Currency
    /// <summary>
    /// Writes gold and "current/max" energy; 3 of 5 energy shows "3/5". It runs after every grant
    /// and on every countdown tick.
    /// </summary>
    public void ShowCurrency()
    {
        m_GoldLabel.text = string.Empty + m_Client.m_nPlayerBase.m_nGold;
        m_PhysiclLabel.text = string.Empty + m_Client.m_nPlayerBase.m_nPhysical + "/" + m_Client.m_nPlayerBase.m_nMaxPhyscil;
    }

    public void ShowMotoName(MotoItem motoItem) {
        m_MotoNameLabel.text = motoItem.m_nTemplate.m_strName;
    }
        
    #endregion

    #region Win
    /// <summary>
    /// Binds click handlers by child path. All seven gift-info windows share the same buy and close
    /// handlers, which read m_nGiftTemplate rather than the window that was clicked.
    /// </summary>
    void WinEvent()
    {
        m_Win.transform.Find("Info").Find("Return").GetComponent<UIGameEvent>().onClick = UIPublic_ReturnBt_Event;
        m_Win.transform.Find("Info").Find("gold").Find("add").GetComponent<UIGameEvent>().onClick = UIPublic_GoldBt_Event;
        m_Win.transform.Find("Info").Find("Physical").Find("add").GetComponent<UIGameEvent>().onClick = UIPublic_PhysicalBt_Event;
        m_ShopWin.transform.Find("GoldList").Find("Close").GetComponent<UIGameEvent>().onClick = BuyGold_CloseBt_Event;
        m_PhysicalBtn.transform.GetComponent<UIGameEvent>().onClick = ShopPanel_PhysicalBt_Event;
        m_GilfBtn.transform.GetComponent<UIGameEvent>().onClick = ShopPanel_GiftBt_Event;
        m_BuyGoldBtn.transform.GetComponent<UIGameEvent>().onClick = ShopPanel_GoldBt_Event;
        m_GiftInfoWin1.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin1.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GiftInfoWin2.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin2.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GiftInfoWin3.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin3.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GiftInfoWin4.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin4.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GiftInfoWin5.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin5.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GiftInfoWin6.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin6.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GiftInfoWin7.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GiftWin_BuyBt_Event;
        m_GiftInfoWin7.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GiftWin_CloseBt_Event;
        m_GoldGiftWin.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = GoldGift_BuyBt_Event;
        m_GoldGiftWin.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = GoldGift_ClostBt_Event;
        m_PhysicalGiftWin.transform.Find("Info").Find("Buy").GetComponent<UIGameEvent>().onClick = PhysicalGift_BuyBt_Event;
        m_PhysicalGiftWin.transform.Find("Info").Find("Close").GetComponent<UIGameEvent>().onClick = PhysicalGift_ClostBt_Event;
        m_ExitWin.transform.Find("ExitWinPart").Find("ExitOk").GetComponent<UIGameEvent>().onClick = Exit_OkBt_Event;
        m_ExitWin.transform.Find("ExitWinPart").Find("ExitCancel").GetComponent<UIGameEvent>().onClick = Exit_CancleBt_Event;
        m_TipWind.transform.Find("bk").GetComponent<UIGameEvent>().onClick = Tip_CloseBt_Event;
        m_GiftObj.GetComponent<UIGameEvent>().onClick = Main_ShowGiftBt_Event;
        m_Win.transform.Find("Info").Find("about").GetComponent<UIGameEvent>().onClick = Main_AboutBt_Event;
        m_Win.transform.Find("Info").Find("help").GetComponent<UIGameEvent>().onClick = Main_HelpBt_Event;
    }

    /// <summary>
    /// Opens the exit confirmation and pauses the scene window if one exists. The activeSelf check
    /// keeps a second call from reapplying the pause while the window is already open.
    /// </summary>
    public void ShowExitWin()
    {
        if (!m_ExitWin.activeSelf)
        {
            m_ExitWin.SetActive(true);
            if (m_Client.m_SceneWin != null)
            {
                m_Client.m_SceneWin.m_bIsPase = true;
            }
        }
    }

    public void Exit_OkBt_Event(GameObject obj,int index)
    {
        Application.Quit();
    }

    /// <summary>
    /// Cancel hides the confirmation and lifts the pause set by ShowExitWin.
    /// </summary>
    public void Exit_CancleBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_ExitWin.SetActive(false);
        if (m_Client.m_SceneWin != null)
        {
            m_Client.m_SceneWin.m_bIsPase = false;
        }
    }

    /// <summary>
    /// Return routing depends on the current screen name. From the map, property or weapon screen
    /// it goes to the main window; from the buy-item screen it goes to the map. A gift popup
    /// follows only when the SDK popup order and the tutorial-update flag are both nonzero;
    /// otherwise the method returns right after switching screens.
    /// </summary>
    void UIPublic_ReturnBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        if (m_Client.m_strCurrentScriptName == "UiMapWin" || m_Client.m_strCurrentScriptName == "UIProperty" || m_Client.m_strCurrentScriptName == "UIWeapon")
        {
            m_Client.ShowMainWindow();
            if (m_Client.m_RunSdk.GetPopupOrder() == 0 || Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0) {
                return;
            }
            // Returning to the main window always offers gift template 20.
            m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(20);
            
            if (m_Client.m_RunSdk.GetPopupOrder() != 0) {
                ShowGiftInfo();
            }
        }
        else if (m_Client.m_strCurrentScriptName == "UiBuyItemWin") {
            m_Client.ShowMapWindow();
            if (m_Client.m_RunSdk.GetPopupOrder() == 0 || Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0) {
                return;
            }
            // The pool depends on time of day. At 10:00 GetDateType returns 1 and the id comes
            // from m_n10RMBGift (18 or 19); at 20:00 it returns 2 and the id comes from
            // m_n20RMBGift (18, 19 or 20). Random.Range with int bounds excludes the upper bound,
            // so the index stays in range.
            int nGiftId = 0;
            if (m_Client.m_PublicWin.GetDateType() == 1) {
                nGiftId = m_Client.m_PublicWin.m_n10RMBGift[UnityEngine.Random.Range(0, m_Client.m_PublicWin.m_n10RMBGift.Length)];
            } else {
                nGiftId = m_Client.m_PublicWin.m_n20RMBGift[UnityEngine.Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
            }
            m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(nGiftId);
            m_Client.m_PublicWin.ShowGiftInfo();
        }
    }

    /// <summary>
    /// The top-bar gold "add" button always opens gift template 14 in the gold popup.
    /// </summary>
    public void UIPublic_GoldBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(14);
        ShowGoldGiftWin(m_nGiftTemplate);
    }
    
    /// <summary>
    /// The top-bar energy "add" button always opens gift template 7 in the energy popup.
    /// </summary>
    public void UIPublic_PhysicalBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(7);
        ShowPhysicalGiftWin(m_nGiftTemplate);
    }

    /// <summary>
    /// On the main screen the return button is hidden, help and about are shown, and the gift
    /// button sits at y 40. On any other screen the return button replaces help and about, and the
    /// gift button moves up to y 145.
    /// </summary>
    public void ShowReturnBtn()
    {
        if (m_Client.m_strCurrentScriptName == "MainWin")
        {
            m_ReturnBtn.SetActive(false);
            m_HelpBtn.SetActive(true);
            m_AboutBtn.SetActive(true);
            m_GiftObj.transform.localPosition = new Vector3(354, 40, 0);
        }
        else
        {
            m_ReturnBtn.SetActive(true);
            m_HelpBtn.SetActive(false);
            m_AboutBtn.SetActive(false);
            m_GiftObj.transform.localPosition = new Vector3(354, 145, 0);
        }
    }

    /// <summary>
    /// Hiding turns off only the info bar and backdrop and leaves m_Win active. Showing also draws
    /// a new gift-button pick through IsShowGiftBtn.
    /// </summary>
    public void ShowPublic(bool flag) {
        if (flag) {
            m_Win.SetActive(true);
            m_BaseInfoObj.SetActive(true);
            m_BackObj.SetActive(true);
            IsShowGiftBtn();
        }else {
            m_BaseInfoObj.SetActive(false);
            m_BackObj.SetActive(false);
        }
    }
    #endregion

    #region ShopPanel

    /// <summary>
    /// Hiding m_ShopWin also hides all three lists, since they sit under it in the hierarchy; the
    /// gold list is also switched off itself.
    /// </summary>
    public void BuyGold_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_ShopWin.SetActive(false);
        m_BuyGoldWin.SetActive(false);
    }

    /// <summary>
    /// Fills each gold slot from its template: name, price for the phone type, description, logo
    /// and shop icon. It then points the Buy button at BuyGold_BuyBt_Event with the slot index. The
    /// price color tag is light grey in one-click-buy mode 1 and red otherwise.
    /// </summary>
    public void ShowBuyGoldPanel()
    {
        Transform tran = null;
        UILabel label = null;
        UISprite sprite = null;
        UIGameEvent gameEvent = null;
        GiftTemplate giftTemplate = null;
        // Price column: a phone type below 1 uses column 0, otherwise type % 4 - 1, so types 1, 2
        // and 3 give columns 0, 1 and 2, and type 5 wraps back to 0. The same formula is used for
        // every price lookup in this class.
        int phoneType = m_Client.m_RunSdk.GetPhoneType() < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1;
        for (int i = 0; i < m_nGoldID.Length; i++)
        {
            giftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[i]);
            tran = m_BuyGoldWin.transform.Find("Item" + i);
            label = tran.Find("name").GetComponent<UILabel>();
            label.text = giftTemplate.m_strName;
            label = tran.Find("price").GetComponent<UILabel>();
            if (m_Client.m_RunSdk.GetOneClickBuy() == 1) {
                label.text = "[b8b8b8]现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            }else {
                label.text = "[ff0000]现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            }
            label = tran.Find("Count").GetComponent<UILabel>();
            label.text = giftTemplate.m_strDes;
            sprite = tran.Find("Flag").GetComponent<UISprite>();
            sprite.spriteName = giftTemplate.m_strLogo;
            sprite = tran.Find("Sprite").GetComponent<UISprite>();
            sprite.spriteName = giftTemplate.m_strIcon_Shop;
            gameEvent = tran.Find("Buy").GetComponent<UIGameEvent>();
            gameEvent.onClick = BuyGold_BuyBt_Event;
            gameEvent.m_nIndex = i;
            gameEvent.GetComponentInChildren<UILabel>().text = m_nBtnName;
        }
    }

    /// <summary>
    /// Same layout as ShowBuyGoldPanel, applied to the energy tab; its buttons go to
    /// BuyPhysical_BuyBt_Event.
    /// </summary>
    public void ShowPhysicalPanel()
    {
        Transform tran = null;
        UILabel label = null;
        UISprite sprite = null;
        UIGameEvent gameEvent = null;
        GiftTemplate giftTemplate = null;
        int phoneType = m_Client.m_RunSdk.GetPhoneType() < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1;
        for (int i = 0; i < m_nPhysicalID.Length; i++)
        {
            giftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[i]);
            tran = m_PhysicalWin.transform.Find("Item" + i);
            label = tran.Find("name").GetComponent<UILabel>();
            label.text = giftTemplate.m_strName;
            label = tran.Find("price").GetComponent<UILabel>();
            if (m_Client.m_RunSdk.GetOneClickBuy() == 1) {
                label.text = "[b8b8b8]现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            }else {
                label.text = "[ff0000]现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            }
            
            label = tran.Find("Count").GetComponent<UILabel>();
            label.text = giftTemplate.m_strDes;
            sprite = tran.Find("Flag").GetComponent<UISprite>();
            sprite.spriteName = giftTemplate.m_strLogo;
            sprite = tran.Find("Sprite").GetComponent<UISprite>();
            sprite.spriteName = giftTemplate.m_strIcon_Shop;
            gameEvent = tran.Find("Buy").GetComponent<UIGameEvent>();
            gameEvent.onClick = BuyPhysical_BuyBt_Event;
            gameEvent.m_nIndex = i;
            gameEvent.GetComponentInChildren<UILabel>().text = m_nBtnName;
        }
    }

    /// <summary>
    /// Gift-tab version. It loops over the eight slots gathered in Start instead of finding them by
    /// name, and its Buy buttons go to BuyGift_BuyBt_Event.
    /// </summary>
    public void ShowGiftPanel()
    {
        Transform tran = null;
        UILabel label = null;
        UISprite sprite = null;
        UIGameEvent gameEvent = null;
        GiftTemplate giftTemplate = null;
        int phoneType = m_Client.m_RunSdk.GetPhoneType() < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1;
        for (int i = 0; i < m_nGiftObjList.Length; i++)
        {
            giftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftID[i]);
            tran = m_nGiftObjList[i];
            label = tran.Find("Count").GetComponent<UILabel>();
            label.text = giftTemplate.m_strDes;
            label = tran.Find("name").GetComponent<UILabel>();
            label.text = giftTemplate.m_strName;
            sprite = tran.Find("Flag").GetComponent<UISprite>();
            sprite.spriteName = giftTemplate.m_strLogo;
            sprite = tran.Find("Sprite").GetComponent<UISprite>();
            sprite.spriteName = giftTemplate.m_strIcon_Shop;
            gameEvent = tran.Find("Buy").GetComponent<UIGameEvent>();
            gameEvent.onClick = BuyGift_BuyBt_Event;
            gameEvent.m_nIndex = i;
            gameEvent.GetComponentInChildren<UILabel>().text = m_nBtnName;
            label = tran.Find("price").GetComponent<UILabel>();
            if (m_Client.m_RunSdk.GetOneClickBuy() == 1) {
                label.text = "[b8b8b8]现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            }else {
                label.text = "[ff0000]现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            }
        }
    }


    /// <summary>
    /// Maps the button's slot index back through the gold id array and stores the template in
    /// m_nGiftTemplate so BuyItemBack can match it. It then places an order with the template's SDK
    /// id; nothing is granted here.
    /// </summary>
    public void BuyGold_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGoldID[index]);
        if (m_Client.m_RunSdk != null)
        {
            m_Client.m_RunSdk.Order(m_nGiftTemplate.m_nSdk_Id);
        }
        Debug.Log(index);
    }

    /// <summary>
    /// Energy-tab equivalent of BuyGold_BuyBt_Event, using m_nPhysicalID.
    /// </summary>
    public void BuyPhysical_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nPhysicalID[index]);
        if (m_Client.m_RunSdk != null)
        {
            m_Client.m_RunSdk.Order(m_nGiftTemplate.m_nSdk_Id);
        }
        Debug.Log(index);
    }

    /// <summary>
    /// Gift-tab equivalent of BuyGold_BuyBt_Event, using m_nGiftID.
    /// </summary>
    public void BuyGift_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        Debug.Log(index);
        m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftID[index]);
        if (m_Client.m_RunSdk != null)
        {
            m_Client.m_RunSdk.Order(m_nGiftTemplate.m_nSdk_Id);
        }
    }

    /// <summary>
    /// Shows no timer when energy is full. Otherwise UpDateEnergy returns the time since the last
    /// refill, and the label counts down what is left of Comm.PHYSICL_ADD_TIME; with 300 s and 175
    /// s passed it shows "02:05". The currency labels are redrawn each tick so the energy count
    /// keeps up.
    /// </summary>
    public void ShowPhysiclTime()
    {
        if (m_Client.m_nPlayerBase.m_nPhysical >= m_Client.m_nPlayerBase.m_nMaxPhyscil)
        {
            m_PhysiclTimeLabel.text = string.Empty;
            return;
        }
        TimeSpan timeSpan = m_Client.m_nPlayerBase.UpDateEnergy();
        m_PhysiclTimeLabel.text = GetFlotString(Comm.PHYSICL_ADD_TIME - (int)timeSpan.TotalSeconds);
        ShowCurrency();
    }

    /// <summary>
    /// Formats seconds as mm:ss with leading zeros: 65 gives "01:05" and 754 gives "12:34". Minutes
    /// are not capped, so 3600 gives "60:00".
    /// </summary>
    public string GetFlotString(int nTime)
    {
        string txt = string.Empty;
        int iTime = nTime / 60;
        if (iTime < 10)
        {
            txt += "0" + iTime + ":";
        }
        else
        {
            txt += iTime + ":";
        }
        iTime = nTime % 60;
        if (iTime < 10)
        {
            txt += "0" + iTime;
        }
        else
        {
            txt += iTime;
        }
        return txt;
    }

    /// <summary>
    /// Each tab handler resets the list scroll and records the tab in m_nWinIndex. It then shows
    /// only its own list and swaps the three tab sprites so the chosen tab uses suffix 2.
    /// </summary>
    public void ShopPanel_PhysicalBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        ShopBtnChange(obj);
        m_nWinIndex = 1;
        m_ShopWin.SetActive(true);
        m_BuyGoldWin.SetActive(false);
        m_GilfWin.SetActive(false);
        m_PhysicalWin.SetActive(true);
        m_PhysicalBtn.transform.GetComponent<UISprite>().spriteName = "shop_buyphysicalbtn2";
        m_BuyGoldBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygoldbtn1";
        m_GilfBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygiftbtn1";
    }

    public void ShopPanel_GiftBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        ShopBtnChange(obj);
        m_nWinIndex = 3;
        m_ShopWin.SetActive(true);
        m_BuyGoldWin.SetActive(false);
        m_GilfWin.SetActive(true);
        m_PhysicalWin.SetActive(false);
        m_PhysicalBtn.transform.GetComponent<UISprite>().spriteName = "shop_buyphysicalbtn1";
        m_BuyGoldBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygoldbtn1";
        m_GilfBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygiftbtn2";
        // Rechecks moto item 3 each time the gift tab opens, so slot 2 is removed once that moto's
        // state is nonzero.
        IsShowMoto4Gift();
    }

    public void ShopPanel_GoldBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        ShopBtnChange(obj);
        m_nWinIndex = 2;
        m_ShopWin.SetActive(true);
        m_BuyGoldWin.SetActive(true);
        m_GilfWin.SetActive(false);
        m_PhysicalWin.SetActive(false);
        m_PhysicalBtn.transform.GetComponent<UISprite>().spriteName = "shop_buyphysicalbtn1";
        m_BuyGoldBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygoldbtn2";
        m_GilfBtn.transform.GetComponent<UISprite>().spriteName = "shop_buygiftbtn1";
    }

    /// <summary>
    /// Moves all three list parents back to (-55, -26) and zeroes their UIPanel clip offsets. This
    /// undoes any scrolling, so each tab opens at its start position.
    /// </summary>
    void ShopBtnChange(GameObject current) {
        m_BuyGoldWin.transform.parent.localPosition = new Vector3(-55, -26, 0);
        m_BuyGoldWin.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        m_PhysicalWin.transform.parent.localPosition = new Vector3(-55, -26, 0);
        m_PhysicalWin.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        m_GilfWin.transform.parent.localPosition = new Vector3(-55, -26, 0);
        m_GilfWin.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
    }

    #endregion

    #region GiftInfo
    /// <summary>
    /// Buy button of the gift-info popups. A gift priced 0 for this phone type is granted on the
    /// spot. Type 1 also records the free gift as taken and, at the tutorial's buy-moto step,
    /// advances the tutorial; type 4 records the first level gift. A priced gift is only ordered
    /// through the SDK.
    /// </summary>
    public void GiftWin_BuyBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        int phoneType = m_Client.m_RunSdk.GetPhoneType() < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1;
        if (m_nGiftTemplate.m_nPrice[phoneType] == 0)
        {
            GetGift(m_nGiftTemplate);
            if (m_nGiftType == 1) {
                m_Client.m_nPlayerBase.m_nGetFreeGift = 1;
                m_Client.m_nPlayerBase.SaveGiftInfo();
                if (Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 0 && Client.GetInstance().m_Tutorial.m_StepCount == UITutorial.TUTORIAL_BUYMOTO_EVENT) //教程
                {
                    Client.GetInstance().m_Tutorial.SetMainTutorial(UITutorial.TUTORIAL_BUYMOTO_EVENT);
                }
            }
            else if (m_nGiftType == 4) {
                m_Client.m_nPlayerBase.m_nGetGiftLevel[0] = 1;
                m_Client.m_nPlayerBase.SaveGiftLevelInfo();
            }
        }
        else
        {
            if (m_Client.m_RunSdk != null)
            {
                m_Client.m_RunSdk.Order(m_nGiftTemplate.m_nSdk_Id);
            }
        }
        // Closing passes this component's own gameObject; the close handler also resets
        // m_nGiftType to 0.
        if (m_GiftInfoWin1.activeSelf || m_GiftInfoWin2.activeSelf || m_GiftInfoWin3.activeSelf || m_GiftInfoWin4.activeSelf || m_GiftInfoWin5.activeSelf || m_GiftInfoWin6.activeSelf || m_GiftInfoWin7.activeSelf) {
            GiftWin_CloseBt_Event(gameObject,0);
        }
    }

    /// <summary>
    /// Hides all seven gift-info windows, clears m_nGiftType and resumes the scene window if one
    /// exists.
    /// </summary>
    public void GiftWin_CloseBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_GiftInfoWin1.SetActive(false);
        m_GiftInfoWin2.SetActive(false);
        m_GiftInfoWin3.SetActive(false);
        m_GiftInfoWin4.SetActive(false);
        m_GiftInfoWin5.SetActive(false);
        m_GiftInfoWin6.SetActive(false);
        m_GiftInfoWin7.SetActive(false);
        m_nGiftType = 0;
        if (m_Client.m_SceneWin != null)
        {
            m_Client.m_SceneWin.m_bIsPase = false;
        }
    }

    /// <summary>
    /// Chooses the popup from the template's frame value. 1 opens the gold popup, 2 the energy
    /// popup, and 3 to 9 the gift-info window numbered frame minus 2; frame 5 uses m_GiftInfoWin3.
    /// Any other frame shows nothing.
    /// </summary>
    public void ShowGiftInfo()
    {
        switch (m_nGiftTemplate.m_nFrame)
        {
            case 1:
                ShowGoldGiftWin(m_nGiftTemplate);
                break;
            case 2:
                ShowPhysicalGiftWin(m_nGiftTemplate);
                break;
            case 3:
                ShowGiftWin(1, m_nGiftTemplate);
                break;
            case 4:
                ShowGiftWin(2, m_nGiftTemplate);
                break;
            case 5:
                ShowGiftWin(3, m_nGiftTemplate);
                break;
            case 6:
                ShowGiftWin(4, m_nGiftTemplate);
                break;
            case 7:
                ShowGiftWin(5, m_nGiftTemplate);
                break;
            case 8:
                ShowGiftWin(6, m_nGiftTemplate);
                break;
            case 9:
                ShowGiftWin(7, m_nGiftTemplate);
                break;
        }
    }

    /// <summary>
    /// Fills gift-info window number count from m_nGiftTemplate. Slot children are named "0" to
    /// count-1, and a slot shows only when the gift has that many content entries, so a two-entry
    /// gift in window 3 hides slot "2". Slots show the amount and icon, show the name only in
    /// windows 1 to 3, and pass the item id to Gilf_TipBt_Event.
    /// </summary>
    private void ShowGiftWin(int count, GiftTemplate giftTemplate)
    {
        if (count < 1 || count > 7 || giftTemplate == null)
        {
            return;
        }
        GameObject win = null;
        switch (count)
        {
            case 1:
                win = m_GiftInfoWin1;
                break;
            case 2:
                win = m_GiftInfoWin2;
                break;
            case 3:
                win = m_GiftInfoWin3;
                break;
            case 4:
                win = m_GiftInfoWin4;
                break;
            case 5:
                win = m_GiftInfoWin5;
                break;
            case 6:
                win = m_GiftInfoWin6;
                break;
            case 7:
                win = m_GiftInfoWin7;
                break;
        }
        win.SetActive(true);
        UILabel label = win.transform.Find("Info").Find("name").GetComponent<UILabel>();
        label.text = m_nGiftTemplate.m_strName;
        // Window 1 has a single slot and also shows the description of its first item.
        if (count == 1) {
            label = win.transform.Find("Info").Find("describe").GetComponent<UILabel>();
            label.text = m_strItemDes[m_nGiftTemplate.m_nContent[0][0] - 1];
        }
        label = win.transform.Find("Info").Find("prompt").GetComponent<UILabel>();
        int phoneType = m_Client.m_RunSdk.GetPhoneType()  < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1 ;
        // A zero price leaves the prompt empty; otherwise the prompt shows the price for this
        // phone type.
        if (m_nGiftTemplate.m_nPrice[phoneType] == 0)
        {
            label.text = string.Empty;
        }
        else
        {
            label.text = "现仅需" + m_nGiftTemplate.m_nPrice[phoneType] + "元";
        }
        Transform tran = null;
        for (int i = 0; i < count; i++) {
            tran = win.transform.Find("Info").Find(i.ToString());
            if (m_nGiftTemplate.m_nContent.Length > i) {
                tran.gameObject.SetActive(true);
                label = tran.Find("count").GetComponent<UILabel>();
                label.text = string.Empty + m_nGiftTemplate.m_nContent[i][1];
                if (count <= 3){
                    label = tran.Find("name").GetComponent<UILabel>();
                    label.text = m_strItemName[m_nGiftTemplate.m_nContent[i][0] - 1];
                }
                tran.Find("icon").GetComponent<UISprite>().spriteName = m_strItemIcon[m_nGiftTemplate.m_nContent[i][0] - 1];
                tran.GetComponent<UIGameEvent>().onClick = Gilf_TipBt_Event;
                tran.GetComponent<UIGameEvent>().m_nIndex = m_nGiftTemplate.m_nContent[i][0];
            }else {
                tran.gameObject.SetActive(false);
            }
        }
        UISprite sprite = win.transform.Find("Info").Find("Flag").GetComponent<UISprite>();
        sprite.spriteName = m_nGiftTemplate.m_strDes_Flag;
        sprite.MakePixelPerfect();
        // A free gift gets a fixed caption and its close button is hidden. A priced gift gets
        // m_nBtnName and a visible close button.
        if (m_nGiftTemplate.m_nPrice[phoneType] == 0)
        {
            win.transform.Find("Info").Find("Buy").GetComponentInChildren<UILabel>().text = "免费获取";
            win.transform.Find("Info").Find("Close").gameObject.SetActive(false);
        }
        else
        {
            win.transform.Find("Info").Find("Buy").GetComponentInChildren<UILabel>().text = m_nBtnName;
            win.transform.Find("Info").Find("Close").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 金币礼包
    /// </summary>
    public void ShowGoldGiftWin(GiftTemplate giftTemplate) {
        // Gold popup. The caller must also have set m_nGiftTemplate, because GoldGift_BuyBt_Event
        // acts on that field rather than on this parameter.
        m_GoldGiftWin.SetActive(true);
        Transform tran = m_GoldGiftWin.transform.Find("Info");
        UILabel label = tran.Find("name").GetComponent<UILabel>();
        label.text = giftTemplate.m_strName;
        UISprite sprite = tran.Find("gold").GetComponent<UISprite>();
        // Icon follows the gold amount in the first content entry: below 2000 uses icon 1, 2000 to
        // 49999 icon 2, 50000 to 99999 icon 3, and 100000 or more icon 4. 60000 gold gives
        // "jinbitubiao3".
        int iCount = giftTemplate.m_nContent[0][1];
        int index = 1;
        if (iCount < 2000)
        {
            index = 1;
        }
        else if (iCount >= 2000 && iCount < 50000)
        {
            index = 2;
        }
        else if (iCount >= 50000 && iCount < 100000)
        {
            index = 3;
        }
        else
        {
            index = 4;
        }
        sprite.spriteName = "jinbitubiao" + index;
        label = tran.Find("gold").GetComponentInChildren<UILabel>();
        label.text = giftTemplate.m_strDes;
        label = tran.Find("prompt").GetComponent<UILabel>();
        int phoneType = m_Client.m_RunSdk.GetPhoneType() < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1;
        if (giftTemplate.m_nPrice[phoneType] == 0)
        {
            label.text = string.Empty;
            tran.Find("Buy").GetComponentInChildren<UILabel>().text = "免费获取";
            tran.Find("Close").gameObject.SetActive(false);
        }
        else
        {
            label.text = "现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
            tran.Find("Buy").GetComponentInChildren<UILabel>().text = m_nBtnName;
            tran.Find("Close").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Treats an SDK id of 0 as free, granting at once and closing the popup. Any other id places
    /// an order and leaves the popup open; BuyItemBack closes it.
    /// </summary>
    public void GoldGift_BuyBt_Event(GameObject obj, int index) {
        if (m_nGiftTemplate.m_nSdk_Id == 0)
        {
            GetGift(m_nGiftTemplate);
            m_GoldGiftWin.SetActive(false);
        }
        else
        {
            m_Client.m_RunSdk.Order(m_nGiftTemplate.m_nSdk_Id);
        }
    }

    public void GoldGift_ClostBt_Event(GameObject obj, int index) {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_GoldGiftWin.SetActive(false);
    }

    public void ShowPhysicalGiftWin(GiftTemplate giftTemplate) {
        // The energy popup has no free case: it always shows a price and the paid caption, and the
        // amount comes from the first content entry.
        m_PhysicalGiftWin.SetActive(true);
        Transform tran = m_PhysicalGiftWin.transform.Find("Info");
        UILabel label = tran.Find("name").GetComponent<UILabel>();
        label.text = giftTemplate.m_strName;
        label = tran.Find("Physical").GetComponentInChildren<UILabel>();
        label.text = "恢复" + giftTemplate.m_nContent[0][1] + "体力";
        label = tran.Find("prompt").GetComponent<UILabel>();
        int phoneType = m_Client.m_RunSdk.GetPhoneType()  < 1 ? 0 : m_Client.m_RunSdk.GetPhoneType() % 4 - 1 ;
        label.text = "现仅需" + giftTemplate.m_nPrice[phoneType] + "元";
        tran.Find("Buy").GetComponentInChildren<UILabel>().text = m_nBtnName;
    }

    public void PhysicalGift_BuyBt_Event(GameObject obj, int index) {
        // Always orders through the SDK with the stored template's id.
        m_Client.m_RunSdk.Order(m_nGiftTemplate.m_nSdk_Id);
    }

    public void PhysicalGift_ClostBt_Event(GameObject obj, int index) {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_PhysicalGiftWin.SetActive(false);
    }

    /// <summary>
    /// Opens the free gift as gift type 1 while the player record says it is unclaimed.
    /// GiftWin_BuyBt_Event sets that flag when the gift is claimed.
    /// </summary>
    public void IsShowFreeGift() {
        if (m_Client.m_nPlayerBase.m_nGetFreeGift == 0) {
            m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nFreeGiftID);
            m_nGiftType = 1;
            ShowGiftInfo();
        }
    }
    #endregion

    /// <summary>
    /// Applies each content pair [item id, amount]. Ids 1 to 6 add the amount to
    /// m_nItemsCount[id-1]; 7 goes to UseGold unless the gift type is 15 or 17; 8 goes to
    /// UsePhysical with a second argument of 1; 10 moves moto item 3 from state 0 to 1. Any other
    /// id logs an error and is skipped. {{1,3},{7,500}} adds 3 to item slot 0 and passes 500 to
    /// UseGold.
    /// </summary>
    public void GetGift(GiftTemplate giftTemplate)
    {
        for (int i = 0; i < giftTemplate.m_nContent.Length; i++)
        {
            if (giftTemplate.m_nContent[i][0] == 1)
            {
                m_Client.m_nPlayerBase.m_nItemsCount[0] += giftTemplate.m_nContent[i][1];
            }
            else if (giftTemplate.m_nContent[i][0] == 2)
            {
                m_Client.m_nPlayerBase.m_nItemsCount[1] += giftTemplate.m_nContent[i][1];
            }
            else if (giftTemplate.m_nContent[i][0] == 3)
            {
                m_Client.m_nPlayerBase.m_nItemsCount[2] += giftTemplate.m_nContent[i][1];
            }
            else if (giftTemplate.m_nContent[i][0] == 4)
            {
                m_Client.m_nPlayerBase.m_nItemsCount[3] += giftTemplate.m_nContent[i][1];
            }
            else if (giftTemplate.m_nContent[i][0] == 5)
            {
                m_Client.m_nPlayerBase.m_nItemsCount[4] += giftTemplate.m_nContent[i][1];
            }
            else if (giftTemplate.m_nContent[i][0] == 6)
            {
                m_Client.m_nPlayerBase.m_nItemsCount[5] += giftTemplate.m_nContent[i][1];
            }
            else if (giftTemplate.m_nContent[i][0] == 7)
            {
                if (m_nGiftType != 15 && m_nGiftType != 17) {
                    m_Client.m_nPlayerBase.UseGold(giftTemplate.m_nContent[i][1]);
                }
            }
            else if (giftTemplate.m_nContent[i][0] == 8)
            {
                m_Client.m_nPlayerBase.UsePhysical(giftTemplate.m_nContent[i][1],1);
            }
            else if (giftTemplate.m_nContent[i][0] == 10)
            {
                if (m_Client.m_nPlayerBase.m_lMotoItems[3].m_nState == 0) {
                    m_Client.m_nPlayerBase.m_lMotoItems[3].m_nState = 1;
                }
            }
            else {
                Debug.LogError("礼包出错");
            }
        }
        // All four saves run after the loop whatever the content was, then the labels are
        // refreshed.
        m_Client.m_nPlayerBase.SavePhysiclMax();
        m_Client.m_nPlayerBase.SaveCurrency();
        m_Client.m_nPlayerBase.SaveItemCount();
        m_Client.m_nPlayerBase.SaveMotoItem();
        ShowCurrency();
    }

    /// <summary>
    /// Handles completion of an SDK order for sdkId, closing all gift popups first. The stored
    /// template is granted when its SDK id matches. Otherwise the template is looked up by SDK id
    /// and granted if found, and nothing is granted if the lookup returns null.
    /// </summary>
    public void BuyItemBack(int sdkId)
    {
        m_GoldGiftWin.SetActive(false);
        m_PhysicalGiftWin.SetActive(false);
        m_GiftInfoWin1.SetActive(false);
        m_GiftInfoWin2.SetActive(false);
        m_GiftInfoWin3.SetActive(false);
        m_GiftInfoWin4.SetActive(false);
        m_GiftInfoWin5.SetActive(false);
        m_GiftInfoWin6.SetActive(false);
        m_GiftInfoWin7.SetActive(false);
        if (m_nGiftTemplate.m_nSdk_Id == sdkId)
        {
            GetGift(m_nGiftTemplate);
        }
        else
        {
            GiftTemplate giftTemplate = m_Client.m_GiftTemplateManager.GetTemplateOfSdkID(sdkId);
            if (giftTemplate != null)
            {
                GetGift(giftTemplate);
            }
        }

        // Ids 1 and 10 have extra effects. Id 1 records the new-player gift as bought and hides
        // gift slot 7. Id 10 refreshes the main window's moto purchase and rechecks the moto item
        // 3 slot.
        if (sdkId == 1) {
            m_Client.m_nPlayerBase.m_nBuyNewGift = 1;
            m_Client.m_nPlayerBase.SaveGiftInfo();
            IsShowNewPlayerGift();
        }else if (sdkId == 10) {
            m_Client.m_MainWin.BuyMotoUpdate();
            IsShowMoto4Gift();
        }

        // The gift type then picks which other window is told of the purchase; types 11 and 12
        // also lift the scene pause. m_nGiftType is cleared at the end so a later callback does
        // not repeat this step.
        if (m_nGiftType == 10) {
            m_Client.m_BuyItemWin.UpDateItemCount(0);
        } else if (m_nGiftType == 11) {
            m_Client.m_SceneWin.ShowMissileCount();
            m_Client.m_SceneWin.m_bIsPase = false;
        } else if (m_nGiftType == 12) {
            m_Client.m_SceneWin.ShowNitrogenCount();
            m_Client.m_SceneWin.m_bIsPase = false;
        } else if (m_nGiftType == 13) {
            m_Client.m_BuyItemWin.UpDateItemCount(3);
        } else if (m_nGiftType == 14) {
            m_Client.m_WeaponWin.BuyWeapon(m_Client.m_WeaponWin.m_SelectedWeaponIndex);
        } else if (m_nGiftType == 15) {
            m_Client.m_ReviveWin.PaymentSuccess(0);
        }else if(m_nGiftType == 16) {
            m_Client.m_ReviveWin.PaymentSuccess(1);
        }else if (m_nGiftType == 17) {
            m_Client.m_ReviveWin.PaymentSuccess(2);
        }else if (m_nGiftType == 18) {
            m_Client.m_MapWin.PaymentSuccess();
        }else if (m_nGiftType == 19) {
            m_Client.m_MainWin.BuyMotoUpdate();
        }

        m_nGiftType = 0;
    }

    /// <summary>
    /// Tip for a clicked content slot. The index is the item id that ShowGiftWin stored, and -1 is
    /// ignored.
    /// </summary>
    private void Gilf_TipBt_Event(GameObject obj, int index) {
        if (index == -1) {
            return;
        }
        ShowTip(index);
    }

    /// <summary>
    /// id is 1-based into the item name and description tables.
    /// </summary>
    private void ShowTip(int id)
    {
        m_TipWind.SetActive(true);
        m_TipNameLabel.text = m_strItemName[id - 1];
        m_TipDesLabel.text = m_strItemDes[id - 1];
    }

    private void Tip_CloseBt_Event(GameObject obj, int index) {
        m_TipWind.SetActive(false);
    }

    /// <summary>
    /// Local-time window: 8:00 to 17:59 returns 1 and any other hour returns 2, so 7:59 gives 2 and
    /// 17:30 gives 1.
    /// </summary>
    public int GetDateType()
    {
        DateTime dateTime = DateTime.Now;
        if (dateTime.Hour >= 8 && dateTime.Hour < 18)
        {
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// Gift id that the gift button shows next, drawn from m_n20RMBGift.
    /// </summary>
    private int m_nGiftId;
    /// <summary>
    /// Shows the id drawn earlier, then draws the next one, so each click can show a different
    /// gift. The first value comes from IsShowGiftBtn, which Start calls.
    /// </summary>
    public void Main_ShowGiftBt_Event(GameObject obj, int index) {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(m_nGiftId);
        ShowGiftInfo();
        m_nGiftId = m_Client.m_PublicWin.m_n20RMBGift[UnityEngine.Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
    }

    /// <summary>
    /// Draws a gift id and resets the button caption; Start and ShowPublic(true) call it.
    /// </summary>
    public void IsShowGiftBtn()
    {
        m_nGiftId = m_Client.m_PublicWin.m_n20RMBGift[UnityEngine.Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
        UILabel label = m_GiftObj.GetComponentInChildren<UILabel>();
        label.text = "点我";
    }

    /// <summary>
    /// When moto item 3 has a nonzero state, slot 2 is hidden. Slots 3 to 7 then move to x 92, 232,
    /// 372, 512 and 652, spaced 140 apart, to close the gap.
    /// </summary>
    private void IsShowMoto4Gift() {
        if (m_Client.m_nPlayerBase.m_lMotoItems[3].m_nState != 0) {
            m_nGiftObjList[2].gameObject.SetActive(false);
            m_nGiftObjList[3].localPosition = new Vector3(92, -29, 0);
            m_nGiftObjList[4].localPosition = new Vector3(232, -29, 0);
            m_nGiftObjList[5].localPosition = new Vector3(372, -29, 0);
            m_nGiftObjList[6].localPosition = new Vector3(512, -29, 0);
            m_nGiftObjList[7].localPosition = new Vector3(652, -29, 0);
        }
    }

    /// <summary>
    /// Hides slot 7 once the player record shows the new-player gift as bought.
    /// </summary>
    private void IsShowNewPlayerGift() {
        if (m_Client.m_nPlayerBase.m_nBuyNewGift == 1) {
            m_nGiftObjList[7].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// About and help open panels owned by the main window.
    /// </summary>
    private void Main_AboutBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_Client.m_MainWin.m_AboutWin.SetActive(true);
    }

    private void Main_HelpBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 0.5f);
        m_Client.m_MainWin.m_HelpWin.SetActive(true);
    }
}
