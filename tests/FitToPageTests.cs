/*
 * Checks that the fit-to-page button in the status bar drops the zoom below 100 percent, and that
 * an ellipse drawn near the picture's lower right at that zoom then shows up on screen.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class FitToPageTests
    {
        /// <summary>
        /// Copies one pixel of the desktop at the control point, rounded to whole pixels, so the
        /// result depends on the control being on screen and uncovered.
        /// </summary>
        static Color Pixel(Control box, PointF p)
        {
            using (var shot = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(shot))
                    g.CopyFromScreen(box.PointToScreen(Point.Round(p)), Point.Empty, shot.Size);
                return shot.GetPixel(0, 0);
            }
        }

        [Fact]
        public void FitToPageDrawsAnItemInTheLowerRightOfThePicture()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            var bar = form.Controls.Find("ultraStatusBarDesigner", true).OfType<UltraStatusBar>().Single();
            bar.Panels[5].Control.Controls.OfType<Button>().First().PerformClick();
            Application.DoEvents();
            // The zoom box holds a percentage, so 50 gives 0.5, and the drag from picture point
            // (800, 550) to (900, 620) becomes (400, 275) to (450, 310) on the canvas.
            float zoom = (float)((NumericUpDown)bar.Panels[4].Control).Value / 100;
            Assert.InRange(zoom, 0.1f, 0.99f);
            DrawToolsTests.Tool("Ellipse");
            DrawToolsTests.Drag(form, (int)(800 * zoom), (int)(550 * zoom), (int)(900 * zoom), (int)(620 * zoom));
            var box = form.AssemblyPanel.PictureBox;
            // The ellipse centre (850, 585) must be dark, red below 100, while y 500 above it is
            // outside the shape.
            Assert.True(Pixel(box, new PointF(850 * zoom, 585 * zoom)).R < 100);
            Assert.False(Pixel(box, new PointF(850 * zoom, 500 * zoom)).R < 100);
            DrawToolsTests.Drop();
        }
    }
}
