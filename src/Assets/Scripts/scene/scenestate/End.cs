/*
 * Works out the result of a finished Scene when it enters the end state and shows it on the next
 * frame. Enter sets a rank from the scene type, turns the rank into a coin reward and a win flag,
 * applies the template's extra win conditions, and records best time, best ranking, state and
 * finish flag on the level item. It then saves the level and currency. Execute runs once on tick 1
 * to stop the extra music and open the result panel.
 */
using UnityEngine;

//SceneState命名空间
namespace SceneState
{
	//结束状态
	public class End : State<Scene>
    {
        public End(Scene owner)
        {
            m_pOwner = owner;
        }

        //进入
        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.END;
            Debug.Log("Scene 进入结束状态: " + m_pOwner.ToString());

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.03f;

            // A rank of 4 means a loss. Ranks 1–3 are wins before the extra conditions are
            // checked.
            bool bWin = true;
            int nAddCoin = 0;
            if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
            {
                // In a MATCH the scene keeps the rank it already holds unless the player's hp is 0
                // or below.
                if (m_pOwner.m_MyMoto.m_nHp <= 0)
                {
                    m_pOwner.m_nRank = 4;
                }
            }
            else if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.RACE)
            {
                if (m_pOwner.m_MyMoto.m_nHp <= 0)
                {
                    m_pOwner.m_nRank = 4;
                }
                else
                {
                    m_pOwner.m_nRank = 4;
                    // The rank is the first limit that is not below the truncated time. For
                    // example, with limits {60, 90, 120} and a time of 75.4, (int) gives 75, index
                    // 1 matches and the rank is 2. If no limit matches, the rank stays 4.
                    for (int i = 0; i < m_pOwner.m_Template.m_nLimit_Time.Length; i++)
                    {
                        if (m_pOwner.m_Template.m_nLimit_Time[i] >= (int)m_pOwner.m_fCurrenTime)
                        {
                            m_pOwner.m_nRank = i + 1;
                            break;
                        }
                    }
                }
            }
            else if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.BATTLE)
            {
                {
                    // m_nKill_Num[0..2] act as thresholds for ranks 1, 2 and 3. Fewer kills than
                    // [2], or a dead player, gives rank 4.
                    if ((m_pOwner.m_nKill_Num < m_pOwner.m_Template.m_nKill_Num[2]) || (m_pOwner.m_MyMoto.m_nHp <= 0))
                    {
                        m_pOwner.m_nRank = 4;
                    }
                    else
                    {
                        if (m_pOwner.m_nKill_Num >= m_pOwner.m_Template.m_nKill_Num[0])
                        {
                            m_pOwner.m_nRank = 1;
                        }
                        else if (m_pOwner.m_nKill_Num >= m_pOwner.m_Template.m_nKill_Num[1] && m_pOwner.m_nKill_Num < m_pOwner.m_Template.m_nKill_Num[0])
                        {
                            m_pOwner.m_nRank = 2;
                        }
                        else if (m_pOwner.m_nKill_Num >= m_pOwner.m_Template.m_nKill_Num[2] && m_pOwner.m_nKill_Num < m_pOwner.m_Template.m_nKill_Num[1])
                        {
                            m_pOwner.m_nRank = 3;
                        }
                    }
                }
            }
            else if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.GUILD)
            {
                m_pOwner.m_nRank = 1;
            }

            switch (m_pOwner.m_nRank)
            {
                case 1:
                    // Integer division rounds down: with an award of 100, rank 2 gets 100*2/3 = 66
                    // and rank 3 gets 33.
                    nAddCoin += m_pOwner.m_Template.m_nAwardgold;
                    break;
                case 2:
                    nAddCoin += m_pOwner.m_Template.m_nAwardgold*2/3;
                    break;
                case 3:
                    nAddCoin += m_pOwner.m_Template.m_nAwardgold/3;
                    break;
                default:
                    break;
            }
            if (m_pOwner.m_nRank > 3)
            {
                bWin = false;
            }

            LevelItem mLevelItem = Client.GetInstance().m_SceneWin.m_nLevelItem;
            // A stored time of 0 is treated as unset. Otherwise a time is kept only when it is
            // lower, and in a RACE only when the player is still alive.
            if (mLevelItem.m_nTime > (int)m_pOwner.m_fCurrenTime || mLevelItem.m_nTime == 0)
            {
                if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.RACE)
                {
                    if (m_pOwner.m_MyMoto.m_nHp > 0)
                    {
                        mLevelItem.m_nTime = (int)m_pOwner.m_fCurrenTime;
                    }
                }
                else 
                {
                    mLevelItem.m_nTime = (int)m_pOwner.m_fCurrenTime;
                }
            }
            // Keeps the best (lowest) ranking, with 0 treated as unset.
            if (mLevelItem.m_nRanking > m_pOwner.m_nRank || mLevelItem.m_nRanking == 0)
            {
                mLevelItem.m_nRanking = m_pOwner.m_nRank;
            }

            if (bWin)
            {
                for (int i = 0; i < m_pOwner.m_Template.m_nWin_Conditions.Length; i++)
                {
                    // Each condition is {item index, count, mode}. Mode 0 needs at least count
                    // items, mode 1 needs fewer than count items, and mode 2 allows at most count
                    // deaths. Any failed condition turns a win into a loss.
                    int index = m_pOwner.m_Template.m_nWin_Conditions[i][0];
                    int num = m_pOwner.m_Template.m_nWin_Conditions[i][1];
                    int mode = m_pOwner.m_Template.m_nWin_Conditions[i][2];
                    if (mode == 0)
                    {
                        if (m_pOwner.m_MotoGetItems[index] < num)
                        {
                            bWin = false;
                        }
                    }
                    else if (mode == 1)
                    {
                        if (m_pOwner.m_MotoGetItems[index] >= num)
                        {
                            bWin = false;
                        }
                    }
                    else if (mode == 2)
                    {
                        if (m_pOwner.m_MyMoto.m_nDieCount > num)
                        {
                            bWin = false;
                        }
                    }
                }
            }

            // The state is only written the first time (while it is 0): 1 for a win, 3 for a loss.
            if (mLevelItem.m_nState == 0)
            {
                mLevelItem.m_nState = (bWin == true) ? 1 : 3;
            }

            if (bWin)
            {
                mLevelItem.m_nFinishFlag = 1;

                Client.GetInstance().m_nPlayerBase.IsOpenNextLevel();
            }
            else
            {
                Client.GetInstance().m_nPlayerBase.UsePhysical(-Comm.PHYSICL_REDUCE,1);
            }

            m_pOwner.m_bWin = bWin;

            Client.GetInstance().m_nPlayerBase.SaveMapLevel();

            // Collected gold is added to the reward whether the level was won or lost.
            nAddCoin += m_pOwner.m_MotoGetItems[(int)Comm.ITEM.GOLD];
            Client.GetInstance().m_nPlayerBase.UseGold(nAddCoin);
            Client.GetInstance().m_nPlayerBase.SaveCurrency();
            Client.GetInstance().m_PublicWin.ShowCurrency();
        }

        //执行
        public override void Execute(float nTime)
        {
            // Runs once, then tick -1 makes later calls do nothing.
            if (m_nTick == 1)
            {
                SoundManger.StopAnotherMusic();
                Client.GetInstance().m_SceneWin.ShowResultPanelInfo();
                m_nTick = -1;
            }
        }

        //退出
        public override void Exit()
        {

        }
    }
}
