/*
 * Holds one of 30 fixed colour schemes, chosen by the index num: a start, middle and end colour
 * plus a border colour. The int constructors set num and fill the colours from the table in
 * LoadPalette. The copy constructor and op_Assign copy all five fields without consulting that
 * table. mshclrinc steps through the schemes in a cycle. Dispose(bool) is empty, so disposing only
 * suppresses finalization.
 */
using System;
using System.Drawing;

namespace imgmesh
{
	public class ColorPalette : IDisposable
	{
		/// <summary>
		/// Scheme index, meant to lie in 0..29; LoadPalette leaves the colours untouched for any
		/// other value, so ColorPalette(50) keeps default(Color) in all four fields.
		/// </summary>
		public int num = 0;

		public Color StartColor = default(Color);

		public Color MiddleColor = default(Color);

		public Color EndColor = default(Color);

		public Color BorderColor = default(Color);

		/// <summary>
		/// Copies the fields directly, so the copy also keeps colours that were edited after
		/// LoadPalette and no longer match the table row for num.
		/// </summary>
		public ColorPalette(ColorPalette c)
		{
			num = c.num;
			StartColor = c.StartColor;
			MiddleColor = c.MiddleColor;
			EndColor = c.EndColor;
			BorderColor = c.BorderColor;
		}

		public ColorPalette(int n)
		{
			num = n;
			LoadPalette();
		}

		public ColorPalette()
		{
			num = 0;
			LoadPalette();
		}

		/// <summary>
		/// Assignment-style copy that returns this for chaining; the reference check skips the
		/// copying when a palette is assigned to itself, and a null c throws at the first field
		/// read.
		/// </summary>
		public ColorPalette op_Assign(ColorPalette c)
		{
			if (this != c)
			{
				num = c.num;
				StartColor = c.StartColor;
				MiddleColor = c.MiddleColor;
				EndColor = c.EndColor;
				BorderColor = c.BorderColor;
			}
			return this;
		}

		public void LoadPalette()
		{
			// A chain of comparisons picks the row. In rows 6..11 the end colour is white and in
			// rows 12..17 it is black, with the border equal to the end colour; for example num 3
			// gives Blue, Magenta, Cyan with a Blue border.
			if (num == 0)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Cyan;
				EndColor = Color.Magenta;
				BorderColor = Color.Red;
			}
			else if (num == 1)
			{
				StartColor = Color.Lime;
				MiddleColor = Color.Yellow;
				EndColor = Color.Cyan;
				BorderColor = Color.Blue;
			}
			else if (num == 2)
			{
				StartColor = Color.Red;
				MiddleColor = Color.Magenta;
				EndColor = Color.Yellow;
				BorderColor = Color.Lime;
			}
			else if (num == 3)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Magenta;
				EndColor = Color.Cyan;
				BorderColor = Color.Blue;
			}
			else if (num == 4)
			{
				StartColor = Color.Lime;
				MiddleColor = Color.Cyan;
				EndColor = Color.Yellow;
				BorderColor = Color.Lime;
			}
			else if (num == 5)
			{
				StartColor = Color.Red;
				MiddleColor = Color.Yellow;
				EndColor = Color.Magenta;
				BorderColor = Color.Red;
			}
			else if (num == 6)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Cyan;
				EndColor = Color.White;
				BorderColor = Color.White;
			}
			else if (num == 7)
			{
				StartColor = Color.Lime;
				MiddleColor = Color.Yellow;
				EndColor = Color.White;
				BorderColor = Color.White;
			}
			else if (num == 8)
			{
				StartColor = Color.Red;
				MiddleColor = Color.Magenta;
				EndColor = Color.White;
				BorderColor = Color.White;
			}
			else if (num == 9)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Magenta;
				EndColor = Color.White;
				BorderColor = Color.White;
			}
			else if (num == 10)
			{
				StartColor = Color.Lime;
				MiddleColor = Color.Cyan;
				EndColor = Color.White;
				BorderColor = Color.White;
			}
			else if (num == 11)
			{
				StartColor = Color.Red;
				MiddleColor = Color.Yellow;
				EndColor = Color.White;
				BorderColor = Color.White;
			}
			else if (num == 12)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Cyan;
				EndColor = Color.Black;
				BorderColor = Color.Black;
			}
			else if (num == 13)
			{
				StartColor = Color.Yellow;
				MiddleColor = Color.Lime;
				EndColor = Color.Black;
				BorderColor = Color.Black;
			}
			else if (num == 14)
			{
				StartColor = Color.Magenta;
				MiddleColor = Color.Red;
				EndColor = Color.Black;
				BorderColor = Color.Black;
			}
			else if (num == 15)
			{
				StartColor = Color.Magenta;
				MiddleColor = Color.Blue;
				EndColor = Color.Black;
				BorderColor = Color.Black;
			}
			else if (num == 16)
			{
				StartColor = Color.Cyan;
				MiddleColor = Color.Lime;
				EndColor = Color.Black;
				BorderColor = Color.Black;
			}
			else if (num == 17)
			{
				StartColor = Color.Yellow;
				MiddleColor = Color.Red;
				EndColor = Color.Black;
				BorderColor = Color.Black;
			}
			else if (num == 18)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Cyan;
				EndColor = Color.Red;
				BorderColor = Color.Magenta;
			}
			else if (num == 19)
			{
				StartColor = Color.Lime;
				MiddleColor = Color.Red;
				EndColor = Color.Blue;
				BorderColor = Color.Cyan;
			}
			else if (num == 20)
			{
				StartColor = Color.Red;
				MiddleColor = Color.Blue;
				EndColor = Color.Lime;
				BorderColor = Color.Yellow;
			}
			else if (num == 21)
			{
				StartColor = Color.Yellow;
				MiddleColor = Color.Magenta;
				EndColor = Color.Lime;
				BorderColor = Color.Yellow;
			}
			else if (num == 22)
			{
				StartColor = Color.Magenta;
				MiddleColor = Color.Cyan;
				EndColor = Color.Yellow;
				BorderColor = Color.Lime;
			}
			else if (num == 23)
			{
				StartColor = Color.Cyan;
				MiddleColor = Color.Yellow;
				EndColor = Color.Magenta;
				BorderColor = Color.Red;
			}
			else if (num == 24)
			{
				StartColor = Color.Lime;
				MiddleColor = Color.Blue;
				EndColor = Color.Red;
				BorderColor = Color.Magenta;
			}
			else if (num == 25)
			{
				StartColor = Color.Red;
				MiddleColor = Color.Lime;
				EndColor = Color.Blue;
				BorderColor = Color.Cyan;
			}
			else if (num == 26)
			{
				StartColor = Color.Blue;
				MiddleColor = Color.Red;
				EndColor = Color.Lime;
				BorderColor = Color.Yellow;
			}
			else if (num == 27)
			{
				StartColor = Color.Magenta;
				MiddleColor = Color.Yellow;
				EndColor = Color.Cyan;
				BorderColor = Color.Blue;
			}
			else if (num == 28)
			{
				StartColor = Color.Cyan;
				MiddleColor = Color.Magenta;
				EndColor = Color.Yellow;
				BorderColor = Color.Lime;
			}
			else if (num == 29)
			{
				StartColor = Color.Yellow;
				MiddleColor = Color.Lime;
				EndColor = Color.Magenta;
				BorderColor = Color.Red;
			}
		}

		/// <summary>
		/// Advances to the next scheme and reloads it; num 29 becomes 30, wraps to 0 and loads
		/// Blue, Cyan, Magenta with a Red border. A num above 29 also resets to 0, while a negative
		/// num only counts up and loads nothing until it reaches 0.
		/// </summary>
		public void mshclrinc()
		{
			num++;
			if (num >= 30)
			{
				num = 0;
			}
			LoadPalette();
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Standard dispose pattern; finalization is suppressed even though Dispose(bool) frees
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
