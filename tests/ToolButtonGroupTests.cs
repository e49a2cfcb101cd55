/*
 * Checks that a ToolButtonGroup over a panel's buttons keeps only the last pressed button checked,
 * and raises ActiveButtonChanged only when the active button changes.
 */
using System;
using System.Windows.Forms;
using GALVONIX.DesignerView.Plugin.ToolDrawing;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class ToolButtonGroupTests
    {
        class ClickableButton : ToolButton
        {
            /// <summary>
            /// Exposes the protected OnClick, so the test presses a button without real mouse
            /// input.
            /// </summary>
            public void Press() { OnClick(EventArgs.Empty); }
        }

        [Fact]
        public void OnlyTheLastPressedButtonStaysChecked_AndPressingItAgainKeepsIt()
        {
            var panel = new Panel();
            var first = new ClickableButton();
            var second = new ClickableButton();
            panel.Controls.Add(first);
            panel.Controls.Add(second);
            var group = new ToolButtonGroup(panel, null);
            int changes = 0;
            group.ActiveButtonChanged += b => changes++;

            first.Press();
            second.Press();
            Assert.False(first.Checked);
            Assert.True(second.Checked);
            Assert.Same(second, group.ActiveButton);

            second.Press();
            Assert.True(second.Checked);
            // Three presses give two changes, because pressing the button that is already active
            // raises no event.
            Assert.Equal(2, changes);
        }
    }
}
