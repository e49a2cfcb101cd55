/*
 * Exercises layers, undo and redo in the picture designer. It works through toolbar tools, the
 * layer window grid with its context menu, and direct picture manager calls. Helpers build a
 * picture with one item, either a rectangle drawn in draw mode or a container placed by its tool.
 * Modal dialogs are answered from WinForms timers that tick inside the modal loop of the call that
 * opened them. Before a tool is clicked, its enabled state is refreshed by calling the form's
 * private update handler. Tests that add layers save the layer data first and assign it back to
 * the single Layer instance in finally.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Grid;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.FramePluginLibrary;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using StoreLayer = GALVONIX.PictureDesign.BusinessObjects.Layer.Layer;

namespace GALVONIX.Designer.Tests
{
    public class LayersAndUndoTests
    {
        // Draws a rectangle and leaves draw mode saving it as a symbol: the picture gets one item.
        internal static DesignerForm PictureWithRectangle(Action<Form> onDialog = null)
        {
            var form = Designer.NewPicture();
            // While the mode switches run, each tick gives every modal message box the first
            // answer, 0. It then passes each modal form to onDialog and closes it with OK.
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
            // The drag from (20, 30) to (120, 90) draws the rectangle. The second drawing-mode
            // click leaves draw mode, and the timer answers its save prompt.
            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Rectangle");
            Designer.Mouse(form, "Move", MouseButtons.None, 20, 30);
            Designer.Mouse(form, "Down", MouseButtons.Left, 20, 30);
            Designer.Mouse(form, "Move", MouseButtons.Left, 120, 90);
            Designer.Mouse(form, "Up", MouseButtons.Left, 120, 90);
            Designer.Click("Tool.Picture.ModeDrawing");
            Designer.Click("Tool.Picture.ModeMontage");
            // Disposing stops the timer, so it cannot answer dialogs raised by later steps.
            t.Dispose();
            Assert.Single(form.AssemblyPanel.Picture.Items);
            return form;
        }

        static bool Enabled(DesignerForm form, string key)
        {
            // Calls _UpdateTimer_Tick directly with a null sender, so the tool's enabled flag
            // reflects the current state when it is read rather than after the next timer tick.
            typeof(DesignerForm).GetMethod("_UpdateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            return Frame.ToolbarManager.GetTool(key).SharedProps.Enabled;
        }

        // Clicks a tool once the form's update timer has set its enabled state.
        static void Click(DesignerForm form, string key)
        {
            Assert.True(Enabled(form, key));
            Designer.Click(key);
        }

        // A new picture in montage mode with a container placed by its tool (type dialog confirmed), selected.
        static DesignerForm PictureWithContainer(out PictureItem container)
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            // The first tick that finds a visible modal form, the container type dialog, disposes
            // the timer so it acts once, then presses the dialog's _BtnOk.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                if (f == null) return;
                t.Dispose();
                ((Button)f.Controls.Find("_BtnOk", true).Single()).PerformClick();
            };
            t.Start();
            Designer.Click("Tool.Picture.Control.Container");
            container = form.AssemblyPanel.Picture.Items.Single(i => i.IsContainer);
            return form;
        }

        static GALVONIXGrid LayerGrid => Designer.Page.LayerControl.galvonixLayerGrid;

        // Clicks an entry of the layer window's context menu.
        static void LayerMenu(string name) => LayerGrid.GridContextMenu.Items[name].PerformClick();

        /// <summary>
        /// Each layer row has child rows of property and value pairs. The child whose first cell
        /// equals property is found, and its second cell, the value, is returned. First throws if
        /// none matches.
        /// </summary>
        static IGTICell LayerCell(int row, string property) => LayerGrid.Rows[row].GetChildRows().First(r => (string)r.GetCell(0).Value == property).GetCell(1);

        // The view layer (host store) of the picture that holds the item's entry.
        static int StoredLayer(DesignerForm form, PictureItem item) =>
            PictureManager.Instance.GetInstance(form.AssemblyPanel.Picture).InstanceElements.Cast<StoreLayer>().ToList().FindIndex(l => l.Any(e => e.ReferenceElement?.ID == item.ID));

        static void Select(DesignerForm form, PictureItem item)
        {
            // Pumps messages after changing the selection so selection-driven updates have run
            // before any tool state is checked.
            form.AssemblyPanel.StateHandler.ChangeSelection(new[] { item });
            Application.DoEvents();
        }

        [Fact]
        public void TheLayerWindowAddsAndDeletesLayersAndTheLayerToolMovesTheSelectionOntoThem()
        {
            var form = PictureWithContainer(out var item);
            // The layer data is taken before any change so finally can restore it and no added
            // layer reaches other tests.
            var before = LayerManager.GetLayerData();
            try
            {
                LayerMenu("LayerNew");
                Assert.Equal(new[] { 0, 1 }, LayerManager.GetLayerData().Select(l => l.LayerID));
                Assert.Equal(2, LayerGrid.Rows.Count);
                Select(form, item);
                Click(form, "LayerOneUp");
                Assert.Equal(1, item.Layer);
                // Both the item's Layer and the store layer that holds its entry must show layer
                // 1.
                Assert.Equal(1, StoredLayer(form, item));

                // Deleting the layer of the current row, answered "delete layer", then "move items to another layer".
                LayerGrid.GridView.CurrentCell = LayerGrid.GridView.Rows.Cast<DataGridViewRow>().First(r => r.Tag == LayerGrid.Rows[1]).Cells[0];
                // The boxes are answered in order, 0 then 1. Dequeue would throw if more boxes
                // appeared than answers, and Assert.Empty below shows both were asked.
                var answers = new System.Collections.Generic.Queue<int>(new[] { 0, 1 });
                var t = new Timer { Interval = 50 };
                t.Tick += (s, e) =>
                {
                    foreach (var m in Application.OpenForms.OfType<GALVONIXMessageBox>().Where(x => x.Modal).ToArray())
                    {
                        m.Result = answers.Dequeue();
                        m.DialogResult = DialogResult.OK;
                    }
                };
                t.Start();
                LayerMenu("LayerDelete");
                t.Dispose();
                Assert.Empty(answers);
                Assert.Equal(new[] { 0 }, LayerManager.GetLayerData().Select(l => l.LayerID));
                Assert.Single(LayerGrid.Rows);
                Assert.Equal(0, item.Layer);

                // One undo brings back both the deleted layer and the item's place on layer 1.
                Click(form, "Undo");
                Assert.Equal(new[] { 0, 1 }, LayerManager.GetLayerData().Select(l => l.LayerID));
                Assert.Equal(1, item.Layer);
            }
            finally
            {
                GALVONIX.DesignerModel.Layer.Instance.Layers = before;
            }
        }

        [Fact]
        public void TheLayerToolsNeedAContainerSelectionStopAtTheOuterLayersAndUndoPutsTheItemBack()
        {
            var form = PictureWithContainer(out var item);
            var before = LayerManager.GetLayerData();
            try
            {
                LayerMenu("LayerNew");
                LayerMenu("LayerNew");
                Select(form, item);
                // With layers 0 to 2, LayerToTop moves the item to 2, and LayerOneUp from the top
                // leaves it on 2.
                Click(form, "LayerToTop");
                Assert.Equal(2, item.Layer);
                Click(form, "LayerOneUp");
                Assert.Equal(2, item.Layer);
                Click(form, "LayerOneDown");
                Assert.Equal(1, item.Layer);
                Click(form, "TLayeroBottom");
                Assert.Equal(0, item.Layer);
                Assert.Equal(0, StoredLayer(form, item));
                // Undo reverts only the last move, from 0 back to 1, both on the item and in its
                // stored layer.
                Click(form, "Undo");
                Assert.Equal(1, item.Layer);
                Assert.Equal(1, StoredLayer(form, item));
                form.AssemblyPanel.StateHandler.ChangeSelection(new PictureItem[0]);
                Assert.False(Enabled(form, "LayerOneUp"));
            }
            finally
            {
                GALVONIX.DesignerModel.Layer.Instance.Layers = before;
            }
        }

        [Fact]
        public void UndoOfARenameOrHideInTheLayerWindowRestoresTheLayerAndRedoAppliesItAgain()
        {
            var form = PictureWithRectangle();
            // The original name of layer 0 is kept so finally can restore it along with
            // visibility.
            string name = LayerManager.GetLayerData()[0].Name;
            try
            {
                LayerCell(0, "Name").Value = "Back";
                LayerCell(0, "Visible").Value = false;
                Assert.Equal("Back", LayerManager.GetLayerData()[0].Name);
                // Each cell edit is its own undo step. The first undo reverts the hide, the second
                // the rename, and the grid cell follows the layer data.
                Click(form, "Undo");
                Assert.True(LayerManager.GetLayerData()[0].Visible);
                Click(form, "Undo");
                Assert.Equal(name, LayerManager.GetLayerData()[0].Name);
                Assert.Equal(name, LayerCell(0, "Name").Value);
                Click(form, "Redo");
                Click(form, "Redo");
                Assert.Equal("Back", LayerManager.GetLayerData()[0].Name);
                Assert.False(LayerManager.GetLayerData()[0].Visible);
            }
            finally
            {
                LayerCell(0, "Name").Value = name;
                LayerCell(0, "Visible").Value = true;
            }
        }

        [Fact]
        public void UndoAndRedoTakeBackAndRedoAMoveASizeAndALayerChange()
        {
            var form = PictureWithRectangle();
            var pic = form.AssemblyPanel.Picture;
            var item = pic.Items[0];
            Point origin = item.Origin;
            Size size = item.Size;
            // Each picture manager call adds one undo step. Undo reverts them in reverse order:
            // layer, then size, then position.
            Assert.True(PictureManager.Instance.MoveItemInPicture(pic, item, new Point(origin.X + 10, origin.Y + 5)));
            Assert.True(PictureManager.Instance.SizeItemInPicture(pic, new[] { item }, new[] { new Size(size.Width + 20, size.Height) }));
            Assert.True(PictureManager.Instance.SetItemLayer(pic, item, 1));
            Click(form, "Undo");
            Assert.Equal(0, item.Layer);
            Click(form, "Undo");
            Assert.Equal(size, item.Size);
            Click(form, "Undo");
            Assert.Equal(origin, item.Origin);
            // Three redos reapply every step: origin shifted by (10, 5), width grown by 20, and
            // layer 1.
            Click(form, "Redo");
            Click(form, "Redo");
            Click(form, "Redo");
            Assert.Equal(new Point(origin.X + 10, origin.Y + 5), item.Origin);
            Assert.Equal(size.Width + 20, item.Size.Width);
            Assert.Equal(1, item.Layer);
        }

        // A filled 40x40 box at (10, 10) added to the picture as a symbol copy.
        static PictureItem Box(DesignerForm form, Color color)
        {
            var g = new GALVONIX.GraphicEngine.VisuSymbolEx();
            g.Add(new GALVONIX.GraphicEngine.RectangleItem(new GALVONIX.GraphicEngine.SolidPenAttribute(), new GALVONIX.GraphicEngine.BrushAttribute(color), Point.Empty, new Size(40, 40)));
            // The symbol is registered under a fresh unique name and a new Guid. The picture
            // receives its clone, which is placed at (10, 10).
            var sym = StaticSymbol.CreateNew(SymbolManager.Instance.CreateUniqueName(), Guid.NewGuid(), Point.Empty);
            sym.Graphic = g;
            Assert.True(SymbolManager.Instance.AddItem(sym));
            var item = sym.CreateClone();
            item.Origin = new Point(10, 10);
            Assert.True(PictureManager.Instance.AddItem(form.AssemblyPanel.Picture, item));
            return item;
        }

        [Fact]
        public void TheCanvasDrawsOnlyVisibleLayersOneAfterTheOther()
        {
            var form = Designer.NewPicture();
            var before = LayerManager.GetLayerData();
            var red = Box(form, Color.Red);
            Box(form, Color.Blue);
            // Calls the panel's private PaintPicture into a white 100 x 100 off-screen bitmap. It
            // returns the colour at (30, 30), which lies inside both boxes, since they span 10 to
            // 50.
            int Painted()
            {
                using (var bmp = new Bitmap(100, 100))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    typeof(GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel).GetMethod("PaintPicture", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form.AssemblyPanel, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 100, 100)) });
                    return bmp.GetPixel(30, 30).ToArgb();
                }
            }
            // Both boxes are on layer 0, and blue, added second, is drawn over red.
            Assert.Equal(Color.Blue.ToArgb(), Painted());
            try
            {
                LayerMenu("LayerNew");
                Assert.True(PictureManager.Instance.SetItemLayer(form.AssemblyPanel.Picture, red, 1));
                // On layer 1, red is drawn after layer 0 and covers blue. Hiding layer 1 shows
                // blue again.
                Assert.Equal(Color.Red.ToArgb(), Painted());
                LayerCell(1, "Visible").Value = false;
                Assert.Equal(Color.Blue.ToArgb(), Painted());
            }
            finally
            {
                GALVONIX.DesignerModel.Layer.Instance.Layers = before;
            }
        }

        [Fact]
        public void UndoAndRedoToolsTakeBackAndRedoAnAddedItem()
        {
            var form = PictureWithRectangle();
            // After the add, undo is enabled but redo is not. Undo enables redo, and redo disables
            // it again.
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
            // The instance portal holds the item's stored entry. Delete must remove it, and undo
            // must bring it back under the same ID.
            var store = Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>();
            Assert.NotNull(store.Get(item.ID));
            form.AssemblyPanel.StateHandler.ChangeSelection(new[] { item });
            // Delete is run through the toolbar workflow handler on the selected item.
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
            // One undo moves the add to the redo side, so the stack view has entries on both
            // sides.
            Click(form, "Undo");
            string[] undo = null, redo = null;
            var t = new Timer { Interval = 100 };
            // Reads the first modal form once. All flattens each tree depth first, and Names
            // collects a named tree's node texts. Closing the form lets the ViewStack click
            // return.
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
            // Redo reapplies the undone add, leaving the rectangle in the picture.
            Click(form, "Redo");
        }
    }
}
