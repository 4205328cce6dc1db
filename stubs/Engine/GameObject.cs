// Stand-in for UnityEngine.GameObject: components, activity, layer, Find, AddComponent (also by class name) and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_lComponents = new List<Component>();
        internal bool m_bActive = true;
        internal bool m_bInScene;
        private Transform m_Transform;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_lComponents.Add(m_Transform);
            if (Engine.s_nNoScene == 0)
            {
                Engine.AddToScene(new List<GameObject> { this });
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_bActive; }
        }

        public bool activeInHierarchy
        {
            get { return m_bActive && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public void SetActive(bool value)
        {
            if (m_bActive == value)
            {
                return;
            }
            m_bActive = value;
            Engine.Refresh(this);
        }

        // 只找激活的对象；"a/b" 按路径逐级找子节点
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new char[] { '/' }, 2);
            foreach (GameObject go in Engine.s_lObjects.ToArray())
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_lComponents)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_lComponents)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        // 只看激活的对象，先自己后子节点（深度优先）
        public T GetComponentInChildren<T>() where T : Component
        {
            return activeInHierarchy ? (T)FindInChildren(this, typeof(T)) : null;
        }

        static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.m_bActive)
            {
                return null;
            }
            Component c = go.GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in go.m_Transform.m_lChildren)
            {
                c = FindInChildren(child.gameObject, type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = Engine.FindType(className);
            if (type == null)
            {
                Debug.LogError("Can't add component because class '" + className + "' doesn't exist!");
                return null;
            }
            return AddComponent(type);
        }

        // 激活的场景对象上 Awake 在这里立即执行
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_lComponents.Add(c);
            if (m_bInScene)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Engine.s_lBehaviours.Add(mb);
                }
                Engine.Refresh(this);
            }
            return c;
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true);
        }

        // 发给本对象上每个有该方法（公有或私有）的脚本
        void Send(string methodName, object value, bool bArg)
        {
            // Send does not record whether any script had the method, so a message that no script
            // receives is not reported here. Unity's SendMessage, with its default RequireReceiver
            // option, logs an error in that case. This loop also runs on an inactive object, which
            // Unity sends no messages to.
            foreach (Component c in m_lComponents.ToArray())
            {
                if (!(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value, bArg);
                if (m != null)
                {
                    Engine.Call(m, c, m.GetParameters().Length == 1 ? new object[] { value } : null);
                }
            }
        }
    }
}
