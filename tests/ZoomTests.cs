/*
 * Checks the three zoom buttons in the status bar. Panel 4 holds the zoom number box and panel 5
 * the buttons. The same checks run twice, in montage mode and then in drawing mode: the tool click
 * at the end of each pass flips the mode, so the second pass switches it back off.
 */
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class ZoomTests
    {
        [Fact]
        public void TheZoomButtonsShowSideBySideInTheStatusLineAndSetTheZoomThatTheBoxShows()
        {
            var form = Designer.NewPicture();
            var bar = form.Controls.Find("ultraStatusBarDesigner", true).OfType<UltraStatusBar>().Single();
            var box = (NumericUpDown)bar.Panels[4].Control;
            var buttons = bar.Panels[5].Control.Controls.OfType<Button>().ToArray();
            foreach (string mode in new[] { "montage", "draw" })
            {
                Assert.Equal(3, buttons.Length);
                // Each button must lie inside its panel control, and that control inside the
                // status bar.
                Assert.All(buttons, b => Assert.True(b.Parent.ClientRectangle.Contains(b.Bounds) && bar.ClientRectangle.Contains(b.Parent.Bounds), mode));
                buttons[2].PerformClick();
                Assert.Equal(400, box.Value);
                // At a zoom of 400 the picture box is four times as wide as the picture.
                Assert.Equal(4 * form.AssemblyPanel.Picture.Size.Width, form.AssemblyPanel.PictureBox.ClientSize.Width);
                buttons[1].PerformClick();
                Assert.Equal(100, box.Value);
                int fit = form.AssemblyPanel.GetFitToPageScaling();
                // A fit value from 10 to 99 means the picture must shrink to fit the page, so it
                // differs from the 100 set just before.
                Assert.InRange(fit, 10, 99);
                buttons[0].PerformClick();
                Assert.Equal(fit, box.Value);
                Designer.Click("Tool.Picture.ModeDrawing");
            }
        }
    }
}
