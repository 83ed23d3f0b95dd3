// Stand-in for the Unity engine: rendering parts (textures, materials, shaders, sprites, renderers).
// Nothing is drawn; they keep what is set on them.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	// Pixels are not decoded: the texture keeps the encoded picture it was loaded from and its size.
	public class Texture2D : Texture
	{
		byte[] encoded;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
			: this(width, height)
		{
		}

		// Takes a PNG or JPEG picture and the size written in it; false (and unchanged) for anything else.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !(PngSize(data, out w, out h) || JpegSize(data, out w, out h)))
				return false;
			encoded = data;
			m_Width = w;
			m_Height = h;
			return true;
		}

		public void Apply()
		{
		}

		// The picture it was loaded from; a blank (transparent) PNG of its size if it never was.
		public byte[] EncodeToPNG()
		{
			if (encoded != null)
				return encoded;
			return BlankPng(m_Width, m_Height);
		}

		static int BigEndian(byte[] d, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++)
				v = (v << 8) | d[at + i];
			return v;
		}

		static bool PngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G')
				return false;
			w = BigEndian(d, 16, 4);
			h = BigEndian(d, 20, 4);
			return true;
		}

		// Walks the JPEG segments to the frame header, which holds the size.
		static bool JpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int at = 2;
			while (at + 9 < d.Length && d[at] == 0xFF)
			{
				int marker = d[at + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = BigEndian(d, at + 5, 2);
					w = BigEndian(d, at + 7, 2);
					return true;
				}
				at += 2 + BigEndian(d, at + 2, 2);
			}
			return false;
		}

		static byte[] BlankPng(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8; // 8 bits a channel
			header[9] = 6; // RGBA
			Chunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4]; // filter byte 0, then transparent pixels
				for (int y = 0; y < height; y++)
					z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] d, int at, int v)
		{
			d[at] = (byte)(v >> 24);
			d[at + 1] = (byte)(v >> 16);
			d[at + 2] = (byte)(v >> 8);
			d[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			Put(b, 0, data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			Put(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Sprite : Object
	{
	}

	public class Shader : Object
	{
		// Any name gives a shader of that name: there is no shader library to miss from.
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		Material own;

		// The renderer's own copy of the shared material, made on first use, as the engine does.
		public Material material
		{
			get
			{
				if (own == null)
					own = new Material(sharedMaterial);
				return own;
			}
			set { own = value; }
		}

		public Material sharedMaterial
		{
			get
			{
				if (own != null)
					return own;
				if (shared == null)
					shared = new Material(Shader.Find("Diffuse"));
				return shared;
			}
			set
			{
				shared = value;
				own = null;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
