using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace imgmesh
{
	public class ImageBuffer : IDisposable
	{
		public int Width;

		public int Height;

		public int Stride;

		public float FloatWidth;

		public float FloatHeight;

		public byte tmp;

		public Color Background = default(Color);

		public string name;

		public string safe;

		public Bitmap img;

		public unsafe HsvColor** HsvRows;

		public unsafe ImageBuffer(Image im, string st, Color cl)
		{
			Width = im.Width;
			Graphics graphics;
			Bitmap bitmap;
			int height = im.Height;
			Height = height;
			int width = Width;
			Stride = width << 2;
			FloatWidth = width;
			FloatHeight = height;
			Background = cl;
			name = string.Copy(st);
			safe = Path.GetFileName(st);
			bitmap = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);
			img = bitmap;
			graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Background);
			graphics.DrawImage(im, 0, 0, Width, Height);
			HsvRows = null;
			tmp = 0;
		}

		public unsafe ImageBuffer(int ix, int iy, Color cl)
		{
			Width = ix;
			Height = iy;
			Background = cl;
			int width = Width;
			Stride = width << 2;
			FloatWidth = width;
			int height = Height;
			FloatHeight = height;
			name = string.Empty;
			safe = "(temporary)";
			if (height * width != 0)
			{
				Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
				img = bitmap;
				Graphics.FromImage(bitmap).Clear(Background);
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
			int width = Width;
			Stride = width << 2;
			FloatWidth = width;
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
					Module1.gb(HsvRows[row]);
					row++;
				}
				while (row < Height);
			}
			Module1.gb(HsvRows);
		}

		private unsafe void ReleaseRows()
		{
			if (HsvRows != null)
			{
				int row = 0;
				if (0 < Height)
				{
					do
					{
						Module1.gb(HsvRows[row]);
						row++;
					}
					while (row < Height);
				}
				Module1.gb(HsvRows);
			}
		}

		public unsafe void AllocateHsv()
		{
			if (HsvRows != null)
			{
				return;
			}
			int rows = Height;
			uint size;
			if ((uint)rows <= 1073741823u)
			{
				size = (uint)(rows << 2);
			}
			else
			{
				size = uint.MaxValue;
			}
			HsvRows = (HsvColor**)Module1.ga(size);
			int row = 0;
			if (0 < Height)
			{
				do
				{
					uint columns = (uint)Width;
					uint rowSize;
					if (columns <= 268435455u)
					{
						rowSize = columns * 16u;
					}
					else
					{
						rowSize = uint.MaxValue;
					}
					HsvRows[row] = (HsvColor*)Module1.ga(rowSize);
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
