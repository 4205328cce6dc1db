// Stand-in for UnityEngine.Resources.Load: reads the placeholder Resources/<path>.txt beside the build into a prefab tree that is not in the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, GameObject> s_Cache = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject prefab;
            if (!s_Cache.TryGetValue(path, out prefab))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                // Only a GameObject tree described in a .txt file can come back here. Unity's
                // Resources.Load also returns other assets from a Resources folder, such as
                // textures, audio clips and TextAssets.
                prefab = File.Exists(file) ? Parse(path, File.ReadAllLines(file)) : null;
                s_Cache[path] = prefab;
            }
            return prefab;
        }

        internal static void Reset()
        {
            s_Cache.Clear();
        }

        // 一行一个节点，两个空格缩进一级：<name> [Component ...] [key=value ...]
        static GameObject Parse(string path, string[] lines)
        {
            List<GameObject> stack = new List<GameObject>();
            Engine.s_nNoScene++;
            try
            {
                foreach (string line in lines)
                {
                    string text = line.Trim();
                    if (text.Length == 0 || text.StartsWith("#"))
                    {
                        continue;
                    }
                    int nDepth = (line.Length - line.TrimStart(' ').Length) / 2;
                    if (nDepth > stack.Count || (nDepth == 0 && stack.Count > 0))
                    {
                        throw new FormatException("Resources/" + path + ".txt: bad indentation: " + line);
                    }
                    string[] tokens = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    GameObject go = new GameObject(tokens[0]);
                    if (nDepth > 0)
                    {
                        Transform parent = stack[nDepth - 1].transform;
                        go.transform.m_Parent = parent;
                        parent.m_lChildren.Add(go.transform);
                    }
                    stack.RemoveRange(nDepth, stack.Count - nDepth);
                    stack.Add(go);
                    for (int i = 1; i < tokens.Length; i++)
                    {
                        if (tokens[i].IndexOf('=') < 0)
                        {
                            go.AddComponent(tokens[i]);
                        }
                    }
                    for (int i = 1; i < tokens.Length; i++)
                    {
                        int eq = tokens[i].IndexOf('=');
                        if (eq >= 0)
                        {
                            SetKey(path, go, tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1));
                        }
                    }
                }
            }
            finally
            {
                Engine.s_nNoScene--;
            }
            return stack.Count > 0 ? stack[0] : null;
        }

        static void SetKey(string path, GameObject go, string key, string value)
        {
            switch (key)
            {
                case "layer":
                    go.layer = int.Parse(value, CultureInfo.InvariantCulture);
                    return;
                case "active":
                    go.m_bActive = (bool)Convert(value, typeof(bool));
                    return;
                case "pos":
                    go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3));
                    return;
                case "rot":
                    go.transform.localEulerAngles = (Vector3)Convert(value, typeof(Vector3));
                    return;
                case "scale":
                    go.transform.localScale = (Vector3)Convert(value, typeof(Vector3));
                    return;
            }
            int dot = key.IndexOf('.');
            Component c = dot > 0 ? go.GetComponent(key.Substring(0, dot)) : null;
            if (c == null)
            {
                throw new FormatException("Resources/" + path + ".txt: no component for key " + key + " on " + go.name);
            }
            string member = key.Substring(dot + 1);
            FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public);
            if (f != null)
            {
                f.SetValue(c, Convert(value, f.FieldType));
                return;
            }
            PropertyInfo p = c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            if (p == null)
            {
                throw new FormatException("Resources/" + path + ".txt: no public member " + key + " on " + go.name);
            }
            p.SetValue(c, Convert(value, p.PropertyType));
        }

        // int、float、bool、string、Vector3、Vector2，以及它们用 ; 分隔的数组或 List<T>
        static object Convert(string s, Type type)
        {
            bool bList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || bList)
            {
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] parts = s.Length == 0 ? new string[0] : s.Split(';');
                Array a = Array.CreateInstance(e, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    a.SetValue(Convert(parts[i], e), i);
                }
                if (!bList)
                {
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in a)
                {
                    list.Add(o);
                }
                return list;
            }
            if (type == typeof(string))
            {
                return s;
            }
            if (type == typeof(bool))
            {
                return s == "1" || s.ToLowerInvariant() == "true";
            }
            if (type == typeof(int))
            {
                return int.Parse(s, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return float.Parse(s, CultureInfo.InvariantCulture);
            }
            string[] v = s.Split(',');
            if (type == typeof(Vector3))
            {
                return new Vector3(Float(v[0]), Float(v[1]), Float(v[2]));
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(Float(v[0]), Float(v[1]));
            }
            throw new NotSupportedException("placeholder value of type " + type.Name);
        }

        static float Float(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
