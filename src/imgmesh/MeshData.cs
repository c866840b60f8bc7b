/*
 * Holds a deformable grid of (Width + 1) x (Height + 1) points over a picture. Depending on type,
 * it also holds a per-point mask and nine per-cell colour channels of four values per cell. The
 * constructors allocate this in native memory. The resizing copy constructor maps an existing mesh
 * onto a grid with columns and rows added or removed, and it extrapolates new points from the step
 * of the old edge cells. mshini and clrini set the starting positions and neutral channel values.
 * average and averagebox summarize the points into Averages and BoundingBox, and savemsh writes
 * the mesh as a text file.
 */
using System;
using System.IO;

namespace imgmesh
{
	public class MeshData : IDisposable
	{
		public int Width;

		public int Height;

		/// <summary>
		/// Odd values get a Mask and values below 2 get Channels: 0 has channels only, 1 has both,
		/// 2 has neither and 3 has a mask only.
		/// </summary>
		public int type;

		public string name;

		public string comm;

		public unsafe posflt* Positions;

		public unsafe posbyt* Mask;

		public unsafe MatrixData* Averages;

		public unsafe posflt* BoundingBox;

		public unsafe float** Channels;

		public unsafe MeshData(int mx, int my, int t)
		{
			Width = mx;
			Height = my;
			type = t;
			name = "mesh.msh";
			comm = string.Empty;
			// Averages, the four BoundingBox points and the nine-slot Channels table are allocated
			// even for an empty mesh, while Positions, Mask and the channel blocks are allocated
			// only when Width * Height is non-zero.
			Averages = (MatrixData*)Module1.alloc((uint)sizeof(MatrixData));
			BoundingBox = (posflt*)Module1.alloc((uint)(4 * sizeof(posflt)));
			Channels = (float**)Module1.alloc((uint)(9 * sizeof(float*)));
			if (Width * Height != 0)
			{
				uint points = (uint)((Width + 1) * (Height + 1));
				uint size;
				if (points <= 536870911u)
				{
					size = points * (uint)sizeof(posflt);
				}
				else
				{
					size = uint.MaxValue;
				}
				Positions = (posflt*)Module1.alloc(size);
				if (type % 2 == 1)
				{
					uint maskPoints = (uint)((Height + 1) * (Width + 1));
					uint maskSize;
					if (maskPoints <= 2147483647u)
					{
						maskSize = maskPoints * (uint)sizeof(posbyt);
					}
					else
					{
						maskSize = uint.MaxValue;
					}
					Mask = (posbyt*)Module1.alloc(maskSize);
				}
				else
				{
					Mask = null;
				}
				if (type < 2)
				{
					// Four floats per cell (its 2 x 2 block), so the byte size is four times the
					// count; a count above the limit asks for uint.MaxValue bytes instead of the
					// product.
					uint count0 = (uint)(Height * Width << 2);
					Channels[0] = (float*)Module1.alloc(count0 <= 1073741823u ? count0 << 2 : uint.MaxValue);
					uint count1 = (uint)(Height * Width << 2);
					Channels[1] = (float*)Module1.alloc(count1 <= 1073741823u ? count1 << 2 : uint.MaxValue);
					uint count2 = (uint)(Height * Width << 2);
					Channels[2] = (float*)Module1.alloc(count2 <= 1073741823u ? count2 << 2 : uint.MaxValue);
					uint count3 = (uint)(Height * Width << 2);
					Channels[3] = (float*)Module1.alloc(count3 <= 1073741823u ? count3 << 2 : uint.MaxValue);
					uint count4 = (uint)(Height * Width << 2);
					Channels[4] = (float*)Module1.alloc(count4 <= 1073741823u ? count4 << 2 : uint.MaxValue);
					uint count5 = (uint)(Height * Width << 2);
					Channels[5] = (float*)Module1.alloc(count5 <= 1073741823u ? count5 << 2 : uint.MaxValue);
					uint count6 = (uint)(Height * Width << 2);
					Channels[6] = (float*)Module1.alloc(count6 <= 1073741823u ? count6 << 2 : uint.MaxValue);
					uint count7 = (uint)(Height * Width << 2);
					Channels[7] = (float*)Module1.alloc(count7 <= 1073741823u ? count7 << 2 : uint.MaxValue);
					uint count8 = (uint)(Height * Width << 2);
					Channels[8] = (float*)Module1.alloc(count8 <= 1073741823u ? count8 << 2 : uint.MaxValue);
				}
				else
				{
					Channels[0] = null;
					Channels[1] = null;
					Channels[2] = null;
					Channels[3] = null;
					Channels[4] = null;
					Channels[5] = null;
					Channels[6] = null;
					Channels[7] = null;
					Channels[8] = null;
				}
			}
		}

		/// <summary>
		/// A plain copy: no rows or columns are added, and Averages and BoundingBox are not
		/// recomputed.
		/// </summary>
		public unsafe MeshData(MeshData d) : this(d, 0, 0, 0, 0, 0)
		{
		}

		// the same mesh with w0/w1 columns and h0/h1 rows added (negative: removed) at left/right/top/bottom
		public unsafe MeshData(MeshData d, int w0, int w1, int h0, int h1, int ch) : this(d.Width + w0 + w1, d.Height + h0 + h1, d.type)
		{
			name = d.name;
			comm = d.comm;
			*Averages = *d.Averages;
			for (int k = 0; k < 4; k++) BoundingBox[k] = d.BoundingBox[k];
			// A new mesh with no cells keeps only the copied name, comment and summaries.
			if (Width * Height == 0) return;
			for (int i = 0; i <= Height; i++)
			{
				// si, sj are positions in the old grid, and ci, cj are those positions clamped
				// into it. Example: with old x values 0, 10, 20 and w0 = 1, new point j = 0 has sj
				// = -1, cj = 0, and x = 0 - 1 * (10 - 0) = -10.
				int si = i - h0;
				int ci = Math.Min(Math.Max(si, 0), d.Height);
				int ia = ci > 0 ? ci - 1 : 0;
				for (int j = 0; j <= Width; j++)
				{
					int sj = j - w0;
					int cj = Math.Min(Math.Max(sj, 0), d.Width);
					int ja = cj > 0 ? cj - 1 : 0;
					posflt* row = d.Positions + ci * (d.Width + 1);
					// col is the point one row above the clamped one, or row 0 when ci is 0, so
					// col[d.Width + 1] - col gives the vertical step of the nearest edge cell.
					posflt* col = d.Positions + ia * (d.Width + 1) + cj;
					posflt* p = Positions + i * (Width + 1) + j;
					// points outside the old mesh go on with the step of its edge cells
					p->fx = row[cj].fx + (sj - cj) * (row[ja + 1].fx - row[ja].fx) + (si - ci) * (col[d.Width + 1].fx - col->fx);
					p->fy = row[cj].fy + (sj - cj) * (row[ja + 1].fy - row[ja].fy) + (si - ci) * (col[d.Width + 1].fy - col->fy);
					if (Mask != null)
					{
						// Only points that exist in the old grid keep their mask; new points get
						// 15 in both halves.
						Mask[i * (Width + 1) + j] = (sj == cj && si == ci) ? d.Mask[ci * (d.Width + 1) + cj] : new posbyt { m0 = 15, m1 = 15 };
					}
				}
			}
			if (type < 2)
			{
				for (int k = 0; k < 9; k++)
				{
					float* dst = Channels[k];
					float* src = d.Channels[k];
					for (int i = 0; i < Height; i++)
					{
						// Channel blocks of added cells repeat the nearest old cell, clamped to
						// rows 0..d.Height - 1 and columns 0..d.Width - 1.
						int ci = Math.Min(Math.Max(i - h0, 0), d.Height - 1);
						for (int r = 0; r < 2; r++)
						{
							for (int j = 0; j < Width; j++)
							{
								int cj = Math.Min(Math.Max(j - w0, 0), d.Width - 1);
								dst[(i * 2 + r) * 2 * Width + 2 * j] = src[(ci * 2 + r) * 2 * d.Width + 2 * cj];
								dst[(i * 2 + r) * 2 * Width + 2 * j + 1] = src[(ci * 2 + r) * 2 * d.Width + 2 * cj + 1];
							}
						}
					}
				}
			}
			// With ch > 0 the summaries are recomputed from the new points; otherwise the copies
			// from d are kept.
			if (ch > 0)
			{
				average();
				averagebox();
			}
		}

		// spreads the grid points evenly over an fw x fh picture
		public unsafe void mshini(float fw, float fh)
		{
			for (int i = 0; i <= Height; i++)
			{
				for (int j = 0; j <= Width; j++)
				{
					posflt* p = Positions + i * (Width + 1) + j;
					// Example: Width 4 and fw 100 put the columns at 0, 25, 50, 75 and 100.
					p->fx = fw * j / Width;
					p->fy = fh * i / Height;
					if (Mask != null)
					{
						Mask[i * (Width + 1) + j].m0 = 15;
						Mask[i * (Width + 1) + j].m1 = 15;
					}
				}
			}
		}

		// neutral colour channels: 1 for mix rate, contrast, chroma; 0 for the others
		public unsafe void clrini()
		{
			if (type >= 2) return;
			// Four values per cell in each of the nine channels.
			int n = Width * Height * 4;
			for (int k = 0; k < 9; k++)
			{
				float c0 = (k == 0 || k == 3 || k == 4) ? 1f : 0f;
				float* c = Channels[k];
				for (int i = 0; i < n; i++) c[i] = c0;
			}
		}

		// mean point, covariance, mean column and row steps and extent of the grid points
		public unsafe void average()
		{
			MatrixData* a = Averages;
			int n = (Width + 1) * (Height + 1);
			// One pass gathers the sums, and the covariance comes from the mean of the products
			// minus the product of the means. Example: a single cell with points (0,0), (2,0),
			// (0,4), (2,4) gives ax = 1, ay = 2, sxx = 1, syy = 4, cx = 2 and ry = 4.
			float sx = 0, sy = 0, sxx = 0, sxy = 0, syy = 0, cx = 0, cy = 0, rx = 0, ry = 0;
			a->minx = a->maxx = Positions->fx;
			a->miny = a->maxy = Positions->fy;
			for (int i = 0; i <= Height; i++)
			{
				for (int j = 0; j <= Width; j++)
				{
					posflt* p = Positions + i * (Width + 1) + j;
					sx += p->fx; sy += p->fy;
					sxx += p->fx * p->fx; sxy += p->fx * p->fy; syy += p->fy * p->fy;
					if (j < Width) { cx += p[1].fx - p->fx; cy += p[1].fy - p->fy; }
					if (i < Height) { rx += p[Width + 1].fx - p->fx; ry += p[Width + 1].fy - p->fy; }
					a->minx = Math.Min(a->minx, p->fx); a->maxx = Math.Max(a->maxx, p->fx);
					a->miny = Math.Min(a->miny, p->fy); a->maxy = Math.Max(a->maxy, p->fy);
				}
			}
			a->n = n;
			a->ax = sx / n; a->ay = sy / n;
			a->sxx = sxx / n - a->ax * a->ax; a->sxy = sxy / n - a->ax * a->ay; a->syy = syy / n - a->ay * a->ay;
			// There are Width * (Height + 1) horizontal neighbour pairs and Height * (Width + 1)
			// vertical ones, which are the divisors for the mean steps.
			a->cx = cx / (Width * (Height + 1)); a->cy = cy / (Width * (Height + 1));
			a->rx = rx / (Height * (Width + 1)); a->ry = ry / (Height * (Width + 1));
		}

		// BoundingBox: [0] least x,y, [1] most x,y, [2] average left,top edge, [3] average width,height
		public unsafe void averagebox()
		{
			// l and r sum x over the first and last columns, and t and b sum y over the first and
			// last rows. For the grid (0,0), (2,0), (0,4), (2,4) this gives [2] = (0, 0) and [3] =
			// (2, 4).
			float l = 0, r = 0, t = 0, b = 0;
			posflt* bx = BoundingBox;
			bx[0] = bx[1] = *Positions;
			for (int i = 0; i <= Height; i++)
			{
				for (int j = 0; j <= Width; j++)
				{
					posflt* p = Positions + i * (Width + 1) + j;
					bx[0].fx = Math.Min(bx[0].fx, p->fx); bx[0].fy = Math.Min(bx[0].fy, p->fy);
					bx[1].fx = Math.Max(bx[1].fx, p->fx); bx[1].fy = Math.Max(bx[1].fy, p->fy);
					if (j == 0) l += p->fx;
					if (j == Width) r += p->fx;
					if (i == 0) t += p->fy;
					if (i == Height) b += p->fy;
				}
			}
			bx[2].fx = l / (Height + 1); bx[2].fy = t / (Width + 1);
			bx[3].fx = r / (Height + 1) - bx[2].fx; bx[3].fy = b / (Width + 1) - bx[2].fy;
		}

		private unsafe void ReleaseAll()
		{
			if (type < 2)
			{
				// Each channel block is freed before the Channels table that holds its address.
				for (int k = 0; k < 9; k++) Module1.free(Channels[k]);
			}
			if (type % 2 == 1)
			{
				Module1.free(Mask);
			}
			Module1.free(Positions);
			Module1.free(Channels); Module1.free(Averages); Module1.free(BoundingBox);
		}

		private unsafe void ReleaseNative()
		{
			if (type < 2)
			{
				for (int k = 0; k < 9; k++) Module1.free(Channels[k]);
			}
			if (type % 2 == 1)
			{
				Module1.free(Mask);
			}
			Module1.free(Positions);
			Module1.free(Channels); Module1.free(Averages); Module1.free(BoundingBox);
		}

		/// <summary>
		/// Writes the comment line, then a header with the cell counts and BoundingBox[2] and [3]
		/// to three decimals. One line per grid point follows, in row order, with x and y to four
		/// decimals and a byte that packs m1 into the high four bits and m0 into the low ones, or
		/// 255 without a mask; for example, m0 = 15 and m1 = 3 give 63.
		/// </summary>
		public unsafe void savemsh()
		{
			posflt* position = Positions;
			posbyt* mask = Mask;
			if (File.Exists(name))
			{
				File.Delete(name);
			}
			StreamWriter streamWriter = new StreamWriter(name);
			streamWriter.WriteLine(comm);
			streamWriter.WriteLine(" {0}  {1}  {2:F3}  {3:F3}  {4:F3}  {5:F3} ", Width, Height, BoundingBox[2].fx, BoundingBox[2].fy, BoundingBox[3].fx, BoundingBox[3].fy);
			int num = (Height + 1) * (Width + 1);
			if (num > 0)
			{
				do
				{
					streamWriter.WriteLine(" {0:F4}  {1:F4}  {2} ", position->fx, position->fy, Mask == null ? 255 : mask->m1 * 16 + mask->m0);
					position++;
					mask++;
					num--;
				}
				while (num > 0);
			}
			streamWriter.Close();
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseAll();
				return;
			}
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
