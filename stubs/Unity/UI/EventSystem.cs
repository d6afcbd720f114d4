// Stand-in for the UI package's EventSystem (UnityEngine.EventSystems): the current one (the first enabled)
// and the selected object. Moving the selection is left to the scripts and the host.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systemes = new List<EventSystem>();

        [SerializeField] private GameObject m_FirstSelected;
        private GameObject selection;

        /// <summary>The first enabled EventSystem; setting it puts it first (null forgets them all, for Moteur.Reinitialiser).</summary>
        public static EventSystem current
        {
            get { return systemes.Count > 0 ? systemes[0] : null; }
            set
            {
                if (value == null) { systemes.Clear(); return; }
                systemes.Remove(value);
                systemes.Insert(0, value);
            }
        }

        public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }

        public GameObject currentSelectedGameObject { get { return selection; } }

        public void SetSelectedGameObject(GameObject selected) { selection = selected; }

        /// <summary>Host's part: the Submit key: the selected object's Button clicks if it is active and enabled
        /// (an exception from the game's code is logged into Moteur.Erreurs, as the event system does).</summary>
        public void Valider()
        {
            Button bouton = selection == null ? null : selection.GetComponent<Button>();
            if (bouton == null) return;
            try { bouton.Appuyer(); }
            catch (Exception e) { Moteur.Signaler(e); }
        }

        private void OnEnable() { systemes.Add(this); }

        private void OnDisable() { systemes.Remove(this); }
    }
}
