// Part of the Unity engine stand-in.
using System;
using System.Buffers.Binary;
using System.IO;

namespace UnityEngine
{
	// Pixels are kept in memory. EncodeToPNG gives the stand-in's own small image format, which
	// LoadImage reads back; of other image data LoadImage keeps the bytes and reads a PNG's size.
	public class Texture2D : Texture
	{
		private static readonly byte[] imageMagic = { (byte)'U', (byte)'T', (byte)'X', (byte)'1' };
		private static readonly byte[] pngMagic = { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A };

		private Color[] pixels;

		public Texture2D() : this(4, 4)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			this.Resize(width, height);
		}

		public TextureFormat format { get; private set; }

		private void Resize(int width, int height)
		{
			this.m_Width = Math.Max(width, 0);
			this.m_Height = Math.Max(height, 0);
			this.pixels = null;
		}

		// Allocated when first touched, so a large image that is only loaded costs no memory.
		private Color[] Pixels
		{
			get
			{
				if (this.pixels == null)
				{
					this.pixels = new Color[this.width * this.height];
				}
				return this.pixels;
			}
		}

		// Coordinates outside the texture repeat, as with Unity's default wrap mode.
		private int Index(int x, int y)
		{
			x %= this.width;
			if (x < 0)
			{
				x += this.width;
			}
			y %= this.height;
			if (y < 0)
			{
				y += this.height;
			}
			return y * this.width + x;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (this.Pixels.Length == 0)
			{
				return;
			}
			this.pixels[this.Index(x, y)] = this.Stored(color);
		}

		public Color GetPixel(int x, int y)
		{
			if (this.Pixels.Length == 0)
			{
				return Color.clear;
			}
			return this.pixels[this.Index(x, y)];
		}

		// Each channel is kept at eight bits, and formats without alpha read back opaque.
		private Color Stored(Color c)
		{
			Color s = new Color(Quantize(c.r), Quantize(c.g), Quantize(c.b), Quantize(c.a));
			if (this.format == TextureFormat.RGB24 || this.format == TextureFormat.RGB565)
			{
				s.a = 1f;
			}
			return s;
		}

		private static float Quantize(float v)
		{
			return (float)Math.Round(Mathf.Clamp01(v) * 255f) / 255f;
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream stream = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(imageMagic);
				writer.Write(this.width);
				writer.Write(this.height);
				foreach (Color c in this.Pixels)
				{
					writer.Write((byte)Math.Round(c.r * 255f));
					writer.Write((byte)Math.Round(c.g * 255f));
					writer.Write((byte)Math.Round(c.b * 255f));
					writer.Write((byte)Math.Round(c.a * 255f));
				}
				writer.Flush();
				return stream.ToArray();
			}
		}

		public bool LoadImage(byte[] data)
		{
			if (data == null)
			{
				return true;
			}
			if (StartsWith(data, imageMagic) && data.Length >= 12)
			{
				int w = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(4));
				int h = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(8));
				if (w >= 0 && h >= 0 && data.Length >= 12 + (long)w * h * 4)
				{
					this.Resize(w, h);
					Color[] loaded = this.Pixels;
					for (int i = 0; i < loaded.Length; i++)
					{
						int o = 12 + i * 4;
						loaded[i] = this.Stored(new Color(data[o] / 255f, data[o + 1] / 255f, data[o + 2] / 255f, data[o + 3] / 255f));
					}
				}
			}
			else if (StartsWith(data, pngMagic) && data.Length >= 24)
			{
				this.Resize(ReadBigEndian(data, 16), ReadBigEndian(data, 20));
			}
			return true;
		}

		private static bool StartsWith(byte[] data, byte[] prefix)
		{
			if (data.Length < prefix.Length)
			{
				return false;
			}
			for (int i = 0; i < prefix.Length; i++)
			{
				if (data[i] != prefix[i])
				{
					return false;
				}
			}
			return true;
		}

		private static int ReadBigEndian(byte[] data, int offset)
		{
			return BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(offset));
		}
	}
}
