using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
  public unsafe partial class viewform : Form
  {
    // client point -> image pixel coordinates
    private posflt imgpos(Point c) {
      posflt p;
      // zoom 2, wdpt.Width 20, bfpt.Width 100, cppt.Width 50: x 120 maps to (120-20+100)/2+50 =
      // 150
      p.fx = (c.X - wdpt.Width + bfpt.Width) / dspmg + cppt.Width;
      p.fy = (c.Y - wdpt.Height + bfpt.Height) / dspmg + cppt.Height;
      return p;
    }

    // measuring line: the first click is its start (mosmd 5), the second its end (mosmd 6)
    private void viewform_MouseDown(object sender, MouseEventArgs e) {
      if (e.Button != MouseButtons.Left || !wdrc.Contains(e.Location)) return;
      Focus();   // the wheel goes to the focused window
      // with a start already set this click is the end; otherwise it begins a new line
      int h = mosmd == 5 ? 1 : 0;
      clkpsd[h] = imgpos(e.Location);
      clkps[h].mort = e.X; clkps[h].nort = e.Y;
      mosmd = (byte)(5 + h);
      labelCodef.Text = string.Format("<{0:+0000;-0000},{1:+0000;-0000}>", 0, 0);
      dspformimg(1, 1);
    }

    private void viewform_MouseMove(object sender, MouseEventArgs e) {
      if (!wdrc.Contains(e.Location)) return;
      // offsets are taken from the line's end once it is closed, otherwise from its start
      mainform.crdlabel(dspdt, dspimg, comboBoxCoordfix.SelectedIndex, imgpos(e.Location), clkpsd + (mosmd == 6 ? 1 : 0), labelCoord, labelCodef, labelCogrd, labelCoHue);
    }

    // released away from the start: the drag's end closes the line
    private void viewform_MouseUp(object sender, MouseEventArgs e) {
      // a release within 3 pixels (x plus y) of the press leaves the line open for a second click
      if (mosmd != 5 || Math.Abs(e.X - clkps->mort) + Math.Abs(e.Y - clkps->nort) < 3) return;
      clkpsd[1] = imgpos(e.Location);
      clkps[1].mort = e.X; clkps[1].nort = e.Y;
      mosmd = 6;
      dspformimg(1, 1);
    }

    // wheel scrolls by whlstp; with Ctrl it zooms about the cursor by whlmgnf (six notches double)
    private void imgform_MouseWheel(object sender, MouseEventArgs e) {
      if ((Control.ModifierKeys & Keys.Control) == 0) {
        // wheel up (positive Delta) moves the view up
        dppt.Height = (float)Math.Floor(dppt.Height - e.Delta * whlstp);
        setimgpos();
        dspformimg(setbufpos(0), 0);
        return;
      }
      decimal dm = (decimal)(dspmg * Math.Pow(2.0, e.Delta * whlmgnf / 30.0));
      dm = Math.Min(Math.Max(Math.Round(dm, 3), numericUpDownMgnf.Minimum), numericUpDownMgnf.Maximum);
      if (dm == dcmmg) return;
      posflt p = imgpos(e.Location);
      float mg = (float)dm, two = 2f;
      SizeF c = new SizeF(e.X - wdpt.Width, e.Y - wdpt.Height), hf = wdsp;
      SizeF d = new SizeF(p.fx, p.fy) - Module1.sizediv(ref c, ref mg);   // the view start that keeps p under the cursor
      // floors as setimgsize does, so the dppt it derives comes out as d
      hf = Module1.sizediv(ref hf, ref mg); hf = Module1.sizefloor(ref hf); hf = Module1.sizediv(ref hf, ref two);
      imgps[dq, dp] = d + Module1.sizefloor(ref hf);
      // raises ValueChanged, which stores the zoom and redraws around imgps
      numericUpDownMgnf.Value = dm;
    }

    // after the shown image changed: the clicks (and, but for Prev.Coord., the view centre) into its coordinates
    private void switchcoordinate() {
      int md = comboBoxCoordfix.SelectedIndex;
      // Prev.Coord. keeps the new image's own centre; Pixel Coord. carries the view centre over
      // unchanged
      if (md <= 0) return;
      MeshDisplay o = dt[dtlst[0, 1] % 2, dtlst[1, 1]];
      float two = 2f;
      SizeF hf = Module1.sizediv(ref dporg, ref two);
      SizeF ct = dppt + Module1.sizefloor(ref hf);
      posflt v; v.fx = ct.Width; v.fy = ct.Height;
      if (md == 2) {
        mainform.crdswitch(o, dspdt, clkpsd);
        mainform.crdswitch(o, dspdt, clkpsd + 1);
        mainform.crdswitch(o, dspdt, &v);
      }
      imgps[dq, dp] = new SizeF((float)Math.Floor(v.fx), (float)Math.Floor(v.fy));
    }
  }
}
