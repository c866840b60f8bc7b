/*
 * Menu handlers for the main form. They add source and reference images to the two-bank `tiles`
 * table, reload, save or delete them, load and save meshes, and edit the per-point selection
 * weights in the unmanaged mesh buffer `mshbuf`. All handlers share `tiles[bank,index]`, the
 * `tileOrder` list of (kind, index) pairs, the `Module1` image counters and the current
 * `DisplayData`/`DisplayBank`/`DisplayIndex` view. Every change ends with the same refresh chain
 * (`setbufpos`, `mshbufcul`, `dspformimg`, `trnsfenable`), so new edits should end with it too.
 */
namespace imgmesh {
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;


	public partial class mainform :System.Windows.Forms.Form {

		/// <summary>
		/// Adds a source tile to bank 0 when the dialog (mode 1) returns CancelResult 0. It gives
		/// the tile a new mesh, puts it in the first free slot, adds two `tileOrder` entries and
		/// makes it the active view.
		/// </summary>
		private void forSourceToolStripMenuItem_Click (object sender, EventArgs e) {
			// `Module1.imgprsnm` counts source tiles, so nothing is added once it reaches
			// `imgmax`.
			if (Module1.imgprsnm < Module1.imgmax) {
				MeshDisplay q = new MeshDisplay();
				int y,x;
				q.type=0;
				filedlgs tl=new filedlgs(q,1,MeshColor,tiles,tileOrder);
				tl.ShowDialog();
				if (tl.CancelResult == 0) {
					dspwait();
					q.makeimd();
					// The grid size is taken from the mesh of `tiles[1,0]`, so that tile must
					// exist and every new source shares its grid dimensions.
					q.Mesh = new MeshSession(tiles[1,0].Mesh.MeshData.Width,tiles[1,0].Mesh.MeshData.Height,0);
				// Initialisation runs in order: geometry from the image size, then colours,
				// averages, a cleared selection, and last the analyzer passes over the prepared
				// mesh data.
				q.Mesh.MeshData.mshini (q.img.FloatWidth,q.img.FloatHeight);
				q.Mesh.MeshData.clrini();
				q.Mesh.MeshData.average();
				q.Mesh.MeshData.averagebox();
				q.Mesh.ActiveSelection.resetsel();
				q.Mesh.Analyzer.culmtrx (q.Mesh.MeshData);
				q.Mesh.Analyzer.culclrca (q.Mesh.MeshData);
				// An empty image name leaves the mesh name as it was.
				if (q.img.name != "") {
					q.Mesh.MeshData.name = Path.GetFileNameWithoutExtension (q.img.name)
					 + ".msh";
				};
q.Mesh.MeshData.comm = q.Mesh.MeshData.comm + "(" + q.img.safe + ")";
					// Slot search: if slot 0 is taken, the do-while steps before testing, so index
					// 1 is checked next and so on up to the first null. It has no upper bound and
					// relies on a free slot existing.
					DisplayBank=0;DisplayIndex=0;
					if (tiles[0,0] != null) {
						do {DisplayIndex++;}while(tiles[DisplayBank,DisplayIndex] != null);
					}
					// The slot index tags the names, e.g. index 3 gives "[src3/org]" followed by
					// the safe name.
					q.imgname = string.Format("[src{0,1}/org]",DisplayIndex) + q.img.safe;
					q.imdname = string.Format("[src{0,1}/clr]",DisplayIndex) + q.Display.safe;
					tiles[DisplayBank,DisplayIndex] = q;
					// The view position starts at the image centre, floored, e.g. 641x480 gives
					// (320,240).
					x = (int)Math.Floor (q.img.FloatWidth*0.5f);
					y = (int)Math.Floor (q.img.FloatHeight*0.5f);
					imagePositions[DisplayBank,DisplayIndex] =new SizeF(x,y);
					imageMagnifications[DisplayBank,DisplayIndex] = 1;
					displayMagnification = 1.0f;
					Module1.imgprsnm++;
					// After the increment, entries 0..y-1 shift up by one to free index 0. Trace
					// with 1 source and 1 reference before: imgprsnm becomes 2, y=4, entries 0..3
					// move to 1..4, and the new entries land at 5 and 0.
					y = Module1.imgprsnm*2+Module1.dstprsnm-1;
					if (y >0) {
						x = y-1;
						do {
							tileOrder[0,y] = tileOrder[0,x];
							tileOrder[1,y] = tileOrder[1,x];
							y--;
							x--;
						} while (y > 0);
					}
					// A source owns two entries: kind 2 at the end (its original image) and kind 0
					// at the head (its generated display), which becomes active.
					tileOrder[0,(Module1.imgprsnm*2+Module1.dstprsnm)] = 2;
					tileOrder[1,(Module1.imgprsnm*2+Module1.dstprsnm)] = DisplayIndex;
					tileOrder[0,0] = 0;
					tileOrder[1,0] = DisplayIndex;
					// All active-view references are switched to the new tile before the parent
					// form and the combo are refreshed.
					DisplayData = q;
					dspimg = q.Display;
					DisplayMesh = q.Mesh.MeshData;
					dspsel = q.Mesh.ActiveSelection;
					DisplayCells = q.Mesh.Analyzer;
					((maincontroll)parentForm).transfrmca (q);
					((maincontroll)parentForm).transfrma();
					writecombo();
					((maincontroll)parentForm).changeimage (DisplayBank,DisplayIndex,frameNumber,2);
					switchcoordinate();
					// The stored factor (1 for a new tile) sets `displayMagnification`.
					// `CommonMagnification` then takes the spinner's current value.
					CommonMagnification = imageMagnifications[DisplayBank,DisplayIndex];
					displayMagnification = decimal.ToSingle (CommonMagnification);
					CommonMagnification = numericUpDownMgnf.Value;
					// The spinner step follows the magnification band: <0.5 uses `increment02`, <1
					// `increment05`, <2 `increment10`, <4 `increment20`, else `increment40`. A new
					// tile at 1.0 gets `increment10`.
					if (displayMagnification < 0.5f) {
						numericUpDownMgnf.Increment = increment02;
					}else if(displayMagnification < 1.0f){
						numericUpDownMgnf.Increment = increment05;
					}else if(displayMagnification < 2.0f){
						numericUpDownMgnf.Increment = increment10;
					}else if (displayMagnification < 4.0f){
						numericUpDownMgnf.Increment = increment20;
					}else {
						numericUpDownMgnf.Increment = increment40;
					};
					setimgsize(1);
					setbufpos(1);
					mshbufcul(1);
					dspformimg(1,1,1);
					trnsfenable();
					ttypemenu(1);
					clrmaxcom(2);
					backupclr();
				};
				// The dialog is disposed whether it was confirmed or cancelled.
				if (tl != null) tl.Dispose();
			}
		}

		/// <summary>
		/// Adds a reference tile to bank 1. Its display is built from the display of `tiles[1,0]`,
		/// and it holds the same `MeshSession` object as that tile, so mesh edits show on both.
		/// </summary>
		private void forReferenceToolStripMenuItem_Click (object sender, EventArgs e) {
			// `Module1.dstprsnm` counts reference tiles and caps them at `imgmax`.
			if (Module1.dstprsnm < Module1.imgmax) {
				MeshDisplay q = new MeshDisplay();
				int y,x;
				q.type = 2;
				filedlgs tl=new filedlgs(q,1,MeshColor,tiles,tileOrder);
				tl.ShowDialog();
				if (tl.CancelResult == 0) {
					dspwait();
					q.makeimd(tiles[1,0].Display);
					q.refmake();
					q.Mesh = tiles[1,0].Mesh;
					// The search starts at index 1, so slot 0 of bank 1 is never given to a new
					// reference.
					DisplayBank=1;DisplayIndex=1;
					if (tiles[1,1] != null) {
						do {DisplayIndex++;}while(tiles[DisplayBank,DisplayIndex] != null);
					}
					// Only the display name is set here; a reference gets no `imgname`.
					q.imdname = string.Format("[ref{0,1}]",DisplayIndex) + q.Display.safe;
					tiles[DisplayBank,DisplayIndex] = q;
					x = (int)Math.Floor (q.img.FloatWidth*0.5f);
					y = (int)Math.Floor (q.img.FloatHeight*0.5f);
					imagePositions[DisplayBank,DisplayIndex] =new SizeF(x,y);
					imageMagnifications[DisplayBank,DisplayIndex] = 1;
					displayMagnification = 1.0f;
					Module1.dstprsnm++;
					// A reference adds a single entry. Trace with 1 source: dstprsnm 0 becomes 1,
					// y=3, entries 0..2 move to 1..3, and index 0 becomes (1, DisplayIndex).
					y = Module1.imgprsnm*2+Module1.dstprsnm;
					if (y >0) {
						x = y-1;
						do {
							tileOrder[0,y] = tileOrder[0,x];
							tileOrder[1,y] = tileOrder[1,x];
							y--;
							x--;
						} while (y > 0);
					}
					tileOrder[0,0] = 1;
					tileOrder[1,0] = DisplayIndex;
					DisplayData = q;
					dspimg = q.Display;
					DisplayMesh = q.Mesh.MeshData;
					dspsel = q.Mesh.ActiveSelection;
					DisplayCells = q.Mesh.Analyzer;
					((maincontroll)parentForm).transfrma();
					writecombo();
					backgroundmenusetting (1);
					((maincontroll)parentForm).changeimage (DisplayBank,DisplayIndex,frameNumber,2);
					switchcoordinate();
					CommonMagnification = imageMagnifications[DisplayBank,DisplayIndex];
					displayMagnification = decimal.ToSingle (CommonMagnification);
					CommonMagnification = numericUpDownMgnf.Value;
					if (displayMagnification < 0.5f) {
						numericUpDownMgnf.Increment = increment02;
					}else if(displayMagnification < 1.0f){
						numericUpDownMgnf.Increment = increment05;
					}else if(displayMagnification < 2.0f){
						numericUpDownMgnf.Increment = increment10;
					}else if (displayMagnification < 4.0f){
						numericUpDownMgnf.Increment = increment20;
					}else {
						numericUpDownMgnf.Increment = increment40;
					};
					setimgsize(1);
					setbufpos(1);
					mshbufcul(1);
					dspformimg(1,1,0);
					trnsfenable();
					ttypemenu(1);
					clrmaxcom(0);
					backupclr();
				};
				if (tl != null) tl.Dispose();
			}
		}

		/// <summary>
		/// Reloads the image of the active tile (dialog mode 2). `DisplayData.type` picks the
		/// rebuild: 2 for a reference, 1 for the tile named "[Backgrnd]", and anything else is
		/// treated as a source.
		/// </summary>
		private void loadImageToolStripMenuItem_Click (object sender, EventArgs e) {
			filedlgs tl=new filedlgs(DisplayData,2,MeshColor,tiles,tileOrder);
			tl.ShowDialog();
			if (tl.CancelResult == 0) {
				dspwait();
				switch (DisplayData.type) {
				  case 2: {
					// A reference is regenerated from the current display of `tiles[1,0]`, like
					// when it was added.
					DisplayData.makeimd(tiles[1,0].Display);
					DisplayData.refmake();
					dspimg = DisplayData.Display;
					DisplayData.imdname = string.Format("[ref{0,1}]",DisplayIndex) + DisplayData.Display.safe;
					}break;
				  case 1: {
					DisplayData.makeimd();
					if (DisplayData.img.name != "") {
					// The mesh is renamed after the image only while its name is still "mesh.msh"
					// or empty, so a name already chosen is kept.
					if (((DisplayData.Mesh.MeshData.name == "mesh.msh") || (DisplayData.Mesh.MeshData.name == ""))) {
						DisplayData.Mesh.MeshData.name = Path.GetFileNameWithoutExtension(DisplayData.img.name) + ".msh";
					}}
					DisplayData.imgname = "[Backgrnd]" + DisplayData.img.safe;
					DisplayData.imdname = "[Compsite]" + DisplayData.Display.safe;
					// Head kinds 0 and 1 show the generated display; kind 2 shows the original
					// image.
					if (tileOrder[0,0] <= 1) {
						dspimg = DisplayData.Display;
					}else{
						dspimg = DisplayData.img;
					};
					// Every reference in bank 1 from index 1 is rebuilt, because each one is
					// derived from the display of `tiles[1,0]`, which has just changed.
					for (int j=(1);j<Module1.imgmax;j++) {
						if (tiles[1,j] !=null) {
							tiles[1,j].makeimd(tiles[1,0].Display);
							tiles[1,j].refmake();
						}
					}
					}break;
				  default: {
					DisplayData.makeimd();
					if (DisplayData.img.name != "") {
						if (((DisplayData.Mesh.MeshData.name == "mesh.msh") || (DisplayData.Mesh.MeshData.name == ""))) {
							DisplayData.Mesh.MeshData.name = Path.GetFileNameWithoutExtension(DisplayData.img.name) + ".msh";
						}
					};
					// The image name is appended to the comment on each reload, so repeated loads
					// add one bracketed name each time.
					DisplayData.Mesh.MeshData.comm = DisplayData.Mesh.MeshData.comm + "(" + DisplayData.img.safe + ")";
					DisplayData.imgname = string.Format("[src{0,1}/org]",DisplayIndex) + DisplayData.img.safe;
					DisplayData.imdname = string.Format("[src{0,1}/clr]",DisplayIndex) + DisplayData.Display.safe;
					if (tileOrder[0,0] <= 1) {
						dspimg = DisplayData.Display;
					}else{
						dspimg = DisplayData.img;
					}}break;
				}
				// Only bank-0 tiles get `transfrmca`, matching what happens when a source is
				// added.
				if (DisplayBank == 0) {
					((maincontroll)parentForm).transfrmca (DisplayData);
				}
				((maincontroll)parentForm).transfrma();
				writecombo();
				((maincontroll)parentForm).changeimage (DisplayBank,DisplayIndex,frameNumber,1);
				setimgsize(1);
				setbufpos(1);
				mshbufcul(1);
				dspformimg(1,1,1);
				trnsfenable();
				clrmaxcom(2);
			} ;
			if (tl != null) tl.Dispose();
		}

		private void saveImageToolStripMenuItem_Click (object sender, EventArgs e) {
			// Saves through the dialog (mode 11), then redraws without resizing.
			filedlgs tl=new filedlgs(DisplayData,11,MeshColor,tiles,tileOrder);
			tl.ShowDialog();
			if (tl.CancelResult == 0) {
				dspwait();
				writecombo();
				((maincontroll)parentForm).changeimage (DisplayBank,DisplayIndex,frameNumber,1);
				setbufpos(1);
				mshbufcul(1);
				dspformimg(1,1,0);
				trnsfenable();
			};
			if (tl != null) tl.Dispose();
		}

		/// <summary>
		/// Deletes the active tile after a Yes/No confirmation, fixes `tileOrder` and makes its
		/// head entry the new active view.
		/// </summary>
		private void deleteImageToolStripMenuItem_Click (object sender, EventArgs e) {
			int q,x;
			int oq = DisplayBank;
			int em;
			MeshDisplay am;
			int rs;
			int fg;
			string ll;
			fg = DisplayIndex;
			ll = null;
			// Index 0 of either bank is never offered for deletion.
			if (fg > 0) {
				switch (oq) {
				 case 0:
					ll = string.Format("[src{0,1}]",DisplayIndex) + tiles[0,fg].img.safe;
					break;
				 case 1:
					ll = string.Format("[ref{0,1}]",DisplayIndex) + tiles[1,fg].img.safe;
					break;
				}
				if (MessageBox.Show (this,
					"Are you sure that you would dispose of "+ll+"?",
					"Deleting",MessageBoxButtons.YesNo)
					== DialogResult.Yes) {
					dspwait();
					rs = 0;
					// The tile is removed from `tiles` first, so the count covers only other tiles
					// holding the same image object. If any do, `img` is detached so `Dispose`
					// does not release an image still in use.
					am = tiles[DisplayBank,DisplayIndex];
					tiles[DisplayBank,DisplayIndex] = null;
					for (int j = 0; j < Module1.imgmax; j++) {
						if (tiles[0,j] != null) {
							if (tiles[0,j].img == am.img) rs++;
						}
						if (tiles[1,j] != null) {
							if (tiles[1,j].img == am.img) rs++;
						}
					}
					if (rs > 0) {
						am.img = null;
					}
					if (am != null) am.Dispose();
					switch (oq) {
					 case 0:
						Module1.imgprsnm--;
						break;
					 default:
						Module1.dstprsnm--;
						break;
					}
					if (DisplayBank == 1) {
						// Deleting the reference that `Module1.dstimgnm` points to resets it to 0.
						if (Module1.dstimgnm == DisplayIndex) {
							Module1.dstimgnm = 0;
						}
					}
					// A source also owns a kind-2 entry, which is removed first. The search loop
					// has no bound and relies on the entry being present.
					if (DisplayBank == 0) {
						em = 0;
						while ( !((tileOrder[0,em] == 2)&(tileOrder[1,em] == DisplayIndex))) {
							em++;
						}
						// Later entries shift left by one. The copy reads index `imgmax*3`, so
						// `tileOrder` must have at least `imgmax*3+1` columns.
						if (em < (Module1.imgmax*3)) {
							do {
								tileOrder[0,em] = tileOrder[0,em+1];
								tileOrder[1,em] = tileOrder[1,em+1];
								em++;
							}while (em < (Module1.imgmax*3));
						}
						
					}
					// Then the kind-0 or kind-1 entry matching the deleted bank and index is
					// removed the same way.
					em = 0;
					while ( !((tileOrder[0,em] == DisplayBank)&(tileOrder[1,em] == DisplayIndex))) {
						em++;
					}
					if (em < (Module1.imgmax*3)) {
						do {
							tileOrder[0,em] = tileOrder[0,em+1];
							tileOrder[1,em] = tileOrder[1,em+1];
							em++;
						}while (em < (Module1.imgmax*3));
					}
					// Whatever is now at the head becomes the active tile.
					DisplayBank = tileOrder[0,0];
					x = tileOrder[1,0];
					DisplayIndex = x;
					q = DisplayBank;
					switch (q) {
					 case 0:
						DisplayData = tiles[q,x];
						dspimg = DisplayData.Display;
						break;
					 case 1:
						DisplayData = tiles[q,x];
						dspimg = DisplayData.Display;
						break;
					 // Kind 2 maps to bank 2%2 = 0 and shows that source's original image instead
					 // of its display.
					 default:
						DisplayBank = q%2;
						DisplayData = tiles[DisplayBank,x];
						dspimg = DisplayData.img;
						break;
					}
					DisplayMesh = DisplayData.Mesh.MeshData;
					dspsel = DisplayData.Mesh.ActiveSelection;
					DisplayCells = DisplayData.Mesh.Analyzer;
					((maincontroll)parentForm).transfrma();
					writecombo();
					backgroundmenusetting(1);
					((maincontroll)parentForm).changeimage (oq,fg,frameNumber,3);
					CommonMagnification = imageMagnifications[DisplayBank,DisplayIndex];
					displayMagnification = decimal.ToSingle (CommonMagnification);
					CommonMagnification = numericUpDownMgnf.Value;
					if (displayMagnification < 0.5f) {
						numericUpDownMgnf.Increment = increment02;
					}else if(displayMagnification < 1.0f){
						numericUpDownMgnf.Increment = increment05;
					}else if(displayMagnification < 2.0f){
						numericUpDownMgnf.Increment = increment10;
					}else if (displayMagnification < 4.0f){
						numericUpDownMgnf.Increment = increment20;
					}else {
						numericUpDownMgnf.Increment = increment40;
					};
					setimgsize(1);
					setbufpos(1);
					mshbufcul(1);
					dspformimg(1,1,2);
					trnsfenable();
					ttypemenu(1);
					clrmaxcom(2);
					backupclr();
				}
			}
		}

		/// <summary>
		/// After a mesh is loaded (dialog mode 21), the active references are refreshed, `oldmsh`
		/// is swapped for an empty mesh of the same size and colours are backed up.
		/// </summary>
		private void loadMeshToolStripMenuItem_Click (object sender, EventArgs e) {
			filedlgs tl=new filedlgs(DisplayData,21,MeshColor,tiles,tileOrder);
			tl.ShowDialog();
			if (tl.CancelResult == 0) {
				dspwait();
				DisplayMesh = DisplayData.Mesh.MeshData;
				dspsel = DisplayData.Mesh.ActiveSelection;
				DisplayCells = DisplayData.Mesh.Analyzer;
				if (oldmsh != null) oldmsh.Dispose();
				oldmsh = new MeshData(DisplayMesh.Width,DisplayMesh.Height,0);
				backupclr();
				// Every occupied bank-0 slot is passed to `transfrmca` again, since each source
				// depends on the mesh.
				int j=0;
				if (j<Module1.imgmax) {
					do {
						if (tiles[0,j] != null)
							((maincontroll)parentForm).transfrmca (tiles[0,j]);
						j++;
					}while(j<Module1.imgmax);
				}
				((maincontroll)parentForm).transfrma();
				setbufpos(1);
				mshbufcul(1);
				dspformimg(1,1,2);
				trnsfenable();
				clrmaxcom(2);
			}
			if (tl != null) tl.Dispose();
		}

		private void saveMeshToolStripMenuItem_Click (object sender, EventArgs e) {
			filedlgs tl =new filedlgs(DisplayData,31,MeshColor,tiles,tileOrder);
			tl.ShowDialog();
			if (tl != null) tl.Dispose();
		}

		/// <summary>
		/// `mshbuf` holds one record per grid point, `mshbufst` posint-sized units long, with an
		/// int selection weight at byte 24. Example: W=4, H=3 gives 5*4 = 20 records, each set to
		/// 100.
		/// </summary>
		private unsafe void selectAllToolStripMenuItem_Click (object sender, EventArgs e) {
			int x;
			byte* fg;
			fg = (byte*)mshbuf + 24;
			x = (meshBufferWidth+1) * (meshBufferHeight+1);
			if (x >0) {
				do {
					*(int*)fg = 100;
					fg += mshbufst * sizeof(posint);
					x--;
				} while (x >0);
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Same walk as select-all, setting every weight to 0.
		/// </summary>
		private unsafe void releaseAllToolStripMenuItem_Click (object sender, EventArgs e) {
			int x;
			byte* fg;
			fg = (byte*)mshbuf + 24;
			x = (meshBufferWidth+1) * (meshBufferHeight+1);
			if (x >0) {
				do {
					*(int*)fg = 0;
					fg += mshbufst * sizeof(posint);
					x--;
				} while (x >0);
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		private unsafe void inversionToolStripMenuItem_Click (object sender, EventArgs e) {
			int x;
			byte* fg;
			fg = (byte*)mshbuf + 24;
			x = (meshBufferWidth+1) * (meshBufferHeight+1);
			if (x >0) {
				do {
					*(int*)fg = 100-(*(int*)fg);
					fg += mshbufst * sizeof(posint);
					x--;
				} while (x >0);
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Selects the points around cells whose `SquareMap` byte is below 4. `SquareMap` holds one
		/// byte per cell, row by row.
		/// </summary>
		private unsafe void invertionsqToolStripMenuItem_Click (object sender, EventArgs e) {
			byte *n;
			int j,i;
			byte * q;
			int w=meshBufferWidth;
			// `em` is the row stride in posint units: (W+1) records of `mshbufst` each.
			int em= mshbufst * (w+1);
			n = (byte*)mshbuf + 24;
			q = dspsel.SquareMap;
			// Row 0 has no cell above it, so its points are cleared before the cell walk.
			for (j=0;j<=w;j++) {
				*(int*)n = 0;
				n += mshbufst * sizeof(posint);
			}
			// Each later row clears its column-0 point, then visits the cells whose bottom-right
			// corner is `n`.
			for (i = meshBufferHeight;i > 0;i--) {
				*(int*)n = 0;
				n += mshbufst * sizeof(posint);
				for (j = meshBufferWidth;j > 0;j--) {
					// `n` minus one record is the left corner, minus `em` the corner above, minus
					// `em+mshbufst` the upper-left corner. The else branch writes only `n`, before
					// any later cell that shares it, so a point ends at 100 if any adjacent cell
					// qualifies.
					if (*q < 4) {
						*(int*)n = 100;
						*(int*)(n - mshbufst * sizeof(posint)) = 100;
						*(int*)(n - em * sizeof(posint)) = 100;
						*(int*)(n - (em+mshbufst) * sizeof(posint)) = 100;
					}else{
						*(int*)n = 0;
					}
					n += mshbufst * sizeof(posint);
					q++;
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Same walk as the square version. The test reads two ints that start two posint units
		/// before the weight field of the cell's upper-left record.
		/// </summary>
		private unsafe void unmaskedToolStripMenuItem_Click (object sender, EventArgs e) {
			byte *n;
			int j,i;
			byte* r;
			int w=meshBufferWidth;
			int em= (w+1) * mshbufst;
			int sizebk = em+mshbufst+2;
			n = (byte*)mshbuf + 24;
			for (j=0;j<=w;j++) {
				*(int*)n = 0;
				n += mshbufst * sizeof(posint);
			}
			for (i = meshBufferHeight;i > 0;i--) {
				*(int*)n = 0;
				n += mshbufst * sizeof(posint);
				for (j = meshBufferWidth;j > 0;j--) {
					r = n - sizebk * sizeof(posint);
					// Both values equal to 15 leave the point cleared; any other pair sets all
					// four corners to 100.
					if ((*(int*)r == 15) && (*(int*)(r + 4) == 15)) {
						*(int*)n = 0;
					}else{
						*(int*)n = 100;
						*(int*)(n - mshbufst * sizeof(posint)) = 100;
						*(int*)(n - em * sizeof(posint)) = 100;
						*(int*)(n - (em+mshbufst) * sizeof(posint)) = 100;
					}
					n += mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Walks from the last record backwards, so each row goes from its last column to column 0.
		/// Any positive weight reloads `j=n`, so that point and the next n-1 toward column 0 become
		/// 100. `j` resets per row.
		/// </summary>
		private unsafe void leftadd (int n) {
			int j,k,m;
			byte *l;
			int y = meshBufferHeight;
			// Byte offset of the last record's weight: ((W+1)(H+1)-1) records times the record
			// size, plus 24.
			l = (byte*)mshbuf + (((meshBufferWidth+1)*(y+1))-1) * mshbufst * sizeof(posint) + 24;
			for (k=y;k>=0;k--) {
				j = 0;
				for (m=meshBufferWidth;m>=0;m--) {
					if (*(int*)l > 0) {
						j = n;
					}
					if (j > 0) {
						*(int*)l = 100;
						j--;
					}
					l -= mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		private void leftallToolStripMenuItem_Click (object sender, EventArgs e) {
			// 30000 reaches to column 0 in any row up to 30000 points wide.
			leftadd (30000);
		}

		private void left20ToolStripMenuItem_Click (object sender, EventArgs e) {
			// n=21 extends 20 columns. Example: a weight at column 25 fills columns 25 down to 5.
			leftadd (21);
		}

		private void left05ToolStripMenuItem_Click (object sender, EventArgs e) {
			leftadd (6);
		}

		private void left02toolStripMenuItem_Click (object sender, EventArgs e) {
			leftadd (3);
		}

		private void left01ToolStripMenuItem_Click (object sender, EventArgs e) {
			leftadd (2);
		}

		/// <summary>
		/// Trims the first point of each selected run toward column 0. A zero weight sets `j=2`,
		/// which clears it and the next point. The test runs before the write, so clearing does not
		/// cascade. Starting each row with `j=1` clears column 0 as if a zero sat before it.
		/// </summary>
		private unsafe void leftm1ToolStripMenuItem_Click (object sender, EventArgs e) {
			int j;
			byte *l;
			int k;
			int n;
			l = (byte*)mshbuf + 24;
			for (k=0;k<=meshBufferHeight;k++) {
				j = 1;
				for (n=0;n<=meshBufferWidth;n++) {
					if (*(int*)l == 0) {
						j = 2;
					}
					if (j > 0) {
						*(int*)l = 0;
						j--;
					};
					l += mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Moves weights one column toward column 0: each point copies its right neighbour before
		/// that neighbour is overwritten, and the last column (j==0) gets 0.
		/// </summary>
		private unsafe void shiftL1ToolStripMenuItem_Click (object sender, EventArgs e) {
			int j;
			byte *l;
			int k;
			l = (byte*)mshbuf + 24;
			for (k = meshBufferHeight;k>=0;k--) {
				for (j = meshBufferWidth;j>=0;j--) {
					if (j==0) {
						*(int*)l = 0;
					}else{
						*(int*)l = *(int*)(l + mshbufst * sizeof(posint));
					}
					l += mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Mirror of `leftadd`: the walk goes forward, so the n points from each positive weight
		/// toward the last column become 100.
		/// </summary>
		private unsafe void rightadd (int n) {
			int j,k,m;
			byte *l;
			l = (byte*)mshbuf + 24;
			for (k=0;k<=meshBufferHeight;k++) {
				j = 0;
				for (m=0;m<=meshBufferWidth;m++) {
					if (*(int*)l > 0) {
						j = n;
					};
					if (j > 0) {
						*(int*)l = 100;
						j--;
					}
					l += mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		private void rightallToolStripMenuItem_Click (object sender, EventArgs e) {
			rightadd (30000);
		}

		private void right20ToolStripMenuItem_Click (object sender, EventArgs e) {
			rightadd (21);
		}

		private void right05ToolStripMenuItem_Click (object sender, EventArgs e) {
			rightadd (6);
		}

		private void right02toolStripMenuItem_Click (object sender, EventArgs e) {
			rightadd (3);
		}

		private void right01ToolStripMenuItem_Click (object sender, EventArgs e) {
			rightadd (2);
		}

		/// <summary>
		/// Mirror of the left trim: the walk goes backward, so the last point of each run is
		/// cleared, and the last column is always cleared.
		/// </summary>
		private unsafe void rightm1ToolStripMenuItem_Click (object sender, EventArgs e) {
			int j;
			byte *l;
			int k;
			int m;
			int y = meshBufferHeight;
			l = (byte*)mshbuf + (((meshBufferWidth+1)*(y+1))-1) * mshbufst * sizeof(posint) + 24;
			for (k=y;k>=0;k--) {
				j = 1;
				for (m=meshBufferWidth;m>=0;m--) {
					if (*(int*)l == 0) {
						j = 2;
					}
					if (j > 0) {
						*(int*)l = 0;
						j--;
					};
					l -= mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Walks backward so each point copies its left neighbour before that neighbour changes.
		/// Column 0 (z==0, reached last) gets 0.
		/// </summary>
		private unsafe void shiftR1ToolStripMenuItem_Click (object sender, EventArgs e) {
			int z;
			int j;
			byte* l;
			l = (byte*)mshbuf + (((meshBufferWidth+1)*(meshBufferHeight+1))-1) * mshbufst * sizeof(posint) + 24;
			for (j = meshBufferHeight;j >= 0;j--) {
				for (z=meshBufferWidth; z >= 0; z--) {
					if (z==0) {
						*(int*)l = 0;
					}else{
						*(int*)l = *(int*)(l - mshbufst * sizeof(posint));
					};
					l -= mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Column version of `leftadd`. `m` is the row stride; each column starts at its record in
		/// row H and steps toward row 0, filling n points from each positive weight.
		/// </summary>
		private unsafe void upsideadd (int n) {
			int j,z,k,m;
			byte *l;
			m = mshbufst * (meshBufferWidth+1);
			for (z=0;z<=meshBufferWidth;z++) {
				j = 0;
				l = (byte*)mshbuf + ((mshbufst*z) + (meshBufferHeight*m)) * sizeof(posint) + 24;
				for (k=meshBufferHeight;k>=0;k--) {
					if (*(int*)l > 0) {
						j = n;
					}
					if (j > 0) {
						*(int*)l = 100;
						j--;
					}
					l -= m * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		private void upsideallToolStripMenuItem_Click (object sender, EventArgs e) {
			upsideadd (30000);
		}

		private void upside20ToolStripMenuItem_Click (object sender, EventArgs e) {
			upsideadd (21);
		}

		private void upside05ToolStripMenuItem_Click (object sender, EventArgs e) {
			upsideadd (6);
		}

		private void upside02toolStripMenuItem_Click (object sender, EventArgs e) {
			upsideadd (3);
		}

		private void upside01ToolStripMenuItem_Click (object sender, EventArgs e) {
			upsideadd (2);
		}

		/// <summary>
		/// Per column, from row 0 toward row H, with the same one-point trim as `leftm1`; row 0 is
		/// always cleared.
		/// </summary>
		private unsafe void upsidem1ToolStripMenuItem_Click (object sender, EventArgs e) {
			int j;
			byte *l;
			int k;
			int em = meshBufferWidth;
			int en;
			int mfst = mshbufst * (em+1);
			for (k=0;k<=em;k++) {
				j = 1;
				l = (byte*)mshbuf + mshbufst * k * sizeof(posint) + 24;
				for (en=meshBufferHeight;en>=0;en--) {
					if (*(int*)l == 0) {
						j = 2;
					}
					if (j > 0) {
						*(int*)l = 0;
						j--;
					};
					l += mfst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}

		/// <summary>
		/// Each point copies the one a row stride later. `h` counts down, so h==0 is the last row,
		/// which gets 0.
		/// </summary>
		private unsafe void shiftU1ToolStripMenuItem_Click (object sender, EventArgs e) {
			int h;
			int j;
			byte *l;
			int mfst = (meshBufferWidth+1)*mshbufst;
			l = (byte*)mshbuf + 24;
			for (h = meshBufferHeight;h>=0;h--) {
				for (j = meshBufferWidth;j>=0;j--) {
					if (h==0) {
						*(int*)l = 0;
					}else{
						*(int*)l = *(int*)(l + mfst * sizeof(posint));
					}
					l += mshbufst * sizeof(posint);
				}
			}
			setbufpos(1);
			mshbufcul(2);
			dspformimg(1,1,1);
			trnsfenable();
		}
	
	}
}
