// Stand-in for Unity's UnityEngine.Object: names, the destroyed-is-null rule, Destroy, Instantiate,
// DontDestroyOnLoad and the Find calls that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool detruit;
        private string nom = "";

        public virtual string name { get { return nom; } set { nom = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNul = a is null || a.detruit;
            bool bNul = b is null || b.detruit;
            if (aNul || bNul) return aNul && bNul;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.detruit; }

        public override bool Equals(object autre) { return autre is Object o ? this == o : (autre == null && detruit); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Gives the type name without its namespace, as in "Player (GameObject)", unlike Unity,
        /// which prints the full name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Moteur.Detruire(obj, 0f); }

        public static void Destroy(Object obj, float t) { Moteur.Detruire(obj, t); }

        /// <summary>
        /// Marks the root of the given object's hierarchy as kept, so a child object keeps its
        /// whole hierarchy, unlike Unity, which keeps only root GameObjects and warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.transform.root.gameObject.conserve = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Moteur.Instancier(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Moteur.Instancier(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Moteur.Instancier(original, position, rotation, parent);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Moteur.Instancier(original, null, null, parent);
        }

        public static T FindObjectOfType<T>() where T : Object { return Trouver<T>().FirstOrDefault(); }

        public static T FindFirstObjectByType<T>() where T : Object { return Trouver<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object { return Trouver<T>(includeInactive).ToArray(); }

        private static IEnumerable<T> Trouver<T>(bool inactifs = false) where T : Object
        {
            foreach (GameObject go in Moteur.ObjetsEnScene().Where(g => inactifs || g.activeInHierarchy))
            {
                if (go is T g) yield return g;
                foreach (Component c in go.composants.ToArray())
                {
                    if (c is T t) yield return t;
                }
            }
        }
    }
}
