/*
 * Moves and controls the player's motorcycle and keeps its race state. Construction builds two
 * state machines (movement and attack). Create spawns the bike and its effect objects and enters
 * the Create and attack-idle states. Each frame, Update advances both machines and the magnet,
 * nitrogen, speed-area and start-boost timers, then eases m_nCurrentSpeed toward the cap that only
 * Speed computes from m_nSpeed and the two m_AddSpeed slots. Forward, Ground, CheckCollect, the
 * Check* probes and Rank all write the shared m_Hit. Rank reads the hit that Forward stored just
 * before it, so that call order matters.
 */
using System;
using UnityEngine;

public class MyMoto
{
    //协议管理
    private Client m_Client;

    //窗体类
    public SceneWin m_Win;

    //MyMotoState
    public MyMotoState.STATUS m_eStatus;
    public string m_strName;

    //状态机
    public StateMachine<MyMoto> m_StateMachine;

    //摩托状态
    public MyMotoState.None m_StateNone; //无状态
    public MyMotoState.Create m_StateCreate;
    public MyMotoState.Idle m_StateIdle; //安静状态
    public MyMotoState.Reset m_StateReset;
    public MyMotoState.Walk m_StateWalk; //走
    public MyMotoState.MoveLeft m_StateMoveLeft; //想左移动
    public MyMotoState.MoveRight m_StateMoveRight; //向右移动
    public MyMotoState.JumpLeft m_StateJumpLeft; //想左漂移
    public MyMotoState.JumpRight m_StateJumpRight; //向右漂移
    public MyMotoState.Jump m_StateJump; //落地缓冲
    public MyMotoState.Stop m_StateStop; //刹车
    public MyMotoState.Death m_StateDeath; //死亡
    public MyMotoState.Ready m_StateReady;

    //攻击状态
    public MyMotoSecondState.STATUS m_eSecondStatus;
    /// <summary>
    /// The attack machine runs independently of the movement machine. Update advances both every
    /// frame, so a bike can attack while in any movement state.
    /// </summary>
    public StateMachine<MyMoto> m_StateSecondMachine;
    public MyMotoSecondState.None m_StateSecondNone;
    public MyMotoSecondState.Idle m_StateSecondIdle;
    public MyMotoSecondState.AttackLeft m_StateSecondAttackLeft;
    public MyMotoSecondState.AttackRight m_StateSecondAttackRight;
    public MyMotoSecondState.AttackForward m_StateSecondAttackForward;
    public MyMotoSecondState.AutoAttack m_StateSecondAutoAttack;
    //state machine over
    public GameObject m_Obj; // 活动对象
    public GameObject m_MotoPlayer;//玩家
    public GameObject m_SubObj;  // 子活动对象
    public GameObject m_TurnObj; // 旋转对象
    public GameObject m_WheelBackObj; // 后轮对象
    public Animation m_MotoDriver; // 动画驱动

    public AiMoto m_TargetMoto;


   
    /// <summary>
    /// Update eases this toward m_nMaxCurrentSpeed. Brake, Impact and Forward's wall slide each
    /// lower it but never below 3; Bump and obstacle deaths set it to 0.
    /// </summary>
    public float m_nCurrentSpeed;  // 基本速度
    /// <summary>
    /// Written only by Speed, which caps it at 46.
    /// </summary>
    public float m_nMaxCurrentSpeed;
    public float m_nMaxAngle; // 最大转弯角度
    public float m_nMinAngle; // 最小转弯角度
    public float m_nRotateSpeed; // 旋转速度
    public float m_nBrakeTime; // 刹车时间
    public float m_nAttackTime;

    // n2o time
    public bool m_bMagnet;//磁铁
    public float m_nMagnetTime;

    public bool m_bNitrogen;//氮气
    public float m_nNitrogenTime;//持续时间
    public bool m_bNitrogenEnable;//持续时间内
    public float m_nNitrogenValue;//氮气条的值
    public float m_nMaxNitrogenValue;//氮气条最大值
    /// <summary>
    /// Accumulates frame time so that UpdateNitrogen does its nitrogen work in chunks of at least
    /// 0.3 seconds instead of every frame.
    /// </summary>
    public float m_nNitrogenEnableTime;//氮气条开启时间

    public bool m_bAddSpeedArea;//小加速
    public float m_nAddSpeedAreaTime;//小加速区域时间

    public GameObject m_AddSpeedPs;//加速粒子效果
    public ParticleSystem m_LSparks; // 左边火花
    public ParticleSystem m_RSparks; // 右边火花

    public GameObject m_MagnetEffect;//磁铁道具特效
    public GameObject m_GoldEffect;//加速器道具特效
    public GameObject m_GetN2OEffect;// 氮气道具特效
    public GameObject m_ScreenEffect;// 道具使
    /// <summary>
    /// Counts up while m_bCollisionFlag is set; Update clears the flag once this reaches 2 seconds.
    /// </summary>
    public float m_fCollisionTime = 0f;

    /// <summary>
    /// While set, CheckItem refuses items whose template id is 13 or 14 and ignores non-item hits
    /// that would otherwise kill the bike.
    /// </summary>
    public bool m_bCollisionFlag = false;


     
   

   

    public bool m_bDestinationBegin = false;
    /// <summary>
    /// Compared with the scene template's circle count in DestinationEnd to decide when the race
    /// ends.
    /// </summary>
    public int m_nMotoCircleCount;

    public float m_ntest;

    public GameObject m_MotoWeapons;

    // 起点加速效果
    public bool m_bBeginAddSpeedEnable;
    public float m_nBeginAddSpeedTime;
    public GameObject m_objWeapons;

    /// <summary>
    /// Acceleration per second used by Update, doubled there, while the current speed is below the
    /// cap. The start-acceleration item adds to it.
    /// </summary>
    public float m_nMotoBeginAddSpeed;
    //摩托车模板
    public float m_nSceneDistance = 0;
    public MotoTemplate m_Template;
    /// <summary>
    /// Road block under the bike at the last Rank call; null makes the next Rank start progress
    /// tracking from zero.
    /// </summary>
    public Transform m_LastHit;
    public Material m_MotoMaterial;
    //保持TurnObj的localEulerAngles不变
    public Vector3 m_TurnObjEulerAngles = Vector3.zero;
    //保持MotoPlayer的localEulerAngles不变
    public Vector3 m_MotoPlayerEulerAngles = Vector3.zero;
    public Vector3 m_MotoPlayerPosition = Vector3.zero;

    public int m_nDieCount = 0;
    /// <summary>
    /// Name of the last prop Impact handled, so touching the same object on consecutive calls
    /// counts only once.
    /// </summary>
    public string m_strLastHitName = string.Empty;
    public float m_nHeight;
    /// <summary>
    /// Incremented by Rank each time the block under the bike changes.
    /// </summary>
    public int m_nRoadCount;

    private Vector3 m_RankTargetPos;
    /// <summary>
    /// Distance covered on the current block; reset to 0 when Rank sees a new block.
    /// </summary>
    private float m_nRankLength;
    /// <summary>
    /// Sum of centre-to-centre distances between consecutive blocks that have been passed.
    /// </summary>
    private float m_nFixedDistance;

    /// <summary>
    /// Shared output of every raycast in this class; each probe overwrites it, and Rank depends on
    /// the value Forward just wrote.
    /// </summary>
    public RaycastHit m_Hit;

    /// <summary>
    /// The state objects are created here but no state is entered; Create enters Create and the
    /// attack Idle state after the scene objects exist.
    /// </summary>
    public MyMoto()
    {
        m_Client = Client.GetInstance();

        m_Win = m_Client.m_SceneWin;

        m_eStatus = MyMotoState.STATUS.NONE;

        m_StateMachine = new StateMachine<MyMoto>(this);

        m_StateNone = new MyMotoState.None(this);
        m_StateCreate = new MyMotoState.Create(this);
        m_StateIdle = new MyMotoState.Idle(this);
        m_StateReset = new MyMotoState.Reset(this);
        m_StateWalk = new MyMotoState.Walk(this);
		m_StateMoveLeft = new MyMotoState.MoveLeft (this);
        m_StateMoveRight = new MyMotoState.MoveRight(this);
        m_StateJumpLeft = new MyMotoState.JumpLeft(this);
        m_StateJumpRight = new MyMotoState.JumpRight(this);
        m_StateJump = new MyMotoState.Jump(this);
        m_StateStop = new MyMotoState.Stop(this);
        m_StateDeath = new MyMotoState.Death(this);
        m_StateReady = new MyMotoState.Ready(this);

        m_eSecondStatus = MyMotoSecondState.STATUS.NONE;
        m_StateSecondMachine = new StateMachine<MyMoto>(this);

        m_StateSecondNone = new MyMotoSecondState.None(this);
        m_StateSecondIdle = new MyMotoSecondState.Idle(this);
        m_StateSecondAttackLeft = new MyMotoSecondState.AttackLeft(this);
        m_StateSecondAttackRight = new MyMotoSecondState.AttackRight(this);
        m_StateSecondAttackForward = new MyMotoSecondState.AttackForward(this);
        m_StateSecondAutoAttack = new MyMotoSecondState.AutoAttack(this);
       
        
    }
  
    public override string ToString()
    {
        return
            string.Format(" 我的摩托 name = {0}, state = {1}, attack state = {2}",
                m_strName, m_eStatus, m_eSecondStatus);
    }

    /// <summary>
    /// Runs both state machines, then the four boost timers, then the speed easing, so speed
    /// changes made by the states or timers in this frame are eased in the same frame.
    /// </summary>
    public void Update(float nTime)
    {
       
        m_StateMachine.Update(nTime);
        m_StateSecondMachine.Update(nTime);
        UpdateMagnet(nTime);
        UpdateNitrogen(nTime);
        UpdateAddSpeedArea(nTime);
        UpdateBeginAddSpeed(nTime);

       

        //更新速度

        if(m_eStatus != MyMotoState.STATUS.CREATE && m_eStatus != MyMotoState.STATUS.READY && m_eStatus != MyMotoState.STATUS.RESET && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            // Below the cap the bike speeds up by m_nMotoBeginAddSpeed * 2 per second, e.g. a rate
            // of 5 with nTime 0.02 adds 0.2. Above the cap it slows by the template's m_nAdd_Speed
            // per second. Both branches clamp to the cap so the speed never overshoots it.
            if(m_nCurrentSpeed < m_nMaxCurrentSpeed)
            {
                m_nCurrentSpeed += m_nMotoBeginAddSpeed * 2f * nTime;
                if(m_nCurrentSpeed > m_nMaxCurrentSpeed)
                {
                    m_nCurrentSpeed = m_nMaxCurrentSpeed;
                }
            }
            else if(m_nCurrentSpeed > m_nMaxCurrentSpeed)
            {
                m_nCurrentSpeed -= m_Template.m_nAdd_Speed * nTime;
                if(m_nCurrentSpeed < m_nMaxCurrentSpeed)
                {
                    m_nCurrentSpeed = m_nMaxCurrentSpeed;
                }
            }
            // Spins the back wheel by a fixed 30 degrees per call, whatever the frame time.
            m_WheelBackObj.transform.RotateAround(m_WheelBackObj.transform.position, m_WheelBackObj.transform.right, 30.0f);
            
        }

        // The collision window lasts until m_fCollisionTime reaches 2 seconds.
        if(m_bCollisionFlag)
        {
            m_fCollisionTime += nTime;
            if(m_fCollisionTime >= 2f)
            {
                m_bCollisionFlag = false;
            }
        }

       

    }

    /// <summary>
    /// Spawns the current template's prefab under the map, finds its child nodes, places it at the
    /// road's birth point, attaches sparks and hidden pickup effects, records the starting local
    /// poses, and only then enters the Create and attack Idle states.
    /// </summary>
    public bool Create()
    {
     
		m_Template = m_Client.m_PlayerBase.GetCurrentTemplate();

        // The prefab is loaded from Resources under "Perfabs/" plus the template's mesh name.
        GameObject prefab = Resources.Load("Perfabs/" + m_Template.m_strMesh) as GameObject;
		m_Obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
		// The object name is m_nIndex as text (8 by default). The Check* probes parse hit objects'
		// names as integers, and Item.Collect receives the same index.
		m_Obj.name = m_nIndex.ToString();
        m_Obj.transform.parent = m_Client.m_MapObj.transform;
	
            
        //获取节点
        m_SubObj = m_Obj.transform.Find("moto").gameObject;
        // The prefab must contain moto/TurnNode/Motorcycle/WheelBack and TurnNode/Player.
        // Transform.Find returns null for a missing node, and the chained .gameObject access then
        // throws.
        m_TurnObj = m_SubObj.transform.Find("TurnNode").gameObject;
        m_WheelBackObj = m_TurnObj.transform.Find("Motorcycle").Find("WheelBack").gameObject;
        m_MotoPlayer = m_TurnObj.transform.Find("Player").gameObject;

        if(m_MotoPlayer != null) {
            m_MotoDriver = m_MotoPlayer.transform.animation;
        }
      
        // The weapon mount is the left-hand bone. An existing "Weapons" child is reused; otherwise
        // an empty one is created. Either way it is zeroed to sit exactly on the hand.
        GameObject weaponsHook = m_TurnObj.transform.Find("Player").Find("Root").Find("Waist").Find("Chest").Find("Neck").Find("LShoulder").Find("LArm").Find("Lforearm").Find("LHand").gameObject;
        if(weaponsHook == null) {
            Debug.LogError("武器挂接点查找错误!!");
        }
        else {
            Transform tran = weaponsHook.transform.Find("Weapons");
            if(tran == null) {
                m_objWeapons = new GameObject();
                m_objWeapons.transform.name = "Weapons";
                m_objWeapons.transform.parent = weaponsHook.transform;
            }
            else
            {
                m_objWeapons = tran.gameObject;
            }
           
            m_objWeapons.transform.localPosition = Vector3.zero;
            m_objWeapons.transform.localEulerAngles = Vector3.zero;
        }
        //获取场景出生地点
        RoadTemplate template = m_Client.m_SceneWin.m_Scene.m_Template;

        //计算目标地点
        m_Obj.transform.position = new Vector3(template.m_nBirth_Pos[0], 1f, template.m_nBirth_Pos[1]);
        // Birth position array: [0] is x and [1] is z, with y fixed at 1, and [2] is the yaw. The
        // sub-object is offset by m_OffsetPos, so with the default (0, -0.5, -0.56) it sits at y
        // 0.5, 0.56 units behind.
        m_SubObj.transform.position = new Vector3(m_Obj.transform.position.x + m_OffsetPos.x, 1 + m_OffsetPos.y, m_Obj.transform.position.z + m_OffsetPos.z);
        m_Obj.transform.localEulerAngles = new Vector3(0, template.m_nBirth_Pos[2], 0);
        // The shadow is lined up with the sub-object's z offset.
        m_Obj.transform.Find("Shadow").localPosition = new Vector3(0f, -0.45f, m_OffsetPos.z);

		//创建火花
		GameObject sparks = Resources.Load("effect/Sparks") as GameObject;

        //左边火花
        Transform leftSparks = m_TurnObj.transform.Find("LSparks");
        // Sparks already in the prefab are reused; otherwise one copy of effect/Sparks is made per
        // side at fixed local offsets under TurnObj.
        if (leftSparks == null)
        {
            GameObject sparksObj = UnityEngine.Object.Instantiate(sparks) as GameObject;
            sparksObj.name = "LSparks";
            sparksObj.transform.parent = m_TurnObj.transform;
            sparksObj.transform.localPosition = new Vector3(-0.2306778f, 0f, 0.267811f);
            sparksObj.transform.localEulerAngles = new Vector3(-30f, -180f, 0f);
            leftSparks = sparksObj.transform;
        }
        m_LSparks = leftSparks.gameObject.GetComponent<ParticleSystem>();

        //右边火花
        Transform rightSparks = m_TurnObj.transform.Find("RSparks");
        if (rightSparks == null)
        {
            GameObject sparksObj = UnityEngine.Object.Instantiate(sparks) as GameObject;
            sparksObj.name = "RSparks";
            sparksObj.transform.parent = m_TurnObj.transform;
            sparksObj.transform.localPosition = new Vector3(0.3534843f, 0f, 0.267811f);
            sparksObj.transform.localEulerAngles = new Vector3(-30f, -180f, 0f);
            rightSparks = sparksObj.transform;
        }
		m_RSparks = rightSparks.GetComponent<ParticleSystem>();

        // Each pickup effect is instantiated once under TurnObj and left inactive. Magnet,
        // ShowAddSpeed and the other effect users only toggle them later.
        GameObject effectPrefab = Resources.Load("effect/effect_pick_magnet") as GameObject;
        m_MagnetEffect = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
        m_MagnetEffect.name = "magnetEffect";
        m_MagnetEffect.transform.parent = m_TurnObj.transform;
        m_MagnetEffect.transform.localPosition = new Vector3(0f, -0.6f, 0f);
        m_MagnetEffect.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
        m_MagnetEffect.SetActive(false);

        effectPrefab = Resources.Load("effect/Effect_GetGold") as GameObject;
        m_GoldEffect = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
        m_GoldEffect.name = "goldEffect";
        m_GoldEffect.transform.parent = m_TurnObj.transform;
        m_GoldEffect.transform.localPosition = new Vector3(0f, -0.6f, 0f);
        m_GoldEffect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_GoldEffect.SetActive(false);

        effectPrefab = Resources.Load("effect/Effect_GetN2O") as GameObject;
        m_GetN2OEffect = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
        m_GetN2OEffect.name = "getn20Effect";
        m_GetN2OEffect.transform.parent = m_TurnObj.transform;
        m_GetN2OEffect.transform.localPosition = new Vector3(0f, 1.29f, 0f);
        m_GetN2OEffect.transform.localEulerAngles = new Vector3(180f, 0f, 0f);
        m_GetN2OEffect.SetActive(false);

        effectPrefab = Resources.Load("effect/Effect_Speed") as GameObject;
        m_AddSpeedPs = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
        m_AddSpeedPs.name = "speedEffect";
        m_AddSpeedPs.transform.parent = m_TurnObj.transform;
        m_AddSpeedPs.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_AddSpeedPs.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_AddSpeedPs.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        m_AddSpeedPs.SetActive(false);

        effectPrefab = Resources.Load("effect/Effect_Screen") as GameObject;
        m_ScreenEffect = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
        m_ScreenEffect.name = "screenEffect";
        m_ScreenEffect.transform.parent = m_TurnObj.transform;
        m_ScreenEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScreenEffect.transform.localEulerAngles = new Vector3(180f, 0f, 0f);
        m_ScreenEffect.transform.localScale = new Vector3(1f, 1f, 1f);
        m_ScreenEffect.SetActive(false);

        m_LastHit = null;
        m_nSceneDistance = 0;

        // Snapshot of the rider and turn-node local poses as they are right after spawning.
        m_TurnObjEulerAngles = m_TurnObj.transform.localEulerAngles;
        m_MotoPlayerEulerAngles = m_MotoPlayer.transform.localEulerAngles;
        m_MotoPlayerPosition = m_MotoPlayer.transform.localPosition;

        // The movement state changes only after every node and effect field above is assigned.
        ChangeToCreate();
        ChangeToSecondIdle();
       
        return true;
    }

    /// <summary>
    /// Spends at most one of each of four stored items, applies its bonus, then saves the counts
    /// once at the end.
    /// </summary>
    public void MyMotoUseItem()
    {

        //使用道具
        if(m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEM_N2O] > 0)
        {
            // Nitrogen scales the bar maximum by the item attribute, e.g. a max of 10 with
            // attribute 1.5 becomes 15.
            m_nMaxNitrogenValue *= Comm.ITEM_ATTRIBUTE[(int)Comm.SceneItemType.ENUM_ITEM_N2O];
            m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEM_N2O] -= 1;
        }

        if(m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEN_ADDPLAYER] > 0)
        {
            // The base speed changes here, but m_nMaxCurrentSpeed only reflects it after the next
            // Speed call.
            m_nSpeed += Comm.ITEM_ATTRIBUTE[(int)Comm.SceneItemType.ENUM_ITEN_ADDPLAYER];
            m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEN_ADDPLAYER] -= 1;
        }

        if(m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEM_STARTACCELERATION] > 0)
        {
            // This adds to the rate at which Update accelerates toward the cap.
            m_nMotoBeginAddSpeed += Comm.ITEM_ATTRIBUTE[(int)Comm.SceneItemType.ENUM_ITEM_STARTACCELERATION];
            m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEM_STARTACCELERATION] -= 1;
        }

        if(m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEN_ADDSTARTPLAYER] > 0)
        {
            // Starts the timed start boost. Its duration in UpdateBeginAddSpeed is the same
            // ITEM_ATTRIBUTE entry.
            BeginAddSpeed();
            m_Client.m_PlayerBase.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEN_ADDSTARTPLAYER] -= 1;
        }

        m_Client.m_PlayerBase.SaveItemCount();
    }

    public void Release()
    {
		
    }

	/// <summary>
	/// Recomputes the speed cap as the base speed plus both boost slots, limited to 46. For
	/// example, 3 + 2 + 2 gives 7, and 44 + 2 + 2 = 48 is clamped to 46. Then it refreshes the
	/// boost effects. The current speed only follows the new cap through Update.
	/// </summary>
	public void Speed(int nFlag)
	{
        m_nMaxCurrentSpeed = m_nSpeed + m_AddSpeed[0] + m_AddSpeed[1];
        if(m_nMaxCurrentSpeed >= 46)
            m_nMaxCurrentSpeed = 46;

        ShowAddSpeed();
	}

	/// <summary>
	/// Braking costs 2 speed, never going below 3, and cancels nitrogen. The effects are updated
	/// before the slots are cleared, so they still reflect the flags at that moment; the cap is
	/// then recomputed from the cleared slots.
	/// </summary>
	public void Brake()
	{
        SoundManger.playOneShot(Comm.SOUND_REDUCE_SPEED, 1f);
        m_nBrakeTime = 1.3f;
        m_nCurrentSpeed -= 2f;

        if (m_nCurrentSpeed <= 3f)
            m_nCurrentSpeed = 3f;

        m_bNitrogenEnable = false;
        ShowAddSpeed();
        m_AddSpeed[0] = 0f;
        m_AddSpeed[1] = 0f;
        Speed(0);
	}

	/// <summary>
	/// m_nSlow multiplies the per-frame distance in Forward, so 0.1 moves the bike a tenth as far
	/// until Resume sets it back to 1.
	/// </summary>
	public void Slow()
	{
		m_nSlow = 0.1f;
	}

	public void Resume()
	{
		m_nSlow = 1f;
	}

    public void Gold()
    {
      
    }

    /// <summary>
    /// A second call while the magnet is active neither restarts nor extends its 3 seconds. Every
    /// gold item in the scene list gets SetCollider(16f, false), which UpdateMagnet later reverses
    /// with 1.6f.
    /// </summary>
    public void Magnet()
    {
        if (!m_bMagnet)
        {
            m_bMagnet = true;
            m_nMagnetTime = 0;
            //将金币吸取范围变大
            
            for (int i = 0; i < m_Win.m_Scene.m_GoldList.Count; ++i)
            {
                Item goldItem = m_Win.m_Scene.m_GoldList[i] as Item;
                // The list entries are cast with "as", so each one must be an Item.
                goldItem.SetCollider(16f, false);
            }

            m_MagnetEffect.SetActive(true);
            
        }
    }

    public void UpdateMagnet(float nTime)
    {
        if (m_bMagnet)
        {
            m_nMagnetTime += nTime;
            // After 3 accumulated seconds the magnet turns off and every gold item currently in
            // the list gets SetCollider(1.6f, true).
            if (m_nMagnetTime >= 3)
            {
               
                m_bMagnet = false;
                m_MagnetEffect.SetActive(false);
                //将金币吸取范围变小
                for (int i = 0; i < m_Win.m_Scene.m_GoldList.Count; ++i)
                {
                    Item goldItem = m_Win.m_Scene.m_GoldList[i] as Item;
                    goldItem.SetCollider(1.6f, true);
                }
            }
        }
    }

    /// <summary>
    /// A pickup adds 4 to the bar, clamped to the maximum, e.g. 9 with a max of 10 ends at 10.
    /// m_bNitrogen then blocks further pickups until UpdateNitrogen has counted 1 second.
    /// </summary>
    public void Nitrogen()
    {
        if (!m_bNitrogen)
        {
            m_bNitrogen = true;
            //初始化
            m_nNitrogenTime = 0;

            //提升氮气量
            m_nNitrogenValue += 4;
            // The clamp keeps the bar fill fraction at or below 1.
            if (m_nNitrogenValue > m_nMaxNitrogenValue)
            {
                m_nNitrogenValue = m_nMaxNitrogenValue;
            }

            //更新加速条
            ShowNitrogen();
        }
    }

    /// <summary>
    /// Ends the start boost once its elapsed time reaches the item's attribute value. The engine
    /// sound comes back only if no other boost is running.
    /// </summary>
    public void UpdateBeginAddSpeed(float nTime)
    {
        if (m_bBeginAddSpeedEnable)
        {
            m_nBeginAddSpeedTime += nTime;
            if (m_nBeginAddSpeedTime >= Comm.ITEM_ATTRIBUTE[(int)Comm.SceneItemType.ENUM_ITEN_ADDSTARTPLAYER])
            {
                if(!m_bNitrogenEnable && !m_bAddSpeedArea)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);
                }
                m_bBeginAddSpeedEnable = false;

                // Slot 1 is shared with nitrogen, so it keeps 2 if nitrogen is still on before the
                // cap is recomputed.
                m_AddSpeed[1] = m_bNitrogenEnable ? 2f : 0f;
                Speed(0);

            }
        }
    }

    /// <summary>
    /// Ignored while a start boost is already running. It drops the current speed to 2 below the
    /// base speed, then raises the cap by 2 through slot 1 and clears slot 0.
    /// </summary>
    public void BeginAddSpeed()
    {
        if (!m_bBeginAddSpeedEnable)
        {
            m_bBeginAddSpeedEnable = true;
            
            SoundManger.playAnotherMusic(Comm.SOUND_ADD_SPEED, true, 0.7f);
            //初始化
            m_nBeginAddSpeedTime = 0;
            // With the default base speed of 3 this sets 1. Update then accelerates back up toward
            // the raised cap.
            m_nCurrentSpeed = m_nSpeed - 2;//降速效果
            m_AddSpeed[1] = 2f;
            m_AddSpeed[0] = 0f;
            Speed(0);

        }
    }

    /// <summary>
    /// Work happens only once 0.3 seconds have built up. With 0.016-second frames, that is the 19th
    /// frame, at 0.304 seconds. The whole chunk then counts toward the pickup cooldown and drains
    /// the bar if nitrogen is on.
    /// </summary>
    public void UpdateNitrogen(float nTime)
    {
        //增加判断
        m_nNitrogenEnableTime += nTime;
        if(m_nNitrogenEnableTime >= 0.3f)
        {
            //判断氮气时间
            //计时
            if (m_bNitrogen)
            {
                // The pickup cooldown adds whole chunks, so it ends after roughly four 0.3-second
                // chunks, once 1 second is reached.
                m_nNitrogenTime += m_nNitrogenEnableTime;
                if (m_nNitrogenTime >= 1)
                {
                    m_bNitrogen = false;           
                }
            }

            //判断氮气开启
            if (m_bNitrogenEnable)
            {
                // The bar drains one unit per second of nitrogen use, e.g. a full bar of 10 lasts
                // about 10 seconds.
                m_nNitrogenValue -= m_nNitrogenEnableTime;
                ShowNitrogen();

                if (m_nNitrogenValue <= 0)
                {
                    //计时结束
                    if(!m_bAddSpeedArea && !m_bBeginAddSpeedEnable)
                    {
                        SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);
                    }
                    
                    m_nNitrogenValue = 0;
                    m_bNitrogenEnable = false;

                    // When the bar empties, the start boost still running keeps slot 1 at 2;
                    // otherwise the slot is cleared before the cap is recomputed.
                    m_AddSpeed[1] = m_bBeginAddSpeedEnable ? 2f : 0f;
                    Speed(0);
                }
            }
            // The accumulator resets only after a chunk has been processed.
            m_nNitrogenEnableTime = 0;
        }
        
        
    }

    /// <summary>
    /// Acts as a toggle. If the bar has charge and nitrogen is off, it turns on with a 2 bonus in
    /// slot 1. Any other call turns it off, including a call made while on or with an empty bar. It
    /// returns the resulting state.
    /// </summary>
    public bool NitrogenEnable()
    {
        //提升速度

        if(m_nNitrogenValue > 0 && !m_bNitrogenEnable)
        {
            SoundManger.playAnotherMusic(Comm.SOUND_ADD_SPEED, true, 0.7f);
            m_bNitrogenEnable = true;
            m_AddSpeed[1] = 2f;
            Speed(2);
            
        }
        else
        {
            // Switching nitrogen off restores the engine sound unless another boost still runs,
            // and a running start boost keeps its bonus in the shared slot.
            if (m_bNitrogenEnable && !m_bAddSpeedArea && !m_bBeginAddSpeedEnable)
            {
                SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);
            }
            m_bNitrogenEnable = false;
            m_AddSpeed[1] = m_bBeginAddSpeedEnable ? 2f : 0f;
            Speed(0);
        }

        return m_bNitrogenEnable;
    }


    /// <summary>
    /// Shows the bar as value over maximum, e.g. 5 of 10 fills half.
    /// </summary>
    public void ShowNitrogen()
    {
        m_Win.m_NitrogenValueSprite.fillAmount = m_nNitrogenValue / m_nMaxNitrogenValue;
    }

    /// <summary>
    /// Ignored while an area boost is running. Otherwise it counts the pickup under id and raises
    /// the cap by 2 through slot 0 for up to 1 second.
    /// </summary>
    public void AddSpeedArea(int id)
    {
        if (!m_bAddSpeedArea)
        {
            SoundManger.playAnotherMusic(Comm.SOUND_ADD_SPEED, true, 0.7f);
            m_bAddSpeedArea = true;
            m_nAddSpeedAreaTime = 0f;
            m_AddSpeed[0] = 2f;
            Speed(1);
            // Slot 0 is cleared right after Speed, but the raised cap stays in m_nMaxCurrentSpeed
            // until the next Speed call, which at the latest is in UpdateAddSpeedArea.
            m_AddSpeed[0] = 0f;
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    /// <summary>
    /// After 1 second the area boost ends and the cap is recomputed without it. The engine sound
    /// returns only if nitrogen and the start boost are both off.
    /// </summary>
    public void UpdateAddSpeedArea(float nTime)
    {
        if (m_bAddSpeedArea)
        {
            m_nAddSpeedAreaTime += nTime;
            if (m_nAddSpeedAreaTime >= 1f)
            {
                if(!m_bNitrogenEnable && !m_bBeginAddSpeedEnable)
                {
                    SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 0.7f);
                }

                m_bAddSpeedArea = false;
                m_AddSpeed[0] = 0f;
                Speed(0);
            }
        }
    }

    /// <summary>
    /// The speed particles and screen effect stay visible while any one of the three boosts is
    /// active.
    /// </summary>
    public void ShowAddSpeed()
    {
        if (m_bNitrogenEnable || m_bAddSpeedArea || m_bBeginAddSpeedEnable)
        {
            m_AddSpeedPs.SetActive(true);
            //显示屏幕特效
            m_ScreenEffect.SetActive(true);
        }
        else
        { 
            
            m_AddSpeedPs.SetActive(false);
            m_ScreenEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Knocks a hit prop away from the bike, counts it under id, and, except for id 8, costs 1
    /// speed with a floor of 3.
    /// </summary>
    public void Impact(GameObject obj, int id)
    {
        // Comparing names means that two different props sharing a name are treated as one hit if
        // touched back to back.
        if(obj.name == m_strLastHitName)
        {
            return;
        }
        else
        {
            m_strLastHitName = obj.name;
        }
        Vector3 force;
        float nForward = 40f;
        
        // The bike's side is taken in the prop's own frame, the frame the force is given in.
        if (Vector3.Dot(m_Obj.transform.position - obj.transform.position, obj.transform.right) < 0)
        {
            force = obj.transform.TransformDirection(new Vector3(5, 0, nForward));
        }
        else
        {
            force = obj.transform.TransformDirection(new Vector3(-5, 0, nForward));
        }





        // The local push is (±5, 0, 40) scaled by 15, i.e. 600 forward along the prop's axis and
        // 75 sideways. The sideways push points away from the bike because the sign follows the
        // side found above.
        obj.rigidbody.AddForce(force * 15);
        //加分
        m_Win.m_Scene.m_MotoGetItems[id]++;
        //减速
        if(id != 8)
        {
            // For example, a speed of 3.5 drops to 2.5 and is raised to 3.
            m_nCurrentSpeed -= 1f;
            if (m_nCurrentSpeed <= 3f)
                m_nCurrentSpeed = 3f;
        }
       


    }

    /// <summary>
    /// Any bump is fatal: the bike enters Death, which also drops nitrogen, its speed becomes 0,
    /// and the hit is counted under id.
    /// </summary>
    public void Bump(int id)
    {

        ChangeToDeath();
        m_nCurrentSpeed = 0;

        //加分
        m_Win.m_Scene.m_MotoGetItems[id]++;
    }

    public void Weapons()
    {
    }

    public float Ground()
    {
        return Ground(m_Obj.transform.position.x, m_Obj.transform.position.y, m_Obj.transform.position.z);
    }

    /// <summary>
    /// Casts straight down from 16 units above the point, at most 100 units, against layer mask
    /// 256. The result is stored in m_nHeight and in m_Hit.
    /// </summary>
    public float Ground(float nX, float nY, float nZ)
    {
        int nLayer = 256;


        Vector3 frontCollectPos = new Vector3(nX, nY + 16f, nZ);
        if (Physics.Raycast(frontCollectPos, Vector3.down, out m_Hit, 100, nLayer))
        {
            m_nHeight = m_Hit.point.y;
        }
        else
        {
            // With no ground below, a fixed height of 1.5 is used.
            m_nHeight = 1.5f;
        }

        return m_nHeight;
    }

    /// <summary>
    /// Casts 3 units forward from 0.6 above the bike, first against mask 3072 and then against mask
    /// 4608. It returns 2 or 1 for a hit on the first or second mask and 0 for no hit. nAngle is
    /// derived from the angle between the hit normal and the bike's forward direction.
    /// </summary>
    public int CheckCollect(out float nAngle)
    {
        int nLayer = 4608;
        int nLayer2 = 3072;

        Vector3 frontCollectPos = new Vector3(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.6f, m_Obj.transform.position.z);
        Debug.DrawRay(frontCollectPos, m_Obj.transform.forward * 3);
        if (Physics.Raycast(frontCollectPos, m_Obj.transform.forward, out m_Hit, 3, nLayer2))
        {
            // For a hit on the first mask the angle is 90 minus the normal angle: a surface
            // running parallel to the bike gives 0, and a head-on surface (normal angle 180) gives
            // -90.
            nAngle = -(Vector3.Angle(m_Hit.normal, m_Obj.transform.forward) - 90);
            Debug.DrawRay(m_Hit.point, m_Hit.normal);
            return 2;
        }
        else
        {

            if (Physics.Raycast(frontCollectPos, m_Obj.transform.forward, out m_Hit, 3, nLayer))
            {

                // For a hit on the second mask it is the normal angle plus 270, e.g. a normal
                // angle of 135 gives 405.
                nAngle = (Vector3.Angle(m_Hit.normal, m_Obj.transform.forward) + 270);
                Debug.DrawRay(m_Hit.point, m_Hit.normal);
                return 1;
               
            }
            else
            {
                // With no hit the angle is 0. The out parameter is set on every path.
                nAngle = 0;
                return 0;
            }
        }
    }

    // 点到线段的距离
    public float Distance(Vector3 target, Vector3 a, Vector3 b)
    {
        // 投影在start{end上面的点
        Vector3 point = a + Vector3.Project(target - a, b - a);

        // 计算投影点到目标点的距离
        float len = (target - point).magnitude;

         Debug.DrawLine(target, point,Color.yellow);
         Debug.DrawLine(a, point,Color.white);
         Debug.DrawLine(target, a,Color.red);
         Debug.DrawLine(target, b, Color.green);

        // The projection is onto the whole line through a and b. For a = (0,0,0), b = (10,0,0) and
        // target (15,0,3), the point is (15,0,0) and the result is 3.
        return len;
    }


    // 计算场景的公式
    public void Rank(float nDistance)
    {
        //在同一模块内
        if (m_LastHit != null )
        {
            //判断碰撞对象是否变化，没变化之前都是同一个碰撞，代表在同一个模块上，求出的距离替换
            if (m_LastHit.name != m_Hit.transform.name)
            {
                // A new block name means the bike has moved on. The distance between the two block
                // origins goes into the fixed total, and the in-block length restarts. For
                // example, blocks 20 apart followed by a 0.5 step give a scene distance of 20.5.
                m_nFixedDistance += Vector3.Distance(m_Hit.transform.position, m_LastHit.position);
                m_LastHit = m_Hit.transform;
                //增加进入下一个block的意思
                m_nRoadCount++;

                m_nRankLength = 0f;
                
            }

            // The step is added after any block change, so the first frame on a new block already
            // counts.
            m_nRankLength += nDistance;                                         
            m_nSceneDistance = m_nFixedDistance + m_nRankLength;          
        }
        else
        {
            // The first call records the current block and zeroes every progress counter,
            // including the road count.
            m_LastHit = m_Hit.transform;
            m_nRankLength = 0;
            m_nFixedDistance = 0;
            m_nSceneDistance = 0f;
            m_nRoadCount = 0;
        }
    }

    /// <summary>
    /// Moves the bike one frame ahead along its forward direction, snapping its height to the
    /// ground under the new spot. When there is no ground there, it turns toward the nearest
    /// direction that has ground. When bIsRank is set, the move is also passed to Rank.
    /// </summary>
    public void Forward(float nTimeCount, float nHeight,bool bIsRank)
    {
        // 活动对象的位置
        Vector3 pos = m_Obj.transform.position;
        // 一帧能移动的距离
        float distance = nTimeCount * m_nCurrentSpeed * m_nSlow;
        // 移动一帧距离后活动对象的位置
        Vector3 lastPos = pos + m_Obj.transform.forward * distance;

        // The ground probe starts 1.6 above the bike's current height at the target x/z. The ray
        // is 100 long and uses layer mask 256, as in Ground.
        Vector3 frontCollectPos = new Vector3(lastPos.x, pos.y + 1.6f, lastPos.z);
        int nLayer = 256;

        #region 计算场景数据
        // Straight ahead has ground, so any sparks left playing from an earlier slide are stopped.
        if (Physics.Raycast(frontCollectPos, Vector3.down, out m_Hit, 100, nLayer))
        {
            if (m_LSparks.isPlaying)
            {
                m_LSparks.Stop();
            }
            if(m_RSparks.isPlaying)
            {
                m_RSparks.Stop();
            }
            if(bIsRank)
            {
                Rank(distance);
            }
           
            // The bike rides 0.5 above the hit point; the sub-object is raised by nHeight on top
            // of m_OffsetPos.
            m_Obj.transform.position = new Vector3(lastPos.x, m_Hit.point.y + 0.5f, lastPos.z);
            m_SubObj.transform.localPosition = new Vector3(m_OffsetPos.x,
                m_OffsetPos.y + nHeight, m_OffsetPos.z);
        }
        else
        {

            bool bOk = false;

            // Tries 15 yaw offsets from 6 to 90 degrees in steps of 6. At each offset the positive
            // yaw is tried before the negative one, and the first that finds ground is used. If
            // none of the 30 finds ground, the bike does not move this frame.
            for (float fAngle = 6; fAngle <= 90; fAngle += 6)
            {
                // The offset is applied in world yaw before the bike's own rotation. A positive
                // offset turns the bike to the right as seen from above.
                lastPos = pos + Quaternion.Euler(0, fAngle, 0) * m_Obj.transform.rotation * Vector3.forward * distance;
                frontCollectPos = new Vector3(lastPos.x, pos.y + 1.6f, lastPos.z);
               
                if (Physics.Raycast(frontCollectPos, Vector3.down, out m_Hit, 100, nLayer))
                {
                    m_LSparks.Play();
                    if(bIsRank)
                    {
                        Rank(distance);
                    }
                    // Every slide costs 5 speed with a floor of 3, e.g. 6 becomes 3 and 20 becomes
                    // 15.
                    m_nCurrentSpeed -= 5f;
                    if (m_nCurrentSpeed <= 3f)
                        m_nCurrentSpeed = 3f;

                    m_Obj.transform.Rotate(0, fAngle, 0);
                    m_Obj.transform.position = new Vector3(lastPos.x, m_Hit.point.y + 0.5f, lastPos.z);
                    m_SubObj.transform.localPosition = new Vector3(m_OffsetPos.x,
                        m_OffsetPos.y + nHeight, m_OffsetPos.z);

                    bOk = true;
                }
                else
                {
                    // The negative offset is tried only when the positive one at the same angle
                    // has no ground.
                    lastPos = pos + Quaternion.Euler(0, -1 * fAngle, 0) *  m_Obj.transform.rotation * Vector3.forward * distance;
                    frontCollectPos = new Vector3(lastPos.x, pos.y + 1.6f, lastPos.z);
                    if (Physics.Raycast(frontCollectPos, Vector3.down, out m_Hit, 100, nLayer))
                    {
                        m_RSparks.Play();
                        if (bIsRank)
                        {
                            Rank(distance);
                        }
                        
                        m_nCurrentSpeed -= 5f;
                        if (m_nCurrentSpeed <= 3f)
                            m_nCurrentSpeed = 3f;

                        m_Obj.transform.Rotate(0, -1 * fAngle, 0);
                        m_Obj.transform.position = new Vector3(lastPos.x, m_Hit.point.y + 0.5f, lastPos.z);
                        m_SubObj.transform.localPosition = new Vector3(m_OffsetPos.x,
                            m_OffsetPos.y + nHeight, m_OffsetPos.z);

                        bOk = true;

                    }
                }
                // The loop stops at the first offset that moved the bike.
                if (bOk)
                    break;
            }

          

        }
        #endregion
    }

    /// <summary>
    /// The target vector is flattened to the horizontal first. The result uses the aim's world x
    /// sign: with forward along +z, aim (1,0,0) gives 90 and aim (-1,0,1) gives 360 - 45 = 315.
    /// </summary>
    public float AngleBetweenForward2Vector(Vector3 vectorAim)
    {
        vectorAim.y = 0;
        float fAngle;
        if (vectorAim.x > 0f)
        {
            fAngle = Vector3.Angle(this.m_Obj.transform.forward, vectorAim);
        }
        else
        {
            fAngle = 360 - Vector3.Angle(this.m_Obj.transform.forward, vectorAim);
        }
        return fAngle;
        

    }

    /// <summary>
    /// Looks 3 units to the left at 0.1 above the bike, against layer mask 8192, for an AI bike to
    /// hit.
    /// </summary>
    public AiMoto CheckLeftAttack()
    {
        int nLayer = 8192;

        Vector3 frontCollectPos = new Vector3(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.1f, m_Obj.transform.position.z);

        if (Physics.Raycast(frontCollectPos, m_Obj.transform.right * -1, out m_Hit, 3, nLayer))
        {
            // Hit objects must have integer names; int.Parse throws on any other name. Only names
            // below 8 index into the scene's bike list.
            int nIndex = int.Parse(m_Hit.transform.gameObject.name);

            if (nIndex < 8)
            {
                return m_Win.m_Scene.m_MotoList[nIndex];
            }
            else
            {
                Debug.DrawRay(m_Hit.point, m_Hit.normal);
            }

        }

        return null;
    }

    /// <summary>
    /// Same probe as CheckLeftAttack, along the bike's right direction.
    /// </summary>
    public AiMoto CheckRightAttack()
    {
        int nLayer = 8192;

        Vector3 frontCollectPos = new Vector3(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.1f, m_Obj.transform.position.z);

        if (Physics.Raycast(frontCollectPos, m_Obj.transform.right , out m_Hit, 3, nLayer))
        {
            int nIndex = int.Parse(m_Hit.transform.gameObject.name);

            if (nIndex < 8)
            {
                return m_Win.m_Scene.m_MotoList[nIndex];
            }
            else
            {
                Debug.DrawRay(m_Hit.point, m_Hit.normal);
            }

        }

        return null;
    }

    /// <summary>
    /// Same probe as CheckLeftAttack, straight ahead.
    /// </summary>
    public AiMoto CheckForwardAttack()
    {
        int nLayer = 8192;
        
        Vector3 frontCollectPos = new Vector3(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.1f, m_Obj.transform.position.z);

        if (Physics.Raycast(frontCollectPos, m_Obj.transform.forward, out m_Hit, 3, nLayer))
        {

            int nIndex = int.Parse(m_Hit.transform.gameObject.name);
            
            if (nIndex < 8)
            {
               
                return m_Win.m_Scene.m_MotoList[nIndex];
            }
            else
            {
                Debug.DrawRay(m_Hit.point, m_Hit.normal);
            }

        }

        return null;
    }

    /// <summary>
    /// Also positions the aim sprite. It then returns an AI bike ahead within nDistance, but only
    /// one more than 3 units away.
    /// </summary>
    public AiMoto CheckForwardAttack(float nDistance)
    {
        int nLayer = 8192;

        Vector3 frontCollectPos = new Vector3(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.1f, m_Obj.transform.position.z);

        // The point 20 units ahead is projected to the screen with the main camera, then back into
        // the UI camera's world with z 0, so the sprite is drawn over that spot.
        Vector3 world_pos = m_Obj.transform.position + m_Obj.transform.forward * 20;
        Vector3 screen_pos = m_Client.m_Camera.WorldToScreenPoint(world_pos);
        Vector3 ui_pos = m_Client.m_UiCamera.ScreenToWorldPoint(screen_pos);
        ui_pos.z = 0f;
        m_Win.m_AimSprite.gameObject.SetActive(true);
        m_Win.m_AimSprite.transform.position = ui_pos;

        Debug.DrawRay(frontCollectPos, m_Obj.transform.forward * nDistance, Color.white);

        if (Physics.Raycast(frontCollectPos, m_Obj.transform.forward, out m_Hit, nDistance, nLayer))
        {

            int nIndex = int.Parse(m_Hit.transform.gameObject.name);

            if (nIndex < 8)
            {
                float nTargetDistance = Vector3.Distance(m_Hit.transform.position, m_Obj.transform.position);
                if(nTargetDistance > 3)
                    return m_Win.m_Scene.m_MotoList[nIndex];
            }

        }

        return null;
    }

    /// <summary>
    /// Casts 3.6 units forward from 0.5 above the sub-object against layer mask 16384. A hit item
    /// is collected; any other hit kills the bike unless the collision window is open.
    /// </summary>
    public Item CheckItem()
    {
        int nLayer = 16384;
        Vector3 frontCollectPos = new Vector3(m_Obj.transform.position.x, m_SubObj.transform.position.y + 0.5f, m_Obj.transform.position.z);

        Debug.DrawRay(frontCollectPos, m_Obj.transform.forward * 3.6f, Color.red);


        if (Physics.Raycast(frontCollectPos, m_Obj.transform.forward, out m_Hit, 3.6f, nLayer))
        {
            int nIndex = int.Parse(m_Hit.transform.gameObject.name);
            // Names below 10000 are items, and name minus 100 is their list index, e.g. "105" is
            // m_ItemList[5].
            if (nIndex < 10000)
            {
                Item item = m_Win.m_Scene.m_ItemList[nIndex - 100];
                // During the collision window, items with template ids 13 and 14 are skipped;
                // every other item is collected.
                if(m_bCollisionFlag)  // 碰撞时间限制
                {
                    //如果碰撞的是加减速，不允许吃
                    if (item.m_Template.m_nId == 13 || item.m_Template.m_nId == 14)
                    {
                        return null;
                    }
                }

                item.Collect(m_nIndex);
            
            }
            else
            {   //碰撞的不是物品
                // A non-item hit sets the speed to 0 and enters Death only outside the collision
                // window.
                if(!m_bCollisionFlag)
                {
                    ChangeToDeath();
					m_nCurrentSpeed = 0;
                }
                   
            }

           
        }
        return null;
    }
    /// <summary>
    /// Counts the start line only once until DestinationEnd clears the flag, so repeated triggers
    /// in between are ignored.
    /// </summary>
    public void DestinationBegin(int id)
    {
        if (!m_bDestinationBegin)
        {
            m_bDestinationBegin = true;
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    /// <summary>
    /// Does nothing unless DestinationBegin was seen first. If the lap count already equals the
    /// scene's circle count, the scene ends; otherwise the count goes up, the lap display updates
    /// and the pass is counted under id. Starting from 0 with a circle count of 3, the fourth pass
    /// ends the race.
    /// </summary>
    public void DestinationEnd(int id)
    {
        if (m_bDestinationBegin)
        {
            m_bDestinationBegin = false;
            if (m_nMotoCircleCount == m_Win.m_Scene.m_Template.m_nCircle_Count)
            {
                m_Win.ShowSceneBaseInfo();

                m_Win.m_Scene.DebugPrint();
                m_Win.m_Scene.ChangeToEnd();
            }
            else
            {
                m_nMotoCircleCount++;
                m_Client.m_SceneWin.ShowSceneCircle();
                m_Win.m_Scene.m_MotoGetItems[id]++;
            }
        }
    }

    // 改变状态
    public bool ChangeToNone()
    {
        m_StateMachine.ChangeState(m_StateNone);
        return true;
    }

    public bool ChangeToCreate()
    {
        m_StateMachine.ChangeState(m_StateCreate);
        return true;
    }

    /// <summary>
    /// Nitrogen is switched off and the cap recomputed even when the bike is already dead. The
    /// Death state itself is entered only once.
    /// </summary>
    public bool ChangeToDeath()
    {
        if(m_bNitrogenEnable)
        {
            m_bNitrogenEnable = false;
            m_AddSpeed[1] = 0f;
            Speed(0);
        }
        if (m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateDeath);
        }
        return true;
    }

    public void ChangeToIdle()
    {
        m_StateMachine.ChangeState(m_StateIdle);
    }

    public void ChangeToReset()
    {
        m_StateMachine.ChangeState(m_StateReset);
    }

    public void ChangeToReady()
    {
        m_StateMachine.ChangeState(m_StateReady);
    }

    public void ChangeToStop()
    {
        if (m_eStatus != MyMotoState.STATUS.STOP)
        {
            m_StateMachine.ChangeState(m_StateStop);
        }
    }

    /// <summary>
    /// Walking is refused while in any jump state, in Death, or when already walking.
    /// </summary>
    public void ChangeToWalk()
    {
        if (m_eStatus != MyMotoState.STATUS.WALK && m_eStatus != MyMotoState.STATUS.JUMP_LEFT && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT && m_eStatus != MyMotoState.STATUS.JUMP && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateWalk);
        }
    }

    /// <summary>
    /// Side moves are refused while jumping or dead, or when already moving the same way.
    /// </summary>
    public void ChangeToMoveLeft()
    {
        if (m_eStatus != MyMotoState.STATUS.MOVE_LEFT && m_eStatus != MyMotoState.STATUS.JUMP && m_eStatus != MyMotoState.STATUS.JUMP_LEFT && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateMoveLeft);
        }
    }

    public void ChangeToMoveRight()
    {
        if (m_eStatus != MyMotoState.STATUS.MOVE_RIGHT && m_eStatus != MyMotoState.STATUS.JUMP && m_eStatus != MyMotoState.STATUS.JUMP_LEFT && m_eStatus != MyMotoState.STATUS.JUMP_RIGHT && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateMoveRight);
        }
    }

    /// <summary>
    /// The pickup under id is counted only when the state actually changes.
    /// </summary>
    public void ChangeToJumpLeft(int id)
    {
        if (m_eStatus != MyMotoState.STATUS.JUMP_LEFT && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateJumpLeft);
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    public void ChangeToJumpRight(int id)
    {
        if (m_eStatus != MyMotoState.STATUS.JUMP_RIGHT && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateJumpRight);
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    public void ChangeToJump(int id)
    {
        if (m_eStatus != MyMotoState.STATUS.JUMP && m_eStatus != MyMotoState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateJump);
            m_Win.m_Scene.m_MotoGetItems[id]++;
        }
    }

    public void ChangeToSecondAttackLeft()
    {
        m_StateSecondMachine.ChangeState(m_StateSecondAttackLeft);
    }

    public void ChangeToSecondAttackRight()
    {
        m_StateSecondMachine.ChangeState(m_StateSecondAttackRight);
    }

    public void ChangeToSecondAttackForward()
    {
        m_StateSecondMachine.ChangeState(m_StateSecondAttackForward);
    }

    /// <summary>
    /// A second request while auto attack is already running is logged as an error and leaves the
    /// state unchanged.
    /// </summary>
    public void ChangeToSecondAutoAttack()
    {
        if (m_eSecondStatus != MyMotoSecondState.STATUS.AUTO_ATTACK)
        {
            m_StateSecondMachine.ChangeState(m_StateSecondAutoAttack);
        }
        else // 已经是自动攻击状态，直接返回
        {
            Debug.LogError("已经是自动攻击状态");
        }
    }

    public void ChangeToSecondIdle()
    {
        m_StateSecondMachine.ChangeState(m_StateSecondIdle);
    }
    /// <summary>
    /// Used as this bike's object name and as the collector index in CheckItem; the probes treat
    /// names below 8 as AI bikes.
    /// </summary>
    public int m_nIndex = 8;
    // 初始速度
    public float m_nSpeed = 3f;

    /// <summary>
    /// Slot 0 holds the speed-area bonus and slot 1 the nitrogen or start-boost bonus; Speed adds
    /// both to the base speed.
    /// </summary>
    public float[] m_AddSpeed = new float[2];
    // 减速比
    public float m_nSlow = 1f;

    // 操作偏移量
    public Vector3 m_OffsetPos = new Vector3(0f, -0.5f, -0.56f);

    public Vector3 m_HitPos = new Vector3();

    //碰撞信息
    private Vector3 collectPos = new Vector3();


    // 测试用,打印摩托车当前状态
    private string strDebug = string.Empty;
}
