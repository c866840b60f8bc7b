/*
 * Checks the mesh transforms edited from window No.1. Begin starts the program, writes a block of
 * selected points straight into the window's selection, then picks the transform type and variant
 * in the combo boxes. Type feeds a value through one of the textBoxV boxes, and the asserts read
 * the destination and source meshes, the selection and both windows' buffer sizes. Retyping a box
 * replaces its earlier effect and clearing it undoes it, until a click on the picture ends the
 * transform.
 */
using System.Drawing;
using System.Windows.Forms;
using imgmesh;
using Xunit;
using static imgmesh.Tests.Helpers;

namespace imgmesh.Tests
{
    public unsafe class MeshEditTests
    {
        // window No.1 shows the destination (16 x 12 cells of 40 px); selects points rows i0..i1, columns j0..j1
        static maincontroll Begin(int type, int vr, int i0, int i1, int j0, int j1, out MeshDisplay[,] dt, out mainform mf)
        {
            maincontroll mc = Start(out dt, out mf);
            Selection s = Get<Selection>(mf, "dspsel");
            for (int i = i0; i <= i1; i++)
                for (int j = j0; j <= j1; j++) s.PointMap[i * 17 + j] = 100;
            // checksel is called after the direct writes so that the selection's counts and bounds
            // follow the map before the transform reads them.
            s.checksel();
            Get<ComboBox>(mf, "comboBoxTransType").SelectedIndex = type;
            Get<ComboBox>(mf, "comboBoxVr").SelectedIndex = vr;
            return mc;
        }

        // focus the box (its Enter begins), then type the text (its TextChanged acts)
        static void Type(mainform mf, int box, string text)
        {
            TextBox tb = Get<TextBox>(mf, "textBoxV" + box);
            tb.Focus();
            // Clearing first makes the final assignment a real change, since TextBox raises
            // TextChanged only when the text differs, so retyping the same value still acts.
            tb.Text = "";
            tb.Text = text;
        }

        [Fact]
        public void JamAndPlowCrowdOrSpreadTheSelectedRowTowardLeft()
        {
            maincontroll mc = Begin(1, 0, 3, 3, 2, 10, out MeshDisplay[,] dt, out mainform mf);
            Type(mf, 0, "1");    // u^2: column 6 (u = 0.5) goes to u = 0.25, column 4
            // The selected row runs from x 80 to 400, so u = (x - 80) / 320. Column 6 at x 240 has
            // u = 0.5, and 0.25 puts it at 80 + 80 = 160, while y and the next row stay put.
            Assert.Equal(160f, dt[1, 0].Mesh.MeshData.Positions[3 * 17 + 6].fx, 3);
            Assert.Equal(120f, dt[1, 0].Mesh.MeshData.Positions[3 * 17 + 6].fy, 3);
            Assert.Equal(240f, dt[1, 0].Mesh.MeshData.Positions[4 * 17 + 6].fx, 3);
            Get<ComboBox>(mf, "comboBoxVr").SelectedIndex = 1;
            Type(mf, 0, "1");    // u^0.5
            // With the square root, 0.5 maps to 0.7071 and x becomes 80 + 320 * 0.7071, about
            // 306.3.
            Assert.Equal(80f + 320f * 0.70710677f, dt[1, 0].Mesh.MeshData.Positions[3 * 17 + 6].fx, 2);
            Type(mf, 0, "");
            Assert.Equal(240f, dt[1, 0].Mesh.MeshData.Positions[3 * 17 + 6].fx, 3);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void AddDelMeshResizesEveryMeshAndTheOtherWindows()
        {
            maincontroll mc = Begin(1, 2, 0, 0, 0, 0, out MeshDisplay[,] dt, out mainform mf);
            Call(mc, "addmain", 1);
            mainform mf2 = Get<mainform[]>(mc, "mflst")[1];
            // Box 1 adds columns: 16 + 2 = 18 cells in the source mesh, the destination mesh, its
            // selection and both windows' buffers. The spacing stays 40, so the last point of row
            // 0 sits at 18 * 40 = 720.
            Type(mf, 1, "2");
            Assert.Equal(18, dt[0, 0].Mesh.MeshData.Width);
            Assert.Equal(18, dt[1, 0].Mesh.MeshData.Width);
            Assert.Equal(18, dt[1, 0].Mesh.ActiveSelection.Width);
            Assert.Equal(720f, dt[1, 0].Mesh.MeshData.Positions[18].fx, 3);
            Assert.Same(dt[1, 0].Mesh.MeshData, Get<MeshData>(mf, "DisplayMesh"));
            Assert.Equal(18, Get<int>(mf, "meshBufferWidth"));
            Assert.Equal(18, Get<int>(mf2, "meshBufferWidth"));
            Type(mf, 1, "-1");   // retyping replaces the first effect
            Assert.Equal(15, dt[0, 0].Mesh.MeshData.Width);
            Assert.Equal(15, Get<int>(mf2, "meshBufferWidth"));
            Type(mf, 2, "-12");  // no rows would be left
            // The height stays 12, since taking 12 rows from 12 is refused.
            Assert.Equal(12, dt[1, 0].Mesh.MeshData.Height);
            mf2.Dispose(); mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void InsertMeshAddsLinesInsideTheSelection()
        {
            maincontroll mc = Begin(1, 3, 2, 3, 0, 16, out MeshDisplay[,] dt, out mainform mf);
            Type(mf, 0, "1");
            MeshData d = dt[1, 0].Mesh.MeshData;
            Assert.Equal(13, d.Height);
            Assert.Equal(13, dt[0, 0].Mesh.MeshData.Height);
            // Rows 2 and 3 sit at y 80 and 120; the new line goes halfway, at 100, and the old row
            // 3 moves down to index 4.
            Assert.Equal(100f, d.Positions[3 * 17 + 5].fy, 3);
            Assert.Equal(120f, d.Positions[4 * 17 + 5].fy, 3);
            Assert.Equal(1f, d.Channels[0][3 * 4 * 16], 3);
            Assert.Equal(13, Get<int>(mf, "meshBufferHeight"));
            // The selection grows with the inserted line to rows 2..4, which is 3 full rows of 17
            // points.
            Assert.Equal(4, dt[1, 0].Mesh.ActiveSelection.PointIEnd);
            Assert.Equal(17 * 3, dt[1, 0].Mesh.ActiveSelection.PointSumCount);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void DeleteMeshRemovesTheSelectedLinesOrColumns()
        {
            maincontroll mc = Begin(1, 4, 4, 5, 3, 3, out MeshDisplay[,] dt, out mainform mf);
            Type(mf, 0, "1");
            // Removing the two selected rows leaves 10 of 12, and in the source mesh old row 6, at
            // y 240, moves up to index 4.
            Assert.Equal(10, dt[1, 0].Mesh.MeshData.Height);
            Assert.Equal(240f, dt[0, 0].Mesh.MeshData.Positions[4 * 17].fy, 3);
            Type(mf, 0, "");
            Assert.Equal(12, dt[1, 0].Mesh.MeshData.Height);
            Type(mf, 2, "1");
            // Box 2 takes out column 3, leaving 15, and the asserts expect the two rows to be
            // removed again along with it.
            Assert.Equal(15, dt[1, 0].Mesh.MeshData.Width);
            Assert.Equal(10, dt[1, 0].Mesh.MeshData.Height);
            mf.Dispose(); mc.Dispose();
        }

        [Fact]
        public void MaskOnLeavesTheCellToTheBackgroundInTheComposite()
        {
            maincontroll mc = Begin(2, 0, 5, 7, 7, 9, out MeshDisplay[,] dt, out mainform mf);
            Assert.Equal(Color.LawnGreen.ToArgb(), dt[1, 0].Display.img.GetPixel(320, 240).ToArgb());
            Type(mf, 0, "15");
            // Level 0 inside the selected block and 15 just above it show that only the selected
            // cells change, and the composite centre now shows the destination's own picture.
            Assert.Equal(0, dt[1, 0].Mesh.MeshData.Mask[5 * 17 + 7].m1 + 0);
            Assert.Equal(15, dt[1, 0].Mesh.MeshData.Mask[4 * 17 + 7].m1 + 0);
            Assert.Equal(dt[1, 0].img.img.GetPixel(320, 240).ToArgb(), dt[1, 0].Display.img.GetPixel(320, 240).ToArgb());
            Type(mf, 2, "1");    // invert of the levels at the start
            Assert.Equal(0, dt[1, 0].Mesh.MeshData.Mask[5 * 17 + 7].m1 + 0);
            Rectangle r = Get<Rectangle>(mf, "WindowRectangle");   // a click on the picture ends the transform, typing begins anew
            Message m = Message.Create(mf.Handle, 0x201, (System.IntPtr)1, (System.IntPtr)((r.Y + 5) << 16 | (r.X + 5)));   // WM_LBUTTONDOWN
            // The message goes straight to WndProc, with lParam holding y in the high word and x
            // in the low word, 5 px inside the picture.
            Call(mf, "WndProc", m);
            Type(mf, 2, "1");
            // A new transform starts from level 0, so inverting gives 15 back and the centre turns
            // LawnGreen again.
            Assert.Equal(15, dt[1, 0].Mesh.MeshData.Mask[5 * 17 + 7].m1 + 0);
            Assert.Equal(Color.LawnGreen.ToArgb(), dt[1, 0].Display.img.GetPixel(320, 240).ToArgb());
            Call(mf, "meshon5ToolStripMenuItem_Click", null, System.EventArgs.Empty);   // Display > Mesh partial > Grid and Mask
            Assert.True(Get<ToolStripMenuItem>(mf, "meshon5ToolStripMenuItem").Checked);
            mf.Dispose(); mc.Dispose();
        }
    }
}
