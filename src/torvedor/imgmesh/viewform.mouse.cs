using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
  public unsafe partial class viewform : Form
  {
    private void viewform_MouseDown(object sender, MouseEventArgs e) { }  // C: placeholder until the selection issue
    private void viewform_MouseMove(object sender, MouseEventArgs e) { }  // C
    private void viewform_MouseUp(object sender, MouseEventArgs e) { }    // C
    private void imgform_MouseWheel(object sender, MouseEventArgs e) { }  // C
    private void switchcoordinate() { }                                   // C
  }
}
