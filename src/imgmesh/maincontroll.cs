/*
 * Keeps a two-bank grid of MeshDisplay entries that it shares with up to winmax editor windows
 * (mainform) and viewer windows (viewform), and draws a thumbnail of every grid slot into an
 * off-screen bitmap shown below six buttons. On load it sizes the thumbnail cells from the client
 * area, builds a source entry and a destination entry, runs transfrmca and transfrma, draws all
 * thumbnails and opens editor 0. The buttons open a window slot or bring it forward, and
 * deletemain and deleteview empty a slot and reset its button colour. changeimage and
 * redrawothersm pass one slot's change to the other open windows, and the mask width, antialias
 * and thin-diffusion setters store a value, rerun transfrma and copy the value to every other open
 * editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh {
    public partial class maincontroll : System.Windows.Forms.Form {
        /// <summary>
        /// Editor windows indexed by the slot number given to addmain; null means the slot has no
        /// window, and addmain uses that to decide whether to create one.
        /// </summary>
        private mainform[] mflst;
        private viewform[] vflst;
        /// <summary>
        /// First index is the bank (0 is drawn as "src", 1 as "back" or "ref"), second the image
        /// index below imgmax. The same array object is handed to every child form.
        /// </summary>
        private MeshDisplay[,] dt;  /* data container */
        /// <summary>
        /// Thumbnail surface: imgmax cells across and two rows down. dspimage draws into it and
        /// Paint copies it to the screen.
        /// </summary>
        private Bitmap bmpbf;
        /// <summary>
        /// Made from clroff in Load, so thumbnail cells are cleared to the form's own background
        /// colour.
        /// </summary>
        private Brush bclroff;
        private Color clron, clroff;
        /* window */
        private Rectangle wnrc;
        /// <summary>
        /// Height-to-width ratio of a cell's picture area (cell height minus the caption strip chy,
        /// over cell width). dspimage compares each image's ratio with it.
        /// </summary>
        private float wnrt;
        /// <summary>
        /// mskwd is read by GetMaskWidthValue and replaced by maskwidth.
        /// </summary>
        private float thrshd, mskwd, thindifst;
        /// <summary>
        /// wnwd and wnht are the size of one thumbnail cell, wnpx and wnpy the bitmap's origin on
        /// the form, and chy the caption height above each picture.
        /// </summary>
        private int wnwd, wnht, wnpx, wnpy, chy, thstp;
        byte antialiasch;
        byte thindiffusionch;
        private System.Windows.Forms.Button buttonWin0;
        private System.Windows.Forms.Button buttonWin1;
        private System.Windows.Forms.Button buttonWin2;
        private System.Windows.Forms.Button buttonWin3;
        private System.Windows.Forms.Button buttonWin4;
        private System.Windows.Forms.Button buttonWin5;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Only allocates the arrays and sets the defaults; windows, colours and bitmap are created
        /// later in Load.
        /// </summary>
        public maincontroll() {

            mflst = new mainform[Module1.winmax];
            vflst = new viewform[Module1.winmax];
            dt = new MeshDisplay[2, Module1.imgmax];
            thrshd = 1.00003f;
            mskwd = 2.0f;
            thindifst = 0.35f;
            thstp = 6;
            antialiasch = 0;
            thindiffusionch = 1;

            InitializeComponent();
        }
        /// <summary>
        /// The try/finally makes base.Dispose run even if releaseresources throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try {
                    releaseresources();
                }
                finally {
                    base.Dispose(disposing);
                }
            } else base.Dispose(disposing);
        }
        private void releaseresources()
        {
            if (bmpbf != null) bmpbf.Dispose();
            dt = null;
            if (components != null) components.Dispose();

        }
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(maincontroll));
            buttonWin0 = new System.Windows.Forms.Button();
            buttonWin1 = new System.Windows.Forms.Button();
            buttonWin2 = new System.Windows.Forms.Button();
            buttonWin3 = new System.Windows.Forms.Button();
            buttonWin4 = new System.Windows.Forms.Button();
            buttonWin5 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonWin0
            // 
            this.buttonWin0.Location = new System.Drawing.Point(4, 2);
            this.buttonWin0.Name = "buttonWin0";
            this.buttonWin0.Size = new System.Drawing.Size(100, 28);
            this.buttonWin0.TabIndex = 0;
            this.buttonWin0.Text = "No.1 with Mesh";
            this.buttonWin0.UseVisualStyleBackColor = true;
            this.buttonWin0.Click += new System.EventHandler(this.buttonWin0_Click);
            // 
            // buttonWin1
            // 
            this.buttonWin1.Location = new System.Drawing.Point(110, 2);
            this.buttonWin1.Name = "buttonWin1";
            this.buttonWin1.Size = new System.Drawing.Size(100, 28);
            this.buttonWin1.TabIndex = 1;
            this.buttonWin1.Text = "No.2 with Mesh";
            this.buttonWin1.UseVisualStyleBackColor = true;
            this.buttonWin1.Click += new System.EventHandler(this.buttonWin1_Click);
            // 
            // buttonWin2
            // 
            this.buttonWin2.Location = new System.Drawing.Point(216, 2);
            this.buttonWin2.Name = "buttonWin2";
            this.buttonWin2.Size = new System.Drawing.Size(100, 28);
            this.buttonWin2.TabIndex = 2;
            this.buttonWin2.Text = "No.3 with Mesh";
            this.buttonWin2.UseVisualStyleBackColor = true;
            this.buttonWin2.Click += new System.EventHandler(this.buttonWin2_Click);
            // 
            // buttonWin3
            // 
            this.buttonWin3.Location = new System.Drawing.Point(4, 34);
            this.buttonWin3.Name = "buttonWin3";
            this.buttonWin3.Size = new System.Drawing.Size(100, 28);
            this.buttonWin3.TabIndex = 3;
            this.buttonWin3.Text = "No.4 Image Only";
            this.buttonWin3.UseVisualStyleBackColor = true;
            this.buttonWin3.Click += new System.EventHandler(this.buttonWin3_Click);
            // 
            // buttonWin4
            // 
            this.buttonWin4.Location = new System.Drawing.Point(110, 34);
            this.buttonWin4.Name = "buttonWin4";
            this.buttonWin4.Size = new System.Drawing.Size(100, 28);
            this.buttonWin4.TabIndex = 4;
            this.buttonWin4.Text = "No.5 Image Only";
            this.buttonWin4.UseVisualStyleBackColor = true;
            this.buttonWin4.Click += new System.EventHandler(this.buttonWin4_Click);
            // 
            // buttonWin5
            // 
            this.buttonWin5.Location = new System.Drawing.Point(216, 36);
            this.buttonWin5.Name = "buttonWin5";
            this.buttonWin5.Size = new System.Drawing.Size(100, 28);
            this.buttonWin5.TabIndex = 5;
            this.buttonWin5.Text = "No.6 Image Only";
            this.buttonWin5.UseVisualStyleBackColor = true;
            this.buttonWin5.Click += new System.EventHandler(this.buttonWin5_Click);
            // 
            // maincontroll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 261);
            this.Controls.Add(this.buttonWin5);
            this.Controls.Add(this.buttonWin4);
            this.Controls.Add(this.buttonWin3);
            this.Controls.Add(this.buttonWin2);
            this.Controls.Add(this.buttonWin1);
            this.Controls.Add(this.buttonWin0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "maincontroll";
            this.Text = "imgmesh/Main Control";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.maincontroll_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.maincontroll_FormClosed);
            this.Load += new System.EventHandler(this.maincontroll_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.maincontroll_Paint);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// An empty slot gets a new editor, and only slots 0 to 2 have a button to light up. An
        /// existing editor is restored if minimised and then activated, so the slot never holds two
        /// windows.
        /// </summary>
        private void addmain(int nm)
        {
            if (mflst[nm] == null)
            {
                mflst[nm] = new mainform(dt, nm, this);
                mflst[nm].Show();
                if (nm == 0) buttonWin0.BackColor = clron;
                else if (nm == 1) buttonWin1.BackColor = clron;
                else if (nm == 2) buttonWin2.BackColor = clron;
            }
            else
            {
                if (mflst[nm].WindowState == FormWindowState.Minimized) mflst[nm].WindowState = FormWindowState.Normal;
                mflst[nm].Activate();
            }
        }
        /// <summary>
        /// Same open-or-raise rule as addmain, for viewer slots and buttons 3 to 5.
        /// </summary>
        private void addview(int nm)
        {
            if (vflst[nm] == null)
            {
                vflst[nm] = new viewform(dt, nm, this);
                vflst[nm].Show();
                if (nm == 0) buttonWin3.BackColor = clron;
                else if (nm == 1) buttonWin4.BackColor = clron;
                else if (nm == 2) buttonWin5.BackColor = clron;
            }
            else
            {
                if (vflst[nm].WindowState == FormWindowState.Minimized) vflst[nm].WindowState = FormWindowState.Normal;
                vflst[nm].Activate();
            }

        }


        /// <summary>
        /// Returns a 640x480 buffer filled with clr. Only ch 0 draws the caption text and sets the
        /// name fields; img2hsv runs in both cases.
        /// </summary>
        private ImageBuffer makeinitialimage(Color clr, int ch)
        {
            ImageBuffer im = new ImageBuffer(640, 480, clr);
            if (ch == 0) {
                SolidBrush br, bw;
                Font font;
                Graphics gr = Graphics.FromImage(im.img);
                im.name = "initial.png";
                im.safe = "initial.png";
                im.tmp = 0;
                font = new Font("Georgia", 64);
                br = new SolidBrush(Color.DarkOrange);
                try
                {
                    gr.DrawString("imgmesh", font, br, 128, 120);
                }
                finally
                {
                    br.Dispose();
                }
                bw = new SolidBrush(Color.SlateBlue);
                try
                {
                    gr.DrawString("test image", font, bw, 114, 240);
                }
                finally
                {
                    bw.Dispose();
                }
                gr.Dispose(); font.Dispose();
            }
            im.img2hsv();

            return im;
        }

        /// <summary>
        /// Builds the layout and the first data. clron and clroff must be set before addmain, which
        /// colours a button.
        /// </summary>
        private void maincontroll_Load(object sender, System.EventArgs e) {

            int i;
            int wdchw, wdchh;


            clron = Color.Aquamarine; clroff = this.BackColor;
            bclroff = new SolidBrush(clroff);
            wnpx = 2; wnpy = buttonWin5.Bottom + 2;  chy = 20;
            // At the designer client size 324x261, with buttonWin5.Bottom at 64, wnpy is 66, wnwd
            // is 320 and wnht is 193.
            wnwd = this.ClientSize.Width - (wnpx << 1);
            wnht = this.ClientSize.Height - wnpy - wnpx;
            // wnwd becomes the cell width, and wnht is halved for the two bank rows; 193/2 gives
            // 96.
            wnwd /= Module1.imgmax; wdchh = wnht / 2; wnht = wdchh;
            wdchw = wnwd;
            // For example, if imgmax were 4 the cell is 80x96, and wnrt is (96-20)/80 = 0.95.
            wnrt = (float)(wdchh - chy) / (float)wdchw;
            bmpbf = new Bitmap(wdchw * Module1.imgmax, wdchh * 2, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            wnrc = new Rectangle(wnpx, wnpy, bmpbf.Width, bmpbf.Height);
            for (i = 0; i < Module1.winmax; i++)
            {
                mflst[i] = null; vflst[i] = null;
            }

            // Bank 0, index 0 gets the captioned test image as the first source.
            dt[0, 0] = new MeshDisplay(makeinitialimage(Color.LawnGreen, 0), Module1.gmshx, Module1.gmshy, 0);
            dt[0, 0].Mesh.MeshData.name = "mesh.msh";
            dt[0, 0].Mesh.MeshData.comm = "(Initial image)";
            dt[0, 0].imgname = "[src0/org]" + dt[0, 0].img.safe;
            dt[0, 0].imdname = "[src0/clr]" + dt[0, 0].Display.safe;
            Module1.imgprsnm++;

            dt[1, 0] = new MeshDisplay(makeinitialimage(Color.Aquamarine, 1), Module1.gmshx, Module1.gmshy, 1);
            dt[1, 0].Mesh.MeshData.comm = "(Destination)";
            dt[1, 0].imgname = "[Backgrnd]" + dt[1, 0].img.safe;
            dt[1, 0].imdname = "[Compsite]" + dt[1, 0].Display.safe;
            Module1.dstprsnm++;
            // The transforms run after both entries exist. Thumbnails are then drawn without
            // invalidating, and editor 0 opens last, so it receives a filled dt.
            transfrmca(dt[0, 0]);
            transfrma();
            dspimageall(0);
            addmain(0);
        }
        private void maincontroll_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {

            int i;

            mainform fm;
            viewform vi;

            // Answering No cancels the whole close and leaves every child window open.
            if (MessageBox.Show(this, "Are you sure that you would dispose of all images?", "Closing", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }

            // Every open editor and viewer is closed before this form finishes closing.
            for (i = 0; i < Module1.winmax; i++)
            {
                fm = mflst[i];
                if (fm != null) fm.Close();
                vi = vflst[i];
                if (vi != null) vi.Close();
            }
        }
        private void maincontroll_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) {

            if (bmpbf != null) bmpbf.Dispose(); dt = null;

        }

        /// <summary>
        /// Copies the whole thumbnail bitmap 1:1 into wnrc; no drawing of images happens here.
        /// </summary>
        private void maincontroll_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {

            e.Graphics.DrawImage(bmpbf, wnrc, 0, 0, bmpbf.Width, bmpbf.Height, GraphicsUnit.Pixel);


        }
        private void buttonWin0_Click(object sender, System.EventArgs e) {

            addmain(0);

        }

        private void buttonWin1_Click(object sender, System.EventArgs e) {

            addmain(1);
        }

        private void buttonWin2_Click(object sender, System.EventArgs e) {

            addmain(2);
        }

        private void buttonWin3_Click(object sender, System.EventArgs e) {

            addview(0);
        }

        private void buttonWin4_Click(object sender, System.EventArgs e) {

            addview(1);
        }

        private void buttonWin5_Click(object sender, System.EventArgs e) {

            addview(2);
        }
        /// <summary>
        /// Always clears the cell first, so an empty slot shows as blank background.
        /// </summary>
        private void dspimage(int q, int p, int ch) {
            /**
             * q..bank, p..image index, ch..refresh now
            **/

            int wdchw, wdchh;
            float rt;
            SolidBrush br;
            Font font;
            Rectangle rc, rb;
            string s;
            double d;

            Graphics gr = Graphics.FromImage(bmpbf);
            wdchh = wnht; wdchw = wnwd;
            rb = new Rectangle(wdchw * p, wdchh * q, wdchw, wdchh);
            gr.FillRectangle(bclroff, rb);
            if (dt[q, p] != null) {
                d = dt[q, p].img.FloatHeight;
                rt = (float)(d / dt[q, p].img.FloatWidth);
                // The picture is fitted to the cell keeping its aspect. With an 80x96 cell and
                // wnrt 0.95, a 640x480 image (rt 0.75) is drawn 80x60, and a 480x640 image (rt
                // 1.33) is drawn 57x76.
                if (wnrt > rt) {
                    wdchw = wnwd;
                    wdchh = (int)((float)wdchw * rt);
                }
                else {
                    wdchh = wnht - chy; wdchw = (int)((float)wdchh / rt);
                }
                // The picture sits at the cell's left edge, just below the chy caption strip.
                rc = new Rectangle(wnwd * p, wnht * q + chy, wdchw, wdchh);
                gr.DrawImage(dt[q, p].img.img, rc, 0, 0, dt[q, p].img.Width, dt[q, p].img.Height, GraphicsUnit.Pixel);
                font = new Font("Arial", 11);
                br = new SolidBrush(Color.Black);
                // Captions read src0, src1 and so on for bank 0; in bank 1, index 0 is "back" and
                // the others are ref1, ref2 and so on.
                if (q == 0) s = string.Format("src{0,1}", p);
                else if (p == 0) s = "back"; else s = string.Format("ref{0,1}", p);
                gr.DrawString(s, font, br, wnwd * p, wnht * q);
                font.Dispose(); br.Dispose();
            }
            gr.Dispose();
            if (ch > 0) Invalidate();
        }
        /// <summary>
        /// Unlike dspimage, only ch equal to 1 invalidates the form here.
        /// </summary>
        public void dspimageall(int ch) {
            /* ch==0 no refresh */

            int h;

            for (h = 0; h < Module1.imgmax; h++) {
                dspimage(0, h, 0);
                dspimage(1, h, 0);
            }
            if (ch == 1) Invalidate();
        }

        /// <summary>
        /// Resets the button, disposes the editor and nulls the slot, so the next addmain creates a
        /// new window.
        /// </summary>
        public void deletemain(int nm) {

            mainform main;

            if (nm == 0) buttonWin0.BackColor = clroff;
            else if (nm == 1) buttonWin1.BackColor = clroff;
            else if (nm == 2) buttonWin2.BackColor = clroff;
            this.CreateGraphics().Dispose();
            main = mflst[nm];
            if (main != null) main.Dispose();
            mflst[nm] = null;
        }
        public void deleteview(int nm)
        {
            viewform view;

            if (nm == 0) buttonWin3.BackColor = clroff;
            else if (nm == 1) buttonWin4.BackColor = clroff;
            else if (nm == 2) buttonWin5.BackColor = clroff;
            view = vflst[nm];
            if (view != null) view.Dispose();
            vflst[nm] = null;
        }

        /// <summary>
        /// Redraws the thumbnail at once, then calls combonew on every editor but the caller nm and
        /// on all viewers, including viewer nm.
        /// </summary>
        public void changeimage(int q, int p, int nm, int ch) {

            mainform mf; viewform vi;
            int mh;

            dspimage(q, p, 1);
            for (mh = 0; mh < Module1.winmax; mh++) {
                if (mh != nm) {
                    mf = mflst[mh];
                    if (mf != null) mf.combonew(q, p, ch);
                }
                vi = vflst[mh];
                if (vi != null) vi.combonew(q, p, ch);
            }
        }
        /// <summary>
        /// Same fan-out as changeimage, calling redraweach, but leaves the thumbnail alone.
        /// </summary>
        public void redrawothersm(int nm, int q, int p, int ch)
        {
            /* q..bank, p..image index, ch..refresh now */

            mainform mf; viewform vi;
            int mh;

            for (mh = 0; mh < Module1.winmax; mh++)
            {
                if (mh != nm)
                {
                    mf = mflst[mh];
                    if (mf != null) mf.redraweach(q, p, ch);
                }
                vi = vflst[mh];
                if (vi != null) vi.redraweach(q, p, ch);
            }
        }
        public int GetMaskWidthValue() {
            return (int)Module1.roundf(mskwd);
        }
        /// <summary>
        /// Each other editor gets SetMaskWidth with 0 as the second argument; the caller nm is
        /// skipped.
        /// </summary>
        public void maskwidth(int c, int nm) {
            mainform mf;
            int i;

            mskwd = (float)c;  transfrma();
            for (i = 0; i < Module1.winmax; i++) {
                if (i != nm) {
                    mf = mflst[i];
                    if (mf != null) mf.SetMaskWidth(c, 0);
                }
            }
        }

        public byte antialch() {
            return antialiasch;
        }
        /// <summary>
        /// Same store, transfrma and propagate pattern as maskwidth, for the antialias flag.
        /// </summary>
        public void antialset(int c, int nm) {

            mainform mf;
            int i;

            antialiasch = (byte)c; transfrma();
            for (i = 0; i < Module1.winmax; i++) {
                if (i != nm) {
                    mf = mflst[i];
                    if (mf != null) mf.antialset(c, 0);
                }
            }



        }
        public byte thindifch() {
            return thindiffusionch;
        }
        /// <summary>
        /// Same pattern again, for the thin-diffusion flag.
        /// </summary>
        public void thindifset(int c, int nm) {

            mainform mf;
            int i;

            thindiffusionch = (byte)c; transfrma();
            for (i = 0; i < Module1.winmax; i++) {
                if (i != nm) {
                    mf = mflst[i];
                    if (mf != null) mf.thindifset(c, 0);
                }
            }

        }
    }

}
