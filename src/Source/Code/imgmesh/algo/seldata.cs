using System;
using System.Runtime.InteropServices;

namespace imgmesh
{    
    public partial class Selection : IDisposable
    {
        public int Width;
		public int Height;
		
        unsafe public byte* PointMap = null;
		
        unsafe public byte* TrailMap = null;
        unsafe public byte* SquareMap = null;		
        unsafe public byte* SquareIndexMap = null;
        unsafe public byte* ResultMap = null;
        unsafe public byte* TrailIndexMap = null;
        
        unsafe public int* PointSumX = null;
        unsafe public int* PointSumY = null;
            
        unsafe public int* TrailSumX = null;
        unsafe public int* TrailSumY = null;
		
        unsafe public int* SquareSumX = null;
        unsafe public int* SquareSumY = null;
		
	    public int PointSumCount; 
	    public int LineSum;
	    public int ColorSum;
	    public int PointSumXOverflow;
        public int PointSumYOverflow;
	    public int TrailSum;
	    public int SquareSum;
	    public int PointIStart;
        public int PointIEnd;
        public int PointJStart;
        public int PointJEnd;
        public int ColorCount;

		unsafe public HsvColor* AverageColor = (HsvColor*)MEMORY_ALLOC((uint)sizeof(HsvColor));
        unsafe public MatrixData* AverageMatrix = (MatrixData*)MEMORY_ALLOC((uint)sizeof(MatrixData));
        unsafe  public posflt* AverageBoxS = (posflt*)MEMORY_ALLOC((uint)sizeof(posflt)),
            AverageBoxT = (posflt*)MEMORY_ALLOC((uint)sizeof(posflt)),
            AverageBoxX = (posflt*)MEMORY_ALLOC((uint)sizeof(posflt));

        unsafe private static void* MEMORY_ALLOC(uint size)
        {
            return Marshal.AllocHGlobal(new IntPtr((long)size)).ToPointer();
        }

        unsafe private static void MEMORY_FREE(void* p)
        {
            Marshal.FreeHGlobal(new IntPtr(p));
        }

        unsafe public Selection(Selection  d,  int w0, int w1,  int h0,int h1, int ch)
        {

            Width = d.Width + w0 + w1;
            Height = d.Height + h0 + h1;

            if (Width * Height != 0)
            {
                //pointselection array
                PointMap = (byte*)MEMORY_ALLOC((uint)((Width + 1) * (Height + 1)));
                PointSumX = (int*)MEMORY_ALLOC((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)MEMORY_ALLOC((uint)((Height + 1) * sizeof(int)));
                TrailMap = (byte*)MEMORY_ALLOC((uint)(2 * Height * Width));
                TrailSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                TrailSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                SquareMap = (byte*)MEMORY_ALLOC((uint)(Height * Width));
                SquareSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                SquareSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                ResultMap = (byte*)MEMORY_ALLOC((uint)(2 * Height * Width));

                //create  a ptn matrix
                TrailIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));

                //reset all the values to  false
                resetsel();

                int i, j, m,n;
                int ii, jj;
                byte*  tmp, tmpm;


                for (ii = 0, i = -h0; i <= d.Height + h1; i++, ii++)
                {
                    if (i < 0)
                    {
                        //down
                        n = i;
                        tmp = d.PointMap;
                    }
                    else if (i >= d.Height)
                    {
                        n = i - d.Height;
                        tmp = d.PointMap + (d.Height * (d.Width + 1));
                    }
                    else
                    {
                        n = 0;
                        tmp = d.PointMap + (i * (d.Width + 1));
                    }
                    
                    if (w0 < 0)
                    {
                        //left
                        tmp = tmp - w0;
                    }
                    
                    for (jj=0,j = -w0; j <= d.Width + w1; j++, jj++)
                    {
                        if (j < 0)
                        {
                            //left
                            m = j;
                        }
                        else if (j >= d.Width)
                        {
                            m = j - d.Width;
                        }
                        else
                        {
                            m = 0;
                        }

                        if (m == 0 && n == 0)
                        {
                            tmpm = PointMap + (jj + ii * (Width + 1));
                            *tmpm = *tmp;
                        }
                        else
                        {
                            //select none
                            tmpm = PointMap + (jj + ii * (Width + 1));
                            *tmpm = 0;
                        }

                        //move on only when inside 
                        if (j >= 0 && j < d.Width)
                        {
                                tmp++;
                        }
                    }
                }

                if (ch > 0)
                    checksel();
            }
        }



        unsafe public Selection(Selection d)
        {

            Width = d.Width;
            Height = d.Height;


                //pointselection array
                PointMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)MEMORY_ALLOC((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)MEMORY_ALLOC((uint)((Height + 1) * sizeof(int)));

                PointSumCount = d.PointSumCount; LineSum = d.LineSum; ColorSum = d.ColorSum;


                //create  a ptn matrix
                TrailIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));


                int i, j;

                byte* ptmp1 = PointMap, ptmp2 = d.PointMap, ptmp2tr = d.TrailIndexMap, ptmp2sq = d.SquareIndexMap;
                byte* ptmptr = TrailIndexMap, ptmpsq = SquareIndexMap;
                int* ptrsmy = PointSumY, ptdsmy = d.PointSumY;
                int* ptrsmx = PointSumX, ptdsmx = d.PointSumX;


                for (i = 0; i <= Height; i++)
                {

                    *ptrsmy = *ptdsmy;
                    ptrsmy++;
                    ptdsmy++;


                    for (j = 0; j <= Width; j++)
                    {
                        *ptmp1 = *ptmp2;
                        *ptmptr = *ptmp2tr;
                        *ptmpsq = *ptmp2sq;

                        ptmp1++;
                        ptmp2++;

                        ptmptr++;
                        ptmp2tr++;

                        ptmpsq++;
                        ptmp2sq++;
                    }

                }

                ptrsmx = PointSumX;
                ptdsmx = d.PointSumX;
                for (j = 0; j <= Width; j++)
                {
                    *ptrsmx = *ptdsmx;
                    ptrsmx++;
                    ptdsmx++;
                }





                PointSumXOverflow = d.PointSumXOverflow;
                PointSumYOverflow = d.PointSumYOverflow;
                PointIStart = d.PointIStart;
                PointIEnd = d.PointIEnd;
                PointJStart = d.PointJStart;
                PointJEnd = d.PointJEnd;



                //select inside triangles array
                TrailMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));
                TrailSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                TrailSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                TrailSum = d.TrailSum;


                //select inside squares  array
                SquareMap = (byte*)MEMORY_ALLOC((uint)(Width * Height));
                SquareSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                SquareSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                SquareSum = d.SquareSum;

                //tr ro draw
                ResultMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));








                ptrsmy = TrailSumY;
                ptdsmy = d.TrailSumY;
                byte* ptmptr2 = TrailMap;
                byte* dptmp2tr = d.TrailMap;
                ptrsmx = TrailSumX;



                byte* sqtrsmy = SquareMap;
                byte* dsqtrsmy = d.SquareMap;



                int* sqrsmy = SquareSumY;
                int* dsqrsmy = d.SquareSumY;

                byte* ptrds = ResultMap, ptdrs = d.ResultMap;

                for (i = 0; i < Height; i++)
                {

                    *ptrsmy = *ptdsmy;
                    ptrsmy++;
                    ptdsmy++;

                    *sqrsmy = *dsqrsmy;
                    sqrsmy++;
                    dsqrsmy++;






                    for (j = 0; j < Width; j++)
                    {
                        //right/left
                        *ptmptr2 = *dptmp2tr;
                        ptmptr2++;
                        dptmp2tr++;
                        *ptmptr2 = *dptmp2tr;
                        ptmptr2++;
                        dptmp2tr++;

                        //sq
                        *sqtrsmy = *dsqtrsmy;
                        sqtrsmy++;
                        dsqtrsmy++;

                        //sqdraw
                        *ptrds = *ptdrs;
                        ptrds++;
                        ptdrs++;

                        *ptrds = *ptdrs;
                        ptrds++;
                        ptdrs++;

                    }

                }


                ptrsmx = TrailSumX;
                ptdsmx = d.TrailSumX;

                for (j = 0; j < Width; j++)
                {

                    //upper
                    *ptrsmx = *ptdsmx;
                    ptrsmx++;
                    ptdsmx++;




                }


                int* sqrsmx = SquareSumX;
                int* dsqrsmx = d.SquareSumX;

                for (j = 0; j < Width; j++)
                {
                    //sq-upper
                    *sqrsmx = *dsqrsmx;
                    sqrsmx++;
                    dsqrsmx++;
                }
            

        }

        unsafe public Selection(MeshData  ms)
        {
            Width = ms.Width;
            Height = ms.Height;

            if (Width * Height != 0)
            {
                //pointselection array
                PointMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)MEMORY_ALLOC((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)MEMORY_ALLOC((uint)((Height + 1) * sizeof(int)));
                
                

                //select inside triangles array
                TrailMap=(byte*)MEMORY_ALLOC((uint)(2 * Width * Height));
                TrailSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                TrailSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                

                //select inside squares  array
                SquareMap = (byte*)MEMORY_ALLOC((uint)(Width * Height));
                SquareSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                SquareSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                
                //tr ro draw
                ResultMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));

                //create  a ptn matrix
                TrailIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));

                //reset all the values to  false
                resetsel();
            }
        }
        unsafe public Selection(int mx, int my)
        {
            Width = mx;
            Height = my;

            if (Width * Height != 0)
            {
                //pointselection array
                PointMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)MEMORY_ALLOC((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)MEMORY_ALLOC((uint)((Height + 1) * sizeof(int)));

                


                //select inside triangles array
                TrailMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));
                TrailSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                TrailSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                


                //select inside squares  array
                SquareMap = (byte*)MEMORY_ALLOC((uint)(Width * Height));
                SquareSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                SquareSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                
                //tr ro draw
                ResultMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));

                //create  a ptn matrix
                TrailIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));

                //reset all the values to  false
                resetsel();
            }
        }

        unsafe private void _definalize()
        {
		    MEMORY_FREE(PointMap);
        }



#region MEMORY_MANAGEMENT
        unsafe  ~Selection()
        {
            _definalize();

        }

        unsafe  public Selection op_Assign(Selection d)
        {
            int i,j;
            if (this != d)
            {
                MEMORY_FREE(PointMap);

               

                Width = d.Width;
                Height = d.Height;


                //pointselection array
                PointMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)MEMORY_ALLOC((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)MEMORY_ALLOC((uint)((Height + 1) * sizeof(int)));

                PointSumCount = d.PointSumCount; LineSum = d.LineSum; ColorSum = d.ColorSum;

               

                //create  a ptn matrix
                TrailIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)MEMORY_ALLOC((uint)((Height + 1) * (Width + 1)));


                byte* ptmp1 = PointMap, ptmp2 = d.PointMap, ptmp2tr = d.TrailIndexMap, ptmp2sq = d.SquareIndexMap;
                byte* ptmptr = TrailIndexMap, ptmpsq = SquareIndexMap;
                int* ptrsmy = PointSumY, ptdsmy = d.PointSumY;
                int* ptrsmx = PointSumX, ptdsmx = d.PointSumX;


                for (i = 0; i <= Height; i++)
                {

                    *ptrsmy = *ptdsmy;
                    ptrsmy++;
                    ptdsmy++;


                    for (j = 0; j <= Width; j++)
                    {
                        *ptmp1 = *ptmp2;
                        *ptmptr = *ptmp2tr;
                        *ptmpsq = *ptmp2sq;

                        ptmp1++;
                        ptmp2++;

                        ptmptr++;
                        ptmp2tr++;

                        ptmpsq++;
                        ptmp2sq++;
                    }

                }

                ptrsmx = PointSumX;
                ptdsmx = d.PointSumX;
                for (j = 0; j <= Width; j++)
                {
                    *ptrsmx = *ptdsmx;
                    ptrsmx++;
                    ptdsmx++;
                }





                PointSumXOverflow = d.PointSumXOverflow;
                PointSumYOverflow = d.PointSumYOverflow;
                PointIStart = d.PointIStart;
                PointIEnd = d.PointIEnd;
                PointJStart = d.PointJStart;
                PointJEnd = d.PointJEnd;



                //select inside triangles array
                TrailMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));
                TrailSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                TrailSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                TrailSum = d.TrailSum;


                //select inside squares  array
                SquareMap = (byte*)MEMORY_ALLOC((uint)(Width * Height));
                SquareSumX = (int*)MEMORY_ALLOC((uint)(Width * sizeof(int)));
                SquareSumY = (int*)MEMORY_ALLOC((uint)(Height * sizeof(int)));
                SquareSum = d.SquareSum;

                //tr ro draw
                ResultMap = (byte*)MEMORY_ALLOC((uint)(2 * Width * Height));








                ptrsmy = TrailSumY;
                ptdsmy = d.TrailSumY;
                byte* ptmptr2 = TrailMap;
                byte* dptmp2tr = d.TrailMap;
                ptrsmx = TrailSumX;



                byte* sqtrsmy = SquareMap;
                byte* dsqtrsmy = d.SquareMap;



                int* sqrsmy = SquareSumY;
                int* dsqrsmy = d.SquareSumY;

                byte* ptrds = ResultMap, ptdrs = d.ResultMap;

                for (i = 0; i < Height; i++)
                {

                    *ptrsmy = *ptdsmy;
                    ptrsmy++;
                    ptdsmy++;

                    *sqrsmy = *dsqrsmy;
                    sqrsmy++;
                    dsqrsmy++;






                    for (j = 0; j < Width; j++)
                    {
                        //right/left
                        *ptmptr2 = *dptmp2tr;
                        ptmptr2++;
                        dptmp2tr++;
                        *ptmptr2 = *dptmp2tr;
                        ptmptr2++;
                        dptmp2tr++;

                        //sq
                        *sqtrsmy = *dsqtrsmy;
                        sqtrsmy++;
                        dsqtrsmy++;

                        //sqdraw
                        *ptrds = *ptdrs;
                        ptrds++;
                        ptdrs++;

                        *ptrds = *ptdrs;
                        ptrds++;
                        ptdrs++;

                    }

                }


                ptrsmx = TrailSumX;
                ptdsmx = d.TrailSumX;

                for (j = 0; j < Width; j++)
                {

                    //upper
                    *ptrsmx = *ptdsmx;
                    ptrsmx++;
                    ptdsmx++;




                }


                int* sqrsmx = SquareSumX;
                int* dsqrsmx = d.SquareSumX;

                for (j = 0; j < Width; j++)
                {
                    //sq-upper
                    *sqrsmx = *dsqrsmx;
                    sqrsmx++;
                    dsqrsmx++;
                }




            }

            return this;
        }

		#endregion

        protected virtual unsafe void Dispose(bool disposing)
        {
            if(disposing)
            {
                MEMORY_FREE(PointMap);
           
             
            }
            else
            {
                _definalize();
            }



        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class MeshSession : IDisposable
    {

        public MeshData MeshData;

		public Selection  ActiveSelection;

		public MeshCells Analyzer;

        public MeshSession(MeshSession d, int w0, int w1, int h0, int h1, int ch)
        {
            MeshData = new MeshData(d.MeshData, w0, w1, h0, h1, ch);
            ActiveSelection = new Selection(d.ActiveSelection, w0, w1, h0, h1, 1);

            Analyzer = new MeshCells(MeshData);
            Analyzer.culmtrx(MeshData);
            Analyzer.culclrca(MeshData);

            
        }

        public MeshSession(MeshSession d)
        {
            MeshData = new MeshData(d.MeshData);
            ActiveSelection = new Selection(d.ActiveSelection);
            Analyzer = new MeshCells(MeshData);
        }

        public MeshSession(MeshData m)
        {
            MeshData = m;
            ActiveSelection = new Selection(m);
            Analyzer = new MeshCells(MeshData);
        }

        public MeshSession(int mx, int my, int t)
        {
            MeshData = new MeshData(mx, my, t);
            ActiveSelection = new Selection(MeshData);
            Analyzer = new MeshCells(MeshData);
        }
        public MeshSession()
        {

        }

        private void _definalize()
        {
            if (Analyzer != null)
                Analyzer.Dispose();
         }



        public MeshSession op_Assign(MeshSession d)
        {
            if (this != d)
            {
               
                MeshData =new MeshData(d.MeshData);
                ActiveSelection = new Selection(d.ActiveSelection);
                Analyzer = new MeshCells(d.Analyzer);
            }

            return this;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _definalize();
            }



        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
