/*
 * Exercises mouse selection and coordinate readouts. At turns an image pixel or a grid point into
 * a client position of window No.1 from its private scroll and zoom fields, and Mouse calls a
 * private handler with a left-button event at that position. The asserts then read the selection
 * maps, counts and bounds. Ptr reads a private pointer field at the moment it is called, so it is
 * called after the action whose result it shows. The last tests carry a click through a shrunk
 * destination mesh to the source, and set the ends of a measuring line in an Image Only window.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using imgmesh;
using Xunit;
using static imgmesh.Tests.Helpers;

namespace imgmesh.Tests
{
    public unsafe class SelectionTests
    {
        // a private pointer field (Mono's FieldInfo.GetValue loses pointers)
        static T* Ptr<T>(object o, string name) where T : unmanaged
        {
            // The dynamic method is attached to the object's own type and skips visibility checks,
            // so its IL may load the private field; the pointer comes back as an IntPtr and is
            // cast.
            DynamicMethod m = new DynamicMethod("raw", typeof(IntPtr), new[] { typeof(object) }, o.GetType(), true);
            ILGenerator il = m.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic));
            il.Emit(OpCodes.Ret);
            return (T*)(IntPtr)m.Invoke(null, new[] { o });
        }

        // client position of image pixel (x, y) in window No.1
        static Point At(mainform mf, float x, float y)
        {
            SizeF cp = Get<SizeF>(mf, "ControlPoint");
            float mg = Get<float>(mf, "displayMagnification");
            Size wp = Get<Size>(mf, "WindowPoint"), bp = Get<Size>(mf, "BufferPoint");
            // Image pixels are offset by ControlPoint, scaled by the magnification and rounded,
            // then moved by subtracting BufferPoint and adding WindowPoint.
            return new Point((int)Math.Round((x - cp.Width) * mg) - bp.Width + wp.Width, (int)Math.Round((y - cp.Height) * mg) - bp.Height + wp.Height);
        }

        // client position of grid point (i, j) from its buffer position in mshbuf, moved by (dx, dy)
        static Point At(mainform mf, int i, int j, int dx, int dy)
        {
            // mshbuf holds mshbufst posint entries per point and 17 points per row; mort and nort
            // give the point's buffer position.
            posint* b = Ptr<posint>(mf, "mshbuf") + (i * 17 + j) * Get<int>(mf, "mshbufst");
            Size wp = Get<Size>(mf, "WindowPoint"), bp = Get<Size>(mf, "BufferPoint");
            return new Point(b->mort - bp.Width + wp.Width + dx, b->nort - bp.Height + wp.Height + dy);
        }

        static void Mouse(object f, string h, Point p)
        {
            Call(f, h, null, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }

        [Fact]
        public void DragBoxSelectsThePointsInsideIt()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            // Pressing 4 px above-left of point (6, 8) and releasing 4 px below-right of (7, 10)
            // boxes rows 6..7 and columns 8..10: 6 points, and the 2 cells (6, 8) and (6, 9).
            Mouse(mf, "mainform_MouseDown", At(mf, 6, 8, -4, -4));
            Mouse(mf, "mainform_MouseMove", At(mf, 7, 9, 0, 0));
            Mouse(mf, "mainform_MouseUp", At(mf, 7, 10, 4, 4));
            Selection s = dt[1, 0].Mesh.ActiveSelection;
            Assert.Equal(6, s.PointSumCount);
            Assert.Equal(2, s.SquareSum);
            Assert.Equal(100, s.PointMap[7 * 17 + 9]);
            Assert.Equal(0, s.PointMap[8 * 17 + 9]);
            Assert.Equal(6, s.PointIStart);
            Assert.Equal(10, s.PointJEnd);
            Mouse(mf, "mainform_MouseDown", At(mf, 5, 5, 1, 0));   // a click picks one point, the rest is released
            Mouse(mf, "mainform_MouseUp", At(mf, 5, 5, 1, 0));
            Assert.Equal(1, s.PointSumCount);
            Assert.Equal(100, s.PointMap[5 * 17 + 5]);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void SelectGridItemsChangeTheSelectionCounts()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            Mouse(mf, "mainform_MouseDown", At(mf, 6, 8, 0, 0));
            Mouse(mf, "mainform_MouseUp", At(mf, 6, 8, 0, 0));
            Selection s = dt[1, 0].Mesh.ActiveSelection;
            Assert.Equal(1, s.PointSumCount);
            Call(mf, "right01ToolStripMenuItem_Click", null, EventArgs.Empty);
            Call(mf, "downside01ToolStripMenuItem_Click", null, EventArgs.Empty);
            // Extending right and down by one turns the single point into a 2 x 2 block, whose one
            // cell has all 4 corners selected; square rows are 16 cells wide.
            Assert.Equal(4, s.PointSumCount);
            Assert.Equal(1, s.SquareSum);
            Assert.Equal(4, s.SquareMap[6 * 16 + 8]);
            Call(mf, "shiftR1ToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(4, s.PointSumCount);
            // Shifting right moves the block to columns 9..10, so cell (6, 8) keeps 2 selected
            // corners and cell (6, 9) gets 4.
            Assert.Equal(2, s.SquareMap[6 * 16 + 8]);
            Assert.Equal(4, s.SquareMap[6 * 16 + 9]);
            Assert.Equal(9, s.PointJStart);
            Call(mf, "releaseAllToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(0, s.PointSumCount);
            Assert.Equal(0, s.SquareSum);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void MeshCoordCarriesTheClickThroughTheMeshes()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            MeshData d = dt[1, 0].Mesh.MeshData;   // destination mesh on the upper-left quarter; the source's on all
            // Halving every position gives the destination grid 20 px cells on the upper-left
            // quarter; culmtrx is run again so the cell coefficients match the moved points.
            for (int k = 0; k < 17 * 13; k++) { d.Positions[k].fx *= 0.5f; d.Positions[k].fy *= 0.5f; }
            dt[1, 0].Mesh.Analyzer.culmtrx(d);
            Get<ComboBox>(mf, "comboBoxCoordfix").SelectedIndex = 2;
            Mouse(mf, "mainform_MouseMove", At(mf, 110f, 70f));
            // Pixel (110, 70) fits 20 px cells at 110 / 20 = 5.5 and 70 / 20 = 3.5 grid units.
            Assert.Equal("( 5.50, 3.50)", Get<System.Windows.Forms.Label>(mf, "labelCoord").Text);
            Mouse(mf, "mainform_MouseDown", At(mf, 110f, 70f));
            Call(mf, "buttonSwitchImg_Click", null, EventArgs.Empty);
            posflt* c = Ptr<posflt>(mf, "ClickPositionF");
            Assert.Same(dt[0, 0], Get<MeshDisplay>(mf, "DisplayData"));
            Assert.Equal(220f, c->fx, 3);
            // On the source, whose cells stay 40 px, the same grid position gives 5.5 * 40 = 220
            // and 3.5 * 40 = 140.
            Assert.Equal(140f, c->fy, 3);
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void TwoClicksSetTheMeasuringLineEnds()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            Call(mc, "addview", 0);
            viewform vf = Get<viewform[]>(mc, "vflst")[0];
            Size wp = Get<Size>(vf, "wdpt"), bp = Get<Size>(vf, "bfpt");
            SizeF cp = Get<SizeF>(vf, "cppt");
            float mg = Get<float>(vf, "dspmg");
            // Unlike At, this cast truncates instead of rounding.
            Func<float, float, Point> at = (x, y) => new Point((int)((x - cp.Width) * mg) - bp.Width + wp.Width, (int)((y - cp.Height) * mg) - bp.Height + wp.Height);
            Mouse(vf, "viewform_MouseDown", at(300, 200));
            Mouse(vf, "viewform_MouseUp", at(300, 200));
            // After the first full click mosmd is expected to be 5; the next press moves it to 6
            // and stores both ends in image coordinates.
            Assert.Equal(5, Get<byte>(vf, "mosmd"));
            Mouse(vf, "viewform_MouseDown", at(340, 250));
            posflt* c = Ptr<posflt>(vf, "clkpsd");
            Assert.Equal(6, Get<byte>(vf, "mosmd"));
            Assert.Equal(300f, c[0].fx, 3);
            Assert.Equal(200f, c[0].fy, 3);
            Assert.Equal(340f, c[1].fx, 3);
            Assert.Equal(250f, c[1].fy, 3);
            Mouse(vf, "viewform_MouseMove", at(350, 250));
            // The readout is the offset from the second end: 350 - 340 = 10 across, 0 down.
            Assert.Equal("<+0010,+0000>", Get<System.Windows.Forms.Label>(vf, "labelCodef").Text);
            for (int k = 0; k < 8; k++) Call(vf, "buttonMCL_Click", null, EventArgs.Empty);
            Assert.Equal(Color.Blue, Get<Color>(vf, "lnclr"));   // the line's eight colours go round
            vf.Dispose();
            mf.Dispose();
            mc.Dispose();
        }
    }
}
