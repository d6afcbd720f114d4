// Stand-in for the rendering, video, tilemap and 2D sprite-shape packages that the scripts name:
// Light2D and Volume (URP), VideoPlayer and VideoClip, GridLayout, Tilemap, TileBase and
// TilemapRenderer, SpriteShapeController and SpriteShapeRenderer. Each holds its values; a
// VideoPlayer plays its clip's length (in unscaled time), from the start if playOnAwake; a Tilemap
// holds its tiles by cell, on a grid of cells of size 1 from its own position, in one layer (z 0).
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

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            return new Vector3Int((int)System.Math.Floor(local.x), (int)System.Math.Floor(local.y), 0);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tilemap : GridLayout
    {
        private readonly System.Collections.Generic.Dictionary<Vector3Int, TileBase> tuiles = new System.Collections.Generic.Dictionary<Vector3Int, TileBase>();

        public bool HasTile(Vector3Int position) { return tuiles.ContainsKey(position); }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            // As in Unity, no tile clears the cell.
            if (tile == null) tuiles.Remove(position);
            else tuiles[position] = tile;
        }
    }

    public class TilemapRenderer : Renderer { }
}

namespace UnityEngine.U2D
{
    public class SpriteShapeController : Behaviour { }

    public class SpriteShapeRenderer : Renderer { }
}
