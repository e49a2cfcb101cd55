/*
 * Drives view modes, the grid, the secondary window, bitmap dialogs and library import and export
 * through toolbar clicks, workflow handlers and synthetic mouse events, then checks the shared
 * design state and the picture. Dialogs are handled by WithDialogs, whose timer hands each new
 * modal form to a driver while the action is blocked in it; Choose and Buttons build such drivers.
 * PictureWithText and PlaceText build the saved one-text picture that the export tests start from.
 * LibraryView, Views and Entries read the resulting picture views back from project or library
 * data. Private fields, such as the secondary window and the simulation control's _init flag, are
 * read or set by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.DesignerView.Plugin.DesignerFormToolbar;
using GALVONIX.DesignerView.PluginForm.ToolSimControl;
using GALVONIX.DynamicEngine;
using GALVONIX.FramePluginLibrary;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    using DesignerForm = GALVONIX.DesignerView.Plugin.DesignerForm;

    public class ViewModesAndBitmapsTests
    {
        // Runs act; each modal form it opens is handed to drive (which must close it); returns them.
        internal static List<Form> WithDialogs(Action act, Action<Form> drive)
        {
            // Each form handed to drive is recorded, so a dialog still open on a later tick is not
            // driven again, and the caller gets the forms in the order they were found.
            var seen = new List<Form>();
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // At most one new modal form is handled per tick, about every 100 ms.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal && !seen.Contains(x));
                if (f != null) { seen.Add(f); drive(f); }
            };
            t.Start();
            // The timer is stopped and disposed even if act throws, so it cannot drive dialogs of
            // later code.
            try { act(); } finally { t.Stop(); t.Dispose(); }
            return seen;
        }

        // Lets the form's update timer set the tools' enabled states as it does for a user.
        static void Idle()
        {
            // Pumps messages for half a second in 10 ms steps, so timer ticks that fall in that
            // window are handled.
            for (var end = DateTime.Now.AddMilliseconds(500); DateTime.Now < end; System.Threading.Thread.Sleep(10))
                Application.DoEvents();
        }

        static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static void Mouse(DesignerForm form, string ev, int x, int y)
        {
            // Calls OnMouse plus the event name on the picture box directly; Move carries no
            // button and every other event carries the left one.
            typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form.AssemblyPanel.PictureBox, new object[] { new MouseEventArgs(ev == "Move" ? MouseButtons.None : MouseButtons.Left, 1, x, y, 0) });
            Application.DoEvents();
        }

        [Fact]
        public void GridToolsShowAndSnapTheGridAndAClickSetsItsOrigin()
        {
            var form = Designer.NewPicture();
            var grid = DesignState.Instance.Default.Grid;
            // The starting values are kept because DesignState.Instance.Default is shared; two
            // clicks on each tool toggle the setting and then restore it.
            bool shown = grid.GridDisplay, snap = grid.SnapToGrid;
            Designer.Click("Tool.Picture.ShowGrid");
            Designer.Click("Tool.Picture.ActivateGrid");
            Assert.Equal(!shown, grid.GridDisplay);
            Assert.Equal(!snap, grid.SnapToGrid);
            Designer.Click("Tool.Picture.ShowGrid");
            Designer.Click("Tool.Picture.ActivateGrid");
            Assert.Equal(shown, grid.GridDisplay);
            Assert.Equal(snap, grid.SnapToGrid);

            // After SetupGrid, a click at (47, 33) sets the grid origin to the panel's cursor
            // position, which the move before it updated.
            Designer.Click("Tool.Picture.SetupGrid");
            Mouse(form, "Move", 47, 33);
            Mouse(form, "Click", 47, 33);
            Assert.Equal(form.AssemblyPanel.State.NormalCursorPosition, grid.GridOrigin);
            Assert.NotEqual(Point.Empty, grid.GridOrigin);
            // A second click no longer moves the origin, so grid setup takes a single click.
            Mouse(form, "Move", 80, 80);
            Mouse(form, "Click", 80, 80);
            Assert.False(form.AssemblyPanel.State.NormalCursorPosition == grid.GridOrigin);
        }

        [Fact]
        public void ShowPictureInDrawModeToolSetsThePanelsPaintOption()
        {
            var form = Designer.NewPicture();
            var tool = (ComboBoxTool)Frame.ToolbarManager.GetTool("Tool.Picture.ShowPicInDrawMode");
            // The combo value updates the shared drawing setting at once, but the panel's paint
            // option changes only when draw mode is entered; inside draw mode a new value applies
            // directly.
            tool.Value = (int)PictureInDrawMode.Transparent;
            Assert.Equal(PictureInDrawMode.Transparent, DesignState.Instance.Default.Drawing.PictureInDrawMode);
            Assert.NotEqual(PictureInDrawMode.Transparent, form.AssemblyPanel.State.PaintPictureOption);
            Designer.Click("Tool.Picture.ModeDrawing");
            Assert.Equal(PictureInDrawMode.Transparent, form.AssemblyPanel.State.PaintPictureOption);
            tool.Value = (int)PictureInDrawMode.Hidden;
            Assert.Equal(PictureInDrawMode.Hidden, form.AssemblyPanel.State.PaintPictureOption);
            // The second click toggles draw mode off again.
            Designer.Click("Tool.Picture.ModeDrawing");
        }

        [Fact]
        public void AnimationModeShowsTheAnimationWindowsAndDrivesTheSimulation()
        {
            var form = Designer.NewPicture();
            var units = Designer.Page.ToolWindows;
            Designer.Click("Tool.Picture.ModeAnimation");
            Assert.True(form.IsAnimationModeActive);
            // Animation mode shows the ToolSim window in place of ToolDesign, and leaving the mode
            // swaps them back.
            Assert.True(units["ToolSim"].IsVisible);
            Assert.False(units["ToolDesign"].IsVisible);
            var sim = DynEngine.Instance.Simulation.GetCommonSimulation();
            // Entering animation mode sets the common simulation's Show animation to IdentOne.
            Assert.Equal(AnimationFlag.IdentOne, sim.GetAnimate(AnimationType.Show));
            var value = Field(Designer.Page.GlobalSimExplorerControl, "numericValue");
            // numericValue is private. Setting 41 before 42 makes the last assignment a real
            // change even if the control already held 42, and the simulation's NumValue follows
            // it.
            value.GetType().GetProperty("Value").SetValue(value, 41);
            value.GetType().GetProperty("Value").SetValue(value, 42);
            Assert.Equal(42, sim.NumValue);

            // Waiting lets the update timer enable the SimulationSettings tool before it is
            // clicked.
            Idle();
            var dialogs = WithDialogs(() => Designer.Click("Tool.Picture.SimulationSettings"), d => d.Close());
            Assert.IsType<AnimationSettingsDialog>(Assert.Single(dialogs));

            Designer.Click("Tool.Picture.ModeAnimation");
            Assert.False(form.IsAnimationModeActive);
            Assert.False(units["ToolSim"].IsVisible);
            Assert.True(units["ToolDesign"].IsVisible);
        }

        [Fact]
        public void SavedAnimationSettingsComeBackOnEntryAlsoForTypesWithoutAControl()
        {
            Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeAnimation");
            var sim = DynEngine.Instance.Simulation.GetCommonSimulation();
            // Blink is set while in animation mode and the mode is left; Normal is then set
            // outside it.
            sim.SetAnimate(AnimationType.CounterFillCW, AnimationFlag.Blink);
            Designer.Click("Tool.Picture.ModeAnimation");
            sim.SetAnimate(AnimationType.CounterFillCW, AnimationFlag.Normal);
            // With _init reset to false, the next entry must still bring back the saved Blink for
            // CounterFillCW.
            typeof(DesignerSimControl).GetField("_init", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Designer.Page.GlobalSimExplorerControl, false);
            Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeAnimation");
            Assert.Equal(AnimationFlag.Blink, sim.GetAnimate(AnimationType.CounterFillCW));
            Designer.Click("Tool.Picture.ModeAnimation");
        }

        [Fact]
        public void ShowInWindowMovesThePictureToItsOwnWindowAndFullscreenTogglesIt()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ShowInWindow");
            Assert.True(form.IsSecondaryWindowOpen);
            // _secondaryWindow is a second DesignerForm, which must show the same picture once it
            // has had time to load.
            var second = (DesignerForm)Field(form, "_secondaryWindow");
            Assert.True(second.Visible);
            Idle();
            Assert.Equal(form.AssemblyPanel.Picture.ItemName, second.AssemblyPanel.Picture.ItemName);
            Designer.Click("Tool.Picture.ToggleFullscreen");
            Assert.Equal(FormBorderStyle.None, second.FormBorderStyle);
            Designer.Click("Tool.Picture.ToggleFullscreen");
            Assert.Equal(FormBorderStyle.Sizable, second.FormBorderStyle);
            Designer.Click("Tool.Picture.FullscreenOnSecondScreen");
            // Fullscreen on a second screen removes the border only when more than one screen
            // exists; on a single screen the window stays sizable.
            Assert.Equal(Screen.AllScreens.Length > 1, second.FormBorderStyle == FormBorderStyle.None);
            Designer.Click("Tool.Picture.ShowInWindow");
            Assert.False(form.IsSecondaryWindowOpen);
            Assert.False(second.Visible);
        }

        /// <summary>
        /// Depth-first search for the first ListView at or below c; returns null if there is none.
        /// </summary>
        static ListView List(Control c) => c as ListView ?? c.Controls.Cast<Control>().Select(List).FirstOrDefault(l => l != null);

        [Fact]
        public void BitmapDialogsListTheProjectBitmapsAndAPlacedBitmapIsShownAndMadeTransparent()
        {
            var form = Designer.NewPicture();
            // A name made unique with a new Guid keeps this bitmap's row apart from bitmaps made
            // in other runs.
            var red = Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapPortal>().CreateBitmap(new Bitmap(30, 20), "Red" + Guid.NewGuid());
            // Single throws if the row is missing or listed twice.
            ListViewItem Red(Form d) => List(d).Items.Cast<ListViewItem>().Single(i => i.Text == red.Name);
            // In the management dialog the new bitmap starts unselected and the accept button
            // disabled.
            WithDialogs(() => Designer.Click("Tool.Picture.BitmapManagement"), d => { Assert.False(Red(d).Selected); Assert.False(((Button)d.AcceptButton).Enabled); d.Close(); });

            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Picture");
            Application.DoEvents();
            // A click with the picture draw tool opens a bitmap selection dialog, which the driver
            // answers by selecting Red and accepting.
            WithDialogs(() => { Mouse(form, "Move", 40, 40); Mouse(form, "Down", 40, 40); Mouse(form, "Up", 40, 40); }, d => { Red(d).Selected = true; d.AcceptButton.PerformClick(); });
            // The new item is selected, and its first graphic is a BitmapItem carrying Red's ID.
            var bitmap = (GALVONIX.GraphicEngine.BitmapItem)Assert.Single(form.AssemblyPanel.State.SelectedItems).Graphic[0];
            Assert.Equal(red.ID, bitmap.ID);

            var handler = (ToolbarHandler)Field(form, "_ToolBarWorkflow");
            bool shown = false;
            // ShowBitmap opens a dialog with the placed bitmap's row already selected.
            WithDialogs(() => handler.CallHandler(ToolbarHandler.ShowBitmap), d => { shown = Red(d).Selected; d.Close(); });
            Assert.True(shown);
            // Each TransparentBitmap call toggles the flag; the first call also sets the shared
            // fill style to Transparent.
            handler.CallHandler(ToolbarHandler.TransparentBitmap);
            Assert.True(bitmap.TransparentFlag);
            Assert.Equal(GALVONIX.GraphicEngine.FillStyle.Transparent, DesignState.Instance.Default.Drawing.FillArt);
            handler.CallHandler(ToolbarHandler.TransparentBitmap);
            Assert.False(bitmap.TransparentFlag);
            // Leaving draw mode asks what to do with the drawing, and Drop discards it, so the
            // picture ends empty.
            WithDialogs(() => Designer.Click("Tool.Picture.ModeDrawing"), d => Buttons(d).Single(b => b.Text == "Drop").PerformClick());
            Assert.False(form.AssemblyPanel.State.DrawMode);
            Assert.Empty(form.AssemblyPanel.Picture.Items);
        }

        // Chooses the named picture in the picture selection dialog, or the option in the library's merge dialog; confirms it.
        static Action<Form> Choose(string name, object option = null) => d =>
        {
            // Selecting by equality also deselects every other row, so Choose(null) leaves no
            // picture selected.
            foreach (ListViewItem i in d.Controls.Find("listPictures", true).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()))
                i.Selected = i.Text == name;
            // Combo boxes are set only when an option is given, for example Overwrite in the merge
            // dialog.
            foreach (var c in All(d).OfType<ComboBox>().Where(_ => option != null))
                c.SelectedItem = option;
            // The confirm button is matched by any name or text these dialogs use; First throws if
            // none matches.
            Buttons(d).First(b => b.Name == "buttonOK" || b.Name == "_BtnOk" || b.Text == "OK").PerformClick();
        };
        /// <summary>
        /// Every descendant control, each parent before its children.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        static GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal Views(GALVONIX.Common.BusinessObjects.Dialog.IProjectData data) => data.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>();
        /// <summary>
        /// Looks up a library picture view by name: null if there is none, and SingleOrDefault
        /// throws if several match.
        /// </summary>
        static GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView LibraryView(string name) => Views(Designer.Host.LibData).GetIDs(name).Select(Views(Designer.Host.LibData).Get).SingleOrDefault();
        /// <summary>
        /// Flattens the entries of every layer in the view into one sequence.
        /// </summary>
        static IEnumerable<GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase> Entries(GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView view) => view.InstanceElements.OfType<GALVONIX.PictureDesign.BusinessObjects.Layer.Layer>().SelectMany(l => l);

        // Places a constant text at (30, 40) by its tool and saves the picture.
        internal static DesignerForm PlaceText(DesignerForm form)
        {
            var origin = DesignState.Instance.Default.Drawing.Origin;
            // The shared drawing origin is (30, 40) only while the text is placed, and it is
            // restored even if the placement throws.
            DesignState.Instance.Default.Drawing.Origin = new Point(30, 40);
            // Choose(null) confirms the text tool's dialog without picking a picture.
            try { WithDialogs(() => Designer.Click("Tool.Picture.Control.TextFields.ConstText"), Choose(null)); }
            finally { DesignState.Instance.Default.Drawing.Origin = origin; }
            Designer.Page.Save();
            return form;
        }

        internal static DesignerForm PictureWithText()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            return PlaceText(form);
        }

        // Right-clicks the Pictures folder in the host's project tree and clicks the menu entry, as the user does.
        static void FolderMenu(string entry)
        {
            var tree = Designer.Host.NodeMgr.Tree;
            var folder = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Pictures");
            folder.EnsureVisible();
            // The right press goes through OnMouseDown before the menu is shown at the folder; the
            // entry is clicked by its text, and Single throws if the folder or entry is missing or
            // repeated.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, folder.Bounds.X + 5, folder.Bounds.Y + 5, 0) });
            tree.ContextMenuStrip.Show(tree, folder.Bounds.Location);
            tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == entry).PerformClick();
            tree.ContextMenuStrip.Close();
        }

        [Fact]
        public void AnExportedPictureImportsAgainWithItsItems()
        {
            var form = PictureWithText();
            string name = form.Text;
            var item = Assert.Single(form.AssemblyPanel.Picture.Items);
            // The export dialog gets the picture chosen by its name.
            WithDialogs(() => FolderMenu("Export pictures to library"), Choose(name));
            var exported = LibraryView(name);
            // The exported view's single entry refers to the placed item's ID.
            Assert.Equal(item.ID, Entries(exported).Single().ReferenceElement.ID);

            Designer.NewPicture();
            // The picture is deleted from the project by name before the import.
            WithDialogs(() => Designer.Click("Tool.Picture.DeletePicture"), Choose(name));
            Assert.False(PictureManager.Instance.HasPicture(name));
            WithDialogs(() => FolderMenu("Import pictures from library"), Choose(name));
            // The import brings back the same view ID that was exported.
            Assert.Equal(exported.ID, Views(Designer.Host.PrjData).GetIDs(name).Single());
            Assert.True(Designer.Page.ActivateFormInList(name));
            // The reopened form holds one item of the same type at the text's placement point (30,
            // 40).
            var again = Assert.Single(Designer.Page.FormList.Single(f => f.Text == name).AssemblyPanel.Picture.Items);
            Assert.IsType(item.GetType(), again);
            Assert.Equal(new Point(30, 40), again.Origin);
        }

        [Fact]
        public void ExportingAPictureTheLibraryHoldsAsksHowToMergeAndCancelCopiesNothing()
        {
            var form = PictureWithText();
            string name = form.Text;
            // Closing the dialog instead of confirming it leaves the library without the picture.
            WithDialogs(() => form.ToolBarWorkflow.CallHandler("Tool.Picture.ExportPicture"), d => d.Close());
            Assert.Null(LibraryView(name));
            WithDialogs(() => form.ToolBarWorkflow.CallHandler("Tool.Picture.ExportPicture"), Choose(name));
            var first = LibraryView(name);

            // A second text is placed and saved, so the picture now holds two entries.
            PlaceText(form);
            var merge = new List<string>();
            // Records each dialog's title and picks Overwrite wherever a combo box is offered.
            WithDialogs(() => form.ToolBarWorkflow.CallHandler("Tool.Picture.ExportPicture"), d => { merge.Add(d.Text); Choose(name, GALVONIX.Library.LogicLayer.eMappingOption.Overwrite)(d); });
            Assert.Contains("Export to library", merge);
            var second = LibraryView(name);
            // Overwriting keeps the library view's ID and holds both texts.
            Assert.Equal(first.ID, second.ID);
            Assert.Equal(2, Entries(second).Count());
        }

        /// <summary>
        /// Buttons at any depth below c, with the direct children of each control listed before
        /// deeper ones.
        /// </summary>
        static IEnumerable<Button> Buttons(Control c) => c.Controls.OfType<Button>().Concat(c.Controls.Cast<Control>().SelectMany(Buttons));
    }
}
