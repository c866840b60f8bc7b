using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        private void pictureBoxCNTL_MouseClick(object sender, MouseEventArgs e) { }  // F: placeholder until the colour issue
        private void buttonV3_Click(object sender, EventArgs e)
        {
            if (mosmd == 2 || trnsftype < 3) { trnsfbutton(3); return; }
            // F: Reset
        }

        private void buttonV4_Click(object sender, EventArgs e)
        {
            if (mosmd == 2 || trnsftype < 3) { trnsfbutton(4); return; }
            // F: Fix
        }

        private void buttonV5_Click(object sender, EventArgs e)
        {
            if (mosmd == 2 || trnsftype < 3) { trnsfbutton(5); return; }
            // F: +30deg / Init.
        }
    }
}
