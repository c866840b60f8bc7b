/*
 * Keeps the form's six value boxes, their labels and the value buttons in line with the current
 * mode and the operation picked in comboBoxVr, and reacts to edits and clicks on them. trnsflabel
 * sets the label texts and which boxes and buttons are visible. When mosmd is 2, reftext fills
 * boxes 1 to 5 with the current bounds. operationenable turns menus and selectors on or off from
 * meshon and mosmd. buttonV2_Click averages mesh values around selected points and passes the
 * display data to the parent form. The text-change handlers rerun the mesh transform while a box
 * is being typed in, and Dispose releases the form's resources.
 */
namespace imgmesh
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class mainform : Form
    {
        /// <summary>
        /// Rebuilds the value panel in two stages. A single branch, chosen by mode and item, writes
        /// the six label texts and some button texts and sets the show flags. The tail then applies
        /// all the flags at once. If no branch matches, every box and button ends hidden and the
        /// labels keep their previous texts. Button texts that a branch does not assign also keep
        /// their earlier values, which only matters for buttons that branch shows.
        /// </summary>
        private void trnsflabel()
        {
            // Needs an item to be selected: with SelectedItem null, the ToString call throws. The
            // string is compared exactly, case and spaces included, against the item names below.
            string item = this.comboBoxVr.SelectedItem.ToString();
            // Every flag starts false, so a branch only has to raise the ones it shows; anything
            // left false is hidden by the assignments at the end.
            bool showButton2 = false;
            bool showText0 = false;
            bool showText1 = false;
            bool showText2 = false;
            bool showText3 = false;
            bool showText4 = false;
            bool showText5 = false;
            bool showButton1 = false;
            bool showButton3 = false;
            bool showButton4 = false;
            bool showButton5 = false;
            // mosmd 2 is tested before the item, so in that mode the reference layout is used
            // whatever operation is selected. Boxes 1 to 5 then line up with the five values
            // reftext writes: origin X, origin Y, width, height and ratio.
            if (this.mosmd == 2)
            {
                this.labelV0.Text = "";
                // The {0,1} format pads referenceIndex to at least one character, so the label
                // reads, for example, [ref3]originX.
                this.labelV1.Text = string.Format("[ref{0,1}]", this.referenceIndex) + "originX";
                this.labelV2.Text = string.Format("[ref{0,1}]", this.referenceIndex) + "originY";
                // The {0,5} format right-aligns the image size in five characters: a width of 640
                // gives Width(  640), with two leading spaces.
                this.labelV3.Text = "Width" + string.Format("({0,5})", this.DisplayData.img.Width);
                this.labelV4.Text = "Height" + string.Format("({0,5})", this.DisplayData.img.Height);
                this.labelV5.Text = "H/W-Ratio";
                this.buttonV3.Text = "cul W";
                this.buttonV4.Text = "cul H";
                this.buttonV5.Text = "Set 1";
                showText0 = false;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = true;
                showButton4 = true;
                showButton5 = true;
            }
            else if (item == "Move-Size")
            {
                // Move-Size shows all six boxes and no value buttons. The buttons set to "--" here
                // stay hidden because their flags remain false.
                this.labelV0.Text = "moveX pix";
                this.labelV1.Text = "moveY pix";
                this.labelV2.Text = "sizeX pix";
                this.labelV3.Text = "sizeY pix";
                this.labelV4.Text = "OriginX factor";
                this.labelV5.Text = "OriginY factor";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Scale-Rotate")
            {
                this.labelV0.Text = "scaleX factor";
                this.labelV1.Text = "scaleY factor";
                this.labelV2.Text = "Rotate angle";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY Factor";
                this.labelV5.Text = "Angle";
                // buttonV1 is shown only for Scale-Rotate, Rectangle Mesh, Array Mesh and Lean
                // Mesh, each time labelled eq.to X. Assign Const hides it explicitly.
                this.buttonV1.Text = "eq.to X";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton1 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Parallelogram")
            {
                this.labelV0.Text = "axisX angle";
                this.labelV1.Text = "axisY angle";
                // Parallelogram hides box 2 and blanks its label; FanShape and Ellipse do the
                // same.
                this.labelV2.Text = "";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Trapezoid1")
            {
                this.labelV0.Text = "Top factor";
                this.labelV1.Text = "Bottom factor";
                this.labelV2.Text = "Tilt angle";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Trapezoid2")
            {
                this.labelV0.Text = "Left angle";
                this.labelV1.Text = "Right angle";
                this.labelV2.Text = "Width factor";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Perspective")
            {
                this.labelV0.Text = "Angle1";
                this.labelV1.Text = "Angle2";
                this.labelV2.Text = "Distance";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "FanShape")
            {
                this.labelV0.Text = "Central angle";
                this.labelV1.Text = "Tilt angle";
                this.labelV2.Text = "";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Cylinder")
            {
                this.labelV0.Text = "dLeft";
                this.labelV1.Text = "dRight";
                this.labelV2.Text = "Tilt angle";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Ellipse")
            {
                this.labelV0.Text = "dLeft";
                this.labelV1.Text = "dRight";
                this.labelV2.Text = "";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "Angle";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = true;
                showText4 = true;
                showText5 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Rectangle Mesh")
            {
                // Rectangle Mesh is the only geometric layout that hides box 5 and buttonV5.
                this.labelV0.Text = "interval X";
                this.labelV1.Text = "interval Y";
                this.labelV2.Text = "Rotate Angle";
                this.labelV3.Text = "OriginX factor";
                this.labelV4.Text = "OriginY factor";
                this.labelV5.Text = "";
                this.buttonV1.Text = "eq.to X";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = false;
                showButton1 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Array Mesh")
            {
                // Array Mesh and Lean Mesh are set up identically: only the two factors, the angle
                // box and the eq.to X and +90deg buttons are shown.
                this.labelV0.Text = "factorX";
                this.labelV1.Text = "factorY";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "Angle";
                this.buttonV1.Text = "eq.to X";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = true;
                showButton1 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Lean Mesh")
            {
                this.labelV0.Text = "factorX";
                this.labelV1.Text = "factorY";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "Angle";
                this.buttonV1.Text = "eq.to X";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV5.Text = "+90deg";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = true;
                showButton1 = true;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = true;
            }
            else if (item == "Copy in Mesh")
            {
                this.labelV0.Text = "X+";
                this.labelV1.Text = "Y+";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Copy from 2nd")
            {
                // For Copy from 2nd the labels are option names rather than quantities, and
                // buttonV1 gets an empty text while staying hidden.
                this.labelV0.Text = "Simple Copy";
                this.labelV1.Text = "fit to Rectangle";
                this.labelV2.Text = "fit to X-axis";
                this.labelV3.Text = "fit to Y-axis";
                this.labelV4.Text = "fit Parallelogram";
                this.labelV5.Text = "";
                this.buttonV1.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = true;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Reflection")
            {
                this.labelV0.Text = "Left-Right";
                this.labelV1.Text = "Up-Down";
                this.labelV2.Text = "Both";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = false;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Jam Grid")
            {
                // Jam Grid, Plow Grid and Add-Del Mesh share one layout of four side values with
                // no value buttons.
                this.labelV0.Text = "Left";
                this.labelV1.Text = "Right";
                this.labelV2.Text = "Upside";
                this.labelV3.Text = "Downside";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Plow Grid")
            {
                this.labelV0.Text = "Left";
                this.labelV1.Text = "Right";
                this.labelV2.Text = "Upside";
                this.labelV3.Text = "Downside";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Add-Del Mesh")
            {
                this.labelV0.Text = "Left";
                this.labelV1.Text = "Right";
                this.labelV2.Text = "Upside";
                this.labelV3.Text = "Downside";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Insert Mesh")
            {
                this.labelV0.Text = "Num of Lines";
                this.labelV1.Text = "Num of Columns";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Delete Mesh")
            {
                this.labelV0.Text = "Lines";
                this.labelV1.Text = "Columns";
                this.labelV2.Text = "Both";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = false;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if (item == "Mask")
            {
                this.labelV0.Text = "Mask-on";
                this.labelV1.Text = "Mask-off";
                this.labelV2.Text = "Invert";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV2.Text = "--";
                this.buttonV3.Text = "--";
                this.buttonV4.Text = "--";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = false;
                showText4 = false;
                showText5 = false;
                showButton2 = false;
                showButton3 = false;
                showButton4 = false;
                showButton5 = false;
            }
            else if ((((item == "Mesh-Linear") || (item == "Pixel-Linear")) || (item == "Bright by Color")) || (item == "B-by-C Pixel"))
            {
                // These four items and the two in the next branch get the same layout: only box 5
                // for the quadric angle, plus the Reset, Fix and +30deg buttons.
                this.labelV0.Text = "";
                this.labelV1.Text = "";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "Angle for Quadric";
                this.buttonV3.Text = "Reset";
                this.buttonV4.Text = "Fix";
                this.buttonV5.Text = "+30deg";
                showText0 = false;
                showText1 = false;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = true;
                showButton2 = false;
                showButton3 = true;
                showButton4 = true;
                showButton5 = true;
            }
            else if ((item == "Add Avg") || (item == "Contrast 2"))
            {
                this.labelV0.Text = "";
                this.labelV1.Text = "";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "Angle for Quadric";
                this.buttonV3.Text = "Reset";
                this.buttonV4.Text = "Fix";
                this.buttonV5.Text = "+30deg";
                showText0 = false;
                showText1 = false;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = true;
                showButton2 = false;
                showButton3 = true;
                showButton4 = true;
                showButton5 = true;
            }
            else if ((item == "Point-wise") || (item == "B-by-C Point"))
            {
                this.labelV0.Text = "";
                this.labelV1.Text = "";
                this.labelV2.Text = "";
                this.labelV3.Text = "";
                this.labelV4.Text = "";
                this.labelV5.Text = "Angle for Quadric";
                // Point-wise and B-by-C Point differ from that layout only by showing buttonV2 as
                // Conjnc. This is the only branch here that shows buttonV2, whose click is handled
                // by the method named buttonV2_Click below.
                this.buttonV2.Text = "Conjnc";
                this.buttonV3.Text = "Reset";
                this.buttonV4.Text = "Fix";
                this.buttonV5.Text = "+30deg";
                showText0 = false;
                showText1 = false;
                showText2 = false;
                showText3 = false;
                showText4 = false;
                showText5 = true;
                showButton2 = true;
                showButton3 = true;
                showButton4 = true;
                showButton5 = true;
            }
            else if ((item == "Assign Const") || (item == "B-by-C Const"))
            {
                // Assign Const and B-by-C Const show boxes 0 to 3 for the four corners, with
                // buttons 3 to 5 as Reset, Fix and Init.
                this.labelV0.Text = "Upper Left";
                this.labelV1.Text = "Upper Right";
                this.labelV2.Text = "Lower Left";
                this.labelV3.Text = "Lower Right";
                this.labelV4.Text = "";
                this.labelV5.Text = "";
                this.buttonV3.Text = "Reset";
                this.buttonV4.Text = "Fix";
                this.buttonV5.Text = "Init.";
                showText0 = true;
                showText1 = true;
                showText2 = true;
                showText3 = true;
                showText4 = false;
                showText5 = false;
                showButton1 = false;
                showButton2 = false;
                showButton3 = true;
                showButton4 = true;
                showButton5 = true;
            }
            // Visibility is applied once, after the branch, so every box and button is set on each
            // call, including those the chosen branch never mentions.
            this.textBoxV0.Visible = showText0;
            this.textBoxV1.Visible = showText1;
            this.textBoxV2.Visible = showText2;
            this.textBoxV3.Visible = showText3;
            this.textBoxV4.Visible = showText4;
            this.textBoxV5.Visible = showText5;
            // buttonV0 is hidden in every layout.
            this.buttonV0.Visible = false;
            this.buttonV1.Visible = showButton1;
            this.buttonV2.Visible = showButton2;
            this.buttonV3.Visible = showButton3;
            this.buttonV4.Visible = showButton4;
            this.buttonV5.Visible = showButton5;
        }

        /// <summary>
        /// Copies the display bounds into boxes 1 to 4, rounded to whole numbers by F0. Box 5 gets
        /// the height-to-width ratio relative to the image shape. The values are read through a raw
        /// pointer, so DisplayData.Bounds must point at a valid magnfd while this runs.
        /// </summary>
        private unsafe void reftext()
        {
            magnfd* bounds = this.DisplayData.Bounds;
            this.textBoxV1.Text = bounds->x.ToString("F0");
            this.textBoxV2.Text = bounds->y.ToString("F0");
            this.textBoxV3.Text = bounds->w.ToString("F0");
            this.textBoxV4.Text = bounds->h.ToString("F0");
            // Guards the division by w: a zero width would give infinity or NaN, so the box shows
            // asterisks instead.
            if (bounds->w != 0f)
            {
                ImageBuffer img = this.DisplayData.img;
                // Multiplies the bounds aspect h/w by the image's Width/Height. For a 400x200
                // image with bounds 100 wide and 100 high, 400 * (100 / 100) / 200 gives 2.000.
                // Bounds with the same shape as the image give 1.000. The quotient is kept in
                // double until the final cast.
                float ratio = (float) (img.Width * ((double) bounds->h / bounds->w) / img.Height);
                this.textBoxV5.Text = ratio.ToString("F3");
            }
            else
            {
                this.textBoxV5.Text = "*****";
            }
        }

        /// <summary>
        /// Enables or disables controls from meshon and mosmd. mosmd 0x13 turns off all three
        /// groups, mosmd 2 turns off the file and selector groups, and meshon below 3 turns off
        /// only the file group.
        /// </summary>
        private void operationenable()
        {
            // All three flags start enabled and are only ever cleared below.
            bool fileEnabled = true;
            bool selectorEnabled = true;
            bool imageEnabled = true;
            if ((this.meshon < 3) || ((this.mosmd == 2) || (this.mosmd == 0x13)))
            {
                fileEnabled = false;
            }
            if ((this.mosmd == 2) || (this.mosmd == 0x13))
            {
                selectorEnabled = false;
            }
            // 0x13 is the only mosmd value that also locks the image controls.
            if (this.mosmd == 0x13)
            {
                imageEnabled = false;
            }
            // The File menu and the grid selection item share one flag. The image flag drives the
            // transform type box, the display menu, the image box and the three switch buttons
            // together.
            this.FileToolStripMenuItem.Enabled = fileEnabled;
            this.selectGridToolStripMenuItem.Enabled = fileEnabled;
            this.comboBoxVr.Enabled = selectorEnabled;
            this.comboBoxTransType.Enabled = imageEnabled;
            this.displayToolStripMenuItem.Enabled = imageEnabled;
            this.comboBoxImg.Enabled = imageEnabled;
            this.buttonSwitchImg.Enabled = imageEnabled;
            this.buttonSwitch3rd.Enabled = imageEnabled;
            this.buttonSwitchDst.Enabled = imageEnabled;
        }

        /// <summary>
        /// At each point marked in dspsel.PointMap, replaces up to four nearby mesh floats with
        /// their mean, then recomputes cells and hands the display data to the parent form. It does
        /// nothing unless tileOrder[0, 0] is below 2, DisplayData.type is at most 1, and at least
        /// one point is selected.
        /// </summary>
        private unsafe void buttonV2_Click(object sender, EventArgs e)
        {
            int cnt = 0;
            // cnt is only a flag: it becomes 1 when both the tile order test and the data type
            // test pass.
            if ((this.tileOrder[0, 0] < 2) && (this.DisplayData.type <= 1))
            {
                cnt = 1;
            }
            if ((this.dspsel.PointSumCount > 0) && (cnt == 1))
            {
                int width = this.meshBufferWidth;
                int height = this.meshBufferHeight;
                int selectedIndex = this.comboBoxVr.SelectedIndex;
                // dspwait is called before any mesh memory is changed.
                this.dspwait();
                int transformType = this.trnsftype;
                // trnsftype below 8 averages a single channel, Channels[trnsftype - 3], so 3 picks
                // channel 0 and 7 picks channel 4. Values 8 to 10 take the paired branch below. At
                // 11 or above no channel is touched, but the parent update and the redraw at the
                // end still run.
                if (transformType < 8)
                {
                    // Walks the channel as raw bytes: each point takes 8 bytes of mesh and one
                    // byte of selection map. Both pointers advance together through (width + 1) *
                    // (height + 1) points, because the loops run down to 0 inclusive.
                    byte* current = (byte*) this.DisplayMesh.Channels[transformType - 3];
                    byte* selected = this.dspsel.PointMap;
                    // The inner loop moves (width + 1) * 8 bytes, and rowSkip adds width * 8 - 8
                    // more, so each row advances 16 * width bytes in total. With width 10 that is
                    // 88 + 72 = 160.
                    int rowSkip = (width * 8) - 8;
                    // row and column count down from height and width to 0. They only decide which
                    // of the four reads lie inside the mesh; the pointers themselves always move
                    // forward.
                    for (int row = height; row >= 0; row--)
                    {
                        for (int column = width; column >= 0; column--)
                        {
                            if (*selected > 0)
                            {
                                // The four candidates sit at current, current - 4, current - width
                                // * 8 and current - width * 8 - 4 bytes. Candidates needing column
                                // < width are skipped on the first column of a row, and those
                                // needing row < height on the first row. Those needing column > 0
                                // or row > 0 are skipped on the last column or last row.
                                float sum = 0f;
                                int count = 0;
                                if ((column < width) && (row < height))
                                {
                                    sum += *((float*) ((current - (width * 8)) - 4));
                                    count++;
                                }
                                if ((column > 0) && (row < height))
                                {
                                    sum += *((float*) (current - (width * 8)));
                                    count++;
                                }
                                if ((column < width) && (row > 0))
                                {
                                    sum += *((float*) (current - 4));
                                    count++;
                                }
                                if ((column > 0) && (row > 0))
                                {
                                    sum += *((float*) current);
                                    count++;
                                }
                                // With width and height both at least 1, every point has at least
                                // one candidate, so count is never zero. At the very first point
                                // of the walk, only the value at current counts.
                                sum = sum / ((float) count);
                                // The mean is written back, in place, to the same candidates it
                                // was read from. A later selected point that shares a position
                                // therefore reads the already averaged value, so the walk order
                                // affects the result.
                                if ((column < width) && (row < height))
                                {
                                    *((float*) ((current - (width * 8)) - 4)) = sum;
                                }
                                if ((column > 0) && (row < height))
                                {
                                    *((float*) (current - (width * 8))) = sum;
                                }
                                if ((column < width) && (row > 0))
                                {
                                    *((float*) (current - 4)) = sum;
                                }
                                if ((column > 0) && (row > 0))
                                {
                                    *((float*) current) = sum;
                                }
                            }
                            current += 8;
                            selected++;
                        }
                        current += rowSkip;
                    }
                    // culclrc is given the same channel index that was just averaged.
                    this.DisplayCells.culclrc(this.DisplayMesh, this.trnsftype - 3);
                }
                else if (transformType < 11)
                {
                    // Integer division maps the combo index to a channel pair. Indexes 2 to 5 give
                    // 0, as do 0 and 1, since C# division truncates toward zero; indexes 6 to 9
                    // give 1. offset is then 5 or 7, so index 6 averages channels 7 and 8.
                    selectedIndex = (selectedIndex - 2) / 4;
                    int offset = (selectedIndex * 2) + 5;
                    // remaining makes the same averaging pass run twice: once on Channels[offset]
                    // and once on Channels[offset + 1].
                    int remaining = 2;
                    int rowSkip = (width * 8) - 8;
                    do
                    {
                        // Both pointers are reset at the start of each pass, because the first
                        // pass leaves them past the end of the data.
                        byte* current = (byte*) this.DisplayMesh.Channels[offset];
                        byte* selected = this.dspsel.PointMap;
                        for (int row = height; row >= 0; row--)
                        {
                            for (int column = width; column >= 0; column--)
                            {
                                if (*selected > 0)
                                {
                                    float sum = 0f;
                                    int count = 0;
                                    if ((column < width) && (row < height))
                                    {
                                        sum += *((float*) ((current - (width * 8)) - 4));
                                        count++;
                                    }
                                    if ((column > 0) && (row < height))
                                    {
                                        sum += *((float*) (current - (width * 8)));
                                        count++;
                                    }
                                    if ((column < width) && (row > 0))
                                    {
                                        sum += *((float*) (current - 4));
                                        count++;
                                    }
                                    if ((column > 0) && (row > 0))
                                    {
                                        sum += *((float*) current);
                                        count++;
                                    }
                                    sum = sum / ((float) count);
                                    if ((column < width) && (row < height))
                                    {
                                        *((float*) ((current - (width * 8)) - 4)) = sum;
                                    }
                                    if ((column > 0) && (row < height))
                                    {
                                        *((float*) (current - (width * 8))) = sum;
                                    }
                                    if ((column < width) && (row > 0))
                                    {
                                        *((float*) (current - 4)) = sum;
                                    }
                                    if ((column > 0) && (row > 0))
                                    {
                                        *((float*) current) = sum;
                                    }
                                }
                                current += 8;
                                selected++;
                            }
                            current += rowSkip;
                        }
                        offset += 1;
                        remaining--;
                    }
                    while (remaining > 0);
                    // culclrc receives selectedIndex + 5, which is 5 for the first channel pair
                    // and 6 for the second.
                    this.DisplayCells.culclrc(this.DisplayMesh, selectedIndex + 5);
                }
                // Bank 0 gets an extra transfrmc call before transfrm; every bank then gets
                // transfrm with its own bank number.
                if (this.DisplayBank == 0)
                {
                    ((maincontroll) this.parentForm).transfrmc(this.DisplayData);
                }
                ((maincontroll) this.parentForm).transfrm(this.DisplayData, this.DisplayBank);
                // The redraw and clrmaxcom(2) come after the parent update, so they run once the
                // changed mesh has been passed on.
                this.dspformimg(1, 1, 1);
                this.clrmaxcom(2);
            }
        }

        /// <summary>
        /// Reacts only to typing: the Focused test ignores text set by code while the box lacks
        /// focus. In mosmd 0x13 with trnsftype below 3, it reruns the transform chain in order:
        /// transfmsh, the selection average, mshbufcul(1) and a redraw. For trnsftype 3 to 10 it
        /// calls clrconst instead.
        /// </summary>
        private void textBoxV0_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxV0.Focused && ((this.mosmd == 0x13) && (this.trnsftype < 3)))
            {
                // EditedBox is set first, so it already names box 0 when transfmsh and the calls
                // after it run.
                this.EditedBox = 0;
                this.transfmsh();
                this.dspsel.selaveragebox(this.DisplayMesh);
                this.mshbufcul(1);
                this.dspformimg(1, 0, 0);
            }
            else if (this.textBoxV0.Focused && (this.trnsftype >= 3) && (this.trnsftype < 11)) this.clrconst();
        }

        /// <summary>
        /// Mirrors the box 0 handler with EditedBox set to 5, but has no clrconst branch, so edits
        /// here do nothing when trnsftype is 3 or above. The ratio that reftext writes into this
        /// box is ignored unless the box has focus at that moment.
        /// </summary>
        private void textBoxV5_TextChanged(object sender, EventArgs e)
        {
            if (this.textBoxV5.Focused && ((this.mosmd == 0x13) && (this.trnsftype < 3)))
            {
                this.EditedBox = 5;
                this.transfmsh();
                this.dspsel.selaveragebox(this.DisplayMesh);
                this.mshbufcul(1);
                this.dspformimg(1, 0, 0);
            }
        }

        /// <summary>
        /// When disposing, ReleaseResources runs first, and base.Dispose(true) sits in finally so
        /// the base form is disposed even if ReleaseResources throws. On the finalizer path only
        /// base.Dispose(false) runs, and ReleaseResources is skipped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
