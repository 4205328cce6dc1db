/*
 * Models one object placed on the map, such as a coin, boost, obstacle, trigger, weapon or gift,
 * and runs its behaviour through a StateMachine of the ItemState classes below. Create resolves
 * the template, puts the birth point on the ground, instantiates the model and/or show-effect
 * object, sizes the collider, builds every state and enters Create. It then registers the item in
 * the scene's update list. Create's Enter at once hands over to a state chosen by template type.
 * Update must only run after Create, and Collect reacts to a moto touching the item, with index 8
 * meaning m_MyMoto.
 */
using UnityEngine;

public class Item {
	public Scene m_Scene;
	public int m_nIndex;
	public GameObject m_Obj;
	public GameObject m_ShowObj;
	/// <summary>
	/// Written by each state's Enter. The ChangeTo guards and Collect's default case read it to
	/// avoid re-entering a state or acting on an item still in NONE.
	/// </summary>
	public ItemState.STATUS m_eStatus;
	public string m_strName;
	
	//物品状态机
	public StateMachine<Item> m_StateMachine;
	/// <summary>
	/// One instance of each state is built per item in Create and reused on every change, so
	/// per-state fields such as Patrol's waypoint index survive leaving and re-entering a state.
	/// </summary>
	public ItemState.None				m_StateNone;
	public ItemState.Create				m_StateCreate;
	public ItemState.Idle				m_StateIdle;
	public ItemState.Patrol				m_StatePatrol;
	public ItemState.Rotation			m_StateRotation;
	public ItemState.Zoom				m_StateZoom;
	public ItemState.GoldAttrace		m_StateGoldAttrace;
	public ItemState.NitrogenAttrace	m_StateNitrogenAttrace;
	public ItemState.MagnetAttrace		m_StateMagnetAttrace;
	public ItemState.Missle				m_StateMissle;
	public ItemState.Breach				m_StateBreach;
	public ItemState.PickWeapons		m_StatePickWeapons;
	public ItemState.ThrowWeapons		m_StateThrowWeapons;
	public ItemState.Death				m_StateDeath;
	
	public ItemTemplate m_Template;		//模版
	/// <summary>
	/// Units per second used by Forward; for example, speed 10 with a 0.1 s step moves 1 unit.
	/// </summary>
	public float m_nSpeed;				//速度
	public Vector3 m_BirthPos = new Vector3();			//起始位置
	/// <summary>
	/// Patrol reads this as flat x,z pairs. A null list makes Patrol fall back to Idle.
	/// </summary>
	public float[] m_ParameterList;		//参数列表
	//导弹专用
	public float m_MissleAttackDis;	//行进距离
	
	/// <summary>
	/// Ray origin and hit result reused by every raycast in Forward, so after a call they hold the
	/// last cast made.
	/// </summary>
	public Vector3 collectPos = new Vector3();
	public RaycastHit m_Hit;
	
	public Item()
	{
		// The scene is taken from the client singleton at construction, so the scene window and
		// its scene must exist before any Item is built.
		m_Scene = Client.GetInstance().m_SceneWin.m_Scene;
	}
	
	/// <summary>
	/// Reads m_Template, so it only works after Create has set the template.
	/// </summary>
	public override string ToString ()
	{
		return string.Format (" 物品 type = {0}, id = {1}, name = {2}, state = {3}, index = {4}", 
			m_Template.m_nType, m_Template.m_nId,  m_Template.m_strName, m_eStatus, m_nIndex);
	}
	
	//更新
	public void Update( float nTime ) 
	{
		// m_StateMachine is created inside Create; calling this before Create dereferences null.
		m_StateMachine.Update( nTime );
	}
	
	/// <summary>
	/// Always returns true in the code shown. nIndex also names the GameObjects, and parameter is
	/// kept by reference for Patrol.
	/// </summary>
	public bool Create( int nIndex, int nId, Vector3 pos, float[] parameter)
	{
		m_eStatus = ItemState.STATUS.NONE;
		m_nIndex = nIndex;
		m_ParameterList = parameter;		//保存参数
		m_Template = Client.GetInstance().m_ItemManager.GetTemplate( nId );
		if (m_Template.m_nId == 15) {
			m_MissleAttackDis = 0;
		}
		// The birth height is the higher of the ground height and the given y. For example, ground
		// 2.0 and pos.y 3.0 give 3.0, and a coin (id 1) then sits at 3.5.
		float ground = m_Scene.m_MyMoto.Ground (pos.x, pos.y, pos.z);
		if (ground < pos.y) {
			ground = pos.y;
		}
		
		if (m_Template.m_nId == 1) {
			ground += 0.5f;
		}else if (m_Template.m_nId == 15) {
			ground += 0.5f;
		}
		m_BirthPos.Set (pos.x, ground, pos.z);		//保存起始位置
		
		//加载模型
		if( m_Template.m_strMesh != string.Empty )
		{
			// Models come from the Resources folder "Perfabs/" plus the template's mesh name, and
			// are parented under the map object at the birth point.
			GameObject prefab = Resources.Load( "Perfabs/"+m_Template.m_strMesh ) as GameObject;
			m_Obj = Object.Instantiate( prefab ) as GameObject;
			if( null == m_Obj )
			{
				Debug.LogError( "模型名: " + m_Template.m_strMesh );
			}       
			m_Obj.transform.parent = Client.GetInstance().m_MapObj.transform;
			m_Obj.transform.position = m_BirthPos;
		}
		
		//显示特效模型
		if (m_Template.m_strShow_Effect != string.Empty){
			// This raise is written into m_BirthPos itself, so the Create state later moves m_Obj
			// to this raised point as well, while it stays hidden.
			m_BirthPos.y += 0.9f;
			GameObject effectPrefab = Resources.Load("effect/"+m_Template.m_strShow_Effect) as GameObject;
			m_ShowObj = Object.Instantiate(effectPrefab) as GameObject;
			if (null == m_ShowObj){
				Debug.LogError("显示特效名: "+m_Template.m_strShow_Effect);
			}
			m_ShowObj.transform.parent = Client.GetInstance().m_MapObj.transform;
			//仅显示特效模型，设置位置
			m_ShowObj.transform.position = m_BirthPos;
			// The name is the index plus 100 as text, e.g. index 5 gives "105". m_Obj gets the
			// same name below.
			m_ShowObj.name = ( m_nIndex + 100 ).ToString(); 
			//存在显示特效的话，旋转模型隐藏
			if (m_Obj != null) {
				m_Obj.SetActive (false);
			}
		}
		
		// Items whose template breach flag is 1 are also tracked in the scene's m_BreachList.
		if (m_Template.m_nBreach == 1) {
			m_Scene.m_BreachList.Add(this);
		}
		
		//摆正道具 路面有起伏处理
		if (m_Obj != null) {
			// The model takes the rotation of the transform in m_MyMoto.m_Hit. When the scene
			// direction is -1, 180 is added to yaw, e.g. hit yaw 30 becomes 210.
			if (m_Scene.m_MyMoto.m_Hit.transform != null) {
				m_Obj.transform.eulerAngles = new Vector3 (m_Scene.m_MyMoto.m_Hit.transform.eulerAngles.x, 
				                                           m_Scene.m_MyMoto.m_Hit.transform.eulerAngles.y 
				                                           + (m_Scene.m_Template.m_nDir == -1 ? 1 : 0) * 180, 
				                                           m_Scene.m_MyMoto.m_Hit.transform.eulerAngles.z);
				
				// For ids 16 and 17, the model's x scale grows by the hit transform's x scale
				// minus 1. For example, model 1 and road 3 give 3.
				if (m_Template.m_nId == 16 || m_Template.m_nId == 17) {
					m_Obj.transform.localScale = new Vector3 (m_Obj.transform.localScale.x + (m_Scene.m_MyMoto.m_Hit.transform.localScale.x - 1), 
					                                          m_Obj.transform.localScale.y, 
					                                          m_Obj.transform.localScale.z);
				}
			}else {
				Debug.LogError("道具取路面的方向错误");
			}
			
			m_Obj.name = (m_nIndex + 100).ToString(); 
		}
		//设置碰撞器生效
		if (m_Template.m_nCollider_Size [0] != 0 || m_Template.m_nCollider_Size [1] != 0 
			|| m_Template.m_nCollider_Size [2] != 0)
		{
			//碰撞盒比例处理
			if ( m_ShowObj != null)
			{
				// The show-effect collider is multiplied by the scene's m_nGetWeapon factor, e.g.
				// (1,2,1) with factor 2 becomes (2,4,2). The model's collider uses the raw size.
				BoxCollider box = m_ShowObj.GetComponent<BoxCollider>();
				box.size = new Vector3( m_Template.m_nCollider_Size[0],
										m_Template.m_nCollider_Size[1],
										m_Template.m_nCollider_Size[2] ) * m_Scene.m_nGetWeapon;
			}
			else
			{
				BoxCollider box = m_Obj.GetComponent<BoxCollider>();
				box.size = new Vector3( m_Template.m_nCollider_Size[0],
										m_Template.m_nCollider_Size[1],
										m_Template.m_nCollider_Size[2]);
			}
		}
		
		//创建状态机
		m_StateMachine = new StateMachine<Item>(this);
		m_StateNone = new ItemState.None( this );
		m_StateCreate = new ItemState.Create( this );
		m_StateIdle = new ItemState.Idle( this );
		m_StatePatrol = new ItemState.Patrol( this );
		m_StateRotation = new ItemState.Rotation( this );
		m_StateZoom = new ItemState.Zoom( this );
		m_StateGoldAttrace = new ItemState.GoldAttrace( this );
		m_StateNitrogenAttrace = new ItemState.NitrogenAttrace( this );
		m_StateMagnetAttrace = new ItemState.MagnetAttrace (this);
		m_StateMissle = new ItemState.Missle( this );
		m_StateBreach = new ItemState.Breach( this );
		m_StatePickWeapons = new ItemState.PickWeapons(this);
		m_StateThrowWeapons = new ItemState.ThrowWeapons(this);
		m_StateDeath = new ItemState.Death( this );
		
		// The item is in its type-chosen state, such as Rotation or Patrol, before it joins the
		// update list.
		ChangeToCreate();
		//增加到更新列表
		m_Scene.m_ItemUpdateList.Add( this );
		// Coins (id 1) are kept in m_GoldList as well as the update list.
		if (m_Template.m_nId == 1) {		//是金币
			m_Scene.m_GoldList.Add(this);
		}
		return true;
	}
	
	public void Release()
	{
		// Only m_Obj is destroyed here. Nulling the reference lets the m_Obj null checks elsewhere
		// treat the model as gone.
		Object.Destroy( m_Obj );
		m_Obj = null;
	}
	//尺寸
	public void SetCollider( float nSize, bool bFlag = true )
	{
		// X and Z become nSize. Y becomes nSize when bFlag is true, or else double the current Y;
		// for example, Y 1 with bFlag false and nSize 3 gives (3,2,3).
		BoxCollider box = m_Obj.GetComponent<BoxCollider>();
		float fY = box.size.y * 2.0f;
		if (bFlag) {
			fY = nSize;
		}
		box.size = new Vector3( nSize, fY, nSize );
	}
	//收集物品
	public void Collect(int nIndex)
	{
		//切换状态
		int nType = m_Template.m_nId;
		// Set only on the index-8 paths, so TaskPrompt fires only when m_MyMoto collects. It fires
		// even when the called method ignores the request, e.g. a weapon pickup while busy.
		bool bFlag = false;
		switch (nType) 
		{
		case 1://金币
			if( nIndex == 8 )
			{
				ChangeToGoldAttrace (nType);
				bFlag = true;
			}
			break;
		case 2://氮气
			if( nIndex == 8 )
			{
				ChangeToNitrogenAttrace (nType);
				bFlag = true;
			}
			break;
		case 3://磁铁
			if (nIndex == 8) {
				ChangeToMagnetAttrace (nType);
				bFlag = true;
			}
			break;
		case 4:
			if( nIndex == 8 )
			{
				m_Scene.m_MyMoto.ChangeToJumpLeft(nType);
				bFlag = true;
			}
			else
			{
				m_Scene.m_MotoList[nIndex].ChangeToJumpLeft();
			}
			break;
		case 5:
			if( nIndex == 8 )
			{
				m_Scene.m_MyMoto.ChangeToJumpRight(nType);
				bFlag = true;
			}
			else
			{
				m_Scene.m_MotoList[nIndex].ChangeToJumpRight();
			}
			break;
		case 6:
			if( nIndex == 8 )
			{
				m_Scene.m_MyMoto.ChangeToJump(nType);
				bFlag = true;
			}
			else
			{
				m_Scene.m_MotoList[nIndex].ChangeToJump();
			}
			break;
		case 7:
			if( nIndex == 8 )
			{
				m_Scene.m_MyMoto.AddSpeedArea(nType);
				bFlag = true;
			}
			break;
		case 8://生锈
			if (nIndex == 8) 
			{
				// Impact receives the model object and the item id. Ids 8 to 12 share this call;
				// 13 and 14 go to Bump instead.
				m_Scene.m_MyMoto.Impact(m_Obj, nType);//处理碰撞
				bFlag = true;
			}
			break;
		case 9://防栏
			if (nIndex == 8) 
			{
				m_Scene.m_MyMoto.Impact(m_Obj, nType);
				bFlag = true;
			}
			break;
		case 10://警号
			if (nIndex == 8) 
			{
				m_Scene.m_MyMoto.Impact(m_Obj, nType);
				bFlag = true;
			}
			break;
		case 11://警车
			if (nIndex == 8) 
			{
				m_Scene.m_MyMoto.Impact(m_Obj, nType);
				bFlag = true;
			}
			break;
		case 12://打地鼠
			if(nIndex == 8)
			{
				m_Scene.m_MyMoto.Impact(m_Obj,nType);
				bFlag = true;
			}
			break;
		case 13://管道
			if (nIndex == 8) {
				m_Scene.m_MyMoto.Bump (nType);
				bFlag = true;
			}
			break;
		case 14://门
			if (nIndex == 8) 
			{
				m_Scene.m_MyMoto.Bump (nType);
				bFlag = true;
			}
			break;
		case 16://开门触发
			if (nIndex == 8){
				m_Scene.m_MyMoto.DestinationEnd(nType);
				bFlag = true;
			}
			break;
		case 17://开门触发
			if (nIndex == 8){
				m_Scene.m_MyMoto.DestinationBegin(nType);
				bFlag = true;
			}
			break;
		case 18://悍马炮
			if (nIndex == 8) {
				ChangeToPickWeapons(nType);
				bFlag = true;
			}
			break;
		case 19://电磁炮
			if (nIndex == 8) {
				ChangeToPickWeapons(nType);
				bFlag = true;
			}
			break;
		case 20://轨道大炮
			if (nIndex == 8) {
				ChangeToPickWeapons(nType);
				bFlag = true;
			}
			break;
		case 24://礼物怪物
			if (nIndex == 8) {
				ChangeToGift();
				bFlag = true;
			}
			break;
		default:
			// Covers every id not listed, including 15. Such an item dies on contact with m_MyMoto
			// unless it is still in NONE status.
			if (m_eStatus != ItemState.STATUS.NONE )
			{
				if (nIndex == 8){
					ChangeToDeath ();
				}
			}
			break;
		}
		if (bFlag) {
			Client.GetInstance().m_SceneWin.TaskPrompt();
		}
	}
	
	//前进
	public void Forward( float nTimeCount )
	{
		// The object steps forward by time × speed. A downward ray on layer 8, cast from 1.6 above
		// the start height at the new x,z and reaching 100, must find ground there. A direct hit
		// places the object 0.8 above the hit point.
		Vector3 startPos = m_Obj.transform.position;
		float fMoveDistance = nTimeCount * m_nSpeed;
		Vector3 forwardPos = startPos + m_Obj.transform.forward * fMoveDistance;
		collectPos.Set (forwardPos.x, startPos.y+1.6f, forwardPos.z);
		if(Physics.Raycast( collectPos, Vector3.down, out m_Hit, 100, 1 << 8 ))
		{
			//物品累积移动的距离
			if( m_Template.m_nId == 15 ){
				m_MissleAttackDis += fMoveDistance;
			}
			m_Obj.transform.position = new Vector3(forwardPos.x, m_Hit.point.y+0.8f, forwardPos.z);
		}
		else
		{
			// If straight ahead has no ground, headings 6, 12 ... 90 degrees are tried: 15 angles,
			// +angle before -angle. The first hit turns the object by that angle and sets it 0.5
			// above ground. If none hits, the object does not move this step.
			for( float fAngle = 6; fAngle <= 90; fAngle+=6)		//左右测试最大角度90
			{
				forwardPos = startPos + Quaternion.Euler( 0, fAngle, 0 ) * m_Obj.transform.rotation * Vector3.forward * fMoveDistance;
				collectPos.Set (forwardPos.x, startPos.y+1.6f, forwardPos.z);
				if(Physics.Raycast( collectPos, Vector3.down, out m_Hit, 100, 1 << 8 ))
				{
					m_Obj.transform.Rotate( 0, fAngle, 0 );
					if( m_Template.m_nId == 15 ){
						m_MissleAttackDis += fMoveDistance;
					}
					m_Obj.transform.position = new Vector3(forwardPos.x, m_Hit.point.y+0.5f, forwardPos.z);
					break;
				}
				
				forwardPos = startPos + Quaternion.Euler( 0, -fAngle, 0 ) * m_Obj.transform.rotation * Vector3.forward * fMoveDistance;
				collectPos.Set (forwardPos.x, startPos.y+1.6f, forwardPos.z);
				if(Physics.Raycast ( collectPos, Vector3.down, out m_Hit, 100, 1 << 8 ))
				{
					m_Obj.transform.Rotate( 0, -fAngle, 0 );
					if( m_Template.m_nId == 15 ){
						m_MissleAttackDis += fMoveDistance;
					}
					m_Obj.transform.position = new Vector3(forwardPos.x, m_Hit.point.y+0.5f, forwardPos.z);
					break;
				}
			}
		}
	}

	//切换到静止状态
	public void ChangeToNone()
	{
		m_StateMachine.ChangeState( m_StateNone );
	}

	//切换到创建状态
	public void ChangeToCreate()
	{
		m_StateMachine.ChangeState( m_StateCreate );
	}
	
	//切换到空闲状态
	public void ChangeToIdle()
	{
		m_StateMachine.ChangeState( m_StateIdle );
	}
	
	//切换到巡逻状态
	public void ChangeToPatrol()
	{
		m_StateMachine.ChangeState( m_StatePatrol );
	}
	
	//切换到自转旋转状态
	public void ChangeToRotation()
	{
		m_StateMachine.ChangeState( m_StateRotation );
	}

	//切换到鼠标移动调整大小
	public void ChangeToZoom()
	{
		m_StateMachine.ChangeState (m_StateZoom);
	}
	
	//切换到吸取状态
	public void ChangeToGoldAttrace(int id)
	{
		// The guard makes each item count once in m_MotoGetItems[id] and play the coin sound once.
		// id is used as an array index, so it must be within that array.
		if (m_eStatus != ItemState.STATUS.GOLD_ATTRACE){
			m_StateMachine.ChangeState( m_StateGoldAttrace );
			m_Scene.m_MotoGetItems[id]++;
			SoundManger.playOneShot(Comm.SOUND_GOLD,1);
		}
	}
	//氮气吸取状态
	public void ChangeToNitrogenAttrace(int id)
	{
		// Same once-only count as the coin path, without a sound.
		if (m_eStatus != ItemState.STATUS.NITROGEN_ATTRACE)
		{
			m_StateMachine.ChangeState ( m_StateNitrogenAttrace );
			m_Scene.m_MotoGetItems[id]++;
		}
	}
	//磁铁吸取状态
	public void ChangeToMagnetAttrace(int id)
	{
		if(m_eStatus != ItemState.STATUS.MAGNET_ATTRACE)
		{
			m_StateMachine.ChangeState ( m_StateMagnetAttrace );	
			m_Scene.m_MotoGetItems[id]++;
		}
	}
	//导弹状态
	public void ChangeToMissle()
	{
		// Entered from Create for template type 4. The guard stops a repeat change from re-running
		// Missle's Enter.
		if (m_eStatus != ItemState.STATUS.MISSILE) {
			m_StateMachine.ChangeState( m_StateMissle );
		}
	}

	//破坏状态
	public void ChangeToBreach()
	{
		if (m_eStatus != ItemState.STATUS.BREACH) {
			m_StateMachine.ChangeState (m_StateBreach);
		}
	}
	
	//捡起武器
	public void ChangeToPickWeapons(int id)
	{
		// The pickup only happens while m_MyMoto's second state is IDLE. Otherwise nothing changes
		// and the item stays where it is.
		if(m_eStatus != ItemState.STATUS.PICK_WEAPONS && m_Scene.m_MyMoto.m_eSecondStatus == MyMotoSecondState.STATUS.IDLE)
		{
			SoundManger.playOneShot(Comm.MUSIC_PICK,1);
			m_StateMachine.ChangeState( m_StatePickWeapons );
		}
	}
	//扔掉武器
	public void ChangeToThrowWeapons()
	{
		// Throwing from THROW_WEAPONS or DEATH is refused and only logged.
		if (m_eStatus != ItemState.STATUS.THROW_WEAPONS && m_eStatus != ItemState.STATUS.DEATH) {
			m_StateMachine.ChangeState( m_StateThrowWeapons );
		}else {
			Debug.LogError("错误的扔武器: " + m_eStatus);
		}
	}
	//死亡状态
	public void ChangeToDeath()
	{
		// No guard, so a repeated call re-enters Death.
		m_StateMachine.ChangeState( m_StateDeath );
	}
	
	//改变礼物怪物状态
	public void ChangeToGift()
	{
		// Pauses the scene window, fills the public window's gift type and template, and shows the
		// gift info. It then hides m_ShowObj, which needs the template to have a show effect.
		SoundManger.playOneShot(Comm.MUSIC_PACKAGE,1);
		//20元红包
		// m_n20RMBGift must be non-empty. Random.Range with integers excludes the upper bound, so
		// any element can be drawn.
		int nGiftId = Client.GetInstance().m_PublicWin.m_n20RMBGift[Random.Range(0,Client.GetInstance().m_PublicWin.m_n20RMBGift.Length)];
		Client.GetInstance().m_SceneWin.m_bIsPause = true;
		Client.GetInstance().m_PublicWin.m_nGiftType =11;
		Client.GetInstance().m_PublicWin.m_GiftTemplate = Client.GetInstance().m_GiftTemplateManager.GetTemplate(nGiftId);
		Client.GetInstance().m_PublicWin.ShowGiftInfo();
		m_ShowObj.SetActive (false);
	}
}

namespace ItemState
{
	/// <summary>
	/// 物品状态
	/// </summary>
	public enum STATUS
	{
		/// <summary>
		/// Each value is written by the matching state's Enter. The item starts in NONE from Create
		/// before any state exists.
		/// </summary>
		NONE,
		CREATE,
		IDLE,
		PATROL,
		ROTATION,
		ZOOM,
		GOLD_ATTRACE,
		NITROGEN_ATTRACE,
		MAGNET_ATTRACE,
		MISSILE,
		BREACH,
		PICK_WEAPONS,
		THROW_WEAPONS,
		DEATH,
	}

	/// <summary>
	/// Has no per-frame behaviour; it only marks the item as NONE.
	/// </summary>
	public class None : State<Item>  
	{
		public None( Item owner ){
			m_pOwner = owner;
		}
		
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.NONE;
		}
		
		public override void Execute( float nTime )
		{
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class Create : State<Item>  
	{
		public Create( Item owner ){
			m_pOwner = owner;
		}
		
		/// <summary>
		/// Makes the show effect visible, or else the model, and moves the model to the birth
		/// point. It then switches by template type: 1 Rotation, 2 Patrol, 3 Zoom, 4 Missle, any
		/// other Idle.
		/// </summary>
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.CREATE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.01f;
			//显示特效的话，显示，不选装
			if (m_pOwner.m_Template.m_strShow_Effect != string.Empty ){
				if (m_pOwner.m_Obj != null) {
					m_pOwner.m_Obj.SetActive (false);
				}
				m_pOwner.m_ShowObj.SetActive(true);
			}else {
				m_pOwner.m_Obj.SetActive(true);
				
			}
			
			//出生位置
			if (m_pOwner.m_Obj != null) {
				m_pOwner.m_Obj.transform.position = m_pOwner.m_BirthPos;
			}
			//初始状态判断
			if( m_pOwner.m_Template.m_nType == 1 )
			{
				m_pOwner.ChangeToRotation();
			}
			else if( m_pOwner.m_Template.m_nType == 2 )
			{
				m_pOwner.ChangeToPatrol();
			}
			else if (m_pOwner.m_Template.m_nType == 3)
			{
				m_pOwner.ChangeToZoom();
			}
			else if (m_pOwner.m_Template.m_nType == 4)
			{
				m_pOwner.ChangeToMissle();
			}
			else
			{
				m_pOwner.ChangeToIdle();
			}
		}
		
		/// <summary>
		/// Counts 0.01 s in tick 1, then passes through tick 2 to -1, after which it does nothing.
		/// </summary>
		public override void Execute( float nTime )
		{
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					m_nTime = 0.0f;
					m_nTick = 2;
				}
			}
			else if( m_nTick == 2 )
			{
				m_nTick = -1;
			}
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class Idle : State<Item>  
	{
		public Idle( Item owner ){
			m_pOwner = owner;
		}
		
		public override void Enter()
		{
			// Idle has no per-frame work, so the item stays put until Collect or another caller
			// changes its state.
			m_pOwner.m_eStatus = ItemState.STATUS.IDLE;
		}
		
		public override void Execute( float nTime )
		{
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class Patrol : State<Item>  
	{
		/// <summary>
		/// Index of the current x,z pair in m_ParameterList. It is kept across visits to Patrol.
		/// </summary>
		private int m_nCurrentPos;
		private Vector3 m_TargetPos = new Vector3();
		
		public Patrol( Item owner ){
			m_pOwner = owner;
		}
		
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.PATROL;
			m_nTick = 1;
			m_nTime = 0;
			// The first target is chosen after 0.6 s.
			m_nTimeMax = 0.6f;
			
			// Without parameters the item drops to Idle. Tick -1 keeps Execute from reading the
			// null list.
			if( m_pOwner.m_ParameterList == null )
			{
				m_pOwner.ChangeToIdle();
				m_nTick = -1;
			}
		}
		
		public override void Execute( float nTime )
		{
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					m_nTime = 0.0f;
					m_nTimeMax = 0.1f;
					m_nTick = 2;
					
					// The index advances before use, so from 0 the first target is pair 1. With 6
					// values (3 pairs) the order runs 1, 2, then wraps to 0.
					m_nCurrentPos++;
					if( m_nCurrentPos * 2 >= m_pOwner.m_ParameterList.Length )
					{
						m_nCurrentPos = 0;
					}
					
					// Target height is fixed at 0.5, so moving also pulls the object toward y 0.5,
					// and the height gap counts in the distance.
					m_TargetPos.Set( m_pOwner.m_ParameterList[m_nCurrentPos * 2], 0.5f, m_pOwner.m_ParameterList[m_nCurrentPos * 2 + 1] );
				}
			}
			else if( m_nTick == 2 )
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					//累积秒
					m_nTimeCount = m_nTime;
					m_nTime = 0.0f;
					float fDistance = Vector3.Distance( m_TargetPos, m_pOwner.m_Obj.transform.position );
					//計算距離/秒，如果剩差距離等秒所移動的距離 > 秒所移動的距離，則不能到達，相反則可到達
					float fPatrolStep = m_nTimeCount * 6.0f;	//6
					if( fDistance > fPatrolStep )
					{
						m_pOwner.m_Obj.transform.position = Vector3.MoveTowards( m_pOwner.m_Obj.transform.position, m_TargetPos, fPatrolStep);
					}
					else
					{
						m_nTime = 0.0f;
						m_nTimeMax = Random.Range(2.0f, 5.0f);
						m_nTick = 1;
					}
				}
			}
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class Rotation : State<Item>  
	{
		private float m_nAngle = 6;
		public Rotation( Item owner ){
			m_pOwner = owner;
		}
		
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.ROTATION;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.3f;
			// A random 6 to 18 degrees is added every 0.3 s; e.g. 12 degrees gives 40 degrees per
			// second. Each step sets x and z rotation to 0, keeping only yaw.
			m_nAngle = Random.Range(6f,18f);
		}
		
		public override void Execute( float nTime )
		{
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					m_nTime = 0.0f;
					m_pOwner.m_Obj.transform.localEulerAngles = new Vector3( 0, m_pOwner.m_Obj.transform.localEulerAngles.y + m_nAngle, 0);
				}
			}
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class Zoom : State<Item>   
	{
		public Zoom (Item owner ){
			m_pOwner = owner;
		}
		
		public override void Enter()
		{
			// Zoom only records its status; it has no per-frame behaviour.
			m_pOwner.m_eStatus = ItemState.STATUS.ZOOM;
		}
		
		public override void Execute( float nTime )
		{
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class GoldAttrace : State<Item>  
	{
		//初始坐标
		private Vector3 m_StartPos;

		public GoldAttrace( Item owner ){
			m_pOwner = owner;
		}
		
		/// <summary>
		/// Credits the coin to m_MyMoto through Gold() once, on entry, before any flight. It
		/// records the start point for the flight.
		/// </summary>
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.GOLD_ATTRACE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;
			m_nFrame = 0;
			//自己增加金币
			m_pOwner.m_Scene.m_MyMoto.Gold();
			m_StartPos = m_pOwner.m_Obj.transform.localPosition;
			//增加计时器，防止低帧率金币比人移动快
			m_nTimeCount = 0;
			//增加金币吸收特效
			m_pOwner.m_Scene.m_MyMoto.m_GoldEffect.SetActive (false);
			// Turning the effect off first makes it go through a disable and enable even if it was
			// still active from the previous coin.
			m_pOwner.m_Scene.m_MyMoto.m_GoldEffect.SetActive (true);
		}
		
		public override void Execute( float nTime )
		{
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					// The time of each step is summed, and the coin is placed from its start
					// position by that total × 35. This ties the flight to time rather than frame
					// count. For example, 0.06 s puts it 2.1 units along.
					m_nTimeCount += m_nTime;
					m_nTime = 0;
					Vector3 motoPos = m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.localPosition;
					float nDis = Vector3.Distance( m_pOwner.m_Obj.transform.localPosition, motoPos );
					//设置磁铁监控帧数
					int nFrameMax = 2;
					// A magnet allows up to 9 flight steps (frames 0 to 8) instead of 3. Either
					// way, the coin snaps onto the moto once it is within 1 unit or out of steps,
					// then dies on the next update.
					if (m_pOwner.m_Scene.m_MyMoto.m_bMagnet) 
					{
						nFrameMax = 8;
					}
					if( nDis > 1.0f && m_nFrame <= nFrameMax )
					{
						m_pOwner.m_Obj.transform.localPosition = Vector3.MoveTowards( m_StartPos, motoPos, m_nTimeCount * 35);//35
							
						//左右闪动两下下
						if( m_nFrame % 2 == 0 )
						{
							m_pOwner.m_Obj.transform.localScale = new Vector3( 1.3f, 1.3f, 1.3f );
						}else {
							m_pOwner.m_Obj.transform.localScale = new Vector3( 1, 1, 1 );
						}
						
						m_nFrame++;
					}
					else
					{
						m_pOwner.m_Obj.transform.localPosition = m_pOwner.m_Scene.m_MyMoto.m_Obj.transform.localPosition;
						m_nTick = 2;
						m_pOwner.m_Obj.transform.localScale = new Vector3( 1, 1, 1 );
					}
				}
			}
			else if( m_nTick == 2 )
			{
				m_pOwner.ChangeToDeath();
				m_nTick = -1;
			}
		}
		
		public override void Exit()
		{
		}
	}
}

namespace ItemState
{
	public class NitrogenAttrace : State<Item>  
	{
		public NitrogenAttrace( Item owner ){
			m_pOwner = owner;
		}
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.NITROGEN_ATTRACE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;
			m_nFrame = 0;
			// Nitrogen() is applied on entry. The pulse below only animates m_ShowObj, so this
			// item needs a show effect.
			m_pOwner.m_Scene.m_MyMoto.Nitrogen();
			//增加氮气吸收特效
			m_pOwner.m_Scene.m_MyMoto.m_GetN2OEffect.SetActive (false);
			m_pOwner.m_Scene.m_MyMoto.m_GetN2OEffect.SetActive (true);
		}
		
		public override void Execute( float nTime )
		{
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					m_nTime = 0;
					
					if( m_nFrame % 2 == 0 )
					{
						m_pOwner.m_ShowObj.transform.localScale = new Vector3( 1.3f, 1.3f, 1.3f );
					}else {
						m_pOwner.m_ShowObj.transform.localScale = new Vector3( 1, 1, 1 );
					}
					m_nFrame++;
					// Frames 0 to 3 give four 0.03 s pulses. The item then dies on the next update
					// after that.
					if( m_nFrame > 3 )
					{
						m_nTick = 2;
						m_pOwner.m_ShowObj.transform.localScale = new Vector3( 1, 1, 1 );
					}
				}
			}
			else if( m_nTick == 2 )
			{
				m_pOwner.ChangeToDeath();
				m_nTick = -1;
			}
		}
		
		public override void Exit()
		{
		}
	}

}

namespace ItemState
{
	public class MagnetAttrace : State<Item>  
	{
		public MagnetAttrace( Item owner ){
			m_pOwner = owner;
		}
		public override void Enter()
		{
			m_pOwner.m_eStatus = ItemState.STATUS.MAGNET_ATTRACE;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;
			m_nFrame = 0;
			// Magnet() is applied once on entry. The following pulse on m_ShowObj matches the
			// nitrogen one: four steps, then Death.
			m_pOwner.m_Scene.m_MyMoto.Magnet();
		}
		
		public override void Execute( float nTime )
		{
			if(m_nTick == 1)
			{
				m_nTime += nTime;
				if( m_nTime >= m_nTimeMax )
				{
					m_nTime = 0;
					
					if( m_nFrame % 2 == 0 )
					{
						m_pOwner.m_ShowObj.transform.localScale = new Vector3( 1.3f, 1.3f, 1.3f );
					}else {
						m_pOwner.m_ShowObj.transform.localScale = new Vector3( 1, 1, 1 );
					}
					m_nFrame++;
					if( m_nFrame > 3 )
					{
						m_nTick = 2;
						m_pOwner.m_ShowObj.transform.localScale = new Vector3( 1, 1, 1 );
					}
				}
			}
			else if( m_nTick == 2 )
			{
				m_pOwner.ChangeToDeath();
				m_nTick = -1;
			}
		}
		
		public override void Exit()
		{
		}
	}
}
