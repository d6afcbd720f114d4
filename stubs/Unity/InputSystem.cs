// Stand-in for the Input System package: a PlayerInput sends On<Action> to the components of its
// GameObject when the host fires that action (before the frame's Update, as the package does).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        private static readonly List<string> actions = new List<string>();

        /// <summary>Host's part: fires an action (Action, Saut, Pause...) in the next frame.</summary>
        public static void Declencher(string action) { actions.Add(action); }

        internal static void Distribuer()
        {
            List<string> liste = actions.ToList();
            actions.Clear();
            foreach (string action in liste)
            {
                foreach (PlayerInput pi in Object.FindObjectsOfType<PlayerInput>())
                {
                    if (!pi.detruit) pi.gameObject.SendMessage("On" + action, null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal static void Reinitialiser() { actions.Clear(); }
    }
}

namespace UnityEngine.InputSystem.Utilities { internal static class Espace { } }

namespace UnityEngine.InputSystem.EnhancedTouch { internal static class Espace { } }
