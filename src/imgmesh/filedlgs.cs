/*
 * Windows Forms dialog for choosing a source image and previewing it with margin or size settings,
 * rotation and mirroring, margin colour and mesh display options. The source can be a blank
 * temporary buffer or an image picked from a list of displays. Each selection handler sets timg
 * and the cdtn source code, rebuilds the margin controls through labelsetting, then calls dspimg
 * and drawimg to render bmpbf onto the form. The evtstp counter mutes the text, combo and checkbox
 * handlers while code itself is changing controls. It starts at 1, so those handlers do nothing
 * until it is brought back to 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace imgmesh
{
    public partial class filedlgs : Form
    {
        /// <summary>
        /// Stays 2 from construction unless Cancel sets it to 1, so the caller can tell a cancelled
        /// dialog from any other close.
        /// </summary>
        public int CancelResult;
        public int Left, Right, Up, Down;
        int psx0, psy0, wdx0, wdy0;
        int chy0, chx0, chy1;
        /// <summary>
        /// A counter, not a flag: each handler that edits controls adds 1 and later subtracts 1, so
        /// nested updates keep it above 0 until the outermost one finishes.
        /// </summary>
        int evtstp;     //event stop :Textchanged main func is not operated in this period 
        int flmode = 0;
        /// <summary>
        /// Orientation state 0..7: Rotate steps 0→1→2→3→0 and, in the mirrored half, 4→7→6→5→4;
        /// Mirror adds 4 modulo 8.
        /// </summary>
        int mrrt;
        /// <summary>
        /// Where timg came from: 1 is a buffer made by Temporary, 2 is a list image, 4 is the
        /// current image and 5 is a list display; only values below 2 mean the dialog owns and may
        /// dispose timg.
        /// </summary>
        int cdtn;
        MeshDisplay dm;
        MeshDisplay[,] dt;
        /// <summary>
        /// Two rows per list entry: row 0 selects the first index into dt (taken modulo 2), row 1
        /// the second.
        /// </summary>
        int[,] dtlst;
        /// <summary>
        /// Margin colour shown on buttonBGC, and the fill colour for new temporary buffers.
        /// </summary>
        Color tmpclr;

        ImageBuffer timg;
        MeshData dmsh, tmsh, fmsh;
        ColorPalette mclr;
        Bitmap bmpbf = null;

        private TextBox textBoxName;
        private TextBox textBoxCom1;
        private TextBox textBoxCom2;
        private Label labelName;
        private Label labelCom1;
        private Label labelCom2;
        private Button buttonOk;
        private Button buttonCncl;
        private Button buttonRffl;

        private TextBox textBoxMX1;
        private TextBox textBoxMX2;
        private TextBox textBoxMY1;
        private TextBox textBoxMY2;


        private Label labelMGN;
        private Label labelMX1;
        private Label labelMX2;
        private Label labelMY1;
        private Label labelMY2;

        private Label labelDT1;
        private Label labelDT2;
        private Label labelDT3;

        private Label labelBGC;
        private Button buttonTmpi;
        private Button buttonCrnt;

        private ComboBox comboBoxBGC;
        private ComboBox comboBoxMSH;
        private ComboBox comboBoxAnother;

        private Button buttonBGC;
        private CheckBox checkBoxMask;
        private Button buttonRot;
        private Button buttonMir;

        private System.ComponentModel.IContainer components = null;

        public filedlgs(MeshDisplay d, int ch, ColorPalette cl, MeshDisplay[,] dl, int [,] dtl)
        {
            // CancelResult starts at 2 and evtstp at 1, so control events raised during setup are
            // ignored.
            CancelResult = 2; evtstp = 1;
            mrrt = 0;
            dtlst = new int[2, Module1.imgmax * 3 + 1];
            bool done = false;

            try
            {
                InitializeComponent();
                StartPosition = FormStartPosition.CenterParent;
                flmode = ch;
                mclr = cl;
                dm = d;
                dt = dl;
                dtlst = dtl;
                done = true;
               }

            finally
            {
                // If InitializeComponent throws, the partly built form is released here, and the
                // exception still propagates to the caller.
                if (!done) base.Dispose(true);
            }
       }

        void ReleaseResources()
        {
            bmpbf?.Dispose();
            components?.Dispose();
        }

        /// <summary>
        /// The disposing path frees bmpbf and components before the base form; the finalizer path
        /// skips managed objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else base.Dispose(false);
        }

        /// <summary>
        /// All four margin text boxes share textBoxMX1_TextChanged; Mirror and Rotate start hidden
        /// until labelsetting shows them in margin mode.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(filedlgs));
           this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxCom1 = new System.Windows.Forms.TextBox();
            this.textBoxCom2 = new System.Windows.Forms.TextBox();
           this.labelName = new System.Windows.Forms.Label();
            this.labelCom1 = new System.Windows.Forms.Label();
            this.labelCom2 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCncl = new System.Windows.Forms.Button();
            this.buttonRffl = new System.Windows.Forms.Button();
            this.textBoxMX1 = new System.Windows.Forms.TextBox();
            this.textBoxMX2 = new System.Windows.Forms.TextBox();
            this.textBoxMY1 = new System.Windows.Forms.TextBox();
            this.textBoxMY2 = new System.Windows.Forms.TextBox();
            this.labelMGN = new System.Windows.Forms.Label();
            this.labelMX1 = new System.Windows.Forms.Label();
            this.labelMX2 = new System.Windows.Forms.Label();
            this.labelMY1 = new System.Windows.Forms.Label();
            this.labelMY2 = new System.Windows.Forms.Label();
            this.labelDT1 = new System.Windows.Forms.Label();
            this.labelDT2 = new System.Windows.Forms.Label();
            this.labelDT3 = new System.Windows.Forms.Label();
            this.comboBoxBGC = new System.Windows.Forms.ComboBox();
            this.labelBGC = new System.Windows.Forms.Label();
            this.buttonTmpi = new System.Windows.Forms.Button();
            this.buttonCrnt = new System.Windows.Forms.Button();
           this.comboBoxMSH = new System.Windows.Forms.ComboBox();
            this.comboBoxAnother = new System.Windows.Forms.ComboBox();
           this.buttonBGC = new System.Windows.Forms.Button();
            this.checkBoxMask = new System.Windows.Forms.CheckBox();
            this.buttonRot = new System.Windows.Forms.Button();
            this.buttonMir = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(60, 1);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(460, 19);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.Text = "FileName";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // textBoxCom1
            // 
            this.textBoxCom1.Location = new System.Drawing.Point(60, 22);
            this.textBoxCom1.Name = "textBoxCom1";
            this.textBoxCom1.Size = new System.Drawing.Size(370, 19);
            this.textBoxCom1.TabIndex = 4;
            this.textBoxCom1.Text = "Comment1";
            // 
            // textBoxCom2
            // 
            this.textBoxCom2.Location = new System.Drawing.Point(60, 43);
            this.textBoxCom2.Name = "textBoxCom2";
            this.textBoxCom2.Size = new System.Drawing.Size(370, 19);
            this.textBoxCom2.TabIndex = 6;
            this.textBoxCom2.Text = "Comment2";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(3, 4);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(53, 12);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "FileName";
            // 
            // labelCom1
            // 
            this.labelCom1.AutoSize = true;
            this.labelCom1.Location = new System.Drawing.Point(3, 25);
            this.labelCom1.Name = "labelCom1";
            this.labelCom1.Size = new System.Drawing.Size(53, 12);
            this.labelCom1.TabIndex = 3;
            this.labelCom1.Text = "Comment";
            // 
            // labelCom2
            // 
            this.labelCom2.AutoSize = true;
            this.labelCom2.Location = new System.Drawing.Point(3, 46);
            this.labelCom2.Name = "labelCom2";
            this.labelCom2.Size = new System.Drawing.Size(51, 12);
            this.labelCom2.TabIndex = 5;
            this.labelCom2.Text = "Old-Com";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(446, 291);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(76, 23);
            this.buttonOk.TabIndex = 29;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCncl
            // 
            this.buttonCncl.Location = new System.Drawing.Point(446, 316);
            this.buttonCncl.Name = "buttonCncl";
            this.buttonCncl.Size = new System.Drawing.Size(76, 23);
            this.buttonCncl.TabIndex = 30;
            this.buttonCncl.Text = "Cancel";
            this.buttonCncl.UseVisualStyleBackColor = true;
            this.buttonCncl.Click += new System.EventHandler(this.buttonCncl_Click);
            // 
            // buttonRffl
            // 
            this.buttonRffl.Location = new System.Drawing.Point(432, 21);
            this.buttonRffl.Name = "buttonRffl";
            this.buttonRffl.Size = new System.Drawing.Size(90, 23);
            this.buttonRffl.TabIndex = 2;
            this.buttonRffl.Text = "Refer-File";
            this.buttonRffl.UseVisualStyleBackColor = true;
            this.buttonRffl.Click += new System.EventHandler(this.buttonRffl_Click);
            // 
            // textBoxMX1
            // 
            this.textBoxMX1.Location = new System.Drawing.Point(490, 114);
            this.textBoxMX1.Name = "textBoxMX1";
            this.textBoxMX1.Size = new System.Drawing.Size(32, 19);
            this.textBoxMX1.TabIndex = 18;
            this.textBoxMX1.Text = "0";
            this.textBoxMX1.TextChanged += new System.EventHandler(this.textBoxMX1_TextChanged);
            // 
            // textBoxMX2
            // 
            this.textBoxMX2.Location = new System.Drawing.Point(490, 135);
            this.textBoxMX2.Name = "textBoxMX2";
            this.textBoxMX2.Size = new System.Drawing.Size(32, 19);
            this.textBoxMX2.TabIndex = 19;
            this.textBoxMX2.Text = "0";
            this.textBoxMX2.TextChanged += new System.EventHandler(this.textBoxMX1_TextChanged);
            // 
            // textBoxMY1
            // 
            this.textBoxMY1.Location = new System.Drawing.Point(490, 156);
            this.textBoxMY1.Name = "textBoxMY1";
            this.textBoxMY1.Size = new System.Drawing.Size(32, 19);
            this.textBoxMY1.TabIndex = 20;
            this.textBoxMY1.Text = "0";
            this.textBoxMY1.TextChanged += new System.EventHandler(this.textBoxMX1_TextChanged);
            // 
            // textBoxMY2
            // 
            this.textBoxMY2.Location = new System.Drawing.Point(490, 177);
            this.textBoxMY2.Name = "textBoxMY2";
            this.textBoxMY2.Size = new System.Drawing.Size(32, 19);
            this.textBoxMY2.TabIndex = 21;
            this.textBoxMY2.Text = "0";
            this.textBoxMY2.TextChanged += new System.EventHandler(this.textBoxMX1_TextChanged);
            // 
            // labelMGN
            // 
            this.labelMGN.AutoSize = true;
            this.labelMGN.Location = new System.Drawing.Point(442, 97);
            this.labelMGN.Name = "labelMGN";
            this.labelMGN.Size = new System.Drawing.Size(64, 12);
            this.labelMGN.TabIndex = 13;
            this.labelMGN.Text = "with_Margin";
            // 
            // labelMX1
            // 
            this.labelMX1.Location = new System.Drawing.Point(440, 117);
            this.labelMX1.Name = "labelMX1";
            this.labelMX1.Size = new System.Drawing.Size(46, 12);
            this.labelMX1.TabIndex = 14;
            this.labelMX1.Text = "Left";
            this.labelMX1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMX2
            // 
            this.labelMX2.Location = new System.Drawing.Point(440, 138);
            this.labelMX2.Name = "labelMX2";
            this.labelMX2.Size = new System.Drawing.Size(46, 12);
            this.labelMX2.TabIndex = 15;
            this.labelMX2.Text = "Right";
            this.labelMX2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMY1
            // 
            this.labelMY1.Location = new System.Drawing.Point(440, 159);
            this.labelMY1.Name = "labelMY1";
            this.labelMY1.Size = new System.Drawing.Size(46, 12);
            this.labelMY1.TabIndex = 16;
            this.labelMY1.Text = "Top";
            this.labelMY1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMY2
            // 
            this.labelMY2.Location = new System.Drawing.Point(440, 180);
            this.labelMY2.Name = "labelMY2";
            this.labelMY2.Size = new System.Drawing.Size(46, 12);
            this.labelMY2.TabIndex = 17;
            this.labelMY2.Text = "Bottom";
            this.labelMY2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelDT1
            // 
            this.labelDT1.AutoSize = true;
            this.labelDT1.Location = new System.Drawing.Point(6, 65);
            this.labelDT1.Name = "labelDT1";
            this.labelDT1.Size = new System.Drawing.Size(82, 12);
            this.labelDT1.TabIndex = 9;
            this.labelDT1.Text = "Size:0000*0000";
            // 
            // labelDT2
            // 
            this.labelDT2.AutoSize = true;
            this.labelDT2.Location = new System.Drawing.Point(238, 65);
            this.labelDT2.Name = "labelDT2";
            this.labelDT2.Size = new System.Drawing.Size(82, 12);
            this.labelDT2.TabIndex = 10;
            this.labelDT2.Text = "Size:0000*0000";
            // 
            // labelDT3
            // 
            this.labelDT3.AutoSize = true;
            this.labelDT3.Location = new System.Drawing.Point(335, 65);
            this.labelDT3.Name = "labelDT3";
            this.labelDT3.Size = new System.Drawing.Size(82, 12);
            this.labelDT3.TabIndex = 11;
            this.labelDT3.Text = "Size:0000*0000";
            // 
            // comboBoxBGC
            // 
            this.comboBoxBGC.FormattingEnabled = true;
            this.comboBoxBGC.Items.AddRange(new object[] {
            "Simple Load",
            "Fit into Image",
            "Insert",
            "Insert & Fit"});
            this.comboBoxBGC.Location = new System.Drawing.Point(434, 246);
            this.comboBoxBGC.Name = "comboBoxBGC";
            this.comboBoxBGC.Size = new System.Drawing.Size(88, 20);
            this.comboBoxBGC.TabIndex = 27;
            this.comboBoxBGC.SelectedIndexChanged += new System.EventHandler(this.comboBoxBGC_SelectedIndexChanged);
            // 
            // labelBGC
            // 
            this.labelBGC.Location = new System.Drawing.Point(439, 229);
            this.labelBGC.Name = "labelBGC";
            this.labelBGC.Size = new System.Drawing.Size(82, 12);
            this.labelBGC.TabIndex = 26;
            this.labelBGC.Text = "Margin Color";
            this.labelBGC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonTmpi
            // 
            this.buttonTmpi.Location = new System.Drawing.Point(432, 69);
            this.buttonTmpi.Name = "buttonTmpi";
            this.buttonTmpi.Size = new System.Drawing.Size(90, 23);
            this.buttonTmpi.TabIndex = 12;
            this.buttonTmpi.Text = "Temporary";
            this.buttonTmpi.UseVisualStyleBackColor = true;
            this.buttonTmpi.Click += new System.EventHandler(this.buttonTmpi_Click);
            // 
            // buttonCrnt
            // 
            this.buttonCrnt.Location = new System.Drawing.Point(432, 45);
            this.buttonCrnt.Name = "buttonCrnt";
            this.buttonCrnt.Size = new System.Drawing.Size(90, 23);
            this.buttonCrnt.TabIndex = 8;
            this.buttonCrnt.Text = "Current-Img";
            this.buttonCrnt.UseVisualStyleBackColor = true;
            this.buttonCrnt.Click += new System.EventHandler(this.buttonCrnt_Click);
            // 
            // comboBoxMSH
            // 
            this.comboBoxMSH.FormattingEnabled = true;
            this.comboBoxMSH.Items.AddRange(new object[] {
            "All Mesh",
            "Masked",
            "interval of 5",
            "Not Display"});
            this.comboBoxMSH.Location = new System.Drawing.Point(434, 269);
            this.comboBoxMSH.Name = "comboBoxMSH";
            this.comboBoxMSH.Size = new System.Drawing.Size(88, 20);
            this.comboBoxMSH.TabIndex = 28;
            this.comboBoxMSH.SelectedIndexChanged += new System.EventHandler(this.comboBoxMSH_SelectedIndexChanged);
            // 
            // comboBoxAnother
            // 
            this.comboBoxAnother.FormattingEnabled = true;
            this.comboBoxAnother.Location = new System.Drawing.Point(60, 80);
            this.comboBoxAnother.Name = "comboBoxAnother";
            this.comboBoxAnother.Size = new System.Drawing.Size(370, 20);
            this.comboBoxAnother.TabIndex = 7;
            this.comboBoxAnother.SelectedIndexChanged += new System.EventHandler(this.comboBoxAnother_SelectedIndexChanged);
            // 
            // buttonBGC
            // 
            this.buttonBGC.Location = new System.Drawing.Point(444, 244);
            this.buttonBGC.Name = "buttonBGC";
            this.buttonBGC.Size = new System.Drawing.Size(78, 23);
            this.buttonBGC.TabIndex = 25;
            this.buttonBGC.Text = "Margin Color";
            this.buttonBGC.UseVisualStyleBackColor = true;
            this.buttonBGC.Click += new System.EventHandler(this.buttonBGC_Click);
            // 
            // checkBoxMask
            // 
            this.checkBoxMask.AutoSize = true;
            this.checkBoxMask.Checked = true;
            this.checkBoxMask.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMask.Location = new System.Drawing.Point(441, 168);
            this.checkBoxMask.Name = "checkBoxMask";
            this.checkBoxMask.Size = new System.Drawing.Size(79, 16);
            this.checkBoxMask.TabIndex = 22;
            this.checkBoxMask.Text = "Load Mask";
            this.checkBoxMask.UseVisualStyleBackColor = true;
            this.checkBoxMask.CheckedChanged += new System.EventHandler(this.checkBoxMask_CheckedChanged);
            // 
            // buttonRot
            // 
            this.buttonRot.Location = new System.Drawing.Point(470, 220);
            this.buttonRot.Name = "buttonRot";
            this.buttonRot.Size = new System.Drawing.Size(52, 23);
            this.buttonRot.TabIndex = 24;
            this.buttonRot.Text = "Rotate";
            this.buttonRot.UseVisualStyleBackColor = true;
            this.buttonRot.Visible = false;
            this.buttonRot.Click += new System.EventHandler(this.buttonRot_Click);
            // 
            // buttonMir
            // 
            this.buttonMir.Location = new System.Drawing.Point(470, 197);
            this.buttonMir.Name = "buttonMir";
            this.buttonMir.Size = new System.Drawing.Size(52, 23);
            this.buttonMir.TabIndex = 23;
            this.buttonMir.Text = "Mirror";
            this.buttonMir.UseVisualStyleBackColor = true;
            this.buttonMir.Visible = false;
            this.buttonMir.Click += new System.EventHandler(this.buttonMir_Click);
            // 
            // filedlgs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 341);
            this.Controls.Add(this.buttonMir);
            this.Controls.Add(this.buttonRot);
            this.Controls.Add(this.checkBoxMask);
            this.Controls.Add(this.buttonBGC);
            this.Controls.Add(this.comboBoxAnother);
            this.Controls.Add(this.comboBoxMSH);
            this.Controls.Add(this.buttonCrnt);
            this.Controls.Add(this.buttonTmpi);
            this.Controls.Add(this.labelBGC);
            this.Controls.Add(this.comboBoxBGC);
            this.Controls.Add(this.labelDT3);
            this.Controls.Add(this.labelDT2);
            this.Controls.Add(this.labelDT1);
            this.Controls.Add(this.labelMY2);
            this.Controls.Add(this.labelMY1);
            this.Controls.Add(this.labelMX2);
            this.Controls.Add(this.labelMX1);
            this.Controls.Add(this.labelMGN);
            this.Controls.Add(this.textBoxMY2);
            this.Controls.Add(this.textBoxMY1);
            this.Controls.Add(this.textBoxMX2);
            this.Controls.Add(this.textBoxMX1);
            this.Controls.Add(this.buttonRffl);
            this.Controls.Add(this.buttonCncl);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.labelCom2);
            this.Controls.Add(this.labelCom1);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxCom2);
            this.Controls.Add(this.textBoxCom1);
            this.Controls.Add(this.textBoxName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "filedlgs";
            this.Text = "filedlgs";
            this.Load += new System.EventHandler(this.filedlgs_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.filedlgs_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void drawimg()
        {
            // Scales bmpbf into the rectangle psx0,psy0 with size wdx0 by wdy0; Paint calls this
            // so the preview survives repaints.
            using (Graphics g = CreateGraphics()) g.DrawImage(bmpbf , psx0 , psy0 , wdx0 , wdy0);
        }

        private int labelsetting(int ch)
        {
           // For flmode 3 and above the controls are left as they are.
           if(flmode < 3) { 
                // A temporary buffer (cdtn 1) edits its width and height, filled from timg; any
                // other source shows four zeroed margins plus Mirror and Rotate.
                if(cdtn == 1) {
                    labelMGN.Text = "Size";
                    labelMX1.Visible = true;
                    labelMX1.Text = "Width";
                    textBoxMX1.Visible = true;
                    textBoxMX1.Enabled = true;
                    textBoxMX1.Text = timg.Width.ToString();
                    labelMX2.Visible = true;
                    labelMX2.Text = "Height";
                    textBoxMX2.Visible = true;
                    textBoxMX2.Enabled = true;
                    textBoxMX2.Text = timg.Height.ToString();
                    labelMY1.Visible = false;
                    textBoxMY1.Visible = false;
                    textBoxMY1.Enabled = false;
                    labelMY2.Visible = false;
                    textBoxMY2.Visible = false;
                    textBoxMY2.Enabled = false;
                    buttonMir.Visible = false;
                    buttonRot.Visible = false;
                }
                else {
                    labelMGN.Text = "with Margin";
                    labelMX1.Visible = true;
                    labelMX1.Text = "Left";
                    textBoxMX1.Visible = true;
                    textBoxMX1.Enabled = true;
                    textBoxMX1.Text = "0";
                    labelMX2.Visible = true;
                    labelMX2.Text = "Right";
                    textBoxMX2.Visible = true;
                    textBoxMX2.Enabled = true;
                    textBoxMX2.Text = "0";
                    labelMY1.Visible = true;
                    textBoxMY1.Visible = true;
                    textBoxMY1.Enabled = true;
                    textBoxMY1.Text = "0";
                    labelMY2.Visible = true;
                    textBoxMY2.Visible = true;
                    textBoxMY2.Enabled = true;
                    textBoxMY2.Text = "0";
                    buttonMir.Visible = true;
                    buttonRot.Visible = true;
                 }
            }
            return 0;
        }

        private void filedlgs_Paint(object sender, PaintEventArgs e) { drawimg(); }

        private void comboBoxAnother_SelectedIndexChanged(object sender, EventArgs e)
        {
            int elm  , es;
            int cm = comboBoxAnother.SelectedIndex;
            // Index 0 is a placeholder and is ignored, so entry cm reads dtlst column cm-1; for
            // example, cm 3 reads column 2.
            if (flmode < 3 && cm > 0)
            {
                evtstp = evtstp + 1;
                es = cm - 1;
                int elq = dtlst[0 ,es] ;
                elm = dtlst[1, es]; 
                mrrt = 0;
                // Only a buffer this dialog created is disposed; dt images belong to the caller.
                if (cdtn < 2) { timg?.Dispose(); };
                if (elq == 0)
                {
                    timg = dt[0, elm].Display;
                    cdtn = 5;
                }
                else if (elq == 1 && elm == 0)
                {
                    timg = dt[1, 0].Display;
                    cdtn = 5;
                }
                else
                    {
                        timg = dt[elq % 2, elm].img;
                        // The current image is recognised when flmode is 2, elq has the same
                        // parity as dtlst[0,0] and elm equals dtlst[1,0]; for example,
                        // dtlst[0,0]=1 with elq 3 gives a difference of 2, which is even.
                        if (flmode == 2 && (elq - dtlst[0, 0]) % 2 == 0 && dtlst[1, 0] == elm) { cdtn = 4; }
                        else cdtn = 2;
                }
                if(cdtn == 4) { textBoxName.Text = "(Current)"; }
                else
                    textBoxName.Text = comboBoxAnother.SelectedItem.ToString();
                tmpclr = timg.Background;
                // Resetting to 0 re-enters this handler, which exits at the cm > 0 test, so the
                // list can pick the same entry again.
                comboBoxAnother.SelectedIndex = 0;
                BGCbuttoncolorsetting();
                labelsetting(0);
               // Pending messages, such as TextChanged from labelsetting, are handled while evtstp
               // is still raised, so they cannot redraw halfway through.
               System.Windows.Forms.Application.DoEvents();
                evtstp = evtstp - 1;
                dspimg();
                drawimg();
            }//if (flmode < 3 && cm > 0)

        }

        private void buttonTmpi_Click(object sender, EventArgs e)
        {
            evtstp = evtstp + 1;
            if (cdtn < 2) { timg?.Dispose(); };
            // flmode 1 gets a fixed 480×360 buffer; other modes copy the size of the displayed
            // image dm.img, filled with tmpclr.
            if (flmode == 1) { timg = new ImageBuffer(480, 360, tmpclr); }
            else
            {
                timg = new ImageBuffer(dm.img.Width, dm.img.Height, tmpclr);
            }
            cdtn = 1;
            textBoxName.Text = "(Temporary)";
            labelsetting(0);
            System.Windows.Forms.Application.DoEvents();
            evtstp = evtstp - 1;
            dspimg();
            drawimg();
        }

        private unsafe void textBoxMX1_TextChanged(object sender, EventArgs e)
        {
            if (flmode < 3 || flmode == 21)
            {
                if (evtstp == 0)
                {
                    if (flmode == 21) {
                    // In mode 21 the mesh is re-embedded before redrawing, but only once fmsh has
                    // positions.
                    if (fmsh.Positions != null) { embedmesh();}
                    }
                    dspimg();drawimg();
                }//if(evtstp == 0)
          }
        }


        private unsafe void comboBoxBGC_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (flmode == 21)
            {
                    if (evtstp == 0)
                {
                    if (fmsh.Positions != null) { embedmesh(); }
                    dspimg();drawimg();
                }
            }
        }

        private unsafe void checkBoxMask_CheckedChanged(object sender, EventArgs e)
        {
            if (flmode == 21 && evtstp == 0 )
                       {
                        if (fmsh.Positions != null) { embedmesh(); }
                        dspimg();drawimg();
                    }
          }

        private void comboBoxMSH_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (evtstp == 0)
            {
                dspimg(); drawimg();
            }
        }

        private void buttonRot_Click(object sender, EventArgs e)
        {
            if (mrrt < 4) { mrrt = mrrt + 1; if (mrrt == 4) { mrrt = 0; } }
            else { mrrt = mrrt - 1; if (mrrt == 3) { mrrt = 7; } }
            dspimg();drawimg();
        }

        private void buttonMir_Click(object sender, EventArgs e)
        {
            mrrt = mrrt + 4; if(mrrt > 7) { mrrt = mrrt - 8 ;}
            dspimg();drawimg();
        }

        private void BGCbuttoncolorsetting()
        {
            buttonBGC.BackColor = tmpclr;
            // Dark backgrounds get white text: an R+G+B sum below 300 picks white. For example,
            // (100,100,99) sums to 299 and gives white, while (100,100,100) sums to 300 and gives
            // black.
            if ((300 - tmpclr.R - tmpclr.G - tmpclr.B) > 0) { buttonBGC.ForeColor = Color.White; }
            else buttonBGC.ForeColor = Color.Black;
        }

        private void buttonBGC_Click(object sender, EventArgs e)
        {
            if (flmode < 3)
            {
                ColorDialog cd = new ColorDialog();
                cd.AllowFullOpen = true;
                cd.Color = tmpclr;
                // A cancelled colour dialog leaves tmpclr and the preview unchanged.
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    tmpclr = cd.Color;
                    BGCbuttoncolorsetting();
                    dspimg();
                    drawimg();
                }
                cd.Dispose();
            }
            
        }


        private void buttonCncl_Click(object sender, EventArgs e)
        {
            // Raised first so that handlers fired while the form closes do nothing.
            evtstp = evtstp + 1;
            CancelResult = 1;
            Close();
        }

        /// <summary>
        /// Walks the installed GDI+ encoders and returns the first whose FormatID matches
        /// format.Guid, or null if none match.
        /// </summary>
        private ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
            int chk = codecs.Length;
            for (var i = 0; i < chk; ++i) {
                if (codecs[i].FormatID == format.Guid)
                { return (codecs[i]); }
                }
            return null;
        }

    }//public partial class 
}//pacage
