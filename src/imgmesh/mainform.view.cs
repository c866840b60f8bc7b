/*
 * Part of the mesh editing form that sizes the view, maps the mesh onto screen pixels and paints
 * the picture and the mesh into an off-screen bitmap. The constructor allocates unmanaged scratch
 * blocks. setimgsize derives the copied source size cporg, the visible size dporg and the scroll
 * state from the magnification. mshbufcul converts grid points into buffer pixels and keeps
 * selection levels in step with dspsel, and mkbuffer draws from that buffer. Because of this,
 * mshbufcul must run after any change of mesh, ControlPoint or magnification and before mkbuffer.
 * trnsfenable gates the transform controls, and backupclr takes a snapshot of the colour channels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        public mainform(MeshDisplay[,] dt, int nm, Form parent)
        {
            InitializeComponent();
            tiles = dt;
            frameNumber = nm;
            parentForm = parent;
            // Two banks of per-image state; tileOrder has three slots per image plus one more.
            tileOrder = new int[2, Module1.imgmax * 3 + 1];
            imagePositions = new SizeF[2, Module1.imgmax];
            imageMagnifications = new decimal[2, Module1.imgmax];
            increment02 = 0.02M; increment05 = 0.05M; increment10 = 0.1M; increment20 = 0.2M; increment40 = 0.4M;
            // Unmanaged blocks from Module1.alloc; ClickPositionF, ClickPositions, arrow, boxps
            // and PointSizes each hold two entries.
            ClickColor = (float*)Module1.alloc(11 * sizeof(float));
            NumberColor = (float*)Module1.alloc(11 * sizeof(float));
            ColorValues = (float*)Module1.alloc(6 * sizeof(float));
            PreviousMagnification = (magnfd*)Module1.alloc((uint)sizeof(magnfd));
            ClickPositionF = (posflt*)Module1.alloc((uint)(2 * sizeof(posflt)));
            ClickPositions = (posint*)Module1.alloc((uint)(2 * sizeof(posint)));
            arrow = (posflt*)Module1.alloc((uint)(2 * sizeof(posflt)));
            boxps = (posint*)Module1.alloc((uint)(2 * sizeof(posint)));
            PointSizes = (posint*)Module1.alloc((uint)(2 * sizeof(posint)));
            mshbufst = 4;   // a grid point: [0] buffer position, [1] masks of its cell, [2] spare, [3] selection level (mort)
            PointSizeFactor = 5;
            WheelStep = 1f;
            WheelMagnification = 0.041666668f;
            Threshold = 1.00003f;
            StartPosition = FormStartPosition.CenterParent;
        }

        public void setimgsize(int ch)
        {
            // Kept in a local because sizediv takes its divisor by ref.
            float two = 2.0F;
            // cporg is the number of source pixels that fit in the bitmap less a 4-pixel margin,
            // floored and capped at the image size; for example, an 804-wide buffer at
            // magnification 2 gives 400.
            SizeF bfsf = BufferSize - new Size(4, 4);
            SizeF bfdv = Module1.sizediv(ref bfsf, ref displayMagnification);
            cporg = Module1.sizefloor(ref bfdv);
            if (dspimg.FloatWidth <= cporg.Width) cporg.Width = dspimg.FloatWidth;
            if (dspimg.FloatHeight <= cporg.Height) cporg.Height = dspimg.FloatHeight;
            BufferRectangle = new RectangleF(new PointF(0.0F, 0.0F), Module1.sizemul(ref cporg, ref displayMagnification));
            SizeF wdsf = WindowSpacing;
            SizeF wddv = Module1.sizediv(ref wdsf, ref displayMagnification);
            dporg = Module1.sizefloor(ref wddv);
            // ch 1 and 2 rebuild the top-left DisplayPoint from the stored view centre, which is
            // the centre minus half the visible size; ch 0 keeps the current DisplayPoint.
            if (ch != 0)
            {
                SizeF dphf = Module1.sizediv(ref dporg, ref two);
                DisplayPoint = imagePositions[DisplayBank, DisplayIndex] - Module1.sizefloor(ref dphf);
            }
            // When the whole width fits, scrolling is switched off and the view starts at 0.
            if (dspimg.FloatWidth <= dporg.Width)
            {
                dporg.Width = dspimg.FloatWidth;
                DisplayPoint.Width = 0;
                hScrollBar1.Enabled = false;
            }
            else
            {
                hScrollBar1.Enabled = true;
                // ttl is the furthest scroll offset. A WinForms scroll bar only reaches Maximum -
                // LargeChange + 1, so Maximum = smc + ttl - 1 lets Value reach exactly ttl. For
                // example, an image 1000 wide with 400 visible gives ttl 600, LargeChange 80 and
                // Maximum 679.
                float ttl = (float)Math.Floor(dspimg.FloatWidth - dporg.Width);
                float smc = Math.Min(ttl, (float)Math.Floor(dporg.Width / 5.0F));
                hScrollBar1.LargeChange = (int)smc;
                hScrollBar1.SmallChange = 1;
                hScrollBar1.Maximum = (int)(smc + ttl - 1.0F);
                hScrollBar1.Minimum = 0;
                // Clamped before it is assigned, since a Value outside Minimum..Maximum throws.
                if (DisplayPoint.Width > ttl) DisplayPoint.Width = ttl;
                else if (DisplayPoint.Width < 0) DisplayPoint.Width = 0;
                hScrollBar1.Value = (int)DisplayPoint.Width;
            }
            if (dspimg.FloatHeight <= dporg.Height)
            {
                dporg.Height = dspimg.FloatHeight;
                DisplayPoint.Height = 0;
                vScrollBar1.Enabled = false;
            }
            else
            {
                vScrollBar1.Enabled = true;
                // Same scheme as the horizontal bar.
                float ttl = (float)Math.Floor(dspimg.FloatHeight - dporg.Height);
                float smc = Math.Min(ttl, (float)Math.Floor(dporg.Height / 5.0F));
                vScrollBar1.LargeChange = (int)smc;
                vScrollBar1.SmallChange = 1;
                vScrollBar1.Maximum = (int)(smc + ttl - 1.0F);
                vScrollBar1.Minimum = 0;
                if (DisplayPoint.Height > ttl) DisplayPoint.Height = ttl;
                else if (DisplayPoint.Height < 0) DisplayPoint.Height = 0;
                vScrollBar1.Value = (int)DisplayPoint.Height;
            }
            // ch 0 and 1 store the clamped view's centre back; ch 2 leaves the stored centre
            // unchanged, even if clamping moved the view.
            if (ch != 2)
            {
                SizeF dphf = Module1.sizediv(ref dporg, ref two);
                imagePositions[DisplayBank, DisplayIndex] = DisplayPoint + Module1.sizefloor(ref dphf);
            }
            // Scroll per wheel delta unit: a 120-unit notch scrolls a tenth of the visible height.
            WheelStep = dporg.Height / 120 / 10;
            PointSize = PointSizeFactor;
            SelectedPointSize = PointSizeFactor + 2;
        }

        // buffer positions, cell masks and selection levels of the grid points (c = 2: the levels in mshbuf changed)
        public void mshbufcul(int c)
        {
            // c 0 does nothing; c 1 loads levels from dspsel.PointMap into the buffer; c 2 writes
            // the buffer's levels back.
            if (c == 0) return;
            MeshData m = DisplayMesh;
            // Grid points run row by row, W+1 per row; a 16x12 mesh has 17*13 = 221 points, each
            // taking mshbufst posints.
            int w1 = m.Width + 1, n = w1 * (m.Height + 1);
            if (m.Width != meshBufferWidth || m.Height != meshBufferHeight)
            {
                Module1.free(mshbuf);
                meshBufferWidth = m.Width; meshBufferHeight = m.Height;
                // A fresh buffer holds no levels, so c is forced to 1 to load them from PointMap
                // instead of copying uninitialised values back.
                mshbuf = (posint*)Module1.alloc((uint)(n * mshbufst * sizeof(posint)));
                c = 1;
            }
            // Masks are taken from the tiles[1,0] mesh whichever mesh is shown; without a mask
            // every entry counts as unmasked (15).
            posbyt* mk = tiles[1, 0].Mesh.MeshData.Mask;
            for (int k = 0; k < n; k++)
            {
                posint* b = mshbuf + k * mshbufst;
                // Buffer pixel position: the offset from the copied source origin ControlPoint,
                // times the magnification, rounded.
                b[0].mort = (int)Math.Round((m.Positions[k].fx - ControlPoint.Width) * displayMagnification);
                b[0].nort = (int)Math.Round((m.Positions[k].fy - ControlPoint.Height) * displayMagnification);
                b[1].mort = mk != null ? mk[k].m0 : 15;
                b[1].nort = mk != null ? mk[k].m1 : 15;
                // Levels are clamped to 0..100 on the way back.
                if (c == 2) dspsel.PointMap[k] = (byte)Math.Min(Math.Max(b[3].mort, 0), 100);
                else b[3].mort = dspsel.PointMap[k];
            }
            // The derived selection data is refreshed only after the levels have been written.
            if (c == 2)
            {
                dspsel.checksel();
                dspsel.selaveragebox(m);
            }
        }

        // the picture and, by meshon, the mesh into BufferBitmap
        public void mkbuffer(int c)
        {
            // c 1 clears the bitmap first, because DrawImage only covers BufferRectangle and the
            // rest would keep earlier drawing.
            Graphics g = Graphics.FromImage(BufferBitmap);
            if (c == 1) g.Clear(Color.OldLace);
            g.DrawImage(dspimg.img, BufferRectangle, new RectangleF((PointF)ControlPoint, cporg), GraphicsUnit.Pixel);
            // meshon selects the overlays: 0 picture only; 1 translucent selected triangles; 2
            // every fifth grid line plus the last; 3 points only; 4 and above all lines; 5 and 10
            // hatch masked triangles; 10 also draws points.
            if (meshon == 0) { g.Dispose(); return; }
            // Walks mshbuf in the layout mshbufcul built, so that must have run for the current
            // mesh size.
            int w = meshBufferWidth, h = meshBufferHeight, st = mshbufst;
            Pen pl = new Pen(MeshColor.StartColor);
            Brush bp = new SolidBrush(MeshColor.MiddleColor), bs = new SolidBrush(MeshColor.EndColor);
            Brush bm = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, MeshColor.BorderColor, Color.Transparent);
            Brush ba = new SolidBrush(Color.FromArgb(80, MeshColor.BorderColor));
            for (int i = 0; i <= h; i++)
            {
                for (int j = 0; j <= w; j++)
                {
                    // p[st] is the right neighbour and p[(w+1)*st] the one below.
                    posint* p = mshbuf + (i * (w + 1) + j) * st;
                    Point a = new Point(p->mort, p->nort);
                    if (i < h && j < w)
                    {
                        // Each cell is split along the b–d diagonal: a,b,d is the upper-left
                        // triangle and e,d,b the lower-right one.
                        posint* pr = p + st, pd = p + (w + 1) * st, pe = pd + st;
                        Point b = new Point(pr->mort, pr->nort), d = new Point(pd->mort, pd->nort), e = new Point(pe->mort, pe->nort);
                        if (meshon == 10 || meshon == 5)
                        {
                            // A mask below 15 marks a partly or fully masked triangle.
                            if (p[1].mort < 15) g.FillPolygon(bm, new Point[] { a, b, d });
                            if (p[1].nort < 15) g.FillPolygon(bm, new Point[] { e, d, b });
                        }
                        if (meshon == 1)
                        {
                            // Triangles are indexed by cell, w per row and two per cell, unlike
                            // points, which run w+1 per row.
                            int k = i * w + j;
                            if (dspsel.SelectedTriangleMap[2 * k] != 0) g.FillPolygon(ba, new Point[] { a, b, d });
                            if (dspsel.SelectedTriangleMap[2 * k + 1] != 0) g.FillPolygon(ba, new Point[] { e, d, b });
                        }
                    }
                    bool line = meshon >= 4 || meshon == 2;
                    // Lines go right and down from each point, so the last column and row draw in
                    // only one direction and each edge is drawn once.
                    if (line && j < w && (meshon != 2 || i % 5 == 0 || i == h)) g.DrawLine(pl, a, new Point(p[st].mort, p[st].nort));
                    if (line && i < h && (meshon != 2 || j % 5 == 0 || j == w)) g.DrawLine(pl, a, new Point(p[(w + 1) * st].mort, p[(w + 1) * st].nort));
                }
            }
            if (meshon == 10 || meshon == 3)
            {
                for (int k = 0; k < (w + 1) * (h + 1); k++)
                {
                    posint* p = mshbuf + k * st;
                    // Selected points (level above 0) are drawn larger and in EndColor, centred on
                    // their position.
                    int sz = p[3].mort > 0 ? SelectedPointSize : PointSize;
                    g.FillRectangle(p[3].mort > 0 ? bs : bp, p->mort - sz / 2, p->nort - sz / 2, sz, sz);
                }
            }
            g.Dispose(); pl.Dispose(); bp.Dispose(); bs.Dispose(); bm.Dispose(); ba.Dispose();
        }

        // the value boxes, buttons and panel for the current transform and selection
        public void trnsfenable()
        {
            bool en;
            // mosmd 2 enables everything. Transform types below 3 need selected points and meshon
            // of 3 or more; the others need selected squares, tileOrder[0,0] below 2 and a display
            // type of at most 1.
            if (mosmd == 2) en = true;
            else if (trnsftype < 3) en = dspsel.PointSumCount > 0 && meshon >= 3;
            else en = dspsel.SquareSum > 0 && tileOrder[0, 0] < 2 && DisplayData.type <= 1;
            textBoxV0.Enabled = en; textBoxV1.Enabled = en; textBoxV2.Enabled = en;
            textBoxV3.Enabled = en; textBoxV4.Enabled = en; textBoxV5.Enabled = en;
            buttonV1.Enabled = en; buttonV2.Enabled = en; buttonV3.Enabled = en;
            buttonV4.Enabled = en; buttonV5.Enabled = en;
            pictureBoxCNTL.Enabled = en;
            pictureBoxCNTL.Visible = trnsftype >= 3 && trnsftype < 11 && !textBoxV0.Visible;   // the panel lies over boxes V0..V4
        }

        // the colour channels of DisplayMesh into oldmsh (resetclr restores from it)
        public void backupclr()
        {
            MeshData m = DisplayMesh;
            // Only meshes of type below 2 that have colour channels are backed up.
            if (m.type >= 2 || m.Channels[0] == null) return;
            if (oldmsh == null || oldmsh.Width != m.Width || oldmsh.Height != m.Height)
            {
                if (oldmsh != null) oldmsh.Dispose();
                oldmsh = new MeshData(m.Width, m.Height, 0);
            }
            // Four floats per cell in each of the nine channels; a 16x12 mesh copies 768 floats
            // per channel.
            int n = m.Width * m.Height * 4;
            for (int k = 0; k < 9; k++)
            {
                for (int i = 0; i < n; i++) oldmsh.Channels[k][i] = m.Channels[k][i];
            }
        }
    }
}
