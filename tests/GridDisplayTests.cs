/*
 * Checks the canvas grid. The setup-grid tool and a canvas click set the grid origin to (45, 21),
 * then show-grid is turned on. Crossings are sampled from the screen at 100 and 200 percent zoom,
 * and a second show-grid click hides them. The zoom box comes from the form's private _StateLine
 * by reflection, and the shared default grid origin is put back in finally.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class GridDisplayTests
    {
        // True when the canvas as the screen shows it has a dark pixel at the screen point or just left/above of it.
        static bool Mark(Control box, int x, int y)
        {
            using (var shot = new Bitmap(3, 2))
            {
                using (var g = Graphics.FromImage(shot))
                    g.CopyFromScreen(box.PointToScreen(new Point(x - 2, y - 1)), Point.Empty, shot.Size);
                // The index walks the 3 x 2 shot row by row, with i % 3 as the column and i / 3 as
                // the row. Any pixel whose red is below 100 counts as a mark.
                for (int i = 0; i < 6; i++)
                    if (shot.GetPixel(i % 3, i / 3).R < 100)
                        return true;
            }
            return false;
        }

        [Fact]
        public void ShowGridMarksEachCrossingFromTheSetOriginAtEachZoomAndShowGridAgainHidesThem()
        {
            var form = Designer.NewPicture();
            var box = form.AssemblyPanel.PictureBox;
            var grid = DesignState.Instance.Default.Grid;
            Point origin = grid.GridOrigin;
            var line = form.GetType().GetField("_StateLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            var zoom = (NumericUpDown)line.GetType().GetProperty("Zoom").GetValue(line);
            try
            {
                Designer.Click("Tool.Picture.SetupGrid");
                Designer.Mouse(form, "Move", MouseButtons.None, 45, 21);
                Designer.Mouse(form, "Click", MouseButtons.Left, 45, 21);
                Designer.Click("Tool.Picture.ShowGrid");
                foreach (int z in new[] { 100, 200 })
                {
                    zoom.Value = z;
                    Application.DoEvents();
                    // The default grid is 8 x 8 picture units from the origin (45, 21).
                    for (int i = 0, s = 8 * z / 100, x = 45 * z / 100, y = 21 * z / 100; i < 4; i++)
                    {
                        // Samples step one cell right and two down per i. At zoom 200, s is 16 and
                        // the start is (90, 42), so i = 1 expects a mark at (106, 74) and none at
                        // (114, 82), half a cell further.
                        Assert.True(Mark(box, x + i * s, y + 2 * i * s));
                        Assert.False(Mark(box, x + i * s + s / 2, y + 2 * i * s + s / 2));
                    }
                }
                zoom.Value = 100;
                Designer.Click("Tool.Picture.ShowGrid");
                // With the grid hidden, the origin crossing itself is no longer marked.
                Assert.False(Mark(box, 45, 21));
            }
            finally { grid.GridOrigin = origin; }
        }
    }
}
