/*
 * Tests creating, opening, saving as, renaming and deleting pictures and classes from the
 * designer's toolbar, and checks that the window, the node tree and the instance or type stores
 * agree afterwards. The modal dialogs these tools open are handled by a shared timer that polls
 * the open forms every 50 ms. Each modal form it has not seen before goes to the next driver
 * queued by OnDialog. A form that appears when the queue is empty is closed and its type and
 * caption are recorded in Unexpected. Drivers must be queued before the tool click, because the
 * click stays blocked inside the dialog until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class PictureAndClassTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes each test's class instance after the test, so the timer and the driver
        /// queue never outlive it; nulling the timer lets the next OnDialog start a fresh one,
        /// while Seen is kept, so a form object handled earlier is never driven again.
        /// </summary>
        public void Dispose()
        {
            _Watch?.Dispose();
            _Watch = null;
            Drivers.Clear();
            Unexpected.Clear();
        }

        // Drives the modal dialogs that open, in turn; one not expected is closed and recorded.
        static readonly Queue<Action<Form>> Drivers = new Queue<Action<Form>>();
        /// <summary>
        /// Type name and caption of each modal form that showed up with no driver queued; a test
        /// asserts it is empty to prove that no extra dialog opened.
        /// </summary>
        static readonly List<string> Unexpected = new List<string>();
        /// <summary>
        /// HashSet.Add returns false for a form already present, so the tick's predicate selects
        /// only a form not handed out yet and marks it in the same step.
        /// </summary>
        static readonly HashSet<Form> Seen = new HashSet<Form>();
        /// <summary>
        /// One polling timer serves all queued drivers; it stays null until the first OnDialog
        /// after a Dispose.
        /// </summary>
        static Timer _Watch;

        /// <summary>
        /// Only the first call starts the timer; later calls just enqueue, so dialogs are matched
        /// to drivers in the order the drivers were queued.
        /// </summary>
        static void OnDialog(Action<Form> drive)
        {
            Drivers.Enqueue(drive);
            if (_Watch != null)
                return;
            // A Windows Forms timer ticks through the message loop, and a modal dialog runs its
            // own loop, so the tick can reach the dialog while the click that opened it is still
            // waiting.
            _Watch = new Timer { Interval = 50 };
            _Watch.Tick += (s, e) =>
            {
                // At most one new dialog is handled per tick; a nested dialog opened by a driver
                // is picked up on a later tick.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal && x.Visible && Seen.Add(x));
                if (f == null)
                    return;
                if (Drivers.Count > 0)
                    Drivers.Dequeue()(f);
                else
                {
                    Unexpected.Add(f.GetType().Name + " " + f.Text);
                    f.Close();
                }
            };
            _Watch.Start();
        }

        /// <summary>
        /// Depth-first walk that yields every descendant control, each one followed by its own
        /// children.
        /// </summary>
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        /// <summary>
        /// First throws when the dialog has no button named buttonOK or captioned OK.
        /// </summary>
        static void Ok(Form d) => All(d).OfType<Button>().First(b => b.Name == "buttonOK" || b.Text == "OK").PerformClick();

        // Chooses the named entries in the picture selection dialog and confirms.
        static Action<Form> Choose(List<string> listed, params string[] names) => d =>
        {
            // Single throws unless exactly one control named listPictures exists anywhere in the
            // dialog.
            var list = (ListView)d.Controls.Find("listPictures", true).Single();
            // A null list skips recording the offered names.
            listed?.AddRange(list.Items.Cast<ListViewItem>().Select(i => i.Text));
            // Selects exactly the requested names and clears every other selection.
            foreach (ListViewItem i in list.Items)
                i.Selected = names.Contains(i.Text);
            Ok(d);
        };

        static TypePortal Types => Designer.Host.PrjData.PortalReg.GetPortal<TypePortal>();
        static InstancePortal Views => Designer.Host.PrjData.PortalReg.GetPortal<InstancePortal>();
        /// <summary>
        /// Looks up the page's node by item name, finds the node with the same key in the host tree
        /// and returns its parent's text, e.g. "Pictures" or "Classes".
        /// </summary>
        static string ParentOf(string name) => Designer.Host.NodeMgr.Tree.GetNodeByKey(Designer.Page.SearchNode(name).Key).Parent.Text;

        [Fact]
        public void NewPictureNewClassAndPictureFromClass()
        {
            var first = Designer.NewPicture();
            Designer.Click("Tool.Picture.NewPicture");
            var picture = Designer.Page.MainForm.AssemblyPanel.Picture;
            // A second new picture must not reuse the first one's name.
            Assert.NotEqual(first.Text, picture.ItemName);
            Assert.Empty(picture.Items);
            Assert.Equal(picture.ItemName, Views.Get(picture.ID).Name);
            Assert.Equal("Pictures", ParentOf(picture.ItemName));

            Designer.Click("Tool.Picture.NewClass");
            var classForm = Designer.Page.MainForm;
            var template = classForm.AssemblyPanel.Picture;
            Assert.True(template.IsTemplatePicture);
            Assert.Equal(template.ItemName, Types.Get(template.ID).Name);
            Assert.Equal("Classes", ParentOf(template.ItemName));

            // Builds a picture straight from the class's template, without a toolbar tool.
            var fromClass = DesignerForm.NewPictureFromTemplate(classForm.DesignerNode, template.ID);
            Assert.Same(template, fromClass.AssemblyPanel.TemplatePicture);
            Assert.Equal(template.ID, Views.Get(fromClass.AssemblyPanel.Picture.ID).Type.ID);
            fromClass.MdiParent = Designer.Frame;
        }

        [Fact]
        public void OpenListsPicturesOrClassesAndOpensTheChosenOne()
        {
            string name = Designer.NewPicture().Text;
            Designer.Click("Tool.Picture.NewClass");
            string className = Designer.Page.MainForm.Text;
            Designer.NewPicture();
            var listed = new List<string>();
            // The driver is queued before the click, since the click only returns once the
            // selection dialog has closed.
            OnDialog(Choose(listed, name));
            Designer.Click("Tool.Picture.OpenPicture");
            Assert.Contains(name, listed);
            // The open picture dialog does not offer classes.
            Assert.DoesNotContain(className, listed);
            Assert.Equal(name, Designer.Page.MainForm.Text);

            listed.Clear();
            OnDialog(Choose(listed, className));
            Designer.Click("Tool.Picture.OpenClass");
            Assert.Contains(className, listed);
            Assert.Equal(className, Designer.Page.MainForm.Text);
        }

        [Fact]
        public void SaveAsStoresACopyThatReopensAndRefusesEmptyOrUsedNames()
        {
            var form = Designer.NewPicture();
            var states = new List<bool>();
            // The driver sets an empty name, the picture's own name and a fresh name in turn,
            // recording whether OK is enabled after each, so the expected result is false, false,
            // true.
            OnDialog(d =>
            {
                var box = (TextBox)d.Controls.Find("textBoxNewName", true).Single();
                var ok = d.Controls.Find("buttonOK", true).Single();
                box.Text = "";
                states.Add(ok.Enabled);
                box.Text = form.Text;
                states.Add(ok.Enabled);
                box.Text = "SavedAs6";
                states.Add(ok.Enabled);
                Ok(d);
            });
            Designer.Click("Tool.Picture.SaveAsPicture");
            Assert.Equal(new[] { false, false, true }, states);
            Assert.Equal("SavedAs6", Designer.Page.MainForm.Text);
            // Single asserts that exactly one stored picture carries the new name.
            var copy = Views.Get(Views.GetIDs("SavedAs6").Single());
            Assert.NotEqual(form.AssemblyPanel.Picture.ID, copy.ID);

            Designer.NewPicture();
            // Another picture is brought to the front first, so activating the copy by name really
            // switches the window.
            Assert.True(Designer.Page.ActivateFormInList("SavedAs6"));
            Assert.Equal(copy.ID, Designer.Page.MainForm.AssemblyPanel.Picture.ID);
            Assert.Empty(Unexpected);
        }

        [Fact]
        public void RenameAndDeleteFollowInNodeFormAndStoreAndDeleteClosesTheWindow()
        {
            var form = Designer.NewPicture();
            Guid id = form.AssemblyPanel.Picture.ID;
            // The cast throws if a dialog other than the rename dialog opens first.
            OnDialog(d => { ((RenameDialog)d).NewName = "Renamed6"; Ok(d); });
            DesignerForm.PictureRename(id, Designer.Page);
            Assert.Equal("Renamed6", form.Text);
            Assert.NotNull(Designer.Page.SearchNode("Renamed6"));
            Assert.Equal("Renamed6", Views.Get(id).Name);
            // Processes pending messages so that a deferred close of the window would show before
            // IsDisposed is checked.
            Application.DoEvents();
            Assert.False(form.IsDisposed);

            // Two drivers are queued: the first picks the picture in the selection dialog, and the
            // second handles the following dialog that lists it.
            OnDialog(Choose(null, "Renamed6"));
            int width = 0, needed = 0;
            OnDialog(d =>
            {
                var list = All(d).OfType<ListView>().Single();
                width = list.Columns[0].Width;
                // The text width in the list's own font is the least the first column must show.
                needed = TextRenderer.MeasureText("Renamed6", list.Font).Width;
                Ok(d);
            });
            Designer.Click("Tool.Picture.DeletePicture");
            Assert.InRange(width, needed, int.MaxValue);
            Assert.False(PictureManager.Instance.HasPicture(id));
            Assert.Null(Views.Get(id));
            Assert.Null(Designer.Page.SearchNode("Renamed6"));
            Assert.True(form.IsDisposed);
            // After the window closes, the active node follows whichever form is now the main
            // form.
            Assert.Equal(Designer.Page.MainForm.DesignerNode, Designer.Host.NodeMgr.ActiveNode);
        }

        [Fact]
        public void APictureInDrawModeIsNotDeleted()
        {
            var form = Designer.NewPicture();
            Guid id = form.AssemblyPanel.Picture.ID;
            Designer.Click("Tool.Picture.ModeDrawing");
            string said = null;
            // In draw mode deleting opens a message dialog; its caption is recorded to prove it
            // appeared, and it is closed.
            OnDialog(d => { said = d.Text; d.Close(); });
            form.Delete();
            Assert.NotNull(said);
            Assert.True(PictureManager.Instance.HasPicture(id));
            Assert.NotNull(Views.Get(id));
            // Switches draw mode off again.
            Designer.Click("Tool.Picture.ModeDrawing");
        }
    }
}
