/*
 * Turns mouse input on the image window into image coordinates, box selections of mesh points,
 * scrolling, zoom and the coordinate readouts. A left press records the click point and, outside
 * mosmd 2 and with meshon at least 3, starts a drag box (mosmd 6). Moves redraw the box, and the
 * release writes the selection weights into mshbuf and sets mosmd 4, the state from which a value
 * box can start a transform. While a transform is live (mosmd 0x13) a press ends it instead. The
 * static helpers convert between pixels and mesh coordinates through each mesh's cell maps, so a
 * point can follow the mesh from one shown image to another.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        // client point -> image pixel coordinates
        private posflt imgpos(Point c)
        {
            // The window offset is removed, the buffer scroll added, the sum divided by the
            // magnification and ControlPoint added; e.g. magnification 2, a click at x 140,
            // WindowPoint 20, BufferPoint 0 and ControlPoint 50 give 120 / 2 + 50 = 110.
            posflt p;
            p.fx = (c.X - WindowPoint.Width + BufferPoint.Width) / displayMagnification + ControlPoint.Width;
            p.fy = (c.Y - WindowPoint.Height + BufferPoint.Height) / displayMagnification + ControlPoint.Height;
            return p;
        }

        // the drag box in client coordinates
        private Rectangle boxrect()
        {
            // The two corners are ordered, so dragging up or left still gives a positive width and
            // height.
            return Rectangle.FromLTRB(Math.Min(boxps[0].mort, boxps[1].mort), Math.Min(boxps[0].nort, boxps[1].nort),
                                      Math.Max(boxps[0].mort, boxps[1].mort), Math.Max(boxps[0].nort, boxps[1].nort));
        }

        private void mainform_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !WindowRectangle.Contains(e.Location)) return;
            Focus();   // the wheel goes to the focused window
            // While a transform is live, a press in the window only finishes it.
            if (mosmd == 0x13) { trnsfend(); return; }
            ClickPositionF[0] = imgpos(e.Location);
            ClickPositions[0].mort = e.X - WindowPoint.Width + BufferPoint.Width;   // buffer pixels
            ClickPositions[0].nort = e.Y - WindowPoint.Height + BufferPoint.Height;
            // The difference readout restarts at zero because this click becomes its new
            // reference.
            labelCodef.Text = string.Format("<{0:+0000;-0000},{1:+0000;-0000}>", 0, 0);
            // In mosmd 2 or with meshon below 3 no drag box starts, but the click point is still
            // recorded.
            if (mosmd == 2 || meshon < 3) return;
            boxps[0].mort = e.X; boxps[0].nort = e.Y;
            boxps[1] = boxps[0];
            mosmd = 6;   // dragging a box
        }

        private void mainform_MouseMove(object sender, MouseEventArgs e)
        {
            // The readouts update only while the cursor is over the window.
            if (WindowRectangle.Contains(e.Location))
                crdlabel(DisplayData, dspimg, comboBoxCoordfix.SelectedIndex, imgpos(e.Location), ClickPositionF, labelCoord, labelCodef, labelCogrd, labelCoHue);
            if (mosmd != 6) return;
            boxps[1].mort = e.X; boxps[1].nort = e.Y;
            // The image is redrawn first, so the rectangle from the previous move is wiped before
            // the new one is drawn over it.
            dspformimg(0, 0, 0);
            using (Graphics g = CreateGraphics()) using (Pen pen = new Pen(MeshColor.EndColor)) g.DrawRectangle(pen, boxrect());
        }

        // select the points in the box (a click: the point under the cursor); the rest is released
        private void mainform_MouseUp(object sender, MouseEventArgs e)
        {
            if (mosmd != 6) return;
            mosmd = 4;
            boxps[1].mort = e.X; boxps[1].nort = e.Y;
            Rectangle r = boxrect();
            // The box moves from client pixels into buffer pixels, where mshbuf keeps each point's
            // position.
            r.Offset(BufferPoint.Width - WindowPoint.Width, BufferPoint.Height - WindowPoint.Height);
            bool clk = r.Width < 3 && r.Height < 3;
            // A box under 3 pixels each way counts as a click and is grown to cover a point
            // marker; e.g. SelectedPointSize 7 grows it by 4 on every side.
            if (clk) r.Inflate(SelectedPointSize / 2 + 1, SelectedPointSize / 2 + 1);
            int n = (meshBufferWidth + 1) * (meshBufferHeight + 1), hit = 0;
            for (int k = 0; k < n; k++) if (r.Contains(mshbuf[k * mshbufst].mort, mshbuf[k * mshbufst].nort)) hit++;
            // A click that hits no point leaves the selection as it was. A dragged box that hits
            // none still goes on and deselects every point.
            if (clk && hit == 0) { dspformimg(0, 0, 0); return; }
            for (int k = 0; k < n; k++)
            {
                posint* b = mshbuf + k * mshbufst;
                // Slot 3 of each point's mshbuf entry carries its selection weight: 100 inside the
                // box and 0 outside, so a new box replaces earlier selections instead of adding to
                // them.
                b[3].mort = r.Contains(b->mort, b->nort) ? 100 : 0;
            }
            mshbufcul(2);
            dspformimg(1, 1, 1);
            trnsfenable();
            clrmaxcom(1);
        }

        // wheel scrolls by WheelStep; with Ctrl it zooms about the cursor by WheelMagnification (six notches double)
        private void imgform_MouseWheel(object sender, MouseEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Control) == 0)
            {
                // Without Ctrl the view moves vertically, and a positive Delta lowers
                // DisplayPoint.Height by Delta times WheelStep, floored.
                DisplayPoint.Height = (float)Math.Floor(DisplayPoint.Height - e.Delta * WheelStep);
                setimgpos();
                int ck = setbufpos(0);
                mshbufcul(ck);
                dspformimg(ck, 0, 0);
                return;
            }
            // The factor is 2 raised to Delta·WheelMagnification/30. It is rounded to three
            // decimals and held inside the magnification box's range, and a result equal to the
            // current magnification changes nothing.
            decimal dm = (decimal)(displayMagnification * Math.Pow(2.0, e.Delta * WheelMagnification / 30.0));
            dm = Math.Min(Math.Max(Math.Round(dm, 3), numericUpDownMgnf.Minimum), numericUpDownMgnf.Maximum);
            if (dm == CommonMagnification) return;
            posflt p = imgpos(e.Location);
            float mg = (float)dm, two = 2f;
            SizeF c = new SizeF(e.X - WindowPoint.Width, e.Y - WindowPoint.Height), hf = WindowSpacing;
            SizeF dp = new SizeF(p.fx, p.fy) - Module1.sizediv(ref c, ref mg);   // the view start that keeps p under the cursor
            hf = Module1.sizediv(ref hf, ref mg); hf = Module1.sizefloor(ref hf); hf = Module1.sizediv(ref hf, ref two);
            // imagePositions holds the view centre, so half the window in image pixels, floored,
            // is added to the start. E.g. p (300,200), the cursor 100,50 into the window,
            // magnification 2 and WindowSpacing 400×300 give a start of (250,175) and a centre of
            // (350,250).
            imagePositions[DisplayBank, DisplayIndex] = dp + Module1.sizefloor(ref hf);
            numericUpDownMgnf.Value = dm;
        }

        // after the shown image changed: the click (and, but for Prev.Coord., the view centre) into its coordinates;
        // Prev.Coord. and Pixel Coord. keep the numbers, Mesh Coord. the place in the mesh
        private void switchcoordinate()
        {
            int md = comboBoxCoordfix.SelectedIndex;
            // Index 0 (Prev.Coord.), or no choice, leaves both the click and the view where they
            // are.
            if (md <= 0) return;
            MeshDisplay o = tiles[tileOrder[0, 1] % 2, tileOrder[1, 1]];
            float two = 2f;
            SizeF hf = Module1.sizediv(ref dporg, ref two);
            SizeF ct = DisplayPoint + Module1.sizefloor(ref hf);
            posflt v; v.fx = ct.Width; v.fy = ct.Height;
            // Only Mesh Coord. (index 2) carries the click and the centre through the meshes from
            // o to the shown tile. Pixel Coord. keeps the numbers and only stores the floored
            // centre.
            if (md == 2) { crdswitch(o, DisplayData, ClickPositionF); crdswitch(o, DisplayData, &v); }
            imagePositions[DisplayBank, DisplayIndex] = new SizeF((float)Math.Floor(v.fx), (float)Math.Floor(v.fy));
        }

        // readouts at image point p: pixel or (md 2) mesh coords, difference from click c, nearest grid point (column, row), hue
        internal static void crdlabel(MeshDisplay d, ImageBuffer im, int md, posflt p, posflt* c, Label lc, Label ld, Label lg, Label lh)
        {
            float mx, my;
            // Mesh coordinates fall back to whole pixels when the point lies outside every cell.
            if (md == 2 && mshcrd(d.Mesh.Analyzer, p.fx, p.fy, out mx, out my)) lc.Text = string.Format("({0,5:F2},{1,5:F2})", mx, my);
            else lc.Text = string.Format("({0,5},{1,5})", (int)Math.Floor(p.fx), (int)Math.Floor(p.fy));
            ld.Text = string.Format("<{0:+0000;-0000},{1:+0000;-0000}>", Module1.roundf(p.fx - c->fx), Module1.roundf(p.fy - c->fy));
            MeshData m = d.Mesh.MeshData;
            int k = mshnear(m, p.fx, p.fy), w1 = m.Width + 1;
            // k is row-major with Width + 1 points to a row, so the column is the remainder and
            // the row the quotient.
            lg.Text = string.Format("[{0,5},{1,5}]", k % w1, k / w1);
            int x = (int)Math.Floor(p.fx), y = (int)Math.Floor(p.fy);
            // The hue is empty outside the image or when the buffer has no HSV rows.
            lh.Text = im.HsvRows != null && x >= 0 && y >= 0 && x < im.Width && y < im.Height ? Module1.huetext(im.HsvRows[y] + x) : "";
        }

        // the grid point nearest to (x, y)
        internal static int mshnear(MeshData m, float x, float y)
        {
            int n = (m.Width + 1) * (m.Height + 1), b = 0;
            float bd = float.MaxValue;
            for (int k = 0; k < n; k++)
            {
                float dx = m.Positions[k].fx - x, dy = m.Positions[k].fy - y;
                // This is a full scan of squared distances. The strict comparison keeps the lowest
                // index on ties, and 0 is returned if no distance beats float.MaxValue.
                if (dx * dx + dy * dy < bd) { bd = dx * dx + dy * dy; b = k; }
            }
            return b;
        }

        // pixel (x, y) -> mesh coords (column + s, row + t) by the cell maps; false outside the mesh
        internal static bool mshcrd(MeshCells c, float x, float y, out float mx, out float my)
        {
            // The small negative tolerance still counts points that rounding puts just off a
            // triangle edge.
            const float e = -1e-4f;
            mshcel* k = c.mshset;
            for (int i = 0; i < c.Height; i++)
            {
                // k walks the cell maps in row-major order with i and j, and continue still
                // advances it through the for increment.
                for (int j = 0; j < c.Width; j++, k++)
                {
                    if (x < k->minx || x > k->maxx || y < k->miny || y > k->maxy) continue;
                    // s and t come from the upper-left triangle's affine map, and the point is
                    // inside when both are at least 0 and their sum at most 1.
                    float s = k->s0 + k->sx0 * x + k->sy0 * y, t = k->t0 + k->tx0 * x + k->ty0 * y;
                    if (s < e || t < e || 1 - s - t < e)
                    {
                        // Otherwise the lower-right triangle is tried, where 1 − s, 1 − t and s +
                        // t − 1 must not be negative. The first cell that contains the point wins,
                        // so a point on a shared edge goes to the earlier cell.
                        s = k->s1 + k->sx1 * x + k->sy1 * y; t = k->t1 + k->tx1 * x + k->ty1 * y;
                        if (1 - s < e || 1 - t < e || s + t - 1 < e) continue;
                    }
                    mx = j + s; my = i + t;
                    return true;
                }
            }
            mx = x; my = y;
            return false;
        }

        // mesh coords -> pixel in mesh m (the triangle of the cell that s,t falls in)
        internal static posflt mshpix(MeshData m, float mx, float my)
        {
            // The cell index is clamped to the mesh, so coordinates beyond it extrapolate from the
            // edge cell. E.g. (2.25, 1.5) gives column 2, row 1, s 0.25 and t 0.5, and since s + t
            // ≤ 1 the upper-left triangle tl, tr, bl is used.
            int j = Math.Min(Math.Max((int)mx, 0), m.Width - 1), i = Math.Min(Math.Max((int)my, 0), m.Height - 1);
            float s = mx - j, t = my - i;
            posflt* a = m.Positions + i * (m.Width + 1) + j;
            posflt tl = a[0], tr = a[1], bl = a[m.Width + 1], br = a[m.Width + 2], r;
            if (s + t <= 1)
            {
                r.fx = tl.fx + s * (tr.fx - tl.fx) + t * (bl.fx - tl.fx);
                r.fy = tl.fy + s * (tr.fy - tl.fy) + t * (bl.fy - tl.fy);
            }
            else
            {
                // In the lower-right triangle the same blend starts from br, weighted by 1 − s and
                // 1 − t.
                r.fx = br.fx + (1 - s) * (bl.fx - br.fx) + (1 - t) * (tr.fx - br.fx);
                r.fy = br.fy + (1 - s) * (bl.fy - br.fy) + (1 - t) * (tr.fy - br.fy);
            }
            return r;
        }

        // point p of image o to the same place of image n's mesh
        internal static void crdswitch(MeshDisplay o, MeshDisplay n, posflt* p)
        {
            float mx, my;
            // The point is left as it is when both tiles share one mesh or when it lies outside
            // o's mesh.
            if (o.Mesh != n.Mesh && mshcrd(o.Mesh.Analyzer, p->fx, p->fy, out mx, out my)) *p = mshpix(n.Mesh.MeshData, mx, my);
        }
    }
}
