// Stands in for the Unity engine: Resources, WWW and the assets and components that only keep
// state here (textures, movies, clips, materials, audio, animation, particles, renderers, meshes).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The file at the resources folder's path.ext, typed by its extension; null where there is none.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string dir = Path.Combine(Runtime.ResourcesPath, Path.GetDirectoryName(path));
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			asset = files.Length == 0 ? null : Read(files[0]);
			// Names the asset by the whole path asked for, whereas Unity names a loaded asset
			// after its file alone.
			if (asset != null) asset.name = path;
			return loaded[path] = asset;
		}

		static Object Read(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".xml": case ".txt": return new TextAsset { text = File.ReadAllText(file) };
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					Texture2D t = new Texture2D(0, 0);
					if (png.Length >= 24) { t.w = Big(png, 16); t.h = Big(png, 20); }
					return t;
				case ".ogv": return new MovieTexture();
				case ".wav": case ".ogg": return new AudioClip();
				case ".mat": return new Material();
				case ".prefab": return Runtime.Prefab(Path.GetFileNameWithoutExtension(file), go => { });
			}
			return null;
		}

		static int Big(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}

	public class TextAsset : Object { public string text; }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		byte[] pixels;

		public Texture2D(int width, int height) { w = width; h = height; pixels = new byte[w * h * 3]; }
		/// <summary>
		/// The format and mipmap arguments are ignored here and pixels always take three bytes
		/// each, whereas Unity honours the format given.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Copies the screen's pixels, which are blank: the stand-in draws nothing.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { pixels = new byte[w * h * 3]; }

		public void Apply() { }

		/// <summary>The pixels as a PNG file: 8-bit RGB, rows unfiltered.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream rows = new MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(rows, System.IO.Compression.CompressionLevel.Fastest, true))
				for (int y = 0; y < h; y++)
				{
					z.WriteByte(0);
					z.Write(pixels, y * w * 3, w * 3);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
			Chunk(png, "IDAT", rows.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xffffffff;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			crc ^= 0xffffffff;
			Big(png, (uint)data.Length);
			png.Write(body, 0, body.Length);
			Big(png, crc);
		}

		static void Big(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
	}

	public sealed class MovieTexture : Texture
	{
		public bool loop, isPlaying;
		/// <summary>
		/// Always 0 here; Unity gives the movie's length in seconds.
		/// </summary>
		public float duration { get { return 0; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class AudioClip : Object { }

	public class WWW
	{
		public string text, error;

		/// <summary>Reads a file URL at once.</summary>
		public WWW(string url)
		{
			string file = url.StartsWith("file:///") ? url.Substring(8) : url;
			if (File.Exists(file)) text = File.ReadAllText(file);
			else error = "Couldn't open file " + file;
		}
	}

	public sealed class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		/// <summary>
		/// The property name is ignored, so any name sets the main color, whereas Unity sets only
		/// the named property.
		/// </summary>
		public void SetColor(string propertyName, Color value) { color = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public sealed class MeshRenderer : Renderer { }

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public Vector3 size { get { return extents * 2; } }
		public override string ToString() { return "center " + center + " size " + size; }
	}

	public sealed class Mesh : Object { public Bounds bounds; }

	public sealed class MeshFilter : Component { public Mesh mesh; }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float level = 1;
		public float volume { get { return level; } set { level = value < 0 ? 0 : value > 1 ? 1 : value; } }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public enum WrapMode { Default, Once }
	public enum PlayMode { StopSameLayer, StopAll }

	public sealed class AnimationState
	{
		public float speed = 1;
		public override string ToString() { return "speed " + speed; }
	}

	public sealed class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public string playing;
		/// <summary>The states asked for so far, public for the host to show.</summary>
		public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name makes and keeps a new state here; Unity returns null for a clip the
		/// Animation lacks.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		/// <summary>
		/// Always returns true and only records the name; Unity returns false when there is no such
		/// clip.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public void Stop() { playing = null; }
	}

	public sealed class ParticleEmitter : Component
	{
		public bool enabled = true, emit;
		public float minSize = 0.6f, maxSize = 0.6f;
	}

	public sealed class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
	}
}
