/*
 * Drives the file dialog the way the File menu does. Dlg builds a filedlgs from window No.1's
 * private palette, tiles and tile order and shows it modelessly; text boxes are then filled
 * through reflection and buttonOk_Click is invoked directly, so no modal loop blocks the test. The
 * mode number picks the action: in these tests 1 adds an image, 2 loads an image, 11 saves an
 * image, 21 loads a mesh and 31 saves a mesh. Where a menu handler opens the dialog modally,
 * Answer is armed first to press the buttons from inside that loop.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using imgmesh;
using Xunit;
using static imgmesh.Tests.Helpers;

namespace imgmesh.Tests
{
    public unsafe class FileTests
    {
        static readonly string dir = Path.GetTempPath();

        // the dialog as the File menu handlers create it, shown without ShowDialog
        static filedlgs Dlg(mainform mf, MeshDisplay d, int fl)
        {
            // Show, unlike ShowDialog, returns at once, which lets the test fill the boxes and
            // press OK itself.
            filedlgs f = new filedlgs(d, fl, Get<ColorPalette>(mf, "MeshColor"), Get<MeshDisplay[,]>(mf, "tiles"), Get<int[,]>(mf, "tileOrder"));
            f.Show();
            return f;
        }

        /// <summary>
        /// Setting Text raises the box's TextChanged, which is where the dialog reacts to a typed
        /// name, as the label check in the bad-name test shows.
        /// </summary>
        static void Text(filedlgs f, string box, string s) { Get<TextBox>(f, box).Text = s; }

        static void Ok(filedlgs f) { Call(f, "buttonOk_Click", null, null); }

        [Fact]
        public void LoadImageReadsTheFileWithMarginMirrorAndColour()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            string nm = dir + "fl_in.png";
            Bitmap b = new Bitmap(40, 20);
            // Only the left 20 columns are painted red; the right half keeps the new bitmap's
            // transparent pixels.
            Graphics.FromImage(b).FillRectangle(Brushes.Red, 0, 0, 20, 20);
            b.Save(nm, ImageFormat.Png);
            filedlgs f = Dlg(mf, dt[0, 0], 2);
            Text(f, "textBoxName", nm);
            Text(f, "textBoxMX1", "5");
            Call(f, "buttonMir_Click", null, null);
            Set(f, "tmpclr", Color.Blue);
            Ok(f);
            Assert.Equal(0, f.CancelResult);
            ImageBuffer im = dt[0, 0].img;
            Assert.Equal(45, im.Width);
            Assert.Equal(Color.Blue.ToArgb(), im.img.GetPixel(2, 10).ToArgb());
            // A margin of 5 makes the width 40 + 5 = 45, and pixel 2 lies in the margin painted
            // with tmpclr. Mirroring moves red from columns 0..19 to 20..39, and the left margin
            // shifts it to 25..44, so column 40 is red.
            Assert.Equal(Color.Red.ToArgb(), im.img.GetPixel(40, 10).ToArgb());
            Assert.True(im.HsvRows != null);
            // safe is expected to hold the bare file name without the temp folder.
            Assert.Equal("fl_in.png", im.safe);
            // Answer must be armed before the menu call, since that call does not return until the
            // modal dialog closes.
            Answer("filedlgs", g => { Call(g, "buttonTmpi_Click", null, null); Ok((filedlgs)g); });
            Call(mf, "forReferenceToolStripMenuItem_Click", null, null);
            Call(mc, "addview", 0);
            viewform vf = Get<viewform[]>(mc, "vflst")[0];
            Get<ComboBox>(vf, "comboBoxImg").SelectedIndex = 2;         // [ref1] in the Image Only window
            Get<ComboBox>(mf, "comboBoxImg").SelectedIndex = 1;         // [Compsite]: a new background remakes every reference
            ImageBuffer old = dt[1, 1].Display;
            Answer("filedlgs", g => { Call(g, "buttonTmpi_Click", null, null); Ok((filedlgs)g); });
            Call(mf, "loadImageToolStripMenuItem_Click", null, null);
            Assert.Same(dt[1, 1].Display, Get<ImageBuffer>(vf, "dspimg"));
            // Reading Width of a disposed Bitmap throws ArgumentException, so this checks that the
            // replaced Display was disposed.
            Assert.Throws<System.ArgumentException>(() => old.img.Width);   // and lets the old one go
            vf.Dispose();
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void AddImageTakesAnOpenImageForSourceAndATemporaryForReference()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            MeshDisplay q = new MeshDisplay();
            q.type = 0;
            filedlgs f = Dlg(mf, q, 1);
            Get<ComboBox>(f, "comboBoxAnother").SelectedIndex = 1;
            Ok(f);
            // Picking the first other open image is expected to take the destination's picture,
            // matching its width, with the HSV rows built.
            Assert.Equal(dt[1, 0].img.Width, q.img.Width);
            Assert.True(q.img.HsvRows != null);
            MeshDisplay r = new MeshDisplay();
            r.type = 2;
            f = Dlg(mf, r, 1);
            Call(f, "buttonTmpi_Click", null, null);
            // For a reference, MX1 and MX2 give the temporary image's width and height, here 100
            // by 50.
            Text(f, "textBoxMX1", "100");
            Text(f, "textBoxMX2", "50");
            Ok(f);
            Assert.Equal(50, r.img.Height);
            Assert.Equal(100f, r.Bounds->w);
            Module1.imgprsnm = Module1.imgmax;      // a fifth source is refused before any dialog
            Call(mf, "forSourceToolStripMenuItem_Click", null, null);
            // dt[0, 1] staying empty shows that the menu stopped before adding a tile; the next
            // Start resets the forced count.
            Assert.Null(dt[0, 1]);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void SaveImageWritesTheFormatOfTheExtensionWithComments()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            foreach (string ext in new[] { ".png", ".jpg", ".bmp" })
            {
                string nm = dir + "fl_out" + ext;
                filedlgs f = Dlg(mf, dt[1, 0], 11);
                Text(f, "textBoxName", nm);
                Text(f, "textBoxCom1", "hello");
                Ok(f);
                using (Image im = Image.FromFile(nm))
                {
                    // The file format is expected to follow the extension of the typed name alone.
                    Assert.Equal(ext == ".png" ? ImageFormat.Png : ext == ".jpg" ? ImageFormat.Jpeg : ImageFormat.Bmp, im.RawFormat);
                    Assert.Equal(640, im.Width);
                }
                // Searching the raw bytes as ASCII finds the comment written into the PNG and JPEG
                // files; the BMP file is expected to carry none.
                Assert.Equal(ext != ".bmp", Encoding.ASCII.GetString(File.ReadAllBytes(nm)).Contains("hello"));
            }
            // After the last save, the tile's display name is the [Compsite] prefix followed by
            // the bare file name.
            Assert.Equal("[Compsite]fl_out.bmp", dt[1, 0].imdname);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void MeshSavedAndLoadedBackIsEqual()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            MeshData m = dt[1, 0].Mesh.MeshData;
            m.Positions[20].fx = 33.125f;
            m.Mask[20].m1 = 3;
            string nm = dir + "fl_rt.msh";
            filedlgs f = Dlg(mf, dt[1, 0], 31);
            Text(f, "textBoxName", nm);
            Text(f, "textBoxCom1", "c1");
            Ok(f);
            // The copy keeps the edited values, and mshini then resets the live mesh, so the load
            // has something to restore.
            MeshData k = new MeshData(m);
            m.mshini(640f, 480f);
            f = Dlg(mf, dt[1, 0], 21);
            Text(f, "textBoxName", nm);
            Ok(f);
            Assert.Equal(0, f.CancelResult);
            // The default destination grid has 16 x 12 cells, hence 17 x 13 points.
            for (int i = 0; i < 17 * 13; i++)
            {
                Assert.Equal(k.Positions[i].fx, m.Positions[i].fx, 3);
                Assert.Equal(k.Positions[i].fy, m.Positions[i].fy, 3);
                // Both mask levels are folded into one number, m0 * 16 + m1, so a difference in
                // either level fails the check.
                Assert.Equal(k.Mask[i].m0 * 16 + k.Mask[i].m1, m.Mask[i].m0 * 16 + m.Mask[i].m1);
            }
            // The loaded comment is expected to carry the tile's kind after the typed text.
            Assert.Equal("c1(Destination)", m.comm);
            f = Dlg(mf, dt[0, 0], 31);          // a source mesh has no mask: saved unmasked
            Text(f, "textBoxName", dir + "fl_src.msh");
            Ok(f);
            // Index 2 is the first point line, after the comment and header lines, laid out as x,
            // y and mask; an unmasked point is written with 255.
            Assert.Equal(" 0.0000  0.0000  255 ", File.ReadAllLines(dir + "fl_src.msh")[2]);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void LoadMeshFitsIntoTheImageOrInsertsInCells()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            MeshData s = new MeshData(16, 12, 1);
            s.mshini(100f, 100f);
            s.name = dir + "fl_fit.msh";
            s.savemsh();
            // A one-cell mesh: after the comment and header lines come its four points as x, y and
            // mask, the first with mask 3.
            File.WriteAllText(dir + "fl_ins.msh", "c\n 1 1 0 0 1 1\n 0 0 3\n 10 0 255\n 0 10 255\n 10 10 255\n");
            MeshData m = dt[1, 0].Mesh.MeshData;
            m.Positions[0].fx = 7f;
            filedlgs f = Dlg(mf, dt[1, 0], 21);
            Get<ComboBox>(f, "comboBoxBGC").SelectedIndex = 1;
            Text(f, "textBoxName", s.name);
            Ok(f);
            Assert.Equal(0f, m.Positions[0].fx, 3);
            // Fitting stretches the 100-pixel grid over the 640 x 480 image. Point 10 of row 0
            // lands at 10 * 40 = 400, the last point at y 480, and the moved point 0 returns to 0.
            Assert.Equal(400f, m.Positions[10].fx, 3);
            Assert.Equal(480f, m.Positions[17 * 13 - 1].fy, 3);
            f = Dlg(mf, dt[1, 0], 21);
            Get<ComboBox>(f, "comboBoxBGC").SelectedIndex = 2;
            Text(f, "textBoxMX1", "2");
            Text(f, "textBoxMY1", "3");
            Text(f, "textBoxName", dir + "fl_ins.msh");
            Ok(f);
            // Inserting puts the file's first point at column MX1 = 2, row MY1 = 3 and keeps its
            // coordinates. So (10, 0) lands at row 3 column 3, (0, 10) at row 4 column 2, and mask
            // 3 at row 3 column 2.
            Assert.Equal(10f, m.Positions[3 * 17 + 3].fx);
            Assert.Equal(10f, m.Positions[4 * 17 + 2].fy);
            Assert.Equal(3, m.Mask[3 * 17 + 2].m0 + 0);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void BadNameIsToldAndOkOrCancelChangeNothing()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            ImageBuffer im = dt[0, 0].img;
            filedlgs f = Dlg(mf, dt[0, 0], 2);
            Text(f, "textBoxName", dir + "fl_none.png");
            // The dialog checks the name as soon as it is typed, before OK is pressed.
            Assert.StartsWith("Cannot read", Get<Label>(f, "labelDT1").Text);
            Ok(f);
            Assert.NotEqual(0, f.CancelResult);
            // A failed OK leaves CancelResult non-zero and the tile's image object untouched.
            Assert.Same(im, dt[0, 0].img);
            float x = dt[1, 0].Mesh.MeshData.Positions[1].fx;
            f = Dlg(mf, dt[1, 0], 21);
            Text(f, "textBoxName", dir + "fl_none.msh");
            Ok(f);
            Assert.NotEqual(0, f.CancelResult);
            Call(f, "buttonCncl_Click", null, null);
            // Cancel sets CancelResult to exactly 1, and the mesh keeps its point.
            Assert.Equal(1, f.CancelResult);
            Assert.Equal(x, dt[1, 0].Mesh.MeshData.Positions[1].fx);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void DeleteImageAsksThenRemovesTheImageFromEveryWindow()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            Answer("filedlgs", f => { Call(f, "buttonTmpi_Click", null, null); Ok((filedlgs)f); });
            Call(mf, "forSourceToolStripMenuItem_Click", null, null);
            Assert.NotNull(dt[0, 1]);
            // The new source adds two entries to the image list, six in all, and deleting it takes
            // both away again.
            Assert.Equal(6, Get<ComboBox>(mf, "comboBoxImg").Items.Count);
            MeshDisplay d = dt[0, 1];
            Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
            Call(mf, "deleteImageToolStripMenuItem_Click", null, null);
            Assert.Null(dt[0, 1]);
            // Only the first source remains counted.
            Assert.Equal(1, Module1.imgprsnm);
            Assert.Equal(4, Get<ComboBox>(mf, "comboBoxImg").Items.Count);
            Assert.Throws<System.ArgumentException>(() => d.Display.img.Width);     // its colour-edited picture is let go
            mf.Dispose();
            mc.Dispose();
        }
    }
}
