/*
 * Wraps a fixed-size 32-bit RGB bitmap together with an optional per-pixel colour array HsvRows in
 * native memory, held as one allocated block per bitmap row. A buffer is made by drawing a loaded
 * image onto a cleared background, by clearing a blank bitmap of a given size, or by copying
 * another buffer. The constructor taking two ints, a string and a Color creates no bitmap at all.
 * img2hsv allocates HsvRows on first use and converts each pixel into a brightness value and two
 * colour-difference values, and hsv2img converts them back into the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace imgmesh
{
	public class ImageBuffer : IDisposable
	{
		public int Width;

		public int Height;

		public int Stride;

		public float FloatWidth;

		public float FloatHeight;

		/// <summary>
		/// 0 when a file name is given, 1 for a temporary buffer with a bitmap, and 100 when width
		/// or height is zero; the copy constructor takes it over unchanged.
		/// </summary>
		public byte tmp;

		public Color Background = default(Color);

		public string name;

		public string safe;

		public Bitmap img;

		public unsafe HsvColor** HsvRows;

		public unsafe ImageBuffer(Image im, string st, Color cl)
		{
			Width = im.Width;
			Height = im.Height;
			// Four bytes per pixel, as in Format32bppRgb; the pixel loops use BitmapData.Stride
			// instead.
			Stride = Width << 2;
			FloatWidth = Width;
			FloatHeight = Height;
			Background = cl;
			name = string.Copy(st);
			safe = Path.GetFileName(st);
			img = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);
			Graphics graphics = Graphics.FromImage(img);
			// Clearing to Background first makes the transparent parts of im come out as the
			// background colour in the opaque copy.
			graphics.Clear(Background);
			graphics.DrawImage(im, 0, 0, Width, Height);
			graphics.Dispose();
			HsvRows = null;
			tmp = 0;
		}

		public unsafe ImageBuffer(int ix, int iy, Color cl)
		{
			Width = ix;
			Height = iy;
			Background = cl;
			Stride = Width << 2;
			FloatWidth = Width;
			FloatHeight = Height;
			name = string.Empty;
			safe = "(temporary)";
			// A zero-sized buffer gets no bitmap, so img2hsv and hsv2img cannot lock it.
			if (Height * Width != 0)
			{
				img = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);
				using (Graphics g = Graphics.FromImage(img)) g.Clear(Background);
				HsvRows = null;
				tmp = 1;
			}
			else
			{
				img = null;
				HsvRows = null;
				tmp = 100;
			}
		}

		public ImageBuffer(int ix, int iy, string st, Color cl)
		{
			Width = ix;
			Height = iy;
			Background = cl;
			Stride = Width << 2;
			FloatWidth = Width;
			FloatHeight = Height;
			if (st == string.Empty)
			{
				name = string.Empty;
				safe = "(temporary)";
				tmp = 1;
			}
			else
			{
				name = string.Copy(st);
				safe = Path.GetFileName(st);
				tmp = 0;
			}
		}

		// a copy of im's picture (a = 1) or a blank one of its size (a = 0); b = 1 fills HsvRows too
		public unsafe ImageBuffer(ImageBuffer im, int a, int b) : this(im.Width, im.Height, im.Background)
		{
			name = string.Copy(im.name);
			safe = string.Copy(im.safe);
			tmp = im.tmp;
			if (a == 1)
			{
				// Copies the pixels at their original size; with a other than 1 the new bitmap
				// stays cleared to Background.
				using (Graphics g = Graphics.FromImage(img)) g.DrawImageUnscaled(im.img, 0, 0);
			}
			if (b == 1)
			{
				img2hsv();
			}
		}

		// bitmap -> HsvRows: V brightness, u = R - G/2 - B/2, v = sin60 * (G - B)
		public unsafe void img2hsv()
		{
			// Rows that already exist are reused, so a second call overwrites the same memory.
			AllocateHsv();
			BitmapData bd = img.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
			try
			{
				for (int y = 0; y < Height; y++)
				{
					byte* s = (byte*)bd.Scan0 + y * bd.Stride;
					HsvColor* h = HsvRows[y];
					for (int x = 0; x < Width; x++, s += 4, h++)
					{
						// Format32bppRgb stores bytes as B, G, R, unused. Example: r = 255, g = b
						// = 0 gives V = 85, u = 255, v = 0.
						float b = s[0], g = s[1], r = s[2];
						h->V = (r + g + b) / 3f;
						h->u = r - 0.5f * (g + b);
						h->v = Module1.sn60 * (g - b);
						h->w = 1f;
					}
				}
			}
			finally
			{
				img.UnlockBits(bd);
			}
		}

		// HsvRows -> bitmap
		public unsafe void hsv2img()
		{
			BitmapData bd = img.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
			try
			{
				for (int y = 0; y < Height; y++)
				{
					byte* s = (byte*)bd.Scan0 + y * bd.Stride;
					HsvColor* h = HsvRows[y];
					for (int x = 0; x < Width; x++, s += 4, h++)
					{
						// Inverts img2hsv: R = V + 2u/3 and G, B = V - u/3 plus or minus e. For V
						// = 85, u = 255, v = 0 this gives d = 85, R = 255 and G = B = 0; alpha is
						// set to opaque.
						float d = h->u / 3f, e = h->v / (2f * Module1.sn60);
						s[2] = tobyte(h->V + 2f * d);
						s[1] = tobyte(h->V - d + e);
						s[0] = tobyte(h->V - d - e);
						s[3] = 255;
					}
				}
			}
			finally
			{
				img.UnlockBits(bd);
			}
		}

		private static byte tobyte(float f)
		{
			// Clamps to 0..255 and rounds half up: 254.6 gives 255, 12.4 gives 12 and -3 gives 0.
			return f <= 0f ? (byte)0 : f >= 255f ? (byte)255 : (byte)(f + 0.5f);
		}

		/// <summary>
		/// Each row block is freed before the pointer table, because the row addresses are read
		/// from that table.
		/// </summary>
		private unsafe void ReleaseAll()
		{
			if (img != null)
			{
				img.Dispose();
			}
			if (HsvRows == null)
			{
				return;
			}
			int row = 0;
			if (0 < Height)
			{
				do
				{
					Module1.free(HsvRows[row]);
					row++;
				}
				while (row < Height);
			}
			Module1.free(HsvRows);
		}

		/// <summary>
		/// The path for disposing = false: it frees only native memory and leaves the managed
		/// Bitmap alone.
		/// </summary>
		private unsafe void ReleaseRows()
		{
			if (HsvRows != null)
			{
				int row = 0;
				if (0 < Height)
				{
					do
					{
						Module1.free(HsvRows[row]);
						row++;
					}
					while (row < Height);
				}
				Module1.free(HsvRows);
			}
		}

		/// <summary>
		/// Returns at once when the rows exist, so the layout is fixed by Width and Height at the
		/// first call.
		/// </summary>
		public unsafe void AllocateHsv()
		{
			if (HsvRows != null)
			{
				return;
			}
			int rows = Height;
			uint size;
			// The cast turns a negative Height into a large value, so it takes the clamped branch,
			// just as an oversized count does.
			if ((uint)rows <= 1073741823u)
			{
				size = (uint)(rows * sizeof(HsvColor*));
			}
			else
			{
				size = uint.MaxValue;
			}
			HsvRows = (HsvColor**)Module1.alloc(size);
			int row = 0;
			if (0 < Height)
			{
				do
				{
					uint columns = (uint)Width;
					uint rowSize;
					if (columns <= 268435455u)
					{
						rowSize = columns * (uint)sizeof(HsvColor);
					}
					else
					{
						rowSize = uint.MaxValue;
					}
					HsvRows[row] = (HsvColor*)Module1.alloc(rowSize);
					row++;
				}
				while (row < Height);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseAll();
				return;
			}
			ReleaseRows();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
