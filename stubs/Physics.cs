// Stand-in for the Unity engine: the click, the camera's ray and axis-aligned box colliders.
using System;
using System.Linq;

namespace UnityEngine;

public static class Input
{
    public static Vector3 mousePosition => Engine.clickPoint;

    /// <summary>True during the one frame after the host's click.</summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && Engine.clicked;
}

public class Camera : Component
{
    public static Camera main =>
        GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    /// <summary>One screen unit is one world unit.</summary>
    public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = transform.position + new Vector3(point.x, point.y, 0) };
}

/// <summary>A ray along +z.</summary>
public struct Ray
{
    public Vector3 origin;
}

public struct RaycastHit
{
    public Transform transform;
}

/// <summary>A box of this size centred on its transform.</summary>
public class Collider : Component
{
    public Vector3 size;
}

/// <summary>A box of this size (x, y) centred on its transform.</summary>
public class Collider2D : Component
{
    public Vector3 size;

    /// <summary>The two boxes overlap, strictly, where they are now.</summary>
    public bool IsTouching(Collider2D other)
    {
        Vector3 a = transform.position, b = other.transform.position;
        return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
    }
}

public static class Physics
{
    /// <summary>The nearest Collider ahead of the ray within maxDistance whose x/y span holds the ray.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
        Collider nearest = Engine.Components<Collider>().Where(c => Holds(c, ray, maxDistance))
            .OrderBy(c => c.transform.position.z).FirstOrDefault();
        hit = new RaycastHit { transform = nearest?.transform };
        return nearest != null;
    }

    static bool Holds(Collider c, Ray ray, float maxDistance)
    {
        Vector3 p = c.transform.position;
        float distance = p.z - ray.origin.z;
        return distance >= 0 && distance <= maxDistance
            && Math.Abs(ray.origin.x - p.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - p.y) <= c.size.y / 2;
    }
}
