namespace imgmesh
{
	// grid point or pixel position
	public struct posflt
	{
		public float fx, fy;
	}

	// mort: selection level of a point (0..100) or the first of two ints
	public struct posint
	{
		public int mort, nort;
	}

	// mask levels 0..15 of the two triangles of a square (15 = unmasked)
	public struct posbyt
	{
		public byte m0, m1;
	}

	// where a reference sits in the destination
	public struct magnfd
	{
		public float x, y, w, h;
	}

	// brightness V, chroma axes u (red) and v (green-blue), weight w, spreads
	public struct HsvColor
	{
		public float V, u, v, w, sVV, suu, svv, n;
	}

	// mean point, covariance, mean column and row steps, extent and count of a mesh
	public struct MatrixData
	{
		public float ax, ay, sxx, sxy, syy, cx, cy, rx, ry, minx, miny, maxx, maxy, n;
	}

	// per cell: triangle 0 (upper-left) and 1 (lower-right), pixel -> cell coordinate s,t
	// s = s0 + sx*x + sy*y, t = t0 + tx*x + ty*y; and the pixel box of the cell
	public struct mshcel
	{
		public float s0, sx0, sy0, t0, tx0, ty0, s1, sx1, sy1, t1, tx1, ty1, minx, miny, maxx, maxy;
	}

	// per cell: mask of the two triangles, 0 (masked) .. 1 (unmasked)
	public struct mshcem
	{
		public float m0, m1;
	}

	// per cell: lowest mask of the cell and its eight neighbours (soften edge)
	public struct mshcen
	{
		public float m0, m1;
	}

	// per cell and channel: value = a + b*s + c*t + d*s*t
	public struct ColorCoefficient
	{
		public float a, b, c, d;
	}
}
