/*
 * Holds the state of one node of a nine-direction lattice: its distribution values, their
 * equilibrium values, and the density and velocity taken from them. calcRoU sums fi into RO and U,
 * and Upd_feq_a then builds feq_i from those two, so it must run after them.
 */
using System.Collections.Generic;
using System.Windows;

namespace Animacija_fluida
{
    class Cell
    {
        const double _4k9 = 4.0 / 9.0;
        const double _1k9 = 1.0 / 9.0;
        const double _1k36 = 1.0 / 36.0;

        const double v = 1.0;

        public double[] fi = new double[9];
        public double[] feq_i = new double[9];

        public double RO = 1000.0;
        public Vector U = new Vector(0, 0);

        private List<Vector> ei = new List<Vector>(9); // x = ei[0]i, y = ei[1]i

        public Cell()
        {
            initEi();
        }

        /// <summary>
        /// The order is rest, then plus and minus x, plus and minus y, then the diagonals, with
        /// each opposite pair on adjacent indices (1 and 2, 3 and 4, 5 and 6, 7 and 8).
        /// </summary>
        private void initEi()
        {
            ei.Add(new Vector(0.0, 0.0));   //  0
            ei.Add(new Vector(v, 0.0));     // 1 
            ei.Add(new Vector(-v, 0.0));    // 2
            ei.Add(new Vector(0.0, v));     // 3
            ei.Add(new Vector(0.0, -v));    // 4

            ei.Add(new Vector(v, v));       // 5
            ei.Add(new Vector(-v, -v));     // 6
            ei.Add(new Vector(v, -v));      // 7
            ei.Add(new Vector(-v, v));      // 8
        }

        public void calcRoU()
        {
            Vector sum = new Vector(0, 0);
            RO = 0;
            for (int i = 0; i < 9; i++)
            {
                RO += fi[i];
                sum += (fi[i] * ei[i]);
            }
            // U is the fi-weighted mean of the nine directions.
            U = sum / RO;
        }

        public void Upd_feq_a()
        {
            for (int a = 0; a < 9; a++)
            {
                double w_a;
                // The weights follow the index order of ei: 4/9 for rest, 1/9 for the axes and
                // 1/36 for the diagonals. At rest with RO 1000 this gives 444.4, 111.1 and 27.8,
                // which add back up to 1000.
                if (a == 0)
                    w_a = _4k9;
                else if (a > 0 && a < 5)
                    w_a = _1k9;
                else
                    w_a = _1k36;

                feq_i[a] = w_a * RO * (1 - 1.5 * (U * U) + 3 * (ei[a] * U) + 4.5 * (ei[a] * U) * (ei[a] * U));
            }
        }
    }
}
