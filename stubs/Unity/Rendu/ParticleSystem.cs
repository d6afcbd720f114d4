// Stand-in for Unity's ParticleSystem: no particle is drawn; Play/Stop and isPlaying, which ends once
// the main module's duration has passed (0 unless the host sets it), unless it loops.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float duree;
        private bool boucle;
        private Color couleur = Color.white;
        private bool joue;
        private double debut;

        public bool isPlaying { get { return joue && (boucle || Lecture.Horloge(false) < debut + duree); } }

        public MainModule main { get { return new MainModule(this); } }

        public void Play()
        {
            joue = true;
            debut = Lecture.Horloge(false);
        }

        public void Stop() { joue = false; }

        /// <summary>A view on the system's settings: writing through a copy changes the system, as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem ps;

            internal MainModule(ParticleSystem systeme) { ps = systeme; }

            public float duration { get { return ps.duree; } set { ps.duree = value; } }
            public bool loop { get { return ps.boucle; } set { ps.boucle = value; } }
            public MinMaxGradient startColor { get { return ps.couleur; } set { ps.couleur = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
