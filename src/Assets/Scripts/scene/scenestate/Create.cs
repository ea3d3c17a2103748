/*
 * Runs the pre-race sequence for a Scene as a tick-driven state machine: the player's moto and
 * every AI moto are updated each frame, while m_nTick walks through an intro wait, a switch to
 * ready, optional drama dialog lines, an optional countdown with camera changes, and finally the
 * hand-off to the race. Enter must run first because it seeds the tick and timer fields that
 * Execute reads. Time is accumulated in m_nTime from the value passed to Execute and compared
 * against m_nTimeMax or fixed limits. Tick 8 calls ChangeToRace on the owner and parks the tick at
 * -1.
 */
using UnityEngine;

//SceneState命名空间
namespace SceneState
{
	//创建状态
	public class Create : State<Scene>
    {
        public Create(Scene owner)
        {
            m_pOwner = owner;
        }

        /// <summary>
        /// Starts at tick 1 with a 3-second intro wait, and asks the scene window to set up its
        /// scene info before the first Execute.
        /// </summary>
        public override void Enter()
        {
            m_pOwner.m_eStatus = STATUS.CREATE;

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 3.0f;

            Client.GetInstance().m_SceneWin.InitSceneInfo();
        }

        public override void Execute(float nTime)
        {
            // These updates run on every call whatever the tick, including after tick -1 when no
            // branch below matches.
            m_pOwner.m_MyMoto.Update(nTime);
            {
                AiMoto mMotoAi;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    mMotoAi = m_pOwner.m_MotoList[i];
                    mMotoAi.Update(nTime);
                }
            }

            // Tick 1: waits m_nTimeMax (3 s). The camera is set to follow the player only when
            // IsTutorial is 0.
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    if (Client.GetInstance().m_nPlayerBase.IsTutorial == 0)
                    {
                        m_pOwner.FollowCamera();
                    }
                    m_nTime = 0.0f;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                // Tick 2 runs for a single frame. It puts all motos into their ready state and
                // arms a 1-second timer for tick 3.
                m_pOwner.m_MyMoto.ChangeToReady();
                {
                    AiMoto mMotoAi;
                    for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                    {
                        mMotoAi = m_pOwner.m_MotoList[i];
                        mMotoAi.ChangeToReady();
                    }
                }
                m_nTick = 3;
                m_nTime = 0.0f;
                m_nTimeMax = 1.0f;

                // m_nFrame starts at 4 so the three decrements in ticks 4, 5 and 6 show the
                // sprites "3", "2", "1".
                m_nFrame = 4;
            }
            else if (m_nTick == 3)
            {
                // Tick 3: while the dialog's index is below the number of drama lines, the
                // template id is not 1 and the level item's state is not 1, the line at that index
                // is shown.
                int count = Client.GetInstance().m_DialogWin.GetIndex();
                if (count < m_pOwner.m_Template.m_strDrama.Length && m_pOwner.m_Template.m_nId != 1
                    && Client.GetInstance().m_SceneWin.m_nLevelItem.m_nState != 1)
                {
                    Client.GetInstance().SetLoadingWindow(0, string.Empty, 0);
                    m_pOwner.SetCameraType(7, 0);
                    Client.GetInstance().m_DialogWin.SetBg(true);
                    Client.GetInstance().m_DialogWin.SetObjActive(true);
                    Client.GetInstance().m_DialogWin.SetPos(new Vector3(100.0f, 160.0f, 0.0f));
                    Client.GetInstance().m_DialogWin.SetPanelVisibility(1);
                    // This branch repeats every frame and does not advance m_nTime, so the
                    // 1-second wait in the else branch only starts once the index reaches the end
                    // of the drama lines.
                    Client.GetInstance().m_DialogWin.SetText(1, m_pOwner.m_Template.m_strDrama[count]);
                }
                else
                {
                    Client.GetInstance().m_DialogWin.SetBg(false);
                    Client.GetInstance().m_DialogWin.SetObjActive(false);
                    m_nTime += nTime;
                    if (m_nTime >= m_nTimeMax)
                    {
                        // When IsTutorialUpdate is 1 the countdown ticks 4–7 run; otherwise they
                        // are skipped and the race starts at tick 8.
                        m_nTick = (Client.GetInstance().m_nPlayerBase.IsTutorialUpdate == 1) ? 4 : 8;
                        m_nTime = 0.0f;

                        Client.GetInstance().SetLoadingWindow(0, string.Empty, 0);
                    }
                }
            }
            else if (m_nTick == 4)
            {
                // The countdown number and sound are only used for MATCH scenes, but the camera
                // changes below happen for every type.
                if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
                {
                    m_nFrame--;
                    SoundManger.playOneShot(Comm.SOUND_COUNTDOWN, 0.5f);

                    m_pOwner.m_MyMoto.m_Win.m_NumberSprite.gameObject.SetActive(true);
                    m_pOwner.m_MyMoto.m_Win.m_NumberSprite.spriteName = m_nFrame.ToString();
                    m_pOwner.m_MyMoto.m_Win.m_NumberSprite.MakePixelPerfect();
                }
				
                m_pOwner.SetCameraType(3, 0);

                m_nTick = 5;
            }
            else if (m_nTick == 5)
            {
                m_pOwner.FollowCamera();

                m_nTime += nTime;
                // The countdown steps last 1.2 s here, 1.8 s in tick 6 and 1.0 s in tick 7, each
                // resetting m_nTime and switching the camera type.
                if (m_nTime >= 1.2f)
                {
                    m_nTime = 0.0f;
                    m_nTick = 6;

                    m_pOwner.SetCameraType(4, 0);

                    if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
                    {
                        m_nFrame--;
                        SoundManger.playOneShot(Comm.SOUND_COUNTDOWN, 0.5f);

                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.gameObject.SetActive(true);
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.spriteName = m_nFrame.ToString();
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.MakePixelPerfect();
                    }
                }
            }
            else if (m_nTick == 6)
            {
                m_pOwner.FollowCamera();

                m_nTime += nTime;
                if (m_nTime >= 1.8f)
                {
                    m_nTime = 0.0f;
                    m_nTick = 7;

                    m_pOwner.SetCameraType(5, 0);

                    if (m_pOwner.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
                    {
                        m_nFrame--;
                        SoundManger.playOneShot(Comm.SOUND_COUNTDOWN, 0.5f);

                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.gameObject.SetActive(true);
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.spriteName = m_nFrame.ToString();
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.MakePixelPerfect();
                    }
                }
            }
            else if (m_nTick == 7)
            {
                m_pOwner.FollowCamera();

                m_nTime += nTime;
                if (m_nTime >= 1.0f)
                {
                    m_nTime = 0.0f;
                    m_nTick = 8;

                    m_pOwner.SetCameraType(0, 0);
                }
            }
            else if (m_nTick == 8)
            {
                // Tick 8 runs once: it hides the countdown number and moves the scene into its
                // race state.
                m_pOwner.m_MyMoto.m_Win.m_NumberSprite.gameObject.SetActive(false);

                m_pOwner.ChangeToRace();
                m_pOwner.m_MyMoto.MyMotoUseItem();

                // Only BUTTON and LINE camera types set a walking mode for the player's moto. Any
                // other type leaves its state as it is.
                if (m_pOwner.m_nCameraType == Scene.CAMERA_TYPE.BUTTON)
                {
                    m_pOwner.m_MyMoto.ChangeToWalk();
                }
                else if (m_pOwner.m_nCameraType == Scene.CAMERA_TYPE.LINE)
                {
                    m_pOwner.m_MyMoto.ChangeToLineWalk();
                }

                // The engine sound starts here only when m_bBeginAddSpeedEnable is false.
                if (!m_pOwner.m_MyMoto.m_bBeginAddSpeedEnable)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 1.0f);
                }

                {
                    AiMoto mMotoAi;
                    for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                    {
                        mMotoAi = m_pOwner.m_MotoList[i];
                        mMotoAi.ChangeToWalk();
                    }
                }

                m_nTime = 0.0f;
                // -1 matches no branch, so from here on Execute only keeps updating the motos.
                m_nTick = -1;
            }
        }

        public override void Exit()
        {

        }
    }
}
