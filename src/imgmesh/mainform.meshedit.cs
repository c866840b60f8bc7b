using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        private void gridmsh() { }      // E: Add-Del Mesh variants (trnsftype 1), called by transfmsh
        private void maskmsh() { }      // E: Mask (trnsftype 2), called by transfmsh
    }
}
