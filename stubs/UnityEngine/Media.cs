// Stand-in for the Unity engine's assets and media: Resources from the game's Resources folder,
// audio from WAV files, animation, sprites, textures with PNG encoding, and the immediate GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            // A path may carry its file extension or not here, while Unity's Resources.Load finds
            // a file only by its path without the extension.
            string file = Directory.Exists(Root) ? Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Asset(f) == path || Asset(f) == Path.ChangeExtension(path, null)) : null;
            return file == null ? null : Read(file);
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(Read).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Both unload calls do nothing here, so loaded assets stay referenced by whoever holds
        /// them.
        /// </summary>
        public static void UnloadAsset(Object asset) { }

        public static void UnloadUnusedAssets() { }

        static string Asset(string file) { return Path.GetRelativePath(Root, file).Replace('\\', '/'); }

        static Object Read(string file)
        {
            // Only .wav files become audio clips; every other file is read as a TextAsset, where
            // Unity would import images as textures and so on.
            if (Path.GetExtension(file) == ".wav") return AudioClip.FromWav(file);
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        internal float[] samples;

        internal static AudioClip FromWav(string file)
        {
            byte[] wav = File.ReadAllBytes(file);
            int channels = BitConverter.ToInt16(wav, 22), rate = BitConverter.ToInt32(wav, 24), bits = BitConverter.ToInt16(wav, 34);
            int at = 12;
            while (at + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString(wav, at, 4) != "data") at += 8 + BitConverter.ToInt32(wav, at + 4);
            int size = Math.Min(BitConverter.ToInt32(wav, at + 4), wav.Length - at - 8);
            var samples = new float[size / (bits / 8)];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = bits == 8 ? (wav[at + 8 + i] - 128) / 128f : BitConverter.ToInt16(wav, at + 8 + i * 2) / 32768f;
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), samples = samples, length = (float)samples.Length / channels / rate };
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool playOnAwake = true;
        bool playing;
        float startTime;

        public bool isPlaying
        {
            // Play time here ignores pitch and follows Time.time, so a clip's run stretches with
            // timeScale, while Unity's audio plays on in real time.
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            if (!mute && clip != null) Console.WriteLine("[sound] " + clip.name);
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// The channel argument is ignored: samples are read as stored, interleaved for stereo,
        /// from this clip alone, and mute is not applied.
        /// </summary>
        public void GetOutputData(float[] data, int channel)
        {
            int at = clip == null || clip.samples.Length == 0 ? 0 : (int)((Time.time - startTime) / clip.length * clip.samples.Length);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = isPlaying && at + i < clip.samples.Length ? clip.samples[at + i] * volume : 0f;
            }
        }
    }

    public class Animation : Behaviour
    {
        string playing;
        public void Play() { playing = "default"; }
        public void Play(string clipName) { playing = clipName; }
        public void Stop() { playing = null; }
        public void Stop(string clipName) { if (playing == clipName) playing = null; }
    }

    public class RuntimeAnimatorController : Object
    {
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// Any trigger name at once calls OnStateEnter on every behaviour of the controller with a
        /// blank state and layer 0, where Unity would follow the state machine's transitions.
        /// </summary>
        public void SetTrigger(string trigger)
        {
            if (!enabled || runtimeAnimatorController == null) return;
            foreach (StateMachineBehaviour b in runtimeAnimatorController.behaviours.ToArray())
            {
                b.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        /// <summary>
        /// The box is the transform's position and scale, as if each sprite were one unit square,
        /// ignoring the sprite itself and rotation.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        // The screen is blank, as nothing renders it: what is read is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp(f, 0, 1) * 255));
                }
            }
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new List<byte>();
            header.AddRange(BigEndian(width));
            header.AddRange(BigEndian(height));
            header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        static void Chunk(Stream png, string type, byte[] body)
        {
            byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian(body.Length));
            png.Write(typed);
            png.Write(BigEndian((int)~crc));
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public static class GUI
    {
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
    }
}
