// Stand-in for Unity's physics: bodies move by their velocity, boxes overlap along the axes
// (rotation and scale ignored), and overlaps send trigger and collision messages. No gravity, no
// collision response, no layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Vector3 _center, Vector3 _halfExtents)
        {
            Vector3 d = transform.position + center - _center;
            return System.Math.Abs(d.x) < size.x / 2 + _halfExtents.x
                && System.Math.Abs(d.y) < size.y / 2 + _halfExtents.y
                && System.Math.Abs(d.z) < size.z / 2 + _halfExtents.z;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>True when the box overlaps any active BoxCollider's box.</summary>
        public static bool CheckBox(Vector3 _center, Vector3 _halfExtents)
        {
            return All<BoxCollider>().Exists(x => x.Overlaps(_center, _halfExtents));
        }

        /// <summary>
        /// Orientation and layer mask are ignored, so every box is tested unrotated against
        /// colliders on all layers; Unity rotates the box and filters by layer.
        /// </summary>
        public static bool CheckBox(Vector3 _center, Vector3 _halfExtents, Quaternion _orientation, int _layerMask)
        {
            return CheckBox(_center, _halfExtents);
        }

        static List<T> All<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components.FindAll(x => x is T).ConvertAll(x => (T)x));
                }
            }
            return list;
        }

        /// <summary>The body a collider belongs to: on its GameObject or the nearest parent.</summary>
        static Rigidbody Body(Collider _collider)
        {
            for (Transform t = _collider.transform; t; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body)
                {
                    return body;
                }
            }
            return null;
        }

        /// <summary>One fixed step: moves the bodies, then sends Enter, Stay and Exit.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in All<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.transform.position = body.transform.position + body.velocity * Time.fixedDeltaTime;
                }
            }
            List<BoxCollider> boxes = All<BoxCollider>();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Rigidbody bodyA = Body(a), bodyB = Body(b);
                    // Collision messages go out even when both bodies are kinematic or one side
                    // has no body, unlike Unity, which needs a non-kinematic Rigidbody on one side
                    // for OnCollision messages.
                    if ((bodyA || bodyB) && bodyA != bodyB && a.Overlaps(b.transform.position + b.center, b.size / 2))
                    {
                        now.Add((a, b));
                        Message(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
                    }
                }
            }
            foreach (var pair in contacts)
            {
                if (!now.Contains(pair))
                {
                    Message(pair.Item1, pair.Item2, "Exit");
                }
            }
            contacts = now;
        }

        static void Message(Collider _a, Collider _b, string _phase)
        {
            if (_a.isTrigger || _b.isTrigger)
            {
                Engine.Send(_a.gameObject, "OnTrigger" + _phase, _b);
                Engine.Send(_b.gameObject, "OnTrigger" + _phase, _a);
            }
            else
            {
                Engine.Send(_a.gameObject, "OnCollision" + _phase, new Collision { collider = _b });
                Engine.Send(_b.gameObject, "OnCollision" + _phase, new Collision { collider = _a });
            }
        }
    }
}
