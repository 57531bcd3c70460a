/*
 * Steps a Form1 or a single Cell and compares densities, total mass and velocities against
 * hand-computed values.
 */
using System.Linq;
using System.Windows;
using Tao.FreeGlut;
using Xunit;

namespace Animacija_fluida.Tests
{
    /// <summary>
    /// The rules the simulation rests on: the resting state, bounceback's mass balance and Cell's
    /// equilibrium.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void RestingFluidStaysAt1000Everywhere()
        {
            Form1 f = new Form1();
            FormTests.Tick(f, 10);

            Assert.All(f.lbm.lattice.SelectMany(l => l), c => Assert.Equal(1000, c.RO, 6));
        }

        [Fact]
        public void BouncebackKeepsTheMassOfTheClosedBox()
        {
            Form1 f = new Form1();
            // (2, 197) is cell (1, 1), next to the box's edge; the push lasts two ticks, and mass
            // is summed only after release, with the push stopped and suction off.
            f.Mouse(Glut.GLUT_LEFT_BUTTON, Glut.GLUT_DOWN, 2, 197);
            FormTests.Tick(f, 2);
            f.Mouse(Glut.GLUT_LEFT_BUTTON, Glut.GLUT_UP, 2, 197);
            FormTests.Tick(f, 2);
            double mass = f.lbm.lattice.SelectMany(l => l).Sum(c => c.RO);
            FormTests.Tick(f, 60);

            Assert.True(mass > 100 * 100 * 1000 + 300);
            Assert.Equal(mass, f.lbm.lattice.SelectMany(l => l).Sum(c => c.RO), 6);
        }

        [Fact]
        public void EquilibriumCarriesTheCellsDensityAndVelocity()
        {
            Cell c = new Cell();
            c.U = new Vector(0.1, -0.05);
            c.Upd_feq_a();
            // The rest weight 4/9 times density 1000, with u·u = 0.01 + 0.0025 = 0.0125.
            Assert.Equal(4000.0 / 9 * (1 - 1.5 * 0.0125), c.feq_i[0], 9);

            // Feeding the equilibrium back as the distributions, calcRoU must recover the same
            // density and velocity.
            c.fi = c.feq_i;
            c.calcRoU();
            Assert.Equal(1000, c.RO, 9);
            Assert.Equal(0.1, c.U.X, 9);
            Assert.Equal(-0.05, c.U.Y, 9);
        }
    }
}
