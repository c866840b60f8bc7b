using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace imgmesh
{
    public partial class filedlgs : Form
    {
        private void filedlgs_Load(object sender, EventArgs e) { }          // B: placeholder until the File menu issue
        private void buttonRffl_Click(object sender, EventArgs e) { }       // B
        private void buttonCrnt_Click(object sender, EventArgs e) { }       // B
        private void textBoxName_TextChanged(object sender, EventArgs e) { } // B
        private void buttonOk_Click(object sender, EventArgs e) { }         // B
        private void dspimg() { }                                           // B
        private void embedmesh() { }                                        // B
    }
}
