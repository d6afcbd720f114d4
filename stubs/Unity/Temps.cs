// Stand-in for Unity's Time, coroutine handles and yield instructions.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed step of one frame, in unscaled seconds.</summary>
        internal const double pas = 0.02;
        internal static double temps;
        private static int frame;
        private static float echelle = 1f;

        public static float time { get { return (float)temps; } }
        /// <summary>
        /// Each frame always lasts the fixed 0.02 s step times timeScale, with no real clock;
        /// fixedDeltaTime is scaled too, whereas Unity's stays unscaled.
        /// </summary>
        public static float deltaTime { get { return (float)pas * echelle; } }
        public static float fixedDeltaTime { get { return (float)pas * echelle; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get { return frame; } }
        public static float timeScale { get { return echelle; } set { echelle = value; } }

        internal static void Avancer()
        {
            frame++;
            temps += pas * echelle;
        }

        internal static void Reinitialiser()
        {
            temps = 0;
            frame = 0;
            echelle = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour proprietaire;
        internal System.Collections.IEnumerator routine;
        internal bool fini;
        internal object attente;
        internal int frameReprise;
        internal double tempsReprise;
        internal Coroutine enfant;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float secondes;

        public WaitForSeconds(float seconds) { secondes = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
