/*
 * Runs a two-dimensional lattice Boltzmann fluid step on a w by h grid of Cell objects and draws
 * the result with OpenGL into two GLUT windows. The two equal grids, lattice and temp_lattice,
 * take turns as source and destination, and clk records which one holds the newest values. Each
 * Update call first runs StreamCollide, which collides, streams, bounces back at the edges and
 * pushes one cell. It then recomputes each newest cell's density and velocity, which the next
 * step's equilibrium depends on. Density drives a height field in the 3D window and point colours
 * in the 2D window, and can be drained from a 25 by 25 corner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;

namespace Animacija_fluida
{
    class LBM
    {
        const double v = 1.0;   // Brzina u mikro svemiru, lattice dijelova

        /// <summary>
        /// With v = 1 this is 1.0, so each collision replaces fi with feq_i entirely: fi - 1*(fi -
        /// feq) = feq.
        /// </summary>
        double r_tau = 1 / v;
        /// <summary>
        /// 0 means lattice is the source and temp_lattice the destination, and -1 means the
        /// reverse. StreamCollide flips it with ~, which turns 0 into -1 and -1 into 0.
        /// </summary>
        int clk = 0;

        /// <summary>
        /// Cell count w*h, used as the number of points drawn and as the divisor for the mean
        /// density.
        /// </summary>
        readonly int povrsina;

        /// <summary>
        /// Added to each of the nine distributions at the pushed cell on every step.
        /// </summary>
        public int S = 20; // Force intensity

        int w, h;
        /// <summary>
        /// GLUT window ids for the 2D and 3D views, selected with glutSetWindow before drawing into
        /// each.
        /// </summary>
        int proz2d, proz3d;

        public List<List<Cell>> lattice = new List<List<Cell>>(); // u nazivniku h -> x, w -> y
        public List<List<Cell>> temp_lattice = new List<List<Cell>>(); // "Ghost cells"

        /// <summary>
        /// Same nine displacements as Cell.ei, in the same order, used as streaming offsets;
        /// bounceback relies on that order putting opposite directions next to each other.
        /// </summary>
        private List<Vector> va = new List<Vector>(9);
        /// <summary>
        /// Mean density of the newest grid, recomputed in Update2 and used as the centre of its
        /// colour bands.
        /// </summary>
        float RO_globalni_prosjek;

        /// <summary>
        /// Indeksi za OpenGl
        /// </summary>
        int[] vertices;

        /// <summary>
        /// Boje za OpenGl
        /// </summary>
        float[] colors;

        /// <summary>
        /// Vrhovi u 3d za OpenGl
        /// </summary>
        float[] vertices3d;

        /// <summary>
        /// Boje za 3d lattice -> RO informacije
        /// </summary>
        float[] colors3d;

        /// <summary>
        /// initNode must run before initArrays, which walks lattice to fill coordinates. The arrays
        /// hold, per cell, two ints, four floats, three floats and three floats.
        /// </summary>
        public LBM(int w, int h, int proz2d, int proz3d)
        {
            initVa();
            initNode(w, h);
            this.w = w;
            this.h = h;
            vertices = new int[w * h * 2];
            colors = new float[w * h * 4];
            vertices3d = new float[w * h * 3];
            colors3d = new float[w * h * 3];

            initArrays();
            povrsina = w * h;
            this.proz2d = proz2d;
            this.proz3d = proz3d;
        }

        private void initArrays()
        {
            // For the cell at flat index x*h + y, this stores screen coordinates 2x and 2y, so
            // cells sit two pixels apart. Example: cell (3, 5) gets 6 and 10.
            int jd = 0;
            int c = 0;

            for (int x = 0; x < lattice.Count; x++)
            {
                for (int y = 0; y < lattice[x].Count; y++)
                {
                    vertices[jd++] = 2 * x;
                    vertices3d[c++] = 2 * x;

                    vertices[jd++] = 2 * y;
                    vertices3d[c++] = 2 * y;

                    // The third slot of each vertices3d triple is skipped here and later receives
                    // the density.
                    c++;
                }
            }
        }

        private void initNode(int w, int h)
        {
            // Both grids get w columns of h fresh cells, so they start with density 1000, zero
            // velocity and all-zero distributions.
            for (int i = 0; i < w; i++) // x
            {
                List<Cell> line = new List<Cell>(h);
                List<Cell> line2 = new List<Cell>(h);
                for (int j = 0; j < h; j++) // y
                {
                    line.Add(new Cell());
                    line2.Add(new Cell());
                }
                lattice.Add(line);
                temp_lattice.Add(line2);
            }
        }

        /// <summary>
        /// Does one step from the source grid into the destination grid chosen by clk, then applies
        /// the push at (x, y) and flips clk. Source cells use the RO and U left by the last
        /// calcRoU. At the first step, with all fi zero and RO 1000, each slot therefore receives
        /// its rest equilibrium, for example 444.4 for direction 0.
        /// </summary>
        private void StreamCollide(int x, int y)
        {
            // lattice[x][y] -> sudjelovat će u strujanju i collisionu u ovoj iteraciji
            // 1. Collision

            // Parallel.For
            Parallel.For(0, lattice.Count, i =>
           {

               for (int j = 0; j < lattice[i].Count; j++)
               {
                   Cell c;
                   if (clk == 0)
                       c = lattice[i][j];
                   else
                       c = temp_lattice[i][j];

                   // This writes only the cell's own feq_i, from its stored RO and U.
                   c.Upd_feq_a();
                   Cell toMove;

                   Vector pozC = new Vector(i, j);     // pozicija celije
                   for (int a = 0; a < 9; a++)
                   {
                       // BGK collision = fi_post
                       double toFi = c.fi[a] - r_tau * (c.fi[a] - c.feq_i[a]);
                       // A negative post-collision value is stored as 1 instead.
                       if (toFi < 0)
                           toFi = 1;

                       // 2. Streaming
                       Vector pozM = pozC + va[a];     // pomak celije

                       // The casts are exact because every offset is a whole number.
                       int x_pom = (int)pozM.X;
                       int y_pom = (int)pozM.Y;

                       // Bounceback
                       if (a != 0)
                           if (x_pom < 0 || y_pom < 0 || x_pom >= lattice.Count || y_pom >= lattice[i].Count)
                           {
                               // A direction that would leave the grid is reflected: its value
                               // goes to the same position in the destination, under the opposite
                               // direction.
                               if (clk == 0)
                                   toMove = temp_lattice[i][j];
                               else
                                   toMove = lattice[i][j];

                               // Ako je a % 2 == 0 -> a - 1, a % 2 != 0 -> a + 1
                               int t = a;

                               // Opposite directions sit in adjacent pairs, so an odd a maps to
                               // a+1 and an even a to a-1, giving 1 to 2, 3 to 4, 5 to 6 and 7 to
                               // 8 and back.
                               if (t % 2 == 0)
                                   t--;
                               else if (t % 2 != 0)
                                   t++;
                               toMove.fi[t] = toFi;
                               continue;
                           }
                       if (clk == 0)
                           toMove = temp_lattice[x_pom][y_pom];
                       else
                           toMove = lattice[x_pom][y_pom];

                       // The destination cell at the neighbour position takes direction a's value
                       // in its own slot a.
                       toMove.fi[a] = toFi; // priprema za streaming (BGK is collision for now)
                   }
               }
           });

            // Force at the pushed cell (x, y)
            if (x > -1 && y > -1 && x < w && y < h)
            {
                // This runs after the parallel loop, so it overwrites what streaming put into the
                // pushed cell's destination slots. Coordinates outside the grid, such as (-1, -1),
                // skip the push. Each value becomes the collided value plus S, for example 444.4 +
                // 20 for direction 0 at rest.
                Cell cell;
                Cell temp;
                // The same clk test as in the loop picks source and destination, so the push lands
                // in the grid that is about to become newest.
                if (clk == 0)
                {
                    cell = lattice[x][y];
                    temp = temp_lattice[x][y];
                }
                else
                {
                    temp = lattice[x][y];
                    cell = temp_lattice[x][y];
                }
                for (int i = 0; i < 9; i++)
                    temp.fi[i] = cell.fi[i] - r_tau * (cell.fi[i] - cell.feq_i[i]) + S;
            }

            // Afterwards clk is -1 when temp_lattice holds the newest values and 0 when lattice
            // does, which is why callers test clk == -1.
            clk = ~clk;
        }

        /// <summary>
        /// The order must match Cell.ei so that a streamed direction index keeps its meaning in the
        /// destination cell.
        /// </summary>
        private void initVa()
        {
            va.Add(new Vector(0.0, 0.0));   //  0
            va.Add(new Vector(v, 0.0));     // 1 
            va.Add(new Vector(-v, 0.0));    // 2
            va.Add(new Vector(0.0, v));     // 3
            va.Add(new Vector(0.0, -v));    // 4

            va.Add(new Vector(v, v));       // 5
            va.Add(new Vector(-v, -v));     // 6
            va.Add(new Vector(v, -v));      // 7
            va.Add(new Vector(-v, v));      // 8
        }

        /// <summary>
        /// Version 1, slower than Update2
        /// </summary>
        public void Update1(int x, int y, int usis)
        {
            // The step must come first so that clk already names the grid just written.
            StreamCollide(x, y);

            Tao.FreeGlut.Glut.glutSetWindow(proz2d);

            // A blue quad covering the 2w by 2h pixel area behind the points.
            Tao.OpenGl.Gl.glColor3f(0, 0, 0.8f);
            Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_POLYGON);

            Tao.OpenGl.Gl.glVertex2i(0, 0);
            Tao.OpenGl.Gl.glVertex2i(2 * w, 0);
            Tao.OpenGl.Gl.glVertex2i(2 * w, 2 * h);
            Tao.OpenGl.Gl.glVertex2i(0, 2 * h);
            Tao.OpenGl.Gl.glEnd();

            int indeks = 0;
            for (int i = 0; i < lattice.Count; i++)   // w
            {
                for (int j = 0; j < lattice[i].Count; j++)   // h
                {
                    float fi_to_color;
                    float ro;

                    // calcRoU refreshes RO and U on the newest grid, which the next StreamCollide
                    // reads to build equilibria.
                    if (clk == -1)
                    {
                        temp_lattice[i][j].calcRoU();
                        ro = (float)(temp_lattice[i][j].RO);
                    }
                    else
                    {
                        lattice[i][j].calcRoU();
                        ro = (float)(lattice[i][j].RO);
                    }

                    // Maps density linearly to grey: 980 gives 0, 1000 gives 0.5 and 1020 gives 1.
                    fi_to_color = ro / 40 - 24.5f;
                    colors[indeks++] = fi_to_color;
                    colors[indeks++] = fi_to_color;
                    colors[indeks++] = fi_to_color;
                    colors[indeks++] = fi_to_color;

                    // Points at the z slot of cell (i, j)'s triple, so the point's height is its
                    // density. Only the third colour channel is written, and the first two keep
                    // their zero initial value.
                    int index = (i * lattice[i].Count + j) * 3 + 2;
                    vertices3d[index] = ro;
                    colors3d[index] = fi_to_color;
                }
            }

            indeks = 0;
            // With usis nonzero, the 25 by 25 cells nearest the origin are drawn black at alpha
            // 0.7 and lose 1% of their density while above 980. The grid must be at least 25 cells
            // in each direction for these indices.
            if (usis != 0)
            {
                for (int i = 0; i < 25; i++)
                {
                    for (int j = 0; j < 25; j++)
                    {
                        indeks = (i * lattice[i].Count + j) * 4;
                        colors[indeks++] = 0;
                        colors[indeks++] = 0;
                        colors[indeks++] = 0;
                        colors[indeks] = 0.7f;

                        if (lattice[i][j].RO > 980)
                        {
                            // Both grids' RO is lowered, so the grid that is source at the next
                            // step computes a smaller equilibrium there.
                            lattice[i][j].RO -= (lattice[i][j].RO * 0.01);
                            temp_lattice[i][j].RO -= (temp_lattice[i][j].RO * 0.01);
                        }
                    }
                }
            }

            Tao.FreeGlut.Glut.glutSetWindow(proz3d);

            // The 3D window is cleared to white, then gets one point per cell from the xyz and rgb
            // arrays.
            Tao.OpenGl.Gl.glClearColor(1, 1, 1, 1);
            Tao.OpenGl.Gl.glClear(Tao.OpenGl.Gl.GL_COLOR_BUFFER_BIT);

            Tao.OpenGl.Gl.glColorPointer(3, Tao.OpenGl.Gl.GL_FLOAT, 0, colors3d);
            Tao.OpenGl.Gl.glVertexPointer(3, Tao.OpenGl.Gl.GL_FLOAT, 0, vertices3d);
            Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_COLOR_ARRAY);
            Tao.OpenGl.Gl.glDrawArrays(Tao.OpenGl.Gl.GL_POINTS, 0, povrsina);
            Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_COLOR_ARRAY);
            Tao.FreeGlut.Glut.glutSwapBuffers();

            Tao.FreeGlut.Glut.glutSetWindow(proz2d);

            // The 2D window gets one RGBA point per cell at its integer screen coordinates.
            Tao.OpenGl.Gl.glColorPointer(4, Tao.OpenGl.Gl.GL_FLOAT, 0, colors);
            Tao.OpenGl.Gl.glVertexPointer(2, Tao.OpenGl.Gl.GL_INT, 0, vertices);
            Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_COLOR_ARRAY);
            Tao.OpenGl.Gl.glDrawArrays(Tao.OpenGl.Gl.GL_POINTS, 0, povrsina);
            Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_COLOR_ARRAY);
            Tao.FreeGlut.Glut.glutSwapBuffers();
        }

        /// <summary>
        /// Version 2, faster than Update1
        /// </summary>
        public void Update2(int x, int y, int usis)
        {
            // This is the same step as Update1, but here the newest grid's densities are also
            // summed for their mean, and the 2D view is drawn point by point.
            StreamCollide(x, y);

            RO_globalni_prosjek = 0;

            for (int i = 0; i < lattice.Count; i++)   // w
            {
                for (int j = 0; j < lattice[i].Count; j++)   // h
                {
                    float fi_to_color;
                    float ro;
                    if (clk == -1)
                    {
                        temp_lattice[i][j].calcRoU();
                        RO_globalni_prosjek += (float)(temp_lattice[i][j].RO);
                        ro = (float)(temp_lattice[i][j].RO);
                    }
                    else
                    {
                        lattice[i][j].calcRoU();
                        RO_globalni_prosjek += (float)(lattice[i][j].RO);
                        ro = (float)(lattice[i][j].RO);
                    }

                    fi_to_color = ro / 40 - 24.5f;
                    int index = (i * lattice[i].Count + j) * 3 + 2;
                    vertices3d[index] = ro;
                    colors3d[index] = fi_to_color;
                }
            }
            // povrsina is w*h, so this is the mean over all cells.
            RO_globalni_prosjek /= povrsina;

            Tao.FreeGlut.Glut.glutSetWindow(proz3d);

            Tao.OpenGl.Gl.glClearColor(1, 1, 1, 1);
            Tao.OpenGl.Gl.glClearDepth(1.0f);
            Tao.OpenGl.Gl.glClear(Tao.OpenGl.Gl.GL_COLOR_BUFFER_BIT | Tao.OpenGl.Gl.GL_DEPTH_BUFFER_BIT);

            Tao.OpenGl.Gl.glColorPointer(3, Tao.OpenGl.Gl.GL_FLOAT, 0, colors3d);
            Tao.OpenGl.Gl.glVertexPointer(3, Tao.OpenGl.Gl.GL_FLOAT, 0, vertices3d);
            Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_COLOR_ARRAY);
            Tao.OpenGl.Gl.glDrawArrays(Tao.OpenGl.Gl.GL_POINTS, 0, povrsina);
            Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_COLOR_ARRAY);
            Tao.FreeGlut.Glut.glutSwapBuffers();

            Tao.FreeGlut.Glut.glutSetWindow(proz2d);

            // Colour bands around the mean: more than 1 below is dark red, more than 1 above is
            // green, and anything else is dark blue. Example: with a mean of 1000, RO 998.5 is red
            // and RO 1000.9 is blue.
            Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_POINTS);

            for (int i = 0; i < lattice.Count; i++)   // w
            for (int j = 0; j < lattice[i].Count; j++)   // h
            {
                    if (clk == -1)
                    {
                        if (temp_lattice[i][j].RO < RO_globalni_prosjek - 1f)
                        {
                            Tao.OpenGl.Gl.glColor3f(0.5f, 0f, 0);
                        }
                        else if (temp_lattice[i][j].RO > RO_globalni_prosjek + 1f)
                        {
                            Tao.OpenGl.Gl.glColor3f(0, 0.6f, 0);
                        }
                        else
                            Tao.OpenGl.Gl.glColor3f(0, 0, 0.5f);
                    }
                    else
                    {
                        if (lattice[i][j].RO < RO_globalni_prosjek - 1f)
                        {
                            Tao.OpenGl.Gl.glColor3f(0.5f, 0f, 0);
                        }
                        else if (lattice[i][j].RO > RO_globalni_prosjek + 1f)
                        {
                            Tao.OpenGl.Gl.glColor3f(0, 0.6f, 0);
                        }
                        else
                            Tao.OpenGl.Gl.glColor3f(0, 0, 0.5f);
                    }
                    Tao.OpenGl.Gl.glVertex2i(2 * i, 2 * j); // x, y
                }

            // These are drawn in the same point batch after the coloured points, so the black
            // corner points come later. Density above 900 drops by 10% in both grids.
            if (usis != 0)
            {
                for (int i = 0; i < 25; i++)
                {
                    for (int j = 0; j < 25; j++)
                    {
                        Tao.OpenGl.Gl.glColor3f(0, 0, 0);
                        Tao.OpenGl.Gl.glVertex2i(2 * i, 2 * j);

                        if (lattice[i][j].RO > 900)
                        {
                            lattice[i][j].RO -= (lattice[i][j].RO * 0.1);
                            temp_lattice[i][j].RO -= (temp_lattice[i][j].RO * 0.1);
                        }
                    }
                }
            }

            // Ends the point batch opened before the colour loop, including the corner points.
            Tao.OpenGl.Gl.glEnd();
            Tao.FreeGlut.Glut.glutSwapBuffers();
        }
    }
}
