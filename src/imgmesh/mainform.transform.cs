using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh
{
    public unsafe partial class mainform : Form
    {
        private void textBoxV0_Enter(object sender, EventArgs e) { }        // D, E: placeholder until the transform issues
        private void textBoxV1_Enter(object sender, EventArgs e) { }        // D, E
        private void textBoxV2_Enter(object sender, EventArgs e) { }        // D, E
        private void textBoxV3_Enter(object sender, EventArgs e) { }        // D, E
        private void textBoxV4_Enter(object sender, EventArgs e) { }        // D, E
        private void textBoxV5_Enter(object sender, EventArgs e) { }        // D, E
        private void textBoxV1_TextChanged(object sender, EventArgs e) { }  // D, E
        private void textBoxV2_TextChanged(object sender, EventArgs e) { }  // D, E
        private void textBoxV3_TextChanged(object sender, EventArgs e) { }  // D, E
        private void textBoxV4_TextChanged(object sender, EventArgs e) { }  // D, E
        private void transfmsh()
        {
            if (trnsftype == 1) { gridmsh(); return; }
            if (trnsftype == 2) { maskmsh(); return; }
            // D: the Transform variants
        }
        private void buttonV1_Click(object sender, EventArgs e) { }         // D
        private void trnsfend() { }                                         // D: end a transform (mosmd 0x13 -> 4)
        private void trnsfbutton(int b) { }                                 // D: buttonV3..V5 of Transform and replace Ref
    }
}
