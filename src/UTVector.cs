/*
 * Extension helpers that convert between Vector2 and Vector3 and do scaling, componentwise
 * addition and componentwise division.
 */
using UnityEngine;

public static class UTVector {
    public static Vector2 ToVector2(this Vector3 v)
    {
        Vector2 result = new Vector2(v.x, v.y);
        return result;
    }

    public static Vector3 ToVector3(this Vector2 v)
    {
        // The z component is set to 1, not 0.
        Vector3 result = new Vector3(v.x, v.y, 1f);
        return result;
    }

    public static Vector2 Scale(this Vector2 v, float scale)
    {
        Vector2 s = new Vector2(v.x * scale, v.y * scale);
        return s;
    }

    public static Vector3 Scale(this Vector3 v, float scale)
    {
        Vector3 s = new Vector3(v.x * scale, v.y * scale, v.z * scale);
        return s;
    }

    public static Vector3 Add(this Vector3 v0, Vector2 v1)
    {
        // Vector3 is a struct passed by value, so the caller's vector is unchanged and z keeps
        // v0's value.
        v0.x += v1.x;
        v0.y += v1.y;

        return v0;
    }

    public static Vector2 Add(this Vector2 v0, Vector3 v1)
    {
        v0.x += v1.x;
        v0.y += v1.y;

        return v0;
    }

    /// <summary>
    /// Float division does not throw, so a zero component in v1 gives infinity or NaN. For example
    /// (4,9) divided by (2,3) gives (2,3).
    /// </summary>
    public static Vector2 Divide(this Vector2 v0, Vector2 v1)
    {
        v0.x /= v1.x;
        v0.y /= v1.y;

        return v0;
    }
}
