/*
 * Drives the designer's dynamic-type commands end to end in the one shared designer host. Each
 * test opens a fresh picture in montage mode, places dynamic texts with their tool and calls a
 * toolbar handler by key, while a timer answers the modal dialog that handler shows. Because a
 * dialog blocks the call that opens it, the answer must be armed before that call. An answer that
 * throws is stored in Designer.Failure and checked once the call returns. Results are checked on
 * the canvas items and in the project's stored business objects, which are looked up through the
 * portal registry.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.Plugin;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    // Dynamic types and instances, class change, layout variants, references.
    public class DynamicTypesTests
    {
        // Runs the handler on the next modal dialog (other than the given one) once it shows; a failing
        // handler closes the dialog so that the test does not hang.
        static void OnDialog(Action<Form> answer, Form outer = null)
        {
            // A WinForms timer ticks on the UI thread's message loop, and a dialog shown modally
            // keeps pumping that loop. So the tick still reaches the dialog while the test's own
            // call is blocked inside it. It polls every 50 ms.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // LastOrDefault takes the newest matching form. Skipping outer lets an answer
                // nested inside another wait for the second dialog instead of catching its own
                // dialog again. Modal and Visible leave out the host frame and hidden forms.
                var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && !x.IsDisposed && x.Visible && x != outer);
                // No dialog is up yet, so the timer keeps polling on the next tick.
                if (f == null)
                    return;
                // The timer is disposed before the answer runs, so the answer runs once even if it
                // pumps messages or opens further dialogs.
                t.Dispose();
                // The exception is caught so it does not escape into the message loop. It is kept
                // for the test's Assert.Null(Designer.Failure), and closing the form lets the
                // blocked call return.
                try { answer(f); }
                catch (Exception ex) { Designer.Failure = ex; f.Close(); }
            };
            // The timer starts here and only finds a dialog once the caller's next blocking call
            // has shown it.
            t.Start();
        }

        /// <summary>
        /// Controls.Find searches every descendant. Single throws when the name is missing or used
        /// twice, and inside an answer that throw becomes the recorded failure.
        /// </summary>
        static T Find<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true).Single();
        /// <summary>
        /// PerformClick raises the button's Click as a user click does.
        /// </summary>
        static void Press(Form f, string button) => Find<Button>(f, button).PerformClick();

        // A dynamic text of its own new type placed by its tool in montage mode.
        static DynamicGraphic Place(DesignerForm form)
        {
            // The tool shows a type dialog before it places the element, so its OK is armed first.
            OnDialog(f => Press(f, "_BtnOk"));
            Designer.Click("Tool.Picture.Control.TextFields.DynamicText");
            // The new item is taken as the last one in the picture's items, so this relies on
            // placement appending it.
            return (DynamicGraphic)form.AssemblyPanel.Picture.Items.Last();
        }

        static DesignerForm Montage()
        {
            // Every caller gets its own new picture, so item counts and selections start empty.
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            return form;
        }

        // A dynamic text placed in a new picture and selected.
        static DynamicGraphic PlacedText(out DesignerForm form)
        {
            form = Montage();
            var item = Place(form);
            // The instance, type, metadata and browse commands act on the selected element, so the
            // placed text is selected here.
            form.AssemblyPanel.StateHandler.SelectPictureItem(item);
            return item;
        }

        // Picks the element with the type's ID in the element select dialog and confirms it.
        static void PickElement(Form f, Guid type)
        {
            // The element select list is keyed by the type ID in its string form, which is what
            // the indexer in the next step looks up.
            var list = Find<Infragistics.Win.UltraWinListView.UltraListView>(f, "_ListView");
            list.SelectedItems.Add(list.Items[type.ToString()]);
            // Events run so the dialog takes in the selection before OK is pressed. The OK button
            // is found by its text, since it is not looked up by name.
            Application.DoEvents();
            All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
        }

        /// <summary>
        /// Flattens the control tree depth first: each control, then all its descendants. It is
        /// used where a control is found by type or text rather than by name.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Reads the stored business element that has the canvas item's ID; the canvas item and its
        /// stored element share that ID.
        /// </summary>
        static GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement Stored(PictureItem item) =>
            (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>().Get(item.ID);

        /// <summary>
        /// Tab headers are clicked by raising the protected OnClick through reflection, which
        /// raises Click as a mouse click would.
        /// </summary>
        static void Tab(Form f, string tab) => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Control>(f, tab), new object[] { EventArgs.Empty });

        static void Rename(Form f, string box, string name)
        {
            var txt = Find<TextBox>(f, box);
            txt.Text = name;
            // The new name is committed through the box's Return key handling, so KeyDown is
            // raised after Text is set.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(txt, new object[] { new KeyEventArgs(Keys.Return) });
        }

        [Fact]
        public void TheInstanceDialogRenamesTheSelectedElementAndItsType()
        {
            var item = PlacedText(out var form);
            var store = Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>();
            // The first dialog is answered on its instance tab. The test then checks the name on
            // the canvas item and on the stored element.
            OnDialog(f => { Rename(f, "txtInstanceName", "Renamed"); Press(f, "_BtnOk"); });
            form.ToolBarWorkflow.CallHandler("ShowInstance");
            Assert.Null(Designer.Failure);
            Assert.Equal("Renamed", item.ItemName);
            Assert.Equal("Renamed", store.Get(item.ID).Name);

            // The type is renamed on the dialog's type tab. The type keeps its ID, so it is looked
            // up again by item.TypeID, and its name is checked on the manager's item and on the
            // business type behind its connector.
            OnDialog(f => { Tab(f, "_TabType"); Rename(f, "txtTypeName", "NewType"); Press(f, "_BtnOk"); });
            form.ToolBarWorkflow.CallHandler("ShowType");
            var type = DynamicTypeManager.Instance.GetItem(item.TypeID);
            Assert.Equal("NewType", type.ItemName);
            Assert.Equal("NewType", ((TypeConnector)type.Connector).BOType.Name);
        }

        [Fact]
        public void ShowMetaDataEditsTheSelectedElementsStoredMetadata()
        {
            var item = PlacedText(out var form);
            OnDialog(f => { Find<DataGridView>(f, "gridMetaDaten").Rows.Add("Unit", "bar"); Find<Button>(f, "buttonOK").PerformClick(); });
            form.ToolBarWorkflow.CallHandler("ShowMetaData");
            Assert.Null(Designer.Failure);
            Assert.Equal("bar", ((GALVONIX.Common.BusinessObjects.MetaDaten.IMetaDatenOwner)Stored(item)).MetaDaten["Unit"]);
        }

        [Fact]
        public void ChangeClassGivesTheSelectedElementsTheClassPickedInTheDialogs()
        {
            var form = Montage();
            // Three texts each get a type of their own. c stays unselected and only provides the
            // class the other two are given.
            var a = Place(form); var b = Place(form); var c = Place(form);
            form.AssemblyPanel.StateHandler.ChangeSelection(new PictureItem[] { a, b });
            OnDialog(f =>
            {
                // The nested answer is armed before _SelectionButton is clicked, because that
                // click blocks on the element select dialog. Passing f keeps it from catching the
                // outer dialog again.
                OnDialog(sel => PickElement(sel, c.TypeID), f);
                Find<Button>(f, "_SelectionButton").PerformClick();
                Find<Button>(f, "btn_Ok").PerformClick();
            });
            form.ToolBarWorkflow.CallHandler("ChangeClass");
            Assert.Null(Designer.Failure);
            var items = form.AssemblyPanel.Picture.Items;
            // Changing the class keeps the item count at three, and all three, c included, end
            // with c's type on the canvas and in the store.
            Assert.Equal(3, items.Length);
            Assert.All(items, i => Assert.Equal(c.TypeID, ((DynamicGraphic)i).TypeID));
            Assert.All(items, i => Assert.Equal(c.TypeID, Stored(i).Type.ID));
        }

        [Fact]
        public void ChangeClassOfOneElementTakesTheClassPickedInTheElementSelectDialog()
        {
            var form = Montage();
            var a = Place(form); var b = Place(form);
            form.AssemblyPanel.StateHandler.SelectPictureItem(a);
            // With one element selected, the handler opens the element select dialog directly, so
            // a single answer is enough.
            OnDialog(f => PickElement(f, b.TypeID));
            form.ToolBarWorkflow.CallHandler("ChangeClass");
            Assert.Null(Designer.Failure);
            Assert.All(form.AssemblyPanel.Picture.Items, i => Assert.Equal(b.TypeID, ((DynamicGraphic)i).TypeID));
        }

        [Fact]
        public void TheReferenceTabListsWhereATypeIsUsedAndOpensThatUsage()
        {
            var form = Montage();
            var a = Place(form); var b = Place(form);
            var type = ((TypeConnector)DynamicTypeManager.Instance.GetItem(a.TypeID).Connector).BOType;
            var user = Stored(b);
            // Records b's stored element as a user of a's type. The finally block deletes that
            // reference again, so it does not carry over into later tests in the shared host.
            var r = type.ReferencePortal.Create(user.GetReferenceObject(), type.GetReferenceObject());
            try
            {
                form.AssemblyPanel.StateHandler.SelectPictureItem(a);
                string[] listed = null; string shown = null;
                OnDialog(f =>
                {
                    Tab(f, "_TabReference");
                    var list = All(Find<Control>(f, "_ReferenceDisplay")).OfType<ListBox>().Single();
                    listed = list.Items.Cast<GALVONIX.Common.BusinessObjects.Reference.Displayer.IRefObjDisplay>().Select(x => x.DisplayName).ToArray();
                    // Selecting the first entry and raising DoubleClick opens that usage. The test
                    // then reads which instance the dialog shows in its instance name box, before
                    // cancelling.
                    list.SelectedIndex = 0;
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                    shown = Find<TextBox>(f, "txtInstanceName").Text;
                    Press(f, "_BtnCancel");
                });
                form.ToolBarWorkflow.CallHandler("ShowType");
                Assert.Null(Designer.Failure);
                // b's stored element is the only entry listed, since it holds the only reference
                // made to a's type.
                Assert.Equal(new[] { user.Name }, listed);
                Assert.Equal(b.ItemName, shown);
            }
            finally { type.ReferencePortal.Delete(r.ID); }
        }

        [Fact]
        public void DeletingSeveralElementsAsksFirstAndCancelKeepsThem()
        {
            var form = Montage();
            var a = Place(form); var b = Place(form);
            form.AssemblyPanel.StateHandler.ChangeSelection(new PictureItem[] { a, b });
            string[] asked = null;
            OnDialog(f =>
            {
                // The confirmation dialog lists the names of the selected items, in selection
                // order. Cancel leaves both items on the canvas and the stored element of a in
                // place.
                asked = Find<Infragistics.Win.UltraWinListView.UltraListView>(f, "ultraListViewItems").Items.Select(i => i.Value.ToString()).ToArray();
                Find<Button>(f, "buttonCancel").PerformClick();
            });
            form.ToolBarWorkflow.CallHandler("Delete");
            Assert.Equal(new[] { a.ItemName, b.ItemName }, asked);
            Assert.Equal(2, form.AssemblyPanel.Picture.Items.Length);
            Assert.NotNull(Stored(a));
        }

        /// <summary>
        /// Layout variants as the canvas holds them, next to their IDs as the picture's stored root
        /// layer holds them, so the tests can compare the two.
        /// </summary>
        static GALVONIX.DesignerModel.GALVONIXControls.DynLayoutVariant[] Variants(DesignerForm form) => form.AssemblyPanel.Picture.Items.OfType<GALVONIX.DesignerModel.GALVONIXControls.DynLayoutVariant>().ToArray();
        static Guid[] StoredVariants(DesignerForm form) => ((GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer.IPictureViewRootLayer)PictureManager.Instance.GetInstance(form.AssemblyPanel.Picture)).GetVariants().Select(v => v.ID).ToArray();

        // Runs a layout command picking the variant with the ID in the layout selection dialog.
        static void OnLayout(DesignerForm form, string key, Guid variant)
        {
            OnDialog(f =>
            {
                // Selects the list entry whose Tag is the stored variant with the ID. Single
                // throws if the dialog does not offer it.
                All(f).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement)i.Tag).ID == variant).Selected = true;
                All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
            form.ToolBarWorkflow.CallHandler(key);
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void LayoutVariantsAreAddedCopiedAndDeletedInPictureAndStore()
        {
            var form = Montage();
            form.ToolBarWorkflow.CallHandler("AddLayoutVariant");
            var added = Assert.Single(Variants(form));
            // After one add, the canvas and the store each hold exactly that variant.
            Assert.Equal(new[] { added.ID }, StoredVariants(form));

            form.AssemblyPanel.StateHandler.SelectPictureItem(added);
            OnLayout(form, "CopyLayoutVariant", added.ID);
            var copy = Assert.Single(Variants(form), v => v != added);
            Assert.Equal(new[] { added.ID, copy.ID }, StoredVariants(form));

            OnLayout(form, "DeleteLayoutVariant", copy.ID);
            Assert.Equal(new[] { added }, Variants(form));
            Assert.Equal(new[] { added.ID }, StoredVariants(form));
        }

        [Fact]
        public void AContainerIsMovedRemovedAndAddedBetweenLayoutVariants()
        {
            var form = Montage();
            // The container tool also shows a type dialog before it places the container.
            OnDialog(f => Press(f, "_BtnOk"));
            Designer.Click("Tool.Picture.Control.Container");
            var container = form.AssemblyPanel.Picture.Items.Single(i => i.IsContainer);
            form.ToolBarWorkflow.CallHandler("AddLayoutVariant");
            var view = (GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer.IPictureViewRootLayer)PictureManager.Instance.GetInstance(form.AssemblyPanel.Picture);
            var layouts = view.GetVariants();
            Assert.Equal(2, layouts.Count);
            // By the asserts that follow, layouts[0] is the variant that got the container when it
            // was placed and layouts[1] is the one just added.
            var first = layouts[0]; var added = layouts[1];
            // A variant holds the container when the container's ID is in its layout's container
            // list.
            Func<GALVONIX.PictureDesign.BusinessObjects.Interfaces.ILayoutVariant, bool> holds = v => v.LayoutDisplay.ContainerList.Value.Contains(container.ID);
            Assert.True(holds(first));
            Assert.False(holds(added));

            form.AssemblyPanel.StateHandler.SelectPictureItem(container);
            // Moving takes the container out of the first variant and puts it into the chosen one.
            // Removing and adding then change only the variant they are given.
            OnLayout(form, "MoveContainerToLayout", added.ID);
            Assert.False(holds(first));
            Assert.True(holds(added));
            OnLayout(form, "RemoveContainerFromLayout", added.ID);
            Assert.False(holds(added));
            OnLayout(form, "AddContainerToLayout", first.ID);
            Assert.True(holds(first));
        }

        [Fact]
        public void BrowseTypeSelectsTheElementsTypeInTheExplorer()
        {
            var item = PlacedText(out var form);
            // The user browses with the explorer in view (the code does nothing while it is hidden).
            for (Control c = Designer.Page.SymbolControl; c != null; c = c.Parent)
                if (c is TabPage tab) ((TabControl)tab.Parent).SelectedTab = tab;
            Application.DoEvents();
            // The browse handler does nothing while the explorer is hidden, so this checks that
            // the tab selection above made it visible.
            Assert.True(Designer.Page.SymbolControl.elementListBar.Visible);
            form.ToolBarWorkflow.CallHandler("BrowseType");
            Assert.Null(Designer.Failure);
            // The explorer's list view is a private field and is read through reflection.
            var list = (Infragistics.Win.UltraWinListView.UltraListView)typeof(GALVONIX.DesignerView.PluginForm.ToolExplorerControl.ElementListBar).GetField("_ListView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Designer.Page.SymbolControl.elementListBar);
            Assert.Equal(item.TypeID.ToString(), Assert.Single(list.SelectedItems).Key);
        }

        // Two dynamic texts of a new picture grouped by the user into a new named structure; returns its instance.
        static PictureItem Structure(out DesignerForm form)
        {
            form = Montage();
            var a = Place(form); var b = Place(form);
            form.AssemblyPanel.StateHandler.ChangeSelection(new PictureItem[] { a, b });
            // The structure name gets a new GUID each time, so the name is new in the shared store
            // on every run. CreateAO shows a save-as dialog for that name.
            OnDialog(f => { ((GALVONIX.Controls.Dialogs.SaveAsDialog)f).NewName = "Struct" + Guid.NewGuid().ToString("N"); All(f).OfType<Button>().First(x => x.Text == "OK").PerformClick(); });
            form.ToolBarWorkflow.CallHandler("CreateAO");
            Assert.Null(Designer.Failure);
            // The two texts are replaced by one structure instance.
            return Assert.Single(form.AssemblyPanel.Picture.Items);
        }

        [Fact]
        public void AStructureInstanceIsAssignedAndItsAssignmentDeleted()
        {
            var group = Structure(out var form);
            var structure = (GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)Stored(group);
            form.AssemblyPanel.StateHandler.SelectPictureItem(group);
            form.ToolBarWorkflow.CallHandler("AssignInstance");
            // Assigning adds the structure's own ID to its AOMessages, and DeleteInstance takes it
            // out again.
            Assert.True(structure.AOMessages.Contains(structure.ID));
            form.ToolBarWorkflow.CallHandler("DeleteInstance");
            Assert.False(structure.AOMessages.Contains(structure.ID));
            // The structure instance is not left open to the later type refreshes of other tests.
            form.ToolBarWorkflow.CallHandler("Delete");
            Assert.Empty(form.AssemblyPanel.Picture.Items);
        }

        [Fact]
        public void LayoutTypeGivesTheStructureTypeTheLayoutOfTheSelectedInstance()
        {
            var group = Structure(out var form);
            // The instance's Type is taken as a structure, so type.Elements lists the members'
            // positions in the type.
            var type = ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure)Stored(group)).Type as GALVONIX.PictureDesign.BusinessObjects.Interfaces.IStructure;
            // The instance's second member is moved away from where the type has it.
            var member = group.SubItems[1];
            // Moves the second member by (25, 5) from its place in the type.
            member.Origin = new Point(member.Origin.X + 25, member.Origin.Y + 5);
            Assert.NotEqual(member.Origin, type.Elements[1].Position);
            form.AssemblyPanel.StateHandler.SelectPictureItem(group);
            // The canvas menu's "layout type" entry (tag LayoutCollection).
            form.ToolBarWorkflow.CallHandler("LayoutCollection");
            Assert.Null(Designer.Failure);
            // After LayoutCollection, the type's second element sits at the moved origin, and the
            // single instance on the canvas keeps that origin.
            Assert.Equal(member.Origin, type.Elements[1].Position);
            Assert.Equal(member.Origin, Assert.Single(form.AssemblyPanel.Picture.Items).SubItems[1].Origin);
            // The structure instance is not left open to the later type refreshes of other tests.
            form.ToolBarWorkflow.CallHandler("Delete");
        }
    }
}
