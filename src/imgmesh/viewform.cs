/*
 * Shows one image from a shared grid of MeshDisplay objects in a scrollable, zoomable window,
 * drawing through an off-screen bitmap larger than the view. All geometry is kept in image pixels.
 * setimgsize derives the visible region (dppt, dporg) and the scroll ranges from the window size
 * and magnification. setbufpos checks whether that region still lies inside the buffered region
 * (cppt, cporg) and recentres the buffer if not. dspformimg repaints the buffer on request and
 * copies the visible part to the form, and almost every image, zoom or size change calls these
 * three in that order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace imgmesh {
  public unsafe partial class viewform : Form {
    /// <summary>
    /// Indexed [q,p] with q 0 or 1, and given by the constructor's caller; this form only drops its
    /// reference on dispose.
    /// </summary>
    private MeshDisplay[,] dt;
    /// <summary>
    /// Row 0 holds a kind and row 1 an index p. Kinds 0 and 1 show dt[kind,p].Display and list its
    /// imdname; kinds 2 and 3 show dt[kind%2,p].img and list its imgname. Entry 0 is the image on
    /// screen, and the rest follow in most-recently-used order.
    /// </summary>
    private int[,] dtlst;
    private Form pfrm;
    private Bitmap bmpbf;
    private MeshDisplay dspdt;
    private ImageBuffer dspimg;
    private Color lnclr = Color.Blue;
    /// <summary>
    /// When mosmd exceeds 5, dspformimg draws a line. lnclrnm indexes the colour cycle in
    /// buttonMCL_Click, and its start value 1 matches Blue.
    /// </summary>
    private byte mosmd = 4, lnclrnm = 1;
    private int frmnm;
    private int dq, dp;
    private float whlstp = 1;
    private float whlmgnf = 0.041666668F;
    /// <summary>
    /// Set to 4 between ResizeBegin and ResizeEnd and to 0 otherwise, so viewform_Resize can tell a
    /// drag from a one-shot resize.
    /// </summary>
    private int wdszch = 0;
    /// <summary>
    /// wdsz is the last client size. wdch is the client size past which a drag rebuilds the buffer.
    /// twdsz is the size the buffer was last computed from.
    /// </summary>
    private Size wdsz, wdch, twdsz;
    /// <summary>
    /// wdpt is the top-left of the view area, to the right of the vertical bar and below the
    /// horizontal bar; wdsp is the view area's size.
    /// </summary>
    private Size wdpt, wdsp;
    private Size bfsz;
    private Rectangle wdrc;
    /// <summary>
    /// dppt is the top-left of the visible region and dporg its size, both in image pixels.
    /// </summary>
    private SizeF dppt, dporg;
    /// <summary>
    /// cporg is the size, in image pixels, of the region held in bmpbf, and cppt is that region's
    /// top-left.
    /// </summary>
    private SizeF cporg;
    /// <summary>
    /// Rectangle inside bmpbf that the buffered region is drawn into, equal to cporg scaled by
    /// dspmg.
    /// </summary>
    private RectangleF bdrc;
    private SizeF cppt;
    /// <summary>
    /// bfpt is the visible region's offset inside bmpbf in buffer pixels, and bfrc is the rectangle
    /// copied from there to the form.
    /// </summary>
    private Size bfpt;
    private Rectangle bfrc;
    /// <summary>
    /// Centre of the view for each image in image pixels, restored when that image is shown again;
    /// imgmg keeps each image's magnification the same way.
    /// </summary>
    private SizeF[,] imgps = new SizeF[2, Module1.imgmax];
    private decimal[,] imgmg = new decimal[2, Module1.imgmax];
    private float dspmg;
    /// <summary>
    /// Decimal copy of dspmg, compared with numericUpDownMgnf.Value so that setting the control
    /// from code does not trigger a second redraw.
    /// </summary>
    private decimal dcmmg;
    private decimal dc02 = 0.02M, dc05 = 0.05M, dc10 = 0.1M, dc20 = 0.2M, dc40 = 0.4M;
    /// <summary>
    /// Two-element unmanaged blocks from Module1.alloc, freed in viewform_FormClosed. dspformimg
    /// uses clkpsd[0] and clkpsd[1] as the line's endpoints.
    /// </summary>
    private posint* clkps;
    private posflt* clkpsd;

    public viewform(MeshDisplay[,] d, int nm, Form cn) {
      bool r = false;
      try {
        InitializeComponent();
        dt = d;
        frmnm = nm;
        pfrm = cn;
        clkpsd = (posflt*)Module1.alloc((uint)(2 * sizeof(posflt)));
        clkps = (posint*)Module1.alloc((uint)(2 * sizeof(posint)));
        // Row length imgmax*3+1 leaves room for the i+1 reads that the shifting loops in combonew
        // make up to index imgmax*3.
        dtlst = new int[2, Module1.imgmax * 3 + 1];
        StartPosition = FormStartPosition.CenterParent;
        r = true;
      }
      finally {
        // If any step threw, the partly built form is disposed before the exception propagates.
        if (!r) {
          base.Dispose(true);
        }
      }
    }

    /// <summary>
    /// Managed state is released only when disposing is true. The unmanaged blocks and bmpbf are
    /// released in viewform_FormClosed instead.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        try {
          this.ReleaseResources();
        }
        finally {
          base.Dispose(true);
        }
      }
      else {
        base.Dispose(false);
      }
    }

    private void ReleaseResources() {
      dt = null;
      pfrm = null;
      if ((components != null)) {
        components.Dispose();
      }
    }

    /// <summary>
    /// Returns 1 when bmpbf was reallocated and 0 when it was kept or the window is minimized.
    /// wdsz, wdsp and wdrc are updated whenever the window is not minimized.
    /// </summary>
    public int checkwinsize(int c1) {
      int c = 0;
      if ((WindowState != FormWindowState.Minimized)) {
        this.wdsz = base.ClientSize;
        this.wdsp = this.wdsz - this.wdpt;
        this.wdrc = new Rectangle((Point)this.wdpt, this.wdsp);
        if (c1 == 1) {
          // The buffer is 8/5 of the client size and the rebuild threshold is 3/2 of it. For
          // example, a 500x380 client gives bfsz 800x608 and wdch 750x570.
          this.bfsz = new Size((this.wdsz.Width << 3) / 5, (this.wdsz.Height << 3) / 5);
          this.wdch = new Size((this.wdsz.Width * 3) / 2, (this.wdsz.Height * 3) / 2);
          this.twdsz = this.wdsz;
          c = 1;
        }
        else {
          // During a drag the buffer is rebuilt only once the client outgrows wdch, and then from
          // twdsz, which viewform_Resize advances only in steps larger than 63 pixels.
          if (!(this.wdch.Width >= this.wdsz.Width && this.wdch.Height >= this.wdsz.Height)) {
            this.bfsz = new Size((this.twdsz.Width << 3) / 5, (this.twdsz.Height << 3) / 5);
            this.wdch = new Size((this.twdsz.Width * 3) / 2, (this.twdsz.Height * 3) / 2);
            c = 1;
          }
          else return c;
        }
        if (bmpbf != null) bmpbf.Dispose();
        this.bmpbf = new Bitmap(this.bfsz.Width, this.bfsz.Height, PixelFormat.Format32bppRgb);
      }
      return c;
    }

    /// <summary>
    /// With ch 0, dppt is kept. With ch 1, dppt is recomputed from the stored centre imgps and the
    /// clamped result is stored back. With ch 2, dppt is recomputed but not stored, so the centre
    /// survives repeated drag steps.
    /// </summary>
    public void setimgsize(int ch) {
      float two = 2.0F;
      // Four buffer pixels are reserved. The region is floored to whole image pixels, then clipped
      // to the image, so a small image is buffered whole.
      SizeF bfsf = this.bfsz - new Size(4, 4);
      SizeF bfdv = Module1.sizediv(ref bfsf, ref dspmg);
      this.cporg = Module1.sizefloor(ref bfdv);
      if (dspimg.FloatWidth <= cporg.Width) cporg.Width = dspimg.FloatWidth;
      if (dspimg.FloatHeight <= cporg.Height) cporg.Height = dspimg.FloatHeight;
      bdrc = new RectangleF(new PointF(0.0F, 0.0F), Module1.sizemul(ref cporg, ref dspmg));
      SizeF wdsf = wdsp;
      SizeF wddv = Module1.sizediv(ref wdsf, ref dspmg);
      this.dporg = Module1.sizefloor(ref wddv);
      if (ch != 0) {
        SizeF dphf = Module1.sizediv(ref dporg, ref two);
        dppt = imgps[dq, dp] - Module1.sizefloor(ref dphf);
      }
      if (dspimg.FloatWidth <= dporg.Width) {
        dporg.Width = dspimg.FloatWidth;
        dppt.Width = 0;
        hScrollBar1.Enabled = false;
      }
      else {
        hScrollBar1.Enabled = true;
        float ttl, rng, lgc, smc;
        // ttl is the largest left offset. A WinForms scroll bar only reaches
        // Maximum-LargeChange+1, so Maximum is set to smc+ttl-1 to make ttl reachable. For
        // example, width 1000 with view 300 gives ttl 700, LargeChange 60 and Maximum 759.
        ttl = (float)(Math.Floor(dspimg.FloatWidth - dporg.Width));
        rng = dporg.Width / 5.0F; lgc = (float)(Math.Floor(rng));
        if (ttl < lgc) smc = ttl; else smc = lgc;
        hScrollBar1.LargeChange = (int)(smc);
        hScrollBar1.SmallChange = 1;
        hScrollBar1.Maximum = (int)(smc + ttl - 1.0F);
        hScrollBar1.Minimum = 0;
        // The clamp runs before Value is assigned, because an out-of-range Value makes the scroll
        // bar throw.
        if (dppt.Width > ttl)
          dppt.Width = ttl;
        else if (dppt.Width < 0) dppt.Width = 0;
        hScrollBar1.Value = (int)(dppt.Width);
      }
      if (dspimg.FloatHeight <= dporg.Height) {
        dporg.Height = dspimg.FloatHeight;
        dppt.Height = 0;
        vScrollBar1.Enabled = false;
      }
      else {
        vScrollBar1.Enabled = true;
        float ttl, rng, lgc, smc;
        ttl = (float)(Math.Floor(dspimg.FloatHeight - dporg.Height));
        rng = dporg.Height / 5.0F; lgc = (float)(Math.Floor(rng));
        if (ttl < lgc) smc = ttl; else smc = lgc;
        vScrollBar1.LargeChange = (int)(smc);
        vScrollBar1.SmallChange = 1;
        vScrollBar1.Maximum = (int)(smc + ttl - 1.0F);
        vScrollBar1.Minimum = 0;
        if (dppt.Height > ttl) {
          dppt.Height = ttl;
        }
        else if (dppt.Height < 0) dppt.Height = 0;
        vScrollBar1.Value = (int)(dppt.Height);
      }
      if (ch != 2) {
        SizeF dphf = Module1.sizediv(ref dporg, ref two);
        imgps[dq, dp] = dppt + Module1.sizefloor(ref dphf);
      }
      // Equals dporg.Height/1200.
      whlstp = dporg.Height / 120 / 10;
    }

    /// <summary>
    /// Re-clamps dppt against the existing scroll ranges without recomputing them, then stores the
    /// resulting centre.
    /// </summary>
    public void setimgpos() {
      float ttl;
      if (dspimg.FloatWidth <= dporg.Width) {
        dppt.Width = 0;
      }
      else {
        ttl = (float)(Math.Floor(dspimg.FloatWidth - dporg.Width));
        if (dppt.Width > ttl)
          dppt.Width = ttl;
        else if (dppt.Width < 0) dppt.Width = 0;
        hScrollBar1.Value = (int)(dppt.Width);
      }
      if (dspimg.FloatHeight <= dporg.Height) {
        dppt.Height = 0;
      }
      else {
        ttl = (float)(Math.Floor(dspimg.FloatHeight - dporg.Height));
        if (dppt.Height > ttl) {
          dppt.Height = ttl;
        }
        else if (dppt.Height < 0) dppt.Height = 0;
        vScrollBar1.Value = (int)(dppt.Height);
      }
      float two = 2.0F;
      SizeF dphf = Module1.sizediv(ref dporg, ref two);
      imgps[dq, dp] = dppt + Module1.sizefloor(ref dphf);
    }

    /// <summary>
    /// Returns 1 when cppt moved, meaning bmpbf must be repainted. c1 1 forces the move. Otherwise
    /// cppt moves only when the visible region sticks out of the buffered one on some side.
    /// </summary>
    public int setbufpos(int c1) {
      int c = 0;
      SizeF dfpt = dppt - cppt;
      SizeF dfrc = cppt + cporg - dppt - dporg;
      if (c1 == 1 || !(Module1.sizenonneg(ref dfpt) && Module1.sizenonneg(ref dfrc))) {
        float two = 2.0F;
        SizeF dfhf = cporg - dporg;
        SizeF dfdv = Module1.sizediv(ref dfhf, ref two);
        // Centres the buffered region on the view, then pushes it back inside the image. For
        // example, with cporg 500, dporg 300 and dppt 50, cppt becomes -50 and then 0.
        cppt = dppt - Module1.sizefloor(ref dfdv);
        if (cppt.Width < 0) {
          cppt.Width = 0;
        }
        else if ((cppt.Width + cporg.Width) > dspimg.FloatWidth) {
          cppt.Width = dspimg.FloatWidth - cporg.Width;
        }
        if (cppt.Height < 0) {
          cppt.Height = 0;
        }
        else if ((cppt.Height + cporg.Height) > dspimg.FloatHeight) {
          cppt.Height = dspimg.FloatHeight - cporg.Height;
        }
        c = 1;
      }
      SizeF bfdf = dppt - cppt;
      // Rounded so that bfrc lines up with buffer pixels.
      this.bfpt = Size.Round(Module1.sizemul(ref bfdf, ref dspmg));
      bfrc = new Rectangle((Point)this.bfpt, this.wdsp);
      return c;
    }

    /// <summary>
    /// With c1 1 the buffer is redrawn from the image, and c2 1 clears it first. Either way, the
    /// visible part is then copied to the form.
    /// </summary>
    public void dspformimg(int c1, int c2) {
      if (c1 == 1) {
        Graphics dg = Graphics.FromImage(bmpbf);
        if (c2 == 1) dg.Clear(Color.OldLace);
        dg.DrawImage(dspimg.img, bdrc, new RectangleF((PointF)(cppt), cporg), GraphicsUnit.Pixel);
        if (mosmd > 5) {
          Pen pen = new Pen(lnclr);
          // Endpoints are converted from image pixels to buffer pixels the same way as bdrc:
          // subtract cppt, then scale by dspmg.
          SizeF fdhdc = new SizeF(clkpsd[1].fx, clkpsd[1].fy) - cppt; PointF end = (PointF)Module1.sizemul(ref fdhdc, ref dspmg);
          fdhdc = new SizeF(clkpsd[0].fx, clkpsd[0].fy) - cppt; PointF start = (PointF)Module1.sizemul(ref fdhdc, ref dspmg);
          dg.DrawLine(pen, start, end);
          pen.Dispose();
        }
        dg.Dispose();
      }
      using (Graphics wg = this.CreateGraphics()) wg.DrawImage(bmpbf, wdrc, bfrc, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Acts only when (q,p) is the shown image, or when dt[1,0]'s entry is shown (dq 1, dp 0). With
    /// c 2 and (q,p) shown, the image reference is reloaded before the full redraw.
    /// </summary>
    public void redraweach(int q, int p, int c) {
      int f = 0;
      if (dq == q && dp == p)
        f = 2;
      else if (dq == 1 && dp == 0) f = 1;
      if (c == 2 && f == 2) {
        dspdt = dt[dq, dp];
        if (dtlst[0, 0] > 1)
          dspimg = dspdt.img;
        else
          dspimg = dspdt.Display;
      }
      else if (f <= 0) return;
      setimgsize(1);
      setbufpos(1);
      dspformimg(1, 1);
    }

    /// <summary>
    /// j stays 100 unless the shown image is affected; only j 0 at the end causes a reload and
    /// redraw. c 1 redraws, c 2 adds an entry and c 3 removes one.
    /// </summary>
    public void combonew(int q, int p, int c) {
      int j = 100, h = 100;
      if (c == 1) {
        if (dq == q && dp == p) {
          j = 0;
        }
        else if (dq == 1 && (dp == 0 || q == 1)) j = 0;
      }
      else if (c == 2) {
        // Writes at the last index writecombo reads. Images with q 0 get two entries, kinds 0 and
        // 2; images with q 1 get one entry of kind 1. The new image starts centred at
        // magnification 1.
        j = Module1.imgprsnm * 2 + Module1.dstprsnm;
        if (q != 1) {
          dtlst[0, j - 1] = q;
          dtlst[1, j - 1] = p;
          dtlst[0, j] = q + 2;
          dtlst[1, j] = p;
        }
        else {
          dtlst[0, j] = 1;
          dtlst[1, j] = p;
        }
        float hf = (dt[q, p].img.FloatHeight * 0.5f);
        float wf = (dt[q, p].img.FloatWidth * 0.5f);
        this.imgps[q, p] = new System.Drawing.SizeF(
        (float)(Math.Floor(wf)),
        (float)(Math.Floor(hf)));
        this.imgmg[q, p] = 1;
      }
      else if (c == 3) {
        // (q,p) must be in the list, because these searches have no upper bound. Later entries
        // then shift left by one.
        for (j = 0; !(dtlst[0, j] == q && dtlst[1, j] == p); j += 1) ;
        int i;
        for (i = j; i < Module1.imgmax * 3; i += 1) {
          dtlst[0, i] = dtlst[0, i + 1];
          dtlst[1, i] = dtlst[1, i + 1];
        }
        if (q == 0) {
          // A q 0 image also has a kind 2 entry, which is removed from the already shifted list.
          for (h = 0; !(dtlst[0, h] == 2 && dtlst[1, h] == p); h += 1) ;
          for (i = h; i < Module1.imgmax * 3; i += 1) {
            dtlst[0, i] = dtlst[0, i + 1];
            dtlst[1, i] = dtlst[1, i + 1];
          }
        }
        // If the removed entry was the shown one, the new entry 0 is shown with its stored
        // position and magnification.
        if (j == 0 || h == 0) {
          j = 0;
          dq = dtlst[0, 0] % 2;
          dp = dtlst[1, 0];
          float two = 2.0F;
          SizeF wdsf = wdsp;
          SizeF wddv = Module1.sizediv(ref wdsf, ref dspmg);
          SizeF wdhf = Module1.sizediv(ref wddv, ref two);
          dppt = imgps[dq, dp] - Module1.sizefloor(ref wdhf);
          dcmmg = imgmg[dq, dp];
          dspmg = (float)dcmmg;
          // The ValueChanged handler sees Value equal to dcmmg and returns, so no extra redraw
          // happens.
          numericUpDownMgnf.Value = dcmmg;
          if (this.dspmg < 0.5F)
            this.numericUpDownMgnf.Increment = this.dc02;
          else if (this.dspmg < 1) {
            this.numericUpDownMgnf.Increment = this.dc05;
          }
          else if (this.dspmg < 2) {
            this.numericUpDownMgnf.Increment = this.dc10;
          }
          else if (this.dspmg < 4) {
            this.numericUpDownMgnf.Increment = this.dc20;
          }
          else {
            this.numericUpDownMgnf.Increment = this.dc40;
          }
        }
      }
      if (j == 0) {
        dspdt = dt[dq, dp];
        if (dtlst[0, 0] > 1)
          dspimg = dspdt.img;
        else
          dspimg = dspdt.Display;
      }
      writecombo();
      if (j == 0) {
        setimgsize(1);
        setbufpos(1);
        dspformimg(1, 1);
      }
    }

    private void viewform_Load(object sender, EventArgs e) {
      dq = 1;
      dp = 0;
      Text = string.Format("imgmesh / No.{0,1} Image Only", Module1.winmax + frmnm + 1);
      // The view starts where the scroll bars end, and this must precede checkwinsize, which
      // derives wdsp from wdpt.
      wdpt.Width = vScrollBar1.Right;
      wdpt.Height = hScrollBar1.Bottom;
      checkwinsize(1);
      for (int q = 0; q < 2; q++) {
        for (int p = 0; p < Module1.imgmax; p++) {
          if (this.dt[q, p] != null) {
            float hf = (dt[q, p].img.FloatHeight * 0.5f);
            float wf = (dt[q, p].img.FloatWidth * 0.5f);
            this.imgps[q, p] = new System.Drawing.SizeF(
            (float)(Math.Floor(wf)),
            (float)(Math.Floor(hf)));
            this.imgmg[q, p] = 1;
          }
        }
      }
      // The designer default is 1.000, within the control's range of 0.100 to 9.80.
      this.dcmmg = numericUpDownMgnf.Value;
      this.dspmg = (float)this.dcmmg;
      imgmg[this.dq, this.dp] = this.dcmmg;
      // Builds the list in this order: dt[1,0] shown first, then kind 0 for each dt[0,i], kind 1
      // for dt[1,i] with i of 1 or more, then (3,0), then kind 2 for each dt[0,i]. writecombo
      // expects imgprsnm*2+dstprsnm+1 entries.
      this.dtlst[0, 0] = 1;
      this.dtlst[1, 0] = 0;
      int j = 1;
      for (int i = 0; i < Module1.imgmax; i++) {
        if (this.dt[0, i] != null) {
          this.dtlst[0, j] = 0;
          this.dtlst[1, j] = i;
          j += 1;
        }
      }
      for (int i = 1; i < Module1.imgmax; i++) {
        if (this.dt[1, i] != null) {
          this.dtlst[0, j] = 1;
          this.dtlst[1, j] = i;
          j += 1;
        }
      }
      this.dtlst[0, j] = 3;
      this.dtlst[1, j] = 0;
      j += 1;
      for (int i = 0; i < Module1.imgmax; i++) {
        if (this.dt[0, i] != null) {
          this.dtlst[0, j] = 2;
          this.dtlst[1, j] = i;
          j += 1;
        }
      }
      this.dspdt = this.dt[dq, dp];
      this.dspimg = this.dspdt.Display;
      setimgsize(1);
      setbufpos(1);
      dspformimg(1, 1);
      this.wdszch = 0;
      // Resets the selection to 0, which comboBoxImg_SelectedIndexChanged ignores.
      writecombo();
      comboBoxCoordfix.Items.Clear();
      comboBoxCoordfix.BeginUpdate();
      comboBoxCoordfix.Items.Add("Prev.Coord.");
      comboBoxCoordfix.Items.Add("Pixel Coord.");
      comboBoxCoordfix.Items.Add("Mesh Coord.");
      comboBoxCoordfix.EndUpdate();
      comboBoxCoordfix.SelectedIndex = 0;
      this.labelCoord.Text = string.Format("({0,5},{1,5})", 0.0, 0.0);
      this.labelCodef.Text = "";
      this.labelCogrd.Text = "";
      this.labelCoHue.Text = "";
    }

    /// <summary>
    /// pfrm must be a maincontroll, or the cast throws.
    /// </summary>
    private void viewform_FormClosed(object sender, FormClosedEventArgs e) {
      Module1.free(clkpsd);
      Module1.free(clkps);
      dtlst = null;
      if (this.bmpbf != null) this.bmpbf.Dispose();
      ((maincontroll)pfrm).deleteview(frmnm);
    }

    private void viewform_Paint(object sender, PaintEventArgs e) {
      if (bmpbf != null) {
        // Repaints the buffer only if the view left it, without clearing it.
        dspformimg(setbufpos(0), 0);
      }
    }

    private void viewform_ResizeBegin(object sender, EventArgs e) {
      wdszch = 4;
    }

    private void viewform_ResizeEnd(object sender, EventArgs e) {
      checkwinsize(1);
      setimgsize(1);
      setbufpos(1);
      wdszch = 0;
      dspformimg(1, 1);
    }

    /// <summary>
    /// A drag redraws only after a jump of more than 31 pixels from wdsz. Growth past twdsz by more
    /// than 63 pixels adds 100 and may rebuild the buffer. A non-drag change rebuilds everything.
    /// </summary>
    private void viewform_Resize(object sender, EventArgs e) {
      if (dspimg == null) return;     // the layout's own resize, before Load
      int i = 0, j;
      Size wdt = base.ClientSize;
      if ((wdsz != wdt)) {
        if (wdszch == 4) {
          // For example, dragging from 500 to 570 wide sets twdsz to 570 but keeps the 800-wide
          // buffer, since wdch 750 is still larger. Going on to 760 rebuilds it at 1216.
          if (wdt.Width - twdsz.Width > 63) {
            i = 100;
            twdsz.Width = wdt.Width;
          }
          else if (Math.Abs(wdsz.Width - wdt.Width) > 31) {
            i = 1;
          }
          if (wdt.Height - twdsz.Height > 63) {
            i += 100;
            twdsz.Height = wdt.Height;
          }
          else if (Math.Abs(wdsz.Height - wdt.Height) > 31) {
            i += 1;
          }
          if (i > 99) {
            j = checkwinsize(0);
            setimgsize(2);
            dspformimg(setbufpos(j), j);
          }
          else if (i > 0) {
            this.wdsz = wdt;
            this.wdsp = this.wdsz - this.wdpt;
            this.wdrc = new Rectangle((Point)this.wdpt, this.wdsp);
            setimgsize(2);
            dspformimg(setbufpos(0), 0);
          }
        }
        else if ((WindowState != FormWindowState.Minimized)) {
          checkwinsize(1);
          setimgsize(1);
          setbufpos(1);
          dspformimg(1, 1);
        }
      }
    }

    /// <summary>
    /// Stores the new magnification for the shown image and picks a step: 0.02 below 0.5, 0.05
    /// below 1, 0.1 below 2, 0.2 below 4 and 0.4 otherwise. setimgsize(1) then zooms around the
    /// stored centre.
    /// </summary>
    private void numericUpDownMgnf_ValueChanged(object sender, EventArgs e) {
      decimal val = numericUpDownMgnf.Value;
      if (!(val == dcmmg)) {
        dcmmg = val;
        dspmg = (float)val;
        imgmg[dq, dp] = dcmmg;
        if (this.dspmg < 0.5F)
          this.numericUpDownMgnf.Increment = this.dc02;
        else if (this.dspmg < 1) {
          this.numericUpDownMgnf.Increment = this.dc05;
        }
        else if (this.dspmg < 2) {
          this.numericUpDownMgnf.Increment = this.dc10;
        }
        else if (this.dspmg < 4) {
          this.numericUpDownMgnf.Increment = this.dc20;
        }
        else {
          this.numericUpDownMgnf.Increment = this.dc40;
        }
        setimgsize(1);
        setbufpos(1);
        dspformimg(1, 1);
      }
    }

    /// <summary>
    /// Moves the view, updates the stored centre, and repaints the buffer only if the view left it.
    /// </summary>
    private void hScrollBar1_Scroll(object sender, ScrollEventArgs e) {
      if (e.OldValue != e.NewValue) {
        this.dppt.Width = e.NewValue;
        float two = 2.0F;
        SizeF dphf = Module1.sizediv(ref dporg, ref two);
        this.imgps[dq, dp] = this.dppt + Module1.sizefloor(ref dphf);
        dspformimg(setbufpos(0), 0);
      }
    }

    private void vScrollBar1_Scroll(object sender, ScrollEventArgs e) {
      if (e.OldValue != e.NewValue) {
        this.dppt.Height = e.NewValue;
        float two = 2.0F;
        SizeF dphf = Module1.sizediv(ref dporg, ref two);
        this.imgps[dq, dp] = this.dppt + Module1.sizefloor(ref dphf);
        dspformimg(setbufpos(0), 0);
      }
    }

    /// <summary>
    /// Rebuilds comboBoxImg from entries 0 through imgprsnm*2+dstprsnm, so index i in the combo is
    /// index i in dtlst.
    /// </summary>
    public void writecombo() {
      int j;
      string s = null;
      comboBoxImg.Items.Clear();
      comboBoxImg.BeginUpdate();
      j = 0;
      do {
        if (dtlst[0, j] == 0) {
          s = dt[0, dtlst[1, j]].imdname;
        }
        else if (dtlst[0, j] == 1) {
          s = dt[1, dtlst[1, j]].imdname;
        }
        else if (dtlst[0, j] == 2) {
          s = dt[0, dtlst[1, j]].imgname;
        }
        else if (dtlst[0, j] == 3) {
          s = dt[1, dtlst[1, j]].imgname;
        }
        comboBoxImg.Items.Add(s);
        j += 1;
      } while (j <= Module1.imgprsnm * 2 + Module1.dstprsnm);
      comboBoxImg.EndUpdate();
      // This raises SelectedIndexChanged with 0, which is ignored.
      comboBoxImg.SelectedIndex = 0;
    }

    /// <summary>
    /// Shows entry ch and moves it to the front. Before that, it turns off the line (mosmd back to
    /// 4) and saves the current centre.
    /// </summary>
    private void switchimg(int ch) {
      if (mosmd > 4) {
        mosmd = 4;
      }
      int j;
      float two = 2.0F;
      SizeF hfsm = dppt + Module1.sizediv(ref dporg, ref two);
      imgps[dq, dp] = Module1.sizefloor(ref hfsm);
      dq = dtlst[0, ch];
      dp = dtlst[1, ch];
      j = ch;
      // Shifts entries 0 to ch-1 down by one. For example, [A,B,C] with ch 2 becomes [C,A,B].
      if (ch > 0) {
        int u;
        do {
          u = j - 1;
          dtlst[0, j] = dtlst[0, u];
          dtlst[1, j] = dtlst[1, u];
          j = u;
        } while (j > 0);
        dtlst[0, 0] = dq;
        dtlst[1, 0] = dp;
      }
      // Kinds 2 and 3 map to q 0 and 1 and show the raw img.
      if (dq > 1) {
        dq = dq % 2;
        dspdt = dt[dq, dp];
        dspimg = dspdt.img;
      }
      else {
        dspdt = dt[dq, dp];
        dspimg = dspdt.Display;
      }
      writecombo();
      switchcoordinate();
      SizeF wdsf = wdsp;
      SizeF wddv = Module1.sizediv(ref wdsf, ref dspmg);
      SizeF wdhf = Module1.sizediv(ref wddv, ref two);
      dppt = imgps[dq, dp] - Module1.sizefloor(ref wdhf);
      dcmmg = imgmg[dq, dp];
      dspmg = (float)dcmmg;
      // Here dcmmg already equals the new value, so ValueChanged returns without redrawing, and
      // the final setimgsize(1) positions the view.
      numericUpDownMgnf.Value = dcmmg;
      if (this.dspmg < 0.5F)
        this.numericUpDownMgnf.Increment = this.dc02;
      else if (this.dspmg < 1) {
        this.numericUpDownMgnf.Increment = this.dc05;
      }
      else if (this.dspmg < 2) {
        this.numericUpDownMgnf.Increment = this.dc10;
      }
      else if (this.dspmg < 4) {
        this.numericUpDownMgnf.Increment = this.dc20;
      }
      else {
        this.numericUpDownMgnf.Increment = this.dc40;
      }
      this.labelCoord.Text = "";
      setimgsize(1);
      setbufpos(1);
      dspformimg(1, 1);
    }

    private void comboBoxImg_SelectedIndexChanged(object sender, EventArgs e) {
      int i = this.comboBoxImg.SelectedIndex;
      // Index 0 is the shown image and also the index writecombo resets to, so selecting it does
      // nothing.
      if (i > 0) {
        switchimg(i);
      }
    }

    private void buttonSwitchImg_Click(object sender, EventArgs e) {
      switchimg(1);
    }

    private void buttonSwitch3rd_Click(object sender, EventArgs e) {
      switchimg(2);
    }

    /// <summary>
    /// Switches to dt[1,0]'s Display entry if it is not already shown. The entry must be present.
    /// </summary>
    private void buttonSwitchDst_Click(object sender, EventArgs e) {
      int k = 0;
      while (!(dtlst[0, k] == 1 && dtlst[1, k] == 0)) {
        k++;
      }
      if (k > 0) {
        switchimg(k);
      }
    }

    /// <summary>
    /// Cycles through eight colours, wrapping from 7 to 0, and repaints the buffer so the line
    /// takes the new colour.
    /// </summary>
    private void buttonMCL_Click(object sender, EventArgs e) {
      lnclrnm++;
      if (lnclrnm > 7) {
        lnclrnm = 0;
      }
      switch (lnclrnm) {
      case 0:
        lnclr = Color.Black;
        break;
      case 1:
        lnclr = Color.Blue;
        break;
      case 2:
        lnclr = Color.Lime;
        break;
      case 3:
        lnclr = Color.Cyan;
        break;
      case 4:
        lnclr = Color.Red;
        break;
      case 5:
        lnclr = Color.Magenta;
        break;
      case 6:
        lnclr = Color.Yellow;
        break;
      case 7:
        lnclr = Color.White;
        break;
      }
      setbufpos(1);
      dspformimg(1, 1);
    }
  }
}
