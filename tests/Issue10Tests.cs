using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.DynamicEngine;
using GALVONIX.FramePluginLibrary;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class Issue10Tests
    {
        static void Mouse(DesignerForm form, string ev, MouseButtons b, int x, int y)
        {
            typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form.AssemblyPanel.PictureBox, new object[] { new MouseEventArgs(b, 1, x, y, 0) });
            Application.DoEvents();
        }

        // Draws a rectangle and leaves draw mode saving it as a symbol: the picture gets one item.
        static DesignerForm PictureWithRectangle(Action<Form> onDialog = null)
        {
            var form = Designer.NewPicture();
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    if (f is GALVONIXMessageBox m) m.Result = 0;
                    onDialog?.Invoke(f);
                    f.DialogResult = DialogResult.OK;
                }
            };
            t.Start();
            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Rectangle");
            Mouse(form, "Move", MouseButtons.None, 20, 30);
            Mouse(form, "Down", MouseButtons.Left, 20, 30);
            Mouse(form, "Move", MouseButtons.Left, 120, 90);
            Mouse(form, "Up", MouseButtons.Left, 120, 90);
            Designer.Click("Tool.Picture.ModeDrawing");
            Designer.Click("Tool.Picture.ModeMontage");
            t.Dispose();
            Assert.Single(form.AssemblyPanel.Picture.Items);
            return form;
        }

        static bool Enabled(DesignerForm form, string key)
        {
            typeof(DesignerForm).GetMethod("_UpdateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            return Frame.ToolbarManager.GetTool(key).SharedProps.Enabled;
        }

        // Clicks a tool once the form's update timer has set its enabled state.
        static void Click(DesignerForm form, string key)
        {
            Assert.True(Enabled(form, key));
            Designer.Click(key);
        }

        [Fact]
        public void UndoAndRedoToolsTakeBackAndRedoAnAddedItem()
        {
            var form = PictureWithRectangle();
            Assert.True(Enabled(form, "Undo"));
            Assert.False(Enabled(form, "Redo"));
            Click(form, "Undo");
            Assert.Empty(form.AssemblyPanel.Picture.Items);
            Assert.True(Enabled(form, "Redo"));
            Click(form, "Redo");
            Assert.Single(form.AssemblyPanel.Picture.Items);
            Assert.False(Enabled(form, "Redo"));
        }

        [Fact]
        public void UndoBringsBackADeletedItemAndRedoDeletesItAgain()
        {
            var form = PictureWithRectangle();
            var item = form.AssemblyPanel.Picture.Items[0];
            var store = Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>();
            Assert.NotNull(store.Get(item.ID));
            form.AssemblyPanel.StateHandler.ChangeSelection(new[] { item });
            form.ToolBarWorkflow.CallHandler("Delete");
            Assert.Empty(form.AssemblyPanel.Picture.Items);
            Assert.Null(store.Get(item.ID));
            Click(form, "Undo");
            Assert.Equal(item.ID, Assert.Single(form.AssemblyPanel.Picture.Items).ID);
            Assert.NotNull(store.Get(item.ID));
            Click(form, "Redo");
            Assert.Empty(form.AssemblyPanel.Picture.Items);
            Assert.Null(store.Get(item.ID));
        }

        [Fact]
        public void ViewStackListsTheDoneAndUndoneCommands()
        {
            var form = PictureWithRectangle();
            Click(form, "Undo");
            string[] undo = null, redo = null;
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                if (f == null) return;
                t.Dispose();
                System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection c) => c.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
                string[] Names(string tree) => All(((TreeView)f.Controls.Find(tree, true)[0]).Nodes).Select(n => n.Text).ToArray();
                undo = Names("treeViewUndoStack");
                redo = Names("treeViewRedoStack");
                f.Close();
            };
            t.Start();
            Click(form, "ViewStack");
            Assert.Contains(redo, n => n.EndsWith("PictureItemSetAddCommand"));
            Assert.Contains(undo, n => n.EndsWith("PictureAddCommand"));
            Click(form, "Redo");
        }

        [Fact]
        public void HidingALayerInTheLayerWindowHidesItsItemsOnTheCanvas()
        {
            var form = PictureWithRectangle();
            var visible = Designer.Page.LayerControl.galvonixLayerGrid.Rows[0].GetChildRows().First(r => (string)r.GetCell(0).Value == "Visible").GetCell(1);
            Color Drawn()
            {
                using (var bmp = new Bitmap(200, 200))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    DynEngine.Instance.DrawPicture(g, form.AssemblyPanel.Picture, new Rectangle(0, 0, 200, 200), 0);
                    return bmp.GetPixel(20, 60);
                }
            }
            Assert.NotEqual(Color.White.ToArgb(), Drawn().ToArgb());
            try
            {
                visible.Value = false;
                Assert.False(LayerManager.GetLayerData()[0].Visible);
                Assert.Equal(Color.White.ToArgb(), Drawn().ToArgb());
            }
            finally
            {
                visible.Value = true;
            }
            Assert.True(LayerManager.GetLayerData()[0].Visible);
        }
    }
}
