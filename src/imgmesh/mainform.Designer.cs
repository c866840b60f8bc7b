namespace imgmesh
{
    public partial class mainform : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainform));
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.numericUpDownMgnf = new System.Windows.Forms.NumericUpDown();
            this.comboBoxCoordfix = new System.Windows.Forms.ComboBox();
            this.buttonMCL = new System.Windows.Forms.Button();
            this.buttonSwitchImg = new System.Windows.Forms.Button();
            this.buttonSwitch3rd = new System.Windows.Forms.Button();
            this.buttonSwitchDst = new System.Windows.Forms.Button();
            this.comboBoxImg = new System.Windows.Forms.ComboBox();
            this.labelCoord = new System.Windows.Forms.Label();
            this.labelCodef = new System.Windows.Forms.Label();
            this.labelCogrd = new System.Windows.Forms.Label();
            this.labelCoHue = new System.Windows.Forms.Label();
            this.textBoxV0 = new System.Windows.Forms.TextBox();
            this.textBoxV1 = new System.Windows.Forms.TextBox();
            this.textBoxV2 = new System.Windows.Forms.TextBox();
            this.textBoxV3 = new System.Windows.Forms.TextBox();
            this.textBoxV4 = new System.Windows.Forms.TextBox();
            this.textBoxV5 = new System.Windows.Forms.TextBox();
            this.labelV0 = new System.Windows.Forms.Label();
            this.labelV1 = new System.Windows.Forms.Label();
            this.labelV2 = new System.Windows.Forms.Label();
            this.labelV3 = new System.Windows.Forms.Label();
            this.labelV4 = new System.Windows.Forms.Label();
            this.labelV5 = new System.Windows.Forms.Label();
            this.comboBoxVr = new System.Windows.Forms.ComboBox();
            this.comboBoxTransType = new System.Windows.Forms.ComboBox();
            this.buttonV0 = new System.Windows.Forms.Button();
            this.buttonV1 = new System.Windows.Forms.Button();
            this.buttonV2 = new System.Windows.Forms.Button();
            this.buttonV3 = new System.Windows.Forms.Button();
            this.buttonV4 = new System.Windows.Forms.Button();
            this.buttonV5 = new System.Windows.Forms.Button();
            this.labelVCOM0 = new System.Windows.Forms.Label();
            this.labelVCOM1 = new System.Windows.Forms.Label();
            this.labelVCOM2 = new System.Windows.Forms.Label();
            this.pictureBoxCNTL = new System.Windows.Forms.PictureBox();
            this.labelTEST = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forReferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.loadMeshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMeshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.releaseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertionsqToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.left20ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.left05ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.left02toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.left01ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftm1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftL1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.right20ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.right05ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.right02toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.right01ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightm1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftR1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upsideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upsideallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upside20ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upside05ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upside02toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upside01ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upsidem1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftU1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downsideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downsideallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downside20ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downside05ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downside02toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downside01ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downsidem1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftD1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmaskedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copy2ndTo1stToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redrawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshonpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshon5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshon4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshon3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshon2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshon1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sizeOfPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.point01ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.point02ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.point03ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.backgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ref1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ref2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ref3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.softenEdgeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.edge0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.edge1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.edge2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.edge4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.edge6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.antialiasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thinDifToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMgnf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCNTL)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.Location = new System.Drawing.Point(130, 70);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(488, 15);
            this.hScrollBar1.TabIndex = 11;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vScrollBar1.Location = new System.Drawing.Point(113, 85);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(15, 314);
            this.vScrollBar1.TabIndex = 12;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            this.numericUpDownMgnf.DecimalPlaces = 3;
            this.numericUpDownMgnf.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownMgnf.Increment = new decimal(new int[] {
                        1,
                        0,
                        0,
                        65536});
            this.numericUpDownMgnf.Location = new System.Drawing.Point(73, 25);
            this.numericUpDownMgnf.Maximum = new decimal(new int[] {
                        980,
                        0,
                        0,
                        131072});
            this.numericUpDownMgnf.Minimum = new decimal(new int[] {
                        100,
                        0,
                        0,
                        196608});
            this.numericUpDownMgnf.Name = "numericUpDownMgnf";
            this.numericUpDownMgnf.Size = new System.Drawing.Size(59, 23);
            this.numericUpDownMgnf.TabIndex = 1;
            this.numericUpDownMgnf.Value = new decimal(new int[] {
                        1000,
                        0,
                        0,
                        196608});
            this.numericUpDownMgnf.ValueChanged += new System.EventHandler(this.numericUpDownMgnf_ValueChanged);
            this.comboBoxCoordfix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCoordfix.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.comboBoxCoordfix.FormattingEnabled = true;
            this.comboBoxCoordfix.Location = new System.Drawing.Point(134, 25);
            this.comboBoxCoordfix.Name = "comboBoxCoordfix";
            this.comboBoxCoordfix.Size = new System.Drawing.Size(76, 21);
            this.comboBoxCoordfix.TabIndex = 2;
            this.buttonMCL.Location = new System.Drawing.Point(1, 23);
            this.buttonMCL.Name = "buttonMCL";
            this.buttonMCL.Size = new System.Drawing.Size(71, 25);
            this.buttonMCL.TabIndex = 0;
            this.buttonMCL.Text = "MeshColor";
            this.buttonMCL.UseVisualStyleBackColor = true;
            this.buttonMCL.Click += new System.EventHandler(this.buttonMCL_Click);
            this.buttonSwitchImg.Location = new System.Drawing.Point(259, 24);
            this.buttonSwitchImg.Name = "buttonSwitchImg";
            this.buttonSwitchImg.Size = new System.Drawing.Size(48, 25);
            this.buttonSwitchImg.TabIndex = 4;
            this.buttonSwitchImg.Text = "to 2nd";
            this.buttonSwitchImg.UseVisualStyleBackColor = true;
            this.buttonSwitchImg.Click += new System.EventHandler(this.buttonSwitchImg_Click);
            this.buttonSwitch3rd.Location = new System.Drawing.Point(307, 24);
            this.buttonSwitch3rd.Name = "buttonSwitch3rd";
            this.buttonSwitch3rd.Size = new System.Drawing.Size(48, 25);
            this.buttonSwitch3rd.TabIndex = 5;
            this.buttonSwitch3rd.Text = "to 3rd";
            this.buttonSwitch3rd.UseVisualStyleBackColor = true;
            this.buttonSwitch3rd.Click += new System.EventHandler(this.buttonSwitch3rd_Click);
            this.buttonSwitchDst.Location = new System.Drawing.Point(211, 24);
            this.buttonSwitchDst.Name = "buttonSwitchDst";
            this.buttonSwitchDst.Size = new System.Drawing.Size(48, 25);
            this.buttonSwitchDst.TabIndex = 3;
            this.buttonSwitchDst.Text = "Compo";
            this.buttonSwitchDst.UseVisualStyleBackColor = true;
            this.buttonSwitchDst.Click += new System.EventHandler(this.buttonSwitchDst_Click);
            this.comboBoxImg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxImg.DropDownHeight = 200;
            this.comboBoxImg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxImg.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.comboBoxImg.FormattingEnabled = true;
            this.comboBoxImg.IntegralHeight = false;
            this.comboBoxImg.Location = new System.Drawing.Point(356, 26);
            this.comboBoxImg.MaxDropDownItems = 16;
            this.comboBoxImg.Name = "comboBoxImg";
            this.comboBoxImg.Size = new System.Drawing.Size(262, 23);
            this.comboBoxImg.TabIndex = 6;
            this.comboBoxImg.SelectedIndexChanged += new System.EventHandler(this.comboBoxImg_SelectedIndexChanged);
            this.labelCoord.AutoSize = true;
            this.labelCoord.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelCoord.Location = new System.Drawing.Point(2, 51);
            this.labelCoord.Name = "labelCoord";
            this.labelCoord.Size = new System.Drawing.Size(98, 13);
            this.labelCoord.TabIndex = 7;
            this.labelCoord.Text = "(00000,00000)";
            this.labelCodef.AutoSize = true;
            this.labelCodef.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCodef.Location = new System.Drawing.Point(106, 51);
            this.labelCodef.Name = "labelCodef";
            this.labelCodef.Size = new System.Drawing.Size(98, 13);
            this.labelCodef.TabIndex = 8;
            this.labelCodef.Text = "<+0000,+0000>";
            this.labelCogrd.AutoSize = true;
            this.labelCogrd.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelCogrd.Location = new System.Drawing.Point(210, 52);
            this.labelCogrd.Name = "labelCogrd";
            this.labelCogrd.Size = new System.Drawing.Size(98, 13);
            this.labelCogrd.TabIndex = 9;
            this.labelCogrd.Text = "[00000,00000]";
            this.labelCoHue.AutoSize = true;
            this.labelCoHue.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelCoHue.Location = new System.Drawing.Point(314, 52);
            this.labelCoHue.Name = "labelCoHue";
            this.labelCoHue.Size = new System.Drawing.Size(105, 13);
            this.labelCoHue.TabIndex = 10;
            this.labelCoHue.Text = "Hue:Magenta+30";
            this.textBoxV0.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxV0.Location = new System.Drawing.Point(56, 133);
            this.textBoxV0.Name = "textBoxV0";
            this.textBoxV0.Size = new System.Drawing.Size(56, 20);
            this.textBoxV0.TabIndex = 15;
            this.textBoxV0.Text = "+0000";
            this.textBoxV0.TextChanged += new System.EventHandler(this.textBoxV0_TextChanged);
            this.textBoxV0.Enter += new System.EventHandler(this.textBoxV0_Enter);
            this.textBoxV1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxV1.Location = new System.Drawing.Point(56, 173);
            this.textBoxV1.Name = "textBoxV1";
            this.textBoxV1.Size = new System.Drawing.Size(55, 20);
            this.textBoxV1.TabIndex = 16;
            this.textBoxV1.Text = "+0000";
            this.textBoxV1.TextChanged += new System.EventHandler(this.textBoxV1_TextChanged);
            this.textBoxV1.Enter += new System.EventHandler(this.textBoxV1_Enter);
            this.textBoxV2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxV2.Location = new System.Drawing.Point(56, 213);
            this.textBoxV2.Name = "textBoxV2";
            this.textBoxV2.Size = new System.Drawing.Size(55, 20);
            this.textBoxV2.TabIndex = 17;
            this.textBoxV2.Text = "+0000";
            this.textBoxV2.TextChanged += new System.EventHandler(this.textBoxV2_TextChanged);
            this.textBoxV2.Enter += new System.EventHandler(this.textBoxV2_Enter);
            this.textBoxV3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxV3.Location = new System.Drawing.Point(56, 252);
            this.textBoxV3.Name = "textBoxV3";
            this.textBoxV3.Size = new System.Drawing.Size(55, 20);
            this.textBoxV3.TabIndex = 18;
            this.textBoxV3.Text = "+0000";
            this.textBoxV3.TextChanged += new System.EventHandler(this.textBoxV3_TextChanged);
            this.textBoxV3.Enter += new System.EventHandler(this.textBoxV3_Enter);
            this.textBoxV4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxV4.Location = new System.Drawing.Point(56, 291);
            this.textBoxV4.Name = "textBoxV4";
            this.textBoxV4.Size = new System.Drawing.Size(55, 20);
            this.textBoxV4.TabIndex = 19;
            this.textBoxV4.Text = "0";
            this.textBoxV4.TextChanged += new System.EventHandler(this.textBoxV4_TextChanged);
            this.textBoxV4.Enter += new System.EventHandler(this.textBoxV4_Enter);
            this.textBoxV5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxV5.Location = new System.Drawing.Point(56, 330);
            this.textBoxV5.Name = "textBoxV5";
            this.textBoxV5.Size = new System.Drawing.Size(55, 20);
            this.textBoxV5.TabIndex = 20;
            this.textBoxV5.Text = "0";
            this.textBoxV5.TextChanged += new System.EventHandler(this.textBoxV5_TextChanged);
            this.textBoxV5.Enter += new System.EventHandler(this.textBoxV5_Enter);
            this.labelV0.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelV0.Location = new System.Drawing.Point(2, 117);
            this.labelV0.Name = "labelV0";
            this.labelV0.Size = new System.Drawing.Size(106, 15);
            this.labelV0.TabIndex = 27;
            this.labelV0.Text = "moveX";
            this.labelV0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelV1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelV1.Location = new System.Drawing.Point(2, 157);
            this.labelV1.Name = "labelV1";
            this.labelV1.Size = new System.Drawing.Size(106, 15);
            this.labelV1.TabIndex = 28;
            this.labelV1.Text = "moveY";
            this.labelV1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelV2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelV2.Location = new System.Drawing.Point(2, 197);
            this.labelV2.Name = "labelV2";
            this.labelV2.Size = new System.Drawing.Size(106, 15);
            this.labelV2.TabIndex = 29;
            this.labelV2.Text = "sizeX";
            this.labelV2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelV3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelV3.Location = new System.Drawing.Point(2, 237);
            this.labelV3.Name = "labelV3";
            this.labelV3.Size = new System.Drawing.Size(106, 15);
            this.labelV3.TabIndex = 30;
            this.labelV3.Text = "sizeY";
            this.labelV3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelV4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelV4.Location = new System.Drawing.Point(2, 276);
            this.labelV4.Name = "labelV4";
            this.labelV4.Size = new System.Drawing.Size(106, 15);
            this.labelV4.TabIndex = 31;
            this.labelV4.Text = "Angle";
            this.labelV4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelV5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelV5.Location = new System.Drawing.Point(2, 315);
            this.labelV5.Name = "labelV5";
            this.labelV5.Size = new System.Drawing.Size(106, 15);
            this.labelV5.TabIndex = 32;
            this.labelV5.Text = "Angle";
            this.labelV5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.comboBoxVr.DropDownHeight = 200;
            this.comboBoxVr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVr.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.comboBoxVr.FormattingEnabled = true;
            this.comboBoxVr.IntegralHeight = false;
            this.comboBoxVr.ItemHeight = 13;
            this.comboBoxVr.Location = new System.Drawing.Point(2, 93);
            this.comboBoxVr.MaxDropDownItems = 16;
            this.comboBoxVr.Name = "comboBoxVr";
            this.comboBoxVr.Size = new System.Drawing.Size(110, 21);
            this.comboBoxVr.TabIndex = 14;
            this.comboBoxVr.SelectedIndexChanged += new System.EventHandler(this.comboBoxVr_SelectedIndexChanged);
            this.comboBoxTransType.DropDownHeight = 200;
            this.comboBoxTransType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTransType.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.comboBoxTransType.FormattingEnabled = true;
            this.comboBoxTransType.IntegralHeight = false;
            this.comboBoxTransType.Location = new System.Drawing.Point(2, 70);
            this.comboBoxTransType.MaxDropDownItems = 16;
            this.comboBoxTransType.Name = "comboBoxTransType";
            this.comboBoxTransType.Size = new System.Drawing.Size(110, 21);
            this.comboBoxTransType.TabIndex = 13;
            this.comboBoxTransType.SelectedIndexChanged += new System.EventHandler(this.comboBoxTransType_SelectedIndexChanged);
            this.buttonV0.Location = new System.Drawing.Point(2, 132);
            this.buttonV0.Name = "buttonV0";
            this.buttonV0.Size = new System.Drawing.Size(52, 21);
            this.buttonV0.TabIndex = 21;
            this.buttonV0.Text = "Eq.to Y";
            this.buttonV0.UseVisualStyleBackColor = true;
            this.buttonV1.Location = new System.Drawing.Point(2, 174);
            this.buttonV1.Name = "buttonV1";
            this.buttonV1.Size = new System.Drawing.Size(52, 21);
            this.buttonV1.TabIndex = 22;
            this.buttonV1.Text = "Continu";
            this.buttonV1.UseVisualStyleBackColor = true;
            this.buttonV1.Click += new System.EventHandler(this.buttonV1_Click);
            this.buttonV2.Location = new System.Drawing.Point(2, 213);
            this.buttonV2.Name = "buttonV2";
            this.buttonV2.Size = new System.Drawing.Size(52, 21);
            this.buttonV2.TabIndex = 23;
            this.buttonV2.Text = "cul W";
            this.buttonV2.UseVisualStyleBackColor = true;
            this.buttonV2.Click += new System.EventHandler(this.buttonV2_Click);
            this.buttonV3.Location = new System.Drawing.Point(2, 252);
            this.buttonV3.Name = "buttonV3";
            this.buttonV3.Size = new System.Drawing.Size(52, 21);
            this.buttonV3.TabIndex = 24;
            this.buttonV3.Text = "cul H";
            this.buttonV3.UseVisualStyleBackColor = true;
            this.buttonV3.Click += new System.EventHandler(this.buttonV3_Click);
            this.buttonV4.Location = new System.Drawing.Point(2, 291);
            this.buttonV4.Name = "buttonV4";
            this.buttonV4.Size = new System.Drawing.Size(52, 21);
            this.buttonV4.TabIndex = 25;
            this.buttonV4.Text = "+90deg";
            this.buttonV4.UseVisualStyleBackColor = true;
            this.buttonV4.Click += new System.EventHandler(this.buttonV4_Click);
            this.buttonV5.Location = new System.Drawing.Point(2, 330);
            this.buttonV5.Name = "buttonV5";
            this.buttonV5.Size = new System.Drawing.Size(52, 21);
            this.buttonV5.TabIndex = 26;
            this.buttonV5.Text = "+90deg";
            this.buttonV5.UseVisualStyleBackColor = true;
            this.buttonV5.Click += new System.EventHandler(this.buttonV5_Click);
            this.labelVCOM0.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelVCOM0.Location = new System.Drawing.Point(2, 352);
            this.labelVCOM0.Name = "labelVCOM0";
            this.labelVCOM0.Size = new System.Drawing.Size(106, 15);
            this.labelVCOM0.TabIndex = 33;
            this.labelVCOM0.Text = "Brightness";
            this.labelVCOM0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelVCOM1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelVCOM1.Location = new System.Drawing.Point(2, 369);
            this.labelVCOM1.Name = "labelVCOM1";
            this.labelVCOM1.Size = new System.Drawing.Size(106, 15);
            this.labelVCOM1.TabIndex = 34;
            this.labelVCOM1.Text = "orgV:-200<+200";
            this.labelVCOM1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelVCOM2.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelVCOM2.Location = new System.Drawing.Point(2, 386);
            this.labelVCOM2.Name = "labelVCOM2";
            this.labelVCOM2.Size = new System.Drawing.Size(106, 15);
            this.labelVCOM2.TabIndex = 35;
            this.labelVCOM2.Text = "newV:-200<+200";
            this.labelVCOM2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pictureBoxCNTL.Location = new System.Drawing.Point(56, 133);
            this.pictureBoxCNTL.Name = "pictureBoxCNTL";
            this.pictureBoxCNTL.Size = new System.Drawing.Size(56, 180);
            this.pictureBoxCNTL.TabIndex = 26;
            this.pictureBoxCNTL.TabStop = false;
            this.pictureBoxCNTL.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxCNTL_MouseClick);
            this.labelTEST.AutoSize = true;
            this.labelTEST.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTEST.Location = new System.Drawing.Point(425, 52);
            this.labelTEST.Name = "labelTEST";
            this.labelTEST.Size = new System.Drawing.Size(0, 13);
            this.labelTEST.TabIndex = 36;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.FileToolStripMenuItem,
                        this.selectGridToolStripMenuItem,
                        this.displayToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(620, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.loadImageToolStripMenuItem,
                        this.addImageToolStripMenuItem,
                        this.saveImageToolStripMenuItem,
                        this.deleteImageToolStripMenuItem,
                        this.toolStripSeparator1,
                        this.loadMeshToolStripMenuItem,
                        this.saveMeshToolStripMenuItem});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            this.FileToolStripMenuItem.Size = new System.Drawing.Size(39, 21);
            this.FileToolStripMenuItem.Text = "File";
            this.loadImageToolStripMenuItem.Name = "loadImageToolStripMenuItem";
            this.loadImageToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.loadImageToolStripMenuItem.Text = "Load Image...";
            this.loadImageToolStripMenuItem.Click += new System.EventHandler(this.loadImageToolStripMenuItem_Click);
            this.addImageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.forSourceToolStripMenuItem,
                        this.forReferenceToolStripMenuItem});
            this.addImageToolStripMenuItem.Name = "addImageToolStripMenuItem";
            this.addImageToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.addImageToolStripMenuItem.Text = "Add Image";
            this.forSourceToolStripMenuItem.Name = "forSourceToolStripMenuItem";
            this.forSourceToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.forSourceToolStripMenuItem.Text = "for Source...";
            this.forSourceToolStripMenuItem.Click += new System.EventHandler(this.forSourceToolStripMenuItem_Click);
            this.forReferenceToolStripMenuItem.Name = "forReferenceToolStripMenuItem";
            this.forReferenceToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.forReferenceToolStripMenuItem.Text = "for Reference...";
            this.forReferenceToolStripMenuItem.Click += new System.EventHandler(this.forReferenceToolStripMenuItem_Click);
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.saveImageToolStripMenuItem.Text = "Save Image...";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            this.deleteImageToolStripMenuItem.Name = "deleteImageToolStripMenuItem";
            this.deleteImageToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.deleteImageToolStripMenuItem.Text = "Delete Image";
            this.deleteImageToolStripMenuItem.Click += new System.EventHandler(this.deleteImageToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(151, 6);
            this.loadMeshToolStripMenuItem.Name = "loadMeshToolStripMenuItem";
            this.loadMeshToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.loadMeshToolStripMenuItem.Text = "Load Mesh...";
            this.loadMeshToolStripMenuItem.Click += new System.EventHandler(this.loadMeshToolStripMenuItem_Click);
            this.saveMeshToolStripMenuItem.Name = "saveMeshToolStripMenuItem";
            this.saveMeshToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.saveMeshToolStripMenuItem.Text = "Save Mesh...";
            this.saveMeshToolStripMenuItem.Click += new System.EventHandler(this.saveMeshToolStripMenuItem_Click);
            this.selectGridToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.selectAllToolStripMenuItem,
                        this.releaseAllToolStripMenuItem,
                        this.inversionToolStripMenuItem,
                        this.invertionsqToolStripMenuItem,
                        this.leftToolStripMenuItem,
                        this.rightToolStripMenuItem,
                        this.upsideToolStripMenuItem,
                        this.downsideToolStripMenuItem,
                        this.unmaskedToolStripMenuItem,
                        this.copy2ndTo1stToolStripMenuItem});
            this.selectGridToolStripMenuItem.Name = "selectGridToolStripMenuItem";
            this.selectGridToolStripMenuItem.Size = new System.Drawing.Size(84, 21);
            this.selectGridToolStripMenuItem.Text = "Select-Grid";
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            this.releaseAllToolStripMenuItem.Name = "releaseAllToolStripMenuItem";
            this.releaseAllToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.releaseAllToolStripMenuItem.Text = "Release All";
            this.releaseAllToolStripMenuItem.Click += new System.EventHandler(this.releaseAllToolStripMenuItem_Click);
            this.inversionToolStripMenuItem.Name = "inversionToolStripMenuItem";
            this.inversionToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.inversionToolStripMenuItem.Text = "Invert Grids";
            this.inversionToolStripMenuItem.Click += new System.EventHandler(this.inversionToolStripMenuItem_Click);
            this.invertionsqToolStripMenuItem.Name = "invertionsqToolStripMenuItem";
            this.invertionsqToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.invertionsqToolStripMenuItem.Text = "Invert Squares";
            this.invertionsqToolStripMenuItem.Click += new System.EventHandler(this.invertionsqToolStripMenuItem_Click);
            this.leftToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.leftallToolStripMenuItem,
                        this.left20ToolStripMenuItem,
                        this.left05ToolStripMenuItem,
                        this.left02toolStripMenuItem,
                        this.left01ToolStripMenuItem,
                        this.leftm1ToolStripMenuItem,
                        this.shiftL1ToolStripMenuItem});
            this.leftToolStripMenuItem.Name = "leftToolStripMenuItem";
            this.leftToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.leftToolStripMenuItem.Text = "Left";
            this.leftallToolStripMenuItem.Name = "leftallToolStripMenuItem";
            this.leftallToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.leftallToolStripMenuItem.Text = "All";
            this.leftallToolStripMenuItem.Click += new System.EventHandler(this.leftallToolStripMenuItem_Click);
            this.left20ToolStripMenuItem.Name = "left20ToolStripMenuItem";
            this.left20ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.left20ToolStripMenuItem.Text = "+20";
            this.left20ToolStripMenuItem.Click += new System.EventHandler(this.left20ToolStripMenuItem_Click);
            this.left05ToolStripMenuItem.Name = "left05ToolStripMenuItem";
            this.left05ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.left05ToolStripMenuItem.Text = "+5";
            this.left05ToolStripMenuItem.Click += new System.EventHandler(this.left05ToolStripMenuItem_Click);
            this.left02toolStripMenuItem.Name = "left02toolStripMenuItem";
            this.left02toolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.left02toolStripMenuItem.Text = "+2";
            this.left02toolStripMenuItem.Click += new System.EventHandler(this.left02toolStripMenuItem_Click);
            this.left01ToolStripMenuItem.Name = "left01ToolStripMenuItem";
            this.left01ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.left01ToolStripMenuItem.Text = "+1";
            this.left01ToolStripMenuItem.Click += new System.EventHandler(this.left01ToolStripMenuItem_Click);
            this.leftm1ToolStripMenuItem.Name = "leftm1ToolStripMenuItem";
            this.leftm1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.leftm1ToolStripMenuItem.Text = "-1";
            this.leftm1ToolStripMenuItem.Click += new System.EventHandler(this.leftm1ToolStripMenuItem_Click);
            this.shiftL1ToolStripMenuItem.Name = "shiftL1ToolStripMenuItem";
            this.shiftL1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shiftL1ToolStripMenuItem.Text = "Shift 1";
            this.shiftL1ToolStripMenuItem.Click += new System.EventHandler(this.shiftL1ToolStripMenuItem_Click);
            this.rightToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.rightallToolStripMenuItem,
                        this.right20ToolStripMenuItem,
                        this.right05ToolStripMenuItem,
                        this.right02toolStripMenuItem,
                        this.right01ToolStripMenuItem,
                        this.rightm1ToolStripMenuItem,
                        this.shiftR1ToolStripMenuItem});
            this.rightToolStripMenuItem.Name = "rightToolStripMenuItem";
            this.rightToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.rightToolStripMenuItem.Text = "Right";
            this.rightallToolStripMenuItem.Name = "rightallToolStripMenuItem";
            this.rightallToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.rightallToolStripMenuItem.Text = "All";
            this.rightallToolStripMenuItem.Click += new System.EventHandler(this.rightallToolStripMenuItem_Click);
            this.right20ToolStripMenuItem.Name = "right20ToolStripMenuItem";
            this.right20ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.right20ToolStripMenuItem.Text = "+20";
            this.right20ToolStripMenuItem.Click += new System.EventHandler(this.right20ToolStripMenuItem_Click);
            this.right05ToolStripMenuItem.Name = "right05ToolStripMenuItem";
            this.right05ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.right05ToolStripMenuItem.Text = "+5";
            this.right05ToolStripMenuItem.Click += new System.EventHandler(this.right05ToolStripMenuItem_Click);
            this.right02toolStripMenuItem.Name = "right02toolStripMenuItem";
            this.right02toolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.right02toolStripMenuItem.Text = "+2";
            this.right02toolStripMenuItem.Click += new System.EventHandler(this.right02toolStripMenuItem_Click);
            this.right01ToolStripMenuItem.Name = "right01ToolStripMenuItem";
            this.right01ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.right01ToolStripMenuItem.Text = "+1";
            this.right01ToolStripMenuItem.Click += new System.EventHandler(this.right01ToolStripMenuItem_Click);
            this.rightm1ToolStripMenuItem.Name = "rightm1ToolStripMenuItem";
            this.rightm1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.rightm1ToolStripMenuItem.Text = "-1";
            this.rightm1ToolStripMenuItem.Click += new System.EventHandler(this.rightm1ToolStripMenuItem_Click);
            this.shiftR1ToolStripMenuItem.Name = "shiftR1ToolStripMenuItem";
            this.shiftR1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shiftR1ToolStripMenuItem.Text = "Shift 1";
            this.shiftR1ToolStripMenuItem.Click += new System.EventHandler(this.shiftR1ToolStripMenuItem_Click);
            this.upsideToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.upsideallToolStripMenuItem,
                        this.upside20ToolStripMenuItem,
                        this.upside05ToolStripMenuItem,
                        this.upside02toolStripMenuItem,
                        this.upside01ToolStripMenuItem,
                        this.upsidem1ToolStripMenuItem,
                        this.shiftU1ToolStripMenuItem});
            this.upsideToolStripMenuItem.Name = "upsideToolStripMenuItem";
            this.upsideToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.upsideToolStripMenuItem.Text = "Upperside";
            this.upsideallToolStripMenuItem.Name = "upsideallToolStripMenuItem";
            this.upsideallToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.upsideallToolStripMenuItem.Text = "All";
            this.upsideallToolStripMenuItem.Click += new System.EventHandler(this.upsideallToolStripMenuItem_Click);
            this.upside20ToolStripMenuItem.Name = "upside20ToolStripMenuItem";
            this.upside20ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.upside20ToolStripMenuItem.Text = "+20";
            this.upside20ToolStripMenuItem.Click += new System.EventHandler(this.upside20ToolStripMenuItem_Click);
            this.upside05ToolStripMenuItem.Name = "upside05ToolStripMenuItem";
            this.upside05ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.upside05ToolStripMenuItem.Text = "+5";
            this.upside05ToolStripMenuItem.Click += new System.EventHandler(this.upside05ToolStripMenuItem_Click);
            this.upside02toolStripMenuItem.Name = "upside02toolStripMenuItem";
            this.upside02toolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.upside02toolStripMenuItem.Text = "+2";
            this.upside02toolStripMenuItem.Click += new System.EventHandler(this.upside02toolStripMenuItem_Click);
            this.upside01ToolStripMenuItem.Name = "upside01ToolStripMenuItem";
            this.upside01ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.upside01ToolStripMenuItem.Text = "+1";
            this.upside01ToolStripMenuItem.Click += new System.EventHandler(this.upside01ToolStripMenuItem_Click);
            this.upsidem1ToolStripMenuItem.Name = "upsidem1ToolStripMenuItem";
            this.upsidem1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.upsidem1ToolStripMenuItem.Text = "-1";
            this.upsidem1ToolStripMenuItem.Click += new System.EventHandler(this.upsidem1ToolStripMenuItem_Click);
            this.shiftU1ToolStripMenuItem.Name = "shiftU1ToolStripMenuItem";
            this.shiftU1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shiftU1ToolStripMenuItem.Text = "Shift 1";
            this.shiftU1ToolStripMenuItem.Click += new System.EventHandler(this.shiftU1ToolStripMenuItem_Click);
            this.downsideToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.downsideallToolStripMenuItem,
                        this.downside20ToolStripMenuItem,
                        this.downside05ToolStripMenuItem,
                        this.downside02toolStripMenuItem,
                        this.downside01ToolStripMenuItem,
                        this.downsidem1ToolStripMenuItem,
                        this.shiftD1ToolStripMenuItem});
            this.downsideToolStripMenuItem.Name = "downsideToolStripMenuItem";
            this.downsideToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.downsideToolStripMenuItem.Text = "Downside";
            this.downsideallToolStripMenuItem.Name = "downsideallToolStripMenuItem";
            this.downsideallToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.downsideallToolStripMenuItem.Text = "All";
            this.downsideallToolStripMenuItem.Click += new System.EventHandler(this.downsideallToolStripMenuItem_Click);
            this.downside20ToolStripMenuItem.Name = "downside20ToolStripMenuItem";
            this.downside20ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.downside20ToolStripMenuItem.Text = "+20";
            this.downside20ToolStripMenuItem.Click += new System.EventHandler(this.downside20ToolStripMenuItem_Click);
            this.downside05ToolStripMenuItem.Name = "downside05ToolStripMenuItem";
            this.downside05ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.downside05ToolStripMenuItem.Text = "+5";
            this.downside05ToolStripMenuItem.Click += new System.EventHandler(this.downside05ToolStripMenuItem_Click);
            this.downside02toolStripMenuItem.Name = "downside02toolStripMenuItem";
            this.downside02toolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.downside02toolStripMenuItem.Text = "+2";
            this.downside02toolStripMenuItem.Click += new System.EventHandler(this.downside02toolStripMenuItem_Click);
            this.downside01ToolStripMenuItem.Name = "downside01ToolStripMenuItem";
            this.downside01ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.downside01ToolStripMenuItem.Text = "+1";
            this.downside01ToolStripMenuItem.Click += new System.EventHandler(this.downside01ToolStripMenuItem_Click);
            this.downsidem1ToolStripMenuItem.Name = "downsidem1ToolStripMenuItem";
            this.downsidem1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.downsidem1ToolStripMenuItem.Text = "-1";
            this.downsidem1ToolStripMenuItem.Click += new System.EventHandler(this.downsidem1ToolStripMenuItem_Click);
            this.shiftD1ToolStripMenuItem.Name = "shiftD1ToolStripMenuItem";
            this.shiftD1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shiftD1ToolStripMenuItem.Text = "Shift 1";
            this.shiftD1ToolStripMenuItem.Click += new System.EventHandler(this.shiftD1ToolStripMenuItem_Click);
            this.unmaskedToolStripMenuItem.Name = "unmaskedToolStripMenuItem";
            this.unmaskedToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.unmaskedToolStripMenuItem.Text = "UnMasked area";
            this.unmaskedToolStripMenuItem.Click += new System.EventHandler(this.unmaskedToolStripMenuItem_Click);
            this.copy2ndTo1stToolStripMenuItem.Name = "copy2ndTo1stToolStripMenuItem";
            this.copy2ndTo1stToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.copy2ndTo1stToolStripMenuItem.Text = "Copy 2nd to 1st";
            this.copy2ndTo1stToolStripMenuItem.Click += new System.EventHandler(this.copy2ndTo1stToolStripMenuItem_Click);
            this.displayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.redrawToolStripMenuItem,
                        this.meshOnToolStripMenuItem,
                        this.meshonpToolStripMenuItem,
                        this.sizeOfPointToolStripMenuItem,
                        this.toolStripSeparator2,
                        this.backgroundToolStripMenuItem,
                        this.softenEdgeToolStripMenuItem,
                        this.antialiasToolStripMenuItem,
                        this.thinDifToolStripMenuItem});
            this.displayToolStripMenuItem.Name = "displayToolStripMenuItem";
            this.displayToolStripMenuItem.Size = new System.Drawing.Size(62, 21);
            this.displayToolStripMenuItem.Text = "Display";
            this.redrawToolStripMenuItem.Name = "redrawToolStripMenuItem";
            this.redrawToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.redrawToolStripMenuItem.Text = "Redraw";
            this.redrawToolStripMenuItem.Click += new System.EventHandler(this.redrawToolStripMenuItem_Click);
            this.meshOnToolStripMenuItem.Name = "meshOnToolStripMenuItem";
            this.meshOnToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.meshOnToolStripMenuItem.Text = "Mesh On";
            this.meshOnToolStripMenuItem.Click += new System.EventHandler(this.meshOnToolStripMenuItem_Click);
            this.meshonpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.meshon5ToolStripMenuItem,
                        this.meshon4ToolStripMenuItem,
                        this.meshon3ToolStripMenuItem,
                        this.meshon2ToolStripMenuItem,
                        this.meshon1ToolStripMenuItem});
            this.meshonpToolStripMenuItem.Name = "meshonpToolStripMenuItem";
            this.meshonpToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.meshonpToolStripMenuItem.Text = "Mesh partial";
            this.meshon5ToolStripMenuItem.Name = "meshon5ToolStripMenuItem";
            this.meshon5ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.meshon5ToolStripMenuItem.Text = "Grid and Mask";
            this.meshon5ToolStripMenuItem.Click += new System.EventHandler(this.meshon5ToolStripMenuItem_Click);
            this.meshon4ToolStripMenuItem.Name = "meshon4ToolStripMenuItem";
            this.meshon4ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.meshon4ToolStripMenuItem.Text = "Grid only";
            this.meshon4ToolStripMenuItem.Click += new System.EventHandler(this.meshon4ToolStripMenuItem_Click);
            this.meshon3ToolStripMenuItem.Name = "meshon3ToolStripMenuItem";
            this.meshon3ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.meshon3ToolStripMenuItem.Text = "Mesh only";
            this.meshon3ToolStripMenuItem.Click += new System.EventHandler(this.meshon3ToolStripMenuItem_Click);
            this.meshon2ToolStripMenuItem.Name = "meshon2ToolStripMenuItem";
            this.meshon2ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.meshon2ToolStripMenuItem.Text = "interval of 5";
            this.meshon2ToolStripMenuItem.Click += new System.EventHandler(this.meshon2ToolStripMenuItem_Click);
            this.meshon1ToolStripMenuItem.Name = "meshon1ToolStripMenuItem";
            this.meshon1ToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.meshon1ToolStripMenuItem.Text = "Selected Area";
            this.meshon1ToolStripMenuItem.Click += new System.EventHandler(this.meshon1ToolStripMenuItem_Click);
            this.sizeOfPointToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.point01ToolStripMenuItem,
                        this.point02ToolStripMenuItem,
                        this.point03ToolStripMenuItem});
            this.sizeOfPointToolStripMenuItem.Name = "sizeOfPointToolStripMenuItem";
            this.sizeOfPointToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.sizeOfPointToolStripMenuItem.Text = "Size of Point";
            this.point01ToolStripMenuItem.Name = "point01ToolStripMenuItem";
            this.point01ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.point01ToolStripMenuItem.Text = "small";
            this.point01ToolStripMenuItem.Click += new System.EventHandler(this.point01ToolStripMenuItem_Click);
            this.point02ToolStripMenuItem.Checked = true;
            this.point02ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.point02ToolStripMenuItem.Name = "point02ToolStripMenuItem";
            this.point02ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.point02ToolStripMenuItem.Text = "midium";
            this.point02ToolStripMenuItem.Click += new System.EventHandler(this.point02ToolStripMenuItem_Click);
            this.point03ToolStripMenuItem.Name = "point03ToolStripMenuItem";
            this.point03ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.point03ToolStripMenuItem.Text = "large";
            this.point03ToolStripMenuItem.Click += new System.EventHandler(this.point03ToolStripMenuItem_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(153, 6);
            this.backgroundToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.backToolStripMenuItem,
                        this.ref1ToolStripMenuItem,
                        this.ref2ToolStripMenuItem,
                        this.ref3ToolStripMenuItem});
            this.backgroundToolStripMenuItem.Name = "backgroundToolStripMenuItem";
            this.backgroundToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.backgroundToolStripMenuItem.Text = "Background";
            this.backToolStripMenuItem.Name = "backToolStripMenuItem";
            this.backToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.backToolStripMenuItem.Text = "Back";
            this.backToolStripMenuItem.Click += new System.EventHandler(this.backToolStripMenuItem_Click);
            this.ref1ToolStripMenuItem.Name = "ref1ToolStripMenuItem";
            this.ref1ToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.ref1ToolStripMenuItem.Text = "ref1";
            this.ref1ToolStripMenuItem.Click += new System.EventHandler(this.ref1ToolStripMenuItem_Click);
            this.ref2ToolStripMenuItem.Name = "ref2ToolStripMenuItem";
            this.ref2ToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.ref2ToolStripMenuItem.Text = "ref2";
            this.ref2ToolStripMenuItem.Click += new System.EventHandler(this.ref2ToolStripMenuItem_Click);
            this.ref3ToolStripMenuItem.Name = "ref3ToolStripMenuItem";
            this.ref3ToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.ref3ToolStripMenuItem.Text = "ref3";
            this.ref3ToolStripMenuItem.Click += new System.EventHandler(this.ref3ToolStripMenuItem_Click);
            this.softenEdgeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.edge0ToolStripMenuItem,
                        this.edge1ToolStripMenuItem,
                        this.edge2ToolStripMenuItem,
                        this.edge4ToolStripMenuItem,
                        this.edge6ToolStripMenuItem});
            this.softenEdgeToolStripMenuItem.Name = "softenEdgeToolStripMenuItem";
            this.softenEdgeToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.softenEdgeToolStripMenuItem.Text = "Soften Edge";
            this.edge0ToolStripMenuItem.Name = "edge0ToolStripMenuItem";
            this.edge0ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.edge0ToolStripMenuItem.Text = "0pix";
            this.edge0ToolStripMenuItem.Click += new System.EventHandler(this.edge0ToolStripMenuItem_Click);
            this.edge1ToolStripMenuItem.Name = "edge1ToolStripMenuItem";
            this.edge1ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.edge1ToolStripMenuItem.Text = "1pix";
            this.edge1ToolStripMenuItem.Click += new System.EventHandler(this.edge1ToolStripMenuItem_Click);
            this.edge2ToolStripMenuItem.Name = "edge2ToolStripMenuItem";
            this.edge2ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.edge2ToolStripMenuItem.Text = "2pix";
            this.edge2ToolStripMenuItem.Click += new System.EventHandler(this.edge2ToolStripMenuItem_Click);
            this.edge4ToolStripMenuItem.Name = "edge4ToolStripMenuItem";
            this.edge4ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.edge4ToolStripMenuItem.Text = "4pix";
            this.edge4ToolStripMenuItem.Click += new System.EventHandler(this.edge4ToolStripMenuItem_Click);
            this.edge6ToolStripMenuItem.Name = "edge6ToolStripMenuItem";
            this.edge6ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.edge6ToolStripMenuItem.Text = "6pix";
            this.edge6ToolStripMenuItem.Click += new System.EventHandler(this.edge6ToolStripMenuItem_Click);
            this.antialiasToolStripMenuItem.Name = "antialiasToolStripMenuItem";
            this.antialiasToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.antialiasToolStripMenuItem.Text = "Anti Alias";
            this.antialiasToolStripMenuItem.Click += new System.EventHandler(this.antialiasToolStripMenuItem_Click);
            this.thinDifToolStripMenuItem.Name = "thinDifToolStripMenuItem";
            this.thinDifToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.thinDifToolStripMenuItem.Text = "Thin Diffusion";
            this.thinDifToolStripMenuItem.Click += new System.EventHandler(this.thinDifToolStripMenuItem_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 401);
            this.Controls.Add(this.labelTEST);
            this.Controls.Add(this.labelCoHue);
            this.Controls.Add(this.labelVCOM2);
            this.Controls.Add(this.labelVCOM1);
            this.Controls.Add(this.labelVCOM0);
            this.Controls.Add(this.comboBoxImg);
            this.Controls.Add(this.buttonSwitch3rd);
            this.Controls.Add(this.buttonSwitchDst);
            this.Controls.Add(this.buttonSwitchImg);
            this.Controls.Add(this.comboBoxCoordfix);
            this.Controls.Add(this.numericUpDownMgnf);
            this.Controls.Add(this.buttonMCL);
            this.Controls.Add(this.labelCoord);
            this.Controls.Add(this.labelCogrd);
            this.Controls.Add(this.labelCodef);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.comboBoxTransType);
            this.Controls.Add(this.comboBoxVr);
            this.Controls.Add(this.pictureBoxCNTL);
            this.Controls.Add(this.buttonV5);
            this.Controls.Add(this.labelV5);
            this.Controls.Add(this.textBoxV5);
            this.Controls.Add(this.buttonV4);
            this.Controls.Add(this.labelV4);
            this.Controls.Add(this.textBoxV4);
            this.Controls.Add(this.buttonV3);
            this.Controls.Add(this.labelV3);
            this.Controls.Add(this.textBoxV3);
            this.Controls.Add(this.buttonV2);
            this.Controls.Add(this.labelV2);
            this.Controls.Add(this.textBoxV2);
            this.Controls.Add(this.buttonV1);
            this.Controls.Add(this.labelV1);
            this.Controls.Add(this.textBoxV1);
            this.Controls.Add(this.buttonV0);
            this.Controls.Add(this.labelV0);
            this.Controls.Add(this.textBoxV0);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(512, 400);
            this.Name = "mainform";
            this.Text = "imgmesh";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.mainform_FormClosed);
            this.Load += new System.EventHandler(this.mainform_Load);
            this.ResizeBegin += new System.EventHandler(this.mainform_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.mainform_ResizeEnd);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.mainform_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mainform_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mainform_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mainform_MouseUp);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.imgform_MouseWheel);
            this.Resize += new System.EventHandler(this.mainform_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMgnf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCNTL)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
