using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        private void mainform_MouseDown(object sender, MouseEventArgs e) { }  // C: placeholder until the selection issue
        private void mainform_MouseMove(object sender, MouseEventArgs e) { }  // C
        private void mainform_MouseUp(object sender, MouseEventArgs e) { }    // C
        private void imgform_MouseWheel(object sender, MouseEventArgs e) { }  // C
        private void switchcoordinate() { }                                   // C
    }
}
