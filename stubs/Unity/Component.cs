// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the lookups every component has,
// coroutines and print.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool eveille;
        internal bool demarre;
        internal bool activeEnvoye;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public bool TryGetComponent<T>(out T composant) { return go.TryGetComponent(out composant); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }

        /// <summary>The engine's own Awake for its components (an AudioSource's playOnAwake...).</summary>
        internal virtual void NaissanceMoteur() { }
    }

    public class Behaviour : Component
    {
        private bool active = true;

        public bool enabled
        {
            get { return active; }
            set
            {
                if (active == value) return;
                active = value;
                Moteur.ChangementEnabled(this);
            }
        }

        public bool isActiveAndEnabled { get { return active && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This method does not check whether the GameObject is inactive before passing the routine
        /// to Moteur.DemarrerCoroutine, unlike Unity, which refuses to start a coroutine on an
        /// inactive GameObject and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Moteur.DemarrerCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { Moteur.ArreterCoroutine(routine); }

        public void StopCoroutine(IEnumerator routine) { Moteur.ArreterCoroutine(this, routine); }

        public void StopAllCoroutines() { Moteur.ArreterCoroutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
    }
}
