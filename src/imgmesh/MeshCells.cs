using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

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

		private unsafe void ReleaseCells()
		{
			Module1.gb(mshset);
		}

		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				Module1.gb(mshset);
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
