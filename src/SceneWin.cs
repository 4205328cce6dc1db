/*
 * Runs the race screen: it loads the chosen level's map, path and effect prefabs under one map
 * root, creates the Scene that simulates the race, and binds the on-screen buttons to handlers
 * that steer, brake, fire, pause and leave. Start must run its lookups before WinEvent and the
 * Scene must exist before ShowSceneInfo, since both read the fields those steps fill. Update turns
 * held buttons or filtered device tilt into steering calls on the player's bike each frame, while
 * FixedUpdate advances the Scene unless m_bIsPause is set. When the race ends, ShowResultPanelInfo
 * grades rank and win conditions, then walks a chain of reward panels that write to the shared
 * player data and may open a gift panel.
 */
using UnityEngine;
using System.Collections;

public class SceneWin : MonoBehaviour
{
    public Client m_Client;
    public GameObject m_Win;
    public GameObject m_MapObj;
    public UISprite m_NitrogenValueSprite;

    public bool m_bLeftMouseDown;
    public bool m_bRightMouseDown;
    /// <summary>
    /// Steering wanted by the buttons: 0 goes straight, 1 steers left, 2 steers right; read by
    /// ButtonDir each racing frame.
    /// </summary>
    public int m_nLeftRight;
    /// <summary>
    /// Last direction button pressed (1 left, 2 right); a press on the same side as this one is
    /// what counts toward m_nSerialCount.
    /// </summary>
    public int m_nLastButton;
    /// <summary>
    /// Vertical UI anchor computed in Start from screen size, with the two horizontal anchors
    /// below.
    /// </summary>
    public float m_nPos;
    public float m_nLeftPos;
    public float m_nRightPos;
    /// <summary>
    /// Steering mode: 0 uses the on-screen left and right buttons, 1 uses the accelerometer;
    /// toggled by Mode_Event.
    /// </summary>
    public int m_nDirMode;
    public bool m_bIsWin;
    /// <summary>
    /// Number of quick repeated presses on the same side; reset to 0 when the 0.2 second window in
    /// Update runs out or the other side is pressed.
    /// </summary>
    public int m_nSerialCount;
    public Transform m_LeftTransform;
    public Transform m_RightTransform;
    public float m_nTime;
    public Scene m_Scene;
    public LevelItem m_LevelItem;

    private UILabel m_SpeedLabel;
    private UILabel m_TimeLabel;
    private UILabel m_RankingLabel;
    private UILabel m_CircleCountLabel;
    private UILabel m_DaoDanLabel;
    private GameObject m_PauseWin;
    private UISprite m_ControlSprite;
    private GameObject m_ResultWin;
    private UISprite m_PointerSprite;
    private UILabel m_TaskPrompt;
    public UISprite m_AimSprite;
    public bool m_bIsPause;
    public GameObject m_AttackEffect;
    public GameObject m_DieTex;
    public UISprite m_NumberSprite;
    public GameObject m_PromptObj;
    public GameObject m_TaskRewardWin;

    /// <summary>
    /// Per win condition, 1 if met and 0 if not, filled by ShowResultPanelInfo and read by the
    /// reward chain.
    /// </summary>
    private int[] m_nTaskFlag;
    private int m_nTaskIndex;
    /// <summary>
    /// Per win condition, 1 once its in-race prompt has been shown, so TaskPrompt announces each
    /// condition at most once.
    /// </summary>
    private int[] m_nTaskIsPrompt;
    /// <summary>
    /// Seconds the task prompt has been visible; Update hides it once this reaches 2.
    /// </summary>
    private float m_fTaskTime;
    private bool m_bTask;

    private bool m_bBrake;
    /// <summary>
    /// Time since the last Brake call while the brake button is held; Update fires Brake every 0.09
    /// seconds of it.
    /// </summary>
    private float m_fBrakeTime;

    /// <summary>
    /// Timer for the repeated-press window: negative means no window is open, 0 to 0.2 means a
    /// same-side press will count.
    /// </summary>
    public float m_nSerialTime = -0.1f;
    private float m_nAccelerationX;
    float AccelerometerUpdateInterval = 1.0f / 60.0f;
    /// <summary>
    /// With a 1/60 second interval this gives LowPassFilterFactor = 0.01667 / 0.013, about 1.28,
    /// set in Mode_Event.
    /// </summary>
    float LowPassKernelWidthInSeconds = 13f/1000;
    float LowPassFilterFactor;
    Vector3 lowPassValue = Vector3.zero;

    #region 初始化

    private SceneWin() { }

    void Awake()
    {
        // Registers this window on the client singleton so other code can reach it; OnDestroy
        // clears the link.
        m_Client = Client.GetInstance();
        m_Client.m_SceneWin = this;
    }

    // Use this for initialization
    void Start()
    {
        m_bBrake = false;
        m_fBrakeTime = 0;

        // The level to race is the player's level list entry at m_nChangerMapIndex; the Next
        // button raises that index for the following race.
        m_LevelItem = m_Client.m_PlayerBase.m_lLevelItems[m_Client.m_PlayerBase.m_nChangerMapIndex];

		m_Client.m_Camera.transform.parent.gameObject.SetActive (true);
        //设置窗口
        m_Win = GameObject.Find("SceneWin");
        
        //创建 地图的根
        m_Client.m_MapObj = new GameObject();
        m_Client.m_MapObj.name = "Map";
        m_Client.m_MapObj.transform.parent = m_Client.m_SceneRoot.transform;
        m_Client.m_MapObj.transform.position = new Vector3(0,0,0);
        m_Client.m_MapObj.transform.localScale = new Vector3(1,1,1);

		//Ui_pos
		m_nPos = -(Screen.height/2)+96; 
        // Screen.width / 2 is integer division; on a 1280 by 720 screen this gives -576 for the
        // left anchor and 576 for the right, and m_nPos is -360 + 96 = -264.
        m_nLeftPos = -(Screen.width / 2)+64;
        m_nRightPos = (Screen.width / 2)-64;

        //ui
		m_NitrogenValueSprite = GameObject.Find("NitrogenValue").GetComponent<UISprite>();
        m_LeftTransform = m_Win.transform.Find("BattleWin").Find("Left");
		m_RightTransform = m_Win.transform.Find("BattleWin").Find("Right");
        m_TimeLabel = m_Win.transform.Find("BattleWin").Find("time").GetComponentInChildren<UILabel>();
        m_SpeedLabel = m_Win.transform.Find("BattleWin").Find("NitrogenSpeed").GetComponentInChildren<UILabel>();
        m_PointerSprite = m_Win.transform.Find("BattleWin").Find("NitrogenSpeed").Find("Pointer").GetComponent<UISprite>();
        m_RankingLabel = m_Win.transform.Find("BattleWin").Find("ranking").GetComponentInChildren<UILabel>();
        m_CircleCountLabel = m_Win.transform.Find("BattleWin").Find("ciclecount").GetComponentInChildren<UILabel>();
        m_DaoDanLabel = m_Win.transform.Find("BattleWin").Find("Missle").GetComponentInChildren<UILabel>();
		m_PauseWin = m_Win.transform.Find("PasePanel").gameObject;
		m_ResultWin = m_Win.transform.Find("ResultPanel").gameObject;
        m_DieTex = m_Win.transform.Find("die").gameObject;
        m_NumberSprite= m_Win.transform.Find("Number").GetComponent<UISprite>();
        m_ControlSprite= m_Win.transform.Find("BattleWin").Find("Mode").GetComponentInChildren<UISprite>();

        m_PromptObj = m_ResultWin.transform.Find("Frame").Find("prompt").gameObject;
        m_TaskRewardWin = m_Win.transform.Find("TaskPanel").gameObject;
        m_TaskPrompt = m_Win.transform.Find("BattleWin").Find("TaskPrompt").GetComponent<UILabel>();

        // The aim sprite is switched on here and nowhere else in this class.
        m_AimSprite = m_Win.transform.Find("Aim").GetComponent<UISprite>();
        m_AimSprite.gameObject.SetActive(true);

        //wind
        WinEvent();

        //加载地图
        #region 加载地图
        //加载地形
        GameObject mapPrefab = (GameObject)Resources.Load("Perfabs/Map" + m_LevelItem.GetMapId());
        // Every object instantiated in this block is parented under the client's map root, so
        // destroying that root in Battle_Exit or the result handlers removes the terrain, all
        // paths and the attack effect together.
        GameObject mapObj = (GameObject)GameObject.Instantiate(mapPrefab);
        mapObj.transform.parent = m_Client.m_MapObj.transform;
        Debug.Log("加载地图场景:" + mapPrefab.name + "成功！");

        //加载地图路径
        Debug.Log("开始加载地图路径---------");
        // Six path prefabs are loaded per map, named Map{id}_Path1 to Map{id}_Path6 and renamed
        // Path1 to Path6 in the scene.
        for (int i = 0; i < 6; i++)
        {
            GameObject pathPrefab = (GameObject)Resources.Load("Perfabs/Map" + m_LevelItem.GetMapId() + "_Path" + (i + 1).ToString());
            GameObject pathObj = (GameObject)GameObject.Instantiate(pathPrefab);
            pathObj.name = "Path" + (i + 1).ToString();
            pathObj.transform.parent = m_Client.m_MapObj.transform;
            Debug.Log("加载地图路径:" + "Map" + m_LevelItem.GetMapId() + "_Path" + (i + 1).ToString() + "成功！");
        }
        Debug.Log("结束加载地图路径---------");

        //加载被攻击的效果
        GameObject attackPrefab = (GameObject)Resources.Load("effect/Effect_AttackTrack");
        m_AttackEffect = (GameObject)GameObject.Instantiate(attackPrefab);
        m_AttackEffect.name = "attack ps";
        m_AttackEffect.transform.parent = m_Client.m_MapObj.transform;
        m_AttackEffect.transform.localScale = Vector3.one;
        m_AttackEffect.SetActive(false);
        #endregion

        //set ini
        m_Scene = new Scene();
        // The Scene is created only after the map and paths are in place; ShowSceneInfo then reads
        // its bike and template, so it cannot run earlier.
        m_Scene.Create();
        ShowSceneInfo();
        m_bIsPause = false;
        m_bTask = false;
        m_PauseWin.SetActive(false);
        m_ResultWin.SetActive(false);
        m_DieTex.SetActive(false);
        m_SpeedLabel.gameObject.SetActive(false);
        m_NumberSprite.gameObject.SetActive(false);
        m_TaskRewardWin.SetActive(false);
        m_TaskPrompt.gameObject.SetActive(false);

        // One prompt flag per win condition of the level, all starting at 0 so every condition can
        // be announced once.
        m_nTaskIsPrompt = new int[m_LevelItem.m_Template.m_nWin_Conditions.Length];
        for (int i = 0; i < m_nTaskIsPrompt.Length; i++)
        {
            m_nTaskIsPrompt[i] = 0;
        }
    }
    #endregion

    #region 窗口事件绑定
    /// <summary>
    /// Hooks every button in the battle, pause, result and task panels to its handler; it relies on
    /// m_LeftTransform, m_RightTransform, m_PauseWin, m_ResultWin and m_TaskRewardWin already being
    /// found in Start.
    /// </summary>
    void WinEvent()
    {
		m_LeftTransform.Find ("LeftBtn").GetComponent<UIGameEvent> ().onPress = Left_Event;
		m_Win.transform.Find("BattleWin").Find("Missle").GetComponent<UIGameEvent>().onClick = Missle_Event;
		m_RightTransform.Find ("RightBtn").GetComponent<UIGameEvent> ().onPress = Right_Event;
		m_Win.transform.Find("BattleWin").Find("Nitrogen").GetComponent<UIGameEvent>().onClick = Nitrogen_Event;
		m_RightTransform.Find ("Brake").GetComponent<UIGameEvent> ().onPress = Brake_Event;
		m_Win.transform.Find ("BattleWin").Find("Mode").GetComponent<UIGameEvent> ().onClick = Mode_Event;
		m_Win.transform.Find ("BattleWin").Find ("Interrupt").GetComponent<UIGameEvent> ().onClick = SceneWin_InterruptBt_Event;

        m_PauseWin.transform.Find("continue").GetComponent<UIGameEvent>().onClick = PausePanel_ContinueBt_Event;
        m_PauseWin.transform.Find("Exit").GetComponent<UIGameEvent>().onClick = PausePanel_ExitBt_Event;

        m_ResultWin.transform.Find("Frame").Find("restart").GetComponent<UIGameEvent>().onClick = ResultPanel_RestartBt_Event;
        m_ResultWin.transform.Find("Frame").Find("exit").GetComponent<UIGameEvent>().onClick = ResultPanel_ExitBt_Event;
        m_ResultWin.transform.Find("Frame").Find("next").GetComponent<UIGameEvent>().onClick = ResultPanel_NextBt_Event;

        m_TaskRewardWin.transform.Find("get").GetComponent<UIGameEvent>().onClick = Task_GetRewardBt_Event;
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        Shader.globalMaximumLOD = 500;
        // Steering input is read only while the Scene is racing, so the repeated-press timer is
        // frozen during countdowns, stops and results.
        if (m_Scene != null && m_Scene.m_eStatus == SceneState.STATUS.RACE)
        {
            if (m_nDirMode == 0)
            {
                // Once a press opens the window at 0, it runs for a little over 0.2 seconds of
                // racing time; after that the timer goes negative and the press count resets, so
                // only presses closer together than that keep counting.
                if (m_nSerialTime >= 0)
                {   //在一定时间内连续点击同一方向才计数
                    if (m_nSerialTime <= 0.2f)
                    {
                        m_nSerialTime += Time.deltaTime;
                    }
                    else
                    {
                        m_nSerialTime = -0.01f;
                        m_nSerialCount = 0;
                    }
                }
                ButtonDir();
            }
            else
            {
                GravityDir();
            }
        }

        // The space bar toggles between racing and stopped, printing the Scene's debug output when
        // it stops.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (m_Scene.m_eStatus == SceneState.STATUS.RACE)
            {
                m_Scene.DebugPrint();
                m_Scene.ChangeToStop();
            }
            else if (m_Scene.m_eStatus == SceneState.STATUS.STOP)
            {
                m_Scene.ChangeToRace();
            }
        }

        if (m_bTask)
        {
            m_fTaskTime += Time.deltaTime;
            if (m_fTaskTime >= 2)
            {
                m_bTask = false;
                m_TaskPrompt.gameObject.SetActive(false);
            }
        }

        // While the brake is held, Brake is called once each time at least 0.09 seconds have built
        // up; Brake_Event sets the timer to 0, so the first call comes after the first 0.09
        // seconds, not on the press itself.
        if (m_bBrake)
        {
            if (m_fBrakeTime >= 0.09f)
            {
                m_Scene.m_MyMoto.Brake();
                m_fBrakeTime = 0;
            }
            m_fBrakeTime += Time.deltaTime;
        }

    }

    /// <summary>
    /// Maps m_nLeftRight to a steering state each frame: 1 left, 2 right, anything else straight.
    /// </summary>
    void ButtonDir()
    {

        if (m_nLeftRight == 1)
        {
            m_Scene.m_MyMoto.ChangeToMoveLeft();
        }
        else if (m_nLeftRight == 2)
        {
            m_Scene.m_MyMoto.ChangeToMoveRight();
        }
        else
        {
            m_Scene.m_MyMoto.ChangeToWalk();
        }
    }

    /// <summary>
    /// Steers from the filtered tilt on the x axis with a dead zone of plus or minus 0.036; inside
    /// it the bike goes straight. LowPassFilterFactor is only set when Mode_Event switches to tilt
    /// mode, which is the only mode that calls this.
    /// </summary>
    void GravityDir()
    {
        // Cheap low-pass filter
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);

        if (lowPassValue.x < -0.036f)
        {
            m_nAccelerationX = 0f;
            m_Scene.m_MyMoto.ChangeToMoveLeft();
        }
        else if (lowPassValue.x > 0.036f)
        {
            m_nAccelerationX = 0f;
            m_Scene.m_MyMoto.ChangeToMoveRight();
        }
        else
        {
            m_Scene.m_MyMoto.ChangeToWalk();
        }

    }

    #region 帧执行
    /// <summary>
    /// Advances the race simulation on the physics step, where Time.deltaTime gives the fixed step
    /// length; pausing stops the simulation here while Update still reads input.
    /// </summary>
    void FixedUpdate()
    {
        if (!m_bIsPause && m_Scene != null)
        {
            m_Scene.Update(Time.deltaTime);

        }
    }
    #endregion

    #region 删除窗口
    void OnDestroy()
    {
        m_Client.m_SceneWin = null;
    }
    #endregion

    #region 事件
    /// <summary>
    /// Handles press (b true) and release (b false) of the left button. A press repeats the count
    /// only when the last press was also left and the window from m_nSerialTime is still open, then
    /// reopens the window. A release falls back to right steering if the right button is still
    /// held, else to straight.
    /// </summary>
    public void Left_Event(GameObject obj, bool b, int nIndex)
    {
        if (b)
        {
            if (m_nLastButton == 1)
            {
                if (m_nSerialTime >= 0)
                {
                    m_nSerialCount++;
                }
                m_nSerialTime = 0;
            }
            else
            {
                // Switching sides resets the count but leaves m_nSerialTime running.
                m_nSerialCount = 0;
            }

            m_nLastButton = 1;
            m_bLeftMouseDown = true;
            m_nLeftRight = 1;
        }
        else
        {
            m_bLeftMouseDown = false;

            if (m_bRightMouseDown)
            {
                m_nLeftRight = 2;
            }
            else
            {
                m_nLeftRight = 0;
            }
        }
    }

    /// <summary>
    /// Mirror of Left_Event for the right button, with 2 in place of 1.
    /// </summary>
    public void Right_Event(GameObject obj, bool b, int nIndex)
    {
        if (b)
        {
            if (m_nLastButton == 2)
            {
                if (m_nSerialTime >= 0)
                {
                    m_nSerialCount++;
                }
                m_nSerialTime = 0;
            }
            else
            {
                m_nSerialCount = 0;
            }

            m_nLastButton = 2;
            m_bRightMouseDown = true;
            m_nLeftRight = 2;
		}
        else
        {
            m_bRightMouseDown = false;

            if (m_bLeftMouseDown)
            {
                m_nLeftRight = 1;
            }
            else
            {
                m_nLeftRight = 0;
            }
		}
    }

    public void Nitrogen_Event(GameObject obj, int nIndex)
    {
        if (m_Scene.m_MyMoto.NitrogenEnable())
        {

        }
    }

    /// <summary>
    /// Only records the brake state; the periodic Brake calls happen in Update.
    /// </summary>
    public void Brake_Event(GameObject obj, bool b, int nIndex)
    {
        m_bBrake = b;
        m_fBrakeTime = 0;
    }

    /// <summary>
    /// Item slot 0 of the player data holds the missile count, which ShowDaoDanCount also shows.
    /// With none left the race is paused and a gift panel is opened through the public window.
    /// </summary>
    public void Missle_Event(GameObject obj, int nIndex)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN,1);

        if (m_Client.m_PlayerBase.m_nItemsCount[0] > 0)
        {
            m_Scene.CreateMissle();
        }
        else
        {
            Debug.LogError("导弹数量不够!");
            m_bIsPause = true;
            m_Client.m_PublicWin.m_nGiftType = 11;
            m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(19);
            m_Client.m_PublicWin.ShowGiftInfo();
        }
    }

    /// <summary>
    /// Toggles between button steering and tilt steering. Entering tilt mode seeds the filter with
    /// the current reading, so it does not start from zero, and sets the filter factor GravityDir
    /// needs.
    /// </summary>
    public void Mode_Event(GameObject obj, int nIndex)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN,1);
        if (m_nDirMode == 0)
        {
            m_nDirMode = 1;

            lowPassValue = Input.acceleration;
            LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
            m_ControlSprite.spriteName="battle_chuping";
        }
        else
        {
            m_nDirMode = 0;
            m_ControlSprite.spriteName="battle_zhongli";
        }

        ForwardBtnShow();
    }

    /// <summary>
    /// In tilt mode the whole left group and the right steering button are hidden, but the Brake
    /// button under the right group stays visible.
    /// </summary>
    void ForwardBtnShow()
    {
        if (m_nDirMode == 1)
        { 
            m_LeftTransform.gameObject.SetActive(false);
			m_RightTransform.Find ("RightBtn").gameObject.SetActive(false);
        }
        else
        {
            m_LeftTransform.gameObject.SetActive (true);
			m_RightTransform.Find ("RightBtn").gameObject.SetActive(true);
        }
    }


    public void Reset_Event(GameObject obj, int nIndex) 
    {
        m_Scene.m_MyMoto.ChangeToReset();
    }

    /// <summary>
    /// Leaves the race for the map screen: restores sound, destroys the map root with everything
    /// loaded under it, clears the registered paths and turns off the camera rig before showing the
    /// map window and public bar.
    /// </summary>
    public void Battle_Exit()
    {
        SoundManger.PlaySound();
        SoundManger.playOneShot(Comm.SOUND_BTN, 1f);

        GameObject.Destroy(m_Client.m_MapObj);
        iTweenPath.Clear();
        m_Client.m_Camera.transform.parent.gameObject.SetActive(false);
        m_Client.ShowMapWindow();

        m_Client.m_PublicWin.ShowPublic(true);
        SoundManger.playMusic(Comm.SOUND_BG, true, 0.4f);
    }

    /// <summary>
    /// Pausing sets m_bIsPause, which stops FixedUpdate from advancing the Scene, and pauses all
    /// sound; PausePanel_ContinueBt_Event undoes both.
    /// </summary>
    public void SceneWin_InterruptBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1);
        m_bIsPause = true;
        m_PauseWin.SetActive(true);
        SoundManger.PauseAnotherMusic();
        SoundManger.pauseMusic();
        SoundManger.PauseSound();
    }
    #endregion

    #region 显示
    public void ShowSceneBaseInfo()
    {
        // The shown speed is three times the bike's current speed plus a random amount from 0 to
        // 1, truncated; a speed of 20 shows 60, and only at the very top of the range 61.
        float fSpeed = m_Scene.m_MyMoto.m_nCurrentSpeed * 3;
        fSpeed += Random.Range(0 ,1.0f);
        m_SpeedLabel.text = ((int)fSpeed).ToString();

        // The total racer count is the AI list length plus one for the player.
        m_RankingLabel.text = "排名: " + m_Scene.MotoCurrentRank().ToString()
                    + "/" + (m_Scene.m_Template.m_nAimoto_List.Length + 1);

        m_TimeLabel.text = GetTimeString(m_Scene.m_fCurrentTime);

		// The pointer angle is 270 times (1 - ratio), where ratio is current speed plus a random 0
		// to 1 over template speed plus 4. For speed 6 on a template speed of 10 with a random
		// 0.5, the ratio is 6.5 / 14, about 0.46, giving about 145 degrees; a ratio of 0 gives 270
		// and 1 gives 0.
		float fSpeedRatio =(m_Scene.m_MyMoto.m_nCurrentSpeed+Random.Range(0 ,1.0f))/(m_Scene.m_MyMoto.m_Template.m_nSpeed+2+2);
		m_PointerSprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 270f*(1-fSpeedRatio));
    }

    public void ShowSceneCircle()
    {
        m_CircleCountLabel.text = "圈数: " + m_Scene.m_MyMoto.m_nMotoCircleCount.ToString()
            + "/" + m_Scene.m_Template.m_nCircle_Count;
    }

    public void ShowDaoDanCount()
    {
        m_DaoDanLabel.text = m_Client.m_PlayerBase.m_nItemsCount[0].ToString();
    }

    /// <summary>
    /// Refreshes missile count, lap count and speed, rank and time together.
    /// </summary>
    public void ShowSceneInfo()
    {
        ShowDaoDanCount();
        ShowSceneCircle();
        ShowSceneBaseInfo();
    }

    #endregion

    #region 窗口
    private void PausePanel_ContinueBt_Event(GameObject obj, int index)
    {
        SoundManger.PlaySound();
        SoundManger.playOneShot(Comm.SOUND_BTN, 1);
        m_PauseWin.SetActive(false);
        m_bIsPause = false;

        SoundManger.playMusic(Comm.SOUND_SCENEBG, true, 0.7f);
        SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);
    }

    /// <summary>
    /// Builds the end-of-race panel. The race is lost if the rank is worse than third or any win
    /// condition fails. It sets stars, condition lines, time, the item 1 total and the win or fail
    /// art, then starts the reward chain at index 0.
    /// </summary>
    public void ShowResultPanelInfo()
    {
        m_ResultWin.SetActive(true);
		m_Win.transform.Find ("BattleWin").gameObject.SetActive (false);
        Transform frame = m_ResultWin.transform.Find("Frame");

        m_bIsWin = true;
        UILabel label = frame.Find("Rank").GetComponent<UILabel>();
        if (m_Scene.m_nRank > 3)
        {
            m_bIsWin = false;
            label.text = "排名: 第 " + m_Scene.m_nRank + " 名[ff0000](未进前三失败)";
            m_PromptObj.SetActive(true);
        }
        else
        {
            label.text = "排名: 第 " + m_Scene.m_nRank + " 名";
            m_PromptObj.SetActive(false);
        }

        UISprite starSprite=null;
        // Star child named 2 - i is lit when rank - i <= 1. Rank 1 lights all three, rank 2 lights
        // children 1 and 0, rank 3 lights child 0 only, and rank 4 or worse lights none.
        for (int i = 0; i < 3; i++)
        {
            starSprite= label.transform.Find((2-i).ToString()).GetComponent<UISprite>();
            if (m_Scene.m_nRank - i <= 1)
            {
                starSprite.spriteName = "battle_star_1";
            }
            else
            {
                starSprite.spriteName = "battle_star_2";
            }
        }

        m_nTaskFlag = new int[m_LevelItem.m_Template.m_nWin_Conditions.Length];
        for (int i = 0; i < m_LevelItem.m_Template.m_nWin_Conditions.Length; i++)
        {
            // Each win condition is a triple of item id, target value and relationship: 0 needs at
            // least the target of that item collected, 1 needs fewer than the target, 2 needs a
            // death count no higher than the target. Any other relationship leaves the flag 0 and
            // the line uncoloured without changing m_bIsWin.
            int nItemId = m_LevelItem.m_Template.m_nWin_Conditions[i][0];
            int nApplyValue = m_LevelItem.m_Template.m_nWin_Conditions[i][1];
            int nRelationship = m_LevelItem.m_Template.m_nWin_Conditions[i][2];

            string color = string.Empty;
            string strResult = string.Empty;
            if (nRelationship == 0)
            {
                if (m_Scene.m_MotoGetItems[nItemId] < nApplyValue)
                {
                    color = "[ff0000]";
                    m_bIsWin = false;
                    strResult = "(失败)";
                    m_nTaskFlag[i] = 0;
                }
                else
                {
                    color = "[00ff00]";
                    strResult = "(完成)";
                    m_nTaskFlag[i] = 1;
                }
            }
            else if (nRelationship == 1)
            {
                if (m_Scene.m_MotoGetItems[nItemId] >= nApplyValue)
                {
                    color = "[ff0000]";
                    m_bIsWin = false;
                    strResult = "(失败)";
                    m_nTaskFlag[i] = 0;
                }
                else
                {
                    color = "[00ff00]";
                    strResult = "(完成)";
                    m_nTaskFlag[i] = 1;
                }
            }
            else if (nRelationship == 2)
            {
                if (m_Scene.m_MyMoto.m_nDieCount > nApplyValue)
                {
                    color = "[ff0000]";
                    m_bIsWin = false;
                    strResult = "(失败)";
                    m_nTaskFlag[i] = 0;
                }
                else
                {
                    color = "[00ff00]";
                    strResult = "(完成)";
                    m_nTaskFlag[i] = 1;
                }
            }

            // Condition i is written into the child named condition(i + 1), so the panel needs one
            // such label per win condition.
            label = frame.Find("condition" + (i + 1)).GetComponent<UILabel>();

            label.text = color + m_LevelItem.m_Template.m_strTask_Des[i] + strResult;
        }

        label = frame.Find("time").GetComponent<UILabel>();
        label.text = "最终成绩: " + GetTimeString(m_Scene.m_fCurrentTime);

        label = frame.Find("gold").GetComponentInChildren<UILabel>();
        label.text = "" + m_Scene.m_MotoGetItems[1];

        UISprite winSprite = frame.Find("win").GetComponent<UISprite>();

        Transform bk = m_ResultWin.transform.Find("BK");

        if (m_bIsWin)
        {
            winSprite.spriteName = "battle_sucess";
            SoundManger.playOneShot(Comm.SOUND_SUCCESS, 1);

            // Next is offered only on a win when a later level exists in the player's list; the
            // last level shows no Next button.
            if (m_Client.m_PlayerBase.m_nChangerMapIndex < m_Client.m_PlayerBase.m_lLevelItems.Count-1)
            {
                m_ResultWin.transform.Find("Frame").Find("next").gameObject.SetActive(true);
            }
            else
            {
                m_ResultWin.transform.Find("Frame").Find("next").gameObject.SetActive(false);
            }
        }
        else
        {
            winSprite.spriteName = "battle_fail";
            SoundManger.playOneShot(Comm.SOUND_FAIL, 1);
            m_ResultWin.transform.Find("Frame").Find("next").gameObject.SetActive(false);

            bk.Find("1").GetComponent<UISprite>().spriteName = "battle_flay_1";
            bk.Find("1").GetComponent<UISprite>().MakePixelPerfect();
            bk.Find("2").GetComponent<UISprite>().spriteName = "battle_flay_1";
            bk.Find("2").GetComponent<UISprite>().MakePixelPerfect();
        }

        m_nTaskIndex = 0;
        ShowTaskReward();
    }

    /// <summary>
    /// Announces a win condition in the race the first time its threshold is crossed: relationship
    /// 0 as a success once the target is reached, 1 and 2 as a failure once the count reaches the
    /// target or deaths exceed it. Each announcement restarts the 2 second timer Update uses to
    /// hide the prompt, and if several cross in one call the last one's text is shown.
    /// </summary>
    public void TaskPrompt()
    {
        for (int i = 0; i < m_LevelItem.m_Template.m_nWin_Conditions.Length; i++)
        {
            if (m_nTaskIsPrompt[i] == 1)
            {
                continue;
            }

            int nItemId = m_LevelItem.m_Template.m_nWin_Conditions[i][0];
            int nApplyValue = m_LevelItem.m_Template.m_nWin_Conditions[i][1];
            int nRelationship = m_LevelItem.m_Template.m_nWin_Conditions[i][2];

            if (nRelationship == 0)
            {
                if (m_Scene.m_MotoGetItems[nItemId] >= nApplyValue)
                {
                    m_TaskPrompt.gameObject.SetActive(true);
                    m_TaskPrompt.text = "[00FF00]" + m_LevelItem.m_Template.m_strTask_Des[i] + "(成功)";
                    m_nTaskIsPrompt[i] = 1;
                    m_bTask = true;
                    m_fTaskTime = 0;
                }
            }
            else if (nRelationship == 1)
            {
                if (m_Scene.m_MotoGetItems[nItemId] >= nApplyValue)
                {
                    m_TaskPrompt.gameObject.SetActive(true);
                    m_TaskPrompt.text = "[FF0000]" + m_LevelItem.m_Template.m_strTask_Des[i] + "(失败)";
                    m_nTaskIsPrompt[i] = 1;
                    m_bTask = true;
                    m_fTaskTime = 0;
                }
            }
            else if (nRelationship == 2)
            {
                if (m_Scene.m_MyMoto.m_nDieCount > nApplyValue)
                {
                    m_TaskPrompt.gameObject.SetActive(true);
                    m_TaskPrompt.text = "[FF0000]" + m_LevelItem.m_Template.m_strTask_Des[i] + "(失败)";
                    m_nTaskIsPrompt[i] = 1;
                    m_bTask = true;
                    m_fTaskTime = 0;
                }
            }
        }
    }

    IEnumerator TaskPromptCancel()
    {
        yield return new WaitForSeconds(2);
        m_TaskPrompt.gameObject.SetActive(false);
        Debug.Log("关闭");
    }

    /// <summary>
    /// Walks the rewards by m_nTaskIndex, which also indexes m_nTaskFlag, so reward i belongs to
    /// win condition i. A met condition shows its reward panel and saves the reward at once, then
    /// waits for the get button to move on; an unmet one is skipped by stepping the index and
    /// recursing.
    /// </summary>
    void ShowTaskReward()
    {
        if (m_nTaskIndex < m_LevelItem.m_Template.m_nWin_Reward.Length)
        {
            if (m_nTaskFlag[m_nTaskIndex] == 1)
            {
                m_TaskRewardWin.SetActive(true);
                int nItemId = m_LevelItem.m_Template.m_nWin_Reward[m_nTaskIndex][0];
                int nCount = m_LevelItem.m_Template.m_nWin_Reward[m_nTaskIndex][1];
                m_TaskRewardWin.transform.Find("reward").GetComponentInChildren<UISprite>().spriteName
                    = m_Client.m_PublicWin.m_strItemIcon[nItemId - 1];
                m_TaskRewardWin.transform.Find("reward").GetComponentInChildren<UILabel>().text
                    = "" + nCount;
                SaveReward(nItemId, nCount);
            }
            else
            {
                m_TaskRewardWin.SetActive(false);
                m_nTaskIndex++;
                ShowTaskReward();
            }
        }
        else
        {//装备奖励领完時
            m_TaskRewardWin.SetActive(false);

            // After the last reward, level template id 1 ends the chain here with no gift.
            if (m_LevelItem.m_Template.m_nId == 1)
            {
                return;
            }

            //弹出礼包
            if(m_Client.m_RunSdk.GetPopupOrder()==1)
            {
                // When the popup order is 1, one random gift from m_n20RMBGift is shown if at
                // least one condition was met; break stops it showing more than one.
                for (int i = 0; i < m_nTaskFlag.Length; i++)
                {
                    if (m_nTaskFlag[i] == 1)
                    {//完成任务才 弹出礼包
                        int id = m_Client.m_PublicWin.m_n20RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
                        m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(id);
                        m_Client.m_PublicWin.ShowGiftInfo();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The get button only moves to the next reward, since ShowTaskReward already saved this one
    /// when it showed the panel.
    /// </summary>
    private void Task_GetRewardBt_Event(GameObject obj, int index)
    {
        m_nTaskIndex++;
        ShowTaskReward();
    }

    /// <summary>
    /// Ids 1 to 6 add the count to item slot id - 1, 7 passes it to UseGold and 8 to UsePhysical;
    /// any other id changes nothing but still saves. All three saves run and the shown currency is
    /// refreshed in every case.
    /// </summary>
    void SaveReward(int id, int count)
    {
        if (id == 1)
        {
            m_Client.m_PlayerBase.m_nItemsCount[0] += count;
        }
        else if (id == 2)
        {

            m_Client.m_PlayerBase.m_nItemsCount[1] += count;

        }
        else if (id == 3)
        {

            m_Client.m_PlayerBase.m_nItemsCount[2] += count;

        }
        else if (id == 4)
        {

            m_Client.m_PlayerBase.m_nItemsCount[3] += count;

        }
        else if (id == 5)
        {

            m_Client.m_PlayerBase.m_nItemsCount[4] += count;

        }
        else if (id == 6)
        {

            m_Client.m_PlayerBase.m_nItemsCount[5] += count;

        }
        else if (id == 7)
        {

            m_Client.m_PlayerBase.UseGold ( count);

        }
        else if (id == 8)
        {
            m_Client.m_PlayerBase.UsePhysical(count, 1);

        }

        m_Client.m_PlayerBase.SavePhysicalMax();
        m_Client.m_PlayerBase.SaveCurrency();
        m_Client.m_PlayerBase.SaveItemCount();
        m_Client.m_PublicWin.ShowCurrency();
    }

    private void PausePanel_ExitBt_Event(GameObject obj, int index)
    {
        SoundManger.StopAnotherMusic();

        // Leaving from the pause menu passes the negated PHYSICAL_REDUCE to UsePhysical, then saves
        // and refreshes the shown currency before leaving the race.
        m_Client.m_PlayerBase.UsePhysical(-Comm.PHYSICAL_REDUCE, 1);
        m_Client.m_PlayerBase.SaveCurrency();
        m_Client.m_PublicWin.ShowCurrency();
        Battle_Exit();
    }

    /// <summary>
    /// Leaves to the map screen like the pause exit, but without the physical change, and may then
    /// show a gift.
    /// </summary>
    private void ResultPanel_ExitBt_Event(GameObject obj, int index)
    {
        Battle_Exit();
        ShowGift();
    }

    /// <summary>
    /// Tears down the race like Battle_Exit, but keeps the same level index and opens the buy-item
    /// window so the same level can be raced again.
    /// </summary>
    private void ResultPanel_RestartBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1);
        GameObject.Destroy(m_Client.m_MapObj);
        iTweenPath.Clear();
        m_Client.m_Camera.transform.parent.gameObject.SetActive(false);
        m_Client.ShowBuyItemWindow();
        m_Client.m_PublicWin.ShowPublic(true);
        ShowGift();
    }

    private void ResultPanel_NextBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN, 1);
        GameObject.Destroy(m_Client.m_MapObj);
        iTweenPath.Clear();
        // The level index is raised before the buy-item window opens, so the next race loads the
        // following entry; Next is only shown when such an entry exists.
        m_Client.m_PlayerBase.m_nChangerMapIndex++;
        m_Client.m_Camera.transform.parent.gameObject.SetActive(false);
        m_Client.ShowBuyItemWindow();
        m_Client.m_PublicWin.ShowPublic(true);
        ShowGift();
    }

    #endregion

    /// <summary>
    /// Formats seconds as mm:ss followed by the last three characters of the two-decimal value,
    /// i.e. the point and hundredths. For 75.456: 75 / 60 = 1 gives 01:, 75 % 60 = 15 gives 15, and
    /// "75.46" gives .46, so the result is 01:15.46. Minutes of 100 or more are not padded or
    /// capped.
    /// </summary>
    public static string GetTimeString(float fSeconds)
    {
        string value = string.Empty;

        int time = ((int)fSeconds) / 60;
        if (time < 10)
        {
            value += "0" + time + ":";
        }
        else
        {
            value += (time + ":");
        }

        time = ((int)fSeconds) % 60;

        if (time < 10)
        {
            value += "0" + time;
        }
        else
        {
            value += time;
        }
        string s = fSeconds.ToString("F2");
        value += s.Substring(s.Length - 3, 3);

        return value;
    }

    /// <summary>
    /// Shows a gift after leaving the result panel unless the popup order is 0. Level template id 1
    /// gets the gold gift with a fixed template; every other level gets a random entry of
    /// m_n20RMBGift.
    /// </summary>
    void ShowGift()
    {
        if(m_Client.m_RunSdk.GetPopupOrder()==0)
        {
            return ;
        }

        if (m_LevelItem.m_Template.m_nId == 1)
        {
            m_Client.m_PublicWin.m_bIsGoldGift = true;
            m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(20);
            m_Client.m_PublicWin.ShowGiftInfo();
        }
        else
        {
            int id = m_Client.m_PublicWin.m_n20RMBGift[Random.Range(0, m_Client.m_PublicWin.m_n20RMBGift.Length)];
            m_Client.m_PublicWin.m_GiftTemplate = m_Client.m_GiftTemplateManager.GetTemplate(id);
            m_Client.m_PublicWin.ShowGiftInfo();
        }
    }

}
