/*
 * Holds the state of the main window as instance fields shared by the partial class's methods:
 * drawing and control-panel bitmaps, mesh, image and selection objects, view geometry in window,
 * buffer and image coordinates, magnification settings, raw pointers, and the WinForms controls
 * and menu items the form shows. ReleaseResources is the teardown step. It drops the tile grid and
 * parent-form references and disposes the component container when one exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace imgmesh {

 public partial class mainform : Form
 {
  /// <summary>
  /// Two-dimensional grid of MeshDisplay objects. ReleaseResources sets this reference to null, so
  /// the form no longer keeps the grid reachable through it.
  /// </summary>
  MeshDisplay[,] tiles;
  /// <summary>
  /// Every one of the nine slots starts at -1, a value that differs from any non-negative index.
  /// Code that reads a slot can therefore tell whether it has been assigned since construction.
  /// </summary>
  int[,] tileOrder   = new int[,] { { -1, -1, -1 },
                                    { -1, -1, -1 },
                                    { -1, -1, -1 } };
  
  /// <summary>
  /// Reference to another Form, held only by this field. ReleaseResources clears it so this form no
  /// longer points at that one.
  /// </summary>
  Form parentForm;
  Bitmap BufferBitmap;   // buffer of drawing window
  Bitmap ControlBitmap; // Control panel
  Bitmap bmpwait;
  MeshDisplay DisplayData;
  ImageBuffer dspimg;
  MeshData DisplayMesh;
  MeshData oldmsh;
  Selection dspsel;
  MeshCells DisplayCells;
  ColorPalette MeshColor;
  byte mosmd,
       meshon,
       submesh,
       antialiasch,
       thindiffusionch;
  /// <summary>
  /// Integer state for frames, display selection, transform type, point sizes and the mesh buffer.
  /// It sits beside the mshbuf pointer, which holds the buffer's contents.
  /// </summary>
  int  frameNumber,
       DisplayBank,
       DisplayIndex,
       referenceIndex,
       trnsftype,
       EditedBox,
       WindowSizeChanged,  // >0, buffer will be initialized
       PointSize,
       SelectedPointSize,
       PointSizeFactor, 
       meshBufferWidth,
       meshBufferHeight,
       mshbufst;
  float WheelStep, // image pixel per wheel
        WheelMagnification, // magnification per wheel
        displayMagnification,  // display magnification
        Threshold; // threshold for px diff
  /// <summary>
  /// Whole-pixel sizes for the window and its target and change, plus BufferSize. BufferSize must
  /// stay in step with BufferBitmap's dimensions.
  /// </summary>
  Size  WindowSize,   // window size
        WindowChange,
        TargetWindowSize,
        BufferSize;   // BufferBitmap size
  Size  WindowPoint,
        WindowSpacing;
  Rectangle WindowRectangle;  // window rectangle
  /// <summary>
  /// Floating-point counterpart of the integer window geometry, so positions scaled by a fractional
  /// magnification keep their fraction.
  /// </summary>
  RectangleF BufferRectangle;   // BufferBitmap rectangle
  SizeF DisplayPoint,  // Image pixel position
        dporg,
        cporg;
  SizeF ControlPoint;
  Size BufferPoint;  // start point of bitmap
  Rectangle BufferBounds;
  /// <summary>
  /// The decimal type matches NumericUpDown.Value, which is decimal. Magnification can pass between
  /// this field and numericUpDownMgnf without conversion.
  /// </summary>
  decimal CommonMagnification;
  decimal increment02,increment05,increment10,increment20,increment40; // magni 0.2,0.5,1,2,4
  /// <summary>
  /// The pointer fields need the project to allow unsafe code. The garbage collector neither tracks
  /// nor moves the memory they address, so each one is valid only while the memory it was given is
  /// still allocated.
  /// </summary>
  unsafe float* ClickColor;      // color of clicked area
  unsafe float* NumberColor;      // color of num.
  unsafe float* ColorValues;
  unsafe magnfd* PreviousMagnification;
  unsafe posflt* ClickPositionF;
  unsafe posflt* arrow;
  unsafe posint* mshbuf;     // mesh buffer
  unsafe posint* ClickPositions;
  unsafe posint* boxps;
  unsafe posint* PointSizes;
  /// <summary>
  /// Per-slot image positions and magnifications, held as rectangular arrays in float and decimal
  /// units.
  /// </summary>
  SizeF[,] imagePositions;
  decimal[,] imageMagnifications;
  HScrollBar hScrollBar1;
  VScrollBar vScrollBar1;
  Button buttonMCL;
  NumericUpDown numericUpDownMgnf;
  ComboBox comboBoxCoordfix,
           comboBoxImg,
           comboBoxTransType,
           comboBoxVr;
  Button  buttonSwitchImg,
          buttonSwitch3rd,
          buttonSwitchDst;
  Label  labelCoord,     // coordinate of mouse
         labelCodef,
         labelCogrd,
         labelCoHue,
         labelTEST;
  /// <summary>
  /// Six textbox, label and button trios declared in parallel, so index N in each family names one
  /// row of related controls.
  /// </summary>
  TextBox textBoxV0, textBoxV1, textBoxV2, textBoxV3, textBoxV4, textBoxV5;
  Label labelV0, labelV1, labelV2, labelV3, labelV4, labelV5;
  Button buttonV0, buttonV1, buttonV2, buttonV3, buttonV4, buttonV5;
  PictureBox pictureBoxCNTL;
  Label labelVCOM1,
        labelVCOM2,
        labelVCOM0;
  /// <summary>
  /// Menu strip and its items, declared with an explicit private modifier. That matches the
  /// implicit private access of the fields above.
  /// </summary>
  private MenuStrip menuStrip1;
  private ToolStripMenuItem FileToolStripMenuItem;
  private ToolStripMenuItem loadImageToolStripMenuItem;
  private ToolStripMenuItem addImageToolStripMenuItem;
  private ToolStripMenuItem forSourceToolStripMenuItem;
  private ToolStripMenuItem forReferenceToolStripMenuItem;
  private ToolStripMenuItem deleteImageToolStripMenuItem;
  private ToolStripMenuItem saveImageToolStripMenuItem;
  private ToolStripMenuItem loadMeshToolStripMenuItem;
  private ToolStripMenuItem saveMeshToolStripMenuItem;
  private ToolStripSeparator toolStripSeparator1;
  private ToolStripMenuItem selectGridToolStripMenuItem;
  private ToolStripMenuItem selectAllToolStripMenuItem;
  private ToolStripMenuItem releaseAllToolStripMenuItem;
  private ToolStripMenuItem inversionToolStripMenuItem;
  private ToolStripMenuItem invertionsqToolStripMenuItem;
  private ToolStripMenuItem unmaskedToolStripMenuItem;
  private ToolStripMenuItem copy2ndTo1stToolStripMenuItem;
  private ToolStripMenuItem leftToolStripMenuItem;
  private ToolStripMenuItem leftallToolStripMenuItem;
  private ToolStripMenuItem left20ToolStripMenuItem;
  private ToolStripMenuItem left05ToolStripMenuItem;
  private ToolStripMenuItem left02toolStripMenuItem;
  private ToolStripMenuItem left01ToolStripMenuItem;
  private ToolStripMenuItem leftm1ToolStripMenuItem;
  private ToolStripMenuItem shiftL1ToolStripMenuItem;
  private ToolStripMenuItem rightToolStripMenuItem;
  private ToolStripMenuItem rightallToolStripMenuItem;
  private ToolStripMenuItem right20ToolStripMenuItem;
  private ToolStripMenuItem right05ToolStripMenuItem;
  private ToolStripMenuItem right02toolStripMenuItem;
  private ToolStripMenuItem right01ToolStripMenuItem;
  private ToolStripMenuItem rightm1ToolStripMenuItem;
  private ToolStripMenuItem shiftR1ToolStripMenuItem;
  private ToolStripMenuItem upsideToolStripMenuItem;
  private ToolStripMenuItem upsideallToolStripMenuItem;
  private ToolStripMenuItem upside20ToolStripMenuItem;
  private ToolStripMenuItem upside05ToolStripMenuItem;
  private ToolStripMenuItem upside02toolStripMenuItem;
  private ToolStripMenuItem upside01ToolStripMenuItem;
  private ToolStripMenuItem upsidem1ToolStripMenuItem;
  private ToolStripMenuItem shiftU1ToolStripMenuItem;
  private ToolStripMenuItem downsideToolStripMenuItem;
  private ToolStripMenuItem downsideallToolStripMenuItem;
  private ToolStripMenuItem downside20ToolStripMenuItem;
  private ToolStripMenuItem downside05ToolStripMenuItem;
  private ToolStripMenuItem downside02toolStripMenuItem;
  private ToolStripMenuItem downside01ToolStripMenuItem;
  private ToolStripMenuItem downsidem1ToolStripMenuItem;
  private ToolStripMenuItem shiftD1ToolStripMenuItem;
  private ToolStripMenuItem displayToolStripMenuItem;
  private ToolStripMenuItem redrawToolStripMenuItem;
  private ToolStripMenuItem meshonpToolStripMenuItem;
  private ToolStripMenuItem meshOnToolStripMenuItem;
  private ToolStripMenuItem meshon5ToolStripMenuItem;
  private ToolStripMenuItem meshon4ToolStripMenuItem;
  private ToolStripMenuItem meshon3ToolStripMenuItem;
  private ToolStripMenuItem meshon2ToolStripMenuItem;
  private ToolStripMenuItem meshon1ToolStripMenuItem;
  private ToolStripMenuItem sizeOfPointToolStripMenuItem;
  private ToolStripMenuItem point01ToolStripMenuItem;
  private ToolStripMenuItem point02ToolStripMenuItem;
  private ToolStripMenuItem point03ToolStripMenuItem;
  private ToolStripSeparator toolStripSeparator2;
  private ToolStripMenuItem backgroundToolStripMenuItem;
  private ToolStripMenuItem backToolStripMenuItem;
  private ToolStripMenuItem ref1ToolStripMenuItem;
  private ToolStripMenuItem ref2ToolStripMenuItem;
  private ToolStripMenuItem ref3ToolStripMenuItem;
  private ToolStripMenuItem softenEdgeToolStripMenuItem;
  private ToolStripMenuItem edge0ToolStripMenuItem;
  private ToolStripMenuItem edge1ToolStripMenuItem;
  private ToolStripMenuItem edge2ToolStripMenuItem;
  private ToolStripMenuItem edge4ToolStripMenuItem;
  private ToolStripMenuItem edge6ToolStripMenuItem;
  /// <summary>
  /// Container for components owned by the form. It can be null, which is why ReleaseResources
  /// checks it before disposing.
  /// </summary>
  private System.ComponentModel.IContainer components;
  private ToolStripMenuItem antialiasToolStripMenuItem;
  private ToolStripMenuItem thinDifToolStripMenuItem;
  /// <summary>
  /// Clears the two object references and disposes the component container. Disposing a Container
  /// disposes each component added to it.
  /// </summary>
  private void ReleaseResources() {
    tiles = null; 
    parentForm = null;
    // Without this check, a form that never created the container would throw a
    // NullReferenceException during teardown.
    if (components != null)
    {
     components.Dispose();
    }
   }
  }
}
