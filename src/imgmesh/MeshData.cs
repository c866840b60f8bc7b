using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

namespace imgmesh
{
	public class MeshData : IDisposable
	{
		public int Width;

		public int Height;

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
			Averages = (MatrixData*)Module1.ga(56u);
			BoundingBox = (posflt*)Module1.ga(32u);
			Channels = (float**)Module1.ga(36u);
			if (Width * Height != 0)
			{
				uint points = (uint)((Width + 1) * (Height + 1));
				uint size;
				if (points <= 536870911u)
				{
					size = points << 3;
				}
				else
				{
					size = uint.MaxValue;
				}
				Positions = (posflt*)Module1.ga(size);
				if (type % 2 == 1)
				{
					uint maskPoints = (uint)((Height + 1) * (Width + 1));
					uint maskSize;
					if (maskPoints <= 2147483647u)
					{
						maskSize = maskPoints << 1;
					}
					else
					{
						maskSize = uint.MaxValue;
					}
					Mask = (posbyt*)Module1.ga(maskSize);
				}
				else
				{
					Mask = null;
				}
				if (type < 2)
				{
					uint count0 = (uint)(Height * Width << 2);
					Channels[0] = (float*)Module1.ga(count0 <= 1073741823u ? count0 << 2 : uint.MaxValue);
					uint count1 = (uint)(Height * Width << 2);
					Channels[1] = (float*)Module1.ga(count1 <= 1073741823u ? count1 << 2 : uint.MaxValue);
					uint count2 = (uint)(Height * Width << 2);
					Channels[2] = (float*)Module1.ga(count2 <= 1073741823u ? count2 << 2 : uint.MaxValue);
					uint count3 = (uint)(Height * Width << 2);
					Channels[3] = (float*)Module1.ga(count3 <= 1073741823u ? count3 << 2 : uint.MaxValue);
					uint count4 = (uint)(Height * Width << 2);
					Channels[4] = (float*)Module1.ga(count4 <= 1073741823u ? count4 << 2 : uint.MaxValue);
					uint count5 = (uint)(Height * Width << 2);
					Channels[5] = (float*)Module1.ga(count5 <= 1073741823u ? count5 << 2 : uint.MaxValue);
					uint count6 = (uint)(Height * Width << 2);
					Channels[6] = (float*)Module1.ga(count6 <= 1073741823u ? count6 << 2 : uint.MaxValue);
					uint count7 = (uint)(Height * Width << 2);
					Channels[7] = (float*)Module1.ga(count7 <= 1073741823u ? count7 << 2 : uint.MaxValue);
					uint count8 = (uint)(Height * Width << 2);
					Channels[8] = (float*)Module1.ga(count8 <= 1073741823u ? count8 << 2 : uint.MaxValue);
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

		private unsafe void ReleaseAll()
		{
			if (type < 2)
			{
				Module1.gb(Channels[0]);
			}
			if (type % 2 == 1)
			{
				Module1.gb(Mask);
			}
			Module1.gb(Positions);
		}

		private unsafe void ReleaseNative()
		{
			if (type < 2)
			{
				Module1.gb(Channels[0]);
			}
			if (type % 2 == 1)
			{
				Module1.gb(Mask);
			}
			Module1.gb(Positions);
		}

		public unsafe void savemsh()
		{
			bool flag = true;
			posflt* position = Positions;
			posbyt* mask = Mask;
			if (File.Exists(name) == flag)
			{
				File.Delete(name);
			}
			StreamWriter streamWriter = new StreamWriter(name);
			streamWriter.WriteLine(comm);
			float* box = (float*)BoundingBox;
			object[] array = new object[6];
			array[0] = Width;
			array[1] = Height;
			array[2] = box[4];
			array[3] = box[5];
			array[4] = box[6];
			array[5] = box[7];
			streamWriter.WriteLine(" {0}  {1}  {2:F3}  {3:F3}  {4:F3}  {5:F3} ", array);
			int num = (Height + 1) * (Width + 1);
			if (num > 0)
			{
				do
				{
					float* coordinates = (float*)position;
					byte* maskBytes = (byte*)mask;
					streamWriter.WriteLine(" {0:F4}  {1:F4}  {2} ", coordinates[0], coordinates[1], maskBytes[1] * 16 + maskBytes[0]);
					position = (posflt*)((byte*)position + 8);
					mask = (posbyt*)((byte*)mask + 2);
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
