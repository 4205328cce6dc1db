// Stand-ins for iTween (shake, pause, speed: inert) and iTweenPath (named paths, with this project's item ids per node).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        easeInOutQuad
    }

    // 只是屏幕抖动，不留下位移
    public static void ShakePosition(GameObject target, Hashtable args)
    {
    }

    /// <summary>
    /// Pause and SetSpeed are empty too; iTween would pause or retime the tweens on the target, and
    /// its ShakePosition shakes it.
    /// </summary>
    public static void Pause(GameObject target)
    {
    }

    public static void SetSpeed(GameObject target, float speed)
    {
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes;
    public List<int> itemIds;

    // 名字不分大小写，先注册的有效（同 iTween）
    private static Dictionary<string, iTweenPath> s_Paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

    void Awake()
    {
        if (!s_Paths.ContainsKey(pathName))
        {
            s_Paths.Add(pathName, this);
        }
    }

    static iTweenPath Lookup(string requestedName)
    {
        iTweenPath path;
        if (!s_Paths.TryGetValue(requestedName, out path))
        {
            Debug.Log("iTweenPath: no path named " + requestedName);
        }
        return path;
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path = Lookup(requestedName);
        return ReferenceEquals(path, null) ? null : path.nodes.ToArray();
    }

    // 本项目新增：每个节点的道具 id
    public static int[] GetItemIds(string requestedName)
    {
        iTweenPath path = Lookup(requestedName);
        return ReferenceEquals(path, null) ? null : path.itemIds.ToArray();
    }

    // 本项目新增：比赛结束时清空已注册的路径
    public static void Clear()
    {
        s_Paths.Clear();
    }
}
