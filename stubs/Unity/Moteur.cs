// Stand-in for Unity's player loop, and the host's part of it: the object registry, the component
// messages (found by name, private ones too), coroutines, frames, Destroy, Instantiate and scene
// loading. Moteur's public members are the host's API (the example and the tests), not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Moteur
    {
        private const BindingFlags Tous = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> objets = new List<GameObject>();
        private static readonly List<GameObject> enAttente = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> aDetruire = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> differes = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<string> ordreScenes = new List<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodes = new Dictionary<(Type, string), MethodInfo>();
        private static int construction;
        private static double accumulateurFixe;
        internal static string sceneDemandee;

        /// <summary>Exceptions that the game's code threw inside a message or a coroutine (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Erreurs = new List<Exception>();

        /// <summary>Set by Application.Quit: the frame loop stops.</summary>
        public static bool Quitte { get; internal set; }

        #region API de l'hôte
        /// <summary>Resets the engine for a new run: no objects, time 0, no input, no scenes.</summary>
        public static void Reinitialiser()
        {
            foreach (GameObject go in objets) { go.detruit = true; foreach (Component c in go.composants) c.detruit = true; }
            objets.Clear(); enAttente.Clear(); coroutines.Clear(); aDetruire.Clear(); differes.Clear();
            scenes.Clear(); ordreScenes.Clear(); Erreurs.Clear();
            construction = 0; accumulateurFixe = 0; sceneDemandee = null; Quitte = false;
            Time.Reinitialiser();
            Input.Reinitialiser();
            Random.InitState(0);
            SceneManager.Reinitialiser();
            Application.Reinitialiser();
            Physics2D.Reinitialiser();
            InputSystem.PlayerInput.Reinitialiser();
            Localization.Settings.LocalizationSettings.Reinitialiser();
            EventSystems.EventSystem.current = null;
        }

        /// <summary>Registers the builder of a scene: LoadScene(nom) runs it (its build index is the order of registration).</summary>
        public static void EnregistrerScene(string nom, Action constructeur)
        {
            if (!scenes.ContainsKey(nom)) ordreScenes.Add(nom);
            scenes[nom] = constructeur;
        }

        /// <summary>Builds objects as a scene holds them: every Awake and OnEnable runs once all are built.</summary>
        public static void Construire(string nomScene, Action constructeur)
        {
            SceneManager.Active(nomScene, ordreScenes.IndexOf(nomScene));
            Construire(constructeur);
        }

        public static void Construire(Action constructeur)
        {
            construction++;
            try { constructeur(); }
            finally { construction--; }
            if (construction == 0) ActiverEnAttente();
        }

        /// <summary>A template GameObject (a prefab): outside the scene, no messages, copied by Instantiate.</summary>
        public static GameObject Prefab(string nom, params Type[] composants)
        {
            GameObject go = null;
            Construire(() =>
            {
                go = new GameObject(nom, composants.Where(t => t == typeof(RectTransform)).ToArray());
                go.estPrefab = true;
                foreach (Type t in composants.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
            });
            return go;
        }

        /// <summary>A child object, parented before its components come to life.</summary>
        public static GameObject Enfant(GameObject parent, string nom, params Type[] composants)
        {
            GameObject go = null;
            Construire(() =>
            {
                go = new GameObject(nom, composants.Where(t => t == typeof(RectTransform)).ToArray());
                go.transform.SetParent(parent.transform, false);
                foreach (Type t in composants.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
            });
            return go;
        }

        /// <summary>Sets a serialized field as a scene or a prefab does (private fields too, base classes too).</summary>
        public static void Champ(object cible, string nom, object valeur)
        {
            for (Type t = cible.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nom, Tous);
                if (f == null) continue;
                if (valeur is Array tableau && !f.FieldType.IsArray && f.FieldType.IsGenericType)
                {
                    IList liste = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (object o in tableau) liste.Add(o);
                    valeur = liste;
                }
                else if (valeur is Array source && f.FieldType.IsArray && source.GetType() != f.FieldType)
                {
                    Array copie = Array.CreateInstance(f.FieldType.GetElementType(), source.Length);
                    Array.Copy(source, copie, source.Length);
                    valeur = copie;
                }
                f.SetValue(cible, valeur);
                return;
            }
            throw new ArgumentException("Champ introuvable: " + cible.GetType().Name + "." + nom);
        }

        /// <summary>Wires every serialized reference field of a component that is still empty to a blank object,
        /// as a scene's inspector would: a child object (with the component the field asks for) for a GameObject
        /// or a component, a blank asset for a sprite, a clip or a material; arrays get that many entries.</summary>
        public static void Remplir(Component composant, int tailleTableaux = 8)
        {
            for (Type t = composant.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Tous).Where(Copieur.Serialise))
                {
                    object valeur = f.GetValue(composant);
                    Type type = f.FieldType;
                    if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                    {
                        if (valeur != null && ((Array)valeur).Length > 0) continue;
                        Array tableau = Array.CreateInstance(type.GetElementType(), tailleTableaux);
                        for (int i = 0; i < tailleTableaux; i++) tableau.SetValue(Vierge(composant, type.GetElementType(), f.Name + i), i);
                        f.SetValue(composant, tableau);
                    }
                    else if (typeof(Object).IsAssignableFrom(type) && (valeur == null || (valeur is Object o && o.detruit)))
                    {
                        f.SetValue(composant, Vierge(composant, type, f.Name));
                    }
                }
            }
        }

        private static object Vierge(Component composant, Type type, string nom)
        {
            if (type == typeof(GameObject)) return Enfant(composant.gameObject, nom);
            if (type == typeof(Transform)) return Enfant(composant.gameObject, nom).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type.Assembly != typeof(Moteur).Assembly) return null;
                bool ui = type.Namespace == "TMPro" || type.Namespace == "UnityEngine.UI";
                return ui ? Enfant(composant.gameObject, nom, typeof(RectTransform), type).GetComponent(type) : Enfant(composant.gameObject, nom, type).GetComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null && !type.IsValueType && type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Length == 0) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = nom;
            return asset;
        }

        /// <summary>Reads a field by name (private ones too), as an inspector shows it.</summary>
        public static T Lire<T>(object cible, string nom)
        {
            for (Type t = cible.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nom, Tous);
                if (f != null) return (T)f.GetValue(cible);
            }
            throw new ArgumentException("Champ introuvable: " + cible.GetType().Name + "." + nom);
        }

        /// <summary>Runs n frames (fewer if Application.Quit is called).</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Quitte; i++) Frame();
        }

        /// <summary>Runs the frames of s seconds of unscaled time.</summary>
        public static void Secondes(float s) { Frames((int)Math.Ceiling(s / Time.pas - 1e-4)); }
        #endregion

        #region Registre
        internal static void Enregistrer(GameObject go)
        {
            objets.Add(go);
            if (construction > 0) enAttente.Add(go);
        }

        internal static IEnumerable<GameObject> ObjetsEnScene()
        {
            return objets.Where(g => !g.detruit && !g.estPrefabOuDedans).ToList();
        }

        private static IEnumerable<MonoBehaviour> Comportements()
        {
            return objets.Where(g => !g.detruit && g.activeInHierarchy).SelectMany(g => g.composants.OfType<MonoBehaviour>()).ToList();
        }
        #endregion

        #region Cycle de vie
        internal static void Naissance(Component c)
        {
            if (construction > 0)
            {
                if (!enAttente.Contains(c.gameObject)) enAttente.Add(c.gameObject);
                return;
            }
            if (!c.gameObject.activeInHierarchy) return;
            Eveiller(c);
            Activer(c);
        }

        private static void ActiverEnAttente()
        {
            List<GameObject> liste = enAttente.ToList();
            enAttente.Clear();
            foreach (GameObject go in liste)
            {
                if (go.detruit || !go.activeInHierarchy) continue;
                foreach (Component c in go.composants.ToArray()) { Eveiller(c); Activer(c); }
            }
        }

        private static void Eveiller(Component c)
        {
            if (c.eveille || c.detruit) return;
            c.eveille = true;
            c.NaissanceMoteur();
            if (c is MonoBehaviour mb) Message(mb, "Awake", null);
        }

        private static void Activer(Component c)
        {
            if (c is Behaviour b && b.enabled && b.eveille && !b.activeEnvoye && !b.detruit && b.gameObject.activeInHierarchy)
            {
                b.activeEnvoye = true;
                if (b is MonoBehaviour mb) Message(mb, "OnEnable", null);
            }
        }

        private static void Desactiver(Component c)
        {
            if (!c.activeEnvoye) return;
            c.activeEnvoye = false;
            if (c is MonoBehaviour mb) Message(mb, "OnDisable", null);
        }

        internal static void ChangementEnabled(Behaviour b)
        {
            if (construction > 0 || !b.eveille) return;
            if (b.enabled) Activer(b); else Desactiver(b);
        }

        internal static void ChangementActivite(GameObject go, bool avant)
        {
            if (construction > 0 || go.detruit) return;
            bool apres = go.activeInHierarchy;
            if (avant == apres) return;
            Parcourir(go, apres, true);
        }

        private static void Parcourir(GameObject go, bool activer, bool racine = false)
        {
            if (!go.actif && !racine) return;
            foreach (Component c in go.composants.ToArray())
            {
                if (activer) { Eveiller(c); Activer(c); }
                else
                {
                    Desactiver(c);
                    if (c is MonoBehaviour mb) ArreterCoroutines(mb);
                }
            }
            foreach (Transform enfant in go.transform.enfants.ToArray()) Parcourir(enfant.gameObject, activer);
        }
        #endregion

        #region Messages
        private static MethodInfo Methode(Type type, string nom)
        {
            if (methodes.TryGetValue((type, nom), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(Tous).FirstOrDefault(x => x.Name == nom && x.GetParameters().Length <= 1);
                if (m != null) break;
            }
            methodes[(type, nom)] = m;
            return m;
        }

        /// <summary>Calls the method of that name if the behaviour has one; false when it has none.</summary>
        internal static bool Message(MonoBehaviour mb, string nom, object argument)
        {
            MethodInfo m = Methode(mb.GetType(), nom);
            if (m == null) return false;
            object resultat = Appeler(mb, m, m.GetParameters().Length == 0 ? null : new[] { argument });
            if (resultat is IEnumerator routine) DemarrerCoroutine(mb, routine);
            return true;
        }

        private static object Appeler(MonoBehaviour mb, MethodInfo m, object[] arguments)
        {
            try { return m.Invoke(mb, arguments); }
            catch (TargetInvocationException e) { Signaler(e.InnerException); return null; }
        }

        internal static void Signaler(Exception e)
        {
            Erreurs.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        private static void Appeler(string nom)
        {
            foreach (MonoBehaviour mb in Comportements())
            {
                if (mb.detruit || !mb.demarre || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                Message(mb, nom, null);
            }
        }

        private static void ExecuterStarts()
        {
            foreach (MonoBehaviour mb in Comportements())
            {
                if (mb.detruit || mb.demarre || !mb.eveille || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.demarre = true;
                Message(mb, "Start", null);
            }
        }
        #endregion

        #region Coroutines
        internal static Coroutine DemarrerCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { proprietaire = mb, routine = routine };
            coroutines.Add(c);
            Avancer(c);
            return c;
        }

        internal static void ArreterCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.fini = true;
            if (c.enfant != null) ArreterCoroutine(c.enfant);
        }

        internal static void ArreterCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.proprietaire == (object)mb && c.routine == routine).ToList()) ArreterCoroutine(c);
        }

        internal static void ArreterCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.Where(c => c.proprietaire == (object)mb).ToList()) c.fini = true;
        }

        private static void Avancer(Coroutine c)
        {
            while (!c.fini)
            {
                c.enfant = null;
                bool suite;
                try { suite = c.routine.MoveNext(); }
                catch (Exception e) { Signaler(e); suite = false; }
                if (!suite || c.fini) { c.fini = true; return; }
                object attente = c.routine.Current;
                c.attente = attente;
                c.frameReprise = Time.frameCount + 1;
                switch (attente)
                {
                    case WaitForSeconds w:
                        c.tempsReprise = Time.temps + w.secondes;
                        return;
                    case IEnumerator imbrique:
                        c.enfant = DemarrerCoroutine(c.proprietaire, imbrique);
                        if (c.enfant == null || c.enfant.fini) continue;
                        return;
                    case Coroutine autre:
                        if (autre.fini) continue;
                        c.enfant = autre;
                        return;
                    default:
                        return;
                }
            }
        }

        private static bool Prete(Coroutine c, string phase)
        {
            switch (c.attente)
            {
                case WaitForFixedUpdate _: return phase == "fixe";
                case WaitForEndOfFrame _: return phase == "fin";
                case WaitForSeconds _: return phase == "update" && Time.temps >= c.tempsReprise - 1e-6;
                default:
                    if (c.enfant != null) return c.enfant.fini;
                    return phase == "update" && Time.frameCount >= c.frameReprise;
            }
        }

        private static void ReprendreCoroutines(string phase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.fini) continue;
                MonoBehaviour mb = c.proprietaire;
                if (mb.detruit || !mb.gameObject.activeInHierarchy) { c.fini = true; continue; }
                if (Prete(c, phase)) Avancer(c);
            }
            coroutines.RemoveAll(c => c.fini);
        }
        #endregion

        #region Frame
        private static void Frame()
        {
            Time.Avancer();
            Input.DebutDeFrame();
            ExecuterStarts();
            // Every frame adds one fixed step times timeScale. At timeScale 1 exactly one
            // FixedUpdate runs per frame, at 0.5 one runs every second frame, and at 0 none runs;
            // in Unity the count follows each frame's real duration.
            accumulateurFixe += Time.pas * Time.timeScale;
            while (accumulateurFixe >= Time.pas - 1e-9)
            {
                accumulateurFixe -= Time.pas;
                Appeler("FixedUpdate");
                Physics2D.Etape();
                ReprendreCoroutines("fixe");
            }
            ExecuterStarts();
            InputSystem.PlayerInput.Distribuer();
            Appeler("Update");
            ReprendreCoroutines("update");
            Appeler("LateUpdate");
            ReprendreCoroutines("fin");
            Input.FinDeFrame();
            FinDeFrame();
        }

        private static void FinDeFrame()
        {
            foreach (KeyValuePair<Object, double> d in differes.Where(d => d.Value <= Time.temps + 1e-6).ToList())
            {
                differes.Remove(d);
                aDetruire.Add(d.Key);
            }
            while (aDetruire.Count > 0)
            {
                Object o = aDetruire[0];
                aDetruire.RemoveAt(0);
                DetruireMaintenant(o);
            }
            if (sceneDemandee != null)
            {
                string nom = sceneDemandee;
                sceneDemandee = null;
                ChargerScene(nom);
            }
        }

        private static void ChargerScene(string nom)
        {
            foreach (GameObject go in ObjetsEnScene().Where(g => g.transform.parent == null && !g.conserve)) DetruireMaintenant(go);
            aDetruire.Clear();
            differes.RemoveAll(d => d.Key.detruit);
            // An unregistered name still ends the current scene, because the roots are destroyed
            // above, and then builds an empty one. Unity instead logs an error for a scene not in
            // the build settings and loads nothing.
            if (!scenes.TryGetValue(nom, out Action constructeur))
            {
                Debug.Log("Scène " + nom + " chargée vide (aucun constructeur de scène enregistré)");
                constructeur = () => { };
            }
            Construire(nom, constructeur);
            SceneManager.Charge();
        }
        #endregion

        #region Destroy
        internal static void Detruire(Object o, float t)
        {
            if (o == null) return;
            if (t > 0f) differes.Add(new KeyValuePair<Object, double>(o, Time.temps + t));
            else if (!aDetruire.Contains(o)) aDetruire.Add(o);
        }

        internal static void DetruireMaintenant(Object o)
        {
            if (o is null || o.detruit) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Parcourir(go, false, true);
                foreach (Transform enfant in go.transform.enfants.ToArray()) DetruireMaintenant(enfant.gameObject);
                foreach (Component c in go.composants.ToArray()) FinComposant(c);
                go.detruit = true;
                if (go.transform.parent != null) go.transform.parent.enfants.Remove(go.transform);
                objets.Remove(go);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity also logs an error that
                // tells the caller to destroy the GameObject instead.
                if (c is Transform) return;
                Desactiver(c);
                FinComposant(c);
                c.gameObject.composants.Remove(c);
            }
            else o.detruit = true;
        }

        private static void FinComposant(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                ArreterCoroutines(mb);
                if (mb.eveille) Message(mb, "OnDestroy", null);
            }
            c.detruit = true;
        }
        #endregion

        #region Instantiate
        internal static T Instancier<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) return (T)Copieur.CopieAsset(original);
            Copieur copieur = new Copieur();
            GameObject copie = null;
            Construire(() =>
            {
                copie = copieur.CopierArbre(source, parent);
                copie.name = source.name + "(Clone)";
                if (position.HasValue) copie.transform.position = position.Value;
                if (rotation.HasValue) copie.transform.rotation = rotation.Value;
                copieur.CopierChamps();
            });
            return original is Component ? (T)copieur.Correspondance(original) : (T)(object)copie;
        }
        #endregion
    }

    /// <summary>Copies a GameObject tree as Instantiate does: a script keeps its public and [SerializeField]
    /// fields, an engine component all of its state; references inside the copied tree point at the copy.</summary>
    internal sealed class Copieur
    {
        private const BindingFlags Champs = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Dictionary<object, object> table = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        private readonly List<Component> sources = new List<Component>();

        internal object Correspondance(object o) { return table.TryGetValue(o, out object c) ? c : o; }

        internal GameObject CopierArbre(GameObject source, Transform parent)
        {
            Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject copie = new GameObject(source.name, types);
            copie.actif = source.actif;
            copie.tag = source.tag;
            copie.layer = source.layer;
            table[source] = copie;
            table[source.transform] = copie.transform;
            sources.Add(source.transform);
            if (parent != null) copie.transform.SetParent(parent, false);
            copie.transform.localPosition = source.transform.localPosition;
            copie.transform.localRotation = source.transform.localRotation;
            copie.transform.localScale = source.transform.localScale;
            foreach (Component c in source.composants.Where(c => !(c is Transform) && !c.detruit))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copie;
                copie.composants.Add(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                table[c] = cc;
                sources.Add(c);
            }
            foreach (Transform enfant in source.transform.enfants.ToArray()) CopierArbre(enfant.gameObject, copie.transform);
            return copie;
        }

        internal void CopierChamps()
        {
            foreach (Component c in sources)
            {
                if (c is Transform && !(c is RectTransform)) continue;
                Component cc = (Component)table[c];
                bool script = c is MonoBehaviour;
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Champs))
                    {
                        if (script && !Serialise(f)) continue;
                        f.SetValue(cc, Copier(f.GetValue(c), script));
                    }
                }
            }
        }

        internal static bool Serialise(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private object Copier(object valeur, bool script)
        {
            // A null array, List or [Serializable] class stays null in a script's copy. Unity's
            // serializer does not keep null for these fields and gives the clone an empty one.
            if (valeur == null) return null;
            if (valeur is Object uo) return uo.detruit ? null : Correspondance(uo);
            Type t = valeur.GetType();
            // A delegate in a public field is passed on as is, still bound to the original's
            // targets, whereas Unity does not serialize delegates.
            if (t.IsPrimitive || t.IsEnum || valeur is string || valeur is Delegate) return valeur;
            if (valeur is Array a)
            {
                Array copie = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copie.SetValue(Copier(a.GetValue(i), script), i);
                return copie;
            }
            if (valeur is IList liste && t.IsGenericType)
            {
                IList copie = (IList)Activator.CreateInstance(t);
                foreach (object o in liste) copie.Add(Copier(o, script));
                return copie;
            }
            // A dictionary is copied for scripts too. Unity does not serialize dictionaries and
            // leaves such a field as the clone's constructor made it.
            if (valeur is IDictionary dico)
            {
                IDictionary copie = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dico) copie[e.Key] = Copier(e.Value, script);
                return copie;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return valeur;
            // A public or [SerializeField] field whose class lacks [Serializable] becomes null in
            // a script's copy. Unity does not serialize such a field and leaves it as the clone's
            // constructor made it.
            if (script && !t.IsDefined(typeof(SerializableAttribute), false)) return null;
            object nouveau = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
            {
                foreach (FieldInfo f in b.GetFields(Champs))
                {
                    if (script && !Serialise(f)) continue;
                    f.SetValue(nouveau, Copier(f.GetValue(valeur), script));
                }
            }
            return nouveau;
        }

        internal static object CopieAsset(Object original)
        {
            // MemberwiseClone makes a shallow copy, so lists, arrays and objects the asset holds
            // are shared with the original, whereas Unity's clone gets its own copy of the
            // serialized data.
            MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copie = (Object)clone.Invoke(original, null);
            copie.name = original.name + "(Clone)";
            return copie;
        }
    }
}
