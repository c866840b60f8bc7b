/*
 * Exercises the mesh-warp engine, both on objects built alone and through a started program. After
 * Start, the destination tile dt[1, 0] holds its own picture in img and the warp result in
 * Display. The grid layout, triangle coefficients and colour round trip are checked by worked
 * values. The kept helper measures working-set growth around Dispose and op_Assign.
 */
using System.Drawing;
using imgmesh;
using Xunit;
using static imgmesh.Tests.Helpers;

namespace imgmesh.Tests
{
    public unsafe class EngineTests
    {
        [Fact]
        public void StartWarpsTheTestImageOntoTheDestination()
        {
            maincontroll mc = Start(out MeshDisplay[,] dt, out mainform mf);
            Assert.NotNull(mf);
            // The centre pixel is expected to differ between the tile's own image and its Display,
            // where the warp result lands.
            Assert.Equal(Color.Aquamarine.ToArgb(), dt[1, 0].img.img.GetPixel(320, 240).ToArgb());
            Assert.Equal(Color.LawnGreen.ToArgb(), dt[1, 0].Display.img.GetPixel(320, 240).ToArgb());
            mf.Dispose();
            mc.Dispose();
        }

        [Fact]
        public void MshiniSpreadsPointsEvenly()
        {
            MeshData m = new MeshData(4, 2, 1);
            // With 4 x 2 cells there are 5 points per row and 3 rows, spaced 640 / 4 = 160 across
            // and 480 / 2 = 240 down. So index 1 is (160, 0), index 5 starts row 1 at y 240, and
            // index 2*5+4 ends the last row at x 640.
            m.mshini(640f, 480f);
            Assert.Equal(160f, m.Positions[1].fx);
            Assert.Equal(0f, m.Positions[1].fy);
            Assert.Equal(640f, m.Positions[2 * 5 + 4].fx);
            Assert.Equal(240f, m.Positions[5].fy);
            Assert.Equal(15, m.Mask[7].m0 + 0);
        }

        [Fact]
        public void CulmtrxMapsPixelsOfAMovedPointIntoItsCell()
        {
            MeshData m = new MeshData(2, 2, 0);
            m.mshini(200f, 200f);
            m.Positions[4].fx = 150f;   // centre point moved right by 50
            // Points sit at 0, 100 and 200 on each axis. Each s or t is base + x-coefficient * x +
            // y-coefficient * y, so the moved corner must give s = t = 1 in the lower-right
            // triangle, and (50, 50) must give s = 0.5 in the upper one.
            MeshCells c = new MeshCells(m);
            c.culmtrx(m);
            mshcel* k = c.mshset;       // cell (0,0), lower-right triangle holds the moved corner
            float s = k->s1 + k->sx1 * 150f + k->sy1 * 100f, t = k->t1 + k->tx1 * 150f + k->ty1 * 100f;
            Assert.Equal(1f, s, 4);
            Assert.Equal(1f, t, 4);
            s = k->s0 + k->sx0 * 50f + k->sy0 * 50f;
            Assert.Equal(0.5f, s, 4);
            Assert.Equal(150f, k->maxx);
            m.Positions[1].fx = 200f;   // top edge of cell (0,1) squeezed flat: its upper triangle holds no pixel
            c.culmtrx(m);
            k = c.mshset + 1;
            // Pixel (190, 10) is expected to fall outside the flattened triangle, giving a
            // negative s.
            Assert.True(k->s0 + k->sx0 * 190f + k->sy0 * 10f < 0f);
        }

        [Fact]
        public void Img2hsvAndBackKeepTheColours()
        {
            ImageBuffer im = new ImageBuffer(4, 2, Color.Black);
            im.img.SetPixel(1, 1, Color.FromArgb(200, 40, 90));
            // The expected values fit V as the channel mean (330 / 3 = 110), u as R - (G + B) / 2
            // = 135 and v as (G - B) * √3 / 2 = -43.30.
            im.img2hsv();
            HsvColor* h = im.HsvRows[1] + 1;
            Assert.Equal(110f, h->V, 3);
            Assert.Equal(135f, h->u, 3);
            Assert.Equal(-43.30127f, h->v, 3);
            // Copying the converted pixel onto (0, 0) and converting back checks that hsv2img
            // returns the exact original colour.
            im.HsvRows[0][0] = *h;
            im.hsv2img();
            Assert.Equal(Color.FromArgb(200, 40, 90).ToArgb(), im.img.GetPixel(0, 0).ToArgb());
        }

        // the memory that 30 rounds of f keep, after two to settle
        static long kept(System.Action f)
        {
            f(); f();
            long a = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
            for (int k = 0; k < 30; k++) f();
            // The difference can be negative, so the asserts bound it only from above.
            return System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 - a;
        }

        [Fact]
        public void DisposeAndAssignGiveBackTheNativeBlocks()
        {
            const long mb = 1 << 20;
            MeshData m = new MeshData(200, 200, 1);
            // If each round kept its blocks, 30 rounds of 4.8 MB would add about 144 MB, well
            // above the 40 MB bound.
            Assert.InRange(kept(() => new MeshData(200, 200, 1).Dispose()), long.MinValue, 40 * mb);    // 8 channels of 0.6 MB
            Assert.InRange(kept(() => new MeshCells(m).Dispose()), long.MinValue, 40 * mb);             // 8 MB of coefficients, colours, masks
            Selection a = new Selection(1000, 1000), b = new Selection(1000, 1000);
            Assert.InRange(kept(() => a.op_Assign(b)), long.MinValue, 40 * mb);                        // 7 MB of maps
            // Disposing the same Selection twice is expected to finish without an exception.
            Assert.InRange(kept(() => { Selection s = new Selection(1000, 1000); s.Dispose(); s.Dispose(); }), long.MinValue, 40 * mb);
        }
    }
}
