// Stand-in for UnityEngine (Unity 4 API): textures (with a pixel buffer and a real PNG encoder/decoder), MovieTexture, Material,
// Mesh, renderers, ParticleSystem, GUI, Gizmos — not the real engine; keeps state, draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture : Object
	{
		protected int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }

		internal Color[] m_Pixels = new Color[0];
		internal void Alloc(int w, int h) { m_Width = Math.Max(0, w); m_Height = Math.Max(0, h); m_Pixels = new Color[m_Width * m_Height]; }
		internal void Fill(Color c) { if (m_Pixels.Length != m_Width * m_Height) Alloc(m_Width, m_Height); for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { Alloc(width, height); this.depth = depth; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		static Texture2D s_White;
		public static Texture2D whiteTexture { get { if (s_White == null) { s_White = new Texture2D(4, 4) { name = "UnityWhite" }; s_White.Fill(Color.white); } return s_White; } }
		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// The format is recorded but not applied: pixels keep full float precision and alpha.
		/// Unity stores them in the given format, so RGB24 loses alpha and 8-bit formats round each
		/// channel. The mipmap flag is ignored too.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.format = format; Alloc(width, height); }

		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = c; }

		// Copies from the active RenderTexture (or the screen, where nothing is drawn: black) into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color c = Color.black;
					if (src != null && sx >= 0 && sy >= 0 && sx < src.width && sy < src.height && src.m_Pixels.Length == src.width * src.height) c = src.m_Pixels[sy * src.width + sx];
					SetPixel(destX + x, destY + y, c);
				}
		}

		static uint[] s_Crc;
		static uint Crc(byte[] b, int off, int len)
		{
			if (s_Crc == null)
			{
				s_Crc = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_Crc[n] = c; }
			}
			uint r = 0xFFFFFFFFu;
			for (int i = off; i < off + len; i++) r = s_Crc[(r ^ b[i]) & 0xFF] ^ (r >> 8);
			return r ^ 0xFFFFFFFFu;
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
			Array.Copy(data, 0, buf, 4, data.Length);
			WriteBE(s, (uint)data.Length); s.Write(buf, 0, buf.Length); WriteBE(s, Crc(buf, 0, buf.Length));
		}
		static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static uint ReadBE(byte[] b, int o) { return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]); }

		// 8-bit RGBA PNG, rows top first (Unity's pixel rows are bottom first).
		public byte[] EncodeToPNG()
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var hdr = new MemoryStream();
			WriteBE(hdr, (uint)m_Width); WriteBE(hdr, (uint)m_Height);
			hdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(ms, "IHDR", hdr.ToArray());
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = m_Height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < m_Width; x++) { Color32 c = m_Pixels[y * m_Width + x]; z.WriteByte(c.r); z.WriteByte(c.g); z.WriteByte(c.b); z.WriteByte(c.a); }
				}
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}

		// Reads a non-interlaced 8-bit PNG (grey, grey+alpha, RGB or RGBA); other data leaves the texture as it was.
		public bool LoadImage(byte[] data)
		{
			// Only PNG is read here, and any other data returns false; Unity's LoadImage also
			// reads JPG.
			if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80) return false;
			int w = 0, h = 0, bpp = 0; var idat = new MemoryStream();
			for (int o = 8; o + 8 <= data.Length;)
			{
				int len = (int)ReadBE(data, o); string type = System.Text.Encoding.ASCII.GetString(data, o + 4, 4);
				if (o + 12 + len > data.Length) return false;
				if (type == "IHDR")
				{
					w = (int)ReadBE(data, o + 8); h = (int)ReadBE(data, o + 12);
					if (data[o + 16] != 8 || data[o + 20] != 0 || data[o + 18] != 0) return false;
					bpp = data[o + 17] == 0 ? 1 : data[o + 17] == 4 ? 2 : data[o + 17] == 2 ? 3 : data[o + 17] == 6 ? 4 : 0;
					if (bpp == 0) return false;
				}
				else if (type == "IDAT") idat.Write(data, o + 8, len);
				else if (type == "IEND") break;
				o += 12 + len;
			}
			if (w <= 0 || h <= 0) return false;
			int stride = w * bpp; var img = new byte[h * stride];
			try
			{
				idat.Position = 0;
				using (var z = new ZLibStream(idat, CompressionMode.Decompress))
				{
					var prev = new byte[stride]; var row = new byte[stride];
					for (int y = 0; y < h; y++)
					{
						int f = z.ReadByte(); if (f < 0) return false;
						z.ReadExactly(row, 0, stride);
						for (int i = 0; i < stride; i++)
						{
							int a = i >= bpp ? row[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0, p = a + b - c;
							int pr = Math.Abs(p - a) <= Math.Abs(p - b) && Math.Abs(p - a) <= Math.Abs(p - c) ? a : Math.Abs(p - b) <= Math.Abs(p - c) ? b : c;
							row[i] = (byte)(row[i] + (f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? pr : 0));
						}
						Array.Copy(row, 0, img, y * stride, stride);
						var t = prev; prev = row; row = t;
					}
				}
			}
			catch (Exception) { return false; }
			Alloc(w, h);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int i = y * stride + x * bpp;
					var c = bpp <= 2 ? new Color32(img[i], img[i], img[i], bpp == 2 ? img[i + 1] : (byte)255) : new Color32(img[i], img[i + 1], img[i + 2], bpp == 4 ? img[i + 3] : (byte)255);
					m_Pixels[(h - 1 - y) * w + x] = c;
				}
			return true;
		}
	}

	public class MovieTexture : Texture
	{
		bool m_Playing, m_Paused;
		float m_Pos, m_Clock;
		public float duration { get; set; }
		public bool loop { get; set; }
		public AudioClip audioClip { get; set; }
		public bool isReadyToPlay { get { return true; } }
		float Raw { get { return m_Playing && !m_Paused ? m_Pos + Time.realtimeSinceStartup - m_Clock : m_Pos; } }
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Paused && !loop && Raw >= duration) { m_Playing = false; m_Pos = 0f; }
				return m_Playing && !m_Paused;
			}
		}
		public void Play() { if (!isPlaying) { if (!m_Paused) m_Pos = 0f; m_Clock = Time.realtimeSinceStartup; m_Playing = true; m_Paused = false; } }
		public void Pause() { if (isPlaying) { m_Pos = Raw; m_Paused = true; } }
		public void Stop() { m_Playing = m_Paused = false; m_Pos = 0f; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Material source) { name = source.name; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string p, Color c) { m_Props[p] = c; }
		public Color GetColor(string p) { return m_Props.TryGetValue(p, out var v) && v is Color c ? c : (p == "_Color" ? Color.white : new Color()); }
		public void SetFloat(string p, float f) { m_Props[p] = f; }
		public void SetVector(string p, Vector4 v) { m_Props[p] = v; }
		public Vector4 GetVector(string p) { return m_Props.TryGetValue(p, out var v) && v is Vector4 f ? f : new Vector4(); }
		public void SetTexture(string p, Texture t) { m_Props[p] = t; }
		public Texture GetTexture(string p) { return m_Props.TryGetValue(p, out var v) ? v as Texture : null; }
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		Material[] m_Mats = { new Material { name = "Default-Diffuse" } };
		bool m_Instanced;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Gives a zero-size box at the transform's position; Unity gives the world-space bounds of
		/// the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material sharedMaterial { get { return m_Mats.Length > 0 ? m_Mats[0] : null; } set { if (m_Mats.Length == 0) m_Mats = new Material[1]; m_Mats[0] = value; m_Instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])m_Mats.Clone(); } set { m_Mats = (Material[])(value ?? new Material[0]).Clone(); m_Instanced = false; } }
		// First access makes this renderer's own copies of its materials, as in Unity.
		public Material material { get { Instance(); return sharedMaterial; } set { sharedMaterial = value; m_Instanced = true; } }
		public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_Instanced = true; } }
		void Instance()
		{
			if (m_Instanced) return;
			for (int i = 0; i < m_Mats.Length; i++) if (m_Mats[i] != null) m_Mats[i] = new Material(m_Mats[i]) { name = m_Mats[i].name + " (Instance)" };
			m_Instanced = true;
		}
		internal override void AfterClone(Component original) { m_Mats = ((Renderer)original).sharedMaterials; m_Instanced = false; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		float m_Pos, m_Clock;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		float Raw { get { return m_Playing && !m_Paused ? m_Pos + Time.time - m_Clock : m_Pos; } }
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Paused && !loop && Raw >= duration + startLifetime) { m_Playing = false; m_Pos = 0f; }
				return m_Playing && !m_Paused;
			}
		}
		public void Play()
		{
			foreach (var p in GetComponentsInChildren<ParticleSystem>())
				if (!p.isPlaying) { if (!p.m_Paused) p.m_Pos = 0f; p.m_Clock = Time.time; p.m_Playing = true; p.m_Paused = false; }
		}
		public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) { p.m_Playing = p.m_Paused = false; p.m_Pos = 0f; } }
		/// <summary>
		/// Pauses this system alone; Unity's Pause also pauses child systems by default, as Play
		/// and Stop do here.
		/// </summary>
		public void Pause() { if (isPlaying) { m_Pos = Raw; m_Paused = true; } }
	}

	public class Terrain : Behaviour
	{
		public static Terrain activeTerrain { get { return (Terrain)FindObjectOfType(typeof(Terrain)); } }
		public float heightmapPixelError { get; set; } = 5f;
		public int heightmapMaximumLOD { get; set; }
		public float treeDistance { get; set; } = 5000f;
		public float treeBillboardDistance { get; set; } = 50f;
		public int treeMaximumFullLODCount { get; set; } = 50;
		public float detailObjectDistance { get; set; } = 80f;
		public float detailObjectDensity { get; set; } = 1f;
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
