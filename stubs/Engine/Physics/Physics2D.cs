// Stand-in of Unity's 2D physics for UI objects: box triggers between world rects and OnTriggerEnter2D/Exit2D messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        static Collider2D()
        {
            Runtime.BeforeUpdate += Physics2D.Contacts;
            Runtime.Resetting += Physics2D.contacts.Clear;
        }

        // The RectTransform's rect (a plain transform is a point).
        internal virtual Rect World => transform is RectTransform rt ? rt.WorldRect : new Rect(transform.position.x, transform.position.y, 0, 0);
    }

    // A zero size (the default) takes the rect of the RectTransform; offset moves it.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public Vector2 offset;

        internal override Rect World
        {
            get
            {
                var s = transform.lossyScale;
                var r = size == Vector2.zero ? base.World : new Rect(transform.position.x - size.x * s.x / 2, transform.position.y - size.y * s.y / 2, size.x * s.x, size.y * s.y);
                return new Rect(r.x + offset.x * s.x, r.y + offset.y * s.y, r.width, r.height);
            }
        }
    }

    internal static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // Each frame: pairs of active colliders, at least one a trigger, whose rects start to overlap get OnTriggerEnter2D
        // on both objects; pairs that stop (also by a collider turned off, as Unity's callbacksOnDisable) get OnTriggerExit2D.
        internal static void Contacts()
        {
            var all = Runtime.AllActive().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.World.Overlaps(b.World))
                        now.Add(a.m_Id < b.m_Id ? (a, b) : (b, a));
                }
            foreach (var (a, b) in now)
                if (!contacts.Contains((a, b)))
                {
                    Physics.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Physics.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)))
                {
                    Physics.Send(a.gameObject, "OnTriggerExit2D", b);
                    Physics.Send(b.gameObject, "OnTriggerExit2D", a);
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }
}
