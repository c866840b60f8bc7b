using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh {
  partial class viewform {
    /// <summary>
    /// 必要なデザイナー変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows フォーム デザイナーで生成コード

    /// <summary>
    /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディターで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(viewform));
      this.comboBoxImg = new System.Windows.Forms.ComboBox();
      this.buttonSwitchDst = new System.Windows.Forms.Button();
      this.buttonSwitchImg = new System.Windows.Forms.Button();
      this.numericUpDownMgnf = new System.Windows.Forms.NumericUpDown();
      this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
      this.labelCoord = new System.Windows.Forms.Label();
      this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
      this.buttonSwitch3rd = new System.Windows.Forms.Button();
      this.comboBoxCoordfix = new System.Windows.Forms.ComboBox();
      this.labelCodef = new System.Windows.Forms.Label();
      this.labelCogrd = new System.Windows.Forms.Label();
      this.labelCoHue = new System.Windows.Forms.Label();
      this.buttonMCL = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMgnf)).BeginInit();
      this.SuspendLayout();
      // 
      // comboBoxImg
      // 
      this.comboBoxImg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxImg.DropDownHeight = 200;
      this.comboBoxImg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxImg.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.comboBoxImg.FormattingEnabled = true;
      this.comboBoxImg.IntegralHeight = false;
      this.comboBoxImg.Location = new System.Drawing.Point(349, 3);
      this.comboBoxImg.MaxDropDownItems = 16;
      this.comboBoxImg.Name = "comboBoxImg";
      this.comboBoxImg.Size = new System.Drawing.Size(155, 23);
      this.comboBoxImg.TabIndex = 6;
      this.comboBoxImg.SelectedIndexChanged += new System.EventHandler(this.comboBoxImg_SelectedIndexChanged);
      // 
      // buttonSwitchDst
      // 
      this.buttonSwitchDst.Location = new System.Drawing.Point(204, 2);
      this.buttonSwitchDst.Name = "buttonSwitchDst";
      this.buttonSwitchDst.Size = new System.Drawing.Size(48, 25);
      this.buttonSwitchDst.TabIndex = 3;
      this.buttonSwitchDst.Text = "Comp";
      this.buttonSwitchDst.UseVisualStyleBackColor = true;
      this.buttonSwitchDst.Click += new System.EventHandler(this.buttonSwitchDst_Click);
      // 
      // buttonSwitchImg
      // 
      this.buttonSwitchImg.Location = new System.Drawing.Point(252, 2);
      this.buttonSwitchImg.Name = "buttonSwitchImg";
      this.buttonSwitchImg.Size = new System.Drawing.Size(48, 25);
      this.buttonSwitchImg.TabIndex = 4;
      this.buttonSwitchImg.Text = "to 2nd";
      this.buttonSwitchImg.UseVisualStyleBackColor = true;
      this.buttonSwitchImg.Click += new System.EventHandler(this.buttonSwitchImg_Click);
      // 
      // numericUpDownMgnf
      // 
      this.numericUpDownMgnf.DecimalPlaces = 3;
      this.numericUpDownMgnf.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.numericUpDownMgnf.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.numericUpDownMgnf.Location = new System.Drawing.Point(66, 3);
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
      // 
      // hScrollBar1
      // 
      this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.hScrollBar1.Location = new System.Drawing.Point(15, 48);
      this.hScrollBar1.Name = "hScrollBar1";
      this.hScrollBar1.Size = new System.Drawing.Size(490, 15);
      this.hScrollBar1.TabIndex = 11;
      this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
      // 
      // labelCoord
      // 
      this.labelCoord.AutoSize = true;
      this.labelCoord.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.labelCoord.Location = new System.Drawing.Point(2, 29);
      this.labelCoord.Name = "labelCoord";
      this.labelCoord.Size = new System.Drawing.Size(98, 13);
      this.labelCoord.TabIndex = 7;
      this.labelCoord.Text = "(00000,00000)";
      // 
      // vScrollBar1
      // 
      this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)));
      this.vScrollBar1.Location = new System.Drawing.Point(0, 63);
      this.vScrollBar1.Name = "vScrollBar1";
      this.vScrollBar1.Size = new System.Drawing.Size(15, 314);
      this.vScrollBar1.TabIndex = 12;
      this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
      // 
      // buttonSwitch3rd
      // 
      this.buttonSwitch3rd.Location = new System.Drawing.Point(300, 2);
      this.buttonSwitch3rd.Name = "buttonSwitch3rd";
      this.buttonSwitch3rd.Size = new System.Drawing.Size(48, 25);
      this.buttonSwitch3rd.TabIndex = 5;
      this.buttonSwitch3rd.Text = "to 3rd";
      this.buttonSwitch3rd.UseVisualStyleBackColor = true;
      this.buttonSwitch3rd.Click += new System.EventHandler(this.buttonSwitch3rd_Click);
      // 
      // comboBoxCoordfix
      // 
      this.comboBoxCoordfix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxCoordfix.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.comboBoxCoordfix.FormattingEnabled = true;
      this.comboBoxCoordfix.Location = new System.Drawing.Point(127, 3);
      this.comboBoxCoordfix.Name = "comboBoxCoordfix";
      this.comboBoxCoordfix.Size = new System.Drawing.Size(76, 21);
      this.comboBoxCoordfix.TabIndex = 2;
      // 
      // labelCodef
      // 
      this.labelCodef.AutoSize = true;
      this.labelCodef.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.labelCodef.Location = new System.Drawing.Point(106, 29);
      this.labelCodef.Name = "labelCodef";
      this.labelCodef.Size = new System.Drawing.Size(98, 13);
      this.labelCodef.TabIndex = 8;
      this.labelCodef.Text = "(00000,00000)";
      // 
      // labelCogrd
      // 
      this.labelCogrd.AutoSize = true;
      this.labelCogrd.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.labelCogrd.Location = new System.Drawing.Point(210, 29);
      this.labelCogrd.Name = "labelCogrd";
      this.labelCogrd.Size = new System.Drawing.Size(98, 13);
      this.labelCogrd.TabIndex = 9;
      this.labelCogrd.Text = "(00000,00000)";
      // 
      // labelCoHue
      // 
      this.labelCoHue.AutoSize = true;
      this.labelCoHue.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.labelCoHue.Location = new System.Drawing.Point(314, 29);
      this.labelCoHue.Name = "labelCoHue";
      this.labelCoHue.Size = new System.Drawing.Size(98, 13);
      this.labelCoHue.TabIndex = 10;
      this.labelCoHue.Text = "(00000,00000)";
      // 
      // buttonMCL
      // 
      this.buttonMCL.Location = new System.Drawing.Point(1, 1);
      this.buttonMCL.Name = "buttonMCL";
      this.buttonMCL.Size = new System.Drawing.Size(64, 25);
      this.buttonMCL.TabIndex = 0;
      this.buttonMCL.Text = "LineColor";
      this.buttonMCL.UseVisualStyleBackColor = true;
      this.buttonMCL.Click += new System.EventHandler(this.buttonMCL_Click);
      // 
      // viewform
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(506, 379);
      this.Controls.Add(this.buttonMCL);
      this.Controls.Add(this.labelCoHue);
      this.Controls.Add(this.labelCogrd);
      this.Controls.Add(this.labelCodef);
      this.Controls.Add(this.comboBoxCoordfix);
      this.Controls.Add(this.buttonSwitch3rd);
      this.Controls.Add(this.vScrollBar1);
      this.Controls.Add(this.labelCoord);
      this.Controls.Add(this.comboBoxImg);
      this.Controls.Add(this.buttonSwitchDst);
      this.Controls.Add(this.buttonSwitchImg);
      this.Controls.Add(this.numericUpDownMgnf);
      this.Controls.Add(this.hScrollBar1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(500, 280);
      this.Name = "viewform";
      this.Text = "viewform";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.viewform_FormClosed);
      this.Load += new System.EventHandler(this.viewform_Load);
      this.ResizeBegin += new System.EventHandler(this.viewform_ResizeBegin);
      this.ResizeEnd += new System.EventHandler(this.viewform_ResizeEnd);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.viewform_Paint);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.viewform_MouseDown);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.viewform_MouseMove);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.viewform_MouseUp);
      this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.imgform_MouseWheel);
      this.Resize += new System.EventHandler(this.viewform_Resize);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMgnf)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ComboBox comboBoxImg;
    private System.Windows.Forms.Button buttonSwitchDst;
    private System.Windows.Forms.Button buttonSwitchImg;
    private System.Windows.Forms.NumericUpDown numericUpDownMgnf;
    private System.Windows.Forms.HScrollBar hScrollBar1;
    private System.Windows.Forms.Label labelCoord;
    private System.Windows.Forms.VScrollBar vScrollBar1;
    private System.Windows.Forms.Button buttonSwitch3rd;
    private System.Windows.Forms.ComboBox comboBoxCoordfix;
    private System.Windows.Forms.Label labelCodef;
    private System.Windows.Forms.Label labelCogrd;
    private System.Windows.Forms.Label labelCoHue;
    private System.Windows.Forms.Button buttonMCL;
  }
}
