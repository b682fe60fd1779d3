// Stand-in for Unity's physics: box colliders as axis-aligned boxes for rays, triggers and mouse
// clicks, and a Rigidbody that only keeps its gravity flag. Nothing falls or collides.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component { }

public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;
    public bool isTrigger;

    private Vector3 Min => transform.position + center - size * 0.5f;
    private Vector3 Max => transform.position + center + size * 0.5f;

    internal bool Overlaps(BoxCollider other)
    {
        Vector3 min = Min, max = Max, otherMin = other.Min, otherMax = other.Max;
        for (int i = 0; i < 3; i++)
        {
            if (min[i] >= otherMax[i] || otherMin[i] >= max[i]) return false;
        }
        return true;
    }

    /// <summary>How far along the ray it enters the box, or -1 when it misses or starts inside.</summary>
    internal float Entry(Vector3 origin, Vector3 direction)
    {
        Vector3 min = Min, max = Max;
        float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            if (direction[i] == 0)
            {
                if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                continue;
            }
            float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
            enter = System.Math.Max(enter, System.Math.Min(a, b));
            exit = System.Math.Min(exit, System.Math.Max(a, b));
        }
        return enter > 0 && enter <= exit ? enter : -1;
    }
}

public class Rigidbody : Component
{
    public bool useGravity = true;
}

public struct RaycastHit
{
    public Collider collider { get; internal set; }
}

public static class Physics
{
    private static HashSet<(BoxCollider, BoxCollider)> touching = new();

    /// <summary>The nearest box the ray enters within maxDistance.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        float nearest = maxDistance;
        direction = direction * (1 / direction.magnitude);
        foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
        {
            float distance = box.Entry(origin, direction);
            if (distance >= 0 && distance <= nearest)
            {
                nearest = distance;
                hitInfo.collider = box;
            }
        }
        return !(hitInfo.collider is null);
    }

    /// <summary>Sends OnTriggerEnter and OnTriggerExit to both objects of each overlap that involves a trigger.</summary>
    internal static void Triggers()
    {
        BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
        var now = new HashSet<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < boxes.Length; i++)
        {
            for (int j = i + 1; j < boxes.Length; j++)
            {
                if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j])) now.Add((boxes[i], boxes[j]));
            }
        }
        foreach ((BoxCollider a, BoxCollider b) in now.Except(touching))
        {
            Tell(a, b, "OnTriggerEnter");
        }
        // A box that was destroyed or hidden meanwhile sends nothing.
        foreach ((BoxCollider a, BoxCollider b) in touching.Except(now).Where(p => boxes.Contains(p.Item1) && boxes.Contains(p.Item2)))
        {
            Tell(a, b, "OnTriggerExit");
        }
        touching = now;
    }

    private static void Tell(BoxCollider a, BoxCollider b, string message)
    {
        Engine.Send(a.gameObject, message, b);
        Engine.Send(b.gameObject, message, a);
    }

    /// <summary>The object whose box the first enabled camera looks at.</summary>
    internal static GameObject UnderMouse()
    {
        Camera camera = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
        if (camera is null || !Raycast(camera.transform.position, camera.transform.TransformDirection(Vector3.forward), out RaycastHit hit, float.PositiveInfinity))
        {
            return null;
        }
        return hit.collider.gameObject;
    }

    internal static void Reset() => touching.Clear();
}

public class Camera : Behaviour { }
