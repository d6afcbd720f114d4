// Stand-in for Unity's Debug, Application, Screen, Cursor and the old Input class, whose state the
// host sets (the example from its standard input, a test by its own call).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// An error is written just as a Log line, to standard output, with no error marking,
        /// unlike Unity, which logs it as an error.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX64 = 19, PS4 = 25, XboxOne = 27, GameCoreScarlett = 36,
        GameCoreXboxSeries = 36, GameCoreXboxOne = 37, PS5 = 38
    }

    public static class Application
    {
        /// <summary>The platform the game believes it runs on; the host may set it.</summary>
        public static RuntimePlatform platform { get; set; }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// This is always true, even where Unity's editor would give false outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static string persistentDataPath
        {
            get
            {
                string dossier = Environment.GetEnvironmentVariable("PROJECTDREAM_DONNEES");
                return string.IsNullOrEmpty(dossier) ? Path.Combine(Path.GetTempPath(), "ProjectDream") : dossier;
            }
        }

        public static void Quit()
        {
            // This prints a line and sets Moteur.Quitte for the host to stop; Unity's Quit prints
            // nothing.
            Debug.Log("Application.Quit");
            Moteur.Quitte = true;
        }

        internal static void Reinitialiser()
        {
            platform = RuntimePlatform.LinuxPlayer;
            targetFrameRate = -1;
            Screen.SetResolution(1920, 1080, true);
            Cursor.visible = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int largeur, int hauteur, bool pleinEcran)
        {
            width = largeur;
            height = hauteur;
            fullScreen = pleinEcran;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool toucheEnAttente;
        private static bool toucheCetteFrame;

        /// <summary>
        /// An axis that was never set gives 0 here, with no smoothing, whereas Unity throws for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static bool anyKeyDown { get { return toucheCetteFrame; } }

        /// <summary>Host's part: holds an axis (Horizontal, Vertical...) at a value until changed.</summary>
        public static void DefinirAxe(string axisName, float valeur) { axes[axisName] = valeur; }

        /// <summary>Host's part: a key goes down in the next frame.</summary>
        public static void AppuyerTouche() { toucheEnAttente = true; }

        internal static void DebutDeFrame()
        {
            toucheCetteFrame = toucheEnAttente;
            toucheEnAttente = false;
        }

        internal static void FinDeFrame() { toucheCetteFrame = false; }

        internal static void Reinitialiser()
        {
            axes.Clear();
            toucheEnAttente = false;
            toucheCetteFrame = false;
        }
    }

    #region Attributs
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class ExecuteAlways : Attribute { }

    public class PropertyAttribute : Attribute { }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    public sealed class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
    #endregion
}
