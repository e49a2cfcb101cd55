/*
 * Checks that closing one of two open pictures hands the drawing tools to the one left open, and
 * that double-clicking its tree node reopens it once every window is closed. Each drawing-mode
 * click flips the mode, so clicks come in pairs and the test ends with drawing mode off.
 * Application.DoEvents after each close or double-click lets the queued window messages run before
 * the asserts.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class WindowActivationTests
    {
        [Fact]
        public void AClosedWindowHandsTheToolsOnAndATreeDoubleClickOpensThePictureAgain()
        {
            var remaining = Designer.NewPicture();
            var closed = Designer.NewPicture();
            closed.Close(); // as the window's close box does
            Application.DoEvents();
            Designer.Click("Tool.Picture.ModeDrawing");
            var active = Designer.Page.MainForm;
            Assert.NotSame(closed, active);
            Assert.True(active.AssemblyPanel.State.DrawMode);
            Assert.Equal(active.DesignerNode, Designer.Host.NodeMgr.ActiveNode);
            // A second click on the same tool turns drawing mode off again.
            Designer.Click("Tool.Picture.ModeDrawing");
            Assert.False(active.AssemblyPanel.State.DrawMode);

            foreach (Form f in Designer.Frame.MdiChildren)
                f.Close();
            Application.DoEvents();
            Assert.Empty(Designer.Frame.MdiChildren);
            var tree = Designer.Host.NodeMgr.Tree;
            // The tree node is found by the key that the page search returns for the remaining
            // picture's title.
            var node = tree.GetNodeByKey(Designer.Page.SearchNode(remaining.Text).Key);
            node.EnsureVisible();
            // OnNodeMouseDoubleClick is protected, so it is called by reflection. The event
            // carries a click count of 2 and a point 5 pixels inside the node's bounds, which
            // EnsureVisible has scrolled into view.
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, node.Bounds.X + 5, node.Bounds.Y + 5) });
            Application.DoEvents();
            // Exactly one MDI child must come back, and it must be the picture named by the node.
            var reopened = Assert.Single(Designer.Frame.MdiChildren.Cast<Form>());
            Assert.Equal(remaining.Text, reopened.Text);
            Assert.Same(reopened, Designer.Page.MainForm);
            Designer.Click("Tool.Picture.ModeDrawing");
            Assert.True(Designer.Page.MainForm.AssemblyPanel.State.DrawMode);
            Designer.Click("Tool.Picture.ModeDrawing");
        }
    }
}
