/*
 * Implements the display and edit menus of the main mesh form: column-wise edits of the mark value
 * (mort) held in the mesh buffer records, background, mesh-style and point-size choices, and the
 * anti-alias, thin-diffusion and mask-width toggles. It also switches the shown image through a
 * most-recently-used order kept in tileOrder, fills the transform type and variant combo boxes,
 * and fills or restores the per-cell color channels. Antialias, thin diffusion and mask width are
 * copied between this form and its parent maincontroll, in either direction depending on the ch
 * argument. Most handlers end with setbufpos, then mshbufcul, then dspformimg, so that a changed
 * state is recomputed and redrawn in that order.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace imgmesh
{
    /// <summary>
    /// メイン画面
    /// </summary>
    public unsafe partial class mainform : Form
    {
        /// <summary>
        /// Grows every vertical run of marked cells downward. Each column of the
        /// (meshBufferWidth+1) x (meshBufferHeight+1) grid is walked from row 0 to the bottom. A
        /// cell whose mort is above 0 restarts a countdown of n, and while the countdown is
        /// positive the cell gets mort 100. With n = 3, a marked row r sets rows r, r+1 and r+2 to
        /// 100.
        /// </summary>
        private void downsideadd(int n)         // 下位オフセットの全体加算
        {
            int m;
            posint* p;
            int l, i;
            int ax = meshBufferWidth;
            // Step in posint records from one grid row to the next: mshbufst records per point
            // times (width + 1) points per row.
            int cx = mshbufst * (ax + 1);
            m = 0;
            if (0 <= ax)
            {
                do
                {
                    l = 0;
                    // Each walk over mshbuf in this file starts 3 records past the point's base
                    // and moves mshbufst records per grid point. Here the walk starts at column m
                    // of row 0.
                    p = mshbuf + mshbufst * m + 3;
                    i = meshBufferHeight;
                    if (i >= 0)
                    {
                        do
                        {
                            int n_ch;
                            // Only a positive mort reloads the countdown. A zero or negative cell
                            // inherits the remaining count from the cell above it, so a run
                            // extends until the countdown reaches 0 or the column ends.
                            if (p->mort <= 0)
                            {
                                n_ch = l;
                            }
                            else
                            {
                                n_ch = n;
                            }
                            l = n_ch;
                            if (l > 0)
                            {
                                // The marked cell itself is also rewritten, so any positive mark
                                // becomes exactly 100.
                                p->mort = 100;
                                l = l - 1;
                            }
                            p += cx;
                            i = i - 1;
                        }
                        while (i >= 0);
                    }
                    m = m + 1;
                }
                while (m <= meshBufferWidth);
            }
            // Recomputes buffer positions and mesh data and redraws the form after the mark
            // change. trnsfenable then updates the transform controls.
            setbufpos(1);
            mshbufcul(2);
            dspformimg(1, 1, 1);
            trnsfenable();
        }

        private void downsideallToolStripMenuItem_Click(object sender, EventArgs e)////ダウン全体
        {
            // 30000 fills every cell below the first mark down to the bottom edge, as long as the
            // grid has fewer than 30000 rows.
            downsideadd(30000);
        }

        private void downside20ToolStripMenuItem_Click(object sender, EventArgs e)//ダウン20
        {
            // The count includes the marked cell itself, so 21 adds 20 rows below it. The same
            // holds for 6, 3 and 2 in the handlers below.
            downsideadd(21);
        }

        private void downside05ToolStripMenuItem_Click(object sender, EventArgs e)//ダウン05
        {
            downsideadd(6);
        }

        private void downside02toolStripMenuItem_Click(object sender, EventArgs e)//ダウン02
        {
            downsideadd(3);
        }

        private void downside01ToolStripMenuItem_Click(object sender, EventArgs e)//ダウン01
        {
            downsideadd(2);
        }

        /// <summary>
        /// Undoes one downward step by removing the lowest cell of each vertical run of nonzero
        /// marks. Each column is walked from the bottom row upward.
        /// </summary>
        private void downsidem1ToolStripMenuItem_Click(object sender, EventArgs e)//ダウン後外し
        {
            int l;
            posint* p;
            int k, i, j, n;
            int ax = meshBufferWidth;
            n = mshbufst * (ax + 1);
            k = 0;
            if (0 <= ax)
            {
                do
                {
                    j = 1;
                    i = meshBufferHeight;
                    // Starts at the bottom row of column k. The pointer moves up one row (n
                    // records) per step.
                    p = mshbuf + mshbufst * k + i * n + 3;
                    l = i;
                    if (l >= 0)
                    {
                        do
                        {
                            // A zero cell sets j to 2. The zero cell is then rewritten as 0 and j
                            // drops to 1, so the next cell above is cleared if it is still set. j
                            // starts at 1, which means the bottom cell is always cleared. For a
                            // column reading 0, 5, 5 from bottom to top, the first 5 becomes 0 and
                            // the upper 5 stays.
                            if (p->mort == 0)
                            {
                                j = 2;
                            }
                            if (j > 0)
                            {
                                p->mort = 0;
                                j = j - 1;
                            }
                            p -= n;
                            l = l - 1;
                        }
                        while (l >= 0);
                    }
                    k = k + 1;
                }
                while (k <= meshBufferWidth);
            }
            setbufpos(1);
            mshbufcul(2);
            dspformimg(1, 1, 1);
            trnsfenable();
        }

        /// <summary>
        /// Shifts the entire mark grid down one row. The top row becomes 0, and the marks that were
        /// in the bottom row are dropped.
        /// </summary>
        private void shiftD1ToolStripMenuItem_Click(object sender, EventArgs e)//上位下位共にシフト
        {
            int l;
            posint* p;
            int j, i;
            int ax = meshBufferWidth + 1;
            i = mshbufst;
            int dx = i * ax;
            j = meshBufferHeight;
            // Begins at the last record of the grid and walks backward. Because of this order,
            // each source row is read before it is overwritten.
            p = mshbuf + ((j + 1) * ax - 1) * i + 3;
            l = j;
            if (l >= 0)
            {
                do
                {
                    i = meshBufferWidth;
                    if (i >= 0)
                    {
                        do
                        {
                            if (l == 0)
                            {
                                p->mort = 0;
                            }
                            else
                            {
                                // Copies the value from the same column one row up, dx records
                                // earlier.
                                p->mort = (p - dx)->mort;
                            }
                            p -= mshbufst;
                            i = i - 1;
                        }
                        while (i >= 0);
                    }
                    l = l - 1;
                }
                while (l >= 0);
            }
            setbufpos(1);
            mshbufcul(2);
            dspformimg(1, 1, 1);
            trnsfenable();
        }
        //2回目の変形の元を現在の変形の元にする
        private void copy2ndTo1stToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i;
            byte* p;
            // Replaces every mort with the byte point map of the image shown before the current
            // one.
            posint* pi = mshbuf + 3;
            // tileOrder entry 1 is the previously shown image, because switchimg moves each chosen
            // image to entry 0. The % 2 folds bank codes 2 and 3 back to tile banks 0 and 1.
            p = tiles[tileOrder[0, 1] % 2, tileOrder[1, 1]].Mesh.ActiveSelection.PointMap;
            // There is one map byte per grid point, in the same row-major order as mshbuf.
            i = (meshBufferWidth + 1) * (meshBufferHeight + 1);
            if (i > 0)
            {
                do
                {
                    pi->mort = *p;
                    pi += mshbufst;
                    p = p + 1;
                    i = i - 1;
                }
                while (i > 0);
            }
            setbufpos(1);
            mshbufcul(2);
            dspformimg(1, 1, 1);
            trnsfenable();
        }
        //画像の写り方
        private void redrawToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Recomputes the transform through the parent form and redraws. Bank-0 images first
            // pass their tile data to transfrmca.
            dspwait();
            if (DisplayBank == 0)
            {
                ((maincontroll)parentForm).transfrmca(DisplayData);
            }
            ((maincontroll)parentForm).transfrma();
            dspformimg(1, 1, 1);
            clrmaxcom(2);
        }

        /// <summary>
        /// backと切り替えたらメッシュ区分バッファに反映する
        /// </summary>
        private void backToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing if background 0 is already selected. Otherwise it updates the menu
            // checks, recomputes the transform and redraws. ref1 to ref3 below follow the same
            // pattern with values 1 to 3.
            if (Module1.dstimgnm != 0)
            {
                dspwait();
                Module1.dstimgnm = 0;
                backgroundmenusetting(0);
                ((maincontroll)parentForm).transfrma();
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        private void ref1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Module1.dstimgnm != 1)
            {
                dspwait();
                Module1.dstimgnm = 1;
                backgroundmenusetting(0);
                ((maincontroll)parentForm).transfrma();
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        private void ref2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Module1.dstimgnm != 2)
            {
                dspwait();
                Module1.dstimgnm = 2;
                backgroundmenusetting(0);
                ((maincontroll)parentForm).transfrma();
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        private void ref3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Module1.dstimgnm != 3)
            {
                dspwait();
                Module1.dstimgnm = 3;
                backgroundmenusetting(0);
                ((maincontroll)parentForm).transfrma();
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        //バック選択メニューの反映
        private void backgroundmenusetting(int ch)
        {
            // With ch 1, each reference item is enabled only when tiles[1, k] exists for k = 1, 2
            // or 3. Any other ch leaves the Enabled states as they are.
            if (ch == 1)  //  該当値無しの有効無効処理
            {
                if (tiles[1, 1] == null)
                {
                    ref1ToolStripMenuItem.Enabled = false;
                }
                else
                {
                    ref1ToolStripMenuItem.Enabled = true;
                }
                if (tiles[1, 2] == null)
                {
                    ref2ToolStripMenuItem.Enabled = false;
                }
                else
                {
                    ref2ToolStripMenuItem.Enabled = true;
                }
                if (tiles[1, 3] == null)
                {
                    ref3ToolStripMenuItem.Enabled = false;
                }
                else
                {
                    ref3ToolStripMenuItem.Enabled = true;
                }
            }
            // Exactly one of the four items is checked when dstimgnm is between 0 and 3.
            backToolStripMenuItem.Checked = (Module1.dstimgnm == 0);
            ref1ToolStripMenuItem.Checked = (Module1.dstimgnm == 1);
            ref2ToolStripMenuItem.Checked = (Module1.dstimgnm == 2);
            ref3ToolStripMenuItem.Checked = (Module1.dstimgnm == 3);
        }
        //メッシュ種別の選択
        private void meshOnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This item toggles between style 10 and 0. Style 0 leaves none of the mesh items
            // checked.
            if (meshon == 10)
            {
                meshon = 0;
            }
            else
            {
                meshon = 10;
            }
            meshoncheck(meshon);
            trnsfenable();
            operationenable();
            // setbufpos(2) returns the mode that mshbufcul is called with.
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        private void meshon5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            meshon = 5;
            meshoncheck(5);
            trnsfenable();
            operationenable();
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        private void meshon4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            meshon = 4;
            meshoncheck(4);
            trnsfenable();
            operationenable();
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        private void meshon3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            meshon = 3;
            meshoncheck(3);
            trnsfenable();
            operationenable();
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        private void meshon2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            meshon = 2;
            meshoncheck(2);
            trnsfenable();
            operationenable();
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        private void meshon1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            meshon = 1;
            meshoncheck(1);
            trnsfenable();
            operationenable();
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        private void meshoncheck(byte c)
        {
            // Only the item whose value equals c is checked, so a value outside 10, 5, 4, 3, 2 and
            // 1 leaves all items unchecked.
            meshOnToolStripMenuItem.Checked = (c == 10);
            meshon5ToolStripMenuItem.Checked = (c == 5);
            meshon4ToolStripMenuItem.Checked = (c == 4);
            meshon3ToolStripMenuItem.Checked = (c == 3);
            meshon2ToolStripMenuItem.Checked = (c == 2);
            meshon1ToolStripMenuItem.Checked = (c == 1);
        }

        /// <summary>
        /// 格子密度
        /// </summary>
        private void point01ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            point01ToolStripMenuItem.Checked = true;
            point02ToolStripMenuItem.Checked = false;
            point03ToolStripMenuItem.Checked = false;
            // The three point items set PointSizeFactor to 3, 5 or 7. The image size is recomputed
            // before the buffer positions and mesh, so those use the new factor.
            PointSizeFactor = 3;
            setimgsize(0);
            setbufpos(1);
            mshbufcul(1);
            dspformimg(1, 1, 0);
        }

        private void point02ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            point01ToolStripMenuItem.Checked = false;
            point02ToolStripMenuItem.Checked = true;
            point03ToolStripMenuItem.Checked = false;
            PointSizeFactor = 5;
            setimgsize(0);
            setbufpos(1);
            mshbufcul(1);
            dspformimg(1, 1, 0);
        }

        private void point03ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            point01ToolStripMenuItem.Checked = false;
            point02ToolStripMenuItem.Checked = false;
            point03ToolStripMenuItem.Checked = true;
            PointSizeFactor = 7;
            setimgsize(0);
            setbufpos(1);
            mshbufcul(1);
            dspformimg(1, 1, 0);
        }

        /// <summary>
        /// アンチエイリアス
        /// </summary>
        public void antialset(int c, int ch) //アンチエイリアス建ての状態
        {
            // ch 2 reads the current state from the parent without redrawing. ch 0 sets it to c.
            // Any other ch flips it, so 0 becomes 1 and 1 becomes 0.
            if (ch == 2)
            {
                antialiasch = ((maincontroll)parentForm).antialch();
            }
            else
            if (ch == 0)
            {
                antialiasch = (byte)c;
            }
            else
            {
                antialiasch = (byte)(1 - antialiasch);
            }

            antialiasToolStripMenuItem.Checked = (antialiasch == 1);

            // Only a menu toggle (ch 1) pushes the new value to the parent together with
            // frameNumber.
            if (ch == 1)
            {
                dspwait();
                ((maincontroll)parentForm).antialset(antialiasch, frameNumber);
            }
            // The redraw is skipped for ch 2, which only copies the parent's state.
            if (ch < 2)
            {
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        private void antialiasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            antialset(0, 1);
        }
        /// <summary>
        /// 細線拡散
        /// </summary>
        public void thindifset(int c, int ch)//細線拡散などの状態
        {
            // Uses the same ch rules as antialset, here applied to the thin-diffusion flag.
            if (ch == 2)
            {
                thindiffusionch = ((maincontroll)parentForm).thindifch();
            }
            else
            if (ch == 0)
            {
                thindiffusionch = (byte)c;
            }
            else
            {
                thindiffusionch = (byte)(1 - thindiffusionch);
            }

            thinDifToolStripMenuItem.Checked = (thindiffusionch == 1);
            if (ch == 1)
            {
                dspwait();
                ((maincontroll)parentForm).thindifset(thindiffusionch, frameNumber);
            }
            if (ch < 2)
            {
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        private void thinDifToolStripMenuItem_Click(object sender, EventArgs e)
        {
            thindifset(0, 1);
        }

        /// <summary>
        /// 膨張収縮挿入
        /// </summary>
        public void SetMaskWidth(int c, int ch) //膨張収縮挿入
        {
            // ch 2 replaces c with the parent's current mask width.
            if (ch == 2)
            {
                c = ((maincontroll)parentForm).GetMaskWidthValue();
            }

            // Only widths 0, 1, 2, 4 and 6 have a menu item. Any other width leaves all five items
            // unchecked.
            edge0ToolStripMenuItem.Checked = (c == 0);
            edge1ToolStripMenuItem.Checked = (c == 1);
            edge2ToolStripMenuItem.Checked = (c == 2);
            edge4ToolStripMenuItem.Checked = (c == 4);
            edge6ToolStripMenuItem.Checked = (c == 6);

            // A menu click (ch 1) sends the width to the parent for frameNumber before the redraw.
            if (ch == 1)
            {
                dspwait();
                ((maincontroll)parentForm).maskwidth(c, frameNumber);
            }
            if (ch < 2)
            {
                dspformimg(1, 1, 1);
                clrmaxcom(2);
            }
        }

        //Edge
        private void edge0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetMaskWidth(0, 1);
        }

        private void edge1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetMaskWidth(1, 1);
        }

        private void edge2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetMaskWidth(2, 1);
        }

        private void edge4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetMaskWidth(4, 1);
        }

        private void edge6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetMaskWidth(6, 1);
        }

        private void buttonMCL_Click(object sender, EventArgs e)
        {
            // Steps the mesh color, shows the wait state, then rebuilds and redraws the mesh.
            MeshColor.mshclrinc();
            makewait();
            mshbufcul(setbufpos(2));
            dspformimg(1, 1, 0);
        }

        //イメージコンボボックス
        public unsafe void writecombo()
        {
            int n;
            string s = null;
            // The list is emptied first. It is then refilled between BeginUpdate and EndUpdate.
            comboBoxImg.Items.Clear();
            //コンボリストのロックと削除
            comboBoxImg.BeginUpdate();
            // Adds one entry per slot in tileOrder, imgprsnm * 2 + dstprsnm + 1 in total, in
            // most-recent-first order.
            for (n = 0; n < Module1.imgprsnm * 2 + Module1.dstprsnm + 1; n++)
            {
                // Code 0 or 1 gives the imdname of tile bank 0 or 1. Code 2 or 3 gives the imgname
                // of bank 0 or 1.
                if (tileOrder[0, n] == 0)
                {
                    s = tiles[0, tileOrder[1, n]].imdname;
                }
                else
                if (tileOrder[0, n] == 1)
                {
                    s = tiles[1, tileOrder[1, n]].imdname;
                }
                else
                if (tileOrder[0, n] == 2)
                {
                    s = tiles[0, tileOrder[1, n]].imgname;
                }
                else
                if (tileOrder[0, n] == 3)
                {
                    s = tiles[1, tileOrder[1, n]].imgname;
                }
                // For a code outside 0 to 3, s keeps the string from the previous entry, or null
                // for the first entry.
                comboBoxImg.Items.Add(s);
            }

            //コンボリストを再描画
            comboBoxImg.EndUpdate();
            // This raises SelectedIndexChanged with index 0, which the handler ignores, so
            // rebuilding the list does not switch images again.
            comboBoxImg.SelectedIndex = 0;
        }

        private void switchimg(int ch)
        {
            int n;
            float b;
            int p;
            SizeF xc1, xc1_0, xc2, wd2, ydf, wd1, pts;
            float gg1 = 2;
            // Saves the view for the image being left: DisplayPoint plus half of dporg, floored,
            // stored under the current bank and index.
            wd1 = Module1.sizediv(ref dporg, ref gg1);
            pts = DisplayPoint + wd1;
            ydf = Module1.sizefloor(ref pts);
            imagePositions[DisplayBank, DisplayIndex] = ydf;
            DisplayBank = tileOrder[0, ch];
            DisplayIndex = tileOrder[1, ch];
            // Moves entry ch to the front and shifts entries 0 to ch-1 back one place. For the
            // order A, B, C, choosing ch = 2 gives C, A, B.
            for (n = ch; n > 0; n--)
            {
                p = n - 1;
                tileOrder[0, n] = tileOrder[0, p];
                tileOrder[1, n] = tileOrder[1, p];
            }
            tileOrder[0, 0] = DisplayBank;
            tileOrder[1, 0] = DisplayIndex;

            //今回ペア切替
            if (DisplayBank > 1)
            {
                // Codes 2 and 3 select the img of tile bank 0 or 1, while codes 0 and 1 select its
                // Display image. The unfolded code stays in tileOrder, but DisplayBank is always 0
                // or 1 from here on.
                DisplayBank = DisplayBank % 2;
                DisplayData = tiles[DisplayBank, DisplayIndex];
                dspimg = DisplayData.img;
            }
            else
            {
                DisplayData = tiles[DisplayBank, DisplayIndex];
                dspimg = DisplayData.Display;
            }
            // The mesh data, selection and analyzer all follow the newly chosen tile.
            DisplayMesh = DisplayData.Mesh.MeshData;
            dspsel = DisplayData.Mesh.ActiveSelection;
            DisplayCells = DisplayData.Mesh.Analyzer;

            // Rebuilds the image list from the new order, so the chosen image is listed at index
            // 0.
            writecombo();
            switchcoordinate();
            gg1 = 2;
            // Half the window spacing divided by displayMagnification, then floored, converts half
            // the window into image units.
            xc2 = (SizeF)WindowSpacing;
            wd2 = Module1.sizediv(ref xc2, ref displayMagnification);
            xc1 = Module1.sizediv(ref wd2, ref gg1);
            xc1_0 = Module1.sizefloor(ref xc1);
            // The new DisplayPoint puts the saved view position of this bank and index at the
            // window center. Positions and magnifications are indexed by the folded bank, so codes
            // k and k + 2 share them.
            xc1 = imagePositions[DisplayBank, DisplayIndex] - xc1_0;
            DisplayPoint = xc1;
            // Restores this image's own magnification into the shared value and the spin box.
            CommonMagnification = imageMagnifications[DisplayBank, DisplayIndex];
            displayMagnification = decimal.ToSingle(CommonMagnification);
            numericUpDownMgnf.Value = CommonMagnification;
            b = displayMagnification;

            // Chooses the spin-box step by magnification range. For example, 1.5 falls in the
            // range from 1 up to 2 and gets increment10.
            if (b < 0.5F)
            {
                numericUpDownMgnf.Increment = increment02;
            }
            else
            if (b < 1)
            {
                numericUpDownMgnf.Increment = increment05;
            }
            else
            if (b < 2)
            {
                numericUpDownMgnf.Increment = increment10;
            }
            else
            if (b < 4)
            {
                numericUpDownMgnf.Increment = increment20;
            }
            else
            {
                numericUpDownMgnf.Increment = increment40;
            }

            labelCoord.Text = "";//座標
            labelCodef.Text = "";
            labelCogrd.Text = "";

            // Resizes, recomputes buffer positions and mesh, then redraws for the new image.
            setimgsize(1);
            setbufpos(1);
            mshbufcul(1);
            dspformimg(1, 1, 0);

            // Adds or removes the "replace Ref" transform item to match the new image's type.
            ttypemenu(1);
            trnsfenable();
            clrmaxcom(0);
            backupclr();
        }

        private void comboBoxImg_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the image already shown, so only a later entry causes a switch.
            int n = comboBoxImg.SelectedIndex;
            if (n > 0)
            {
                switchimg(n);
            }
        }

        private void buttonSwitchImg_Click(object sender, EventArgs e)
        {
            // Entry 1 is the previous image, so repeated clicks swap between the two most recent
            // images.
            switchimg(1);
        }

        private void buttonSwitch3rd_Click(object sender, EventArgs e)
        {
            // Entry 2 is brought to the front, so repeated clicks cycle through the three most
            // recent images.
            switchimg(2);
        }

        private void buttonSwitchDst_Click(object sender, EventArgs e)
        {
            int n = 0;
            // Looks for the entry with code 1 and index 0. The search relies on that entry being
            // present in tileOrder. If it is already at the front, nothing changes.
            while (tileOrder[0, n] != 1 || tileOrder[1, n] != 0)
            {
                n = n + 1;
            }
            if (n > 0)
            {
                switchimg(n);
            }
        }


        private void comboBoxTransType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int n = comboBoxTransType.SelectedIndex;
            bool Chkx;
            bool Chkt;
            float cn, cm, ca, bg;

            // Item 11 enters replace-reference mode. This happens only when it is not already
            // active. mosmd 2 and referenceIndex record the image it applies to.
            if (n == 11)             //replaceref
            {
                if (trnsftype < 11)
                {
                    reftext();
                    mosmd = 2;
                    referenceIndex = DisplayIndex;
                    trnsftype = 11;
                    trnsfmenu();
                }
            }
            else
            if (n < 11)                //リプレイス以外の切替
            {
                // bg is the previous transform type and cm is the new one.
                bg = trnsftype;
                cm = n;
                // floor((t - 0.5) / 2.5) gives the groups {0}, {1,2}, {3,4,5}, {6,7}, {8,9,10} and
                // {11}. These match the variant lists that trnsfmenu builds. For example, 4 and 5
                // both give 1.
                ca = (float)Math.Floor((bg - 0.5F) / 2.5F);
                cn = (float)Math.Floor((cm - 0.5F) / 2.5F);
                Chkx = (int)ca == (int)cn;

                // floor((10 - t) * 3 / 8) gives the groups {8,9,10}, {5,6,7}, {3,4}, {0,1,2} and
                // {11}. For example, 9 gives 0 and 6 gives 1.
                ca = (float)Math.Floor((10 - bg) * 3 / 8F);
                cn = (float)Math.Floor((10 - cm) * 3 / 8F);
                Chkt = (int)ca == (int)cn;

                trnsftype = n;
                // Leaving replace-reference mode recomputes the transform when the reference in
                // use is the current background. It then switches mosmd to 4 and redraws.
                if (mosmd == 2)
                {
                    if (referenceIndex == Module1.dstimgnm)
                    {
                        dspwait();
                        ((maincontroll)parentForm).transfrma();
                    }
                    // Item 11 is removed here when bank 0 or index 0 is shown.
                    if (DisplayBank == 0 || DisplayIndex == 0)//pair0-byokga
                    {
                        comboBoxTransType.Items.RemoveAt(11);
                    }
                    mosmd = 4;
                    setbufpos(1);
                    mshbufcul(1);
                    dspformimg(1, 1, 1);
                    clrmaxcom(2);
                }
                // Within the same group, from type 3 upward, the variant list is kept and only its
                // labels and enables are refreshed. Any other change rebuilds the list.
                if (Chkx && n >= 3)//トランスフォーム大分類内
                {
                    trnsflabel();
                    trnsfenable();
                }
                else
                {
                    trnsfmenu();
                }
                // Leaving a color group, or switching among types 0 to 2, clears the color backup
                // and resets textBoxV5 to "0".
                if (!(Chkt && n >= 3))//バイカラー以外に変更
                {
                    backupclr();
                    textBoxV5.Text = "0";
                }
            }
            // Runs for every selection, including one that changes nothing.
            operationenable();
        }

        private void comboBoxVr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new variant only needs its labels and enable states refreshed.
            trnsflabel();
            trnsfenable();
        }


        private void ttypemenu(int ch)//   トランスフォーム種別１列めの切替
        {
            // ch 0 rebuilds the whole list. The twelfth item, "replace Ref", is added only for
            // tiles of type 2.
            if (ch == 0)
            {
                comboBoxTransType.Items.Clear();
                comboBoxTransType.BeginUpdate();
                comboBoxTransType.Items.Add("Transform");
                comboBoxTransType.Items.Add("Add-Del Mesh");
                comboBoxTransType.Items.Add("Mask");
                comboBoxTransType.Items.Add("Mix rate");
                comboBoxTransType.Items.Add("Diffusion");
                comboBoxTransType.Items.Add("Brightness");
                comboBoxTransType.Items.Add("Contrast");
                comboBoxTransType.Items.Add("Chroma");
                comboBoxTransType.Items.Add("Red-Cyan");
                comboBoxTransType.Items.Add("Green-Magenta");
                comboBoxTransType.Items.Add("Blue-Yellow");
                if (DisplayData.type == 2)
                {
                    comboBoxTransType.Items.Add("replace Ref");
                }
                comboBoxTransType.EndUpdate();

                return;
            }
            // Other ch values only sync the twelfth item. It is removed for a non-type-2 tile
            // unless replace mode (mosmd 2) is active, which keeps index 11 valid while in use. It
            // is added back for a type-2 tile.
            if (DisplayData.type != 2 && mosmd != 2 && comboBoxTransType.Items.Count == 12)
            {
                comboBoxTransType.Items.RemoveAt(11);
            }
            else
            if (DisplayData.type == 2 && comboBoxTransType.Items.Count == 11)
            {
                comboBoxTransType.Items.Add("replace Ref");
            }
        }

        private void trnsfmenu() //変形切り替え メニュー
        {
            int t;
            comboBoxVr.Items.Clear();
            comboBoxVr.BeginUpdate();
            // Builds the variant list for trnsftype: 15 items for type 0, 5 for type 1, 1 for type
            // 2, 4 for types 3 to 5, 6 for types 6 and 7, 8 for types 8 to 10, and 1 for type 11.
            t = trnsftype;
            if (t == 0)
            {
                comboBoxVr.Items.Add("Move-Size");
                comboBoxVr.Items.Add("Scale-Rotate");
                comboBoxVr.Items.Add("Parallelogram");
                comboBoxVr.Items.Add("Trapezoid1");
                comboBoxVr.Items.Add("Trapezoid2");
                comboBoxVr.Items.Add("Perspective");
                comboBoxVr.Items.Add("FanShape");
                comboBoxVr.Items.Add("Cylinder");
                comboBoxVr.Items.Add("Ellipse");
                comboBoxVr.Items.Add("Rectangle Mesh");
                comboBoxVr.Items.Add("Array Mesh");
                comboBoxVr.Items.Add("Lean Mesh");
                comboBoxVr.Items.Add("Copy in Mesh");
                comboBoxVr.Items.Add("Copy from 2nd");
                comboBoxVr.Items.Add("Reflection");
            }
            else
            if (t == 1)
            {
                comboBoxVr.Items.Add("Jam Grid");
                comboBoxVr.Items.Add("Plow Grid");
                comboBoxVr.Items.Add("Add-Del Mesh");
                comboBoxVr.Items.Add("Insert Mesh");
                comboBoxVr.Items.Add("Delete Mesh");
            }
            else
            if (t == 2)
            {
                comboBoxVr.Items.Add("Mask");
            }
            else
            if (t > 2 && t < 11)
            {
                comboBoxVr.Items.Add("Mesh-Linear");
                comboBoxVr.Items.Add("Pixel-Linear");
                comboBoxVr.Items.Add("Point-wise");
                comboBoxVr.Items.Add("Assign Const");
                // Types 6 and 7 add two contrast variants. Types 8 to 10 add four bright-by-color
                // variants.
                switch (trnsftype)
                {
                    case 6:
                    case 7:
                        comboBoxVr.Items.Add("Contrast 2");
                        comboBoxVr.Items.Add("Add Avg");
                        break;
                    default:
                        if (trnsftype > 7 && trnsftype < 11)
                        {
                            comboBoxVr.Items.Add("Bright by Color");
                            comboBoxVr.Items.Add("B-by-C Pixel");
                            comboBoxVr.Items.Add("B-by-C Point");
                            comboBoxVr.Items.Add("B-by-C Const");
                        }
                        break;
                }

            }
            else
            if (t == 11)
            {
                comboBoxVr.Items.Add("replace Ref");
            }
            comboBoxVr.EndUpdate();
            // Selecting the first variant raises comboBoxVr_SelectedIndexChanged, which refreshes
            // the labels.
            comboBoxVr.SelectedIndex = 0;
        }
        /// <summary>
        /// カラー初期化 復元用ポジ
        /// </summary>
        private void resetclr()
        {
            byte* p, p0;
            int m, n;
            float* pi;
            float* pi0;
            float** c, c0;
            uint x;
            // Each channel holds Height*2 data rows of Width cells with 2 floats each. Each
            // SquareMap row covers two data rows, so one map byte governs a 2 x 2 block of floats.
            int width = DisplayMesh.Width;
            int bspan = DisplayMesh.Height << 1;
            c0 = oldmsh.Channels;
            // Byte distance between the two channel pointer arrays. Adding it to a pointer into
            // oldmsh.Channels gives the matching pointer in DisplayMesh.Channels.
            long dc = (byte*)DisplayMesh.Channels - (byte*)c0;
            p0 = dspsel.SquareMap;
            c = c0;
            // There are 9 channels. Each channel's floats are copied from oldmsh back into the
            // displayed mesh.
            x = 9;
            do
            {
                pi0 = *(float**)((byte*)c + dc);
                pi = *c;
                p = p0;
                n = bspan;
                if (bspan > 0)
                {
                    do
                    {
                        m = width;
                        if (width > 0)
                        {
                            do
                            {
                                // Only cells whose SquareMap value is 4 are restored. All other
                                // cells keep their current floats.
                                if (*p == 4)
                                {
                                    *pi0 = *pi;
                                    pi0[1] = pi[1];
                                }
                                pi0 = pi0 + 2;
                                pi = pi + 2;
                                p = p + 1;
                                m = m - 1;
                            }
                            while (m > 0);
                        }
                        // When n is even the map pointer rewinds one row, so the next data row
                        // reads the same map row. With Height 2, n goes 4, 3, 2, 1 and map rows
                        // are used as 0, 0, 1, 1.
                        if ((n & 1) == 0)
                        {
                            p = p - width;
                        }
                        n = n - 1;
                    }
                    while (n > 0);
                }
                c = c + 1;
                x = x - 1;
            }
            while (x > 0);
        }

        /// <summary>
        /// カラー初期化 オレンジ～色配置　初回のみかな
        /// </summary>
        private void initclr()
        {
            int c;
            byte* p, p0;
            int n, m;
            float* pi0;
            float** ci;
            float c0;
            // Uses the same layout and two-rows-per-map-row walk as resetclr, but writes constants
            // instead of copying.
            int width = DisplayMesh.Width;
            int bspan = DisplayMesh.Height << 1;
            c = 0;
            p0 = dspsel.SquareMap;
            ci = DisplayMesh.Channels;
            do
            {
                pi0 = *ci;
                p = p0;
                // Channels 0, 3 and 4 get 1 and the other six get 0, in cells whose SquareMap
                // value is 4.
                switch (c)
                {
                    case 0:
                    case 3:
                    case 4:
                        c0 = 1;
                        break;
                    default:
                        c0 = 0;
                        break;
                }
                n = bspan;
                if (bspan > 0)
                {
                    do
                    {
                        m = width;
                        if (width > 0)
                        {
                            do
                            {
                                if (*p == 4)
                                {
                                    *pi0 = c0;
                                    pi0[1] = c0;
                                }
                                pi0 = pi0 + 2;
                                p = p + 1;
                                m = m - 1;
                            }
                            while (m > 0);
                        }
                        if ((n & 1) == 0)
                        {
                            p = p - width;
                        }
                        n = n - 1;
                    }
                    while (n > 0);
                }
                c = c + 1;
                ci = ci + 1;
            }
            while (c < 9);
        }
    }
}
