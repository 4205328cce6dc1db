// Path smoother (Scene.Create smooths the iTween paths with it).
using UnityEngine;

public static class PathHelper
{
    /// <summary>
    /// Smooths the nodes into a closed Catmull-Rom loop with n points per segment; the last node
    /// joins back to the first, and point k * n is node k. Rivals and cars wrap from the last
    /// point to point 0, so the first node must not be repeated at the end.
    /// </summary>
    public static Vector3[] PathList(Vector3[] nodes, int n)
    {
        int nCount = nodes.Length;
        Vector3[] path = new Vector3[nCount * n];

        for (int i = 0; i < nCount; i++)
        {
            Vector3 p0 = nodes[(i - 1 + nCount) % nCount];
            Vector3 p1 = nodes[i];
            Vector3 p2 = nodes[(i + 1) % nCount];
            Vector3 p3 = nodes[(i + 2) % nCount];

            for (int j = 0; j < n; j++)
            {
                path[i * n + j] = CatmullRom(p0, p1, p2, p3, (float)j / n);
            }
        }
        return path;
    }

    // 均匀 Catmull-Rom：t = 0 在 p1，t = 1 在 p2
    private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return (p1 * 2f
            + (p2 - p0) * t
            + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2
            + (p3 - p0 + p1 * 3f - p2 * 3f) * t3) * 0.5f;
    }
}
