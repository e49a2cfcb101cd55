/*
 * Checks that the colour palette and the line-width list opened from the arrow of their split
 * buttons show their hosted control at full size. Opening them must raise no designer failure and
 * leave draw mode on. Mouse events reach the tool strip through its protected OnMouse methods,
 * called by reflection, so no real cursor is needed.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.FramePluginLibrary;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class FormattingDropDownTests
    {
        /// <summary>
        /// Builds the method name from ev, for example OnMouseDown, and invokes it on the control
        /// with a single-click MouseEventArgs at p.
        /// </summary>
        static void Mouse(Control c, string ev, MouseButtons b, Point p) =>
            typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(b, 1, p.X, p.Y, 0) });

        // A palette and a pen list, each opened by a click on the arrow beside its host button in draw mode.
        [Theory]
        [InlineData("Tool.Picture.Pen.Color")]
        [InlineData("Tool.Picture.Style.LineWidth")]
        public void AFormattingDropDownOpenedByItsArrowPaintsItsWholeControlAndStaysInDrawMode(string key)
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            var button = DrawToolsTests.Descendants(Designer.Frame).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripSplitButton>()).Single(b => b.ToolTipText == key);
            try
            {
                // Four pixels left of the right edge, at half height, lands on the drop-down arrow
                // and not on the button face.
                var arrow = new Point(button.Bounds.Right - 4, button.Bounds.Top + button.Height / 2);
                Mouse(button.Owner, "Move", MouseButtons.None, arrow);
                Mouse(button.Owner, "Down", MouseButtons.Left, arrow);
                Mouse(button.Owner, "Up", MouseButtons.Left, arrow);
                Application.DoEvents();
                Assert.Null(Designer.Failure);
                var host = button.DropDown.Items.OfType<ToolStripControlHost>().Single();
                Assert.True(host.Control.Visible);
                // The hosted control must match its host's size exactly, be larger than 100 by 100
                // and lie wholly inside the drop-down's client area.
                Assert.Equal(host.Control.Size, host.Size);
                Assert.True(host.Width > 100 && host.Height > 100);
                Assert.True(button.DropDown.ClientRectangle.Contains(host.Bounds));
                Assert.True(form.AssemblyPanel.State.DrawMode);
            }
            finally
            {
                // Clicking the drawing-mode tool a second time leaves draw mode, reversing the
                // click made at the start.
                button.HideDropDown();
                Designer.Click("Tool.Picture.ModeDrawing");
            }
        }
    }
}
