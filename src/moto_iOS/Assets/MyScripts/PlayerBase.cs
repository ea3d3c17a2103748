/*
 * Loads and saves the player's state in PlayerPrefs: currencies, item counts, gifts, weapons,
 * tutorial flags, motorbikes, levels and the energy timer. Init must run first. On the first
 * launch it seeds four bikes and one level per road template, with only the first level open. On
 * later launches it rebuilds the lists from comma-separated strings written by MotoItem.ToString
 * and LevelItem.ToString and read back through Set. Energy regenerates from a stored count of
 * seconds: UpDateEnergy turns the whole intervals elapsed since that stamp into energy, then
 * restamps the time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PlayerBase
{
    public int m_nGold;                             //金币
    public int m_nStar;                             //钻石
    public int m_nPhysical;                         //体力

    public int m_nCurrentMotoIndex;                 //当前使用摩托车
    public int m_nChangerMapIndex;                  //当前选择地图
    public List<MotoItem> m_lMotoItems = new List<MotoItem>(); //摩托车列表
    public List<LevelItem> m_lLevelItems = new List<LevelItem>(); //关卡列表

    public int[] m_nItemsCount;                     //道具数量

    public int m_nGetPhysiclTime;                   //获取体力时间
    public int m_nMaxPhyscil;                       //体力最大值

    public int m_nGetFreeGift;                      //是否领取过免费礼包
    public int m_nBuyNewGift;                       //是否购买过新品礼包
    public int[] m_nGetGiftLevel;                   //每30关是否领取礼包

    public int m_nWeaponID;                      //当前武器索引
    public int[] m_WeaponIsBuy;                     //武器购买
    public int IsTutorial;                          //是否是第一次玩
    public int IsTutorialUpdate;                    //是否是升级教学
    public int TutorialIndex;                       //升级教学等级
    public int TutorialPos;                         //是否购买了坐冲天炮的摩托车
    public void Init()
    {
        //玩家货币--------------------------------
        ReadCurrency();
        ReadItemCount();
        ReadGiftInfo();
        ReadGiftLevelInfo();

        ReadWeaponIsBuy();
        // If no weapon has been saved yet, weapon 19 is used.
        m_nWeaponID = PlayerPrefs.GetInt("moto_weapon_index", 19);
        IsTutorial = PlayerPrefs.GetInt("moto_tutroial_index", 0);
        IsTutorialUpdate = PlayerPrefs.GetInt("moto_tutroialupdate_index", 0);
        TutorialIndex = PlayerPrefs.GetInt("moto_tutroial", 30);
        TutorialPos = PlayerPrefs.GetInt("moto_tutroial_pos", 0);
        //-------------------------------------------
        //初始化摩托车数据---------------------------
        if (PlayerPrefs.GetInt("moto_init", 0) == 0)
        {
            PlayerPrefs.SetInt("moto_init", 1);
            //初始化摩托车
            MotoItem item = new MotoItem();
            item.m_nID = 1;
            item.m_nState = 0;
            item.m_nLevel = 1;
            item.m_nExperience = 0;
            item.InitTemplate();
            m_lMotoItems.Add(item);

            item = new MotoItem();
            item.m_nID = 2;
            item.m_nState = 0;
            item.m_nLevel = 1;
            item.m_nExperience = 0;
            item.InitTemplate();
            m_lMotoItems.Add(item);

            item = new MotoItem();
            item.m_nID = 3;
            item.m_nState = 0;
            item.m_nLevel = 1;
            item.m_nExperience = 0;
            item.InitTemplate();
            m_lMotoItems.Add(item);

            item = new MotoItem();
            item.m_nID = 4;
            item.m_nState = 0;
            item.m_nLevel = 1;
            item.m_nExperience = 0;
            item.InitTemplate();
            m_lMotoItems.Add(item);

            m_nCurrentMotoIndex = 0;

            RoadTemplateManager template = Client.GetInstance().m_RoadTemplateManager;
            for (int i = 0; i < template.m_List.Count; i++)
            {
                LevelItem levelItem = new LevelItem();
                levelItem.m_nID = template.m_List[i].m_nId;
                // Every level starts at state 2. IsOpenNextLevel treats state 2 as not yet opened
                // and changes it to 0 to open a level.
                levelItem.m_nState = 2;
                levelItem.m_nTime = 0;
                levelItem.m_nFinishFlag = 0;
                levelItem.InitTemplate();
                m_lLevelItems.Add(levelItem);
            }
            // Opens the first level. This throws if the template list is empty.
            m_lLevelItems[0].m_nState = 0;

            SaveMotoItem();
            SaveMapLevel();
        }
        else
        {
            //摩托车
            int Count = PlayerPrefs.GetInt("moto_item_count", 0);
            for (int i = 0; i < Count; i++)
            {
                MotoItem item = new MotoItem();
                string[] data = PlayerPrefs.GetString("moto_item_" + i).Split(',');
                item.Set(data);
                item.InitTemplate();
                m_lMotoItems.Add(item);
                // A bike with state 2 becomes the current bike; if several have it, the last one
                // wins. If none does, m_nCurrentMotoIndex keeps its default of 0.
                if (item.m_nState == 2)
                {
                    m_nCurrentMotoIndex = i;
                }
            }
            //关卡
            Count = PlayerPrefs.GetInt("moto_levelItem_count", 0);
            for (int i = 0; i < Count; i++)
            {
                LevelItem item = new LevelItem();
                // This key has no underscore, unlike moto_item_. It must stay identical to the key
                // in SaveMapLevel.
                string[] data = PlayerPrefs.GetString("moto_levelItem" + i).Split(',');
                item.Set(data);
                item.InitTemplate();
                m_lLevelItems.Add(item);
            }
        }
        //体力
        GetPhyscilMax();
        EnergyInit();
    }

    public void ReadCurrency()
    {
        m_nGold = PlayerPrefs.GetInt("moto_currency_gold", 0);
        m_nStar = PlayerPrefs.GetInt("moto_currency_star", 0);
        m_nPhysical = PlayerPrefs.GetInt("moto_currency_physical", 0);
    }

    public void ReadWeaponIsBuy()
    {
        m_WeaponIsBuy = new int[6];
        for (int i = 0; i < m_WeaponIsBuy.Length; i++)
        {
            m_WeaponIsBuy[i] = PlayerPrefs.GetInt(string.Format("moto_weaponisbuy_{0}", i), 0);
        }
    }
    public void SetWeaponEquip(int value)
    {
        m_nWeaponID = value;
        PlayerPrefs.SetInt("moto_weapon_index", value);
    }
    public void SetWeaponIsBuy(int value, int index)
    {
        m_WeaponIsBuy[index] = value;
        PlayerPrefs.SetInt(string.Format("moto_weaponisbuy_{0}", index), value);
    }
    // 用金币
    public void UseGold(int gold)
    {
        // A negative amount spends gold and the result is floored at zero. For example, 50 gold
        // plus -80 gives 0.
        if (m_nGold + gold >= 0)
        {
            m_nGold += gold;
        }
        else
        {
            m_nGold = 0;
        }
    }
    //用元宝
    public void UseStar(int star)
    {
        // Unlike gold and energy, stars have no floor, so they can go below zero.
        m_nStar += star;
    }
    //获取最大体力
    public void GetPhyscilMax()
    {
        m_nMaxPhyscil = PlayerPrefs.GetInt("moto_max_physicl", Comm.PHYSICL_MAX);
    }

    //存最大体力
    public void SavePhysiclMax()
    {
        PlayerPrefs.SetInt("moto_max_physicl", m_nMaxPhyscil);
    }

    //用体力
    public void UsePhysical(int physical, int type = 0)
    {
        if (m_nPhysical + physical >= 0)
        {
            m_nPhysical += physical;
        }
        else
        {
            m_nPhysical = 0;
        }

        // Only type 0 caps energy at the maximum. For example, with a maximum of 30 and 28 energy,
        // adding 5 gives 30 with type 0 but 33 with any other type.
        if (type == 0 && m_nPhysical > m_nMaxPhyscil)
        {
            m_nPhysical = m_nMaxPhyscil;
        }
    }

    //保存货币
    public void SaveCurrency()
    {
        PlayerPrefs.SetInt("moto_currency_gold", m_nGold);
        PlayerPrefs.SetInt("moto_currency_physical", m_nPhysical);
        PlayerPrefs.SetInt("moto_currency_star", m_nStar);
    }

    //判断本目是否完成，开启下一关
    public void IsOpenNextLevel()
    {
        // If any level before the selected one is still unopened, nothing is opened.
        for (int i = 0; i < m_nChangerMapIndex; i++)
        {
            if (m_lLevelItems[i].m_nState == 2)
            {
                return;
            }
        }
        // Scans forward from the level after the selected one. The first unopened level found is
        // opened. Won levels (see IsWin) are skipped, and an open level that is not yet won stops
        // the scan. For example, with level 3 selected, level 4 won and level 5 at state 2, level
        // 5 is opened.
        for (int i = 1; i < m_lLevelItems.Count; i++)
        {
            int nIndex = m_nChangerMapIndex + i;
            if (nIndex < m_lLevelItems.Count)
            {
                if (m_lLevelItems[nIndex].m_nState == 2)
                {
                    m_lLevelItems[nIndex].m_nState = 0;
                    return;
                }
                if (m_lLevelItems[nIndex].IsWin())
                {
                    continue;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
    }

    //保存摩托车
    public void SaveMotoItem()
    {
        PlayerPrefs.SetInt("moto_item_count", m_lMotoItems.Count);
        for (int i = 0; i < m_lMotoItems.Count; i++)
        {
            // Each bike is written under moto_item_ plus its list position. Init reads them back
            // in the same order, which keeps m_nCurrentMotoIndex valid.
            PlayerPrefs.SetString("moto_item_" + i, m_lMotoItems[i].ToString());
        }
    }

    //保存关卡
    public void SaveMapLevel()
    {
        PlayerPrefs.SetInt("moto_levelItem_count", m_lLevelItems.Count);
        for (int i = 0; i < m_lLevelItems.Count; i++)
        {
            PlayerPrefs.SetString("moto_levelItem" + i, m_lLevelItems[i].ToString());
        }
    }

    public void ReadItemCount()
    {
        // There is one count per entry in Comm.ITEM_PRICE.
        m_nItemsCount = new int[Comm.ITEM_PRICE.Length];
        for (int i = 0; i < m_nItemsCount.Length; i++)
        {
            if (i == 0)
            {
                // The key contains a space before the index, and SaveItemCount uses the same form.
                // Item 0 defaults to 1, and the others default to 0.
                m_nItemsCount[i] = PlayerPrefs.GetInt("moto_items_count_ " + i, 1);
            }
            else
            {
                m_nItemsCount[i] = PlayerPrefs.GetInt("moto_items_count_ " + i, 0);
            }
            
        }
    }
    //保存道具数量
    public void SaveItemCount()
    {
        for (int i = 0; i < m_nItemsCount.Length; i++)
        {
            PlayerPrefs.SetInt("moto_items_count_ " + i, m_nItemsCount[i]);
        }
    }

    //获取当前摩托车 属性
    public MotoTemplate GetCurrentTemplate()
    {
        return m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate;
    }

    //保存时间
    public void SaveTime()
    {
        DateTime nowDatetime = DateTime.Now;
        // Seconds are counted from a fixed DateTime, compared with local DateTime.Now.
        // UpDateEnergy must use the same base so the stored value lines up.
        DateTime oldDatetime = new DateTime(1970, 1, 1, 8, 0, 0);
        TimeSpan time = nowDatetime - oldDatetime;
        PlayerPrefs.SetInt("moto_physicl_time", (int)time.TotalSeconds);
        m_nGetPhysiclTime = (int)time.TotalSeconds;
    }
    //更新体力
    public TimeSpan UpDateEnergy()
    {
        DateTime nowDatetime = DateTime.Now;
        DateTime oldDatetime = new DateTime(1970, 1, 1, 8, 0, 0);
        oldDatetime = oldDatetime.AddSeconds(m_nGetPhysiclTime);
        TimeSpan time = nowDatetime - oldDatetime;

        // Only whole regeneration intervals count. For example, 2.5 intervals give 2 energy, and
        // SaveTime restamps to now, so the half interval is dropped.
        int Count = (int)(time.TotalSeconds / Comm.PHYSICL_ADD_TIME);
        if (Count > 0)
        {
            // The timer is restamped even when energy is already full, so no regeneration builds
            // up while the player is at the maximum.
            if (m_nPhysical < m_nMaxPhyscil)
            {
                UsePhysical(Count, 0);
            }
            SaveTime();
            SaveCurrency();
        }
        else if (Count < 0)
        {
            SaveTime();
        }

        // Returns the raw time elapsed since the stamp. When energy was added, this is measured
        // from the old stamp, not the new one.
        return time;
    }
    //体力计时初始化
    public void EnergyInit()
    {
        m_nGetPhysiclTime = PlayerPrefs.GetInt("moto_physicl_time", 0);
        // A stamp of 0 means no time has been saved yet. UsePhysical(0) clamps the loaded energy
        // to the maximum before the timer starts.
        if (m_nGetPhysiclTime == 0)
        {
            UsePhysical(0);
            SaveCurrency();
            SaveTime();
        }
        else
        {
            UpDateEnergy();
        }
    }
    //读取玩家去礼品领取信息
    public void ReadGiftInfo()
    {
        m_nGetFreeGift = PlayerPrefs.GetInt("moto_free_gift", 0);
        m_nBuyNewGift = PlayerPrefs.GetInt("moto_new_gift", 0);
    }

    //保存礼品信息
    public void SaveGiftInfo()
    {
        PlayerPrefs.SetInt("moto_free_gift", m_nGetFreeGift);
        PlayerPrefs.SetInt("moto_new_gift", m_nBuyNewGift);
    }

    public void ReadGiftLevelInfo()
    {
        // Holds six gift flags, each read from moto_level_gift plus its index.
        m_nGetGiftLevel = new int[6];
        for (int i = 0; i < m_nGetGiftLevel.Length; i++)
        {
            m_nGetGiftLevel[i] = PlayerPrefs.GetInt("moto_level_gift" + i, 0);
        }

    }

    public void SaveGiftLevelInfo()
    {
        for (int i = 0; i < m_nGetGiftLevel.Length; i++)
        {
            PlayerPrefs.SetInt("moto_level_gift" + i, m_nGetGiftLevel[i]);
        }
    }

    // 设置摩托车等级
    public void SetMoteLevel(int nExp)
    {
        int nLevel = m_lMotoItems[m_nCurrentMotoIndex].m_nLevel;
        // Once the level reaches the length of the experience table, no more experience is added.
        if ((nLevel - 1) >= m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update.Length)
        {
            return;
        }
        //得到当前经验
        int Exp = m_lMotoItems[m_nCurrentMotoIndex].m_nExperience;
        //得到当前等级升级经验
        int En_Exp = m_lMotoItems[m_nCurrentMotoIndex].m_nTemplate.m_nExp_Update[nLevel - 1];
        // Adds at most one level per call and carries over the excess. For example, at level 2
        // with 40 experience and a threshold of 100, gaining 80 gives level 3 with 20 experience.
        if (Exp + nExp >= En_Exp)
        {
            m_lMotoItems[m_nCurrentMotoIndex].m_nLevel += 1;
            m_lMotoItems[m_nCurrentMotoIndex].m_nExperience = Exp + nExp - En_Exp;
        }
        else
        {
            m_lMotoItems[m_nCurrentMotoIndex].m_nExperience = Exp + nExp;
        }

        // Saves only the current bike's entry and leaves the bike count and the other bikes
        // unchanged.
        PlayerPrefs.SetString("moto_item_" + m_nCurrentMotoIndex, m_lMotoItems[m_nCurrentMotoIndex].ToString());
    }

}

//摩托车
public class MotoItem
{
    public int m_nID;
    public int m_nState;
    public int m_nLevel;
    public int m_nExperience;
    public MotoTemplate m_nTemplate;

    public MotoItem() { }

    public void InitTemplate()
    {
        m_nTemplate = Client.GetInstance().m_MotoTemplateManager.GetTemplate(m_nID);
    }
    public override string ToString()
    {
        // The field order here must match the order in which Set parses them.
        return m_nID + "," + m_nState + "," + m_nLevel + "," + m_nExperience;
    }

    //读取摩托车数据
    public void Set(string[] data)
    {
        // Any field count other than 4 logs an error and leaves every field unchanged.
        if (data.Length == 4)
        {
            m_nID = int.Parse(data[0]);
            m_nState = int.Parse(data[1]);
            m_nLevel = int.Parse(data[2]);
            m_nExperience = int.Parse(data[3]);
        }
        else
        {
            Debug.LogError("MotoItem数据出错" + data.Length);
        }
    }
}

//关卡
public class LevelItem
{
    public int m_nID;               //关卡ID
    public int m_nState;            //关卡状态
    public int m_nFinishFlag;       //完成标准
    public int m_nTime;             //完成时间
    public int m_nRanking;          //排名

    public RoadTemplate m_nTemplate;
    public LevelItem() { }

    public void InitTemplate()
    {
        m_nTemplate = Client.GetInstance().m_RoadTemplateManager.GetTemplate(m_nID);
    }

    public override string ToString()
    {
        return m_nID + "," + m_nState + "," + m_nFinishFlag + "," + m_nTime + "," + m_nRanking;
    }

    //读取地图数据
    public void Set(string[] data)
    {
        // Expects exactly the five fields written by ToString, in the same order. Any other count
        // leaves the level unchanged.
        if (data.Length == 5)
        {
            m_nID = int.Parse(data[0]);
            m_nState = int.Parse(data[1]);
            m_nFinishFlag = int.Parse(data[2]);
            m_nTime = int.Parse(data[3]);
            m_nRanking = int.Parse(data[4]);
        }
        else
        {
            Debug.LogError("LevelItem数据出错" + data.Length);
        }
    }

    public int GetMapId()
    {
        // Loads the template on first use, so this works even if InitTemplate was never called.
        if (m_nTemplate == null)
        {
            InitTemplate();
        }
        return m_nTemplate.m_nMapid;
    }

    public int GetLanePathId()
    {
        if (m_nTemplate == null)
        {
            InitTemplate();
        }
        return m_nTemplate.m_nLanepathid;
    }

    //获取星数
    public int GetStar()
    {
        int nStar = 0;
        // Ranks 1, 2 and 3 give 3, 2 and 1 stars, and the finish flag adds 2. For example, rank 2
        // with the flag set gives 4 stars, and the maximum is 5.
        if (m_nRanking <= 3 && m_nRanking > 0)
        {
            nStar += 4 - m_nRanking;
        }
        if (m_nFinishFlag == 1)
        {
            nStar += 2;
        }

        return nStar;
    }

    public bool IsWin()
    {
        // A level counts as won only when it has a nonzero rank of 3 or better and its finish flag
        // is 1.
        if (m_nRanking <= 3 && m_nRanking != 0 && m_nFinishFlag == 1)
        {
            return true;
        }
        return false;
    }
}
