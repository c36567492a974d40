using UnityEngine;

/// <summary>
/// Shorthands for one axis of a transform's world position.
/// </summary>
public static class TransformExtensions
{
    public static float GetPositionX(this Transform transform)
    {
        return transform.position.x;
    }

    public static float GetPositionY(this Transform transform)
    {
        return transform.position.y;
    }

    public static float GetPositionZ(this Transform transform)
    {
        return transform.position.z;
    }
}
