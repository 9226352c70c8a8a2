// Stand-in for the Unity engine: box physics (raycasts, overlaps, contacts, bodies, character controller).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct LayerMask
{
    // The project's layers.
    private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "Hand" };
    public int value;

    public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    public static implicit operator int(LayerMask mask) => mask.value;
}

public enum QueryTriggerInteraction { Ignore, Collide }

public struct RaycastHit
{
    public Transform transform;
    public Vector3 normal;
}

public class Collision
{
    public GameObject gameObject;
}

// A box: rotation and scale are left out, as the blocks only turn about y by quarters.
public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
    internal Vector3 size = new Vector3(1, 1, 1);
    internal (Vector3 min, Vector3 max) Bounds() => (transform.position - size / 2, transform.position + size / 2);
}

public class BoxCollider : Collider
{
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool useGravity = true;
    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
}

public class CharacterController : Collider
{
    public bool isGrounded;

    // Moves axis by axis; an axis that would run into a solid collider is left out.
    public void Move(Vector3 motion)
    {
        if (!enabled) return;
        isGrounded = false;
        for (int axis = 0; axis < 3; axis++)
        {
            Vector3 step = default;
            step[axis] = motion[axis];
            transform.position += step;
            if (Physics.Touching(this).Any(c => !c.isTrigger))
            {
                transform.position -= step;
                isGrounded |= axis == 1 && motion.y < 0;
            }
        }
    }
}

public static class Physics
{
    private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
    private static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

    private static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
        a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

    internal static IEnumerable<Collider> Touching(Collider body)
    {
        var bounds = body.Bounds();
        return Colliders().Where(c => c.gameObject != body.gameObject && Overlap(c.Bounds(), bounds));
    }

    public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) =>
        Colliders().Where(c => Overlap(c.Bounds(), (center - halfExtents, center + halfExtents))).ToArray();

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        hit = default;
        foreach (Collider collider in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)))
        {
            var (min, max) = collider.Bounds();
            float enter = 0, exit = maxDistance;
            int face = -1;
            for (int i = 0; i < 3; i++)
            {
                // The direction is not normalized here, so distances are counted in lengths of it;
                // Unity normalizes the direction.
                float near = (min[i] - origin[i]) / direction[i], far = (max[i] - origin[i]) / direction[i];
                if (float.IsNaN(near) || float.IsNaN(far)) near = far = float.NegativeInfinity;
                if (near > far) (near, far) = (far, near);
                if (near > enter) (enter, face) = (near, i);
                exit = MathF.Min(exit, far);
            }
            // A ray that starts inside a collider does not hit it, as in Unity.
            if (face < 0 || enter > exit) continue;
            maxDistance = enter;
            hit = new RaycastHit { transform = collider.transform };
            hit.normal[face] = -MathF.Sign(direction[face]);
        }
        return hit.transform is not null;
    }

    // Moves the bodies, then sends the contact messages.
    internal static void Step()
    {
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
        {
            if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
            // Bodies move by their velocity alone and pass through colliders here; Unity's solver
            // stops them.
            body.transform.position += body.velocity * Time.deltaTime;
        }
        var now = new HashSet<(Collider, Collider)>();
        foreach (Collider body in Colliders().Where(c => c is CharacterController || c.GetComponent<Rigidbody>() != null))
            foreach (Collider other in Touching(body))
                if (!now.Contains((other, body))) now.Add((body, other));
        foreach (var (a, b) in now.Concat(contacts.Except(now)))
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // OnCollisionStay and OnCollisionExit are never sent here, while Unity sends both.
            string message = !now.Contains((a, b)) ? trigger ? "OnTriggerExit" : null : trigger ? contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter" : contacts.Contains((a, b)) ? null : "OnCollisionEnter";
            Send(a, b, message, trigger);
            Send(b, a, message, trigger);
        }
        contacts = now;
    }

    private static void Send(Collider to, Collider other, string message, bool trigger)
    {
        if (message == null || to.destroyed) return;
        foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>())
            behaviour.Send(message, trigger ? other : new Collision { gameObject = other.gameObject });
    }
}
