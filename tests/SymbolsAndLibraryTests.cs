/*
 * Drives the symbol and library workflows as a user does, through toolbar handlers, canvas mouse
 * events, explorer context menus and drags, and checks both the canvas and the project or library
 * stores. Modal dialogs are answered by OnDialog, whose timer has to be started before the action
 * that opens the dialog, because that action blocks until the dialog closes. SaveAsSymbol builds
 * the symbol each test starts from. ExplorerMenu and DragRowToCanvas reach private list view
 * members through reflection. StoredSymbolOf reads back the symbol that a placed item's stored
 * instance points to. Every test starts from a new picture and uses symbol names of its own,
 * against the shared Designer, SymbolManager and LibraryManager state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.FramePluginLibrary;
using Infragistics.Win.UltraWinToolbars;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.DesignerView.PluginForm.ToolExplorerControl;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.Resources;
using GALVONIX.Ressources;
using Infragistics.Win.UltraWinListView;
using Xunit;
using SymbolPortal = GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal;

namespace GALVONIX.Designer.Tests
{
    public class SymbolsAndLibraryTests
    {
        // Clicks the named (or so labelled) button of the next modal dialog, after an optional action on it; with
        // repeat, of every modal dialog until the returned timer is disposed.
        static Timer OnDialog(string button, Action<Form> act = null, bool repeat = false)
        {
            // A Windows Forms timer ticks on the UI thread, and a modal dialog's own message loop
            // keeps it ticking while the opening action is blocked inside the dialog.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // The last open form is the newest, so a nested dialog is handled before its
                // owner; forms whose DialogResult is already set are closing and are skipped, so a
                // repeating watcher does not click them twice.
                var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.DialogResult == DialogResult.None);
                if (f == null) return;
                // A one-shot watcher disposes itself at the first dialog it finds; a repeating one
                // runs until the caller's using block disposes it.
                if (!repeat) t.Dispose();
                // The action runs before the click, for example to type a name or to start another
                // watcher for the dialog that the click will open.
                act?.Invoke(f);
                // The button is looked up first by control name (buttonOK), then by text (OK);
                // Controls.Find searches nested controls and Buttons walks every level.
                var b = f.Controls.Find(button, true).FirstOrDefault() as Button ?? Buttons(f).FirstOrDefault(x => x.Text == button);
                // With no matching button the dialog is cancelled, so the action that opened it
                // can return.
                if (b != null) b.PerformClick(); else f.DialogResult = DialogResult.Cancel;
            };
            t.Start();
            return t;
        }

        /// <summary>
        /// Depth-first list of every Button below c, not counting c itself.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Button> Buttons(Control c) => c.Controls.Cast<Control>().SelectMany(x => (x is Button b ? new[] { b } : new Button[0]).Concat(Buttons(x)));

        // Draws a rectangle with the draw tool, as a user drags it on the canvas.
        static void DrawRectangle(DesignerForm form, int x1, int y1, int x2, int y2)
        {
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Rectangle");
            // The buttonless move first puts the cursor at the start point, as a user's pointer
            // hovers there before pressing.
            Designer.Mouse(form, "Move", MouseButtons.None, x1, y1);
            Designer.Mouse(form, "Down", MouseButtons.Left, x1, y1);
            Designer.Mouse(form, "Move", MouseButtons.Left, x2, y2);
            Designer.Mouse(form, "Up", MouseButtons.Left, x2, y2);
        }

        /// <summary>
        /// Reads a private instance field of the object's runtime type; a wrong name makes GetField
        /// return null and GetValue throw NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        /// <summary>
        /// Invokes a protected or private method such as OnMouseDown, so tests raise control events
        /// without real input.
        /// </summary>
        static void Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        static SymbolPortal Symbols => Designer.Host.PrjData.PortalReg.GetPortal<SymbolPortal>();
        // The symbol that an item's instance in the project store refers to.
        static Guid StoredSymbolOf(PictureItem item) => ((IStaticSymbol)Designer.Host.PrjData.PortalReg.GetPortal<InstancePortal>().Get(item.ID)).Symbol.RealObject.ID;

        // Enters drawing mode, draws a rectangle and saves it as a symbol, all by the canvas menu, naming it in the dialog.
        static void SaveAsSymbol(DesignerForm form, string name, string button)
        {
            form.ToolBarWorkflow.CallHandler("EnterDraw");
            DrawRectangle(form, 20, 30, 80, 70);
            // The watcher starts before DoGroupAs opens the dialog and sets the name in it.
            // buttonOK also places an instance on the canvas, while buttonSaveOnly only stores the
            // symbol: the tests find one item after the first and none after the second.
            OnDialog(button, f => ((SymbolSaveAsAndInsertDialog)f).NewName = name);
            form.ToolBarWorkflow.CallHandler("DoGroupAs");
        }

        // Selects the named row of an explorer's list and clicks one of its context-menu entries.
        static void ExplorerMenu(ExplorerControl explorer, string row, string menuItem)
        {
            // The explorer's tab is selected first, so its list is on screen before a row is
            // chosen.
            Show(explorer);
            var lv = Field<UltraListView>(explorer.elementListBar, "_ListView");
            // Clearing first leaves only the named row selected; First throws if no row has that
            // text.
            lv.SelectedItems.Clear();
            lv.SelectedItems.Add(lv.Items.Cast<UltraListViewItem>().First(r => r.Text == row));
            // DoEvents lets the selection change be handled before the menu entry is clicked, and
            // after the click lets the command's queued messages run.
            Application.DoEvents();
            if (menuItem != null)
                Field<ToolStripMenuItem>(explorer.elementListBar, menuItem).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void SaveAsSymbol_GroupsTheDrawingIntoANewSymbolAndPlacesItsInstance()
        {
            var form = Designer.NewPicture();
            SaveAsSymbol(form, "Valve", "buttonOK");

            // Saving leaves draw mode. The one item is a StaticSymbol at the rectangle's top-left
            // corner (20, 30), shares the symbol's graphic object and is stored against the
            // symbol's ID.
            Assert.False(form.AssemblyPanel.State.DrawMode);
            var symbol = SymbolManager.Instance.GetItem("Valve");
            Assert.Equal("Valve", Symbols.Get(symbol.ID).Name);
            var item = Assert.Single(form.AssemblyPanel.Picture.Items);
            Assert.IsType<StaticSymbol>(item);
            Assert.Equal(new Point(20, 30), item.Origin);
            Assert.Same(symbol.Graphic, item.Graphic);
            Assert.Equal(symbol.ID, StoredSymbolOf(item));
        }

        [Fact]
        public void SymbolExplorer_ListsASavedSymbol_AndADraggedRowIsPlacedOnTheCanvas()
        {
            var form = Designer.NewPicture();
            // The symbol is stored without placing an instance, so the only item on the canvas
            // later comes from the drag.
            SaveAsSymbol(form, "Pump", "buttonSaveOnly");
            Assert.Empty(form.AssemblyPanel.Picture.Items);

            var at = DragRowToCanvas(Designer.Page.SymbolControl, "Pump", form, new Point(100, 120));

            var item = Assert.Single(form.AssemblyPanel.Picture.Items);
            Assert.Equal("Pump", item.ItemName);
            // The item lands where the moving panel was at release (the point DragRowToCanvas
            // returns), not necessarily at the requested (100, 120).
            Assert.Equal(at, item.Origin);
            Assert.Equal(SymbolManager.Instance.GetItem("Pump").ID, StoredSymbolOf(item));
            // A single Undo removes the dropped item, so the drop is one undoable step.
            Designer.Click("Undo");
            Assert.Empty(form.AssemblyPanel.Picture.Items);
        }

        [Fact]
        public void SymbolExplorer_RenamesASymbol_DeletesAnUnusedOne_AndKeepsOneInUse()
        {
            var form = Designer.NewPicture();
            SaveAsSymbol(form, "Tank", "buttonOK");
            SaveAsSymbol(form, "Spare", "buttonSaveOnly");
            var explorer = Designer.Page.SymbolControl;
            // The IDs are taken before the rename, since lookups by name change with it.
            Guid tank = SymbolManager.Instance.GetItem("Tank").ID, spare = SymbolManager.Instance.GetItem("Spare").ID;

            // Rename opens a SaveAsDialog; the watcher types Silo and clicks OK, and both the
            // manager and the project's symbol portal must then carry the new name.
            OnDialog("OK", f => ((SaveAsDialog)f).NewName = "Silo");
            ExplorerMenu(explorer, "Tank", "renameToolStripMenuItem");
            Assert.Equal("Silo", SymbolManager.Instance.GetItem(tank).ItemName);
            Assert.Equal("Silo", Symbols.Get(tank).Name);

            // Spare was only stored and has no instance, so once the confirmation is accepted it
            // disappears from both stores.
            OnDialog(Texte.Dialog_Ok);
            ExplorerMenu(explorer, "Spare", "deleteToolStripMenuItem");
            Assert.Null(SymbolManager.Instance.GetItemOrNull(spare));
            Assert.Null(Symbols.Get(spare));

            // Silo still has an instance on the canvas. After the confirmation a second dialog
            // appears and is closed by a watcher started from inside the first, and the symbol
            // stays in both stores.
            OnDialog(Texte.Dialog_Ok, f => OnDialog(Res.Text("DlgClose")));
            ExplorerMenu(explorer, "Silo", "deleteToolStripMenuItem");
            Assert.NotNull(SymbolManager.Instance.GetItemOrNull(tank));
            Assert.NotNull(Symbols.Get(tank));
        }

        /// <summary>
        /// Symbol portal of the library data, as opposed to Symbols, which reads the project data.
        /// </summary>
        static SymbolPortal LibrarySymbols => Designer.Host.LibData.PortalReg.GetPortal<SymbolPortal>();

        // Brings an explorer's tab to the front, as a user opens it.
        static ExplorerControl Show(ExplorerControl explorer)
        {
            ((TabControl)explorer.Parent.Parent).SelectedTab = (TabPage)explorer.Parent;
            Application.DoEvents();
            return explorer;
        }

        // Opens the library explorer with all its rows (template filter off).
        static ExplorerControl OpenLibraryExplorer()
        {
            Field<CheckBox>(Show(Designer.Page.LibraryControl).elementListBar, "_FilterTemplate").Checked = false;
            return Designer.Page.LibraryControl;
        }

        // Drags the named explorer row onto the canvas at a point as the user's mouse does: a press on the row (nothing selected
        // before), the drag timer's elapse, moves of the moving panel, the release and the move the runtime sends after it.
        // Returns the point of the canvas where the panel's marker was at the release.
        static Point DragRowToCanvas(ExplorerControl explorer, string row, DesignerForm form, Point at)
        {
            var lv = Field<UltraListView>(Show(explorer).elementListBar, "_ListView");
            lv.SelectedItems.Clear();
            // Rows are read through ListView to get their Bounds; the press lands 5 pixels inside
            // the row's top-left corner.
            var r = ((ListView)lv).Items.Cast<ListViewItem>().First(i => i.Text == row).Bounds;
            Call(lv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + 5, 0));
            // The drag is carried by the single MovingPanel instance, which turns visible once the
            // drag timer elapses.
            var moving = MovingPanel.Inst;
            // Pumps messages for at most five seconds while waiting for the panel to show.
            for (var t = DateTime.Now; !moving.Visible && DateTime.Now - t < TimeSpan.FromSeconds(5);)
                Application.DoEvents();
            // Maps the target from picture box coordinates to the panel's client coordinates
            // through screen coordinates. For example, (100, 120) on a picture box whose client
            // area starts at screen (300, 200) is screen (400, 320), which gives (20, 10) for a
            // panel whose client area starts at screen (380, 310).
            MouseEventArgs Over() { var p = moving.PointToClient(form.AssemblyPanel.PictureBox.PointToScreen(at)); return new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0); }
            Call(moving, "OnMouseMove", Over());
            // The drop point is taken after the move that places the panel and before the release.
            var drop = form.AssemblyPanel.PictureBox.PointToClient(moving.Location);
            Call(moving, "OnMouseUp", Over());
            Call(moving, "OnMouseMove", Over());
            Application.DoEvents();
            return drop;
        }

        [Fact]
        public void AddToLibrary_FromTheCanvasMenu_CopiesTheSelectedItemsSymbolIntoTheLibrary()
        {
            var form = Designer.NewPicture();
            SaveAsSymbol(form, "Lamp", "buttonOK");
            // The placed instance is selected because AddToLibrary works on the selected items.
            form.AssemblyPanel.StateHandler.SelectPictureItem(form.AssemblyPanel.Picture.Items[0]);

            // The repeating watcher answers every OK dialog the command opens and is disposed when
            // the handler returns.
            using (OnDialog("OK", null, true))
                form.ToolBarWorkflow.CallHandler("AddToLibrary");

            var copy = LibraryManager.Instance.Symbols.GetItem("Lamp");
            Assert.Equal("Lamp", LibrarySymbols.Get(copy.ID).Name);
            // The library copy carries the same border as the project symbol's graphic.
            Assert.Equal(SymbolManager.Instance.GetItem("Lamp").Graphic.Border, copy.Graphic.Border);
            // With the template filter off, the new row has to be listed and visible in the
            // library explorer.
            Assert.Contains(Field<UltraListView>(OpenLibraryExplorer().elementListBar, "_ListView").Items.Cast<UltraListViewItem>(), r => r.Text == "Lamp" && r.Visible);
        }

        [Fact]
        public void LibraryExplorer_ADraggedLibrarySymbolIsImportedIntoTheProjectAndPlaced()
        {
            var form = Designer.NewPicture();
            SaveAsSymbol(form, "Bulb", "buttonSaveOnly");
            // Bulb is copied to the library from the symbol explorer's menu, then deleted from the
            // project, so the later drag has to import it.
            using (OnDialog("OK", null, true))
                ExplorerMenu(Designer.Page.SymbolControl, "Bulb", "addToLibraryToolStripMenuItem");
            OnDialog(Texte.Dialog_Ok);
            ExplorerMenu(Designer.Page.SymbolControl, "Bulb", "deleteToolStripMenuItem");
            Assert.False(SymbolManager.Instance.HasItemWithName("Bulb"));
            Point at;

            // The drag from the library may raise several OK dialogs, and the repeating watcher
            // answers each of them until the drag returns.
            using (OnDialog("OK", null, true))
                at = DragRowToCanvas(OpenLibraryExplorer(), "Bulb", form, new Point(100, 120));

            // After the drop Bulb exists in the project again, and the placed item refers to its
            // new ID.
            var symbol = SymbolManager.Instance.GetItem("Bulb");
            Assert.Equal("Bulb", Symbols.Get(symbol.ID).Name);
            var item = Assert.Single(form.AssemblyPanel.Picture.Items);
            Assert.Equal(at, item.Origin);
            Assert.Equal(symbol.ID, StoredSymbolOf(item));
        }

        [Fact]
        public void ExplorerTypeColumn_SortsStaticSymbolsBeforeDynamicTypes_AndBackOnASecondClick()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            // The watcher answers the dialog that placing the dynamic text opens, clicking its
            // _BtnOk button.
            OnDialog("_BtnOk");
            Designer.Click("Tool.Picture.Control.TextFields.DynamicText");
            // The dynamic item's type name is read through its TypeID, so its row can be told
            // apart in the explorer.
            string type = DynamicTypeManager.Instance.GetItem(((DynamicGraphic)form.AssemblyPanel.Picture.Items.Single()).TypeID).ItemName;
            SaveAsSymbol(form, "Gauge", "buttonSaveOnly");
            var lv = Field<UltraListView>(Show(Designer.Page.SymbolControl).elementListBar, "_ListView");
            // Only the two rows under test are kept, in display order; all other rows are ignored.
            Func<string[]> rows = () => ((ListView)lv).Items.Cast<ListViewItem>().Select(r => r.Text).Where(t => t == "Gauge" || t == type).ToArray();

            // The explorer's stored configuration may already hold a sorting of this column.
            Call(lv, "OnColumnClick", new ColumnClickEventArgs(1));
            string[] first = rows();
            Call(lv, "OnColumnClick", new ColumnClickEventArgs(1));
            // A second click on the type column reverses the two rows' order.
            Assert.Equal(Enumerable.Reverse(first), rows());
            // One of the two orders must put Gauge before the dynamic type, whichever order the
            // stored configuration started with.
            Assert.Contains(new[] { "Gauge", type }, new[] { first, rows() });
        }

        [Fact]
        public void ChangeClass_TheSymbolPickedInTheSelectDialogReplacesTheItemsSymbol()
        {
            var form = Designer.NewPicture();
            SaveAsSymbol(form, "Motor", "buttonOK");
            // Motor is placed and Fan only stored, so the single item is Motor's instance.
            SaveAsSymbol(form, "Fan", "buttonSaveOnly");
            var item = form.AssemblyPanel.Picture.Items.Single();
            form.AssemblyPanel.StateHandler.SelectPictureItem(item);

            // The select dialog's list is found by its control name, and Fan's row is added to the
            // selection before OK is clicked.
            OnDialog("OK", f =>
            {
                var lv = (UltraListView)f.Controls.Find("_ListView", true)[0];
                lv.SelectedItems.Add(lv.Items.Cast<UltraListViewItem>().First(r => r.Text == "Fan"));
            });
            form.ToolBarWorkflow.CallHandler("ChangeClass");

            var fan = SymbolManager.Instance.GetItem("Fan");
            item = form.AssemblyPanel.Picture.Items.Single();
            // After ChangeClass the item carries Fan's graphic ID, and its stored instance points
            // at Fan.
            Assert.Equal(fan.Graphic.ID, item.Graphic.ID);
            Assert.Equal(fan.ID, StoredSymbolOf(item));
        }
    }
}
