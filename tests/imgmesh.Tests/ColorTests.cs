/*
 * Tests of colour edits on the mesh form, driven through the Helpers' Start, Call and Get, which
 * reach form members by name. open starts the controller, optionally switches to image 1, selects
 * points and sets the transform type and variant. click presses the control panel at a pixel. The
 * asserts read the mesh colour channels, the displayed and source bitmaps, and the form's labels
 * and boxes. Each test disposes the form and then the controller.
 */
using System.Windows.Forms;
using imgmesh;
using Xunit;
using static imgmesh.Tests.Helpers;

namespace imgmesh.Tests
{
    public unsafe class ColorTests
    {
        // window No.1 on [src0/clr] (or, with comp, on the composite), every point selected, colour type t, variant vr
        static maincontroll open(int t, int vr, out MeshDisplay[,] dt, out mainform mf, bool comp = false)
        {
            // Without comp the form first switches to image 1; with comp it stays on the
            // composite.
            maincontroll mc = Start(out dt, out mf);
            if (!comp) Call(mf, "switchimg", 1);
            select(mf, (Module1.gmshy + 1) * (Module1.gmshx + 1), t, vr);
            return mc;
        }

        // the first m points selected, colour type t, variant vr
        static void select(mainform mf, int m, int t, int vr)
        {
            Selection s = Get<Selection>(mf, "dspsel");
            for (int k = 0; k < (Module1.gmshx + 1) * (Module1.gmshy + 1); k++) s.PointMap[k] = (byte)(k < m ? 100 : 0);
            // Pass 1 copies PointMap into the form's mesh buffer; pass 2 writes those levels back
            // and refreshes the selection's derived data, so its sums match the map just set.
            Call(mf, "mshbufcul", 1);
            Call(mf, "mshbufcul", 2);
            Get<ComboBox>(mf, "comboBoxTransType").SelectedIndex = t;
            Get<ComboBox>(mf, "comboBoxVr").SelectedIndex = vr;
        }

        static void click(mainform mf, int x, int y)
        {
            Call(mf, "pictureBoxCNTL_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        static void close(maincontroll mc, mainform mf)
        {
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void BrightnessPlusBrightensTheColourEditedPicture()
        {
            maincontroll mc = open(5, 0, out MeshDisplay[,] dt, out mainform mf);
            // The shown picture gains 60 in red at (10,10), while the source image keeps 124.
            click(mf, 10, 4);                       // plus, top step: +60
            Assert.Equal(60f, dt[0, 0].Mesh.MeshData.Channels[2][0]);
            Assert.Equal(124 + 60, dt[0, 0].Display.img.GetPixel(10, 10).R);
            Assert.Equal(124, dt[0, 0].img.img.GetPixel(10, 10).R);
            Assert.StartsWith("B:+1", Get<Label>(mf, "labelVCOM0").Text);
            close(mc, mf);
        }

        [Fact]
        public void BrightnessPlusOnTheCompositeBrightensItAndStays()
        {
            maincontroll mc = open(5, 0, out MeshDisplay[,] dt, out mainform mf, true);
            click(mf, 10, 4);
            // The composite is dt[1,0]; the edit must survive the re-warp by transfrma while
            // dt[0,0] stays unchanged.
            Assert.Equal(124 + 60, dt[1, 0].Display.img.GetPixel(320, 240).R);
            mc.transfrma();                         // as every later edit warps again
            Assert.Equal(124 + 60, dt[1, 0].Display.img.GetPixel(320, 240).R);
            Assert.Equal(124, dt[0, 0].Display.img.GetPixel(320, 240).R);
            System.Drawing.Color c = dt[1, 0].Display.img.GetPixel(320, 40);
            // Four grid rows amount to 4*(gmshx+1) points.
            select(mf, 4 * (Module1.gmshx + 1), 7, 4);     // the green squares above the words, over the aquamarine back
            click(mf, 10, 4);                       // Chroma, Contrast 2: widen about the composite's mean
            Assert.Equal(c, dt[1, 0].Display.img.GetPixel(320, 40));
            close(mc, mf);
        }

        [Fact]
        public void ChromaContrast2StepNextToTheMiddleIsSmall()
        {
            maincontroll mc = open(7, 4, out MeshDisplay[,] dt, out mainform mf);
            click(mf, 10, 75);                      // plus, the cell next to the middle: 0.8 / 8
            // 1 + 0.8/8 = 1.1, compared to four decimals.
            Assert.Equal(1.1f, dt[0, 0].Mesh.MeshData.Channels[4][0], 4);
            System.Drawing.Color c = dt[0, 0].Display.img.GetPixel(10, 10);
            // LawnGreen is 124,252,0; each range allows a drift of 2.
            Assert.InRange(c.R, 122, 126);          // one colour: the mean is kept, LawnGreen stays
            Assert.InRange(c.G, 250, 254);
            Assert.InRange(c.B, 0, 2);
            close(mc, mf);
        }

        [Fact]
        public void HillRaisesTheMiddleMoreThanTheEdge()
        {
            maincontroll mc = open(5, 0, out MeshDisplay[,] dt, out mainform mf);
            click(mf, 40, 4);
            float* c = dt[0, 0].Mesh.MeshData.Channels[2];
            // Each channel stores a cell row as 4*w floats: 2*w top corners, then 2*w bottom
            // corners, two per cell. So 5*4*w + 2*w + 2*7 + 1 is the bottom-right corner of cell
            // (5,7), and c[2*8] below is the top-left of cell (0,8).
            int w = Module1.gmshx;                  // point (6,8) is the middle: corner BR of cell (5,7)
            Assert.Equal(60f, c[5 * 4 * w + 2 * w + 2 * 7 + 1], 3);
            Assert.Equal(0f, c[0], 3);              // the box corner
            MeshData m = dt[0, 0].Mesh.MeshData;
            // Row 1 points take row 0's y, so the top squares become flat.
            for (int j = 0; j <= w; j++) m.Positions[w + 1 + j].fy = m.Positions[j].fy;
            select(mf, 2 * (w + 1), 5, 1);          // the top row of squares squeezed flat, Pixel-Linear: no height to fall off over
            click(mf, 40, 4);
            // The corner c[0], asserted as 0 after the first click, now reads 30.
            Assert.Equal(30f + 60f, c[2 * 8], 3);   // point (0,8), the middle
            Assert.Equal(0f + 30f, c[0], 3);
            close(mc, mf);
        }

        [Fact]
        public void AssignConstSetsTheTypedCorners()
        {
            maincontroll mc = open(3, 3, out MeshDisplay[,] dt, out mainform mf);
            Get<TextBox>(mf, "textBoxV0").Text = "100";
            Get<TextBox>(mf, "textBoxV1").Text = "50";
            Get<TextBox>(mf, "textBoxV2").Text = "20";
            TextBox v3 = Get<TextBox>(mf, "textBoxV3");
            v3.Focus();
            v3.Text = "0";                          // typing a corner value assigns all four
            float* c = dt[0, 0].Mesh.MeshData.Channels[0];
            int w = Module1.gmshx;
            // The typed 100, 50, 20 and 0 show up divided by 100 at cell 1's top-left, top-right,
            // bottom-left and bottom-right corners.
            Assert.Equal(1f, c[2], 4);
            Assert.Equal(0.5f, c[3], 4);
            Assert.Equal(0.2f, c[2 * w + 2], 4);
            Assert.Equal(0f, c[2 * w + 3], 4);
            close(mc, mf);
        }

        [Fact]
        public void ResetRestoresTheChannelsKeptAtFix()
        {
            maincontroll mc = open(5, 0, out MeshDisplay[,] dt, out mainform mf);
            click(mf, 10, 95);                      // minus, second cell: -15
            // buttonV4 keeps the state after -15; buttonV3, pressed after the +60, brings it back,
            // as the asserts show.
            Call(mf, "buttonV4_Click", null, null);
            click(mf, 10, 4);
            Call(mf, "buttonV3_Click", null, null);
            Assert.Equal(-15f, dt[0, 0].Mesh.MeshData.Channels[2][0], 4);
            Assert.Equal(124 - 15, dt[0, 0].Display.img.GetPixel(10, 10).R);
            Call(mf, "buttonV5_Click", null, null);
            Assert.Equal("30", Get<TextBox>(mf, "textBoxV5").Text);
            close(mc, mf);
        }

        [Fact]
        public void RedCyanShiftsTheChromaTowardRed()
        {
            maincontroll mc = open(8, 0, out MeshDisplay[,] dt, out mainform mf);
            click(mf, 10, 4);
            MeshData m = dt[0, 0].Mesh.MeshData;
            Assert.Equal(0.25f, m.Channels[5][0], 4);
            Assert.Equal(0f, m.Channels[6][0], 4);
            HsvColor* a = dt[0, 0].Mesh.ActiveSelection.sclravg;
            // The selection's average u after the edit exceeds the average before it by 0.25 *
            // 255, compared to two decimals.
            Assert.Equal(a[0].u + 0.25f * 255f, a[1].u, 2);
            close(mc, mf);
        }
    }
}
