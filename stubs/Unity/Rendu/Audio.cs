// Stand-in for Unity's audio: AudioClip (a blank placeholder with a length) and AudioSource, whose
// isPlaying ends when its clip's length has passed (in unscaled time, as sound ignores timeScale).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float longueur;

        public float length { get { return longueur; } }

        /// <summary>Host's part: a silent clip of that name lasting that many seconds.</summary>
        public static AudioClip Creer(string nom, float longueur) { return new AudioClip { name = nom, longueur = longueur }; }
    }

    public class AudioSource : Behaviour
    {
        private float niveau = 1f;
        private bool joue;
        private double debut;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float pitch = 1f;
        public bool playOnAwake = true;

        public float volume { get { return niveau; } set { niveau = Mathf.Clamp01(value); } }

        public bool isPlaying { get { return joue && clip != null && (loop || Lecture.Horloge(true) < debut + clip.length); } }

        public void Play()
        {
            joue = true;
            debut = Lecture.Horloge(true);
        }

        public void Stop() { joue = false; }

        public void Pause() { joue = false; }

        internal override void NaissanceMoteur() { if (playOnAwake && enabled && clip != null) Play(); }
    }

    /// <summary>The clock that playing components measure their clip against.</summary>
    internal static class Lecture
    {
        internal static double Horloge(bool nonEchelonne) { return nonEchelonne ? Time.frameCount * Time.pas : Time.temps; }
    }
}
