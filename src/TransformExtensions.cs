using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Sets the height of the world position.
    /// </summary>
    public static void SetY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }
}
