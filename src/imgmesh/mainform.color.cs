using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        // panel: x < 28 plus/minus (flat), else hill/bowl (shaped); upper half raises, lower lowers;
        // cells of 10 px as drawn in mainform_Load, 8 each half: 8 at the top and bottom, 1 next to the middle;
        // a step n changes by ClickColor*n/8
        private void pictureBoxCNTL_MouseClick(object sender, MouseEventArgs e)
        {
            int t = trnsftype, vr = comboBoxVr.SelectedIndex;
            int sh = e.X < 28 ? 0 : 1;
            // The top half counts down from the top edge and the lower half counts up from the
            // middle: y 0..9 gives 8, 70..79 gives 1, 80..89 gives 1 and 150..159 gives 8.
            int n = e.Y < 80 ? 8 - e.Y / 10 : (e.Y - 80) / 10 + 1;
            // Clicks at y 160 and below fall outside both halves and change nothing.
            if (e.Y >= 160) return;
            // For example, ClickColor[t] 16 and n 4 give a change of 8 for this click.
            float d = ClickColor[t] * n / 8f;
            if (e.Y >= 80) d = -d;
            int md = vr & 3;                            // 0 mesh-linear, 1 pixel-linear, 2 point-wise, 3 const
            if (t < 8 && vr >= 4) md = 0;               // Contrast 2, Add Avg: shaped as Mesh-Linear
            // Types 3 to 7 edit the single channel t-3. The colour pairs edit channels 5 and 6, or
            // 7 and 8 for the B-by-C variants. k names what culclrc recomputes afterwards.
            int c = t < 8 ? t - 3 : (vr < 4 ? 5 : 7);   // first channel
            int k = t < 8 ? t - 3 : (vr < 4 ? 5 : 6);   // for culclrc
            float ax = 1, ay = 0;
            // A colour pair splits the change over its two channels by the type's two ColorValues
            // weights.
            if (t >= 8) { ax = ColorValues[(t - 8) * 2]; ay = ColorValues[(t - 8) * 2 + 1]; }
            MeshData m = DisplayMesh;
            int w1 = m.Width + 1, np = w1 * (m.Height + 1);
            // One weight per grid point, (Width+1)*(Height+1) floats. It is released again before
            // the recalculation below.
            float* wt = (float*)Module1.alloc((uint)(np * sizeof(float)));
            float* cv = stackalloc float[4];
            dspwait();
            {
                clrshape(wt, md, sh);
                if (t < 8 && vr == 5)                   // Add Avg: the selection's average plus the change
                {
                    cv[0] = cv[1] = cv[2] = cv[3] = 1;
                    // With r 0, b 1 and every cv at 1, each corner becomes the average plus its
                    // weighted change.
                    clrcnr(m.Channels[c], wt, cv, d, clravg(m.Channels[c]), 0, md);
                }
                else
                {
                    // With r 1 and b 0, the weighted change is added to the current value.
                    clrcnr(m.Channels[c], wt, cv, d * ax, 0, 1, md);
                    if (t >= 8) clrcnr(m.Channels[c + 1], wt, cv, d * ay, 0, 1, md);
                }
                if (t < 8 && vr == 4)                   // Contrast 2: keep the selection's mean brightness / colour
                {
                    dspsel.selclrmax(DisplayCells);
                    HsvColor* a = dspsel.sclravg;
                    // Contrast, on channel 3, compensates brightness in channel 2 by how far the
                    // average V lies from 128. Chroma shifts channels 5 and 6 against the average
                    // u and v.
                    if (t == 6) { clrcnr(m.Channels[2], wt, cv, -(a->V - 128f) * d, 0, 1, md); DisplayCells.culclrc(m, 2); }
                    else
                    {
                        clrcnr(m.Channels[5], wt, cv, -a->u * d / 255f, 0, 1, md);   // colour shift: 1 = the full scale
                        clrcnr(m.Channels[6], wt, cv, -a->v * d / 255f, 0, 1, md);
                        DisplayCells.culclrc(m, 5);
                    }
                }
            }
            Module1.free(wt);
            DisplayCells.culclrc(m, k);
            clrshow();
        }

        // Assign Const, B-by-C Const: the four typed corner values to the corners of the selected squares
        private void clrconst()
        {
            int t = trnsftype, vr = comboBoxVr.SelectedIndex;
            // Only the Const entries, 3 and 7, take typed values.
            if (vr != 3 && vr != 7) return;
            int c = t < 8 ? t - 3 : (vr < 4 ? 5 : 7);
            int k = t < 8 ? t - 3 : (vr < 4 ? 5 : 6);
            float ax = t >= 8 ? ColorValues[(t - 8) * 2] : 1, ay = t >= 8 ? ColorValues[(t - 8) * 2 + 1] : 0;
            float nc = NumberColor[t];
            float* cv = stackalloc float[4];
            // Dividing by NumberColor turns the typed numbers into channel units.
            cv[0] = clrnum(textBoxV0) / nc; cv[1] = clrnum(textBoxV1) / nc;
            cv[2] = clrnum(textBoxV2) / nc; cv[3] = clrnum(textBoxV3) / nc;
            // a is 0, so the null weight table is never read. With r 0, each corner is replaced by
            // its typed value times ax.
            clrcnr(DisplayMesh.Channels[c], null, cv, 0, ax, 0, 3);
            if (t >= 8) clrcnr(DisplayMesh.Channels[c + 1], null, cv, 0, ay, 0, 3);
            DisplayCells.culclrc(DisplayMesh, k);
            clrshow();
        }

        // the weight of each grid point: 1 flat, or a quadric 1-(u*u+v*v)/2 over the selection box,
        // u, v its axes turned by the Angle for Quadric; grid indices, or pixel positions for Pixel-Linear
        private void clrshape(float* wt, int md, int sh)
        {
            MeshData m = DisplayMesh;
            int w1 = m.Width + 1;
            float ox, oy, hx, hy;
            if (md == 1)
            {
                ox = dspsel.AverageBoxX->fx; oy = dspsel.AverageBoxX->fy;
                hx = (dspsel.AverageBoxT->fx - dspsel.AverageBoxS->fx) * 0.5f;
                hy = (dspsel.AverageBoxT->fy - dspsel.AverageBoxS->fy) * 0.5f;
            }
            else
            {
                ox = (dspsel.PointJStart + dspsel.PointJEnd) * 0.5f; oy = (dspsel.PointIStart + dspsel.PointIEnd) * 0.5f;
                hx = (dspsel.PointJEnd - dspsel.PointJStart) * 0.5f; hy = (dspsel.PointIEnd - dspsel.PointIStart) * 0.5f;
            }
            // textBoxV5 holds the angle in degrees, and unreadable text counts as 0.
            double an = clrnum(textBoxV5) * Math.PI / 180.0;
            float cs = (float)Math.Cos(an), sn = (float)Math.Sin(an);
            for (int i = 0; i <= m.Height; i++)
            {
                for (int j = 0; j < w1; j++)
                {
                    int g = i * w1 + j;
                    if (sh == 0) { wt[g] = 1; continue; }
                    float x = md == 1 ? m.Positions[g].fx - ox : j - ox, y = md == 1 ? m.Positions[g].fy - oy : i - oy;
                    float u = hx != 0 ? (x * cs + y * sn) / hx : 0, v = hy != 0 ? (y * cs - x * sn) / hy : 0;   // no fall-off along an axis the box has no extent in
                    // The weight is 1 at the centre, 0.5 on the box edge along an axis and 0 at a
                    // box corner. Beyond that it turns negative, which reverses the change there.
                    wt[g] = 1 - (u * u + v * v) * 0.5f;
                }
            }
        }

        // each changed corner (md 2: touching a selected point, else of a square with all corners selected)
        // becomes corner*r + a*wt[its point] + b*cv[corner: 0 TL, 1 TR, 2 BL, 3 BR]
        private void clrcnr(float* ch, float* wt, float* cv, float a, float b, float r, int md)
        {
            int w = DisplayMesh.Width, h = DisplayMesh.Height, w1 = w + 1;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    // Each square owns its four corner values in two rows of 2*Width floats: TL
                    // and TR in the first row, BL and BR in the second. A grid point shared by
                    // several squares is therefore stored once per square.
                    float* p = ch + i * 4 * w + 2 * j;
                    for (int q = 0; q < 4; q++)
                    {
                        // g is the grid point under corner q; it indexes wt and PointMap.
                        int g = (i + (q >> 1)) * w1 + j + (q & 1);
                        if (md == 2 ? dspsel.PointMap[g] == 0 : dspsel.SquareMap[i * w + j] != 4) continue;
                        float* f = p + (q >> 1) * 2 * w + (q & 1);
                        *f = *f * r + (a != 0 ? a * wt[g] : 0) + b * cv[q];
                    }
                }
            }
        }

        // mean of a channel over the corners of the squares with all corners selected
        private float clravg(float* ch)
        {
            int w = DisplayMesh.Width, h = DisplayMesh.Height, n = 0;
            float s = 0;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    if (dspsel.SquareMap[i * w + j] != 4) continue;
                    float* p = ch + i * 4 * w + 2 * j;
                    s += p[0] + p[1] + p[2 * w] + p[2 * w + 1];
                    n += 4;
                }
            }
            // With no fully selected square the mean is 0.
            return n > 0 ? s / n : 0;
        }

        private static float clrnum(TextBox t)
        {
            float f;
            // A failed parse leaves f at 0, so empty or invalid text reads as 0.
            float.TryParse(t.Text, out f);
            return f;
        }

        // after a colour edit: the colour-edited picture, the composite, the windows and the labels
        private void clrshow()
        {
            if (DisplayBank == 0) ((maincontroll)parentForm).transfrmc(DisplayData);
            ((maincontroll)parentForm).transfrm(DisplayData, DisplayBank);
            dspformimg(1, 1, 1);
            clrmaxcom(2);
        }

        private void buttonV3_Click(object sender, EventArgs e)
        {
            // With no colour type chosen, or in replace Ref mode, the button keeps its transform
            // role.
            if (mosmd == 2 || trnsftype < 3) { trnsfbutton(3); return; }
            dspwait();
            // Restores the saved colours of the fully selected squares, then recomputes every
            // channel.
            resetclr();
            DisplayCells.culclrca(DisplayMesh);
            clrshow();
        }

        private void buttonV4_Click(object sender, EventArgs e)
        {
            if (mosmd == 2 || trnsftype < 3) { trnsfbutton(4); return; }
            backupclr();
        }

        private void buttonV5_Click(object sender, EventArgs e)
        {
            if (mosmd == 2 || trnsftype < 3) { trnsfbutton(5); return; }
            int vr = comboBoxVr.SelectedIndex;
            // The Const entries reset the selection's colours. The other entries turn the quadric
            // by 30 degrees per press.
            if (vr == 3 || vr == 7)
            {
                dspwait();
                initclr();
                DisplayCells.culclrca(DisplayMesh);
                clrshow();
            }
            else textBoxV5.Text = (clrnum(textBoxV5) + 30).ToString();
        }
    }
}
