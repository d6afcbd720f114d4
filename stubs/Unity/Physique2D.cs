// Stand-in for Unity's 2D and 3D physics, plainly: box and circle colliders (others as boxes) have
// world bounds from their transform, offset and size; each physics step moves the rigidbodies by their
// velocity (or MovePosition), then sends OnTriggerEnter/Stay/Exit (when either collider is a trigger)
// or OnCollisionEnter/Stay/Exit to both objects of each overlapping pair of which one at least moves
// with a rigidbody (or a CharacterController), skipping disabled colliders, inactive objects and
// ignored layers. No gravity, rotation, friction or contact solving.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    #region 2D
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector3 Taille() { return Vector3.one; }

        internal void Limites(out Vector3 min, out Vector3 max) { Physics2D.Boite(transform, offset, Taille(), out min, out max); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector3 Taille() { return new Vector3(size.x, size.y, 0f); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector3 Taille() { return new Vector3(2f * radius, 2f * radius, 0f); }
    }

    /// <summary>
    /// Takes the box from size and ignores any polygon points, unlike Unity, which collides along
    /// the polygon's outline.
    /// </summary>
    public class PolygonCollider2D : BoxCollider2D { }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        internal Vector2? destination;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        public void MovePosition(Vector2 position) { destination = position; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }

        internal void Deplacer(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            Vector2 depart = position;
            Vector2 arrivee = destination ?? depart + velocity * dt;
            destination = null;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) arrivee.x = depart.x;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) arrivee.y = depart.y;
            position = arrivee;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.GetComponentInParent<Rigidbody2D>(); } }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> ignores = new HashSet<(int, int)>();
        private static readonly Dictionary<(Component, Component), bool> contacts2D = new Dictionary<(Component, Component), bool>();
        private static readonly Dictionary<(Component, Component), bool> contacts3D = new Dictionary<(Component, Component), bool>();

        /// <summary>
        /// The same layer pairs are skipped for 3D colliders too, unlike Unity, where
        /// Physics2D.IgnoreLayerCollision affects 2D colliders only.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignores.Add((layer1, layer2)); ignores.Add((layer2, layer1)); }
            else { ignores.Remove((layer1, layer2)); ignores.Remove((layer2, layer1)); }
        }

        /// <summary>The first collider (not on the Ignore Raycast layer) that overlaps the area between the two corners.</summary>
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB)
        {
            Vector3 min = new Vector3(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector3 max = new Vector3(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            foreach (Collider2D c in Actifs<Collider2D>().Where(c => c.gameObject.layer != 2))
            {
                c.Limites(out Vector3 cmin, out Vector3 cmax);
                if (Chevauche(min, max, cmin, cmax, false)) return c;
            }
            return null;
        }

        /// <summary>World bounds of a collider's box: its transform, scale, offset and size (no rotation).</summary>
        internal static void Boite(Transform transform, Vector3 decalage, Vector3 taille, out Vector3 min, out Vector3 max)
        {
            // Rotation is ignored, so a rotated collider keeps an axis-aligned box, unlike Unity,
            // whose colliders turn with their transform.
            Vector3 e = transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale(e, decalage);
            Vector3 t = Vector3.Scale(new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)), taille) / 2f;
            min = centre - t;
            max = centre + t;
        }

        internal static List<T> Actifs<T>() where T : Behaviour
        {
            return Moteur.ObjetsEnScene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).Where(c => c.enabled).ToList();
        }

        private static bool Chevauche(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, bool z)
        {
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y
                && (!z || (amin.z <= bmax.z && bmin.z <= amax.z));
        }

        internal static void Etape()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D rb in Moteur.ObjetsEnScene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList()) rb.Deplacer(dt);
            foreach (Rigidbody rb in Moteur.ObjetsEnScene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList()) rb.Deplacer(dt);

            List<Collider2D> c2 = Actifs<Collider2D>();
            Contacts(c2.Cast<Behaviour>().ToList(), contacts2D, "2D", false,
                (a, b) => { ((Collider2D)a).Limites(out Vector3 x, out Vector3 y); ((Collider2D)b).Limites(out Vector3 u, out Vector3 v); return Chevauche(x, y, u, v, false); },
                c => ((Collider2D)c).isTrigger);
            List<Collider> c3 = Actifs<Collider>();
            Contacts(c3.Cast<Behaviour>().ToList(), contacts3D, "", true,
                (a, b) => { ((Collider)a).Limites(out Vector3 x, out Vector3 y); ((Collider)b).Limites(out Vector3 u, out Vector3 v); return Chevauche(x, y, u, v, true); },
                c => ((Collider)c).isTrigger);
        }

        private static void Contacts(List<Behaviour> colliders, Dictionary<(Component, Component), bool> contacts, string suffixe, bool z,
            Func<Behaviour, Behaviour, bool> chevauchent, Func<Behaviour, bool> declencheur)
        {
            HashSet<(Component, Component)> presents = new HashSet<(Component, Component)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Behaviour a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || ignores.Contains((a.gameObject.layer, b.gameObject.layer)) || MemeCorps(a, b)) continue;
                    if (!chevauchent(a, b) || (Corps(a) == null && Corps(b) == null)) continue;
                    presents.Add((a, b));
                    bool trigger = declencheur(a) || declencheur(b);
                    string phase = contacts.ContainsKey((a, b)) ? "Stay" : "Enter";
                    contacts[(a, b)] = trigger;
                    Envoyer(a, b, trigger, phase, suffixe);
                }
            }
            foreach (KeyValuePair<(Component, Component), bool> fin in contacts.Where(p => !presents.Contains(p.Key)).ToList())
            {
                contacts.Remove(fin.Key);
                Envoyer(fin.Key.Item1, fin.Key.Item2, fin.Value, "Exit", suffixe);
            }
        }

        /// <summary>The rigidbody a collider moves with; two colliders without one never touch, as in Unity.</summary>
        private static Component Corps(Component c)
        {
            return (Component)c.GetComponentInParent<Rigidbody2D>() ?? (Component)c.GetComponentInParent<Rigidbody>() ?? c.GetComponent<CharacterController>();
        }

        /// <summary>Colliders attached to one rigidbody do not touch each other.</summary>
        private static bool MemeCorps(Component a, Component b)
        {
            Component ra = (Component)a.GetComponentInParent<Rigidbody2D>() ?? a.GetComponentInParent<Rigidbody>();
            return ra != null && ra == ((Component)b.GetComponentInParent<Rigidbody2D>() ?? b.GetComponentInParent<Rigidbody>());
        }

        private static void Envoyer(Component a, Component b, bool trigger, string phase, string suffixe)
        {
            Message(a, b, trigger, phase, suffixe);
            Message(b, a, trigger, phase, suffixe);
        }

        private static void Message(Component recoit, Component autre, bool trigger, string phase, string suffixe)
        {
            if (recoit.detruit || !recoit.gameObject.activeInHierarchy) return;
            object argument;
            if (trigger) argument = autre;
            else if (suffixe == "2D") argument = new Collision2D { collider = (Collider2D)autre, otherCollider = (Collider2D)recoit };
            else argument = new Collision { collider = (Collider)autre };
            string nom = "On" + (trigger ? "Trigger" : "Collision") + phase + suffixe;
            // Messages go only to scripts on the collider's own object, unlike Unity, which also
            // sends them to the object of the rigidbody the collider is attached to.
            foreach (MonoBehaviour mb in recoit.gameObject.composants.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.detruit) Moteur.Message(mb, nom, argument);
            }
        }

        internal static void Reinitialiser()
        {
            ignores.Clear();
            contacts2D.Clear();
            contacts3D.Clear();
        }
    }
    #endregion

    #region 3D
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 Taille() { return Vector3.one; }

        internal void Limites(out Vector3 min, out Vector3 max) { Physics2D.Boite(transform, center, Taille(), out min, out max); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Taille() { return size; }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Taille() { return new Vector3(2f * radius, height, 2f * radius); }

        /// <summary>True when the controller stands on (overlaps) another solid collider.</summary>
        public bool isGrounded
        {
            get
            {
                // Grounded means the controller's box overlaps any solid collider on any side,
                // unlike Unity, which reports whether the last Move touched something below.
                Limites(out Vector3 min, out Vector3 max);
                return Physics2D.Actifs<Collider>().Any(c => c != this && !c.isTrigger && c.gameObject != gameObject && Chevauche(c, min, max));
            }
        }

        private static bool Chevauche(Collider c, Vector3 min, Vector3 max)
        {
            c.Limites(out Vector3 cmin, out Vector3 cmax);
            return min.x <= cmax.x && cmin.x <= max.x && min.y <= cmax.y && cmin.y <= max.y && min.z <= cmax.z && cmin.z <= max.z;
        }

        /// <summary>
        /// Moves by the whole motion with no collision or sliding and returns nothing, unlike
        /// Unity, which stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            // Acceleration is treated like Impulse here (divided by mass, not scaled by the step)
            // and VelocityChange is divided by mass, unlike Unity, where Acceleration is scaled by
            // the step without mass and VelocityChange ignores mass.
            velocity += force / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1f);
        }

        /// <summary>
        /// No gravity is added, unlike Unity, where a non-kinematic Rigidbody uses gravity by
        /// default.
        /// </summary>
        internal void Deplacer(float dt) { if (!isKinematic) transform.position += velocity * dt; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
    #endregion
}

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// Collides as one box from size, unlike Unity, which builds shapes from the tilemap's tiles.
    /// </summary>
    public class TilemapCollider2D : BoxCollider2D { }
}
