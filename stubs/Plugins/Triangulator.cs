// Stand-in for the Triangulator helper (ear-clipping triangulation of a simple polygon), written from its caller in src/ (EasyPolyDraw).
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    readonly Vector2[] p;

    public Triangulator(Vector2[] points) { p = points; }

    // Triangle indices into the points, each triangle wound like the polygon (either winding).
    public int[] Triangulate()
    {
        List<int> tris = new List<int>();
        List<int> left = new List<int>();
        float area = 0f;
        for (int i = 0; i < p.Length; i++)
        {
            left.Add(i);
            Vector2 a = p[i], b = p[(i + 1) % p.Length];
            area += a.x * b.y - b.x * a.y;
        }
        float sign = area < 0f ? -1f : 1f;
        while (left.Count > 3)
        {
            int ear = -1;
            for (int i = 0; i < left.Count && ear < 0; i++)
                if (IsEar(left, i, sign)) ear = i;
            if (ear < 0) break;   // degenerate (self-touching or collinear) rest: stop
            int n = left.Count;
            tris.Add(left[(ear + n - 1) % n]); tris.Add(left[ear]); tris.Add(left[(ear + 1) % n]);
            left.RemoveAt(ear);
        }
        if (left.Count == 3) tris.AddRange(left);
        return tris.ToArray();
    }

    static float Cross(Vector2 a, Vector2 b, Vector2 c) { return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x); }

    // Corner i is convex and no other remaining point lies in its triangle.
    bool IsEar(List<int> left, int i, float sign)
    {
        int n = left.Count;
        int ia = left[(i + n - 1) % n], ib = left[i], ic = left[(i + 1) % n];
        Vector2 a = p[ia], b = p[ib], c = p[ic];
        if (sign * Cross(a, b, c) <= 0f) return false;
        foreach (int j in left)
        {
            if (j == ia || j == ib || j == ic) continue;
            Vector2 q = p[j];
            if (sign * Cross(a, b, q) >= 0f && sign * Cross(b, c, q) >= 0f && sign * Cross(c, a, q) >= 0f) return false;
        }
        return true;
    }
}
