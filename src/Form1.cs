using System;
using System.Windows.Forms;
using Tao.FreeGlut;
using Tao.OpenGl;

namespace Animacija_fluida
{
    /// <summary>
    /// Main window: sets up the 2D and 3D GLUT windows and LBM, steps it on every timer tick and
    /// hands on the push, the force intensity, suction and the drawing version.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Lattice size; suction covers a 25 by 25 corner, so both must be at least 25.
        /// </summary>
        const int w = 100, h = 100;

        /// <summary>
        /// glutInit may run only once per process.
        /// </summary>
        static bool glutPokrenut;

        internal LBM lbm;
        internal int proz2d, proz3d;

        /// <summary>
        /// Pushed cell, -1, -1 while the left button is up.
        /// </summary>
        int celX = -1, celY = -1;
        bool pritisnut;

        // GLUT keeps only pointers to these, so the fields keep the delegates alive.
        Glut.DisplayCallback prikaz = () => { };
        Glut.MouseCallback mis;
        Glut.MotionCallback pomak;

        public Form1()
        {
            InitializeComponent();

            if (!glutPokrenut)
            {
                Glut.glutInit();
                glutPokrenut = true;
            }
            Glut.glutInitDisplayMode(Glut.GLUT_DOUBLE | Glut.GLUT_RGBA | Glut.GLUT_DEPTH);

            // 2D: cell (i, j) is the point (2i, 2j).
            Glut.glutInitWindowSize(2 * w, 2 * h);
            Glut.glutInitWindowPosition(Right + 10, Top);
            proz2d = Glut.glutCreateWindow("2D");
            Glut.glutDisplayFunc(prikaz);
            Glut.glutMouseFunc(mis = Mouse);
            Glut.glutMotionFunc(pomak = Motion);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glOrtho(0, 2 * w, 0, 2 * h, -1, 1);
            Gl.glPointSize(2);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);

            // 3D: the grid seen at a slant, with density as height.
            Glut.glutInitWindowSize(400, 400);
            Glut.glutInitWindowPosition(Right + 20 + 2 * w, Top);
            proz3d = Glut.glutCreateWindow("3D");
            Glut.glutDisplayFunc(prikaz);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Glu.gluPerspective(45, 1, 1, 3000);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Glu.gluLookAt(w, -1.5 * h, 1000 + 2 * h, w, h, 1000, 0, 0, 1);

            lbm = new LBM(w, h, proz2d, proz3d);
            numericS.Value = lbm.S;
            timer1.Start();
        }

        /// <summary>
        /// GLUT's y grows downward, the 2D projection's upward.
        /// </summary>
        internal void Mouse(int button, int state, int x, int y)
        {
            if (button == Glut.GLUT_LEFT_BUTTON)
                pritisnut = state == Glut.GLUT_DOWN;
            Motion(x, y);
        }

        void Motion(int x, int y)
        {
            celX = pritisnut ? x / 2 : -1;
            celY = pritisnut ? (2 * h - 1 - y) / 2 : -1;
        }

        private void numericS_ValueChanged(object sender, EventArgs e)
        {
            lbm.S = (int)numericS.Value;
        }

        internal void timer1_Tick(object sender, EventArgs e)
        {
            Glut.glutMainLoopEvent();
            int usis = checkUsis.Checked ? 1 : 0;
            if (radioVersion1.Checked)
                lbm.Update1(celX, celY, usis);
            else
                lbm.Update2(celX, celY, usis);
        }
    }
}
