// Stand-in for the Unity player loop: the scene's objects, the MonoBehaviour messages and the host's hooks (not Unity API).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 1f / 30f;

        internal static List<GameObject> s_lObjects = new List<GameObject>();
        internal static List<MonoBehaviour> s_lBehaviours = new List<MonoBehaviour>();
        internal static List<Object> s_lPendingDestroy = new List<Object>();
        internal static int s_nNoScene;     // >0：新建的 GameObject 不进场景（预制体、复制中）
        internal static float s_fTime;
        internal static bool s_bQuit;

        const int AWAKE = 0, ON_ENABLE = 1, START = 2, FIXED_UPDATE = 3, UPDATE = 4, LATE_UPDATE = 5, ON_DESTROY = 6;
        static readonly string[] s_strMessages = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDestroy" };
        static Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
        static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static bool QuitRequested
        {
            get { return s_bQuit; }
        }

        public static void Reset()
        {
            foreach (GameObject go in s_lObjects)
            {
                go.m_bDestroyed = true;
                foreach (Component c in go.m_lComponents)
                {
                    c.m_bDestroyed = true;
                }
            }
            s_lObjects.Clear();
            s_lBehaviours.Clear();
            s_lPendingDestroy.Clear();
            s_fTime = 0f;
            s_bQuit = false;
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Load();
        }

        public static void Frame()
        {
            bool bStarted = true;
            while (bStarted)
            {
                bStarted = false;
                foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
                {
                    if (!mb.m_bStartDone && mb.m_bLive && !mb.m_bDestroyed)
                    {
                        mb.m_bStartDone = true;
                        bStarted = true;
                        Send(mb, START);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here. Unity runs it on its fixed timestep,
            // zero or more times per rendered frame.
            Run(FIXED_UPDATE);
            Run(UPDATE);
            Run(LATE_UPDATE);
            while (s_lPendingDestroy.Count > 0)
            {
                Object[] list = s_lPendingDestroy.ToArray();
                s_lPendingDestroy.Clear();
                foreach (Object o in list)
                {
                    if (o is GameObject)
                    {
                        DestroyObject((GameObject)o);
                    }
                    else
                    {
                        DestroyComponent((Component)o);
                    }
                }
            }
            // Time here moves by the constant FrameTime on each frame, not by the measured real
            // frame time as in Unity.
            s_fTime += FrameTime;
            Input.EndFrame();
        }

        static void Run(int message)
        {
            foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
            {
                if (mb.m_bStartDone && mb.m_bLive && !mb.m_bDestroyed)
                {
                    Send(mb, message);
                }
            }
        }

        static void Send(MonoBehaviour mb, int message)
        {
            MethodInfo m = Messages(mb.GetType())[message];
            if (m != null)
            {
                Call(m, mb, null);
            }
        }

        static MethodInfo[] Messages(Type type)
        {
            MethodInfo[] list;
            if (!s_Messages.TryGetValue(type, out list))
            {
                list = new MethodInfo[s_strMessages.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = FindMessage(type, s_strMessages[i], null, false);
                }
                s_Messages[type] = list;
            }
            return list;
        }

        // 沿继承链找同名方法（公有或私有）；有参数时取能接受它的单参数方法，否则无参方法
        internal static MethodInfo FindMessage(Type type, string name, object value, bool bArg)
        {
            MethodInfo noArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (bArg && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        return m;
                    }
                    if (ps.Length == 0 && noArg == null)
                    {
                        noArg = m;
                    }
                }
            }
            return noArg;
        }

        // 脚本里的异常同 Unity 一样只记日志，不打断这一帧
        internal static void Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void AddToScene(List<GameObject> list)
        {
            foreach (GameObject go in list)
            {
                go.m_bInScene = true;
                s_lObjects.Add(go);
                foreach (Component c in go.m_lComponents)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        s_lBehaviours.Add(mb);
                    }
                }
            }
        }

        // 激活状态变了：激活的对象上没醒的脚本 Awake，再按启用状态 OnEnable
        internal static void Refresh(GameObject go)
        {
            if (!go.m_bInScene || go.m_bDestroyed)
            {
                return;
            }
            foreach (Component c in go.m_lComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_bDestroyed)
                {
                    continue;
                }
                if (!mb.m_bWoken && go.activeInHierarchy)
                {
                    mb.m_bWoken = true;
                    Send(mb, AWAKE);
                }
                bool bOn = mb.m_bWoken && mb.m_bEnabled && go.activeInHierarchy;
                if (bOn && !mb.m_bLive)
                {
                    mb.m_bLive = true;
                    Send(mb, ON_ENABLE);
                }
                else if (!bOn)
                {
                    // Deactivating only clears the flag, and no OnDisable is sent. Unity calls
                    // OnDisable when a script stops being active and enabled.
                    mb.m_bLive = false;
                }
            }
            foreach (Transform child in go.transform.m_lChildren.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        // 整棵子树：先对醒过的脚本调 OnDestroy，再全部标记销毁
        static void DestroyObject(GameObject go)
        {
            if (go.m_bDestroyed)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject o in tree)
            {
                foreach (Component c in o.m_lComponents.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_bWoken && !mb.m_bDestroyed)
                    {
                        // Only OnDestroy is sent. Unity calls OnDisable on live scripts before
                        // OnDestroy.
                        Send(mb, ON_DESTROY);
                    }
                }
            }
            Transform parent = go.transform.m_Parent;
            if (parent != null)
            {
                parent.m_lChildren.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            foreach (GameObject o in tree)
            {
                o.m_bDestroyed = true;
                s_lObjects.Remove(o);
                foreach (Component c in o.m_lComponents)
                {
                    c.m_bDestroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        s_lBehaviours.Remove(mb);
                    }
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_lChildren)
            {
                Collect(child.gameObject, tree);
            }
        }

        static void DestroyComponent(Component c)
        {
            // A Transform is skipped silently here, whereas Unity refuses to destroy it and logs
            // an error.
            if (c.m_bDestroyed || c is Transform)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.m_bWoken)
            {
                Send(mb, ON_DESTROY);
            }
            c.m_bDestroyed = true;
            c.gameObject.m_lComponents.Remove(c);
            if (mb != null)
            {
                s_lBehaviours.Remove(mb);
            }
        }

        // 按类名找组件类型：已加载的程序集，再看程序目录下的 dll（游戏程序集可能还没加载）
        internal static Type FindType(string name)
        {
            Type type;
            if (s_Types.TryGetValue(name, out type))
            {
                return type;
            }
            type = Search(AppDomain.CurrentDomain.GetAssemblies(), name);
            if (type == null)
            {
                foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        type = Search(new Assembly[] { Assembly.Load(AssemblyName.GetAssemblyName(file)) }, name);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type != null)
            {
                s_Types[name] = type;
            }
            return type;
        }

        static Type Search(Assembly[] assemblies, string name)
        {
            foreach (Assembly a in assemblies)
            {
                if (a.IsDynamic)
                {
                    continue;
                }
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    return t;
                }
            }
            return null;
        }
    }
}
