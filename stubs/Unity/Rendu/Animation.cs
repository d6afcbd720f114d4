// Stand-in for Unity's animation: Animator (a store of parameters and of the state last played),
// the legacy Animation (named clips, the default clip played when it awakes; isPlaying ends when the
// clip's length has passed), clips as blank placeholders with a length, AnimationCurve.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal float longueur;

        public float length { get { return longueur; } }

        /// <summary>Host's part: an empty clip of that name lasting that many seconds.</summary>
        public static AnimationClip Creer(string nom, float longueur) { return new AnimationClip { name = nom, longueur = longueur }; }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimationCurve { }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> entiers = new Dictionary<string, int>();
        /// <summary>Triggers set (nothing consumes them here).</summary>
        private readonly List<string> declencheurs = new List<string>();
        /// <summary>The state last played by Play.</summary>
        private string etat;

        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { entiers[name] = value; }

        public void SetTrigger(string name) { if (!declencheurs.Contains(name)) declencheurs.Add(name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { etat = stateName; }

        public void StopPlayback() { }
    }

    public class Animation : Behaviour
    {
        private readonly List<AnimationClip> clips = new List<AnimationClip>();
        /// <summary>The clip last played (a name with no clip plays as a clip of length 0).</summary>
        private string clipJoue;
        private float longueur;
        private double debut;
        private bool enCours;

        public AnimationClip clip;
        public bool playAutomatically = true;

        public bool isPlaying { get { return enCours && Lecture.Horloge(false) < debut + longueur; } }

        /// <summary>Adds a clip under a name (the host gives an object its clips here).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationClip copie = AnimationClip.Creer(newName, clip.length);
            clips.RemoveAll(c => c.name == newName);
            clips.Add(copie);
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationClip c = clips.Find(x => x.name == animation);
            clipJoue = animation;
            longueur = c == null ? (clip != null && clip.name == animation ? clip.length : 0f) : c.length;
            debut = Lecture.Horloge(false);
            enCours = true;
            return true;
        }

        public void Stop() { enCours = false; }

        internal override void NaissanceMoteur() { if (playAutomatically && enabled && clip != null) Play(); }

        public void Stop(string name) { if (clipJoue == name) enCours = false; }
    }
}
