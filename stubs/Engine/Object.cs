// Stand-in for UnityEngine.Object: name, Instantiate (deep copy of a GameObject tree), deferred Destroy, FindObjectOfType(s) and Unity's fake null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_strName = "";
        internal bool m_bDestroyed;
        internal bool m_bPendingDestroy;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        // 销毁后的对象等于 null，转成 false（Unity 的假 null）
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_bDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool bA = a;
            bool bB = b;
            if (!bA || !bB)
            {
                return bA == bB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component comp = original as Component;
            // Only a GameObject or a Component can be copied here, because any other Object fails
            // this cast. Unity's Instantiate also copies other Objects, such as a
            // ScriptableObject.
            GameObject src = comp != null ? comp.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> lObjects = new List<GameObject>();
            List<Component> lComps = new List<Component>();
            Engine.s_nNoScene++;
            try
            {
                CopyNode(src.transform, null, map, lObjects, lComps);
            }
            finally
            {
                Engine.s_nNoScene--;
            }
            foreach (Component c in lComps)
            {
                CopyFields(c, (Component)map[c], map);
            }
            GameObject copy = (GameObject)map[src];
            copy.name = src.name + "(Clone)";
            copy.transform.m_LocalPosition = src.transform.position;
            copy.transform.m_LocalRotation = src.transform.rotation;
            Engine.AddToScene(lObjects);
            Engine.Refresh(copy);
            return (Object)map[original];
        }

        static void CopyNode(Transform src, Transform parent, Dictionary<object, object> map, List<GameObject> lObjects, List<Component> lComps)
        {
            GameObject s = src.gameObject;
            GameObject d = new GameObject(s.name);
            d.m_bActive = s.m_bActive;
            d.layer = s.layer;
            Transform t = d.transform;
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_lChildren.Add(t);
            }
            map[s] = d;
            map[src] = t;
            lObjects.Add(d);
            foreach (Component c in s.m_lComponents)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                n.m_GameObject = d;
                d.m_lComponents.Add(n);
                map[c] = n;
                lComps.Add(c);
            }
            foreach (Transform child in src.m_lChildren)
            {
                CopyNode(child, t, map, lObjects, lComps);
            }
        }

        // 复制组件自己的全部实例字段（公有和私有，沿继承链到引擎基类为止）
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones too. A reference
                // to a class instance other than an array or List<T> is shared with the source.
                // Unity copies only serialized fields: public or [SerializeField] fields of
                // serializable types. It gives a [Serializable] class field its own copy and
                // leaves non-serialized fields at their defaults in the clone.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            Behaviour b = src as Behaviour;
            if (b != null)
            {
                ((Behaviour)dst).m_bEnabled = b.m_bEnabled;
            }
        }

        // 树内的引用指向副本；数组和 List<T> 复制成新集合
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null)
            {
                return null;
            }
            object m;
            if (v is Object)
            {
                return map.TryGetValue(v, out m) ? m : v;
            }
            Array a = v as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                Type e = a.GetType().GetElementType();
                if (a.Rank == 1 && !e.IsValueType && e != typeof(string))
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        n.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                }
                return n;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)v)
                {
                    n.Add(CopyValue(o, map));
                }
                return n;
            }
            return v;
        }

        // 帧末生效
        public static void Destroy(Object obj)
        {
            if (!obj || obj.m_bPendingDestroy)
            {
                return;
            }
            obj.m_bPendingDestroy = true;
            Engine.s_lPendingDestroy.Add(obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.s_lObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                // Only components are collected, so a GameObject type finds nothing here. Unity's
                // FindObjectsOfType(typeof(GameObject)) returns the active GameObjects.
                foreach (Component c in go.m_lComponents)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        list.Add(c);
                    }
                }
            }
            return list.ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
