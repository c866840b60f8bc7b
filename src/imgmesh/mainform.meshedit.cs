using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        MeshData snapmark;          // the oldmsh the snapshots below were taken for
        MeshSession[] gridold;      // meshes at the start: sources 0..imgmax-1, destination at imgmax
        Selection gridsel;          // selection of the shown mesh at the start
        posbyt[] maskold;           // destination mask levels at the start

        // the number in value box b (false and 0 when there is none)
        private bool vbox(int b, out float v)
        {
            // b must be 0..5; any other value throws IndexOutOfRangeException from the array.
            TextBox t = new TextBox[] { textBoxV0, textBoxV1, textBoxV2, textBoxV3, textBoxV4, textBoxV5 }[b];
            if (float.TryParse(t.Text, out v)) return true;
            v = 0f;
            return false;
        }

        // keep the state at the start of a transform, once for each oldmsh
        private void meshsnap()
        {
            // Compares references only. The same oldmsh keeps the first snapshot, so each edit
            // starts over from it, and typing 3 then 30 does not add up.
            if (oldmsh == snapmark) return;
            snapmark = oldmsh;
            gridold = new MeshSession[Module1.imgmax + 1];
            // gridold keeps the session objects, which the grid edits replace rather than change.
            // The mask is copied value by value because maskmsh writes d.Mask in place.
            for (int p = 0; p < Module1.imgmax; p++) if (tiles[0, p] != null) gridold[p] = tiles[0, p].Mesh;
            gridold[Module1.imgmax] = tiles[1, 0].Mesh;
            gridsel = dspsel;
            MeshData d = tiles[1, 0].Mesh.MeshData;
            maskold = new posbyt[(d.Width + 1) * (d.Height + 1)];
            for (int k = 0; k < maskold.Length; k++) maskold[k] = d.Mask[k];
        }

        // Add-Del Mesh variants (trnsftype 1); only the box being typed (EditedBox) acts
        private void gridmsh()
        {
            meshsnap();
            string item = comboBoxVr.SelectedItem.ToString();
            bool has = vbox(EditedBox, out float v);
            // The cast truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
            int n = (int)v;
            if (item == "Jam Grid" || item == "Plow Grid")
            {
                // index u (0..1) along a line of the selection goes to u^g: g > 1 crowds the lines toward the side
                float g = 1f + Math.Abs(v);
                if (item == "Plow Grid") g = 1f / g;
                jamgrid(EditedBox < 2, EditedBox % 2 == 1, g);
                return;
            }
            MeshSession[] nw = new MeshSession[Module1.imgmax + 1];
            MeshData o = gridold[Module1.imgmax].MeshData;
            if (item == "Add-Del Mesh")
            {
                // Boxes 0..3 give n to one of w0, w1, h0 or h1, and a negative n removes lines.
                // The result must keep at least one cell each way, so width 4 with n = -4 does
                // nothing.
                int w0 = EditedBox == 0 ? n : 0, w1 = EditedBox == 1 ? n : 0;
                int h0 = EditedBox == 2 ? n : 0, h1 = EditedBox == 3 ? n : 0;
                if (o.Width + w0 + w1 < 1 || o.Height + h0 + h1 < 1) return;
                for (int p = 0; p <= Module1.imgmax; p++)
                    if (gridold[p] != null) nw[p] = new MeshSession(gridold[p], w0, w1, h0, h1, 1);
                gridset(nw);
                return;
            }
            // Insert Mesh / Delete Mesh: old (fractional) indices of the new rows and columns
            List<float> ri = new List<float>(), cj = new List<float>();
            Selection s = gridsel;
            // For Delete Mesh, a row is kept unless a number is typed, the box is 0 or 2, and the
            // row has a selected point. Columns go with boxes 1 and 2, so box 2 removes both.
            for (int i = 0; i <= o.Height; i++)
            {
                if (item == "Insert Mesh")
                {
                    ri.Add(i);
                    // Adds n new rows per gap inside the selection, evenly spaced: n = 2 adds
                    // i+1/3 and i+2/3.
                    if (EditedBox == 0 && i >= s.PointIStart && i < s.PointIEnd)
                        for (int r = 1; r <= n; r++) ri.Add(i + r / (n + 1f));
                }
                else if (!has || EditedBox == 1 || EditedBox > 2 || s.PointSumY[i] == 0) ri.Add(i);
            }
            for (int j = 0; j <= o.Width; j++)
            {
                if (item == "Insert Mesh")
                {
                    cj.Add(j);
                    if (EditedBox == 1 && j >= s.PointJStart && j < s.PointJEnd)
                        for (int r = 1; r <= n; r++) cj.Add(j + r / (n + 1f));
                }
                else if (!has || EditedBox == 0 || EditedBox > 2 || s.PointSumX[j] == 0) cj.Add(j);
            }
            // Fewer than two rows or columns would leave no cell.
            if (ri.Count < 2 || cj.Count < 2) return;
            for (int p = 0; p <= Module1.imgmax; p++)
                if (gridold[p] != null) nw[p] = mshmap(gridold[p], ri.ToArray(), cj.ToArray());
            gridset(nw);
        }

        // Jam/Plow: the selected points of each row (hor) or column move along it from oldmsh into DisplayMesh
        private void jamgrid(bool hor, bool far, float g)
        {
            MeshData o = oldmsh, m = DisplayMesh;
            int w1 = o.Width + 1, nl = hor ? o.Height : o.Width, nx = hor ? o.Width : o.Height;
            int st = hor ? 1 : w1;
            // Positions start from oldmsh on every call, so repeated typing does not compound;
            // only DisplayMesh changes.
            for (int k = 0; k < w1 * (o.Height + 1); k++) m.Positions[k] = o.Positions[k];
            for (int l = 0; l <= nl; l++)
            {
                int b0 = hor ? l * w1 : l;
                int a = -1, b = -1;
                for (int x = 0; x <= nx; x++)
                {
                    if (dspsel.PointMap[b0 + x * st] == 0) continue;
                    if (a < 0) a = x;
                    b = x;
                }
                // Only points strictly between the first (a) and last (b) selected point move.
                // With fewer than two selected points, this loop is empty.
                for (int x = a + 1; x < b; x++)
                {
                    if (dspsel.PointMap[b0 + x * st] == 0) continue;
                    float u = (float)(x - a) / (b - a);
                    if (far) u = 1f - u;
                    u = (float)Math.Pow(u, g);
                    if (far) u = 1f - u;
                    float f = a + u * (b - a);
                    // The clamp keeps p1 at b when f equals b. Example with a = 0, b = 4, x = 2, g
                    // = 2: u = 0.25, f = 1 and t = 0, so the point takes old point 1's position.
                    int x0 = Math.Min((int)f, b - 1);
                    float t = f - x0;
                    posflt* p0 = o.Positions + b0 + x0 * st, p1 = p0 + st, p = m.Positions + b0 + x * st;
                    p->fx = p0->fx + t * (p1->fx - p0->fx);
                    p->fy = p0->fy + t * (p1->fy - p0->fy);
                }
            }
        }

        // a mesh whose rows and columns sit at old fractional indices fi, fj (fractions interpolate, skipped indices are deleted)
        private MeshSession mshmap(MeshSession d, float[] fi, float[] fj)
        {
            MeshData o = d.MeshData;
            int h = fi.Length - 1, w = fj.Length - 1, ow1 = o.Width + 1;
            MeshData m = new MeshData(w, h, o.type);
            m.name = o.name;
            m.comm = o.comm;
            MeshSession s = new MeshSession(m);
            byte* sp = d.ActiveSelection.PointMap;
            for (int i = 0; i <= h; i++)
            {
                int i0 = (int)fi[i];
                float a = fi[i] - i0;
                // An integer index reads one row only, so the last row never reaches past the
                // mesh; 2.5 blends rows 2 and 3 equally.
                int i1 = a > 0 ? i0 + 1 : i0;
                for (int j = 0; j <= w; j++)
                {
                    int j0 = (int)fj[j];
                    float b = fj[j] - j0;
                    int j1 = b > 0 ? j0 + 1 : j0;
                    posflt* p00 = o.Positions + i0 * ow1 + j0, p01 = o.Positions + i0 * ow1 + j1;
                    posflt* p10 = o.Positions + i1 * ow1 + j0, p11 = o.Positions + i1 * ow1 + j1;
                    posflt* p = m.Positions + i * (w + 1) + j;
                    p->fx = (1 - a) * ((1 - b) * p00->fx + b * p01->fx) + a * ((1 - b) * p10->fx + b * p11->fx);
                    p->fy = (1 - a) * ((1 - b) * p00->fy + b * p01->fy) + a * ((1 - b) * p10->fy + b * p11->fy);
                    // a new point is selected as far as the old points around it are
                    s.ActiveSelection.PointMap[i * (w + 1) + j] = Math.Min(Math.Min(sp[i0 * ow1 + j0], sp[i0 * ow1 + j1]), Math.Min(sp[i1 * ow1 + j0], sp[i1 * ow1 + j1]));
                    // The mask is not interpolated; it comes from the old point at (i0, j0).
                    if (m.Mask != null) m.Mask[i * (w + 1) + j] = o.Mask[i0 * ow1 + j0];
                }
            }
            if (m.type < 2)
            {
                // each corner of a new cell: the bilinear value of the old cell on that side
                for (int k = 0; k < 9; k++)
                {
                    for (int i = 0; i < h; i++)
                    {
                        for (int j = 0; j < w; j++)
                        {
                            for (int r = 0; r < 2; r++)
                            {
                                for (int c = 0; c < 2; c++)
                                {
                                    float f = fi[i + r], g = fj[j + c];
                                    // Channel values are stored 2x2 per cell. A bottom or right
                                    // edge on an integer index takes the previous old cell at t =
                                    // 1, so values stay with the cell on their side. For example,
                                    // f = 3 with r = 1 reads old cell 2 at its bottom, and with r
                                    // = 0 it reads old cell 3 at its top.
                                    int ci = r == 0 ? (int)f : (int)Math.Ceiling(f) - 1;
                                    int cc = c == 0 ? (int)g : (int)Math.Ceiling(g) - 1;
                                    float t = f - ci, u = g - cc;
                                    float* top = o.Channels[k] + ci * 4 * o.Width + 2 * cc, bot = top + 2 * o.Width;
                                    m.Channels[k][(i * 2 + r) * 2 * w + 2 * j + c] = (1 - t) * ((1 - u) * top[0] + u * top[1]) + t * ((1 - u) * bot[0] + u * bot[1]);
                                }
                            }
                        }
                    }
                }
            }
            // Same set-up sequence as for a newly added source mesh.
            m.average();
            m.averagebox();
            s.ActiveSelection.checksel();
            s.Analyzer.culmtrx(m);
            s.Analyzer.culclrca(m);
            return s;
        }

        // put the resized meshes in place (nw: sources 0..imgmax-1, destination at imgmax) and redraw everything
        private void gridset(MeshSession[] nw)
        {
            maincontroll mc = (maincontroll)parentForm;
            tiles[1, 0].Mesh = nw[Module1.imgmax];
            tiles[1, 0].Mesh.Analyzer.culmask(tiles[1, 0].Mesh.MeshData);
            // References share the destination's session, as when a reference is added.
            for (int r = 1; r < Module1.imgmax; r++) if (tiles[1, r] != null) tiles[1, r].Mesh = tiles[1, 0].Mesh;
            for (int p = 0; p < Module1.imgmax; p++) if (tiles[0, p] != null) tiles[0, p].Mesh = nw[p];
            // DisplayData's mesh was just replaced, so the shown mesh, selection and analyzer are
            // rebound before mshbufcul.
            DisplayMesh = DisplayData.Mesh.MeshData;
            dspsel = DisplayData.Mesh.ActiveSelection;
            DisplayCells = DisplayData.Mesh.Analyzer;
            mshbufcul(1);
            for (int p = 0; p < Module1.imgmax; p++) if (tiles[0, p] != null) mc.transfrmca(tiles[0, p]);
            mc.transfrma();
            // other windows take the new meshes: the destination's first, then each source's
            mc.redrawothersm(frameNumber, 1, 0, 2);
            for (int p = 0; p < Module1.imgmax; p++) if (tiles[0, p] != null) mc.redrawothersm(frameNumber, 0, p, 2);
        }

        // Mask (trnsftype 2): V0 Mask-on lowers the level of the selected triangles by the number, V1 Mask-off raises it
        // (15 = unmasked, 0 = fully masked), V2 Invert turns level l into 15 - l; an empty box leaves the levels at the start
        private void maskmsh()
        {
            meshsnap();
            MeshData d = tiles[1, 0].Mesh.MeshData;
            int w = d.Width;
            bool has = vbox(EditedBox, out float v);
            // v is clamped to 0..15 and truncated: 20 gives 15 and 7.9 gives 7.
            int n = (int)Math.Min(Math.Max(v, 0f), 15f);
            // Levels are reset from maskold on every call, so they never stack.
            for (int k = 0; k < maskold.Length; k++) d.Mask[k] = maskold[k];
            if (has && EditedBox < 3)
            {
                for (int i = 0; i < d.Height; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        // c counts cells, w per row, for TriangleMap, while Mask has w+1 entries
                        // per row. Each cell's two triangles are m0 and m1.
                        int c = i * w + j;
                        posbyt* b = d.Mask + i * (w + 1) + j;
                        // Only triangles whose TriangleMap value is 3 change.
                        if (dspsel.TriangleMap[2 * c] == 3) b->m0 = masklevel(b->m0, n);
                        if (dspsel.TriangleMap[2 * c + 1] == 3) b->m1 = masklevel(b->m1, n);
                    }
                }
            }
            tiles[1, 0].Mesh.Analyzer.culmask(d);
            ((maincontroll)parentForm).transfrma();
            ((maincontroll)parentForm).redrawothersm(frameNumber, 1, 0, 2);
        }

        /// <summary>
        /// Examples: box 0 with l = 3 and n = 5 gives 0; box 1 with l = 12 and n = 5 gives 15; box
        /// 2 ignores n.
        /// </summary>
        private byte masklevel(byte l, int n)
        {
            if (EditedBox == 0) return (byte)Math.Max(l - n, 0);
            if (EditedBox == 1) return (byte)Math.Min(l + n, 15);
            return (byte)(15 - l);
        }
    }
}
