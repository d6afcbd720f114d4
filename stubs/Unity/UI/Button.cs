// Stand-in for the UI package's Selectable and Button (UnityEngine.UI): a Button holds its onClick event,
// which EventSystem.Valider (the host's Submit) or a direct onClick.Invoke() fires.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A click as Unity's Press does it: only on an active and enabled button.</summary>
        internal void Appuyer()
        {
            if (isActiveAndEnabled) m_OnClick.Invoke();
        }
    }
}
