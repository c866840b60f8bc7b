/*
 * Two plain state holders, each with a copy constructor that copies every field one by one.
 * Pointers and object references end up shared with the source rather than duplicated.
 */
using System.Drawing.Imaging;
using static imgmesh.Module1;
namespace imgmesh {
    public class ThreadDisplayState {
        public int step, stop, TraceChannel;
        unsafe public byte* Trace;
        unsafe public HsvColor** BackColorPointer;
        public MeshDisplay Display;
        /// <summary>
        /// The copy shares the Trace and BackColorPointer memory, so freeing it through one
        /// instance invalidates the other.
        /// </summary>
        unsafe public ThreadDisplayState (ThreadDisplayState d) {
            step = d.step;
            stop = d.stop;
            TraceChannel = d.TraceChannel;
            Trace = d.Trace;
            BackColorPointer = d.BackColorPointer;
            Display = d.Display;
        }
        public ThreadDisplayState() { }
    }
    public class thimg {
        public ImageBuffer img;
        public int step, MinX, MaxX, MinY, MaxY;
        public BitmapData @lock;
        /// <summary>
        /// The image and the locked BitmapData are shared with the source, not copied.
        /// </summary>
        public thimg(thimg d) {
            img = d.img;
            step = d.step;
            MinX = d.MinX;
            MaxX = d.MaxX;
            MinY = d.MinY;
            MaxY = d.MaxY;
            @lock = d.@lock;
        }
        public thimg() { }
    }
}
