// Stand-in for the rendering, video, tilemap and 2D sprite-shape packages that the scripts name:
// Light2D and Volume (URP), VideoPlayer and VideoClip, Tilemap and TilemapRenderer,
// SpriteShapeController and SpriteShapeRenderer. Each holds its values; a VideoPlayer plays its
// clip's length (in unscaled time), from the start if playOnAwake.
namespace UnityEngine.Rendering
{
    public class Volume : Behaviour { }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal { internal static class Espace { } }

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        internal double longueur;

        public double length { get { return longueur; } }

        /// <summary>Host's part: a blank clip of that name lasting that many seconds.</summary>
        public static VideoClip Creer(string nom, double longueur) { return new VideoClip { name = nom, longueur = longueur }; }
    }

    public class VideoPlayer : Behaviour
    {
        private bool joue;
        private double debut;

        public VideoClip clip;
        public bool isLooping;
        public bool playOnAwake = true;

        public bool isPlaying { get { return joue && clip != null && (isLooping || Lecture.Horloge(true) < debut + clip.length); } }

        public void Play()
        {
            joue = true;
            debut = Lecture.Horloge(true);
        }

        public void Stop() { joue = false; }

        internal override void NaissanceMoteur() { if (playOnAwake && enabled) Play(); }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour { }

    public class TilemapRenderer : Renderer { }
}

namespace UnityEngine.U2D
{
    public class SpriteShapeController : Behaviour { }

    public class SpriteShapeRenderer : Renderer { }
}
