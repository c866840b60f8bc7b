/*
 * A form that picks a file and loads or saves a picture or a mesh, depending on flmode: below 3
 * loads or adds a picture, 11 saves a picture, 21 loads a mesh, 31 saves a mesh. filedlgs_Load
 * shows the controls for the mode. Editing the name reads the file into timg or fmsh and redraws
 * the preview through dspimg. buttonOk_Click commits the result into dm and sets CancelResult to
 * 0. cdtn records where timg came from, and only pictures the form made itself (cdtn 0 or 1) are
 * disposed. evtstp counts name changes made by code, which the name handler must ignore.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace imgmesh
{
    public partial class filedlgs : Form
    {
        // controls by flmode, the image list, the names and comments from dm
        private void filedlgs_Load(object sender, EventArgs e)
        {
            // im marks the picture modes (flmode below 3). mg shows the four margin boxes in those
            // modes and in Load Mesh, where embedmesh reads them as grid offsets or pixel margins.
            bool im = flmode < 3, mg = flmode < 3 || flmode == 21;
            // The preview fills the client area below comboBoxAnother. bmpbf has that size, and
            // dspimg scales everything into it.
            psx0 = 4; psy0 = comboBoxAnother.Bottom + 4; wdx0 = comboBoxAnother.Right - psx0; wdy0 = ClientSize.Height - psy0 - 4;
            bmpbf = new Bitmap(wdx0, wdy0);
            textBoxCom1.Text = "";
            // textBoxCom2 starts with the current mesh's comment. Save Mesh appends it after
            // textBoxCom1, and addcom writes both boxes as separate comments.
            textBoxCom2.Text = dm.Mesh != null ? dm.Mesh.MeshData.comm : "";
            labelDT1.Text = ""; labelDT2.Text = ""; labelDT3.Text = "";
            comboBoxAnother.Visible = im; buttonTmpi.Visible = im; buttonBGC.Visible = im;
            buttonCrnt.Visible = flmode == 2;
            labelBGC.Visible = flmode == 21; comboBoxBGC.Visible = flmode == 21; checkBoxMask.Visible = flmode == 21;
            comboBoxMSH.Visible = flmode > 20;
            labelMGN.Visible = mg; labelMX1.Visible = mg; labelMX2.Visible = mg; labelMY1.Visible = mg; labelMY2.Visible = mg;
            textBoxMX1.Visible = mg; textBoxMX2.Visible = mg; textBoxMY1.Visible = mg; textBoxMY2.Visible = mg;
            comboBoxMSH.SelectedIndex = 0;
            if (im)
            {
                Text = flmode == 2 ? "Load Image" : dm.type == 0 ? "Add Image for Source" : "Add Image for Reference";
                comboBoxAnother.Items.Add("(Another Image)");
                // There is one entry per listed image after the placeholder: imgprsnm*2 + dstprsnm
                // + 1, so 2 sources and 1 reference give 6. The parity of dtlst row 0 picks the
                // bank in dt, and row 1 picks the slot. Values below 2 list imdname instead of
                // imgname.
                for (int n = 0; n < Module1.imgprsnm * 2 + Module1.dstprsnm + 1; n++)
                {
                    MeshDisplay d = dt[dtlst[0, n] % 2, dtlst[1, n]];
                    comboBoxAnother.Items.Add(dtlst[0, n] < 2 ? d.imdname : d.imgname);
                }
                comboBoxAnother.SelectedIndex = 0;
                // Load Image starts from the current picture (cdtn 4, which belongs to dm and is
                // never disposed here) and its background colour. The add modes start with no
                // picture (cdtn 3) and white margins.
                if (flmode == 2) { timg = dm.img; cdtn = 4; tmpclr = timg.Background; textBoxName.Text = "(Current)"; }
                else { timg = null; cdtn = 3; tmpclr = Color.White; textBoxName.Text = ""; }
                BGCbuttoncolorsetting();
                labelsetting(0);
            }
            else if (flmode == 11)
            {
                Text = "Save Image";
                // Save Image takes the Display when dtlst[0, 0] is below 2 and the plain img
                // otherwise. cdtn 5 marks a picture the form does not own.
                timg = dtlst[0, 0] < 2 ? dm.Display : dm.img;
                cdtn = 5;
                textBoxName.Text = timg.name != "" ? timg.name : "image.png";
            }
            else
            {
                Text = flmode == 21 ? "Load Mesh" : "Save Mesh";
                dmsh = dm.Mesh.MeshData;
                // An empty placeholder, so the name handler can always dispose fmsh before
                // replacing it.
                fmsh = new MeshData(0, 0, 1);
                textBoxName.Text = dmsh.name;
                labelBGC.Text = "Load Method";
                comboBoxBGC.SelectedIndex = 0;
                checkBoxMask.Top = buttonMir.Top;
            }
            // Only from here on does textBoxName_TextChanged act on name edits.
            evtstp = 0;
            // Load Mesh tries the current mesh's name at once, so the preview opens with that file
            // embedded if it can be read.
            if (flmode == 21) textBoxName_TextChanged(null, null);
            dspimg();
        }

        private void buttonRffl_Click(object sender, EventArgs e)
        {
            // Save Image (11) and Save Mesh (31) ask for a new file. Every other mode opens an
            // existing one.
            FileDialog fd = flmode == 11 || flmode == 31 ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            fd.Filter = flmode > 20 ? "Mesh (*.msh)|*.msh|All (*.*)|*.*"
                : "Image (*.png;*.jpg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp|All (*.*)|*.*";
            if (flmode > 10) fd.FileName = textBoxName.Text;
            if (fd.ShowDialog(this) == DialogResult.OK) textBoxName.Text = fd.FileName;
            fd.Dispose();
        }

        private void buttonCrnt_Click(object sender, EventArgs e)
        {
            // evtstp is raised before the name becomes "(Current)", so the handler does not try to
            // read a file by that name. DoEvents drains the pending events while evtstp is still
            // raised.
            evtstp = evtstp + 1;
            // Only a picture the form made (cdtn 0 read from a file, cdtn 1 temporary) is
            // disposed. The current picture belongs to dm.
            if (cdtn < 2) { timg?.Dispose(); }
            timg = dm.img;
            cdtn = 4; mrrt = 0;
            textBoxName.Text = "(Current)";
            tmpclr = timg.Background;
            BGCbuttoncolorsetting();
            labelsetting(0);
            System.Windows.Forms.Application.DoEvents();
            evtstp = evtstp - 1;
            dspimg();
            drawimg();
        }

        // reads the named picture (image modes) or mesh (Load Mesh) and previews it
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // A nonzero evtstp means the text was set by code and must not trigger a read.
            if (evtstp != 0) return;
            string nm = textBoxName.Text;
            if (flmode < 3)
            {
                if (cdtn < 2) { timg?.Dispose(); }
                timg = readimg(nm);
                // A picture that was read becomes cdtn 0, owned by the form. A failed read leaves
                // cdtn 3 and timg null, so mkimg returns null and OK reports No picture. mrrt 0
                // clears mirror and rotation.
                cdtn = timg == null ? 3 : 0; mrrt = 0;
                if (timg == null) labelDT1.Text = "Cannot read " + nm;
                // labelsetting runs with evtstp raised, so any name change made during it is
                // ignored here.
                evtstp = evtstp + 1;
                labelsetting(0);
                evtstp = evtstp - 1;
            }
            else if (flmode == 21)
            {
                MeshData m = readmsh(nm);
                // The previous file mesh is released. A failed read keeps an empty placeholder, so
                // the next read can dispose it the same way.
                fmsh.Dispose();
                fmsh = m ?? new MeshData(0, 0, 1);
                // Any earlier embedding is dropped, so OK does nothing until embedmesh fits the
                // new file.
                tmsh?.Dispose(); tmsh = null;
                if (m == null) labelDT1.Text = "Cannot read " + nm;
                else { textBoxCom1.Text = m.comm; embedmesh(); }
            }
            else return;
            dspimg(); drawimg();
        }

        private unsafe void buttonOk_Click(object sender, EventArgs e)
        {
            string nm = textBoxName.Text;
            if (flmode < 3)
            {
                Bitmap b = mkimg();
                if (b == null) { labelDT1.Text = "No picture: " + nm; return; }
                ImageBuffer im;
                // A temporary picture (cdtn 1) becomes a blank buffer of the result's size in
                // tmpclr. Otherwise the buffer is built from the bitmap and keeps the source's
                // names.
                if (cdtn == 1) im = new ImageBuffer(b.Width, b.Height, tmpclr);
                else { im = new ImageBuffer(b, timg.name, tmpclr); im.safe = timg.safe; }
                b.Dispose();
                // The source picture is released only when the form owns it.
                if (cdtn < 2) timg.Dispose();
                // The HSV data is filled before the buffer replaces dm.img, so the renderers can
                // read it at once.
                im.img2hsv();
                dm.img = im;
                if (dm.type == 2)
                {
                    // For dm.type 2 the bounds block is allocated only once, zeroed. It then
                    // always takes the new picture's size.
                    if (dm.Bounds == null) dm.Bounds = Module1.setmagnfd((magnfd*)Module1.alloc((uint)sizeof(magnfd)), 0f, 0f, 0f, 0f);
                    dm.Bounds->w = im.FloatWidth; dm.Bounds->h = im.FloatHeight;
                }
            }
            else if (flmode == 11)
            {
                string ext = Path.GetExtension(nm).ToLower();
                bool png = ext == ".png", bmp = ext == ".bmp";
                if (!png && !bmp && ext != ".jpg" && ext != ".jpeg") { labelDT1.Text = "Name it .png, .jpg or .bmp"; return; }
                try
                {
                    MemoryStream ms = new MemoryStream();
                    timg.img.Save(ms, GetEncoder(png ? ImageFormat.Png : bmp ? ImageFormat.Bmp : ImageFormat.Jpeg), null);
                    // BMP is written as encoded. PNG and JPEG pass through addcom, which puts the
                    // comment boxes into the bytes.
                    File.WriteAllBytes(nm, bmp ? ms.ToArray() : addcom(ms.ToArray(), png));
                }
                catch (Exception) { labelDT1.Text = "Cannot write " + nm; return; }
                timg.name = nm; timg.safe = Path.GetFileName(nm);
                // The listed name keeps its text up to and including ']' and takes the new file
                // name, so "[S1]a.png" saved as b.png becomes "[S1]b.png". Without a ']', IndexOf
                // gives -1, the prefix is empty, and only the file name remains.
                if (timg == dm.Display) dm.imdname = dm.imdname.Substring(0, dm.imdname.IndexOf(']') + 1) + timg.safe;
                else if (dm.imgname != null) dm.imgname = dm.imgname.Substring(0, dm.imgname.IndexOf(']') + 1) + timg.safe;
            }
            else if (flmode == 21)
            {
                // With nothing embedded, OK leaves the dialog open and the mesh unchanged.
                if (tmsh == null) return;
                // This is the grid's point count: a 16*12 mesh has 17*13 = 221 points. tmsh was
                // copied from dmsh, so both have that many.
                int n = (dmsh.Width + 1) * (dmsh.Height + 1);
                Buffer.MemoryCopy(tmsh.Positions, dmsh.Positions, n * sizeof(posflt), n * sizeof(posflt));
                if (dmsh.Mask != null) Buffer.MemoryCopy(tmsh.Mask, dmsh.Mask, n * sizeof(posbyt), n * sizeof(posbyt));
                dmsh.name = nm; dmsh.comm = textBoxCom1.Text;
                // The averages, the cell matrices and, for type 1, the cell masks are rebuilt
                // after the points change.
                dmsh.average(); dmsh.averagebox();
                dm.Mesh.Analyzer.culmtrx(dmsh);
                if (dmsh.type == 1) dm.Mesh.Analyzer.culmask(dmsh);
                tmsh.Dispose(); tmsh = null;
            }
            else if (flmode == 31)
            {
                // The name and comment are kept, so a failed write restores them and leaves the
                // mesh as it was.
                string n0 = dmsh.name, c0 = dmsh.comm;
                dmsh.name = nm; dmsh.comm = textBoxCom1.Text + textBoxCom2.Text;
                try { dmsh.savemsh(); }
                catch (Exception) { dmsh.name = n0; dmsh.comm = c0; labelDT1.Text = "Cannot write " + nm; return; }
            }
            // CancelResult 0 reports success. evtstp is raised so that closing cannot start
            // another read.
            CancelResult = 0;
            evtstp = evtstp + 1;
            Close();
        }

        // the preview: the picture (image modes: with margins, mirror/rotate, margin colour) and the mesh
        private unsafe void dspimg()
        {
            Graphics g = Graphics.FromImage(bmpbf);
            g.Clear(BackColor);
            // Picture modes show a fresh mkimg bitmap, which is disposed below. Save Image shows
            // its picture. The mesh modes show dm's Display under the mesh.
            Bitmap b = flmode < 3 ? mkimg() : flmode == 11 ? timg.img : dm.Display.img;
            if (flmode < 3 && timg != null) labelDT1.Text = "Size:" + timg.Width + "*" + timg.Height;
            if (flmode == 11) labelDT1.Text = "Size:" + timg.Width + "*" + timg.Height;
            if (flmode < 3) labelDT2.Text = b == null ? "" : "Result:" + b.Width + "*" + b.Height;
            if (b != null)
            {
                // A single scale keeps the aspect ratio: an 800*600 picture in a 400*400 preview
                // gives s = min(0.5, 0.667) = 0.5 and is drawn 400*300 at the top left.
                float s = Math.Min((float)wdx0 / b.Width, (float)wdy0 / b.Height);
                g.DrawImage(b, 0f, 0f, b.Width * s, b.Height * s);
                // An embedded file mesh, if there is one, is shown instead of the current mesh.
                MeshData m = tmsh ?? dmsh;
                // Index 0 draws every line. Index 1 also hatches triangles whose mask is below 15.
                // Index 2 draws only every fifth row and column plus the last. Index 3 or more
                // draws no mesh.
                int mh = comboBoxMSH.SelectedIndex;
                if (flmode > 20 && mh < 3)
                {
                    if (flmode == 31 || tmsh != null) labelDT1.Text = "Mesh:" + m.Width + "*" + m.Height;
                    int w = m.Width, h = m.Height;
                    Pen pl = new Pen(mclr.StartColor);
                    Brush bm = new HatchBrush(HatchStyle.BackwardDiagonal, mclr.BorderColor, Color.Transparent);
                    for (int i = 0; i <= h; i++)
                    {
                        for (int j = 0; j <= w; j++)
                        {
                            posflt* p = m.Positions + i * (w + 1) + j;
                            // q is the right neighbour and u the one below. On the last column or
                            // row they fall back to p, and the line to them is skipped.
                            posflt* q = j < w ? p + 1 : p, u = i < h ? p + w + 1 : p;
                            PointF a = new PointF(p->fx * s, p->fy * s), r = new PointF(q->fx * s, q->fy * s);
                            PointF d = new PointF(u->fx * s, u->fy * s);
                            if (mh == 1 && m.Mask != null && i < h && j < w)
                            {
                                // A cell's mask is stored at its top-left point's index. m0 fills
                                // the triangle a, r, d, and m1 fills the opposite triangle, whose
                                // far corner p[w + 2] is c.
                                posbyt k = m.Mask[i * (w + 1) + j];
                                PointF c = new PointF(p[w + 2].fx * s, p[w + 2].fy * s);
                                if (k.m0 < 15) g.FillPolygon(bm, new PointF[] { a, r, d });
                                if (k.m1 < 15) g.FillPolygon(bm, new PointF[] { c, d, r });
                            }
                            if (j < w && (mh != 2 || i % 5 == 0 || i == h)) g.DrawLine(pl, a, r);
                            if (i < h && (mh != 2 || j % 5 == 0 || j == w)) g.DrawLine(pl, a, d);
                        }
                    }
                    pl.Dispose(); bm.Dispose();
                }
                if (flmode < 3) b.Dispose();
            }
            g.Dispose();
        }

        // fmsh into a copy of the current mesh (tmsh) by comboBoxBGC, with the margins and Load Mask
        private unsafe void embedmesh()
        {
            // Methods 0 and 1 need the file mesh to be the same size as the current one and place
            // it at the origin. Methods 2 and 3 place it at the grid offset given by X1 (columns)
            // and Y1 (rows). Odd methods also rescale the positions.
            int md = comboBoxBGC.SelectedIndex, w = fmsh.Width, h = fmsh.Height, dw = dmsh.Width;
            int j0 = md < 2 ? 0 : mgn(textBoxMX1), i0 = md < 2 ? 0 : mgn(textBoxMY1);
            tmsh?.Dispose(); tmsh = null;
            // For example, a 4*3 file placed into a 16*12 mesh with method 2 and X1 = 14 fails,
            // since 14 + 4 > 16.
            if ((md < 2 && (w != dw || h != dmsh.Height)) || j0 < 0 || i0 < 0 || j0 + w > dw || i0 + h > dmsh.Height)
            {
                labelDT1.Text = string.Format("Mesh {0}*{1} does not fit into {2}*{3}", w, h, dw, dmsh.Height);
                return;
            }
            // A full copy of the current mesh, so points outside the replaced block keep their
            // positions.
            tmsh = new MeshData(dmsh);
            float sx = 1f, sy = 1f, ox = 0f, oy = 0f;
            if (md % 2 == 1)
            {
                // Fit: the file's box onto the image inside the margins (1) or the box of the replaced points (3)
                float* a = stackalloc float[4];
                float* t = stackalloc float[4];
                // a is the file's box. t is the target: the display picture inside the pixel
                // margins for method 1, or the box of the replaced points for method 3.
                mshbox(fmsh, 0, 0, w, h, a);
                if (md == 1)
                {
                    t[0] = mgn(textBoxMX1); t[1] = mgn(textBoxMY1);
                    t[2] = dm.Display.FloatWidth - t[0] - mgn(textBoxMX2);
                    t[3] = dm.Display.FloatHeight - t[1] - mgn(textBoxMY2);
                }
                else mshbox(dmsh, i0, j0, w, h, t);
                // Maps a onto t as x*sx + ox. For a = (10, 20, 100, 50) and t = (0, 0, 200, 100),
                // sx = sy = 2, ox = -20 and oy = -40, so the left edge at 10 moves to 0. Methods 0
                // and 2 copy positions unchanged.
                sx = t[2] / a[2]; sy = t[3] / a[3];
                ox = t[0] - a[0] * sx; oy = t[1] - a[1] * sy;
            }
            for (int i = 0; i <= h; i++)
            {
                for (int j = 0; j <= w; j++)
                {
                    int k = (i + i0) * (dw + 1) + j + j0;
                    posflt* p = fmsh.Positions + i * (w + 1) + j;
                    tmsh.Positions[k].fx = p->fx * sx + ox;
                    tmsh.Positions[k].fy = p->fy * sy + oy;
                    // Masks are copied only when Load Mask is checked, and only for cell entries,
                    // which sit at each cell's top-left point.
                    if (checkBoxMask.Checked && tmsh.Mask != null && i < h && j < w) tmsh.Mask[k] = fmsh.Mask[i * (w + 1) + j];
                }
            }
            tmsh.average(); tmsh.averagebox();
        }

        // average left, top edge and width, height of the grid points i0..i0+h, j0..j0+w
        private unsafe void mshbox(MeshData m, int i0, int j0, int w, int h, float* o)
        {
            // Left and right are the mean x of the first and last column, and top and bottom the
            // mean y of the first and last row. A cell with corners (0,0), (10,0), (0,8), (10,8)
            // gives 0, 0, 10, 8.
            float l = 0, r = 0, t = 0, b = 0;
            posflt* p = m.Positions + i0 * (m.Width + 1) + j0;
            for (int i = 0; i <= h; i++) { l += p[i * (m.Width + 1)].fx; r += p[i * (m.Width + 1) + w].fx; }
            for (int j = 0; j <= w; j++) { t += p[j].fy; b += p[h * (m.Width + 1) + j].fy; }
            o[0] = l / (h + 1); o[1] = t / (w + 1);
            o[2] = r / (h + 1) - o[0]; o[3] = b / (w + 1) - o[1];
        }

        private int mgn(TextBox t)
        {
            int v;
            // Empty or non-numeric text counts as 0.
            return int.TryParse(t.Text, out v) ? v : 0;
        }

        // the picture OK makes: timg mirrored/rotated by mrrt with the margins, or a blank Width*Height (Temporary)
        private Bitmap mkimg()
        {
            if (timg == null) return null;
            int l = mgn(textBoxMX1), r = mgn(textBoxMX2), t = mgn(textBoxMY1), b = mgn(textBoxMY2);
            Bitmap a = null;
            // A temporary picture (cdtn 1) has no source, so X1 and X2 serve as its width and
            // height.
            int w = l, h = r;
            if (cdtn != 1)
            {
                // A clone is turned by mrrt, used as a RotateFlipType, so timg stays as it was
                // read.
                a = (Bitmap)timg.img.Clone();
                a.RotateFlip((RotateFlipType)mrrt);
                // The margins are added to the size: 640*480 with X margins 10 + 10 and Y margins
                // 5 + 5 gives 660*490.
                w = a.Width + l + r; h = a.Height + t + b;
            }
            Bitmap o = null;
            // A zero or negative size gives null, which OK reports as No picture.
            if (w > 0 && h > 0)
            {
                o = new Bitmap(w, h, PixelFormat.Format32bppRgb);
                Graphics g = Graphics.FromImage(o);
                g.Clear(tmpclr);
                if (a != null) g.DrawImage(a, new Rectangle(l, t, a.Width, a.Height));
                g.Dispose();
            }
            a?.Dispose();
            return o;
        }

        private ImageBuffer readimg(string nm)
        {
            try
            {
                // The whole file is read into memory before decoding. Any failure to read or
                // decode returns null.
                using (Image im = Image.FromStream(new MemoryStream(File.ReadAllBytes(nm))))
                    return new ImageBuffer(im, nm, tmpclr);
            }
            catch (Exception) { return null; }
        }

        // the .msh text of MeshData.savemsh: comment; " W  H  x y w h "; per point " fx  fy  m1*16+m0 "
        private unsafe MeshData readmsh(string nm)
        {
            // m is declared outside the try, so a partly filled mesh is disposed on any missing
            // line or parse error.
            MeshData m = null;
            try
            {
                string[] l = File.ReadAllLines(nm);
                string[] a = l[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                int w = int.Parse(a[0]), h = int.Parse(a[1]);
                // Non-positive sizes are refused.
                if (w <= 0 || h <= 0) return null;
                m = new MeshData(w, h, 1);
                m.name = nm; m.comm = l[0];
                for (int k = 0; k < (w + 1) * (h + 1); k++)
                {
                    a = l[k + 2].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    m.Positions[k].fx = float.Parse(a[0]);
                    m.Positions[k].fy = float.Parse(a[1]);
                    // The third number holds both triangle masks: the low four bits are m0 and the
                    // rest m1, so 37 gives m0 5 and m1 2.
                    int mk = int.Parse(a[2]);
                    m.Mask[k].m0 = (byte)(mk & 15); m.Mask[k].m1 = (byte)(mk >> 4);
                }
                m.average(); m.averagebox();
                return m;
            }
            catch (Exception) { m?.Dispose(); return null; }
        }

        // the comments as PNG iTXt chunks before IEND, or JPEG COM segments after SOI (and JFIF APP0)
        private byte[] addcom(byte[] d, bool png)
        {
            MemoryStream o = new MemoryStream();
            // For PNG the comments go before the last 12 bytes, the empty IEND chunk. For JPEG
            // they go after the 2-byte SOI, or after APP0 too when bytes 2-3 are its marker. Its
            // big-endian length counts itself, so a length of 16 gives 4 + 16 = 20.
            int at = png ? d.Length - 12 : d[3] == 0xe0 ? 4 + d[4] * 256 + d[5] : 2;
            o.Write(d, 0, at);
            foreach (string c in new string[] { textBoxCom1.Text, textBoxCom2.Text })
            {
                if (c == "") continue;
                byte[] t = Encoding.UTF8.GetBytes(c), k;
                if (png)
                {
                    k = new byte[t.Length + 24];
                    // The data is the 7-byte keyword, five zero bytes (keyword end, compression
                    // flag and method, empty language tag and translated keyword) and the text,
                    // which starts at 20. The whole chunk adds 12 bytes for length, type and CRC.
                    int n = t.Length + 12;
                    k[0] = (byte)(n >> 24); k[1] = (byte)(n >> 16); k[2] = (byte)(n >> 8); k[3] = (byte)n;
                    Encoding.ASCII.GetBytes("iTXtComment", 0, 11, k, 4);
                    t.CopyTo(k, 20);
                    uint cr = 0xffffffff;
                    // The standard PNG CRC-32 (reflected polynomial, start all ones, final
                    // complement) over the type and data, bytes 4 to n + 7. It is stored
                    // big-endian after them.
                    for (int i = 4; i < n + 8; i++)
                    {
                        cr ^= k[i];
                        for (int b = 0; b < 8; b++) cr = (cr & 1) != 0 ? 0xedb88320 ^ (cr >> 1) : cr >> 1;
                    }
                    cr = ~cr;
                    k[n + 8] = (byte)(cr >> 24); k[n + 9] = (byte)(cr >> 16); k[n + 10] = (byte)(cr >> 8); k[n + 11] = (byte)cr;
                }
                else
                {
                    k = new byte[t.Length + 4];
                    // A COM segment is the marker FF FE followed by a big-endian length that
                    // counts its own two bytes plus the text.
                    k[0] = 0xff; k[1] = 0xfe; k[2] = (byte)((t.Length + 2) >> 8); k[3] = (byte)(t.Length + 2);
                    t.CopyTo(k, 4);
                }
                o.Write(k, 0, k.Length);
            }
            o.Write(d, at, d.Length - at);
            return o.ToArray();
        }
    }
}
