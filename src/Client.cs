/*
 * A scene MonoBehaviour that boots the game and holds the shared services: cameras, template
 * managers, player data and the UI windows. Start finds the UI root and anchor, computes the
 * screen-to-UI scaling and creates each template manager. It then loads the loading, public and
 * prompt windows before showing the main window. The Show methods swap screens by removing the
 * current window's script, destroying the current window and attaching the new window's script to
 * the UI anchor. Update also handles a double Escape press to exit and counts frames per second.
 */
using UnityEngine;
using System;
using System.Collections;

public class Client : MonoBehaviour
{
    static private Client m_Instance = null;

    public RunSdk m_RunSdk;
    public Camera m_Camera;
    public Camera m_UiCamera;
    public GameObject m_UiAnchor;
    public float m_nRatio;

    public Camera m_SceneCamera;
    public System.Random m_Random;
    public GameObject m_SceneRoot;
    public GameObject m_MapObj;


    public float m_nLeft;
    public float m_nTop;
    public float m_nEscape;
    public int m_nEscapeCount;

    public GameObject m_CurrentWindow;
    public string m_strCurrentScriptName;
    public MainWin m_MainWin;
    public SceneWin m_SceneWin;
    public PromptWin m_PromptWin;
    public UIPublicWin m_PublicWin;
    public UiMapWin m_MapWin;
    public MotoChangeWin m_MotoChangeWin;
    public UiBuyItemWin m_BuyItemWin;


    public GameObject m_LoadWin;

    public RoadTemplateManager m_RoadTemplateManager;
    public ItemTemplateManager m_ItemManager;
    public MotoTemplateManager m_MotoTemplateManager;
    public GiftTemplateManager m_GiftTemplateManager;

    public int m_nGoldCount = 0;
    public int m_nNitrogenCount = 0;

    public PlayerBase m_PlayerBase;
    private float m_fLastTime;
    public int m_nFPS;
    public int m_nCount;

    private Client()
    {
        m_Random = new System.Random();
    }

    /// <summary>
    /// Finds the scene's Client on first use and caches it. If none exists, it logs an error and
    /// returns null, and the next call searches again.
    /// </summary>
    static public Client GetInstance()
    {
        if (!m_Instance)
        {
            m_Instance = FindObjectOfType(typeof(Client)) as Client;
            if (!m_Instance)
            {
                Debug.LogError("Main单例失败");
            }
        }
        return m_Instance;
    }

    public void Awake()
    {
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;

        m_SceneRoot = GameObject.Find("Scene Root");
    }

    void Start()
    {
        m_Camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        m_Camera.transform.parent.gameObject.SetActive(false);

        GameObject obj = GameObject.Find("UI Root");
        UIRoot root = obj.GetComponent<UIRoot>();
        // Converts screen pixels to UI units. For example, an active height of 640 on a
        // 1280-pixel-high screen gives 0.5, so m_nLeft on a 720-wide screen is -180 and m_nTop is
        // 0.28 × 1280 × 0.5 = 179.2.
        m_nRatio = (float)root.activeHeight / Screen.height;
        m_nLeft = (-Screen.width / 2.0f) * m_nRatio;
        m_nTop = ((Screen.height / 2.0f) - (Screen.height * 0.22f)) * m_nRatio;


        m_UiAnchor = GameObject.Find("Anchor");
        m_UiCamera = GameObject.Find("Camera").GetComponent<Camera>();

        //Init
        m_RoadTemplateManager = new RoadTemplateManager();
        m_RoadTemplateManager.Create();

        m_ItemManager = new ItemTemplateManager();
        m_ItemManager.Create();

        m_MotoTemplateManager = new MotoTemplateManager();
        m_MotoTemplateManager.Create();

        m_GiftTemplateManager = new GiftTemplateManager();
        m_GiftTemplateManager.Create();

        m_PlayerBase = new PlayerBase();
        m_PlayerBase.Init();

        // Windows are parented under m_UiAnchor, so the anchor must be found before any window is
        // loaded.
        m_LoadWin = LoadWindow("LoadPanel");
        m_LoadWin.SetActive(false);

        // The public and prompt windows are loaded outside ShowWindow, and their scripts are added
        // with AddOtherScript. Later window changes therefore neither destroy these windows nor
        // remove their scripts.
        LoadWindow("UIPublicPanel");
        AddOtherScript("UIPublicWin");

        LoadWindow("PromptWin");
        AddOtherScript("PromptWin");

        ShowWindow("MainPanel");
        AddScript("MainWin");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_nEscapeCount++;
        }
        // The 1.5 s window opens at the first press. A second press inside it calls the SDK's
        // exit, and if that returns 0 the public window's exit prompt is shown; either way the
        // count and timer reset.
        if (m_nEscapeCount > 0)
        {
            m_nEscape += Time.deltaTime;
            if (m_nEscape < 1.5f)
            {
                if (m_nEscapeCount >= 2)
                {
                    if (m_RunSdk.ExitGame() == 0)
                    {
                        m_PublicWin.ShowExitWin();
                    }
                    m_nEscapeCount = 0;
                    m_nEscape = 0;
                }
            }
            else
            {
                m_nEscape = 0;
                m_nEscapeCount = 0;
            }
        }

        //Fps。。。。。
        m_nCount++;
        // Counts frames against real time since startup, so m_nFPS holds the number of frames in
        // the last full second. It reads 0 until the first second passes.
        if (Time.realtimeSinceStartup - m_fLastTime >= 1.0f)
        {
            m_fLastTime = Time.realtimeSinceStartup;
            m_nFPS = m_nCount;
            m_nCount = 0;
        }
    }

    void OnApplicationQuit()
    {

    }

    public void AddScript(string strName)
    {
        // Records the name so the next Show method can remove this script before adding its own.
        m_strCurrentScriptName = strName;
        m_UiAnchor.AddComponent(strName);
    }

    public void AddOtherScript(string strName)
    {
        m_UiAnchor.AddComponent(strName);
    }

    public void RemoveScript(string strName)
    {
        if (strName != string.Empty)
        {
            Destroy(m_UiAnchor.GetComponent(strName));
        }
    }

    public GameObject LoadWindow(string name)
    {
        GameObject prefab = Resources.Load("Windows/" + name) as GameObject;
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.name = name;
        obj.transform.parent = m_UiAnchor.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);
        return obj;
    }

    public void UnloadWindow(string name)
    {

        // Finds the window by object name, which LoadWindow sets to the prefab name.
        GameObject obj = GameObject.Find(name);
        if (obj != null)
        {
            NGUITools.Destroy(obj);
        }
    }

    public void ShowWindow(string name)
    {
        if (m_CurrentWindow != null)
        {
            m_CurrentWindow.SetActive(false);
            NGUITools.Destroy(m_CurrentWindow);
        }
        m_CurrentWindow = LoadWindow(name);
    }

    public void ShowMainWindow()
    {
        // The current script is removed before the old window is destroyed and the new script is
        // added, so only one screen script sits on the anchor at a time.
        RemoveScript(m_strCurrentScriptName);
        ShowWindow("MainPanel");
        AddScript("MainWin");
    }

    public void ShowMapWindow()
    {
        RemoveScript(m_strCurrentScriptName);
        ShowWindow("MapPanel");
        AddScript("UiMapWin");
    }

    public void ShowMotoChangerWindow()
    {
        RemoveScript(m_strCurrentScriptName);
        ShowWindow("MotoChangePanel");
        AddScript("MotoChangeWin");
    }

    public void ShowBuyItemWindow()
    {
        RemoveScript(m_strCurrentScriptName);
        ShowWindow("BuyItemPanel");
        AddScript("UiBuyItemWin");
    }

    public void ShowBattleWindow()
    {
        RemoveScript(m_strCurrentScriptName);
        ShowWindow("SceneWin");
        AddScript("SceneWin");
    }


    //辅助接口

    //震动屏幕
    public void ScreenVibration()
    {
        Hashtable hash = new Hashtable();

        //震动幅度
        Vector3 nAmount = new Vector3(0.0f, 20.0f, 0.0f);

        hash.Add("amount", nAmount);
        hash.Add("easeType", iTween.EaseType.easeInOutQuad);
        hash.Add("time", 0.3f);
        hash.Add("islocal", true);

        // Shakes the whole UI anchor up and down by up to 20 units for 0.3 s, in local space.
        iTween.ShakePosition(m_UiAnchor, hash);
    }

    void OnGUI()
    {

    }
}
