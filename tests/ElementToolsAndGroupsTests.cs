/*
 * Checks in the shared designer host that toolbar tools place stored element instances, and that
 * drawn items are promoted to dynamic elements through the canvas context menu. It also covers
 * grouping into named group types, ungrouping and regrouping symbols in draw mode, and reordering
 * members inside a group. Each test opens a new picture in montage mode with the drawing origin
 * set to Drop. Dialogs are answered by timers armed before the command that shows them. Results
 * are checked on the canvas and in the picture's stored view, whose layers are searched
 * recursively for an entry that references the item's ID.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using StoreLayer = GALVONIX.PictureDesign.BusinessObjects.Layer.Layer;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    // Elements placed by their tools, promotion of drawn items to dynamic elements.
    public class ElementToolsAndGroupsTests
    {
        /// <summary>
        /// Montage writes this point into the design state as the drawing origin, and the tool test
        /// expects each placed item's Origin to equal it.
        /// </summary>
        static readonly Point Drop = new Point(40, 50);

        // Presses the named button of the next modal dialog (the type dialog) once it shows; closes any other dialog.
        static void OnDialog(string button)
        {
            // A UI thread timer ticks while a modal dialog pumps messages, so it can answer the
            // dialog the test's blocked call opened.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Takes the newest visible modal form. Unlike the other test class, it has no form
                // to exclude, since these answers are never nested.
                var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && !x.IsDisposed && x.Visible);
                if (f == null)
                    return;
                // The timer is disposed before the answer runs, so only one dialog is answered.
                t.Dispose();
                // If the dialog lacks the button, it is closed instead, so the blocked call still
                // returns rather than hanging.
                if (f.Controls.Find(button, true).FirstOrDefault() is Button b)
                    b.PerformClick();
                else
                    f.Close();
            };
            t.Start();
        }

        static DesignerView.Plugin.DesignerForm Montage()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            // Tools place new items at the default drawing origin, so the drop point is set after
            // montage mode is on. GroupTwoTexts later moves it for each placement.
            DesignState.Instance.Default.Drawing.Origin = Drop;
            return form;
        }

        // True when the picture's stored view holds an entry (in any layer) for the item.
        static bool Stored(GALVONIX.DesignerModel.Picture pic, PictureItem item) => Has(PictureManager.Instance.GetInstance(pic).InstanceElements, item.ID);
        /// <summary>
        /// An entry matches when its reference element has the ID, or when it is itself a layer
        /// that contains a match; &amp;&amp; binds tighter than ||. The ?. skips entries that have
        /// no reference element.
        /// </summary>
        static bool Has(StoreLayer layer, Guid id) => layer.Any(e => e.ReferenceElement?.ID == id || e is StoreLayer l && Has(l, id));

        [Theory]
        [InlineData("Control.DynamicSymbol", typeof(DynamicSymbol))]
        [InlineData("Control.DynamicSlideIn", typeof(DynamicSlideIn))]
        [InlineData("Control.SlideButton", typeof(GALVONIX.DesignerModel.GALVONIXControls.SlideSwitch))]
        [InlineData("Control.ExtendedButton", typeof(GALVONIX.DesignerModel.ButtonKey.ButtonKey))]
        [InlineData("Control.Slider", typeof(GALVONIX.DesignerModel.DynControl.DynamicSlider))]
        [InlineData("SysControl.ImageView", typeof(DynamicImage))]
        [InlineData("Control.NumericFields.NumDigit", typeof(DynamicDigit))]
        [InlineData("Control.NumericFields.BoolDigit", typeof(DynamicDigit))]
        [InlineData("Control.BarDiagram", typeof(DynamicBar))]
        [InlineData("Control.TextFields.DynamicText", typeof(DynamicText))]
        [InlineData("Control.TextFields.ConstText", typeof(DynamicText))]
        [InlineData("Control.TextFields.Labe", typeof(DynamicLabel))]
        [InlineData("Control.Checkbox", typeof(GALVONIX.DesignerModel.DynControl.DynamicCheckBox))]
        [InlineData("Control.Combobox", typeof(GALVONIX.DesignerModel.DynControl.DynamicComboBox))]
        [InlineData("Control.PictureArea", typeof(GALVONIX.DesignerModel.GALVONIXControls.DynPictureArea))]
        [InlineData("SysControl.WebBrowser", typeof(GALVONIX.DesignerModel.DynControl.DynamicWebBrowser))]
        [InlineData("SysControl.PieChart", typeof(GALVONIX.DesignerModel.DynControl.DynamicPieChart))]
        [InlineData("SysControl.QRCode", typeof(GALVONIX.DesignerModel.DynControl.DynamicQRCode))]
        [InlineData("SysControl.TreeControl", typeof(GALVONIX.DesignerModel.DynControl.DynamicTreeControl))]
        [InlineData("SysControl.CustomControl", typeof(GALVONIX.DesignerModel.DynControl.DynCustomControl))]
        public void AnElementToolPlacesItsItemAtTheDropPointAsAStoredTypeInstance(string tool, Type kind)
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            OnDialog("_BtnOk");
            // Each tool opens a type dialog, answered with _BtnOk, and then places one item.
            Designer.Click("Tool.Picture." + tool);

            var item = Assert.Single(pic.Items);
            Assert.IsType(kind, item);
            Assert.Equal(Drop, item.Origin);
            var type = DynamicTypeManager.Instance.GetItem(item.TypeID);
            // The new type's name in the type manager matches the name of its stored business
            // type.
            Assert.Equal(type.ItemName, ((TypeConnector)type.Connector).BOType.Name);
            Assert.True(Stored(pic, item));
        }

        [Fact]
        public void CancellingTheTypeDialogDropsTheNewTypeAndPlacesNothing()
        {
            var form = Montage();
            // The type count is taken before the tool runs, so a type made and then dropped on
            // Cancel leaves the count unchanged.
            int types = DynamicTypeManager.Instance.Count();
            OnDialog("_BtnCancel");
            Designer.Click("Tool.Picture.Control.TextFields.DynamicText");
            Assert.Empty(form.AssemblyPanel.Picture.Items);
            Assert.Equal(types, DynamicTypeManager.Instance.Count());
        }

        [Fact]
        public void AToolOfAFeatureTheProjectLacksStaysDisabledAndPlacesNothing()
        {
            var form = Montage();
            // Click refreshes the tool states through the form's update timer before clicking, and
            // still fails on any exception. Clicking the disabled tool therefore places nothing
            // and raises nothing.
            Designer.Click("Tool.Picture.SysControl.DataGrid");
            Assert.False(((GALVONIX.FramePluginLibrary.FrameToolbarsManager)GALVONIX.FramePluginLibrary.Frame.ToolbarManager).GetTool("Tool.Picture.SysControl.DataGrid").SharedProps.Enabled);
            Assert.Empty(form.AssemblyPanel.Picture.Items);
        }

        // A drawn text as leaving draw mode leaves it: its graphic kept as a symbol, the text placed and selected.
        static StaticText DrawnText(DesignerView.Plugin.DesignerForm form, Point at)
        {
            // One graphic, holding the text "Hi" at the given point, is shared by the stored
            // symbol and the placed text item.
            var g = new VisuSymbolEx();
            g.Add(new GALVONIX.GraphicEngine.TextItem(new SolidFontAttribute("Arial", 12, FontStyle.Regular), new BrushAttribute(Color.Black), at, StringAlignment.Near, StringAlignment.Near) { Text = "Hi" });
            // The symbol name gets a new GUID so it never clashes with symbols from other tests.
            // AddItem reports success as true.
            var sym = StaticSymbol.CreateNew("S" + Guid.NewGuid().ToString("N"), Guid.NewGuid(), Point.Empty);
            sym.Graphic = g;
            Assert.True(SymbolManager.Instance.AddItem(sym));
            var text = StaticText.CreateNew("T", Guid.NewGuid(), at);
            text.Graphic = g;
            Assert.True(PictureManager.Instance.AddItem(form.AssemblyPanel.Picture, text));
            form.AssemblyPanel.StateHandler.SelectPictureItem(text);
            return text;
        }

        // Opens the canvas context menu (and its submenu) as a user does and clicks the entry that carries the
        // command key; a key the menu does not offer goes through the toolbar handler, as a host tool does.
        static void ContextCommand(DesignerView.Plugin.DesignerForm form, string key)
        {
            const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The canvas context menu is a private field, so it is read through reflection.
            var menu = (ContextMenuStrip)typeof(PictureAssemblyPanel).GetField("contextMenuStripItems", Any).GetValue(form.AssemblyPanel);
            // Raising the Opening handler sets up the entries for the current selection as opening
            // the menu does. The promote submenu's DropDownOpening then fills that submenu.
            typeof(PictureAssemblyPanel).GetMethod("contextMenuStripItems_Opening", Any).Invoke(form.AssemblyPanel, new object[] { menu, new System.ComponentModel.CancelEventArgs() });
            typeof(PictureAssemblyPanel).GetMethod("promoteToolStripMenuItem_DropDownOpening", Any).Invoke(form.AssemblyPanel, new object[] { menu, EventArgs.Empty });
            // Searches the top entries and their direct submenu entries for the one tagged with
            // the key. SingleOrDefault throws if two entries carry the same tag.
            var entry = menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().Prepend(m)).SingleOrDefault(m => key.Equals(m.Tag));
            if (entry == null)
                ((DesignerView.Plugin.DesignerFormToolbar.ToolbarHandler)typeof(DesignerView.Plugin.DesignerForm).GetField("_ToolBarWorkflow", Any).GetValue(form)).CallHandler(key);
            else
            {
                // The key is passed as the message, so a failure names the entry that was
                // disabled.
                Assert.True(entry.Enabled, key);
                entry.PerformClick();
            }
            // Runs messages the click posted, so the canvas and selection are up to date before
            // the test checks them.
            Application.DoEvents();
        }

        [Theory]
        [InlineData("DynamicText", typeof(DynamicText))]
        [InlineData("ConstantText", typeof(DynamicText))]
        [InlineData("DynamicNumericDigit", typeof(DynamicDigit))]
        [InlineData("DynamicBar", typeof(DynamicBar))]
        [InlineData("DynamicSymbol", typeof(DynamicSymbol))]
        [InlineData("DynSlideIn", typeof(DynamicSlideIn))]
        [InlineData("DynamicBooleanDigit", typeof(DynamicDigit))]
        [InlineData("Checkbox", typeof(GALVONIX.DesignerModel.DynControl.DynamicCheckBox))]
        [InlineData("RadioButton", typeof(GALVONIX.DesignerModel.DynControl.DynamicRadioButton))]
        [InlineData("Combobox", typeof(GALVONIX.DesignerModel.DynControl.DynamicComboBox))]
        [InlineData("Trackbar", typeof(GALVONIX.DesignerModel.DynControl.DynamicSlider))]
        public void PromotingASelectedDrawnItemReplacesItByAStoredDynamicElement(string key, Type kind)
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            // Symbols and bars are made from a drawn shape, the others from a drawn text.
            StaticSymbol text = key == "DynamicSymbol" || key == "DynSlideIn" || key == "DynamicBar" ? DrawnRectangle(form, new Point(30, 30)) : DrawnText(form, new Point(30, 30));
            // DrawnRectangle does not select its item, so the selection is set here for both kinds
            // of drawing.
            form.AssemblyPanel.StateHandler.SelectPictureItem(text);
            OnDialog("_BtnOk");
            ContextCommand(form, key);

            var item = Assert.Single(pic.Items);
            Assert.IsType(kind, item);
            // The promoted element takes the drawn item's place: same origin, its own type,
            // stored, while the drawn item is no longer stored.
            Assert.Equal(text.Origin, item.Origin);
            Assert.NotNull(DynamicTypeManager.Instance.GetItem(item.TypeID));
            Assert.True(Stored(pic, item));
            Assert.False(Stored(pic, text));
        }

        // Answers every modal dialog: types the name into a name dialog and confirms it (with the named button, if any).
        static Timer Answer(string name, string button = "buttonOK")
        {
            // Unlike OnDialog, this timer keeps answering on every tick until it is disposed, so
            // it also handles a chain of dialogs. Callers wrap the command in using so answering
            // stops once the command returns.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToArray())
                {
                    // Only dialogs that have a NewName property get the name; other dialogs are
                    // just confirmed.
                    f.GetType().GetProperty("NewName")?.SetValue(f, name);
                    // Looks for the named button first, then the form's AcceptButton, then _BtnOk.
                    // A dialog with none of them is closed.
                    if ((f.Controls.Find(button, true).FirstOrDefault() ?? f.AcceptButton as Control ?? f.Controls.Find("_BtnOk", true).FirstOrDefault()) is Button b)
                        b.PerformClick();
                    else
                        f.Close();
                }
            };
            t.Start();
            return t;
        }

        // A drawn rectangle kept as a symbol and placed in the picture, as leaving draw mode leaves it.
        static StaticSymbol DrawnRectangle(DesignerView.Plugin.DesignerForm form, Point at)
        {
            var g = new VisuSymbolEx();
            // The rectangle is 40 by 20 at the given point. The ungroup tests rely on these
            // numbers.
            g.Add(new RectangleItem(new SolidPenAttribute(), new BrushAttribute(Color.Red), at, new Size(40, 20)));
            var sym = StaticSymbol.CreateNew("R" + Guid.NewGuid().ToString("N"), Guid.NewGuid(), at);
            sym.Graphic = g;
            Assert.True(SymbolManager.Instance.AddItem(sym));
            // The placed item takes the symbol's name but a new ID, so
            // SymbolManager.GetItem(item.ItemName) finds the symbol behind it.
            var item = StaticSymbol.CreateNew(sym.ItemName, Guid.NewGuid(), at);
            item.Graphic = g;
            Assert.True(PictureManager.Instance.AddItem(form.AssemblyPanel.Picture, item));
            return item;
        }

        // Places two dynamic texts, selects them and groups them with the context menu entry of the key.
        static string GroupTwoTexts(DesignerView.Plugin.DesignerForm form, string key, out PictureItem[] parts)
        {
            // Places texts at (30, 30) and (90, 30). Each placement answers its own type dialog,
            // so the two texts get separate types.
            foreach (int x in new[] { 30, 90 })
            {
                DesignState.Instance.Default.Drawing.Origin = new Point(x, 30);
                OnDialog("_BtnOk");
                Designer.Click("Tool.Picture.Control.TextFields.DynamicText");
            }
            parts = form.AssemblyPanel.Picture.Items.ToArray();
            form.AssemblyPanel.StateHandler.SelectAll();
            // The group name is "G" plus the first 8 hex digits of a new GUID, which keeps it new
            // in the shared store.
            string name = "G" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (Answer(name))
                ContextCommand(form, key);
            return name;
        }

        [Theory]
        [InlineData("CreateAO")]
        [InlineData("Arrange")]
        public void GroupingSelectedElementsMakesANamedGroupTypeAndPutsOneInstanceInTheirPlace(string key)
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            string name = GroupTwoTexts(form, key, out var parts);

            // Both grouping commands leave a single GroupSet with the two texts as its members.
            // Its type is named as answered, and the two parts are no longer stored on their own.
            var grp = Assert.IsType<GALVONIX.DesignerModel.Group.GroupSet>(Assert.Single(pic.Items));
            Assert.Equal(2, grp.SubItems.Count);
            Assert.Equal(name, DynamicTypeManager.Instance.GetItem(grp.TypeID).ItemName);
            Assert.True(Stored(pic, grp));
            Assert.DoesNotContain(parts, p => Stored(pic, p));
        }

        // Draws a rectangle on the canvas with the host's draw tool, as the user drags it.
        static void DrawRectangle(DesignerView.Plugin.DesignerForm form, int x1, int y1, int x2, int y2)
        {
            ((global::Infragistics.Win.UltraWinToolbars.PopupGalleryTool)((GALVONIX.FramePluginLibrary.FrameToolbarsManager)GALVONIX.FramePluginLibrary.Frame.ToolbarManager).GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Rectangle");
            // The pointer moves over the start point before the button goes down, then drags to
            // the end and releases. The rectangle spans from (x1, y1) to (x2, y2).
            Designer.Mouse(form, "Move", MouseButtons.None, x1, y1);
            Designer.Mouse(form, "Down", MouseButtons.Left, x1, y1);
            Designer.Mouse(form, "Move", MouseButtons.Left, x2, y2);
            Designer.Mouse(form, "Up", MouseButtons.Left, x2, y2);
        }

        /// <summary>
        /// The stored symbol records, used to check a symbol's saved name and border.
        /// </summary>
        static GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal Symbols => Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal>();

        // A drawn symbol placed in the picture, ungrouped by the canvas menu: draw mode on its parts.
        static PictureItem Ungrouped(DesignerView.Plugin.DesignerForm form)
        {
            var item = DrawnRectangle(form, new Point(30, 30));
            form.AssemblyPanel.StateHandler.SelectPictureItem(item);
            // Ungrouping puts the canvas into draw mode on the symbol's parts, and the helper
            // asserts that.
            ContextCommand(form, "UnGroup");
            Assert.True(form.AssemblyPanel.State.DrawMode);
            return item;
        }

        [Fact]
        public void UngroupingASymbolAndGroupingTheRedrawnPartsReplacesTheStoredSymbol()
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            var item = Ungrouped(form);
            // The symbol is looked up by the item's name, which DrawnRectangle set to the symbol's
            // name.
            var symbol = SymbolManager.Instance.GetItem(item.ItemName);
            DrawRectangle(form, 100, 100, 130, 120);
            ContextCommand(form, "DoGroup");

            Assert.False(form.AssemblyPanel.State.DrawMode);
            var now = Assert.Single(pic.Items);
            Assert.Equal(item.ID, now.ID);
            // The old rectangle covers (30, 30) to (70, 50) and the new one (100, 100) to (130,
            // 120). Grouping spans both, giving 100 by 90 at (30, 30), while the item keeps its
            // ID.
            Assert.Equal(new Rectangle(30, 30, 100, 90), now.Bounds);
            // The regrouped item shows the graphic now stored under the same symbol ID, and the
            // stored border matches the new size.
            Assert.Same(SymbolManager.Instance.GetItem(symbol.ID).Graphic, now.Graphic);
            Assert.Equal(new Size(100, 90), Symbols.Get(symbol.ID).Border);
            Assert.True(Stored(pic, now));
        }

        [Fact]
        public void GroupingTheSelectedPartsAsANewSymbolStoresItAndStaysInDrawMode()
        {
            var form = Montage();
            Ungrouped(form);
            DrawRectangle(form, 100, 100, 130, 120);
            Assert.Single(form.AssemblyPanel.State.SelectedItems);
            string name = "E" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // buttonSaveOnly saves the selected parts as a new symbol without leaving draw mode.
            using (Answer(name, "buttonSaveOnly"))
                ContextCommand(form, "DoElementsAs");

            Assert.True(form.AssemblyPanel.State.DrawMode);
            // Only the newly drawn 30 by 20 rectangle is selected and saved, so the symbol's size
            // is 30 by 20. The ungrouped part and the new rectangle both stay on the canvas.
            Assert.Equal(2, form.AssemblyPanel.State.Picture.Items.Length);
            var symbol = SymbolManager.Instance.GetItem(name);
            Assert.Equal(new Size(30, 20), symbol.Graphic.ItemSize);
            Assert.Equal(name, Symbols.Get(symbol.ID).Name);
            // DoGroup ends draw mode again.
            ContextCommand(form, "DoGroup");
            Assert.False(form.AssemblyPanel.State.DrawMode);
        }

        [Fact]
        public void GroupingAsUnderASymbolNameInUseSavesNothingAndStaysInDrawMode()
        {
            var form = Montage();
            var item = Ungrouped(form);
            int symbols = SymbolManager.Instance.Count();
            // The answer reuses the ungrouped symbol's own name, so the save is refused, and the
            // symbol count and draw mode stay as they were.
            using (Answer(item.ItemName))
                ContextCommand(form, "DoGroupAs");
            Assert.True(form.AssemblyPanel.State.DrawMode);
            Assert.Equal(symbols, SymbolManager.Instance.Count());
            // The parts are regrouped under the existing symbol, which also leaves draw mode.
            ContextCommand(form, "DoGroup");
            Assert.False(form.AssemblyPanel.State.DrawMode);
        }

        [Fact]
        public void GroupingADrawnDynamicSymbolAsNamesANewSymbolAndTypeAndReplacesTheInstance()
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            OnDialog("_BtnOk");
            Designer.Click("Tool.Picture.Control.DynamicSymbol");
            var old = Assert.IsType<DynamicSymbol>(Assert.Single(pic.Items));
            form.AssemblyPanel.StateHandler.SelectPictureItem(old);
            // Draw mode is switched on with the tool while the dynamic symbol is selected, so its
            // graphic is edited in place.
            Designer.Click("Tool.Picture.ModeDrawing");
            Assert.True(form.AssemblyPanel.State.DrawMode);
            DrawRectangle(form, 100, 100, 130, 120);
            string name = "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (Answer(name))
                ContextCommand(form, "DoGroupAs");

            Assert.False(form.AssemblyPanel.State.DrawMode);
            var now = Assert.IsType<DynamicSymbol>(Assert.Single(pic.Items));
            var symbol = SymbolManager.Instance.GetItem(name);
            // The new instance shows the symbol saved under the answered name, and its new type
            // carries that name too. The old instance is no longer stored.
            Assert.Same(symbol, now.First);
            Assert.Equal(name, DynamicTypeManager.Instance.GetItem(now.TypeID).ItemName);
            Assert.NotEqual(old.TypeID, now.TypeID);
            Assert.Equal(name, Symbols.Get(symbol.ID).Name);
            Assert.True(Stored(pic, now));
            Assert.False(Stored(pic, old));
        }

        [Fact]
        public void OrderToolsOnAnElementPickedInsideAGroupReorderTheGroupAndItsStoredStructure()
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            GroupTwoTexts(form, "CreateAO", out _);
            var grp = (GALVONIX.DesignerModel.Group.GroupSet)pic.Items[0];
            var first = grp.SubItems[0];
            // The W key held picks an element inside the group.
            const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The W key is held down only through the click, as the user would do, by raising the
            // panel's protected key handlers. The click at (35, 35) falls inside the first text,
            // which was placed at (30, 30).
            typeof(PictureAssemblyPanel).GetMethod("OnKeyDown", Any).Invoke(form.AssemblyPanel, new object[] { new KeyEventArgs(Keys.W) });
            Designer.Mouse(form, "Down", MouseButtons.Left, 35, 35);
            Designer.Mouse(form, "Up", MouseButtons.Left, 35, 35);
            typeof(PictureAssemblyPanel).GetMethod("OnKeyUp", Any).Invoke(form.AssemblyPanel, new object[] { new KeyEventArgs(Keys.W) });
            Assert.Same(first, Assert.Single(form.AssemblyPanel.State.SelectedItems));
            // Reads the member order of the stored group structure as the IDs of its entries'
            // reference elements.
            Guid[] StoredOrder() => ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>().Get(grp.ID)).Elements.Select(e => ((GALVONIX.PictureDesign.BusinessObjects.Layer.InstEntry)e).ReferenceElement.ID).ToArray();

            // With two members, OneUp moves the picked element from index 0 to 1 and ToBottom
            // moves it back to 0. The stored structure follows each step.
            ContextCommand(form, "OneUp");
            Assert.Equal(first, grp.SubItems[1]);
            Assert.Equal(grp.SubItems.Select(x => x.ID), StoredOrder());
            ContextCommand(form, "ToBottom");
            Assert.Equal(first, grp.SubItems[0]);
            Assert.Equal(grp.SubItems.Select(x => x.ID), StoredOrder());
            // The element ends at index 1, the order the reopened picture must show.
            ContextCommand(form, "OneUp");

            // Closed (after another picture took over the tools) and opened again, the stored group keeps that order.
            Designer.NewPicture();
            // After another picture is opened, this form is closed and the picture is reopened by
            // name. That gives a new group object, built from storage, that keeps the element at
            // index 1.
            form.Close();
            Assert.True(Designer.Page.ActivateFormInList(pic.ItemName));
            var reopened = Assert.IsType<GALVONIX.DesignerModel.Group.GroupSet>(Assert.Single(Designer.Page.MainForm.AssemblyPanel.Picture.Items));
            Assert.NotSame(grp, reopened);
            Assert.Equal(first.ID, reopened.SubItems[1].ID);
            Assert.Equal(grp.SubItems.Select(x => x.ID), reopened.SubItems.Select(x => x.ID));
        }
}
}
