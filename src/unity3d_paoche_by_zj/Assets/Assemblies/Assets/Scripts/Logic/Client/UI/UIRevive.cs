/*
 * Shows the post-death offer panel, which sells one of three things for gold: type 0 refills the
 * player's HP, type 1 adds three nitrogen charges and type 2 sets an attack buff. Init fills the
 * labels for the chosen type and binds both buttons. ReviveCB either spends the gold and calls
 * PaymentSuccess, or places an order through the run SDK when gold is short. PaymentSuccess
 * applies the reward, hides the buttons and starts a repeating Countdown that unpauses the scene
 * and closes the panel. UnReviveCB unpauses at once and, only for type 0, switches the player's
 * moto to its death state.
 */
using UnityEngine;

//玩家死亡，复活界面
public class UIRevive : MonoBehaviour {

    private Client m_Client;
    public GameObject BtnRevive;
    public GameObject BtnUnRevive;
    public UILabel LabDescription;
    public UILabel LabPrice;
    /// <summary>
    /// Countdown ticks from the value Init sets. With 3 it shows 3, 2, 1 and 0, and closes on the
    /// tick where the value drops to -1.
    /// </summary>
    int m_count;
    int m_nType;//0复活1购买氮气3个2一击秒杀道具
    /// <summary>
    /// PaymentSuccess sets this to true and only Init clears it again. While it is true, both
    /// button callbacks ignore clicks.
    /// </summary>
    bool m_isCountDown;

    void Awake()
    {
        // The panel starts hidden; Init is what shows it.
        gameObject.SetActive( false );
        m_Client = Client.GetInstance();
        BtnRevive = transform.Find( "BtnRevive" ).gameObject;
        BtnUnRevive = transform.Find( "BtnUnRevive" ).gameObject;
        LabDescription = transform.Find( "LabDescription" ).GetComponent<UILabel>();
        LabPrice = transform.Find( "LabPrice" ).GetComponent<UILabel>();
    }
    //初始化复活按钮
    public void Init( int type )
    {
        // Any type outside 0..2 leaves the panel untouched and hidden.
        if( type < 0 || type > 2 )
            return;
        gameObject.SetActive( true );
        m_nType = type;
        BtnRevive.SetActive( true );
        BtnUnRevive.SetActive( true );
        // The handlers are assigned with = rather than +=, so calling Init again does not stack
        // duplicate callbacks.
        BtnRevive.GetComponent<UIGameEvent>().onClick = ReviveCB;
        BtnUnRevive.GetComponent<UIGameEvent>().onClick = UnReviveCB;
        m_count = 3;
        m_isCountDown = false;

        if( type == 0 )
        {
            LabDescription.text = "花费3000金币复活";
            // The price line appears only when the player cannot afford the gold cost; otherwise
            // it is cleared. The same pattern repeats for the other two types.
            if( m_Client.m_nPlayerBase.m_nGold < 3000 )
                LabPrice.text = "2元3000金币";
            else
                LabPrice.text = string.Empty;
        }
        else if( type == 1 )
        {
            LabDescription.text = "花费6000金币购买氮气x3";
            if( m_Client.m_nPlayerBase.m_nGold < 6000 )
                LabPrice.text = "4元6000金币";
            else
                LabPrice.text = string.Empty;
        }
        else if( type == 2 )
        {
            LabDescription.text = "花费3000金币购买一击必杀";
            if( m_Client.m_nPlayerBase.m_nGold < 3000 )
                LabPrice.text = "2元3000金币";
            else
                LabPrice.text = string.Empty;

        }
    }

    //点击复活
    void ReviveCB( GameObject obj, int index )
    {
        if( m_isCountDown )
            return;
        if( m_nType == 0 )
        {
            if( m_Client.m_nPlayerBase.m_nGold >= 3000 )
            {
                // The cost is passed to UseGold as a negative amount. Currency is saved before the
                // reward is applied.
                m_Client.m_nPlayerBase.UseGold( -3000 );
                m_Client.m_nPlayerBase.SaveCurrency();
                PaymentSuccess( m_nType );
            }
            else
            {
                // When gold is short, the gift type and template are recorded on the public window
                // before ordering. If there is no run SDK, nothing further happens and the panel
                // stays open.
                m_Client.m_PublicWin.m_nGiftType = 15;
                m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate( 12 );
                if( m_Client.m_RunSdk != null )
                {
                    m_Client.m_RunSdk.Order( m_Client.m_PublicWin.m_nGiftTemplate.m_nSdk_Id );
                }
            }
        }
        else if( m_nType == 1 )
        {
            if( m_Client.m_nPlayerBase.m_nGold >= 6000 )
            {
                m_Client.m_nPlayerBase.UseGold( -6000 );
                m_Client.m_nPlayerBase.SaveCurrency();
                PaymentSuccess( m_nType );
            }
            else
            {
                m_Client.m_PublicWin.m_nGiftType = 16;
                m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate( 9 );
                if( m_Client.m_RunSdk != null )
                {
                    m_Client.m_RunSdk.Order( m_Client.m_PublicWin.m_nGiftTemplate.m_nSdk_Id );
                }
            }
        }
        else if( m_nType == 2 )
        {
            if( m_Client.m_nPlayerBase.m_nGold >= 3000 )
            {
                m_Client.m_nPlayerBase.UseGold( -3000 );
                m_Client.m_nPlayerBase.SaveCurrency();
                PaymentSuccess( m_nType );
            }
            else
            {
                m_Client.m_PublicWin.m_nGiftType = 17;
                m_Client.m_PublicWin.m_nGiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate( 12 );
                if( m_Client.m_RunSdk != null )
                {
                    m_Client.m_RunSdk.Order( m_Client.m_PublicWin.m_nGiftTemplate.m_nSdk_Id );
                }
            }
        }
    }

    //点击不复活
    void UnReviveCB( GameObject obj, int index )
    {
        if( m_isCountDown )
            return;
        // The scene is unpaused whichever offer was declined.
        m_Client.m_SceneWin.m_bIsPase = false;
        if( m_nType == 0 )
        {
            // Only declining a revive kills the moto. Declining nitrogen or the attack item just
            // closes the panel.
            m_Client.m_SceneWin.m_Scene.m_MyMoto.m_StateMachine.ChangeState( m_Client.m_SceneWin.m_Scene.m_MyMoto.m_StateDeath );
            m_Client.m_SceneWin.m_Scene.m_MyMoto.m_bRevive = false;//玩家已经知道没有复活了
        }

        gameObject.SetActive( false );
    }
    void Countdown()
    {
        // This runs through InvokeRepeating, which PaymentSuccess starts.
        LabDescription.text = string.Format( "准备开始\n{0}", m_count );
        m_count--;
        if( m_count < 0 )
        {
            m_Client.m_SceneWin.m_bIsPase = false;
            // Once the count passes zero the repeating invoke is cancelled, so it does not keep
            // running while the panel is hidden.
            CancelInvoke( "Countdown" );
            gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// This is public, so it can be called from outside as well as from ReviveCB. It applies the
    /// reward and then locks the panel into the countdown.
    /// </summary>
    public void PaymentSuccess( int type )
    {
        if( type < 0 || type > 2 )
            return;
        if( type == 0 )
        {
            m_Client.m_SceneWin.m_Scene.m_MyMoto.m_nHp = m_Client.m_SceneWin.m_Scene.m_MyMoto.m_nHpMax;
            // Because HP was just set to max, the ratio passed to the bar is always 1.0.
            m_Client.m_SceneWin.m_Scene.m_MyMoto.m_Win.SetHpBar( (float)m_Client.m_SceneWin.m_Scene.m_MyMoto.m_nHp / (float)m_Client.m_SceneWin.m_Scene.m_MyMoto.m_nHpMax );
            m_Client.m_SceneWin.m_Scene.m_MyMoto.m_bRevive = false;//玩家已经知道没有复活了
        }
        else if( type == 1 )
        {
            m_Client.m_SceneWin.m_Scene.SetNitrogenCount( 3, 1 );
        }
        else if( type == 2 )
        {
            m_Client.m_SceneWin.m_Scene.m_MyMoto.BuffATK = 1000;
        }
        m_isCountDown = true;
        // The first tick comes after 0.3 s and then one per second, so with a count of 3 the panel
        // closes about 3.3 s after payment.
        InvokeRepeating( "Countdown", 0.3f, 1.0f );
        BtnRevive.SetActive( false );
        BtnUnRevive.SetActive( false );
    }
}
