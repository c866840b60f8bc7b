/*
 * Runs the live point transforms. Entering a value box with points selected copies the displayed
 * mesh into oldmsh and sets mosmd 0x13. Each later keystroke rebuilds DisplayMesh from oldmsh
 * through transfmsh, which hands trnsftype 1 and 2 to gridmsh and maskmsh. A click in the window
 * then calls trnsfend, which warps again with the result. transfmsh reshapes the selected points
 * in a local frame whose origin and axis angle come from the boxes, then blends each point by its
 * selection weight. In mosmd 2 the same boxes and buttons edit the reference Bounds instead.
 */
using System;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        // begin a transform: keep the mesh as it is now in oldmsh
        private void textBoxV0_Enter(object sender, EventArgs e)
        {
            // A transform starts only from mosmd 4, for trnsftype below 3 and with a point
            // selected. Since a new MeshData is made each time, meshsnap sees a new oldmsh and
            // takes fresh snapshots.
            if (mosmd == 4 && trnsftype < 3 && dspsel.PointSumCount > 0)
            {
                if (oldmsh != null) oldmsh.Dispose();
                oldmsh = new MeshData(DisplayMesh);
                mosmd = 0x13;
                operationenable();
            }
        }
        private void textBoxV1_Enter(object sender, EventArgs e) { textBoxV0_Enter(sender, e); }
        private void textBoxV2_Enter(object sender, EventArgs e) { textBoxV0_Enter(sender, e); }
        private void textBoxV3_Enter(object sender, EventArgs e) { textBoxV0_Enter(sender, e); }
        private void textBoxV4_Enter(object sender, EventArgs e) { textBoxV0_Enter(sender, e); }
        private void textBoxV5_Enter(object sender, EventArgs e) { textBoxV0_Enter(sender, e); }
        private void textBoxV1_TextChanged(object sender, EventArgs e) { trnsftext(textBoxV1, 1); }
        private void textBoxV2_TextChanged(object sender, EventArgs e) { trnsftext(textBoxV2, 2); }
        private void textBoxV3_TextChanged(object sender, EventArgs e) { trnsftext(textBoxV3, 3); }
        private void textBoxV4_TextChanged(object sender, EventArgs e) { trnsftext(textBoxV4, 4); }

        // box b typed: the transform live, or the reference's Bounds in replace Ref
        private void trnsftext(TextBox tb, int b)
        {
            // Only typing counts: text set from code into an unfocused box is ignored here, so
            // buttonV1_Click and trnsfbutton call trnsfdsp themselves.
            if (!tb.Focused) return;
            if (mosmd == 0x13 && trnsftype < 3) trnsfdsp(b);
            else if (mosmd == 2 && boxnum(tb, out float v))
            {
                ((float*)DisplayData.Bounds)[b - 1] = v;
                // Box b writes Bounds element b − 1, so V3 and V4 are elements 2 and 3, the two
                // that trnsfbutton derives from each other.
                DisplayData.refmake();
                dspformimg(1, 1, 1);
            }
            else if (trnsftype >= 3 && trnsftype < 11) clrconst();
        }

        private void trnsfdsp(int b)
        {
            // EditedBox tells the variants which box was typed, and transfmsh starts again from
            // oldmsh, so changes never pile up.
            EditedBox = b;
            transfmsh();
            dspsel.selaveragebox(DisplayMesh);
            mshbufcul(1);
            dspformimg(1, 0, 0);
        }

        // the number in a box
        private bool boxnum(TextBox tb, out float v)
        {
            return float.TryParse(tb.Text, out v);
        }

        // the chosen variant with the boxes' values: selected points of oldmsh into DisplayMesh
        private void transfmsh()
        {
            if (trnsftype == 1) { gridmsh(); return; }
            if (trnsftype == 2) { maskmsh(); return; }
            MeshData m = DisplayMesh;
            Selection sl = dspsel;
            int w1 = m.Width + 1, n = w1 * (m.Height + 1), vr = comboBoxVr.SelectedIndex;
            posflt* po = oldmsh.Positions;
            posflt* pn = m.Positions;
            byte* pm = sl.PointMap;
            // Every point starts from oldmsh, so unselected points stay put and an abandoned pass
            // leaves the mesh as it was at the start.
            for (int k = 0; k < n; k++) pn[k] = po[k];
            TextBox[] tb = { textBoxV0, textBoxV1, textBoxV2, textBoxV3, textBoxV4, textBoxV5 };
            Label[] lb = { labelV0, labelV1, labelV2, labelV3, labelV4, labelV5 };
            float[] v = new float[6];
            bool ok = true;
            for (int b = 0; b < 6; b++)
            {
                // Copy from 2nd and Reflection read the typed box only (its fit, its rate)
                if (vr >= 13 ? b == EditedBox : lb[b].Text != "") ok &= boxnum(tb[b], out v[b]);
            }
            // Every box that is read must parse, and a single bad box ends this pass with the copy
            // above in place.
            if (!ok) return;
            sl.selaveragebox(oldmsh);
            // This is the selection's average box in oldmsh: bs is its start corner, bt its end
            // corner, and bw and bh its size.
            posflt bs = *sl.AverageBoxS, bt = *sl.AverageBoxT;
            float bw = bt.fx - bs.fx, bh = bt.fy - bs.fy;
            // boxes of the origin factors and of the angle of the axes
            int ob = vr == 0 ? 4 : vr < 10 ? 3 : -1, ab = vr == 9 ? 2 : vr > 0 && vr < 12 ? 5 : -1;
            // ob picks the origin-fraction boxes: V4 and V5 for Move-Size, V3 and V4 for variants
            // 1 to 9, and none for the rest, which use the box centre. ab picks the axis-angle
            // box: V2 for Rectangle Mesh, V5 for the others up to 11, and none after. E.g. bs.fx
            // 100, bw 200 and a fraction 0.25 give ox 150.
            float ox = bs.fx + bw * (ob < 0 ? 0.5f : v[ob]), oy = bs.fy + bh * (ob < 0 ? 0.5f : v[ob + 1]);
            double rd = Math.PI / 180, an = ab < 0 ? 0 : v[ab] * rd;
            float c = (float)Math.Cos(an), s = (float)Math.Sin(an);
            // lx and ly give a point in the local frame, offset from the origin and turned back by
            // the axis angle. The final blend turns results forward again.
            float lx(posflt p) => (p.fx - ox) * c + (p.fy - oy) * s;
            float ly(posflt p) => -(p.fx - ox) * s + (p.fy - oy) * c;
            // These are the local extents of the selected points, which the variants that vary
            // across the selection scale by.
            float x0 = float.MaxValue, x1 = -float.MaxValue, y0 = float.MaxValue, y1 = -float.MaxValue;
            for (int k = 0; k < n; k++)
            {
                if (pm[k] == 0) continue;
                x0 = Math.Min(x0, lx(po[k])); x1 = Math.Max(x1, lx(po[k]));
                y0 = Math.Min(y0, ly(po[k])); y1 = Math.Max(y1, ly(po[k]));
            }
            // Copy from 2nd: the 2nd image's mesh and selection, its box and corners
            MeshData m2 = null;
            Selection s2 = null;
            posflt b2s = new posflt(), b2t = new posflt(), a0 = new posflt(), a1 = new posflt(), a2 = new posflt();
            posflt q0 = new posflt(), q1 = new posflt(), q2 = new posflt();
            if (vr == 13)
            {
                MeshDisplay d2 = tiles[tileOrder[0, 1] % 2, tileOrder[1, 1]];
                // When the 2nd tile shows the mesh being edited, oldmsh is read, so the copy uses
                // the positions from before this transform.
                m2 = d2.Mesh.MeshData == m ? oldmsh : d2.Mesh.MeshData;
                s2 = d2.Mesh.ActiveSelection;
                // With nothing selected in the 2nd image the pass ends and the mesh stays as it
                // was at the start.
                if (s2.PointSumCount == 0) return;
                s2.selaveragebox(m2);
                b2s = *s2.AverageBoxS; b2t = *s2.AverageBoxT;
                int u1 = m2.Width + 1;
                // a0, a1 and a2 are the top-left, top-right and bottom-left corners of the 2nd
                // selection's index range. q0, q1 and q2 are the same corners of this selection in
                // oldmsh, and the parallelogram fit uses both sets.
                a0 = m2.Positions[s2.PointIStart * u1 + s2.PointJStart];
                a1 = m2.Positions[s2.PointIStart * u1 + s2.PointJEnd];
                a2 = m2.Positions[s2.PointIEnd * u1 + s2.PointJStart];
                q0 = po[sl.PointIStart * w1 + sl.PointJStart];
                q1 = po[sl.PointIStart * w1 + sl.PointJEnd];
                q2 = po[sl.PointIEnd * w1 + sl.PointJStart];
            }
            for (int i = 0; i <= m.Height; i++)
            {
                for (int j = 0; j < w1; j++)
                {
                    int k = i * w1 + j;
                    // Unselected points keep the oldmsh copy. x2 and y2 start as x and y, so a
                    // case that breaks early leaves the point unmoved.
                    if (pm[k] == 0) continue;
                    float x = lx(po[k]), y = ly(po[k]), x2 = x, y2 = y;
                    switch (vr)
                    {
                        case 0:     // Move-Size
                            // The width and height grow by V2 and V3 pixels about the origin, then
                            // V0 and V1 shift the point; e.g. bw 200 and V2 50 scale x by 1.25.
                            x2 = x * (bw != 0 ? (bw + v[2]) / bw : 1) + v[0];
                            y2 = y * (bh != 0 ? (bh + v[3]) / bh : 1) + v[1];
                            break;
                        case 1:     // Scale-Rotate
                            {
                                float cr = (float)Math.Cos(v[2] * rd), sr = (float)Math.Sin(v[2] * rd);
                                // The point is scaled by V0 and V1 along the local axes, then
                                // turned by V2 degrees.
                                x2 = x * v[0] * cr - y * v[1] * sr;
                                y2 = x * v[0] * sr + y * v[1] * cr;
                            }
                            break;
                        case 2:     // Parallelogram: the x and y axes turned by their own angles
                            // The x axis goes to angle V0 and the y axis is tilted by V1, both
                            // keeping unit length.
                            x2 = x * (float)Math.Cos(v[0] * rd) - y * (float)Math.Sin(v[1] * rd);
                            y2 = x * (float)Math.Sin(v[0] * rd) + y * (float)Math.Cos(v[1] * rd);
                            break;
                        case 3:     // Trapezoid1: width by Top factor at the top, Bottom factor at the bottom
                            {
                                // r runs from 0 at the top of the selection to 1 at the bottom, so
                                // the x factor goes from V0 to V1. V2 adds a shear by its tangent.
                                float r = y1 > y0 ? (y - y0) / (y1 - y0) : 0;
                                x2 = x * (v[0] + r * (v[1] - v[0])) + y * (float)Math.Tan(v[2] * rd);
                            }
                            break;
                        case 4:     // Trapezoid2: left and right sides turned by their angles
                            {
                                // r runs from 0 at the left to 1 at the right, so the shear angle
                                // goes from V0 to V1. V2 scales x.
                                float r = x1 > x0 ? (x - x0) / (x1 - x0) : 0;
                                x2 = x * v[2] + y * (float)Math.Tan((v[0] + r * (v[1] - v[0])) * rd);
                            }
                            break;
                        case 5:     // Perspective: the plane turned by Angle1 (about y) and Angle2 (about x), seen from Distance
                            {
                                // The plane is turned about y by V0, giving depth zx, then about x
                                // by V1, giving depth z. The factor V2/(V2+z) adds perspective,
                                // and a Distance of 0 or less leaves it out; e.g. V2 1000 and z
                                // 100 give f ≈ 0.909.
                                float zx = x * (float)Math.Sin(v[0] * rd), ca = (float)Math.Cos(v[1] * rd), sa = (float)Math.Sin(v[1] * rd);
                                float z = y * sa + zx * ca, f = v[2] > 0 ? v[2] / (v[2] + z) : 1;
                                x2 = x * (float)Math.Cos(v[0] * rd) * f;
                                y2 = (y * ca - zx * sa) * f;
                            }
                            break;
                        case 6:     // FanShape: the origin row bent into an arc of the Central angle
                            {
                                float xs = x + y * (float)Math.Tan(v[1] * rd), th = (float)(v[0] * rd);
                                x2 = xs;
                                if (th != 0 && x1 > x0)
                                {
                                    // The radius makes the selection's width the arc length of
                                    // angle V0. The origin row lies on a circle centred at local
                                    // (0, −rr), and y moves points along the radius. E.g. width
                                    // 200 and 90° give rr ≈ 127.3, and xs 100 turns through 45°.
                                    float rr = (x1 - x0) / th, ph = xs / rr;
                                    x2 = (rr + y) * (float)Math.Sin(ph);
                                    y2 = (rr + y) * (float)Math.Cos(ph) - rr;
                                }
                            }
                            break;
                        case 7:     // Cylinder: the left and right edges drawn in by dLeft, dRight, crowded toward them
                            x2 = x + y * (float)Math.Tan(v[2] * rd);
                            // After the V2 shear, a left point moves right by V0·(1 −
                            // cos(x2/x0·π/2)): nothing at the origin and the full V0 at x0. The
                            // right side mirrors this with V1.
                            if (x2 < 0 && x0 < 0) x2 += v[0] * (1 - (float)Math.Cos(x2 / x0 * Math.PI / 2));
                            else if (x2 > 0 && x1 > 0) x2 -= v[1] * (1 - (float)Math.Cos(x2 / x1 * Math.PI / 2));
                            break;
                        case 8:     // Ellipse: the left and right sides bulged out by dLeft, dRight
                            {
                                // e runs from −1 at the top to 1 at the bottom, so bg is a
                                // half-ellipse profile: the bulge is full at mid-height and zero
                                // at the ends. The outermost point moves by V0 or V1.
                                float e = y1 > y0 ? (2 * y - y0 - y1) / (y1 - y0) : 0, bg = (float)Math.Sqrt(Math.Max(0, 1 - e * e));
                                if (x < 0 && x0 < 0) x2 = x - v[0] * x / x0 * bg;
                                else if (x > 0 && x1 > 0) x2 = x + v[1] * x / x1 * bg;
                            }
                            break;
                        case 9:     // Rectangle Mesh: an even grid of the intervals around the origin
                            // Each point's index offset from the origin fractions V3 and V4 of the
                            // selection's index range is multiplied by the intervals V0 and V1.
                            x2 = (j - sl.PointJStart - v[3] * (sl.PointJEnd - sl.PointJStart)) * v[0];
                            y2 = (i - sl.PointIStart - v[4] * (sl.PointIEnd - sl.PointIStart)) * v[1];
                            break;
                        case 10:    // Array Mesh: even spacing along the rows (X) and columns (Y)
                        case 11:    // Lean Mesh: columns (X) and rows (Y) made straight
                            {
                                // ja..jb and ia..ib are the runs of selected points that pass
                                // through this point along its row and its column.
                                int ja = j, jb = j, ia = i, ib = i;
                                while (ja > 0 && pm[i * w1 + ja - 1] > 0) ja--;
                                while (jb < m.Width && pm[i * w1 + jb + 1] > 0) jb++;
                                while (ia > 0 && pm[(ia - 1) * w1 + j] > 0) ia--;
                                while (ib < m.Height && pm[(ib + 1) * w1 + j] > 0) ib++;
                                // t and u place the point evenly along the run (0 for a run of one
                                // point). rx, ry lie on the chord between the row run's ends, and
                                // cx, cy on the column run's chord.
                                float t = jb > ja ? (float)(j - ja) / (jb - ja) : 0, u = ib > ia ? (float)(i - ia) / (ib - ia) : 0;
                                posflt ra = po[i * w1 + ja], rb = po[i * w1 + jb], ca = po[ia * w1 + j], cb = po[ib * w1 + j];
                                float rx = lx(ra) + t * (lx(rb) - lx(ra)), ry = ly(ra) + t * (ly(rb) - ly(ra));
                                float cx = lx(ca) + u * (lx(cb) - lx(ca)), cy = ly(ca) + u * (ly(cb) - ly(ca));
                                // Array Mesh moves x toward the row chord and y toward the column
                                // chord, and Lean Mesh does the reverse. V0 and V1 are the rates,
                                // where 1 means all the way.
                                x2 = x + v[0] * ((vr == 10 ? rx : cx) - x);
                                y2 = y + v[1] * ((vr == 10 ? cy : ry) - y);
                            }
                            break;
                        case 12:    // Copy in Mesh: the positions of the points X+ columns, Y+ rows away
                            {
                                int i2 = i + (int)Math.Round(v[1]), j2 = j + (int)Math.Round(v[0]);
                                // A source point outside the mesh leaves this point unmoved.
                                if (i2 < 0 || i2 > m.Height || j2 < 0 || j2 > m.Width) break;
                                x2 = lx(po[i2 * w1 + j2]); y2 = ly(po[i2 * w1 + j2]);
                            }
                            break;
                        case 13:    // Copy from 2nd: the 2nd image's selected points, fitted
                            {
                                // Indices are matched by aligning the two selections' start
                                // corners, and an unselected or missing partner leaves the point
                                // unmoved.
                                int i2 = i - sl.PointIStart + s2.PointIStart, j2 = j - sl.PointJStart + s2.PointJStart;
                                if (i2 < 0 || i2 > m2.Height || j2 < 0 || j2 > m2.Width || s2.PointMap[i2 * (m2.Width + 1) + j2] == 0) break;
                                posflt q = m2.Positions[i2 * (m2.Width + 1) + j2];
                                // fx and fy are the size ratios of this box to the 2nd one.
                                // Positions are taken relative to the 2nd box's centre and placed
                                // about ox, oy, which here is this box's centre.
                                float fx = b2t.fx > b2s.fx ? bw / (b2t.fx - b2s.fx) : 1, fy = b2t.fy > b2s.fy ? bh / (b2t.fy - b2s.fy) : 1;
                                float dx = q.fx - (b2s.fx + b2t.fx) / 2, dy = q.fy - (b2s.fy + b2t.fy) / 2;
                                // Box 1 stretches both ways, and boxes 2 and 3 keep the shape by
                                // using only the x or only the y ratio. Boxes 0 and 5 copy the raw
                                // positions.
                                if (EditedBox == 1) { q.fx = ox + dx * fx; q.fy = oy + dy * fy; }          // fit to Rectangle
                                else if (EditedBox == 2) { q.fx = ox + dx * fx; q.fy = oy + dy * fx; }     // fit to X-axis
                                else if (EditedBox == 3) { q.fx = ox + dx * fy; q.fy = oy + dy * fy; }     // fit to Y-axis
                                else if (EditedBox == 4)                                                  // fit Parallelogram
                                {
                                    // The parallelogram fit solves q − a0 = p·(a1 − a0) + r·(a2 −
                                    // a0) by Cramer's rule and applies p and r to q0..q2. A
                                    // degenerate corner set (det 0) leaves the point unmoved.
                                    float ex = a1.fx - a0.fx, ey = a1.fy - a0.fy, gx = a2.fx - a0.fx, gy = a2.fy - a0.fy, det = ex * gy - ey * gx;
                                    if (det == 0) break;
                                    float hx = q.fx - a0.fx, hy = q.fy - a0.fy, p = (hx * gy - hy * gx) / det, r = (ex * hy - ey * hx) / det;
                                    q.fx = q0.fx + p * (q1.fx - q0.fx) + r * (q2.fx - q0.fx);
                                    q.fy = q0.fy + p * (q1.fy - q0.fy) + r * (q2.fy - q0.fy);
                                }
                                x2 = lx(q); y2 = ly(q);
                            }
                            break;
                        case 14:    // Reflection about the centre of the selection
                            // Box 0 reflects x only, box 1 y only, and any other box both, about
                            // the box centre in unturned axes.
                            if (EditedBox != 1) x2 = -x;
                            if (EditedBox != 0) y2 = -y;
                            break;
                    }
                    if (vr >= 13)       // the typed box is the rate of the copy or reflection
                    {
                        // E.g. a rate of 0.5 moves each point halfway to its copied or reflected
                        // place.
                        x2 = x + v[EditedBox] * (x2 - x);
                        y2 = y + v[EditedBox] * (y2 - y);
                    }
                    // Selection weight 100 gives the full move and lower weights a share of it.
                    // The local result is turned forward and moved back out from the origin.
                    float wt = pm[k] / 100f;
                    pn[k].fx = po[k].fx + wt * (ox + x2 * c - y2 * s - po[k].fx);
                    pn[k].fy = po[k].fy + wt * (oy + x2 * s + y2 * c - po[k].fy);
                }
            }
        }

        // "eq.to X": the X factor into Y
        private void buttonV1_Click(object sender, EventArgs e)
        {
            // The copied text does not come from typing into a focused box, so trnsfdsp is called
            // here to show it.
            textBoxV1.Text = textBoxV0.Text;
            if (mosmd == 0x13) trnsfdsp(1);
        }

        // end a transform: warp again with the edited mesh
        private void trnsfend()
        {
            // The mode goes back to mosmd 4, and DisplayMesh's cell maps and averages are
            // refreshed before the warp calls. Only a source image (DisplayBank 0) gets
            // transfrmca.
            mosmd = 4;
            operationenable();
            dspwait();
            DisplayCells.culmtrx(DisplayMesh);
            DisplayMesh.average();
            DisplayMesh.averagebox();
            if (DisplayBank == 0) ((maincontroll)parentForm).transfrmca(DisplayData);
            ((maincontroll)parentForm).transfrma();
            setbufpos(1);
            mshbufcul(1);
            dspformimg(1, 1, 1);
            clrmaxcom(2);
        }

        // buttonV3..V5: replace Ref "cul W", "cul H", "Set 1"; Transform "+90deg"
        private void trnsfbutton(int b)
        {
            // In mosmd 2, V5 holds a ratio: Set 1 writes 1.000, and a missing or non-positive
            // ratio makes cul W and cul H do nothing.
            float r;
            if (mosmd == 2)
            {
                if (b == 5) { textBoxV5.Text = (1f).ToString("F3"); return; }
                if (!boxnum(textBoxV5, out r) || r <= 0) return;
                float* bd = (float*)DisplayData.Bounds;
                ImageBuffer im = DisplayData.img;
                if (b == 3)
                {
                    // The width is set from the height so that width/height equals the image's
                    // aspect divided by the ratio; e.g. an 800×600 image, height 300 and ratio 1
                    // give width 400. cul H solves the same relation for the height.
                    bd[2] = im.Width * bd[3] / (r * im.Height);
                    textBoxV3.Text = bd[2].ToString("F0");
                }
                else
                {
                    bd[3] = r * im.Height * bd[2] / im.Width;
                    textBoxV4.Text = bd[3].ToString("F0");
                }
                DisplayData.refmake();
                dspformimg(1, 1, 1);
            }
            else if (b == 5 && boxnum(textBoxV5, out r))
            {
                // Outside mosmd 2, +90deg adds 90 to the angle in V5 and redraws at once if a
                // transform is live.
                textBoxV5.Text = (r + 90f).ToString();
                if (mosmd == 0x13) trnsfdsp(5);
            }
        }
    }
}
