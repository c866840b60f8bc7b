/*
 * Renders pixels through the meshes. rasterize walks each picture pixel inside a mesh triangle and
 * passes it, with its cell and in-cell coordinates, to a callback. transfrmca uses it to turn a
 * source's img into its colour-edited Display. transfrma builds the destination composite in this
 * order: background, a softened mask, each present source sampled at the matching point of its own
 * mesh, and then the destination's colour edits. Both read ColorCoefficients in blocks of
 * Width*Height cells per channel, and both refill two CellColors sums per cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh {
    public partial class maincontroll : System.Windows.Forms.Form {
        /// <summary>
        /// x and y are the pixel, k is the cell in row-major order (i = k / Width, j = k % Width),
        /// tr is triangle 0 or 1, and s and t are the pixel's coordinates within the cell.
        /// </summary>
        unsafe delegate void pixfn(int x, int y, int k, int tr, float s, float t);

        // every pixel (x, y) of the picture that lies in a triangle of the mesh, once, with its cell k, triangle tr and cell coordinate s, t
        unsafe static void rasterize(MeshCells mc, int pw, int ph, pixfn f) {
            // done ensures that where cells' boxes or shared edges overlap, a pixel goes only to
            // the first cell in index order.
            byte[] done = new byte[pw * ph];
            for (int k = 0; k < mc.Width * mc.Height; k++) {
                mshcel* m = mc.mshset + k;
                // The cell's bounding box, widened to whole pixels and clipped to the picture.
                // Each pixel is then tested at its centre.
                int x0 = Math.Max(0, (int)Math.Floor(m->minx)), x1 = Math.Min(pw - 1, (int)Math.Ceiling(m->maxx));
                int y0 = Math.Max(0, (int)Math.Floor(m->miny)), y1 = Math.Min(ph - 1, (int)Math.Ceiling(m->maxy));
                for (int y = y0; y <= y1; y++) {
                    float py = y + 0.5f;
                    for (int x = x0; x <= x1; x++) {
                        if (done[y * pw + x] != 0) continue;
                        float px = x + 0.5f;
                        // Each cell maps picture points to cell coordinates separately for each
                        // triangle. Triangle 0 holds s, t >= 0 with s + t <= 1.
                        float s = m->s0 + m->sx0 * px + m->sy0 * py, t = m->t0 + m->tx0 * px + m->ty0 * py;
                        int tr = 0;
                        if (!(s >= 0f && t >= 0f && s + t <= 1f)) {
                            s = m->s1 + m->sx1 * px + m->sy1 * py; t = m->t1 + m->tx1 * px + m->ty1 * py;
                            // Triangle 1 lies past the diagonal, with s, t <= 1 and s + t >= 1.
                            // The 0.0001 slack keeps rounding from dropping pixels on the shared
                            // diagonal. As transfrma's warp shows, s and t are still measured from
                            // the cell's top-left corner.
                            if (!(s <= 1.0001f && t <= 1.0001f && s + t >= 0.9999f)) continue;
                            tr = 1;
                        }
                        done[y * pw + x] = 1;
                        f(x, y, k, tr, s, t);
                    }
                }
            }
        }

        unsafe static float coef(ColorCoefficient* c, float s, float t) {
            // Bilinear over the cell: a at s = t = 0, and a + b + c + d at s = t = 1.
            return c->a + c->b * s + c->c * t + c->d * s * t;
        }

        // adds a pixel to the colour sums of a cell
        unsafe static void addclr(HsvColor* c, HsvColor* p) {
            c->w += 1f; c->V += p->V; c->u += p->u; c->v += p->v;
            c->sVV += p->V * p->V; c->suu += p->u * p->u; c->svv += p->v * p->v;
        }

        // pixel o through the colour channels of cell k (of n) at s, t into d (o may be d):
        // brightness, contrast, bright by colour, chroma and colour shift
        unsafe static void clrpix(ColorCoefficient* cc, int n, int k, float s, float t, HsvColor* o, HsvColor* d) {
            // Channel c of cell k sits at cc + c*n + k. Here 2 is brightness, 3 contrast and 4
            // chroma.
            float br = coef(cc + 2 * n + k, s, t), ct = coef(cc + 3 * n + k, s, t), ch = coef(cc + 4 * n + k, s, t);
            // Contrast scales around 128, then brightness and channels 7 and 8 (times u and v) are
            // added. V = 200 with contrast 0.5 and brightness 10 gives 72*0.5 + 128 + 10 = 174.
            float V = (o->V - 128f) * ct + 128f + br + coef(cc + 7 * n + k, s, t) * o->u + coef(cc + 8 * n + k, s, t) * o->v;
            float u = o->u * ch + 255f * coef(cc + 5 * n + k, s, t);     // colour shift: 1 = the full scale
            float v = o->v * ch + 255f * coef(cc + 6 * n + k, s, t);
            // All three values are computed before any write, so o and d may be the same pixel. w
            // is left untouched.
            d->V = V; d->u = u; d->v = v;
        }

        // the source's colour-edited picture (Display) from its img and the colour channels of its mesh
        public unsafe void transfrmca(MeshDisplay src) {
            ImageBuffer im = src.img, ds = src.Display;
            MeshCells mc = src.Mesh.Analyzer;
            int n = mc.Width * mc.Height;
            im.AllocateHsv(); ds.AllocateHsv();
            // The whole picture is copied first, so pixels outside the mesh keep their original
            // colour in Display.
            for (int y = 0; y < im.Height; y++)
                for (int x = 0; x < im.Width; x++) ds.HsvRows[y][x] = im.HsvRows[y][x];
            // Each cell has two sums: 2k before the colour edit and 2k + 1 after it.
            for (int k = 0; k < 2 * n; k++) mc.CellColors[k] = new HsvColor();
            ColorCoefficient* cc = mc.ColorCoefficients;
            rasterize(mc, im.Width, im.Height, (x, y, k, tr, s, t) => {
                HsvColor* o = im.HsvRows[y] + x, d = ds.HsvRows[y] + x;
                clrpix(cc, n, k, s, t, o, d);
                addclr(mc.CellColors + 2 * k, o);
                addclr(mc.CellColors + 2 * k + 1, d);
            });
            ds.hsv2img();
        }

        // colour of a picture at a point: nearest pixel, or bilinear with anti alias
        unsafe HsvColor sample(ImageBuffer im, float x, float y) {
            if (antialiasch == 0) {
                int ix = Math.Min(Math.Max((int)Math.Floor(x), 0), im.Width - 1), iy = Math.Min(Math.Max((int)Math.Floor(y), 0), im.Height - 1);
                return im.HsvRows[iy][ix];
            }
            // Bilinear about pixel centres: x = 10.5 hits pixel 10 alone, while x = 11 weighs
            // pixels 10 and 11 by half each. Neighbours past the edge are clamped.
            x -= 0.5f; y -= 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            HsvColor r = new HsvColor();
            for (int b = 0; b < 2; b++) {
                for (int a = 0; a < 2; a++) {
                    float w = (a == 0 ? 1f - fx : fx) * (b == 0 ? 1f - fy : fy);
                    HsvColor* p = im.HsvRows[Math.Min(Math.Max(y0 + b, 0), im.Height - 1)] + Math.Min(Math.Max(x0 + a, 0), im.Width - 1);
                    r.V += w * p->V; r.u += w * p->u; r.v += w * p->v;
                }
            }
            return r;
        }

        // the composite: the destination background, then every present source warped from its mesh onto the destination mesh, then the destination mesh's colour edits
        public unsafe void transfrma() {
            MeshDisplay dst = dt[1, 0];
            // The background is a present reference's Display when dstimgnm names one, and
            // otherwise the destination's own unedited img.
            MeshDisplay bgd = dt[1, Module1.dstimgnm] ?? dst;
            ImageBuffer bg = bgd == dst ? dst.img : bgd.Display, out0 = dst.Display, msk = dst.Mask;
            int pw = out0.Width, ph = out0.Height;
            MeshCells dc = dst.Mesh.Analyzer;
            MeshData dm = dst.Mesh.MeshData;
            int n = dc.Width * dc.Height;
            bg.AllocateHsv(); out0.AllocateHsv(); msk.AllocateHsv();
            for (int y = 0; y < ph; y++) {
                for (int x = 0; x < pw; x++) {
                    // A background smaller than the composite repeats its last row and column. A
                    // mask of 0 leaves pixels outside the mesh as background.
                    out0.HsvRows[y][x] = bg.HsvRows[Math.Min(y, bg.Height - 1)][Math.Min(x, bg.Width - 1)];
                    msk.HsvRows[y][x].w = 0f;
                }
            }
            // destination mask, softened by mskwd pixels
            rasterize(dc, pw, ph, (x, y, k, tr, s, t) => {
                msk.HsvRows[y][x].w = tr == 0 ? dc.CellMasks[k].m0 : dc.CellMasks[k].m1;
            });
            // A separable box blur of radius r with clamped edges, rows first, then columns: r = 2
            // averages 5 pixels each way. line is sized for the longer side.
            int r = (int)Module1.roundf(mskwd);
            if (r > 0) {
                float[] line = new float[Math.Max(pw, ph)];
                for (int y = 0; y < ph; y++) {
                    for (int x = 0; x < pw; x++) line[x] = msk.HsvRows[y][x].w;
                    for (int x = 0; x < pw; x++) {
                        float a = 0f;
                        for (int d = -r; d <= r; d++) a += line[Math.Min(Math.Max(x + d, 0), pw - 1)];
                        msk.HsvRows[y][x].w = a / (2 * r + 1);
                    }
                }
                for (int x = 0; x < pw; x++) {
                    for (int y = 0; y < ph; y++) line[y] = msk.HsvRows[y][x].w;
                    for (int y = 0; y < ph; y++) {
                        float a = 0f;
                        for (int d = -r; d <= r; d++) a += line[Math.Min(Math.Max(y + d, 0), ph - 1)];
                        msk.HsvRows[y][x].w = a / (2 * r + 1);
                    }
                }
            }
            for (int p = 0; p < Module1.imgmax; p++) {
                MeshDisplay src = dt[0, p];
                if (src == null) continue;
                ImageBuffer si = src.Display;
                si.AllocateHsv();
                MeshData sm = src.Mesh.MeshData;
                ColorCoefficient* sc = src.Mesh.Analyzer.ColorCoefficients;
                // The same stride w1 indexes both the source grid and the destination grid, so
                // cell k names the same i, j in each.
                int w1 = sm.Width + 1;
                rasterize(dc, pw, ph, (x, y, k, tr, s, t) => {
                    int i = k / dc.Width, j = k % dc.Width;
                    // a, b, c and e are the cell's top-left, top-right, bottom-left and
                    // bottom-right points in the source. da, db, dcc and de are the same points in
                    // the destination.
                    posflt* a = sm.Positions + i * w1 + j, b = a + 1, c = a + w1, e = c + 1;
                    posflt* da = dm.Positions + i * w1 + j, db = da + 1, dcc = da + w1, de = dcc + 1;
                    float sx, sy, sd, dd;
                    if (tr == 0) {
                        // The pixel's s, t are carried to the same cell coordinates on the source
                        // mesh, which gives the point to sample.
                        sx = a->fx + s * (b->fx - a->fx) + t * (c->fx - a->fx);
                        sy = a->fy + s * (b->fy - a->fy) + t * (c->fy - a->fy);
                        // sd and dd are twice the signed areas of the matching source and
                        // destination triangles.
                        sd = (b->fx - a->fx) * (c->fy - a->fy) - (c->fx - a->fx) * (b->fy - a->fy);
                        dd = (db->fx - da->fx) * (dcc->fy - da->fy) - (dcc->fx - da->fx) * (db->fy - da->fy);
                    }
                    else {
                        sx = e->fx + (1f - s) * (c->fx - e->fx) + (1f - t) * (b->fx - e->fx);
                        sy = e->fy + (1f - s) * (c->fy - e->fy) + (1f - t) * (b->fy - e->fy);
                        sd = (c->fx - e->fx) * (b->fy - e->fy) - (b->fx - e->fx) * (c->fy - e->fy);
                        dd = (dcc->fx - de->fx) * (db->fy - de->fy) - (db->fx - de->fx) * (dcc->fy - de->fy);
                    }
                    // Mix is channel 0 clamped to 0..1, times the softened mask. At 0 the pixel
                    // keeps what is already there.
                    float mix = Math.Min(Math.Max(coef(sc + k, s, t), 0f), 1f) * msk.HsvRows[y][x].w;
                    if (mix <= 0f) return;
                    float dif = Math.Max(coef(sc + n + k, s, t), 0f);
                    // diffusion spreads the source by dif pixels; thin diffusion averages the footprint where the source shrinks
                    float sc1 = dd != 0f ? (float)Math.Sqrt(Math.Abs(sd / dd)) : 1f;
                    int m = 1;
                    float span = 0f;
                    if (thindiffusionch == 1 && sc1 > thrshd) {
                        // An m*m sample grid capped at thstp: sc1 = 2.3 gives m = 3, spread over
                        // sc1*thindifst*2 pixels.
                        m = Math.Min(thstp, (int)Math.Ceiling(sc1));
                        span = sc1 * thindifst * 2f;
                    }
                    HsvColor col = new HsvColor();
                    int cnt = 0;
                    for (int v = 0; v < m; v++) {
                        for (int u = 0; u < m; u++) {
                            // The offsets are spread evenly around the centre: for m = 3 they are
                            // -span/3, 0 and span/3.
                            float ox = m > 1 ? span * ((u + 0.5f) / m - 0.5f) : 0f, oy = m > 1 ? span * ((v + 0.5f) / m - 0.5f) : 0f;
                            for (int q = 0; q < (dif > 0f ? 5 : 1); q++) {
                                // With diffusion, each grid point takes five samples: the centre
                                // and dif pixels left, right, up and down. cnt totals m*m or
                                // 5*m*m.
                                float qx = q == 1 ? dif : q == 2 ? -dif : 0f, qy = q == 3 ? dif : q == 4 ? -dif : 0f;
                                HsvColor h = sample(si, sx + ox + qx, sy + oy + qy);
                                col.V += h.V; col.u += h.u; col.v += h.v; cnt++;
                            }
                        }
                    }
                    HsvColor* o = out0.HsvRows[y] + x;
                    // Blends toward the sample average by mix: 1 replaces the pixel, 0.5 moves it
                    // halfway.
                    o->V += (col.V / cnt - o->V) * mix;
                    o->u += (col.u / cnt - o->u) * mix;
                    o->v += (col.v / cnt - o->v) * mix;
                });
            }
            // The sums are rebuilt for the composite, again with 2k before and 2k + 1 after the
            // edit.
            for (int k = 0; k < 2 * n; k++) dc.CellColors[k] = new HsvColor();
            ColorCoefficient* dcf = dc.ColorCoefficients;
            rasterize(dc, pw, ph, (x, y, k, tr, s, t) => {
                addclr(dc.CellColors + 2 * k, out0.HsvRows[y] + x);
                clrpix(dcf, n, k, s, t, out0.HsvRows[y] + x, out0.HsvRows[y] + x);   // the destination's own colour edits, over the sources
                addclr(dc.CellColors + 2 * k + 1, out0.HsvRows[y] + x);
            });
            out0.hsv2img();
            dspimage(1, 0, 1);
        }

        // after an edit of one source's colour channels
        public void transfrmc(MeshDisplay d) {
            // Only this source's Display is rebuilt. clrshow follows it with transfrm for the
            // composite.
            transfrmca(d);
        }

        // after an edit of one image: the composite again
        public void transfrm(MeshDisplay d, int q) {
            // d and q are unused, and the whole composite is rebuilt.
            transfrma();
        }
    }
}
