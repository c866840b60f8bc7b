/*
 * Derived per-cell data for a mesh of Width x Height cells, built from a MeshData of the same
 * size. Each cell is split into two triangles. For each triangle, culmtrx stores affine functions
 * that give local cell coordinates from picture x, y, and it also stores the cell's bounding box.
 * Depending on type, the cells also hold mask weights for the two triangles (odd type) and
 * bilinear colour coefficients for nine channels (type below 2), which culmask and culclrca
 * compute from the MeshData. All arrays are native blocks from Module1.alloc and are freed on
 * dispose.
 */
using System;

namespace imgmesh
{
	public class MeshCells : IDisposable
	{
		public int Width;

		public int Height;

		public int type;

		public unsafe mshcel* mshset;

		public unsafe mshcem* CellMasks;

		public unsafe mshcen* CellNeighbors;

		public unsafe ColorCoefficient* ColorCoefficients;

		// per cell: colour sums of [0] the original and [1] the colour-edited picture, filled by the renderer
		public unsafe HsvColor* CellColors;

		public unsafe MeshCells(MeshData d)
		{
			Width = d.Width;
			Height = d.Height;
			type = d.type;
			int n = Width * Height;
			// One mshcel per cell. Masks exist only for odd type and coefficients only for type 0
			// or 1; otherwise those pointers keep their default null.
			mshset = (mshcel*)Module1.alloc((uint)(n * sizeof(mshcel)));
			if (type % 2 == 1) CellMasks = (mshcem*)Module1.alloc((uint)(n * sizeof(mshcem)));
			if (type < 2) ColorCoefficients = (ColorCoefficient*)Module1.alloc((uint)(9 * n * sizeof(ColorCoefficient)));
			CellColors = (HsvColor*)Module1.alloc((uint)(2 * n * sizeof(HsvColor)));
		}

		/// <summary>
		/// Copies element by element; masks and coefficients are copied only when the source has
		/// them.
		/// </summary>
		public unsafe MeshCells(MeshCells c)
		{
			Width = c.Width;
			Height = c.Height;
			type = c.type;
			int n = Width * Height;
			mshset = (mshcel*)Module1.alloc((uint)(n * sizeof(mshcel)));
			CellColors = (HsvColor*)Module1.alloc((uint)(2 * n * sizeof(HsvColor)));
			for (int i = 0; i < n; i++)
			{
				mshset[i] = c.mshset[i];
				CellColors[2 * i] = c.CellColors[2 * i];
				CellColors[2 * i + 1] = c.CellColors[2 * i + 1];
			}
			if (c.CellMasks != null)
			{
				CellMasks = (mshcem*)Module1.alloc((uint)(n * sizeof(mshcem)));
				for (int i = 0; i < n; i++) CellMasks[i] = c.CellMasks[i];
			}
			if (c.ColorCoefficients != null)
			{
				ColorCoefficients = (ColorCoefficient*)Module1.alloc((uint)(9 * n * sizeof(ColorCoefficient)));
				for (int i = 0; i < 9 * n; i++) ColorCoefficients[i] = c.ColorCoefficients[i];
			}
		}

		// the per-triangle mapping pixel -> cell coordinate (s, t) of every cell
		public unsafe void culmtrx(MeshData d)
		{
			int w1 = Width + 1;
			for (int i = 0; i < Height; i++)
			{
				for (int j = 0; j < Width; j++)
				{
					// Points are stored Width + 1 to a row; a and b lie on grid row i and c and e
					// on row i + 1.
					posflt* a = d.Positions + i * w1 + j;
					posflt* b = a + 1;
					posflt* c = a + w1;
					posflt* e = c + 1;
					mshcel* m = mshset + i * Width + j;
					trimtrx(a, b, c, &m->s0, 0f);
					// With f = 1 the second triangle measures from e, so both triangles map a to
					// (0, 0), b to (1, 0), c to (0, 1) and e to (1, 1), and s, t run on across the
					// shared b-c diagonal.
					trimtrx(e, c, b, &m->s1, 1f);
					m->minx = Math.Min(Math.Min(a->fx, b->fx), Math.Min(c->fx, e->fx));
					m->maxx = Math.Max(Math.Max(a->fx, b->fx), Math.Max(c->fx, e->fx));
					m->miny = Math.Min(Math.Min(a->fy, b->fy), Math.Min(c->fy, e->fy));
					m->maxy = Math.Max(Math.Max(a->fy, b->fy), Math.Max(c->fy, e->fy));
				}
			}
		}

		// p = o + s'*(ps - o) + t'*(pt - o); r gets s, t as affine functions of x, y (f = 1: s = 1 - s', t = 1 - t')
		private static unsafe void trimtrx(posflt* o, posflt* ps, posflt* pt, float* r, float f)
		{
			// Solves p - o = s' * (ps - o) + t' * (pt - o) by Cramer's rule. Example: o = (0, 0),
			// ps = (2, 0), pt = (0, 2) gives det = 4, r[1] = r[5] = 0.5 and all other terms 0, so
			// the point (1, 1) maps to s = t = 0.5.
			float ax = ps->fx - o->fx, ay = ps->fy - o->fy, bx = pt->fx - o->fx, by = pt->fy - o->fy;
			float det = ax * by - bx * ay;
			float g = f > 0f ? -1f : 1f;
			if (det == 0f)
			{
				// a flat triangle holds no pixel: s lies outside 0..1 everywhere
				for (int k = 0; k < 6; k++) r[k] = 0f;
				r[0] = f > 0f ? 2f : -1f;
				return;
			}
			r[1] = g * by / det; r[2] = -g * bx / det;
			r[0] = f - (r[1] * o->fx + r[2] * o->fy);
			r[4] = -g * ay / det; r[5] = g * ax / det;
			r[3] = f - (r[4] * o->fx + r[5] * o->fy);
		}

		// cell masks 0..1 of the two triangles from MeshData.Mask (0..15)
		public unsafe void culmask(MeshData d)
		{
			if (CellMasks == null || d.Mask == null) return;
			for (int i = 0; i < Height; i++)
			{
				for (int j = 0; j < Width; j++)
				{
					// Each cell takes the mask byte at its first grid point. The values 0..15
					// become 0..1, so 15 gives 1 and 6 gives 0.4.
					posbyt* b = d.Mask + i * (Width + 1) + j;
					CellMasks[i * Width + j].m0 = b->m0 / 15f;
					CellMasks[i * Width + j].m1 = b->m1 / 15f;
				}
			}
		}

		// colour coefficients of all channels
		public void culclrca(MeshData d)
		{
			for (int k = 0; k < 5; k++) culclrc(d, k);
			culclrc(d, 5);
			culclrc(d, 6);
		}

		// colour coefficients of channel k (0..4), of the colour shift pair (5) or the bright-by-colour pair (6)
		public void culclrc(MeshData d, int k)
		{
			if (k < 5) culcoef(d, k);
			else
			{
				// k = 5 covers channels 5 and 6 and k = 6 covers 7 and 8, so culclrca fills all
				// nine coefficient blocks.
				culcoef(d, 2 * k - 5);
				culcoef(d, 2 * k - 4);
			}
		}

		private unsafe void culcoef(MeshData d, int k)
		{
			if (ColorCoefficients == null) return;
			float* ch = d.Channels[k];
			// Channel k has its own block of Width * Height coefficients.
			ColorCoefficient* cc = ColorCoefficients + k * Width * Height;
			for (int i = 0; i < Height; i++)
			{
				for (int j = 0; j < Width; j++, cc++)
				{
					// A channel stores a 2 x 2 block per cell, in rows 2 * Width floats long. The
					// four corner values become value = a + b*s + c*t + d*s*t; for example,
					// corners 1, 3, 5, 9 give a = 1, b = 2, c = 4, d = 2, which is 9 at s = t = 1.
					float* top = ch + i * 4 * Width + 2 * j;
					float* bot = top + 2 * Width;
					cc->a = top[0];
					cc->b = top[1] - top[0];
					cc->c = bot[0] - top[0];
					cc->d = top[0] - top[1] - bot[0] + bot[1];
				}
			}
		}

		private unsafe void ReleaseCells()
		{
			Module1.free(mshset);
			Module1.free(CellMasks); Module1.free(ColorCoefficients); Module1.free(CellColors);
		}

		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseCells();
				return;
			}
			ReleaseCells();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
