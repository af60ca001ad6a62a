// Stand-in for the game engine (UnityEngine): components and assets that only hold state here.
// Nothing is drawn and no sound is heard; what plays is noted for the host.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// SetPixel and Apply have empty bodies, so no pixel is ever stored, unlike Unity, where
        /// SetPixel changes the texture's data and Apply uploads it.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
        // The screen is blank: reading it changes nothing. As the engine does, a read from outside the
        // screen or into outside the texture is logged as an error and the frame goes on.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height
                || destX < 0 || destY < 0 || destX + source.width > width || destY + source.height > height)
                World.LogException(new ArgumentException("Trying to read pixel out of bounds"));
        }
        // Takes the size from a PNG's header.
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, which decodes PNG or JPG data into the texture's pixels, this returns
            // false for any data without the PNG signature letters and only takes the width and
            // height from the header.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
            return new Sprite { bounds = new Bounds(center, size) };
        }
    }

    // The material asset a scene holds.
    public sealed class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds
        {
            get
            {
                Bounds b = sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(b.center, s),
                    new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)));
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public int numCapVertices, numCornerVertices;
        public int positionCount
        {
            get => points.Length;
            set { var p = new Vector3[Math.Max(0, value)]; Array.Copy(points, p, Math.Min(points.Length, p.Length)); points = p; }
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    // Holds the state it was told to play; animation events are the host's to call.
    public sealed class Animator : Behaviour
    {
        string state = "";
        public float speed = 1;
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime = 0) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() { isPlaying = false; particleCount = 0; }
        public void Emit(int count) => particleCount += count;
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// The sample length, channel count, frequency and stream flag are ignored and only the
        /// name is kept, so the clip holds no samples, unlike Unity's AudioClip.Create.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; World.played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => World.played.Add(clip);
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
