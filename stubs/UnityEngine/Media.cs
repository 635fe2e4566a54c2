// Stand-in for the engine's audio, camera, rendering and terrain types. Nothing is drawn or heard:
// one-shot and clip-at-point sounds are written to the log.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip clip;
        public bool loop;
        bool playing, paused;
        /// <summary>
        /// Nothing advances clip time here, so after Play this stays true until Stop or Pause; in
        /// Unity a clip that does not loop sets it false when it ends.
        /// </summary>
        public bool isPlaying => playing && !paused;

        static string Volume(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Engine.Log($"Sound: {clip?.name ?? "(none)"} at volume {Volume(volume * volumeScale)}");
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) =>
            Engine.Log($"Sound: {clip?.name ?? "(none)"} at {position} volume {Volume(volume)}");
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool ownsMaterial;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    // The copy keeps the shared material's name as it is, where Unity adds "
                    // (Instance)" to it.
                    shared = shared == null ? new Material() : new Material(shared);
                    ownsMaterial = true;
                }
                return shared;
            }
            set { shared = value; ownsMaterial = true; }
        }

        internal override void CopyTo(Component clone, Func<object, object> map)
        {
            var r = (Renderer)clone;
            r.enabled = enabled;
            r.shared = shared;
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component { }

    /// <summary>The glow the engine keeps as an internal type; found by GetComponent("Halo").</summary>
    public class Halo : Behaviour { }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public bool drawTreesAndFoliage;
    }

    /// <summary>Heights are kept 0..1 as [y, x] and scaled by size.y; alphamaps as [y, x, layer].</summary>
    public class TerrainData : Object
    {
        float[,] heights = new float[33, 33];
        float[,,] alphamaps = new float[32, 32, 3];
        public Vector3 size = new Vector3(100, 20, 100);

        public int heightmapWidth => heights.GetLength(1);
        public int heightmapHeight => heights.GetLength(0);
        public int heightmapResolution
        {
            get => heightmapWidth;
            // Any value is taken as it stands; Unity rounds the resolution to a power of two plus
            // one within its limits.
            set => heights = new float[value, value];
        }
        public int alphamapWidth => alphamaps.GetLength(1);
        public int alphamapHeight => alphamaps.GetLength(0);
        public int alphamapLayers => alphamaps.GetLength(2);

        /// <summary>Sets the alphamap resolution and the number of splat layers.</summary>
        public void SetAlphamapSize(int resolution, int layers) => alphamaps = new float[resolution, resolution, layers];

        public float GetHeight(int x, int y)
        {
            x = Mathf.Clamp(x, 0, heightmapWidth - 1);
            y = Mathf.Clamp(y, 0, heightmapHeight - 1);
            return heights[y, x] * size.y;
        }

        public void SetHeights(int xBase, int yBase, float[,] h)
        {
            for (int y = 0; y < h.GetLength(0); y++)
                for (int x = 0; x < h.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = h[y, x];
        }

        float Sample(float x01, float y01) => GetHeight(Mathf.RoundToInt(x01 * (heightmapWidth - 1)), Mathf.RoundToInt(y01 * (heightmapHeight - 1)));

        /// <summary>
        /// Normals come from the nearest heightmap samples, rounded, one sample to each side, not
        /// from heights interpolated between samples as Unity does.
        /// </summary>
        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float dx = size.x / (heightmapWidth - 1), dz = size.z / (heightmapHeight - 1);
            float sx = 1f / (heightmapWidth - 1), sy = 1f / (heightmapHeight - 1);
            float hx = Sample(x + sx, y) - Sample(x - sx, y), hz = Sample(x, y + sy) - Sample(x, y - sy);
            return new Vector3(-hx / (2 * dx), 1, -hz / (2 * dz)).normalized;
        }

        /// <summary>Slope in degrees, 0 on flat ground.</summary>
        public float GetSteepness(float x, float y) => Vector3.Angle(GetInterpolatedNormal(x, y), Vector3.up);

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2); l++)
                        alphamaps[y + j, x + i, l] = map[j, i, l];
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var result = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        result[j, i, l] = alphamaps[y + j, x + i, l];
            return result;
        }
    }
}
