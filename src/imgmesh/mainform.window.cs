/*
 * Manages the viewing window of a mesh-editing form. A display point, the view's top-left in image
 * units, scrolls over the current image, while a larger off-screen BufferBitmap, laid out from a
 * control point, is copied to the client area through BufferBounds. Resizing, scrolling,
 * magnification and view changes all run the same chain: checkwinsize sizes the buffer, setimgsize
 * runs, then setbufpos decides whether the buffer region must move. Its 0/1 result goes to
 * mshbufcul and dspformimg, which calls mkbuffer only on 1. tileOrder lists selectable views as
 * (code, index) pairs with the shown view first, and imagePositions and imageMagnifications keep
 * each tile's view centre and zoom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public partial class mainform : Form
    {
        /// <summary>
        /// Refreshes WindowSize, WindowSpacing (the client size minus the scrollbar offset
        /// WindowPoint) and WindowRectangle. It then sizes the off-screen buffer to 8/5 of the
        /// target window and sets WindowChange, the growth limit, to 3/2 of it. Example: an 800x600
        /// client gives BufferSize 1280x960 and WindowChange 1200x900. With c1=0 the bitmap is
        /// rebuilt only when WindowSize has outgrown WindowChange in either axis, using the
        /// TargetWindowSize the caller already updated; otherwise it returns 0 early and keeps the
        /// old bitmap. While minimized nothing changes and 0 is returned.
        /// </summary>
        public int checkwinsize(int c1)	//c1=1:no condition, c1=0: only rectsize changes
        {
            int rtn = 0;		//when buffersize changed, rtn=1
            if (WindowState != FormWindowState.Minimized)
            {
                WindowSize = ClientSize;
                WindowSpacing = WindowSize - WindowPoint;
                WindowRectangle = new Rectangle((Point)WindowPoint, WindowSpacing);
                if (c1 == 1)
                {
                    // Multiplying by 8 before dividing by 5 keeps integer truncation to a single
                    // step, so 801 gives 1281 rather than losing the fraction early.
                    BufferSize = new Size(WindowSize.Width << 3, WindowSize.Height << 3);
                    BufferSize = new Size(BufferSize.Width / 5, BufferSize.Height / 5);
                    WindowChange = new Size(WindowSize.Width * 3, WindowSize.Height * 3);
                    WindowChange = new Size(WindowChange.Width / 2, WindowChange.Height / 2);
                    TargetWindowSize = WindowSize;
                    rtn = 1;
                }
                else
                {
                    if ((WindowChange - WindowSize).Width < 0 || (WindowChange - WindowSize).Height < 0)
                    {
                        BufferSize = new Size(TargetWindowSize.Width << 3, TargetWindowSize.Height << 3);
                        BufferSize = new Size(BufferSize.Width / 5, BufferSize.Height / 5);
                        WindowChange = new Size(TargetWindowSize.Width * 3, TargetWindowSize.Height * 3);
                        WindowChange = new Size(WindowChange.Width / 2, WindowChange.Height / 2);
                        rtn = 1;
                    }
                    else return rtn;
                }
                // The old bitmap is disposed before replacement; every path reaching here has just
                // set a new BufferSize.
                if (BufferBitmap != null) BufferBitmap.Dispose();
                BufferBitmap = new Bitmap(BufferSize.Width, BufferSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            }
            return rtn;
        }
        public void setimgpos()
        {
            float max;
            SizeF dppta;
            float two = 2f;
            // max is the largest top-left offset that still keeps a full dporg-sized view inside
            // the image. Example: image width 1000 and dporg width 400 give 600.
            max = (float)Math.Floor(dspimg.FloatWidth - dporg.Width);
            // When the image is no wider than the view, the view is pinned at 0 and the scrollbar
            // is left as it is.
            if (dspimg.FloatWidth <= dporg.Width) DisplayPoint.Width = 0;
            else
            {
                if (DisplayPoint.Width > max) DisplayPoint.Width = max; else if (DisplayPoint.Width < 0) DisplayPoint.Width = 0;
                hScrollBar1.Value = (int)(DisplayPoint.Width);
            }
            max = (float)Math.Floor(dspimg.FloatHeight - dporg.Height);
            if (dspimg.FloatHeight <= dporg.Height) DisplayPoint.Height = 0;
            else
            {
                if (DisplayPoint.Height > max) DisplayPoint.Height = max; else if (DisplayPoint.Height < 0) DisplayPoint.Height = 0;
                vScrollBar1.Value = (int)(DisplayPoint.Height);
            }
            // The stored image position is the view centre: DisplayPoint plus half of dporg,
            // floored. Example: DisplayPoint (100,50) and dporg (400,300) store (300,200).
            dppta = Module1.sizediv(ref dporg, ref two);
            dppta = Module1.sizefloor(ref dppta);
            imagePositions[DisplayBank, DisplayIndex] = DisplayPoint + dppta;
        }
        /// <summary>
        /// half is the offset that centres the dporg view inside the larger cporg buffer region.
        /// c1=1 forces a recentre. c1=0 recentres only when the view has left the region on some
        /// side. c1=2 recentres whenever the view is not exactly centred, and c1=3 never does.
        /// Recentring puts ControlPoint so the view is centred, clamped to the image. Afterwards
        /// BufferPoint converts the view's offset within the region to buffer pixels at the current
        /// magnification.
        /// </summary>
        public int setbufpos(int c1)	//c1=0 after move img1 or img2; =1 after change bufsz; =2 after change magnf; =3 after move img0 or wdv0; rtn=1 if bufpos moved
        {
            int rtn = 0;
            float two = 2f;
            SizeF half = cporg - dporg;
            half = Module1.sizediv(ref half, ref two);
            half = Module1.sizefloor(ref half);
            SizeF dif, rest;
            if (c1 == 1) rtn = 1;
            else if (c1 == 0)
            {
                // dif is the view's distance from the region's top-left, and rest is the gap
                // between the view's far edge and the region's far edge; both must be non-negative
                // for the view to lie inside.
                dif = DisplayPoint - ControlPoint;
                rest = ControlPoint + cporg - DisplayPoint - dporg;
                if (!Module1.sizenonneg(ref dif) || !Module1.sizenonneg(ref rest)) rtn = 1;
            }
            else if ((c1 == 2) && (ControlPoint + half != DisplayPoint)) rtn = 1;
            if (rtn == 1)
            {
                // Example: cporg 1000 and dporg 600 give half 200, so DisplayPoint 300 puts
                // ControlPoint at 100; DisplayPoint 150 would give -50, clamped to 0.
                ControlPoint = DisplayPoint - half;
                if (ControlPoint.Width < 0) ControlPoint.Width = 0;
                else if (ControlPoint.Width + cporg.Width > dspimg.FloatWidth) ControlPoint.Width = dspimg.FloatWidth - cporg.Width;
                if (ControlPoint.Height < 0) ControlPoint.Height = 0;
                else if (ControlPoint.Height + cporg.Height > dspimg.FloatHeight) ControlPoint.Height = dspimg.FloatHeight - cporg.Height;
            }
            // Example: DisplayPoint 300, ControlPoint 100 and magnification 2 give BufferPoint
            // 400, so BufferBounds is the WindowSpacing-sized source rectangle starting 400 pixels
            // into BufferBitmap.
            dif = DisplayPoint - ControlPoint;
            BufferPoint = Size.Round(Module1.sizemul(ref dif, ref displayMagnification));
            BufferBounds = new Rectangle((Point)BufferPoint, WindowSpacing);
            return rtn;
        }
        /// <summary>
        /// Unlike setimgpos, this clamps the display point to the current buffer region, from
        /// ControlPoint to ControlPoint + cporg - dporg, so the view can move without recentring or
        /// re-rendering the buffer. It then updates the scrollbars, stored view centre, BufferPoint
        /// and BufferBounds the same way setimgpos and setbufpos do, and leaves ControlPoint
        /// untouched.
        /// </summary>
        public void limitbufpos()
        {
            SizeF half;
            // temp is the largest DisplayPoint whose view still ends inside the buffer region.
            SizeF temp = ControlPoint + cporg - dporg;
            float two = 2f;
            if (dspimg.FloatWidth <= dporg.Width) DisplayPoint.Width = 0;
            else
            {
                if (DisplayPoint.Width < ControlPoint.Width) DisplayPoint.Width = ControlPoint.Width;
                else if (temp.Width < DisplayPoint.Width) DisplayPoint.Width = temp.Width;
                hScrollBar1.Value = (int)(DisplayPoint.Width);
            }
            if (dspimg.FloatHeight <= dporg.Height) DisplayPoint.Height = 0;
            else
            {
                if (DisplayPoint.Height < ControlPoint.Height) DisplayPoint.Height = ControlPoint.Height;
                else if (temp.Height < DisplayPoint.Height) DisplayPoint.Height = temp.Height;
                vScrollBar1.Value = (int)(DisplayPoint.Height);
            }
            half = Module1.sizediv(ref dporg, ref two);
            half = Module1.sizefloor(ref half);
            imagePositions[DisplayBank, DisplayIndex] = DisplayPoint + half;
            SizeF dif = DisplayPoint - ControlPoint;
            BufferPoint = Size.Round(Module1.sizemul(ref dif, ref displayMagnification));
            BufferBounds = new Rectangle((Point)BufferPoint, WindowSpacing);
        }
        /// <summary>
        /// Optionally rebuilds the buffer through mkbuffer(c3), then copies the BufferBounds part
        /// of BufferBitmap into WindowRectangle. Both rectangles have size WindowSpacing, so the
        /// copy is 1:1. A positive c4 is forwarded, with this form's frameNumber and current view,
        /// to the parent's redrawothersm.
        /// </summary>
        public void dspformimg(int c1, int c3, int c4)	//c1=1 if makenewbuf
        {
            if (c1 == 1) mkbuffer(c3);
            using (Graphics g = CreateGraphics()) g.DrawImage(BufferBitmap, WindowRectangle, BufferBounds, GraphicsUnit.Pixel);
            if (c4 > 0) ((maincontroll)parentForm).redrawothersm(frameNumber, DisplayBank, DisplayIndex, c4);
        }
        public void clrmaxcom(int ch)
        {
            // ch>0 runs selclrmax on the current selection. ch=2 while bank 0 is shown also runs
            // it on the selection of tile (1,0) with that tile's own analyzer.
            if (ch > 0) dspsel.selclrmax(DisplayCells);
            if ((ch == 2) && (DisplayBank == 0)) tiles[1, 0].Mesh.ActiveSelection.selclrmax(tiles[1, 0].Mesh.Analyzer);
            // Statistics appear only when DisplayData.type is not 2, the head view code is not 3
            // and SquareSum is non-zero; otherwise the three labels are blanked. View code 2 reads
            // the first HsvColor of sclravg, and other codes read the second.
            if ((DisplayData.type != 2) && (tileOrder[0, 0] != 3) && (dspsel.SquareSum != 0))
            {
                unsafe
                {
                    if (tileOrder[0, 0] == 2)
                    {
                        HsvColor* clr = dspsel.sclravg;
                        // B shows V rounded with an explicit sign and the root of sVV. C shows
                        // chroma as the length of the (u,v) vector, with sd the root of suu+svv.
                        // Example: u=3 and v=4 give C:5.00.
                        labelVCOM0.Text = string.Format("B:{0:+###0;-###0},sd:{1:###0}", Module1.roundf(clr->V), (float)Math.Sqrt(clr->sVV));
                        labelVCOM1.Text = string.Format("C:{0:F2},sd:{1:F2}", (float)Math.Sqrt((clr->u * clr->u) + (clr->v * clr->v)), (float)Math.Sqrt(clr->suu + clr->svv));
                        labelVCOM2.Text = Module1.huetext(dspsel.sclravg);
                    }
                    else
                    {
                        HsvColor* clr = dspsel.sclravg + 1;
                        labelVCOM0.Text = string.Format("B:{0:+###0;-###0},sd:{1:###0}", (int)Module1.roundf(clr->V), (float)Math.Sqrt(clr->sVV));
                        labelVCOM1.Text = string.Format("C:{0:F2},sd:{1:F2}", (float)Math.Sqrt((clr->u * clr->u) + (clr->v * clr->v)), (float)Math.Sqrt(clr->suu + clr->svv));
                        labelVCOM2.Text = Module1.huetext(clr);
                    }
                }
            }
            else
            {
                labelVCOM0.Text = "";
                labelVCOM1.Text = "";
                labelVCOM2.Text = "";
            }
        }
        public void makewait()
        {
            // Renders the Wait banner into bmpwait, which mainform_Load must create, 192x72 with
            // alpha, before this runs. The negative offsets pull the 64-point text toward the
            // bitmap's top-left corner.
            Graphics g = Graphics.FromImage(bmpwait);
            SolidBrush br;
            Font font;
            g.Clear(Color.FromArgb(0, 80, 80, 80));
            // The background is fully transparent, so text is drawn without antialiasing and no
            // partly transparent gray edge pixels surround the glyphs.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            font = new Font("Arial", 64);
            br = new SolidBrush(MeshColor.EndColor);
            g.DrawString("Wait", font, br, -8f, -12f);
            g.Dispose(); font.Dispose(); br.Dispose();
        }
        //=========================================================================================
        public void dspwait()
        {
            // The banner is drawn into BufferBitmap at BufferPoint+(20,20), so later Paint copies
            // keep it, and straight onto the form at WindowPoint+(20,20). Because BufferPoint maps
            // onto WindowPoint in the 1:1 copy, both land on the same spot, 20 pixels inside the
            // image area.
            Size sz = new Size(20, 20);
            Graphics g = Graphics.FromImage(BufferBitmap);
            g.DrawImage(bmpwait, (Point)(BufferPoint + sz));
            g.Dispose();
            g = CreateGraphics();
            g.DrawImage(bmpwait, (Point)(WindowPoint + sz));
            g.Dispose();
        }
        //=========================================================================================
        public void redraweach(int q, int p, int c)	//c=1 after move, =2 after change
        {
            // ch tells how tile (q,p) relates to what is shown. It is 2 when the tile is the one
            // displayed, or when the tile and the display are both in bank 1. It is 1 when a
            // bank-0 tile changed while tile (1,0) is shown. Otherwise it is 0, and the method
            // returns without drawing. Only c=2 with ch=2 reloads the display references before
            // the full redraw; ch=1 redraws with the existing ones.
            int ch = 0;
            if (DisplayBank == q && DisplayIndex == p) ch = 2;
                else if (DisplayBank == 1) { if (q == 1) ch = 2; else { if (DisplayIndex == 0) ch = 1; } }
            if (c == 2 && ch == 2)
            {
                // View codes above 1 show the tile's img, and codes 0 and 1 show its Display; the
                // mesh, selection and analyzer always come from the same tile.
                DisplayData = tiles[DisplayBank, DisplayIndex]; if (tileOrder[0, 0] > 1) dspimg = DisplayData.img; else dspimg = DisplayData.Display; DisplayMesh = DisplayData.Mesh.MeshData; dspsel = DisplayData.Mesh.ActiveSelection; DisplayCells = DisplayData.Mesh.Analyzer;
            }
            else if (ch <= 0) return;
            setimgsize(1);
            setbufpos(1);
            mshbufcul(1);
            dspformimg(1, 1, 0);
            trnsfenable();
            clrmaxcom(0);
        }
        public void combonew(int q, int p, int c)
        {
            //c==1 : original image,c==2 : new image,c==3 : delete image
            int ch = 100, cl;
            // ch=0 marks that the display must be reloaded and redrawn. It starts at 100, so other
            // cases only rewrite the combo list. For c=1 a refresh happens when the changed tile
            // is the shown one, when both are in bank 1, or when tile (1,0) is shown.
            int ds = 100;
            SizeF headppt;
            float two = 2f;
            if (c == 1)
            {
                cl = DisplayBank;
                if (cl == q && DisplayIndex == p) ch = 0;
                else if (q == 1 && cl == 1) ch = 0;
                else { if ((cl == 1) && (DisplayIndex == 0)) ch = 0; }
            }
            else if (c == 2)
            {
                // New entries go at slot imgprsnm*2+dstprsnm. A bank-1 tile takes that slot. A
                // bank-0 tile takes the slot before it with code q and the slot itself with code
                // q+2. Example: q=0, p=3, ch=7 writes (0,3) to slot 6 and (2,3) to slot 7. The new
                // tile starts centred at magnification 1.
                ch = Module1.imgprsnm * 2 + Module1.dstprsnm;
                if (q == 1)
                {
                    tileOrder[0, ch] = 1;
                    tileOrder[1, ch] = p;
                }
                else
                {
                    tileOrder[0, ch - 1] = q;
                    tileOrder[1, ch - 1] = p;
                    tileOrder[0, ch] = q + 2;
                    tileOrder[1, ch] = p;
                }
                imagePositions[q, p] = new SizeF((float)Math.Floor(tiles[q, p].img.FloatWidth * 0.5f), (float)Math.Floor(tiles[q, p].img.FloatHeight * 0.5f));
                imageMagnifications[q, p] = 1M;
            }
            else if (c == 3)	//case of deleted image
            {
                // (q,p) must be present, since the scan has no bound. Later entries are shifted
                // down one slot up to imgmax*3, overwriting it.
                ch = 0; while ((tileOrder[0, ch] != q) || (tileOrder[1, ch] != p)) ch++;		//delete (q, p)
                cl = ch;
                if (ch < Module1.imgmax * 3)
                {
                    do
                    {
                        tileOrder[0, cl] = tileOrder[0, cl + 1];
                        tileOrder[1, cl] = tileOrder[1, cl + 1]; cl++;
                    } while (cl < Module1.imgmax * 3);
                }
                // Removing a bank-0 tile also removes its code-2 view. ds stays 100 otherwise, so
                // the head test below then depends only on ch.
                if (q == 0)			//delete diff
                {
                    ds = 0; while ((tileOrder[0, ds] != 2) || (tileOrder[1, ds] != p)) ds++;	//delete diff
                    cl = ds;
                    if (ds < Module1.imgmax * 3)
                    {
                        do
                        {
                            tileOrder[0, cl] = tileOrder[0, cl + 1];
                            tileOrder[1, cl] = tileOrder[1, cl + 1]; cl++;
                        } while (cl < Module1.imgmax * 3);
                    }
                }
                // If the removed entry was the head, the new head becomes the display, with code%2
                // mapping codes 2 and 3 to banks 0 and 1. DisplayPoint is set so the stored centre
                // sits mid-window, using half of WindowSpacing in image units. Example:
                // WindowSpacing 800 at magnification 2 gives 200, so a stored centre of 500 puts
                // DisplayPoint at 300.
                if ((ch == 0) || (ds == 0))
                {
                    ch = 0;
                    DisplayBank = tileOrder[0, 0] % 2;
                    DisplayIndex = tileOrder[1, 0];
                    headppt = (SizeF)WindowSpacing;
                    headppt = Module1.sizediv(ref headppt, ref displayMagnification);
                    headppt = Module1.sizediv(ref headppt, ref two);
                    headppt = Module1.sizefloor(ref headppt);
                    DisplayPoint = imagePositions[DisplayBank, DisplayIndex] - headppt;
                    CommonMagnification = imageMagnifications[DisplayBank, DisplayIndex]; displayMagnification = (float)CommonMagnification;
                    // CommonMagnification is already updated, so the ValueChanged handler sees no
                    // difference and does not redraw a second time.
                    numericUpDownMgnf.Value = CommonMagnification;
                    // Step size grows with magnification: below 0.5 uses increment02, below 1
                    // increment05, below 2 increment10, below 4 increment20, else increment40. For
                    // example, 1.5 picks increment10.
                    if (displayMagnification < 0.5f) numericUpDownMgnf.Increment = increment02;
                    else if (displayMagnification < 1.0) numericUpDownMgnf.Increment = increment05;
                    else if (displayMagnification < 2.0) numericUpDownMgnf.Increment = increment10;
                    else if (displayMagnification < 4.0) numericUpDownMgnf.Increment = increment20;
                    else numericUpDownMgnf.Increment = increment40;
                }
            }
            if (ch <= 0)
            {
                DisplayData = tiles[DisplayBank, DisplayIndex];
                if (tileOrder[0, 0] > 1) dspimg = DisplayData.img; else dspimg = DisplayData.Display;
                DisplayMesh = DisplayData.Mesh.MeshData; dspsel = DisplayData.Mesh.ActiveSelection; DisplayCells = DisplayData.Mesh.Analyzer;
            }
            // writecombo runs in every case, so the combo list follows tileOrder even when nothing
            // is redrawn.
            writecombo();

            if (ch <= 0)									//after redraw all(inc.delete)
            {
                // Full redraw order: image size, forced buffer recentre, mesh buffer, rebuilt and
                // copied buffer, then transfer controls and selection labels without clearing
                // maxima.
                setimgsize(1);
                setbufpos(1);
                mshbufcul(1);
                dspformimg(1, 1, 0);
                trnsfenable();
                clrmaxcom(0);
            }
        }
        //=========================================================================================
        private void mainform_Load(object sender, EventArgs e)
        {
            unsafe
            {
                int p, s, u;
                // The first view is tile (1,0), which is also written as the head of tileOrder
                // below.
                DisplayBank = 1;
                DisplayIndex = 0;
                Text = string.Format("imgmesh / No.{0,1} with Mesh", frameNumber + 1);
                // WindowPoint, the image area's top-left, lies right of the vertical scrollbar and
                // below the horizontal one. checkwinsize subtracts it from the client size, so it
                // must be set first.
                WindowPoint.Width = vScrollBar1.Right;
                WindowPoint.Height = hScrollBar1.Bottom;
                MeshColor = new ColorPalette(0);
                //=======================================================================================
                checkwinsize(1);
                // Every existing tile starts centred, at half its image size floored, with
                // magnification 1; the shown tile's magnification is then taken from the numeric
                // control.
                for (u = 0; u < Module1.imgmax; u++)
                {
                    for (p = 0; p < 2; p++)
                    {
                        if (tiles[p, u] != null)
                        {
                            imagePositions[p, u] = new SizeF((float)Math.Floor(tiles[p, u].img.FloatWidth * 0.5f), (float)Math.Floor(tiles[p, u].img.FloatHeight * 0.5f));
                            imageMagnifications[p, u] = 1.0m;
                        }
                    }
                }
                CommonMagnification = numericUpDownMgnf.Value; displayMagnification = (float)CommonMagnification;
                imageMagnifications[DisplayBank, DisplayIndex] = CommonMagnification;
                //==================================================================================================
                tileOrder[0, 0] = 1;
                tileOrder[1, 0] = 0;
                // tileOrder is built as: head (1,0), each bank-0 tile as code 0, bank-1 tiles from
                // index 1 as code 1, one code-3 entry, then a code-2 entry per bank-0 tile.
                // Example: bank-0 tiles 0 and 1 with bank-1 tiles 0 and 2 give
                // (1,0),(0,0),(0,1),(1,2),(3,0),(2,0),(2,1).
                p = 1;
                for (u = 0; u < Module1.imgmax; u++) { if (tiles[0, u] != null) { tileOrder[0, p] = 0; tileOrder[1, p] = u; p++; } }
                for (u = 1; u < Module1.imgmax; u++) { if (tiles[1, u] != null) { tileOrder[0, p] = 1; tileOrder[1, p] = u; p++; } }
                tileOrder[0, p] = 3;
                tileOrder[1, p] = 0;
                p++;
                for (u = 0; u < Module1.imgmax; u++) { if (tiles[0, u] != null) { tileOrder[0, p] = 2; tileOrder[1, p] = u; p++; } }

                // Setting dspimg here also enables mainform_Resize, which ignores events while it
                // is null.
                DisplayData = tiles[DisplayBank, DisplayIndex];
                dspimg = DisplayData.Display; DisplayMesh = DisplayData.Mesh.MeshData; dspsel = DisplayData.Mesh.ActiveSelection; DisplayCells = DisplayData.Mesh.Analyzer;
                meshBufferWidth = DisplayMesh.Width; meshBufferHeight = DisplayMesh.Height;
                // mshbuf is unmanaged memory sized for (width+1) by (height+1) mesh points with
                // mshbufst posint values each, released by Module1.free when the form closes;
                // oldmsh is a MeshData of the same dimensions.
                mshbuf = (posint*)Module1.alloc((uint)((meshBufferWidth + 1) * mshbufst * (meshBufferHeight + 1) * sizeof(posint)));
                oldmsh = new MeshData(meshBufferWidth, meshBufferHeight, 0);
                *(ClickColor + 0) = 0.0f;
                *(ClickColor + 1) = 0.0f;
                *(ClickColor + 2) = 0.0f;
                *(ClickColor + 3) = 0.5f;
                *(ClickColor + 4) = 6.0f;
                *(ClickColor + 5) = 60.0f;
                *(ClickColor + 6) = 0.5f;
                *(ClickColor + 7) = 0.8f;
                *(ClickColor + 8) = 0.25f;
                *(ClickColor + 9) = 0.25f;
                *(ClickColor + 10) = 0.25f;

                *(NumberColor + 0) = 0.0f;
                *(NumberColor + 1) = 0.0f;
                *(NumberColor + 2) = 0.0f;
                *(NumberColor + 3) = 100.0f;
                *(NumberColor + 4) = 1.0f;
                *(NumberColor + 5) = 1.0f;
                *(NumberColor + 6) = 100.0f;
                *(NumberColor + 7) = 100.0f;
                *(NumberColor + 8) = 100.0f;
                *(NumberColor + 9) = 100.0f;
                *(NumberColor + 10) = 100.0f;
                *(ColorValues + 0) = 1.0f;
                *(ColorValues + 1) = 0.0f;
                *(ColorValues + 2) = -0.5f;
                *(ColorValues + 3) = Module1.sn60;
                *(ColorValues + 4) = -0.5f;
                *(ColorValues + 5) = -Module1.sn60;
                // The control bitmap holds four 25x80 boxes in two columns, ruled every 10 pixels,
                // with areas cleared for the vertical labels plus, minus, hill and bowl; it is
                // shown in pictureBoxCNTL.
                ControlBitmap = new Bitmap(56, 180, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                Graphics g = Graphics.FromImage(ControlBitmap);
                g.Clear(BackColor);
                Pen p1 = new Pen(Color.Black);
                g.DrawRectangle(p1, 0, 0, 25, 80);
                g.DrawRectangle(p1, 0, 79, 25, 80);
                g.DrawRectangle(p1, 30, 0, 25, 80);
                g.DrawRectangle(p1, 30, 79, 25, 80);
                for (s = 10; s < 80; s += 10)
                {
                    g.DrawLine(p1, 0, s, 25, s);
                    g.DrawLine(p1, 0, 79 + s, 25, 79 + s);
                    g.DrawLine(p1, 30, s, 55, s);
                    g.DrawLine(p1, 30, 79 + s, 55, 79 + s);
                }
                SolidBrush br1 = new SolidBrush(BackColor);
                g.FillRectangle(br1, 5, 22, 16, 30);
                g.FillRectangle(br1, 5, 93, 16, 50);
                g.FillRectangle(br1, 35, 22, 16, 30);
                g.FillRectangle(br1, 35, 101, 16, 30);
                Font font1 = new Font("Arial", 12);
                StringFormat sf = new StringFormat();
                sf.FormatFlags = StringFormatFlags.DirectionVertical;
                SolidBrush br0 = new SolidBrush(Color.Blue);
                g.DrawString("plus", font1, br0, 4f, 22f, sf);
                g.DrawString("minus", font1, br0, 4f, 94f, sf);
                g.DrawString("hill", font1, br0, 33, 28f, sf);
                g.DrawString("bowl", font1, br0, 33, 100f, sf);
                g.Dispose(); p1.Dispose(); br1.Dispose(); font1.Dispose(); sf.Dispose(); br0.Dispose();
                pictureBoxCNTL.Image = ControlBitmap;
                // bmpwait must exist before makewait draws into it.
                bmpwait = new Bitmap(192, 72, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                makewait();
                mosmd = 4;
                meshon = 10;
                trnsftype = 0;
                ttypemenu(0);
                comboBoxTransType.SelectedIndex = 0;
                // The first render uses the same sequence as a resize. Afterwards the combo boxes,
                // menus, labels and the mask, antialias and thindif settings are initialised.
                // WindowSizeChanged=0 marks that no resize drag is in progress.
                setimgsize(1);
                setbufpos(1);
                mshbufcul(1);
                dspformimg(1, 1, 0);
                WindowSizeChanged = 0;
                writecombo();
                comboBoxCoordfix.Items.Clear();
                comboBoxCoordfix.BeginUpdate();
                comboBoxCoordfix.Items.Add("Prev.Coord."); comboBoxCoordfix.Items.Add("Pixel Coord."); comboBoxCoordfix.Items.Add("Mesh Coord.");
                comboBoxCoordfix.EndUpdate();
                comboBoxCoordfix.SelectedIndex = 0;
                backgroundmenusetting(1);
                labelCoord.Text = String.Format("({0,5},{1,5})", 0, 0);
                labelCodef.Text = "";
                labelCogrd.Text = "";
                labelTEST.Text = "";
                labelVCOM0.Text = "";
                labelVCOM1.Text = "";
                labelVCOM2.Text = "";
                meshoncheck(meshon);
                SetMaskWidth(0, 2);
                antialset(0, 2);
                thindifset(0, 2);
            }
        }
        //=========================================================================================
        private void mainform_FormClosed(object sender, FormClosedEventArgs e)
        {
            unsafe
            {
                // Releases the unmanaged blocks, including mshbuf from mainform_Load, then the
                // buffer bitmap, and asks the parent maincontroll to drop this frame by
                // frameNumber.
                Module1.free(PreviousMagnification); Module1.free(ClickColor); Module1.free(NumberColor); Module1.free(ColorValues); Module1.free(ClickPositionF);
                Module1.free(ClickPositions); Module1.free(arrow); Module1.free(boxps); Module1.free(PointSizes); Module1.free(mshbuf);
            }
            tileOrder = null;
            if (BufferBitmap != null) BufferBitmap.Dispose();
            ((maincontroll)parentForm).deletemain(frameNumber);
        }
        //=========================================================================================
        private void mainform_Paint(object sender, PaintEventArgs e)
        {
            // Repaints from the existing buffer without re-rendering; the null check covers a
            // paint before checkwinsize has created it.
            if (BufferBitmap != null)
            {
                e.Graphics.DrawImage(BufferBitmap, WindowRectangle, BufferBounds, GraphicsUnit.Pixel);
            }
        }
        //=========================================================================================
        private void mainform_ResizeBegin(object sender, EventArgs e)
        {
            // Values above 3 mark an interactive drag. mainform_Resize raises it to 5 once the
            // size really changes, and mainform_ResizeEnd then does one full rebuild.
            WindowSizeChanged = 4;
        }
        //=========================================================================================
        private void mainform_ResizeEnd(object sender, EventArgs e)
        {
            // A drag that moved the form without resizing stays at 4 and skips the rebuild.
            // checkwinsize(1) resets TargetWindowSize and the buffer to the final size.
            if (WindowSizeChanged == 5)
            {
                checkwinsize(1);
                setimgsize(1);
                setbufpos(1);
                mshbufcul(1);
                dspformimg(1, 1, 0);
            }
            WindowSizeChanged = 0;
        }
        //=========================================================================================
        private void mainform_Resize(object sender, EventArgs e)
        {
            if (dspimg == null) return;     // the layout's own resize, before Load
            int ch = 0, cl;
            Size sz2 = ClientSize;
            // During a drag the buffer is not rebuilt on every event. Growth of more than 63
            // pixels past TargetWindowSize in an axis adds 100 and moves the target. Otherwise a
            // change of more than 31 pixels from WindowSize adds 1. Example: with target width
            // 800, dragging to 870 gives 100 and dragging from 800 to 770 gives 1. A 20-pixel
            // change gives 0, nothing is redrawn, and WindowSize keeps its old value.
            if (WindowSize != sz2)
            {
                if (WindowSizeChanged > 3)
                {
                    WindowSizeChanged = 5;
                    if (sz2.Width - TargetWindowSize.Width > 63)
                    {
                        ch = 100;
                        TargetWindowSize.Width = sz2.Width;
                    }
                    else ch = (Math.Abs(WindowSize.Width - sz2.Width) > 31) ? 1 : ch;
                    if (sz2.Height - TargetWindowSize.Height > 63)
                    {
                        ch += 100;
                        TargetWindowSize.Height = sz2.Height;
                    }
                    else if (Math.Abs(WindowSize.Height - sz2.Height) > 31) ch++;

                    if (ch > 99)
                    {
                        // checkwinsize(0) reallocates the bitmap only when the window outgrew
                        // WindowChange, and its result decides whether setbufpos forces a recentre
                        // (1) or only checks (0). Example: with WindowChange 1200 from an 800
                        // target, 870 keeps the bitmap and 1250 rebuilds it 2000 wide.
                        cl = checkwinsize(0);
                        setimgsize(2);
                        cl = setbufpos(cl);
                        mshbufcul(cl);
                        dspformimg(cl, cl, 0);
                    }
                    else if (ch > 0)
                    {
                        // Smaller changes update only the window geometry and reuse the existing
                        // buffer, which is recentred only if the view has left the buffer region.
                        WindowSize = sz2;
                        WindowSpacing = WindowSize - WindowPoint;
                        WindowRectangle = new Rectangle((Point)WindowPoint, WindowSpacing);
                        setimgsize(2);
                        cl = setbufpos(0);
                        mshbufcul(cl);
                        dspformimg(cl, 0, 0);
                    }
                }
                else if (WindowState != FormWindowState.Minimized)
                {
                    // Outside a drag, such as maximize or restore, the buffer is rebuilt at once;
                    // minimizing does nothing, so the buffer survives.
                    checkwinsize(1);
                    setimgsize(1);
                    setbufpos(1);
                    mshbufcul(1);
                    dspformimg(1, 1, 0);
                }
            }
        }
        //=========================================================================================
        private void numericUpDownMgnf_ValueChanged(object sender, EventArgs e)
        {
            decimal dta = numericUpDownMgnf.Value;
            // The equality test ignores values the code set itself after updating
            // CommonMagnification, avoiding a second redraw.
            if (dta != CommonMagnification)
            {
                CommonMagnification = dta;
                displayMagnification = (float)dta;
                // The new zoom is kept for the shown tile, so combonew restores it when a deletion
                // makes this tile the head again.
                imageMagnifications[DisplayBank, DisplayIndex] = CommonMagnification;
                if (displayMagnification < 0.5f) numericUpDownMgnf.Increment = increment02;
                else if (displayMagnification < 1.0) numericUpDownMgnf.Increment = increment05;
                else if (displayMagnification < 2.0) numericUpDownMgnf.Increment = increment10;
                else if (displayMagnification < 4.0) numericUpDownMgnf.Increment = increment20;
                else numericUpDownMgnf.Increment = increment40;
                setimgsize(1);
                // setbufpos(1) recentres the buffer, since its pixel mapping changes with
                // magnification.
                setbufpos(1);
                mshbufcul(1);
                dspformimg(1, 1, 0);
            }
        }
        //=============================================================================
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            int ck;
            if (e.OldValue != e.NewValue)
            {
                // The scrollbar value becomes the view's top-left and the stored centre is
                // updated. setbufpos(0) moves the buffer only if the view left its region;
                // otherwise dspformimg just copies a shifted BufferBounds.
                DisplayPoint.Width = e.NewValue;
                float two = 2f;
                SizeF half = dporg;
                half = Module1.sizediv(ref half, ref two);
                half = Module1.sizefloor(ref half);
                imagePositions[DisplayBank, DisplayIndex] = DisplayPoint + half;
                ck = setbufpos(0);
                mshbufcul(ck);
                dspformimg(ck, 0, 0);
            }
        }
        //=============================================================================
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            int ck;
            if (e.OldValue != e.NewValue)
            {
                // Same steps as the horizontal handler, for the vertical axis.
                DisplayPoint.Height = e.NewValue;
                float two = 2f;
                SizeF half = dporg;
                half = Module1.sizediv(ref half, ref two);
                half = Module1.sizefloor(ref half);
                imagePositions[DisplayBank, DisplayIndex] = DisplayPoint + half;
                ck = setbufpos(0);
                mshbufcul(ck);
                dspformimg(ck, 0, 0);
            }
        }
    }
}
