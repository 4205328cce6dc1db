/*
 * Runs one computer-driven motorcycle. Create loads its template and prefab, places it at a birth
 * pose from the road template, finds its child transforms and switches to the Create state. Each
 * frame, Update eases the actual speed toward the target speed, spins the back wheel, then ticks
 * two state machines. The main machine (AiMotoState) drives the bike along a looping waypoint list
 * through Forward, which snaps the body to the ground by raycast and adds up race distance through
 * Rank. Hit, Reset and JumpLeft pose child transforms and hand back to Walk, while the second
 * machine (AiMotoSecondState) only records an attack status. The states share data through
 * AiMoto's public fields, and Scene.m_nAddSpeedCount is a counter that SpeedFlag raises and Update
 * or Hit.Enter lower to limit how many bikes boost at once.
 */
using UnityEngine;
using AiMotoState;
using AiMotoSecondState;

public class AiMoto
{
	/// <summary>
	/// Index into the road template's per-bike arrays (template id, birth pose, speed); it also
	/// names the GameObject, picks path m_nIndex % 3 and scales CheckRight's distance threshold.
	/// </summary>
	public int m_nIndex;
	/// <summary>
	/// Target speed that Update eases m_nCurrentSpeed toward; Create and SpeedFlag overwrite it.
	/// </summary>
	public float m_nSpeed = 6f;	//前进速度 从车体拿速度
	/// <summary>
	/// Speed that Forward actually moves by; Create and Reset set it to 0.
	/// </summary>
	public float m_nCurrentSpeed;
	public float m_nSlow = 1f;		//速度系数 0 -- 1， 0静止
	public Vector3 m_OffsetPos = new Vector3(0f,0.02f,0f);	//出生点偏移

	/// <summary>
	/// Written by Hit.Enter; Reset.Enter moves the body back to this point.
	/// </summary>
	public Vector3 m_HitPos = new Vector3();	//受击点位置

	public int m_nRank = -1;		//排名
	//路点数据
	public Vector3[] m_PathList;
	/// <summary>
	/// Index of the waypoint being driven toward; Forward advances it and wraps it by m_nRoadDir.
	/// </summary>
	public int m_nCurrentPos;
	/// <summary>
	/// Heading that Forward eases the body toward, set in Create.Enter and whenever a waypoint is
	/// passed.
	/// </summary>
	public Quaternion m_TargetQuat;
	//用于排名的里程
	public float m_nSceneDistance;

	//碰撞传感器
	public Transform m_LastHit;
	/// <summary>
	/// 1 walks the path forward, -1 walks it backward; any other value never advances the waypoint
	/// index.
	/// </summary>
	public int m_nRoadDir;

	//重置时转向角
	public Vector3 m_TurnObjEulerAngles;
	/// <summary>
	/// This and the next field hold the Player pose captured in Create, which Reset.Enter restores
	/// after a crash.
	/// </summary>
	public Vector3 m_MotoPlayerEulerAngles;
	public Vector3 m_MotoPlayerPosition;

	/// <summary>
	/// 0 when no speed change is pending, 1 while a boost holds a slot in m_nAddSpeedCount, -1
	/// while slowed; SpeedFlag ignores requests while it is nonzero.
	/// </summary>
	public int m_nSpeedFlag;

	public SceneWin m_Win;
	private Client m_Client;
	public Scene m_Scene;

	/// <summary>
	/// Each main state's Enter writes this; the ChangeTo guards and Update read it.
	/// </summary>
	public AiMotoState.STATUS m_eStatus;//状态枚举
	public string m_strName;
	public StateMachine<AiMoto> m_StateMachine;//状态管理者

	public AiMotoState.None		m_StateNone;
	public AiMotoState.Create	m_StateCreate;
	public AiMotoState.Idle		m_StateIdle;
	public AiMotoState.Reset	m_StateReset;
	public AiMotoState.Walk		m_StateWalk;
	public AiMotoState.Hit		m_StateHit;
	public AiMotoState.JumpLeft	m_StateJumpLeft;
	public AiMotoState.JumpRight	m_StateJumpRight;
	public AiMotoState.Jump		m_StateJump;
	public AiMotoState.Stop		m_StateStop;
	public AiMotoState.Ready	m_StateReady;

	//第二个
	public AiMotoSecondState.STATUS m_eSecondStatus;//状态枚举

	/// <summary>
	/// Second machine, ticked after the main one in Update; its states only set m_eSecondStatus.
	/// </summary>
	public StateMachine<AiMoto>			m_StateSecondMachine;//状态管理者

	public AiMotoSecondState.None		m_StateSecondNone;
	public AiMotoSecondState.Idle		m_StateSecondIdle;
	public AiMotoSecondState.AttackLeft		m_StateSecondAttackLeft;
	public AiMotoSecondState.AttackRight	m_StateSecondAttackRight;

	//碰撞射线
	public RaycastHit m_Hit;
	/// <summary>
	/// Root object moved along the path; its y is never changed by Forward.
	/// </summary>
	public GameObject m_Obj;
	public GameObject m_MotoPlayer;
	/// <summary>
	/// "moto" child whose world y Forward sets to ground height plus the jump height.
	/// </summary>
	public GameObject m_SubObj;
	/// <summary>
	/// Node rolled around z by JumpLeft and restored by Reset.
	/// </summary>
	public GameObject m_TurnObj;
	public GameObject m_WheelBackObj;

	/// <summary>
	/// Animation on the "Player" child; the states null-check it before cross-fading.
	/// </summary>
	public Animation m_MotoDriver;

	public MotoTemplate m_Template;

	//中间变量
	private Vector3 collectPos = new Vector3();
	private float m_nVelocity;

	private string strDebug = string.Empty;

	/// <summary>
	/// Set by Ground: ground y minus 0.73, or -10 when no ground was found.
	/// </summary>
	public float m_nHeight;
	//use on rank
	private Vector3 m_RankTargetPos;
	/// <summary>
	/// Distance covered on the current ground piece since Rank last saw the piece change.
	/// </summary>
	private float m_nRankLength;
	/// <summary>
	/// Sum of distances between ground pieces already left behind.
	/// </summary>
	private float m_nFixedDistance;
	/// <summary>
	/// Number of ground-piece changes Rank has counted.
	/// </summary>
	public int m_nRoadCount;

	/// <summary>
	/// Builds every state object once but enters none; the bike's scene object is only made later
	/// by Create.
	/// </summary>
	public AiMoto(int nIndex, Scene scene)
	{
		m_nIndex = nIndex;
		m_Scene = scene;
		m_Client = Client.GetInstance ();
		m_Win = m_Client.m_SceneWin;
		m_eStatus = AiMotoState.STATUS.NONE;
		m_StateMachine = new StateMachine<AiMoto>(this);
		
		m_StateNone = new AiMotoState.None(this);
		m_StateCreate = new Create(this);
		m_StateIdle = new AiMotoState.Idle(this);
		m_StateReset = new Reset(this);
		m_StateWalk = new Walk(this);
		m_StateHit = new Hit(this);
		m_StateStop = new Stop(this);
		m_StateJumpLeft = new JumpLeft(this);
		m_StateJumpRight = new JumpRight(this);
		m_StateJump = new Jump(this);
		m_StateReady = new Ready(this);

		//第二个状态机 攻击时激活
		m_eSecondStatus = AiMotoSecondState.STATUS.NONE;

		m_StateSecondMachine = new StateMachine<AiMoto>(this);

		m_StateSecondNone = new AiMotoSecondState.None(this);
		m_StateSecondIdle = new AiMotoSecondState.Idle(this);
		m_StateSecondAttackLeft = new AiMotoSecondState.AttackLeft(this);
		m_StateSecondAttackRight = new AiMotoSecondState.AttackRight(this);
		m_nSceneDistance = 0f;

		m_TurnObjEulerAngles = Vector3.zero;
		m_MotoPlayerEulerAngles = Vector3.zero;
		m_MotoPlayerPosition = Vector3.zero;
	}

	public override string ToString ()
	{
		return string.Format (" Ai摩托 name = {0}, state = {1}, attack state = {2}",
		                      m_strName, m_eStatus, m_eSecondStatus);
	}

	public void Update( float nTime ) 
	{
		// Speed easing is skipped while creating, ready, resetting or crashed, but both machines
		// still tick.
		if (m_eStatus != AiMotoState.STATUS.CREATE && m_eStatus != AiMotoState.STATUS.READY && m_eStatus != AiMotoState.STATUS.RESET && m_eStatus != AiMotoState.STATUS.HIT) {
			if (m_nCurrentSpeed < m_nSpeed ) {
				// Eases at twice the template rate: with m_nAdd_Speed 5 and a 0.02 s frame, speed
				// rises 0.2 per call.
				m_nCurrentSpeed += 2 * m_Template.m_nAdd_Speed * nTime;

				// Clamps any overshoot; a boost that ends here gives its slot back to the scene
				// counter.
				if (m_nCurrentSpeed > m_nSpeed ) {
					m_nCurrentSpeed = m_nSpeed;
					//当弱点摩托开始加速时，启动加速计数器减一 控制加速数量
					if(m_nSpeedFlag == 1){
						m_Scene.m_nAddSpeedCount--;
					}
					m_nSpeedFlag = 0;
				}
			}else if(m_nCurrentSpeed > m_nSpeed ){
				m_nCurrentSpeed -= 2 * m_Template.m_nAdd_Speed * nTime;
				if(m_nCurrentSpeed < m_nSpeed ){
					m_nCurrentSpeed = m_nSpeed;
					// A boost starts above its target, so it usually ends here.
					if(m_nSpeedFlag == 1){
						m_Scene.m_nAddSpeedCount--;
					}
					m_nSpeedFlag = 0;
				}
			}else{
				//到达目标速度后停止加速
				m_nSpeedFlag = 0;
			}
			
			// Turns the wheel a fixed 30 degrees per call, independent of speed and frame time.
			m_WheelBackObj.transform.RotateAround( m_WheelBackObj.transform.position , m_WheelBackObj.transform.right , 30f);
		}
		m_StateMachine.Update (nTime);
		m_StateSecondMachine.Update (nTime);
	}

	/// <summary>
	/// n = 1 asks for a boost, -1 for a slowdown, 2 restores the template speed; any other n
	/// changes nothing.
	/// </summary>
	public void SpeedFlag(int n){
		//加速当末标记
		//不是0标记说明现在此摩托或加速或减速 取消此次操作
		if (m_nSpeedFlag == 0) {
			// The counter must be at most 2 before this increment, so this path raises it to at
			// most 3.
			if (n == 1 && m_Scene.m_nAddSpeedCount <= 2) {
				//加速命令且开启加速计数小于等于2时，此摩托加速
				//加速命令参数
				m_Scene.m_nAddSpeedCount++;
				m_nSpeedFlag = 1;
				//在本初速度上加速
				m_nSpeed = Random.Range(34f,38f) + (m_Scene.m_MyMoto.m_Template.m_nSpeed * 0.06f);
				if(m_nSpeed > 39f){
					m_nSpeed = 39f;
				}
				//加速同时速度变化
				m_nCurrentSpeed = Random.Range(36f, 39f) + (m_Scene.m_MyMoto.m_Template.m_nSpeed * 0.06f);
				if(m_nCurrentSpeed > 40f){
					m_nCurrentSpeed = 40f;
				}

			}else if(n == -1){
				//减速参数
				m_nSpeedFlag = -1;
				//新的速度在原速度上减速
				m_nSpeed = m_nSpeed * 0.6f;
				if(m_nSpeed < 23f){
					m_nSpeed = 23f;
				}
			}else if(n == 2){
				//还原成此摩托的原始加成速度
				m_nSpeed = m_Scene.m_Template.m_nAimoto_Speed[m_nIndex];
			}
		}
	}

	/// <summary>
	/// Order matters: the Create state's Enter reads m_Obj, m_PathList and m_nCurrentPos, so all
	/// are set before ChangeToCreate.
	/// </summary>
	public bool Create()
	{
		RoadTemplate roadTemplate = m_Scene.m_Template;

		int nTemplateID = roadTemplate.m_nAimoto_List[m_nIndex];

		m_Template = m_Client.m_MotoTemplateManager.GetTemplate(nTemplateID);

		GameObject prefab = Resources.Load ("Perfabs/" + m_Template.m_strMesh) as GameObject;
		// An ArgumentException from Instantiate is only logged with the mesh name.
		try{
			m_Obj = Object.Instantiate(prefab) as GameObject;
		}catch (System.ArgumentException e) {
			Debug.LogError( m_Template.m_strMesh + e.ToString());
		}
		m_Obj.name = m_nIndex.ToString();
		m_Obj.transform.parent = m_Client.m_MapObj.transform;

		//出生点
		float[] birth = roadTemplate.m_nAimoto_Birth_Pos[m_nIndex];
		// Birth array layout: [0] x, [1] z, [2] yaw, [3] starting scene distance; y is fixed at
		// 0.75. Entries before a missing index still take effect.
		try{
			m_Obj.transform.position = new Vector3(birth[0], 0.75f, birth[1]);
			m_Obj.transform.localEulerAngles = new Vector3( 0f, birth[2], 0f );
			m_nSceneDistance = birth[3];
		}catch (System.IndexOutOfRangeException ) {
			Debug.LogError("错误的ai摩托出生位置: index = " + m_nIndex);
		}

		//速度
		m_LastHit = null;

		try{
			// Falls back to a random 25..35 when the road template has no speed for this index.
			m_nSpeed = roadTemplate.m_nAimoto_Speed[m_nIndex];
		}catch(System.IndexOutOfRangeException ){
			Debug.LogError("错误ai摩托速度： index = " + m_nIndex);
			m_nSpeed = Random.Range(25f,35f);
		}

		m_nCurrentSpeed = 0f;
		//setting
		m_SubObj = m_Obj.transform.Find("moto").gameObject;
		m_SubObj.transform.position = new Vector3( m_Obj.transform.position.x + m_OffsetPos.x ,
		                                 0.6f + m_OffsetPos.y,
		                                 m_Obj.transform.position.z + m_OffsetPos.z);
		
		m_Obj.transform.Find ("Shadow").localPosition = new Vector3 (0f, -0.1f, 0f);
		//路径
		m_PathList = m_Win.m_Scene.m_PathList[m_nIndex % 3];
		m_nRoadDir = roadTemplate.m_nDir;
		// Forward direction starts at waypoint 1, reverse at the last one.
		if (m_nRoadDir == 1) {
			m_nCurrentPos = 1;
		} else if (m_nRoadDir == -1) {
			m_nCurrentPos = m_PathList.Length - 1;
		}

		//车轮
		m_TurnObj = m_SubObj.transform.Find ("TurnNode").gameObject;
		m_WheelBackObj = m_TurnObj.transform.Find("Motorcycle").Find("WheelBack").gameObject;
		Transform motoDriver = m_TurnObj.transform.Find ("Player");
		if (motoDriver != null) {
			m_MotoDriver = motoDriver.animation;
		}
		m_MotoPlayer = m_TurnObj.transform.Find ("Player").gameObject;

		if (m_MotoPlayer != null) {
			m_MotoDriver = m_MotoPlayer.transform.animation;
		}

		// Captures the model's rest pose so Reset can undo crash and jump rotations.
		m_TurnObjEulerAngles = m_TurnObj.transform.localEulerAngles;
		m_MotoPlayerEulerAngles = m_MotoPlayer.transform.localEulerAngles;
		m_MotoPlayerPosition = m_MotoPlayer.transform.localPosition;

		ChangeToCreate ();

		return true;
	}

	public void Release()
	{
	}

	//求得AI摩托车距地面的距离和坡度

	public void Ground() 
	{
		// Casts 100 units down from 16 above the root, against layer 8 only.
		collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 16f, m_Obj.transform.position.z);
		if(Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100f, 1 << 8)) {
			m_nHeight = m_Hit.point.y - 0.73f;
		}else{
			m_nHeight = -10f;
			Debug.LogError("无地面");
		}
	}

	//检测道具
	public Item CheckItem()
	{
		// Casts 3 units forward from just above the root on layer 14; the hit object's name must
		// parse as an int or int.Parse throws.
		collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.1f, m_Obj.transform.position.z);

		if (Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, 3f, 1 << 14)) {
			int nIndex = int.Parse(m_Hit.transform.gameObject.name);
			Debug.DrawRay(m_Hit.point, m_Hit.normal);
			// Names below 10000 are items at name - 100 (105 gives item 5); higher names are cars
			// at name - 10000 (10002 gives car 2). Both branches return null.
			if(nIndex < 10000){
				Item item = m_Win.m_Scene.m_ItemList[nIndex - 100];
				item.Collect(m_nIndex);
			}else{
				Car car = m_Win.m_Scene.m_CarList[nIndex - 10000];
				//撞到车概率1/1000
				int n = Random.Range(0, 1000);
				if(n < 1){
					ChangeToHit();
				}else{
					m_nCurrentSpeed = car.m_nCurrentSpeed;
				}
			}
			return null;
		}
		return null;
	}

	public void Slow()
	{
		// Scales iTween playback on the root to a tenth; Resume sets it back to 1.
		iTween.SetSpeed(m_Obj, 0.1f);
	}

	public void Resume()
	{
		iTween.SetSpeed(m_Obj, 1f);
	}

	public int CheckCollect(out float nAngle)
	{
		collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 0.6f, m_Obj.transform.position.z);
		Debug.DrawRay(collectPos, m_Obj.transform.forward * 3f);
		// Layer 10 is tried before layer 9, up to 6 units ahead (the debug ray draws only 3). A
		// normal facing straight back (180 degrees) gives -90 for layer 10 and 450 for layer 9.
		if (Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, 6f, 1 << 10)) {
			nAngle = -(Vector3.Angle(m_Hit.normal, m_Obj.transform.forward) - 90f);
			Debug.DrawRay(m_Hit.point, m_Hit.normal);
			return 2;
		}else if(Physics.Raycast(collectPos, m_Obj.transform.forward, out m_Hit, 6f, 1 << 9)) {
			nAngle = Vector3.Angle(m_Hit.normal, m_Obj.transform.forward) + 270f;
			Debug.DrawRay(m_Hit.point, m_Hit.normal);
			return 1;
		}
		nAngle = 0;
		return 0;
	}

	// ta = target, a = 原点OA,  b = 原点OB
	public float Distance(Vector3 target, Vector3 a, Vector3 b) 
	{
		Vector3 projVec = Vector3.Project(a, b);
		Vector3 ptVec = target - projVec;
		float dist = (ptVec).magnitude;
		Debug.DrawLine(target , projVec, Color.yellow);
		Debug.DrawLine(a, projVec, Color.white);
		Debug.DrawLine(target, a, Color.red);
		Debug.DrawLine(target, b, Color.green);
		return dist;
	}

	/// <summary>
	/// Reads m_Hit, so it must run right after Forward's ground raycast. The first call zeroes all
	/// counters, including the birth distance.
	/// </summary>
	public void Rank(float nDistance)
	{
		if (m_LastHit != null) {
			// A new ground piece adds the distance between the two pieces' transforms: pieces 20
			// apart plus a 0.3 step give 20.3.
			if (m_LastHit.name != m_Hit.transform.name) {
				m_nFixedDistance += Vector3.Distance(m_Hit.transform.position, m_LastHit.position);
				m_LastHit = m_Hit.transform;
				m_nRankLength = 0;
				m_nRoadCount++;
			}
			m_nRankLength += nDistance;
			m_nSceneDistance = m_nFixedDistance + m_nRankLength;
		} else {
			m_LastHit = m_Hit.transform;
			m_nRankLength = 0;
			m_nFixedDistance = 0;
			m_nSceneDistance = 0;
			m_nRoadCount = 0;
		}
	}

	/// <summary>
	/// Makes up to two passes: reaching a waypoint only advances the index, and the second pass
	/// moves toward the new one. Example: 0.01 s at speed 30 moves 0.3.
	/// </summary>
	public void Forward(float nTimeCount , float nHeight , bool bRotation , bool bIsRank)
	{
		for (int i = 0; i < 2; i++) {
			Vector3 currentPos = m_Obj.transform.position;
			Vector3 targetPos = m_PathList[m_nCurrentPos];

			Vector3 directionPos = targetPos - currentPos;
			
			float distance = directionPos.magnitude;
			float movement = nTimeCount * m_nCurrentSpeed * m_nSlow;
			// The zero check keeps the division below from dividing by zero.
			if (distance < movement || distance == 0f) {
				if (m_nRoadDir == 1) {
					m_nCurrentPos++;
					if (m_nCurrentPos >= m_PathList.Length) {
						m_nCurrentPos = 0;
					}
				} else if (m_nRoadDir == -1) {
					m_nCurrentPos--;
					if (m_nCurrentPos <= -1) {
						m_nCurrentPos = m_PathList.Length - 1;
					}
				}
				// The heading is aimed at the next waypoint. The else branch eases toward it.
				m_TargetQuat = Quaternion.LookRotation (m_PathList[m_nCurrentPos] - currentPos);
			} else {
				if(bRotation){
					// Quaternion.Lerp clamps its factor, so steps of about 0.027 s or more snap
					// straight to the target heading.
					m_Obj.transform.rotation = Quaternion.Lerp(m_Obj.transform.rotation, m_TargetQuat, nTimeCount * 36.6f);
				}
				Vector3 nPos = currentPos + directionPos / distance * movement;
				
				// Equals the movement for this straight step and feeds Rank.
				float nL = Vector3.Distance(nPos, m_Obj.transform.position);
				m_Obj.transform.position = nPos;
				currentPos = m_Obj.transform.position;
				
				// If no ground is hit 100 units below, the "moto" child keeps its old height and
				// Rank is not called.
				collectPos.Set(currentPos.x, currentPos.y + 1.6f, currentPos.z);
				//检测碰撞
				if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100f, 1 << 8)) {

					m_SubObj.transform.position = new Vector3(
						currentPos.x,
						m_Hit.point.y + nHeight,
						currentPos.z
						);
					//rank
					if(bIsRank){
						Rank(nL);
					}
				}
				// Returns after one move, so a call moves the bike at most one step.
				return;
			}
		}
	}

	public int CheckRight()
	{
		// Reuses collectPos from the last raycast set-up as the origin and casts 13 units to the
		// right on layer 10.
		if (Physics.Raycast(collectPos, m_Obj.transform.right, out m_Hit, 13f, 1 << 10)) {

			// For index 2 the threshold is 1.6: a hit at 2 returns 2, a hit at or under 1.6
			// returns 1, and no hit returns -1.
			if( m_Hit.distance > 0.8f * m_nIndex ){
				return 2;
			}

			if(m_Hit.distance - 0.9f < 0.8f * m_nIndex){
				return 1;
			}
		}
				
		return -1;
	}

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
	
	public void ChangeToIdle()
	{
		m_StateMachine.ChangeState(m_StateIdle);
	}

	public void ChangeToReset()
	{
		m_StateMachine.ChangeState(m_StateReset);
	}

	/// <summary>
	/// Entering Stop again only logs an error.
	/// </summary>
	public void ChangeToStop()
	{
		if (m_eStatus != AiMotoState.STATUS.STOP) {
			m_StateMachine.ChangeState (m_StateStop);
		} else {
			Debug.LogError("Ai摩托已经是停止状态");
		}
	}
	
	public void ChangeToWalk()
	{
		m_StateMachine.ChangeState(m_StateWalk);
	}
	
	public void ChangeToHit()
	{
		// Ignored while already crashed or resetting, so a crash cannot restart mid-sequence.
		if (m_eStatus != AiMotoState.STATUS.HIT && m_eStatus != AiMotoState.STATUS.RESET) {
			m_StateMachine.ChangeState (m_StateHit);
		} else {
			Debug.LogError("受击时，错误的Ai摩托状态： " + m_eStatus);
		}
	}

	public void ChangeToJumpLeft()
	{
		// Jumps are ignored while in the same jump or crashed.
		if (m_eStatus != AiMotoState.STATUS.JUMP_LEFT && m_eStatus != AiMotoState.STATUS.HIT) {
			m_StateMachine.ChangeState (m_StateJumpLeft);
		}
	}

	public void ChangeToJumpRight()
	{
		if (m_eStatus != AiMotoState.STATUS.JUMP_RIGHT && m_eStatus != AiMotoState.STATUS.HIT) {
			m_StateMachine.ChangeState (m_StateJumpRight);
		}
	}

	public void ChangeToJump()
	{
		if (m_eStatus != AiMotoState.STATUS.JUMP && m_eStatus != AiMotoState.STATUS.HIT) {
			m_StateMachine.ChangeState( m_StateJump );
		}
	}

	public void ChangeToReady()
	{
		m_StateMachine.ChangeState (m_StateReady);
	}

	/// <summary>
	/// The second-machine switches have no guard.
	/// </summary>
	public void ChangeToSecondAttackLeft()
	{
		m_StateSecondMachine.ChangeState (m_StateSecondAttackLeft);
	}

	public void ChangeToSecondAttackRight()
	{
		m_StateSecondMachine.ChangeState (m_StateSecondAttackRight);
	}

	public void ChangeToSecondIdle()
	{
		m_StateSecondMachine.ChangeState (m_StateSecondIdle);
	}
}

namespace AiMotoSecondState
{
	/// <summary>
	/// Ai摩托攻击状态
	/// </summary>
	public enum STATUS
	{
		NONE,
		IDLE,
		ATTACK_LEFT,
		ATTACK_RIGHT,
	}

	public class None: State<AiMoto>
	{
		public None(AiMoto owner)
		{
			m_pOwner = owner;
		}

		public override void Enter() 
		{
			m_pOwner.m_eSecondStatus = STATUS.NONE;
		}
		
		public override void Execute(float nTime) {

		}
		
		public override void Exit() 
		{
			
		}
	}

	//空闲版状态
	public class Idle: State<AiMoto>
	{
		public Idle(AiMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter() 
		{
			// Its timer wraps every 0.01 s and triggers nothing else.
			m_pOwner.m_eSecondStatus = STATUS.IDLE;
			Debug.Log("进入: " + m_pOwner.ToString());
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.01f;
		}
		
		public override void Execute(float nTime) 
		{
			if (m_nTick == 1) {
				m_nTime += nTime;
				if (m_nTime >= m_nTimeMax) {
					m_nTime = 0;
				}
			}
		}
		
		public override void Exit() 
		{
			
		}
	}

	//攻击左边的摩托车
	public class AttackLeft: State<AiMoto>
	{
		public AttackLeft(AiMoto owner)
		{
			m_pOwner = owner;
		}

		public override void Enter() 
		{
			// Attack states only record their status; their Execute does nothing.
			m_pOwner.m_eSecondStatus = STATUS.ATTACK_LEFT;
		}
		
		public override void Execute(float nTime) {
		}
		
		public override void Exit() 
		{
			
		}
	}

	//攻击右边的摩托车
	public class AttackRight: State<AiMoto>
	{
		public AttackRight(AiMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter() 
		{
			m_pOwner.m_eSecondStatus = STATUS.ATTACK_RIGHT;
		}
		
		public override void Execute(float nTime) {
			
		}
		
		public override void Exit() 
		{
			
		}
	}
}

namespace AiMotoState
{
	public class None: State<AiMoto>
	{
		public None(AiMoto owner)
		{
			m_pOwner = owner;
		}

		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.NONE;
		}
		
		public override void Execute(float nTime) {
			
		}
		
		public override void Exit() 
		{
			
		}
	}

	/// <summary>
	/// Enter aims m_TargetQuat at the current waypoint; Execute only counts 0.01 s and never leaves
	/// the state, so MoveEnd is what switches to Idle.
	/// </summary>
	public class Create: State<AiMoto>
	{
		public Create(AiMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.CREATE;

			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.01f;

			Vector3 currentPos = m_pOwner.m_Obj.transform.position;
			Vector3 targetPos = m_pOwner.m_PathList[m_pOwner.m_nCurrentPos];
			
			m_pOwner.m_TargetQuat = Quaternion.LookRotation(targetPos - currentPos);

		}
		
		public override void Execute(float nTime) 
		{
			if (m_nTick == 1) {
				m_nTime += nTime;
				if (m_nTime >= m_nTimeMax) {
					m_nTime = 0;
					m_nTick = 2;
				}
			}else if(m_nTick == 2){
				m_nTick = -1;
			}
		}

		public override void Exit() 
		{
			
		}

		public void MoveEnd()
		{
			m_pOwner.ChangeToIdle();
		}
	}

	//空闲版状态
	public class Idle: State<AiMoto>
	{
		public Idle(AiMoto owner)
		{
			m_pOwner = owner;
		}

		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.IDLE;
		}
		
		public override void Execute(float nTime) {
			
		}
		
		public override void Exit() 
		{
			
		}
	}

	/// <summary>
	/// Enter puts the bike back at the crash point with the rest pose and zero speed; Update does
	/// not accelerate during RESET, so acceleration resumes only in Walk.
	/// </summary>
	public class Reset: State<AiMoto>
	{
		public Reset(AiMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.RESET;
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.1f;

			//回位
			m_pOwner.m_Obj.transform.position = m_pOwner.m_HitPos;
			m_pOwner.m_TurnObj.transform.localEulerAngles = m_pOwner.m_TurnObjEulerAngles;
			m_pOwner.m_MotoPlayer.transform.localEulerAngles = m_pOwner.m_MotoPlayerEulerAngles;
			m_pOwner.m_MotoPlayer.transform.localPosition = m_pOwner.m_MotoPlayerPosition;
			m_pOwner.m_nCurrentSpeed = 0f;
			if(m_pOwner.m_MotoDriver != null){
				m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
			}
		}
		
		public override void Execute(float nTime) 
		{
			if (m_nTick == 1) {
				m_nTime += nTime;
				if (m_nTime >= m_nTimeMax) {
					m_nTime = 0;
					m_nTick = 2;
				}
			}else if(m_nTick == 2){
				// Switches to Walk on the tick after the 0.1 s wait.
				m_pOwner.ChangeToWalk();
				m_nTick = -1;
			}
		}
		
		public override void Exit() 
		{
			
		}
	}

	//行走版顺序状态
	public class Walk: State<AiMoto>
	{
		public Walk(AiMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.WALK;
			if(m_pOwner.m_MotoDriver != null){
				m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
			}
			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.006f;
		}
		
		public override void Execute(float nTime) 
		{
			if (m_nTick == 1) {
				m_nTime += nTime;
				if (m_nTime >= m_nTimeMax) {
					m_nTimeCount = m_nTime;
					m_nTime = 0;
					m_pOwner.Forward(m_nTimeCount, 0f, true, true);
				}
			}
		}
		
		public override void Exit() 
		{
			
		}
	}

	/// <summary>
	/// A crash releases a held boost slot, records the crash point, lays the bike and rider on
	/// their sides and plays the death animation.
	/// </summary>
	public class Hit: State<AiMoto>
	{
		public Hit(AiMoto owner)
		{
			m_pOwner = owner;
		}
		
		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.HIT;

			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.1f;
			m_nFrame = 0;

			//修正速度计数器
			if (m_pOwner.m_nSpeedFlag == 1) {
				m_pOwner.m_nSpeedFlag = 0;
				m_pOwner.m_Scene.m_nAddSpeedCount--;
			}
			m_pOwner.m_HitPos.Set (m_pOwner.m_Obj.transform.position.x, m_pOwner.m_Obj.transform.position.y, m_pOwner.m_Obj.transform.position.z);

			m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 90f);
			m_pOwner.m_MotoPlayer.transform.localEulerAngles = new Vector3(0, 0, -90f);
			if(m_pOwner.m_MotoDriver != null){
				m_pOwner.m_MotoDriver.CrossFade("Player1_Death");
			}
		}
		
		public override void Execute(float nTime) 
		{
			if (m_nTick == 1) {
				m_nTime += nTime;
				if (m_nTime >= m_nTimeMax) {
					m_nTimeCount = m_nTime;
					m_nTime = 0;
					// Every 0.1 s the rider slides forward by time * speed * 0.05 (0.15 at speed
					// 30) while the bike moves on without ranking; current speed is frozen because
					// Update skips HIT.
					m_pOwner.m_MotoPlayer.transform.Translate(Vector3.forward * m_nTimeCount * m_pOwner.m_nSpeed * 0.05f);
					m_pOwner.Forward(m_nTimeCount, 0f, true, false);
					m_nFrame++;
					// After the second step it waits 1 s, then undoes the model's tilt and scale
					// and hands over to Reset.
					if(m_nFrame > 1){
						m_nTick = 2;
						m_nTime = 0;
						m_nTimeMax = 1f;
					}
				}
			}else if( m_nTick == 2 ){
				m_nTime += nTime;
				if(m_nTime > m_nTimeMax){
					m_nTime = 0;
					m_pOwner.m_SubObj.transform.localScale = new Vector3(1f, 1f, 1f);
					// moto anim
					m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					m_pOwner.ChangeToReset();
					m_nTick = -1;
				}
			}
		}
		
		public override void Exit() 
		{
			
		}
	}

	/// <summary>
	/// Pauses iTween on the root and stays put; Execute does nothing, so leaving needs another
	/// ChangeTo call.
	/// </summary>
	public class Stop: State<AiMoto>
	{
		public Stop(AiMoto owner)
		{
			m_pOwner = owner;
		}

		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.STOP;
			Debug.LogError("进入: " + m_pOwner.ToString());

			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.03f;

			//Stop 旋转继续 动画暂停
			iTween.Pause(m_pOwner.m_Obj);
		}
		
		public override void Execute(float nTime) {
			if (m_nTick == 1) {
			}
		}
		
		public override void Exit() 
		{
			
		}
	}
	// 抛跳体系
	public class JumpLeft: State<AiMoto>
	{
		public JumpLeft(AiMoto owner)
		{
			m_pOwner = owner;
		}

		private float m_nHeight;
		private float m_nAngle;
		private float m_nFieldOfView;
		private float m_nAngleSpeed;
		private float yVelocity = 0.0F;

		public override void Enter() 
		{
			m_pOwner.m_eStatus = STATUS.JUMP_LEFT;
			Debug.Log("进入: " + m_pOwner.ToString());

			m_nTick = 1;
			m_nTime = 0;
			m_nTimeMax = 0.006f;
			m_nAngle = 15 ;
			m_nHeight = 0f;

			m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
			m_nAngleSpeed = 0f;
			m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}

		public override void Execute(float nTime) 
		{
			m_nTime += nTime;
			if (m_nTime >= m_nTimeMax) {
				m_nTimeCount = m_nTime;
				m_nTime = 0;

				if (m_nTick == 1) {
					m_nHeight += m_nTimeCount * 5f / 2f * 1.6f;
					if (m_nHeight >= 2.5f) {
						m_nTick = 2;
					}
				}else if(m_nTick == 2){
					m_nHeight -= m_nTimeCount * 5f / 2f * 1.9f;
					if(m_nHeight <= 0f){
						//下坠结束
						m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
						m_nTick = -1;
						return;
					}
				}

				// The spin starts above half the peak height. Its speed grows by 7200 degrees a
				// second each second (2 a step at 60 steps a second), so the roll passes 360 after
				// about 0.3 s at any frame rate. It snaps to 0 once it passes 360.
				if(m_nHeight >= 1.25f && m_nAngle < 360){
					m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, m_nAngle);
					m_nAngle += m_nAngleSpeed * m_nTimeCount;
					if(m_nAngle >= 360f){
						m_pOwner.m_TurnObj.transform.localEulerAngles = new Vector3(0, 0, 0);
					}
					m_nAngleSpeed = m_nAngleSpeed + 7200f * m_nTimeCount;
				}
				m_pOwner.Forward(m_nTimeCount, m_nHeight, false, true);
			}
		}
		
		public override void Exit() 
		{
			
		}
	}
}
