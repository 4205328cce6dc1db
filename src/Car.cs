/*
 * Models an obstacle truck that follows a looped path of points from the scene. The constructor
 * builds one instance of each truck state. Create must run after construction; it loads the
 * template, model, path, birth point and speed, then enters the create state. Each frame, Update
 * eases the current speed toward the target speed and then runs the state machine, whose walk
 * state calls Forward to move the body along the path. Death hides the body and later calls
 * Release to destroy it.
 */
using UnityEngine;

public class Car
{
    public int m_nIndex = 0;
    private Client m_Client;
    public SceneWin m_Win;
    public Scene m_Scene;
    /// <summary>
    /// Set by each state's Enter. ChangeToStop and ChangeToDeath read it to skip a repeat change.
    /// </summary>
    public CarState.STATUS m_eStatus;
    public string m_strName;
    public StateMachine<Car> m_StateMachine;
    public CarState.None m_StateNone;
    public CarState.Create m_StateCreate;
    public CarState.Idle m_StateIdle;
    public CarState.Walk m_StateWalk;
    public CarState.Stop m_StateStop;
    public CarState.Death m_StateDeath;

    public GameObject m_Obj;
    public float m_nSpeed = 10;
    public float m_nCurrentSpeed = 0;
    public Vector3[] m_PathList;
    public int m_nCurrentPos;
    public Quaternion m_TargetQuat;
    public ItemTemplate m_Template;
    public int m_nRoadDir;
    public float m_nHeight;
    public RaycastHit m_Hit;
    public float m_nSlow = 1.0f;
    private Vector3 collectPos = new Vector3();

    public Car(int nIndex, Scene scene)
    {
        m_nIndex = nIndex;
        m_Scene = scene;
        m_Client = Client.GetInstance();
        m_Win = m_Client.m_SceneWin;

        m_eStatus = CarState.STATUS.NONE;
        m_StateMachine = new StateMachine<Car>(this);
        m_StateNone = new CarState.None(this);
        m_StateCreate = new CarState.Create(this);
        m_StateIdle = new CarState.Idle(this);
        m_StateWalk = new CarState.Walk(this);
        m_StateStop = new CarState.Stop(this);
        m_StateDeath = new CarState.Death(this);
    }

    public override string ToString()
    {
        return string.Format(" 卡车 name = {0}, state = {1}", m_strName, m_eStatus);
    }

    public void Update(float nTime)
    {
        // Current speed moves toward m_nSpeed at 1 unit a second per second and is clamped so it
        // never overshoots. For example, going from 10 to a template speed of 12 takes 2 s.
        if (m_nCurrentSpeed < m_nSpeed)
        {
            //加速
            m_nCurrentSpeed += 1.0f * nTime;
            if (m_nCurrentSpeed > m_nSpeed)
            {
                m_nCurrentSpeed = m_nSpeed;
            }
        }
        else if (m_nCurrentSpeed > m_nSpeed)
        {
            //减速
            m_nCurrentSpeed -= 1.0f * nTime;
            if (m_nCurrentSpeed < m_nSpeed)
            {
                m_nCurrentSpeed = m_nSpeed;
            }
        }
        m_StateMachine.Update(nTime);
    }

    public bool Create()
    {
        //构造模型
        RoadTemplate roadTemplate = m_Scene.m_Template;

        int nID = roadTemplate.m_nCar_List[m_nIndex];
        m_Template = m_Client.m_ItemManager.GetTemplate(nID);

        // Trucks share three paths chosen by index: indices 0, 3 and 6 take path 3; indices 1 and
        // 4 take path 4; and so on.
        m_PathList = m_Win.m_Scene.m_PathList[(m_nIndex % 3) + 3];
        m_nRoadDir = roadTemplate.m_nDir;
        // This first target is replaced by the point after the birth position read below when
        // that position exists.
        if (m_nRoadDir == 1)
        {
            //前进的
            m_nCurrentPos = 1;
        }
        else if (m_nRoadDir == -1)
        {
            //后退的
            m_nCurrentPos = m_PathList.Length - 1;
        }

        GameObject prefab = Resources.Load("Perfabs/" + m_Template.m_strMesh) as GameObject;
        m_Obj = Object.Instantiate(prefab) as GameObject;
        m_Obj.name = (m_nIndex + 10000).ToString();
        m_Obj.transform.parent = m_Client.m_MapObj.transform;

        // The start speed equals the default m_nSpeed of 10. After the template speed is read
        // below, Update ramps the truck toward it instead of jumping straight to it.
        m_nCurrentSpeed = m_nSpeed;

        float[] nData = roadTemplate.m_nCar_Birth_Pos[m_nIndex];
        // A birth entry that is too short, or whose point index is outside the path, leaves the truck at
        // its default path point and spawn transform, logging an error. Otherwise the truck
        // stands on its birth point and heads for the next point in its road direction.
        try
        {
            Vector3 birthPos = m_PathList[(int)nData[0]];
            m_Obj.transform.localEulerAngles = new Vector3(0, nData[1], 0);
            m_Obj.transform.position = birthPos;
            // The next target wraps around the loop. With 10 points, a birth index of 0 and road
            // direction -1, the result is (0 - 1 + 10) % 10 = 9.
            m_nCurrentPos = ((int)nData[0] + m_nRoadDir + m_PathList.Length) % m_PathList.Length;
        }
        catch (System.IndexOutOfRangeException)
        {
            Debug.LogError("错误的卡车出生位置: index = " + m_nIndex);
        }

        try
        {
            m_nSpeed = roadTemplate.m_nCar_Speed[m_nIndex];
        }
        catch (System.IndexOutOfRangeException)
        {
            Debug.LogError("错误卡车速度： index = " + m_nIndex);
            m_nSpeed = Random.Range(9f, 13f);
        }


        if (m_Template.m_nBreach == 1)
        {
            //有撞击效果的Car 
            //需要判断是否撞击的时候使用
            m_Scene.m_BreachCarList.Add(this);
        }

        // Entered last because the create state aims the truck from its body position toward
        // m_PathList[m_nCurrentPos], and both are set above.
        ChangeToCreate();
        return true;
    }

    public void Release()
    {
        Object.Destroy(m_Obj);
        m_Obj = null;
    }


    /// <summary>
    /// 只进行上下检测,模拟重力感应
    /// </summary>
    public void Ground()
    {
        // The ray starts 16 units above the body and reaches 100 units down, hitting only
        // colliders on layer 8 (mask 256). Ground up to 84 units below the body is therefore
        // found.
        collectPos.Set(m_Obj.transform.position.x, m_Obj.transform.position.y + 16, m_Obj.transform.position.z);

        if (Physics.Raycast(collectPos, Vector3.down, out m_Hit, 100.0f, 256))
        {
            m_nHeight = m_Hit.point.y - 0.73f;
        }
        else
        {
            m_nHeight = -10f;
            Debug.LogError("无地面");
        }
    }


    public void Forward(float nTimeCount, float nHeight, bool bRotation)
    {
        // Step length is time × current speed × slow factor. For example, 0.006 s at speed 10 with
        // factor 1 moves 0.06 units.
        float nMoveDistance = nTimeCount * m_nCurrentSpeed * m_nSlow;
        Vector3 currentPos;
        Vector3 targetPos;

        // There are at most two tries. A try that reaches or passes the target only advances the
        // target index and retargets the rotation, without moving, so the move happens on the
        // second try. If both tries land on points, the truck does not move this step.
        for (int nCount = 0; nCount < 2; nCount++)
        {
            currentPos = m_Obj.transform.position;
            targetPos = m_PathList[m_nCurrentPos];
            Vector3 dir = targetPos - currentPos;
            float nMagnitude = dir.magnitude;

            // The zero test keeps the division below from dividing by zero when the step length is
            // also zero.
            if (nMagnitude < nMoveDistance || nMagnitude == 0)
            {
                //改变方向P
                if (m_nRoadDir == 1)
                {
                    //增加
                    m_nCurrentPos++;
                    if (m_nCurrentPos >= m_PathList.Length)
                    {
                        m_nCurrentPos = 0;
                    }
                }
                else if (m_nRoadDir == -1)
                {
                    //减去
                    m_nCurrentPos--;
                    if (m_nCurrentPos <= -1)
                    {
                        m_nCurrentPos = m_PathList.Length - 1;
                    }
                }
                // The target rotation faces the next point; the turn is applied gradually only
                // while moving.
                m_TargetQuat = Quaternion.LookRotation(m_PathList[m_nCurrentPos] - currentPos);
            }
            else
            {
                if (bRotation)
                {
                    // The blend factor is 36.6 × step time: about 0.22 for a 0.006 s step, and
                    // above 1 for steps over about 0.027 s, where Lerp clamps it to a full turn to
                    // the target.
                    m_Obj.transform.rotation = Quaternion.Lerp(m_Obj.transform.rotation, m_TargetQuat, nTimeCount * 100f * 0.366f);
                }
                // The leftover distance from a reached point is not carried over; the full step is
                // taken from the current position toward the new target.
                m_Obj.transform.position = currentPos + (dir / nMagnitude) * nMoveDistance;
                return;
            }
        }
    }


    #region Change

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

    public void ChangeToStop()
    {
        // A repeat stop logs an error and is ignored, while a repeat death below is ignored
        // silently.
        if (m_eStatus != CarState.STATUS.STOP)
        {
            m_StateMachine.ChangeState(m_StateStop);
        }
        else
        {
            Debug.LogError("Car已经是停止状态");
        }

    }

    public void ChangeToWalk()
    {
        m_StateMachine.ChangeState(m_StateWalk);
    }

    public void ChangeToDeath()
    {
        if (m_eStatus != CarState.STATUS.DEATH)
        {
            m_StateMachine.ChangeState(m_StateDeath);
        }

    }

    #endregion
}
