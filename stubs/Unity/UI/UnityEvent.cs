// Stand-in for UnityEngine.Events.UnityEvent: the persistent calls set in the editor (a target object and a
// method name, with an optional argument; Instantiate points their target at the copy, as Unity does).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<AppelPersistant> m_PersistentCalls = new List<AppelPersistant>();
        public void Invoke()
        {
            foreach (AppelPersistant appel in m_PersistentCalls.ToArray()) appel.Appeler();
        }

        /// <summary>Host's part: a persistent call as the editor sets one (a scene or a prefab), e.g.
        /// (selectionFichier, "SelectionPartie", 1); the method may be private and takes 0 or 1 argument.</summary>
        public void AjouterAppelPersistant(Object cible, string methode, object argument = null)
        {
            m_PersistentCalls.Add(new AppelPersistant { cible = cible, methode = methode, argument = argument });
        }
    }

    [Serializable]
    internal sealed class AppelPersistant
    {
        public Object cible;
        public string methode;
        public object argument;

        internal void Appeler()
        {
            if (cible == null) return;
            object[] arguments = argument == null ? new object[0] : new[] { argument };
            for (Type t = cible.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methode && x.GetParameters().Length == arguments.Length);
                if (m == null) continue;
                try { m.Invoke(cible, arguments); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }
    }
}
