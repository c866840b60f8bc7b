/*
 * Pairs a source image with either a mesh editing session (types 0 and 1) or a native draw
 * rectangle (type 2 and above). For types 0 and 1 the constructors build a display copy of the
 * image, plus a mask copy for type 1. They then set up a MeshSession and run the analyzer passes
 * in a fixed order: matrix, mask (type 1 only), then colour. For other types a native magnfd block
 * covering the whole image is allocated, and refmake later uses it as the rectangle to draw the
 * image into Display. Dispose releases the image buffers and, for type 2, frees the native block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using static imgmesh.Module1;
namespace imgmesh {
    public class MeshDisplay:IDisposable {
        public ImageBuffer img, Display, Mask;
        public MeshSession Mesh;
        public string imgname, imdname;
        public unsafe magnfd* Bounds;
        public byte type;
        /// <summary>
        /// Builds from existing mesh data. The mesh is renamed from the image only when its name is
        /// empty or the default "mesh.msh", e.g. "photo.png" gives "photo.msh". The image's safe
        /// name is appended to the mesh comment in parentheses.
        /// </summary>
        public unsafe MeshDisplay(ImageBuffer im, MeshData ms, byte t) {
            type = t;
            if (t<2) {
                img = im;
                Display = new ImageBuffer(im, 1, 1);
                Display.tmp = 3;
                if (type==1) {
                    Mask = new ImageBuffer(img, 0, 1);
                    Mask.tmp = 3;
                }
                if (type==1 && Display.name=="") {
                    Display.name = "Composite.png";
                    Display.safe = "Composite.png";
                }
                Mesh = new MeshSession(ms);
                // culmtrx runs before culmask and culclrca, the same order the other constructor
                // uses.
                Mesh.Analyzer.culmtrx(Mesh.MeshData);
                if (type==1) { Mesh.Analyzer.culmask(Mesh.MeshData); }
                Mesh.Analyzer.culclrca(Mesh.MeshData);
                Mesh.ActiveSelection.resetsel();
                if (im.name!="") {
                    if (Mesh.MeshData.name==""||object.Equals(Mesh.MeshData.name, "mesh.msh")) { 
                        Mesh.MeshData.name = System.IO.Path.GetFileNameWithoutExtension(im.name) + ".msh";
                    }
                }
                Mesh.MeshData.comm += ("(" + im.safe + ")");
            }
            else {
                img = im;
                if (im.tmp<100) {
                    // The native block is only set up when the image's tmp is below 100; otherwise
                    // Bounds stays null. If filling it throws, the block is freed before
                    // rethrowing so it is not leaked.
                    Bounds = (magnfd*)alloc((uint)sizeof(magnfd));
                    try {
                        if (Bounds!=null) {
                            Bounds->x = 0f;
                            Bounds->y = 0f;
                            Bounds->w = img.FloatWidth;
                            Bounds->h = img.FloatHeight;
                        }
                    }
                    catch {
                        free(Bounds);
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a fresh mx by my mesh instead of taking one. The mesh is fitted to the image
        /// size, and its colours are initialised and averaged before the analyzer passes run.
        /// Unlike the other constructor, the comment gets Display's safe name.
        /// </summary>
        public unsafe MeshDisplay (ImageBuffer im, int mx, int my, byte t) {
            type = t;
            if (t<2u) {
                img = im;
                Display = new ImageBuffer(im, 1, 1);
                Display.tmp = 3;
                if (type==1) { Mask = new ImageBuffer(img,0,1); Mask.tmp = 3; }
                if (type==1 && Display.name=="") { Display.name = "Composite.png"; Display.safe = "Composite.png"; }
                Mesh = new MeshSession(mx, my, (int)type);
                Mesh.MeshData.mshini(im.FloatWidth, im.FloatHeight);
                Mesh.MeshData.clrini();
                Mesh.MeshData.average();
                Mesh.MeshData.averagebox();
                Mesh.Analyzer.culmtrx(Mesh.MeshData);
                if (type==1) { Mesh.Analyzer.culmask(Mesh.MeshData); }
                Mesh.Analyzer.culclrca(Mesh.MeshData);
                Mesh.ActiveSelection.resetsel();
                if (im.name!="") {
                    if (Mesh.MeshData.name==""||object.Equals(Mesh.MeshData.name,"mesh.msh")) {
                        Mesh.MeshData.name = System.IO.Path.GetFileNameWithoutExtension(im.name) + ".msh";
                    }
                }
                Mesh.MeshData.comm += ("("+Display.safe+")");
            } else {
                img = im;
                if (im.tmp<100) {
                    Bounds = (magnfd*)alloc((uint)sizeof(magnfd));
                    try {
                        if (Bounds!=null) {
                            // setmagnfd's return value replaces Bounds.
                            Bounds = setmagnfd(Bounds, 0f, 0f, img.FloatWidth, img.FloatHeight);
                        }
                    }
                    catch {
                        free(Bounds);
                        throw;
                    }
                }
            }
        }
        public MeshDisplay() {
        }
        /// <summary>
        /// Disposes all three buffers, including the source image, so this object owns img once
        /// constructed.
        /// </summary>
        unsafe private void ReleaseAll() {
            if (img!=null) { img.Dispose(); }
            if (Display!=null) { Display.Dispose(); }
            if (Mask!=null) { Mask.Dispose(); }
            if(type==2) { Module1.free(Bounds); }
        }
        /// <summary>
        /// Used when disposing is false: only the native Bounds block is freed, and managed buffers
        /// are left alone.
        /// </summary>
        unsafe private void ReleaseNative() {
            if (type==2) { Module1.free(Bounds); }
        }
        /// <summary>
        /// Replaces Display with a blank buffer sized like d and filled with the source image's
        /// background. It carries the source image's names, not d's.
        /// </summary>
        public void makeimd(ImageBuffer d) {
            Display?.Dispose();
            Display = new ImageBuffer(d.Width, d.Height, this.img.Background);
            Display.tmp = 3;
            Display.name = string.Copy(this.img.name);
            Display.safe = string.Copy(this.img.safe);
        }
        /// <summary>
        /// Rebuilds Display, and Mask for type 1, from the source image, disposing the old buffers
        /// first.
        /// </summary>
        public void makeimd() {
            Display?.Dispose();
            Display = new ImageBuffer(this.img, 1, 1);
            Display.tmp = 3;
            if (type==1) { Mask?.Dispose(); Mask = new ImageBuffer(this.img,0,1); Mask.tmp = 3; }
        }
        /// <summary>
        /// Clears Display to its background, then draws the source image scaled into the Bounds
        /// rectangle, rounded to whole pixels. Both Bounds and Display must be set.
        /// </summary>
        unsafe public void refmake() {
            Graphics gf = Graphics.FromImage(this.Display.img);
            gf.Clear(Display.Background);
            gf.DrawImage(this.img.img, (int)roundf(Bounds->x),
                         (int)roundf(Bounds->y),
                         (int)roundf(Bounds->w),
                         (int)roundf(Bounds->h));
            gf.Dispose();
            // Runs after drawing so the HSV data reflects the new pixels.
            Display.img2hsv();
        }
        protected virtual void Dispose(bool disposing) {
            if (disposing) { ReleaseAll(); }
            else { ReleaseNative(); }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
