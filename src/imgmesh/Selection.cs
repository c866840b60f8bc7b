/*
 * Tracks which points of a grid mesh are selected and derives from them which triangles and
 * squares are fully covered, along with per-row and per-column tallies, all held in buffers from
 * Module1.alloc. The point grid is (Width+1) by (Height+1). Each of the Width by Height cells
 * holds one square and two triangles. Constructors start empty, copy another selection, or pad or
 * crop one. After PointMap changes, checksel must run before selclrmax, which reads SquareMap and
 * SquareSum. MeshSession bundles a MeshData, the Selection over it and a MeshCells analyzer built
 * from that same mesh.
 */
using System;

namespace imgmesh
{    
    public partial class Selection : IDisposable
    {
        /// <summary>
        /// Counted in cells, not points: a row has Width+1 points and the grid has Height+1 rows of
        /// points.
        /// </summary>
        public int Width;
		public int Height;
		
        /// <summary>
        /// One byte per grid point, row-major with stride Width+1, so point (i, j) sits at
        /// i*(Width+1)+j; checksel treats any nonzero byte as selected.
        /// </summary>
        unsafe public byte* PointMap = null;
		
        /// <summary>
        /// Two bytes per cell at 2k and 2k+1 with k = i*Width+j; checksel stores how many of each
        /// triangle's three corners are selected, 0 to 3.
        /// </summary>
        unsafe public byte* TriangleMap = null;
        /// <summary>
        /// One byte per cell holding its selected-corner count 0 to 4; only 4 counts as a selected
        /// square here and in selclrmax.
        /// </summary>
        unsafe public byte* SquareMap = null;		
        /// <summary>
        /// SquareIndexMap and TriangleIndexMap are sized like PointMap; this class only clears and
        /// copies them.
        /// </summary>
        unsafe public byte* SquareIndexMap = null;
        /// <summary>
        /// Same layout as TriangleMap, but holds 1 only where all three corners of that triangle
        /// are selected.
        /// </summary>
        unsafe public byte* SelectedTriangleMap = null;
        unsafe public byte* TriangleIndexMap = null;
        
        /// <summary>
        /// Selected points per point column (Width+1 entries) and per point row (Height+1 entries).
        /// </summary>
        unsafe public int* PointSumX = null;
        unsafe public int* PointSumY = null;
            
        /// <summary>
        /// Fully selected triangles per cell column (Width entries) and per cell row (Height
        /// entries).
        /// </summary>
        unsafe public int* TriangleSumX = null;
        unsafe public int* TriangleSumY = null;
		
        /// <summary>
        /// Fully selected squares per cell column and per cell row, filled by checksel.
        /// </summary>
        unsafe public int* SquareSumX = null;
        unsafe public int* SquareSumY = null;
		
	    /// <summary>
	    /// PointSumCount, TriangleSum and SquareSum are grid totals from checksel; LineSum,
	    /// ColorSum and the overflow fields are only copied and reset here.
	    /// </summary>
	    public int PointSumCount; 
	    public int LineSum;
	    public int ColorSum;
	    public int PointSumXOverflow;
        public int PointSumYOverflow;
	    public int TriangleSum;
	    public int SquareSum;
	    /// <summary>
	    /// Row and column bounds of the selected points; an empty selection leaves start greater
	    /// than end (resetsel uses 0 and -1, checksel uses Height+1 or Width+1 and -1).
	    /// </summary>
	    public int PointIStart;
        public int PointIEnd;
        public int PointJStart;
        public int PointJEnd;
        public int ColorCount;

		/// <summary>
		/// These initializers run before any constructor body, so every instance allocates them,
		/// even when Width*Height is 0; ReleaseAll frees them and op_Assign keeps them.
		/// </summary>
		unsafe public HsvColor* AverageColor = (HsvColor*)Module1.alloc((uint)sizeof(HsvColor));
        unsafe public MatrixData* AverageMatrix = (MatrixData*)Module1.alloc((uint)sizeof(MatrixData));
        /// <summary>
        /// Written by selaveragebox: S holds the least x and y, T the most, and X the midpoint.
        /// </summary>
        unsafe  public posflt* AverageBoxS = (posflt*)Module1.alloc((uint)sizeof(posflt)),
            AverageBoxT = (posflt*)Module1.alloc((uint)sizeof(posflt)),
            AverageBoxX = (posflt*)Module1.alloc((uint)sizeof(posflt));

        /// <summary>
        /// Pads or crops d: w0 and w1 columns are added on the left and right, h0 and h1 rows at
        /// the top and bottom, and negative values cut instead. For example, d.Width 4 with w0 = 1
        /// and w1 = 0 gives Width 5: new point column 0 is unselected and columns 1 to 5 take d's
        /// columns 0 to 4. Only PointMap is carried over; the derived maps stay zeroed unless ch
        /// &gt; 0.
        /// </summary>
        unsafe public Selection(Selection  d,  int w0, int w1,  int h0,int h1, int ch)
        {

            Width = d.Width + w0 + w1;
            Height = d.Height + h0 + h1;

            // If either size is zero nothing is allocated and every map pointer stays null.
            if (Width * Height != 0)
            {
                //pointselection array
                PointMap = (byte*)Module1.alloc((uint)((Width + 1) * (Height + 1)));
                PointSumX = (int*)Module1.alloc((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)Module1.alloc((uint)((Height + 1) * sizeof(int)));
                TriangleMap = (byte*)Module1.alloc((uint)(2 * Height * Width));
                TriangleSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                TriangleSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                SquareMap = (byte*)Module1.alloc((uint)(Height * Width));
                SquareSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                SquareSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                SelectedTriangleMap = (byte*)Module1.alloc((uint)(2 * Height * Width));

                //create  a ptn matrix
                TriangleIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));

                //reset all the values to  false
                resetsel();

                int i, j, m,n;
                int ii, jj;
                byte*  tmp, tmpm;


                // i and j index d's grid, while ii and jj index the new one (i = ii - h0); i runs
                // from -h0 to d.Height+h1, which gives exactly Height+1 point rows.
                for (ii = 0, i = -h0; i <= d.Height + h1; i++, ii++)
                {
                    // n is zero only for rows that exist in d; i == d.Height falls into the second
                    // branch with n = 0, so d's last point row is still copied.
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
                    
                    // When cropping on the left, the source pointer skips the first -w0 points so
                    // that it lines up with j = -w0.
                    if (w0 < 0)
                    {
                        //left
                        tmp = tmp - w0;
                    }
                    
                    // The source pointer advances only while 0 <= j < d.Width, so it waits at
                    // column 0 while j < 0 and rests on the row's last point at j == d.Width,
                    // where m = 0 copies it.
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

                // Rebuilds counts, bounds, triangle maps and square maps from the copied points;
                // without this they all remain at resetsel's zeros.
                if (ch > 0)
                    checksel();
            }
        }



        /// <summary>
        /// Deep copy: allocates buffers of d's sizes and copies them byte by byte. It allocates
        /// regardless of Width*Height and reads every buffer of d, so d must have its maps
        /// allocated.
        /// </summary>
        unsafe public Selection(Selection d)
        {

            Width = d.Width;
            Height = d.Height;


                //pointselection array
                PointMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)Module1.alloc((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)Module1.alloc((uint)((Height + 1) * sizeof(int)));

                PointSumCount = d.PointSumCount; LineSum = d.LineSum; ColorSum = d.ColorSum;


                //create  a ptn matrix
                TriangleIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));


                int i, j;

                byte* ptmp1 = PointMap, ptmp2 = d.PointMap, ptmp2tr = d.TriangleIndexMap, ptmp2sq = d.SquareIndexMap;
                byte* ptmptr = TriangleIndexMap, ptmpsq = SquareIndexMap;
                int* ptrsmy = PointSumY, ptdsmy = d.PointSumY;
                int* ptrsmx = PointSumX, ptdsmx = d.PointSumX;


                // One pass over the (Height+1) by (Width+1) point grid copies PointMap and both
                // index maps, plus PointSumY once per row.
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
                // PointSumX has Width+1 entries that do not follow the rows, so it is copied in
                // its own loop.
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
                TriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));
                TriangleSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                TriangleSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                TriangleSum = d.TriangleSum;


                //select inside squares  array
                SquareMap = (byte*)Module1.alloc((uint)(Width * Height));
                SquareSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                SquareSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                SquareSum = d.SquareSum;

                //tr ro draw
                SelectedTriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));








                ptrsmy = TriangleSumY;
                ptdsmy = d.TriangleSumY;
                byte* ptmptr2 = TriangleMap;
                byte* dptmp2tr = d.TriangleMap;
                ptrsmx = TriangleSumX;



                byte* sqtrsmy = SquareMap;
                byte* dsqtrsmy = d.SquareMap;



                int* sqrsmy = SquareSumY;
                int* dsqrsmy = d.SquareSumY;

                byte* ptrds = SelectedTriangleMap, ptdrs = d.SelectedTriangleMap;

                // One pass over the cells copies two bytes per cell for TriangleMap and
                // SelectedTriangleMap and one for SquareMap, plus the per-row triangle and square
                // sums.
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


                ptrsmx = TriangleSumX;
                ptdsmx = d.TriangleSumX;

                // Column sums have Width entries and are copied separately from the row loop.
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

        /// <summary>
        /// Sized by the mesh's cell counts and cleared, so nothing starts selected.
        /// </summary>
        unsafe public Selection(MeshData  ms)
        {
            Width = ms.Width;
            Height = ms.Height;

            if (Width * Height != 0)
            {
                //pointselection array
                PointMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)Module1.alloc((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)Module1.alloc((uint)((Height + 1) * sizeof(int)));
                
                

                //select inside triangles array
                TriangleMap=(byte*)Module1.alloc((uint)(2 * Width * Height));
                TriangleSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                TriangleSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                

                //select inside squares  array
                SquareMap = (byte*)Module1.alloc((uint)(Width * Height));
                SquareSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                SquareSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                
                //tr ro draw
                SelectedTriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));

                //create  a ptn matrix
                TriangleIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));

                //reset all the values to  false
                resetsel();
            }
        }
        /// <summary>
        /// Builds an empty selection over a grid of mx by my cells, with (mx+1) by (my+1) points.
        /// </summary>
        unsafe public Selection(int mx, int my)
        {
            Width = mx;
            Height = my;

            if (Width * Height != 0)
            {
                //pointselection array
                PointMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)Module1.alloc((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)Module1.alloc((uint)((Height + 1) * sizeof(int)));

                


                //select inside triangles array
                TriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));
                TriangleSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                TriangleSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                


                //select inside squares  array
                SquareMap = (byte*)Module1.alloc((uint)(Width * Height));
                SquareSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                SquareSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                
                //tr ro draw
                SelectedTriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));

                //create  a ptn matrix
                TriangleIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));

                //reset all the values to  false
                resetsel();
            }
        }

        // [0] the original picture, [1] the colour-edited one
        unsafe public HsvColor* sclravg = (HsvColor*)Module1.alloc((uint)(2 * sizeof(HsvColor)));

        // nothing selected
        unsafe public void resetsel()
        {
            // np counts grid points and nc counts cells. Every map must already be allocated,
            // which the constructors do only when Width*Height is nonzero.
            int np = (Width + 1) * (Height + 1), nc = Width * Height;
            for (int k = 0; k < np; k++) { PointMap[k] = 0; TriangleIndexMap[k] = 0; SquareIndexMap[k] = 0; }
            for (int k = 0; k < nc; k++) { SquareMap[k] = 0; TriangleMap[2 * k] = 0; TriangleMap[2 * k + 1] = 0; SelectedTriangleMap[2 * k] = 0; SelectedTriangleMap[2 * k + 1] = 0; }
            for (int k = 0; k <= Width; k++) PointSumX[k] = 0;
            for (int k = 0; k <= Height; k++) PointSumY[k] = 0;
            for (int k = 0; k < Width; k++) { TriangleSumX[k] = 0; SquareSumX[k] = 0; }
            for (int k = 0; k < Height; k++) { TriangleSumY[k] = 0; SquareSumY[k] = 0; }
            PointSumCount = 0; TriangleSum = 0; SquareSum = 0; LineSum = 0; ColorSum = 0;
            PointSumXOverflow = 0; PointSumYOverflow = 0;
            PointIStart = 0; PointIEnd = -1; PointJStart = 0; PointJEnd = -1;
        }

        // recount the selected points (level > 0), the triangles (3 corners) and squares (4 corners) they make
        unsafe public void checksel()
        {
            // w1 is the PointMap row stride; the bounds start outside the grid so that the first
            // selected point sets them through Min and Max.
            int w1 = Width + 1;
            PointSumCount = 0; TriangleSum = 0; SquareSum = 0;
            PointIStart = Height + 1; PointIEnd = -1; PointJStart = Width + 1; PointJEnd = -1;
            for (int k = 0; k <= Width; k++) PointSumX[k] = 0;
            for (int k = 0; k < Width; k++) { TriangleSumX[k] = 0; SquareSumX[k] = 0; }
            for (int i = 0; i <= Height; i++)
            {
                PointSumY[i] = 0;
                for (int j = 0; j <= Width; j++)
                {
                    if (PointMap[i * w1 + j] == 0) continue;
                    PointSumY[i]++; PointSumX[j]++; PointSumCount++;
                    PointIStart = Math.Min(PointIStart, i); PointIEnd = Math.Max(PointIEnd, i);
                    PointJStart = Math.Min(PointJStart, j); PointJEnd = Math.Max(PointJEnd, j);
                }
            }
            // For cell (i, j), a is the top-left corner, b the top-right, c the bottom-left and e
            // the bottom-right. Triangle 2k covers a, b, c and triangle 2k+1 covers e, c, b, so
            // the cell is split along the b–c diagonal. With a, b, c selected and e not,
            // TriangleMap gets 3 and 2, SquareMap gets 3, TriangleSum rises by 1 and no square is
            // counted.
            for (int i = 0; i < Height; i++)
            {
                TriangleSumY[i] = 0; SquareSumY[i] = 0;
                for (int j = 0; j < Width; j++)
                {
                    int a = PointMap[i * w1 + j] > 0 ? 1 : 0, b = PointMap[i * w1 + j + 1] > 0 ? 1 : 0;
                    int c = PointMap[(i + 1) * w1 + j] > 0 ? 1 : 0, e = PointMap[(i + 1) * w1 + j + 1] > 0 ? 1 : 0;
                    int k = i * Width + j;
                    TriangleMap[2 * k] = (byte)(a + b + c);
                    TriangleMap[2 * k + 1] = (byte)(e + c + b);
                    SquareMap[k] = (byte)(a + b + c + e);
                    SelectedTriangleMap[2 * k] = (byte)(TriangleMap[2 * k] == 3 ? 1 : 0);
                    SelectedTriangleMap[2 * k + 1] = (byte)(TriangleMap[2 * k + 1] == 3 ? 1 : 0);
                    int t = SelectedTriangleMap[2 * k] + SelectedTriangleMap[2 * k + 1];
                    TriangleSum += t; TriangleSumX[j] += t; TriangleSumY[i] += t;
                    if (SquareMap[k] == 4) { SquareSum++; SquareSumX[j]++; SquareSumY[i]++; }
                }
            }
        }

        // colour statistics of the selected squares: mean and spread of V, u, v
        unsafe public void selclrmax(MeshCells mc)
        {
            // q picks the layer: CellColors holds two entries per cell at 2k and 2k+1, and the
            // result for each goes to sclravg[q].
            for (int q = 0; q < 2; q++)
            {
                double n = 0, V = 0, u = 0, v = 0, VV = 0, uu = 0, vv = 0;
                for (int k = 0; k < Width * Height; k++)
                {
                    // Only cells with all four corners selected contribute, so SquareMap must be
                    // current, which means checksel must run after PointMap changes.
                    if (SquareMap[k] != 4) continue;
                    HsvColor* c = mc.CellColors + 2 * k + q;
                    n += c->w; V += c->V; u += c->u; v += c->v; VV += c->sVV; uu += c->suu; vv += c->svv;
                }
                HsvColor* r = sclravg + q;
                // Means are the sums over the summed weight w, and spreads are mean of squares
                // minus squared mean. For two cells with w = 1, V 2 and 4, and sVV 5 and 17: n =
                // 2, V = 3, VV = 22/2 - 9 = 2. With no full square, n stays 0 and every output is
                // 0.
                if (n > 0) { V /= n; u /= n; v /= n; VV = VV / n - V * V; uu = uu / n - u * u; vv = vv / n - v * v; }
                r->V = (float)V; r->u = (float)u; r->v = (float)v; r->w = (float)n;
                // Rounding can push the subtraction slightly below zero, hence the clamp; n
                // records SquareSum from the last checksel.
                r->sVV = (float)Math.Max(VV, 0); r->suu = (float)Math.Max(uu, 0); r->svv = (float)Math.Max(vv, 0); r->n = SquareSum;
            }
        }

        // AverageBoxS, AverageBoxT: least and most x, y of the selected points, AverageBoxX their centre
        unsafe public void selaveragebox(MeshData ms)
        {
            // The first selected point seeds both corners, so no sentinel extremes are needed.
            bool first = true;
            for (int k = 0; k < (Width + 1) * (Height + 1); k++)
            {
                if (PointMap[k] == 0) continue;
                // Positions is indexed with the same (Width+1) stride as PointMap, so k addresses
                // the same point in both.
                posflt p = ms.Positions[k];
                if (first) { *AverageBoxS = p; *AverageBoxT = p; first = false; }
                AverageBoxS->fx = Math.Min(AverageBoxS->fx, p.fx); AverageBoxS->fy = Math.Min(AverageBoxS->fy, p.fy);
                AverageBoxT->fx = Math.Max(AverageBoxT->fx, p.fx); AverageBoxT->fy = Math.Max(AverageBoxT->fy, p.fy);
            }
            // With nothing selected, both corners and the centre become (0, 0). With points (1,2)
            // and (5,4) instead, S = (1,2), T = (5,4) and X = (3,3).
            if (first) { AverageBoxS->fx = AverageBoxS->fy = AverageBoxT->fx = AverageBoxT->fy = 0; }
            AverageBoxX->fx = (AverageBoxS->fx + AverageBoxT->fx) * 0.5f;
            AverageBoxX->fy = (AverageBoxS->fy + AverageBoxT->fy) * 0.5f;
        }

        /// <summary>
        /// Frees the size-dependent maps and then the single-struct buffers, and nulls every
        /// pointer.
        /// </summary>
        unsafe private void ReleaseAll()
        {
		    freemaps();
            Module1.free(AverageColor); Module1.free(AverageMatrix); Module1.free(sclravg);
            Module1.free(AverageBoxS); Module1.free(AverageBoxT); Module1.free(AverageBoxX);
            AverageColor = sclravg = null; AverageMatrix = null; AverageBoxS = AverageBoxT = AverageBoxX = null;
        }

        // the maps and sums whose size the mesh sets; cleared, so that a second free frees nothing
        unsafe private void freemaps()
        {
            Module1.free(PointMap); Module1.free(TriangleMap); Module1.free(SquareMap); Module1.free(SquareIndexMap); Module1.free(SelectedTriangleMap); Module1.free(TriangleIndexMap);
            Module1.free(PointSumX); Module1.free(PointSumY); Module1.free(TriangleSumX); Module1.free(TriangleSumY); Module1.free(SquareSumX); Module1.free(SquareSumY);
            PointMap = TriangleMap = SquareMap = SquareIndexMap = SelectedTriangleMap = TriangleIndexMap = null;
            PointSumX = PointSumY = TriangleSumX = TriangleSumY = SquareSumX = SquareSumY = null;
        }



#region MEMORY_MANAGEMENT
        /// <summary>
        /// Runs only when Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        unsafe  ~Selection()
        {
            ReleaseAll();

        }

        /// <summary>
        /// Replaces this selection's maps with deep copies of d's, the same way as the copy
        /// constructor, and returns this for chaining.
        /// </summary>
        unsafe  public Selection op_Assign(Selection d)
        {
            int i,j;
            // Assigning an object to itself would free the very buffers it is about to copy from,
            // so that case returns unchanged.
            if (this != d)
            {
                // Only the size-dependent buffers are freed and reallocated; AverageColor,
                // AverageMatrix, sclravg and the box fields keep their buffers and contents.
                freemaps();

               

                Width = d.Width;
                Height = d.Height;


                //pointselection array
                PointMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                PointSumX = (int*)Module1.alloc((uint)((Width + 1) * sizeof(int)));
                PointSumY = (int*)Module1.alloc((uint)((Height + 1) * sizeof(int)));

                PointSumCount = d.PointSumCount; LineSum = d.LineSum; ColorSum = d.ColorSum;

               

                //create  a ptn matrix
                TriangleIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));
                SquareIndexMap = (byte*)Module1.alloc((uint)((Height + 1) * (Width + 1)));


                byte* ptmp1 = PointMap, ptmp2 = d.PointMap, ptmp2tr = d.TriangleIndexMap, ptmp2sq = d.SquareIndexMap;
                byte* ptmptr = TriangleIndexMap, ptmpsq = SquareIndexMap;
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
                TriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));
                TriangleSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                TriangleSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                TriangleSum = d.TriangleSum;


                //select inside squares  array
                SquareMap = (byte*)Module1.alloc((uint)(Width * Height));
                SquareSumX = (int*)Module1.alloc((uint)(Width * sizeof(int)));
                SquareSumY = (int*)Module1.alloc((uint)(Height * sizeof(int)));
                SquareSum = d.SquareSum;

                //tr ro draw
                SelectedTriangleMap = (byte*)Module1.alloc((uint)(2 * Width * Height));








                ptrsmy = TriangleSumY;
                ptdsmy = d.TriangleSumY;
                byte* ptmptr2 = TriangleMap;
                byte* dptmp2tr = d.TriangleMap;
                ptrsmx = TriangleSumX;



                byte* sqtrsmy = SquareMap;
                byte* dsqtrsmy = d.SquareMap;



                int* sqrsmy = SquareSumY;
                int* dsqrsmy = d.SquareSumY;

                byte* ptrds = SelectedTriangleMap, ptdrs = d.SelectedTriangleMap;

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


                ptrsmx = TriangleSumX;
                ptdsmx = d.TriangleSumX;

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

        /// <summary>
        /// Both branches call ReleaseAll, so the result is the same from Dispose and from the
        /// finalizer.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if(disposing)
            {
                ReleaseAll();
           
             
            }
            else
            {
                ReleaseAll();
            }



        }
        /// <summary>
        /// Suppressing finalization keeps the finalizer from running ReleaseAll a second time on
        /// nulled pointers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Groups a mesh, the selection over its points and a MeshCells analyzer built from that mesh.
    /// </summary>
    public class MeshSession : IDisposable
    {

        public MeshData MeshData;

		public Selection  ActiveSelection;

		public MeshCells Analyzer;

        /// <summary>
        /// Pads or crops the mesh and its selection by the same margins, so the two grids keep
        /// matching sizes.
        /// </summary>
        public MeshSession(MeshSession d, int w0, int w1, int h0, int h1, int ch)
        {
            MeshData = new MeshData(d.MeshData, w0, w1, h0, h1, ch);
            // Passes 1 instead of ch, so the new selection always gets its derived maps recomputed
            // by checksel.
            ActiveSelection = new Selection(d.ActiveSelection, w0, w1, h0, h1, 1);

            // The analyzer is built from the new mesh, and then culmtrx and culclrca are called on
            // it in that order.
            Analyzer = new MeshCells(MeshData);
            Analyzer.culmtrx(MeshData);
            Analyzer.culclrca(MeshData);

            
        }

        /// <summary>
        /// Mesh and selection are deep-copied, but the analyzer is built anew from the copied mesh
        /// instead of being copied from d, and culmtrx and culclrca are not called.
        /// </summary>
        public MeshSession(MeshSession d)
        {
            MeshData = new MeshData(d.MeshData);
            ActiveSelection = new Selection(d.ActiveSelection);
            Analyzer = new MeshCells(MeshData);
        }

        /// <summary>
        /// Keeps a reference to m instead of copying it, so later changes to m show through this
        /// session.
        /// </summary>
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
        /// <summary>
        /// Leaves all three fields null, which is why ReleaseAll checks Analyzer before disposing
        /// it.
        /// </summary>
        public MeshSession()
        {

        }

        private void ReleaseAll()
        {
            if (Analyzer != null)
                Analyzer.Dispose();
         }



        /// <summary>
        /// Unlike the copy constructor, this copies d's analyzer through MeshCells' own copy
        /// constructor; assigning a session to itself leaves it unchanged.
        /// </summary>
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

        /// <summary>
        /// Disposes the analyzer only when called with disposing true; MeshSession declares no
        /// finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseAll();
            }



        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
