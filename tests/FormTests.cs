/*
 * Drives Form1 as a user would, by calling its mouse handler and tick directly and setting its
 * controls, then checks lattice values and pixels read back from the 2D window. Each Tick call
 * pumps GLUT events once and steps the lattice with the version the radio buttons pick. Tests in
 * this assembly run one after another, since every Form1 works on the same process-wide GLUT
 * state.
 */
using System.Linq;
using Tao.FreeGlut;
using Tao.OpenGl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Animacija_fluida.Tests
{
    /// <summary>
    /// What a user does in Form1, as Program.Main starts it; they need a display (xvfb-run).
    /// Cell (50, 50) sits at pixel (100, 99) from the 2D window's top and at (100, 100) from its
    /// bottom; after an even number of ticks lattice holds the newest state.
    /// </summary>
    public class FormTests
    {
        internal static void Tick(Form1 f, int n)
        {
            for (int k = 0; k < n; k++)
                f.timer1_Tick(null, null);
        }

        static float[] Pixel(int window, int x, int y)
        {
            float[] rgb = new float[3];
            // glReadPixels reads from the current window, so this picks which one; x and y count
            // from its bottom left, so 2D pixel (2i, 2j) shows cell (i, j).
            Glut.glutSetWindow(window);
            // Under Xvfb Mesa's software renderer reads its front buffer as black, but keeps the
            // frame just swapped in the back buffer.
            Gl.glReadBuffer(Gl.GL_BACK);
            Gl.glReadPixels(x, y, 1, 1, Gl.GL_RGB, Gl.GL_FLOAT, rgb);
            return rgb;
        }

        [Fact]
        public void StartCreatesTheWindowsAndATickStepsTheLattice()
        {
            Form1 f = new Form1();
            Glut.glutSetWindow(f.proz2d);
            Assert.Equal(200, Glut.glutGet(Glut.GLUT_WINDOW_WIDTH));
            Glut.glutSetWindow(f.proz3d);
            Assert.True(Glut.glutGet(Glut.GLUT_WINDOW_WIDTH) > 0);
            Assert.Equal(20, f.lbm.S);

            Tick(f, 1);
            Assert.Equal(1000, f.lbm.temp_lattice[3][3].fi.Sum(), 6);
        }

        [Fact]
        public void PushInVersion1DrawsTheRaisedCellBrighter()
        {
            Form1 f = new Form1();
            // Motion maps (100, 99) to cell (100 / 2, (199 - 99) / 2) = (50, 50); pixel (20, 180)
            // below is cell (10, 90), far from the push.
            f.Mouse(Glut.GLUT_LEFT_BUTTON, Glut.GLUT_DOWN, 100, 99);
            Tick(f, 2);

            Assert.True(f.lbm.lattice[50][50].RO > 1100);
            Assert.Equal(1000, f.lbm.lattice[10][90].RO, 6);
            Assert.True(Pixel(f.proz2d, 100, 100)[0] > 0.9f);
            Assert.Equal(new[] { 0.25f, 0.25f, 0.65f }, Pixel(f.proz2d, 20, 180), new Close());
        }

        [Fact]
        public void PushInVersion2DrawsTheRaisedCellGreen()
        {
            Form1 f = new Form1();
            f.radioVersion2.Checked = true;
            f.Mouse(Glut.GLUT_LEFT_BUTTON, Glut.GLUT_DOWN, 100, 99);
            Tick(f, 2);

            Assert.True(f.lbm.lattice[50][50].RO > 1100);
            Assert.Equal(new[] { 0f, 0.6f, 0f }, Pixel(f.proz2d, 100, 100), new Close());
            Assert.Equal(new[] { 0f, 0f, 0.5f }, Pixel(f.proz2d, 20, 180), new Close());
        }

        [Fact]
        public void ZeroForceIntensityPushesNothing()
        {
            Form1 f = new Form1();
            // Setting Value raises ValueChanged, which copies 0 into lbm.S before any tick.
            f.numericS.Value = 0;
            f.Mouse(Glut.GLUT_LEFT_BUTTON, Glut.GLUT_DOWN, 100, 99);
            Tick(f, 2);

            Assert.Equal(1000, f.lbm.lattice[50][50].RO, 6);
        }

        [Theory]
        [InlineData(false, true, 990)]
        [InlineData(true, true, 900)]
        [InlineData(false, false, 1000)]
        public void SuctionDrainsAndBlackensTheCorner(bool version2, bool usis, double ro)
        {
            Form1 f = new Form1();
            // Checking radioVersion2 clears radioVersion1, and leaving it false keeps the designer
            // default of Version 1.
            f.radioVersion2.Checked = version2;
            f.checkUsis.Checked = usis;
            Tick(f, 1);

            Assert.Equal(ro, f.lbm.temp_lattice[5][5].RO, 6);
            // Pixel (10, 10) is cell (5, 5), the cell whose density is checked above; only with
            // suction on is its blue below 0.3.
            Assert.Equal(usis, Pixel(f.proz2d, 10, 10)[2] < 0.3f);
        }

        class Close : System.Collections.Generic.IEqualityComparer<float>
        {
            /// <summary>
            /// Floats match within 0.02; GetHashCode returns one value for all, so no hash ever
            /// separates two values this tolerance calls equal.
            /// </summary>
            public bool Equals(float a, float b) => System.Math.Abs(a - b) < 0.02f;
            public int GetHashCode(float a) => 0;
        }
    }
}
