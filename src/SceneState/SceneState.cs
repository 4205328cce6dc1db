/*
 * Defines the scene status values and the six states that Scene's StateMachine switches between.
 * Each Enter writes its own value into m_eStatus, and Scene uses that value to gate the clock, HUD
 * and ranking. Create runs a timed countdown with m_nTick as a step counter and then hands over to
 * Race, which updates every bike and checks pickups. Slow slows all bikes briefly and then returns
 * to Race. Stop halts the AI bikes until it is left. End scores the race, updates the level record
 * and pays out. A step value of -1 matches no branch, so it marks a finished sequence.
 */
using UnityEngine;

namespace SceneState
{
    /// <summary>
    /// 场景状态
    /// </summary>
    public enum STATUS
    {
        NONE,
        CREATE,
        RACE,
        SLOW,
        STOP,
        END,
    }

    /// <summary>
    /// 空闲状态
    /// </summary>
    public class None : State<Scene>
    {
        public None(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = SceneState.STATUS.NONE;
        }

        public override void Execute(float nTime)
        {

        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// 创建状态
    /// </summary>
    public class Create : State<Scene>
    {
        public Create(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = SceneState.STATUS.CREATE;
            // Step 1 waits 0.01 seconds so that the first Execute has already updated every bike
            // before they are switched to ready.
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.01f;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_MyMoto.Update(nTime);
            AiMoto moto = null;
            for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
            {
                moto = m_pOwner.m_MotoList[i];
                moto.Update(nTime);
            }

            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nTick = 2;
                }
            }
            else if (m_nTick == 2)
            {
                // Step 2 runs once: all bikes go to ready and a 4-frame countdown with a period of
                // 1 second is set up.
                m_pOwner.m_MyMoto.ChangeToReady();
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    moto.ChangeToReady();
                }
                m_nTick = 3;
                m_nTime = 0;
                m_nTimeMax = 1.0f;
                m_nFrame = 4;
            }
            else if (m_nTick == 3)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    // Each second the frame drops: 3, 2 and 1 are shown as the sprite name with a
                    // sound. On reaching 0, step 4 follows, so the countdown takes about 4
                    // seconds.
                    m_nFrame--;
                    if (m_nFrame <= 0)
                    {
                        m_nTick = 4;
                        m_nTime = 0;
                    }
                    else
                    {
                        SoundManger.playOneShot(Comm.SOUND_COUNTDOWN, 1f);
                        //开始倒数
                        Client.GetInstance().m_LoadWin.SetActive(false);
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.gameObject.SetActive(true);
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.spriteName = m_nFrame.ToString();
                        m_pOwner.m_MyMoto.m_Win.m_NumberSprite.MakePixelPerfect();
                    }
                }
            }
            else if (m_nTick == 4)
            {
                m_pOwner.m_MyMoto.m_Win.m_NumberSprite.gameObject.SetActive(false);
                // The switch to Race happens first, and the rest of this branch still runs within
                // the same Execute call.
                m_pOwner.ChangeToRace();
                m_pOwner.m_MyMoto.MyMotoUseItem();
                m_pOwner.m_MyMoto.ChangeToWalk();
                // The engine loop starts only if the bike did not begin with a start boost.
                if (!m_pOwner.m_MyMoto.m_bBeginAddSpeedEnable)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);
                }
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    moto.ChangeToWalk();
                }
                m_nTime = 0;
                // Step -1 matches no branch, so nothing here repeats even though Exit is empty.
                m_nTick = -1;
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// 比赛状态
    /// </summary>
    public class Race : State<Scene>
    {
        public Race(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = SceneState.STATUS.RACE;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_MyMoto.Update(nTime);
            // Player and AI bikes are each updated and then checked for pickups, in that order.
            m_pOwner.m_MyMoto.CheckItem();
            {
                AiMoto moto = null;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    moto.Update(nTime);
                    moto.CheckItem();
                }
            }
        }

        public override void Exit()
        {

        }
    }

    /// <summary>
    /// 减速状态
    /// </summary>
    public class Slow : State<Scene>
    {
        public float m_nDir = 1;
        public Slow(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = SceneState.STATUS.SLOW;
            Debug.Log("Scene 进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            // Four periods of 0.3 seconds: the frame count reaches 4, which is above 3, after
            // about 1.2 seconds, and then step 2 restores Race.
            m_nTimeMax = 0.3f;
            m_nFrame = 0;

            // The player is slowed and also put back into walk, while the AI bikes are only
            // slowed.
            m_pOwner.m_MyMoto.Slow();
            m_pOwner.m_MyMoto.ChangeToWalk();
            {
                AiMoto moto = null;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    moto.Slow();
                }
            }
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_MyMoto.Update(nTime);
            AiMoto moto = null;
            for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
            {
                moto = m_pOwner.m_MotoList[i];
                moto.Update(nTime);
            }
            if (m_nTick == 1)
            {
                m_nTime += nTime;
                if (m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0;
                    m_nFrame++;
                    if (m_nFrame > 3)
                    {
                        m_nTick = 2;
                    }
                }
            }
            else if (m_nTick == 2)
            {
                // Race is entered before Resume is called on the bikes, and step -1 stops this
                // from running again.
                m_pOwner.ChangeToRace();
                m_pOwner.m_MyMoto.Resume();
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    moto.Resume();
                }
                m_nTick = -1;
            }
        }

        public override void Exit()
        {
            
        }
    }

    /// <summary>
    /// 停止状态
    /// </summary>
    public class Stop : State<Scene>
    {
        public Stop(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = SceneState.STATUS.STOP;
            Debug.LogError("Scene 进入: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.03f;
            {
                AiMoto moto = null;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    // Only the AI bikes are stopped, and Execute does nothing, so they stay
                    // stopped until this state is left.
                    moto.ChangeToStop();
                }
            }
        }

        public override void Execute(float nTime)
        {
            if (m_nTick == 1)
            {
            
            }
        }

        public override void Exit()
        {
            {
                AiMoto moto = null;
                for (int i = 0; i < m_pOwner.m_MotoList.Length; i++)
                {
                    moto = m_pOwner.m_MotoList[i];
                    moto.ChangeToWalk();
                }
            }
            
        }
    }

    /// <summary>
    /// 结束状态
    /// </summary>
    public class End : State<Scene>
    {
        public End(Scene owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            
            m_pOwner.m_eStatus = SceneState.STATUS.END;        
            Debug.Log("Scene 进入: " + m_pOwner.ToString());           
            SoundManger.StopAnotherMusic();
                 
            m_nTick = 1;
            m_nTime = 0;
            m_nTimeMax = 0.03f;

            // Type 3 levels rank by time instead of by position: the place is the first limit at
            // or above the whole seconds. With limits 60, 90 and 120 and a time of 75.4, the place
            // is 2. Any time over every limit keeps the default of 4.
            if(m_pOwner.m_Template.m_nType ==3)
            { 
                m_pOwner.m_nRank = 4;

                for (int i=0; i<m_pOwner.m_Template.m_nLimit_Time.Length;++i)
                {
                    if(m_pOwner.m_Template.m_nLimit_Time[i] >= (int)m_pOwner.m_fCurrentTime)
                    {
                        m_pOwner.m_nRank = i + 1;
                        break;
                    }
                }
              
            }

            LevelItem item = Client.GetInstance().m_SceneWin.m_LevelItem;
            // State 0 is raised to 1 after any finish, win or not.
            if (item.m_nState == 0)
            {
                item.m_nState = 1;
            }

            // A stored time or ranking of 0 means none yet, so the first result is always stored
            // and later ones replace it only when smaller.
            if (item.m_nTime > (int)m_pOwner.m_fCurrentTime || item.m_nTime == 0)
            {
                item.m_nTime = (int)m_pOwner.m_fCurrentTime;
            }

            if (item.m_nRanking > m_pOwner.m_nRank || item.m_nRanking == 0)
            {
                item.m_nRanking = m_pOwner.m_nRank;
            }

            //通关条件
            bool bWin = true;
            
            // Each condition row is item id, value and relation. All rows are checked and none
            // stops the loop early, so any single failing row loses the race.
            for (int i = 0; i < m_pOwner.m_Template.m_nWin_Conditions.Length; i++)//规则
            {
                int nItemId = m_pOwner.m_Template.m_nWin_Conditions[i][0];
                int nApplyValue = m_pOwner.m_Template.m_nWin_Conditions[i][1];
                int nRelationship = m_pOwner.m_Template.m_nWin_Conditions[i][2];

                if (nRelationship == 0)//1,打砸失败
                {
                    if (m_pOwner.m_MotoGetItems[nItemId] < nApplyValue)
                    {
                        bWin = false;
                    }
                }
                else if (nRelationship == 1)//2,获取数值类，大于多少个道具值失败
                {
                    if (m_pOwner.m_MotoGetItems[nItemId] >= nApplyValue)
                    {
                        bWin = false;
                    }
                }
                else if (nRelationship == 2)//3.死亡次数
                {
                    if (m_pOwner.m_MyMoto.m_nDieCount > nApplyValue)
                    {
                        bWin = false;
                    }
                } 

            }
            if (bWin)
            {
                item.m_nFinishFlag = 1;
                // A win in the top three unlocks the next level. Any other finish instead gets
                // Comm.PHYSICAL_REDUCE of physical strength back.
                if (m_pOwner.m_nRank <= 3)
                {
                    Client.GetInstance().m_PlayerBase.IsOpenNextLevel();
                }
                else
                { 
                    //完成关卡按比赛名次加完成比赛加体力减去的体力
                    Client.GetInstance().m_PlayerBase.UsePhysical(-Comm.PHYSICAL_REDUCE, 1);
                }               
            }
            else
            {//正常完成加体力比赛开始时减去
                Client.GetInstance().m_PlayerBase.UsePhysical(-Comm.PHYSICAL_REDUCE, 1);
            } 


            Client.GetInstance().m_PlayerBase.SaveMapLevel();
            // Coins picked up during the race are passed to UseGold whether the race was won or
            // lost, and are then saved and shown.
            Client.GetInstance().m_PlayerBase.UseGold(m_pOwner.m_MotoGetItems[1]);//1:金币
            Client.GetInstance().m_PlayerBase.SaveCurrency();
            Client.GetInstance().m_PublicWin.ShowCurrency();
        }

		public override void Execute(float nTime)
		{
			// The result panel is shown on the first Execute after Enter, and step 2 keeps it from
			// being shown again.
			if (m_nTick == 1)
			{
				Client.GetInstance().m_SceneWin.ShowResultPanelInfo();
				m_nTick = 2;
			}
		}

        public override void Exit()
        {
			
        }
    }
}
