using UnityEngine;

public static class Vector
{
    public static Vector3 Vector3Zero = Vector3.zero;

    /// <summary>
    /// "No position": a value no real position takes.
    /// </summary>
    public static Vector3 Vector3Null = new Vector3(float.MinValue, float.MinValue, float.MinValue);
}
