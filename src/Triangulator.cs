/*
 * Splits a simple polygon into triangles by ear clipping. Triangulate orders the vertex indices by
 * the sign of Area, then repeatedly tests three neighbouring vertices with Snip, records each
 * valid ear as three indices and removes its middle vertex until two remain. Snip relies on
 * InsideTriangle to reject ears that contain another vertex.
 */
using System.Collections.Generic;
using UnityEngine;

//<summary>
//Forms a polygon mesh using triangulation.
//</summary>
internal class Triangulator
{
    private List<Vector2> mPoints = new List<Vector2>();

    public Triangulator(Vector2[] points)
    {
        mPoints = new List<Vector2>(points);
    }

    /// <summary>
    /// Assuming clockwise vertex layout.
    /// </summary>
    public int[] Triangulate()
    {
        List<int> indices = new List<int>();

        int n = mPoints.Count;
        if (n < 3)
            return indices.ToArray();
                
        int[] V = new int[n];

        // A positive signed area keeps the input order; otherwise the order is reversed so ears
        // are always tested with the same winding.
        if (Area() > 0)
        {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else
        {
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        int nv = n;

        // If 2·nv tries pass without clipping an ear, the polygon cannot be finished and the
        // triangles found so far are returned unreversed.
        int count = 2 * nv;
        for (int m = 0, v = nv - 1; nv > 2; )
        {
            if ((count--) <= 0)
                return indices.ToArray();

            int u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;

            int w = v + 1;
            if (nv <= w)
                w = 0;

            // Unit square (0,0),(1,0),(1,1),(0,1): Area is 1, the first ear is (3,0,1), vertex 0
            // is removed, then (1,2,3) is clipped.
            if (Snip(u, v, w, nv, V))
            {
                int a, b, c, s, t;

                a = V[u];
                b = V[v];
                c = V[w];

                indices.Add(a);
                indices.Add(b);
                indices.Add(c);

                m++;

                // Shifts later entries left to drop the ear's middle vertex from V.
                for (s = v, t = v + 1; t < nv; s++, t++)
                    V[s] = V[t];
                nv--;

                count = 2 * nv;
            }
        }

        // Reversing flips the winding: the square above returns 3,2,1,1,0,3.
        indices.Reverse();
        return indices.ToArray();
    }

    /// <summary>
    /// Shoelace formula: half the sum of cross products of consecutive vertices, positive for
    /// counterclockwise order in y-up axes.
    /// </summary>
    private float Area()
    {
        int n = mPoints.Count;

        float A = 0.0f;

        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = mPoints[p];
            Vector2 qval = mPoints[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    private bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;

        Vector2 A = mPoints[V[u]];
        Vector2 B = mPoints[V[v]];
        Vector2 C = mPoints[V[w]];

        // Rejects corners whose cross product is below Mathf.Epsilon, which covers reflex and
        // collinear ones.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;

        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;

            Vector2 P = mPoints[V[p]];

            if (InsideTriangle(A, B, C, P))
                return false;
        }

        return true;
    }

    private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // Uses >= 0 so a point on an edge counts as inside and blocks the ear.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
