// Stand-in for Unity's GameObject: components, active state, tag and layer, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> composants = new List<Component>();
        internal bool actif = true;
        internal bool estPrefab;
        internal bool conserve;
        private readonly Transform tr;

        /// <summary>
        /// A plain field in this stub, so any string is accepted; Unity's tag setter throws for a
        /// tag that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here; Unity only allows layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Moteur.Enregistrer(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = (Transform)AjouterComposant(rect ? typeof(RectTransform) : typeof(Transform), false);
            foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return actif; } }

        public bool activeInHierarchy
        {
            get { return actif && (tr.parent == null ? !estPrefab : tr.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool valeur)
        {
            if (actif == valeur) return;
            bool avant = activeInHierarchy;
            actif = valeur;
            Moteur.ChangementActivite(this, avant);
        }

        #region Composants
        public Component AddComponent(Type type) { return AjouterComposant(type, true); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AjouterComposant(Type type, bool eveiller)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            composants.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requis in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (requis != null && GetComponent(requis) == null) AjouterComposant(requis, eveiller);
                }
            }
            if (eveiller) Moteur.Naissance(c);
            return c;
        }

        public Component GetComponent(Type type) { return composants.FirstOrDefault(c => !c.detruit && type.IsInstanceOfType(c)); }

        public T GetComponent<T>() { return composants.Where(c => !c.detruit).OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return composants.Where(c => !c.detruit).OfType<T>().ToArray(); }

        public bool TryGetComponent<T>(out T composant)
        {
            composant = GetComponent<T>();
            return composant != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> liste = new List<T>();
            Parcourir(this, includeInactive, liste);
            return liste.ToArray();
        }

        private static void Parcourir<T>(GameObject go, bool inactifs, List<T> liste)
        {
            if (!inactifs && !go.activeInHierarchy && !go.estPrefabOuDedans) return;
            if (!inactifs && !go.actif) return;
            liste.AddRange(go.GetComponents<T>());
            foreach (Transform enfant in go.transform.enfants.ToArray()) Parcourir(enfant.gameObject, inactifs, liste);
        }

        internal bool estPrefabOuDedans { get { return tr.root.gameObject.estPrefab; } }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool recu = false;
            foreach (MonoBehaviour mb in composants.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.detruit && Moteur.Message(mb, methodName, value)) recu = true;
            }
            if (!recu && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
        #endregion

        #region Recherche
        public static GameObject Find(string name)
        {
            // Only the whole name is compared here, so a path such as "Parent/Child" finds
            // nothing, unlike Unity, where a slash makes Find follow the hierarchy.
            return Moteur.ObjetsEnScene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        #endregion
    }
}
