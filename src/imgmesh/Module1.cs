using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace imgmesh
{
	public static class Module1
	{
		public const int imgmax = 4;     // src0..3, back + ref1..3
		public const int winmax = 3;     // windows with Mesh, and Image Only
		public const int gmshx = 16;     // initial mesh cells across
		public const int gmshy = 12;     // initial mesh cells down
		public const float sn60 = 0.8660254f;

		public static int imgprsnm;      // sources present
		public static int dstprsnm;      // destination images present (back + refs)
		public static int dstimgnm;      // background of the composite: 0 back, 1..3 ref

		private static readonly string[] huename = { "Red", "Yellow", "Green", "Cyan", "Blue", "Magenta" };

		public static unsafe void* alloc(uint size)
		{
			// The block is zero-filled byte by byte, so callers can rely on zeroed fields and
			// counts. Release it only with free.
			byte* p = (byte*)Marshal.AllocHGlobal(new IntPtr((long)size)).ToPointer();
			for (uint i = 0; i < size; i++) p[i] = 0;
			return p;
		}

		public static unsafe void free(void* p)
		{
			// A null pointer is ignored, so a pointer cleared after its first free can be freed
			// again harmlessly.
			if (p != null) Marshal.FreeHGlobal(new IntPtr(p));
		}

		public static unsafe magnfd* setmagnfd(magnfd* m, float x, float y, float w, float h)
		{
			m->x = x; m->y = y; m->w = w; m->h = h;
			// Returns m so the call can be used in an assignment.
			return m;
		}

		public static SizeF sizediv(ref SizeF a, ref float b)
		{
			// b = 0 gives infinite or NaN components rather than an exception.
			return new SizeF(a.Width / b, a.Height / b);
		}

		public static SizeF sizemul(ref SizeF a, ref float b)
		{
			return new SizeF(a.Width * b, a.Height * b);
		}

		public static SizeF sizefloor(ref SizeF a)
		{
			return new SizeF((float)Math.Floor(a.Width), (float)Math.Floor(a.Height));
		}

		public static bool sizenonneg(ref SizeF a)
		{
			return a.Width >= 0 && a.Height >= 0;
		}

		public static float roundf(float a)
		{
			// Halves round upward: 2.5 gives 3, and -2.5 gives -2.
			return (float)Math.Floor(a + 0.5f);
		}

		// hue of a colour: nearest named hue and the offset in degrees
		public static unsafe string huetext(HsvColor* c)
		{
			// Below a chroma of 0.001 the angle means nothing, so no hue is named.
			if (c->u * c->u + c->v * c->v < 1e-6f) return "Hue:--";
			int deg = (int)roundf((float)(Math.Atan2(c->v, c->u) * 180.0 / Math.PI));
			// Angles are moved into [-30, 330) so each named hue covers the 60 degrees centred on
			// its multiple of 60.
			if (deg < -30) deg += 360;
			int n = (deg + 30) / 60 % 6;
			// The offset runs from -30 to +29 and always shows its sign: 100 degrees gives
			// "Hue:Green-20", and 0 gives "Hue:Red+0".
			return string.Format("Hue:{0}{1:+0;-0;+0}", huename[n], deg - n * 60);
		}
	}
}
