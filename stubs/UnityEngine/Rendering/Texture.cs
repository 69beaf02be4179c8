// Stand-in for Unity's Texture, Texture2D, RenderTexture, Sprite and Font: textures keep their pixels; JPEG through StbImageWriteSharp and StbImageSharp.
using System.IO;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object {
		protected Color[] pixels = new Color[0];
		public int width { get; protected set; }
		public int height { get; protected set; }

		protected void Allocate(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
		public Color GetPixel(int x, int y) {
			// Out-of-range coordinates are always clamped to the edge here; Unity clamps or
			// repeats them according to the texture's wrap mode.
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { Allocate(width, height); }
	}

	// Pixel rows run bottom to top, as in Unity.
	public class Texture2D : Texture {
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// textureFormat and mipChain are ignored: pixels keep full Color values, alpha too, even
		/// for RGB24, which holds no alpha in Unity.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
			Allocate(width, height);
		}

		public void SetPixel(int x, int y, Color color) {
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		// Copies from the active render texture; with none active the screen, which holds nothing drawn.
		public void ReadPixels(Rect source, int destX, int destY) {
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, rt != null ? rt.GetPixel((int)source.x + x, (int)source.y + y) : Color.black);
		}

		public byte[] EncodeToJPG(int quality = 75) {
			byte[] rgb = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color c = pixels[(height - 1 - y) * width + x];
					int o = (y * width + x) * 3;
					rgb[o] = B(c.r); rgb[o + 1] = B(c.g); rgb[o + 2] = B(c.b);
				}
			using (MemoryStream ms = new MemoryStream()) {
				new StbImageWriteSharp.ImageWriter().WriteJpg(rgb, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
				return ms.ToArray();
			}
		}

		public bool LoadImage(byte[] data) {
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (System.Exception) { return false; }
			Allocate(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int o = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[o] / 255f, img.Data[o + 1] / 255f, img.Data[o + 2] / 255f, img.Data[o + 3] / 255f);
				}
			return true;
		}

		static byte B(float v) { return (byte)Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255); }
	}

	public class Sprite : Object {
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		// pivot is in pixels, as in Unity.
		public Bounds bounds {
			get {
				Vector3 size = new Vector3(rect.width, rect.height, 0f) / pixelsPerUnit;
				return new Bounds(size * 0.5f - new Vector3(pivot.x, pivot.y, 0f) / pixelsPerUnit, size);
			}
		}
	}

	public class Font : Object {
		public Font(string name) { this.name = name; }
	}
}
