/*
 * Tests for the transform panel of mainform, reaching private fields and handlers by name through
 * the Get and Call helpers. Begin sets up a four-point selection, a variant and the value boxes.
 * Type re-enters one box so the panel rewrites the mesh, and P reads back a point's position. The
 * tests check moved positions, the mode byte mosmd and, for a reference image, its bounds and
 * pixels.
 */
using System.Drawing;
using System.Windows.Forms;
using imgmesh;
using Xunit;
using static imgmesh.Tests.Helpers;

namespace imgmesh.Tests
{
    /// <summary>
    /// Marked unsafe because the last test reads q.Bounds through a pointer.
    /// </summary>
    public unsafe class TransformTests
    {
        // window No.1 with grid points i 1..2, j 1..2 (pixels 40..80) selected, variant vr, boxes V0..V5 filled, V0 entered
        static mainform Begin(out maincontroll mc, int vr, params string[] box)
        {
            mc = Start(out MeshDisplay[,] dt, out mainform mf);
            Selection sl = Get<Selection>(mf, "dspsel");
            // Points are indexed as i*17+j, so the selected points are 18, 19, 35 and 36; checksel
            // runs only after the whole map is set.
            for (int i = 1; i <= 2; i++) for (int j = 1; j <= 2; j++) sl.PointMap[i * 17 + j] = 100;
            sl.checksel();
            Call(mf, "mshbufcul", 1);
            Call(mf, "trnsfenable");
            Get<ComboBox>(mf, "comboBoxVr").SelectedIndex = vr;
            for (int b = 0; b < box.Length; b++) Box(mf, b).Text = box[b];
            Box(mf, 0).Focus();
            return mf;
        }

        static TextBox Box(mainform mf, int b) { return Get<TextBox>(mf, "textBoxV" + b); }

        static void Type(mainform mf, int b, string s)
        {
            TextBox tb = Box(mf, b);
            tb.Focus();
            // Setting Text to the value it already holds raises no TextChanged, so the box is
            // cleared first and the mesh is always recomputed.
            tb.Text = "";
            tb.Text = s;
        }

        /// <summary>
        /// Reads the display mesh, so each result is the live transformed position and not the
        /// untransformed one.
        /// </summary>
        static posflt P(mainform mf, int i, int j) { return Get<MeshData>(mf, "DisplayMesh").Positions[i * 17 + j]; }

        [Fact]
        public void MoveSizeMovesTheSelectionAndTheEndWarpsAgain()
        {
            mainform mf = Begin(out maincontroll mc, 0, "0", "-5", "40", "0", "0", "0");
            Assert.Equal(0x13, Get<byte>(mf, "mosmd"));
            Type(mf, 0, "10");
            Assert.Equal(50f, P(mf, 1, 1).fx, 3);       // moved 10, origin at the left
            Assert.Equal(35f, P(mf, 1, 1).fy, 3);
            // With the origin moved to 50 and the width doubled, the point at 80 lands at 50 +
            // 2*(80-40) = 130.
            Assert.Equal(130f, P(mf, 2, 2).fx, 3);      // width 40 -> 80
            Assert.Equal(120f, P(mf, 1, 3).fx, 3);      // not selected
            Call(mf, "trnsfend");
            Assert.Equal(4, Get<byte>(mf, "mosmd"));
            Assert.True(Get<ComboBox>(mf, "comboBoxTransType").Enabled);
            // After trnsfend the cell bounds are rebuilt from the moved points, so cell 17 reaches
            // the 130 of point (2,2).
            Assert.Equal(130f, Get<MeshCells>(mf, "DisplayCells").mshset[17].maxx, 3);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void ScaleRotateScalesAlongTheAngleAndButtonsTurnAndCopy()
        {
            mainform mf = Begin(out maincontroll mc, 1, "1", "1", "0", "0.5", "0.5", "90");
            // The centre at 0.5 of the selection is (60,60), so y becomes 60 + 2*(40-60) = 20
            // while x stays 40.
            Type(mf, 0, "2");                           // scaleX 2 along axes turned 90deg: image y doubled
            Assert.Equal(40f, P(mf, 1, 1).fx, 2);
            Assert.Equal(20f, P(mf, 1, 1).fy, 2);
            Call(mf, "buttonV5_Click", null, null);     // +90deg: Angle 180, x doubled
            Assert.Equal("180", Box(mf, 5).Text);
            Assert.Equal(20f, P(mf, 1, 1).fx, 2);
            Assert.Equal(40f, P(mf, 1, 1).fy, 2);
            Call(mf, "buttonV1_Click", null, null);     // eq.to X: both doubled
            Assert.Equal(20f, P(mf, 1, 1).fy, 2);
            // Both axes doubled about 60, so (2,2) at x 80 goes to 60 + 2*20 = 100.
            Assert.Equal(100f, P(mf, 2, 2).fx, 2);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void ReflectionMirrorsAboutTheSelectionCentre()
        {
            mainform mf = Begin(out maincontroll mc, 14);
            Type(mf, 0, "1");                           // Left-Right
            // Mirroring about x 60 sends 40 to 80, and y is unchanged.
            Assert.Equal(80f, P(mf, 1, 1).fx, 3);
            Assert.Equal(40f, P(mf, 1, 1).fy, 3);
            Type(mf, 2, "0.5");                         // Both, half way: onto the centre
            Assert.Equal(60f, P(mf, 1, 1).fx, 3);
            Assert.Equal(60f, P(mf, 2, 2).fy, 3);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void ABoxThatIsNotANumberLeavesTheMesh()
        {
            mainform mf = Begin(out maincontroll mc, 0, "0", "0", "0", "0", "0", "0");
            Type(mf, 1, "7");
            Type(mf, 0, "abc");
            // While box 0 is not a number, the 7 already in box 1 is not applied either.
            Assert.Equal(40f, P(mf, 1, 1).fy, 3);
            Type(mf, 0, "3");
            Assert.Equal(43f, P(mf, 1, 1).fx, 3);
            // Once both boxes parse, the two offsets are applied together: 40+3 and 40+7.
            Assert.Equal(47f, P(mf, 1, 1).fy, 3);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void ReplaceRefMovesAndSizesTheReference()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            // The 200 by 100 source has a 2:1 aspect, which the height calculation later uses.
            ImageBuffer im = new ImageBuffer(200, 100, Color.Red);
            im.Background = Color.White;
            MeshDisplay q = new MeshDisplay(im, null, 2);
            q.makeimd(dt[1, 0].Display);
            q.refmake();
            q.Mesh = dt[1, 0].Mesh;
            q.imdname = "[ref1]red";
            dt[1, 1] = q;
            Module1.dstprsnm++;
            mf.combonew(1, 1, 2);
            Call(mf, "switchimg", 4);
            Get<ComboBox>(mf, "comboBoxTransType").SelectedIndex = 11;
            // Picking transform type 11 with the reference display shown sets the mode to 2.
            Assert.Equal(2, Get<byte>(mf, "mosmd"));
            Type(mf, 1, "50");                          // originX
            Type(mf, 3, "100");                         // Width
            Call(mf, "buttonV5_Click", null, null);     // Set 1
            Call(mf, "buttonV4_Click", null, null);     // cul H
            // Width 100 at a 2:1 aspect gives a height of 100*100/200 = 50.
            Assert.Equal("50", Box(mf, 4).Text);
            Assert.Equal(50f, q.Bounds->x);
            Assert.Equal(50f, q.Bounds->h);
            // Pixels just left of x 50 and just below height 50 stay background, and inside the
            // placed bounds they are red.
            Assert.Equal(Color.White.ToArgb(), q.Display.img.GetPixel(48, 20).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), q.Display.img.GetPixel(52, 20).ToArgb());
            Assert.Equal(Color.White.ToArgb(), q.Display.img.GetPixel(100, 52).ToArgb());
            mf.Dispose(); mc.Dispose();
        }
    }
}
