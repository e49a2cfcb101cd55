/*
 * Drives the designer's attribute grid the way a user does and checks that its rows and the
 * objects behind them stay in step: the picture, its drawn items, their stored entries and the
 * picture's stored view. Helpers read the grid as "name=value" strings, edit or double-click value
 * cells of the DataGridView, and draw a rectangle or a text with the draw tool and the mouse.
 * Edits can open modal message boxes or a colour dialog, so each test wraps such steps in Answer,
 * whose timer answers those dialogs and records their messages until the using block disposes it.
 * Each test ends by asserting that Designer.Failure is still null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.FramePluginLibrary;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class AttributeGridTests
    {
        // The attribute grid's rows as "name=value" texts.
        internal static string[] Rows() => Designer.Page.AttributeControl.View.GridView.GridView.Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();

        // Edits a value cell of the grid as a user does: the cell is entered, the text typed, the cell left.
        static void Edit(string label, string text)
        {
            // A missing label makes First throw, so a misspelt row name fails the test instead of
            // editing the wrong cell.
            var g = Designer.Page.AttributeControl.View.GridView.GridView;
            g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == label).Cells[1];
            // BeginEdit creates the editing control; before it EditingControl is null, so the text
            // could not be typed.
            g.BeginEdit(true);
            g.EditingControl.Text = text;
            // Committing the edit is what runs the grid's checks and writes the value through, so
            // a refused value shows its message box here.
            g.EndEdit();
            // Lets the work queued during the commit run before the test reads the grid or the
            // edited objects.
            Application.DoEvents();
        }

        // Double-clicks a value cell of the grid (the colour cells open their editor so).
        static void DoubleClick(string label)
        {
            var g = Designer.Page.AttributeControl.View.GridView.GridView;
            // The row is found by the text of its label cell; the value sits in column 1, which is
            // the column the event arguments name below.
            int row = g.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == label).Index;
            // DataGridView has no public way to raise a cell double-click, so the protected
            // handler is called by reflection, as a real double-click would.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { new DataGridViewCellEventArgs(1, row) });
            Application.DoEvents();
        }

        // Answers every modal dialog with its first choice (the colour dialog with the given colour) and keeps the
        // messages of the message boxes.
        static Timer Answer(List<string> messages, string colour = null)
        {
            // A Windows Forms timer ticks through the message loop, so it also fires inside the
            // loop of a modal dialog opened from an Edit call; that is how such a dialog gets
            // answered while the test waits on it.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Every open modal form is answered, not only the first, and the list is copied
                // before any of them is closed.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    if (f is GALVONIXMessageBox m)
                    {
                        // Result 0 picks the box's first choice; the recorded text is "caption:
                        // message", and the refusal test counts the captions that start with
                        // "Error".
                        m.Result = 0;
                        messages.Add(m.Text + ": " + m.Controls[0].Controls[1].Text);
                    }
                    // The colour dialog takes its colour from its combo box text, e.g. "Red" or
                    // "#00FF00" in the colour tests.
                    foreach (ComboBox c in f.Controls.OfType<ComboBox>())
                        c.Text = colour;
                    // Setting DialogResult on a modal form closes it and returns that result to
                    // the code that showed it.
                    f.DialogResult = DialogResult.OK;
                }
            };
            // The timer runs from now on and is returned so that the caller's using block disposes
            // it, which stops it.
            t.Start();
            return t;
        }

        // Enters draw mode and draws a rectangle from (20,30) to (120,90) with the draw tool and the mouse.
        static void DrawRectangle(DesignerForm form)
        {
            // Entering draw mode is done by clicking this toolbar tool, so tests that leave draw
            // mode click the same tool a second time.
            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Rectangle");
            // A whole gesture: move without a button, press, drag and release; the drawn rectangle
            // runs from (20,30) to (120,90), so it is 100 wide with origin (20,30), the values the
            // refusal test expects to stay.
            Designer.Mouse(form, "Move", MouseButtons.None, 20, 30);
            Designer.Mouse(form, "Down", MouseButtons.Left, 20, 30);
            Designer.Mouse(form, "Move", MouseButtons.Left, 120, 90);
            Designer.Mouse(form, "Up", MouseButtons.Left, 120, 90);
        }

        // In draw mode draws a text "Hello" at (40,50) with the draw tool, the mouse and the text box.
        static void DrawText(DesignerForm form)
        {
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Text");
            // Press and release at the same point place the text at (40,50) and open the in-place
            // text box.
            Designer.Mouse(form, "Move", MouseButtons.None, 40, 50);
            Designer.Mouse(form, "Down", MouseButtons.Left, 40, 50);
            Designer.Mouse(form, "Up", MouseButtons.Left, 40, 50);
            // Single fails unless exactly one visible text box is on the canvas, the one the click
            // just opened.
            var box = form.AssemblyPanel.PictureBox.Controls.OfType<TextBox>().Single(t => t.Visible);
            box.Text = "Hello";
            // KeyUp is protected, so it is raised by reflection; releasing Return commits the
            // typed text as a new text item.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
            Application.DoEvents();
        }

        [Fact]
        public void TheGridShowsThePictureThenTheSelectedItemWithItsValuesAndFollowsTheSelection()
        {
            // A new picture with nothing selected shows the picture's own rows, e.g. its name and
            // its width as SizeX.
            var form = Designer.NewPicture();
            var picture = form.AssemblyPanel.Picture;
            Assert.Contains("Name=" + picture.ItemName, Rows());
            Assert.Contains("SizeX=" + picture.Size.Width, Rows());
            using (Answer(new List<string>()))
            {
                // Answer's timer is disposed at the end of this block; clicking the draw tool once
                // more leaves draw mode, after which the drawn item is checked.
                DrawRectangle(form);
                Designer.Click("Tool.Picture.ModeDrawing");
            }
            var item = Assert.Single(picture.Items);
            // Entry is the stored record behind the item, read through its connector; the grid
            // must agree with it, not only with the item.
            var stored = ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureItemConnector)item.Connector).Entry;
            Assert.Equal(item.ItemName, stored.ReferenceElement.Name);

            form.AssemblyPanel.StateHandler.ChangeSelection(new[] { item });
            // Lets the grid rebuild for the new selection before its rows are read.
            Application.DoEvents();
            // Where keeps the grid's order, so this also checks that Name, X and Y appear in that
            // order.
            Assert.Equal(new[] { "Name=" + item.ItemName, "X=" + stored.X, "Y=" + stored.Y }, Rows().Where(r => r.StartsWith("Name=") || r.StartsWith("X=") || r.StartsWith("Y=")));

            // An empty selection brings the grid back to the picture's rows.
            form.AssemblyPanel.StateHandler.ChangeSelection(new GALVONIX.DesignerModel.PictureItem[0]);
            Application.DoEvents();
            Assert.Contains("Name=" + picture.ItemName, Rows());
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void EditingAnItemsPositionSizeScalingRotationAndNameInTheGridChangesTheItemAndItsStoredEntry()
        {
            var form = Designer.NewPicture();
            var picture = form.AssemblyPanel.Picture;
            using (Answer(new List<string>()))
            {
                // In draw mode the grid shows the drawn item through the cells of the attribute dialog.
                DrawRectangle(form);
                var drawn = form.AssemblyPanel.Picture.Items[0];
                Edit("Origin (Y)", "40");
                Edit("Size (X)", "150");
                Edit("Scaling (Y)", "1.5");
                Edit("Rotation (Degree)", "30");
                Assert.Equal(new System.Drawing.Point(20, 40), drawn.Origin);
                Assert.Equal(150, drawn.ItemSize.Width);
                Assert.Equal(1.5f, drawn.ScalingY);
                Assert.Equal(30f, drawn.Rotation);
                Assert.Contains("Size (X)=150", Rows());
                // Leaving draw mode turns the drawing into a stored item; outside draw mode the
                // same values have other labels, "X", "Rotation" and "Name".
                Designer.Click("Tool.Picture.ModeDrawing");
            }
            var item = Assert.Single(picture.Items);
            var stored = ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureItemConnector)item.Connector).Entry;
            form.AssemblyPanel.StateHandler.ChangeSelection(new[] { item });
            Application.DoEvents();

            // Each edit must reach both the item and its stored entry, which the asserts below
            // check one by one.
            Edit("X", "77");
            Edit("Rotation", "45");
            Edit("Name", "Box7");
            Assert.Equal(77, item.Origin.X);
            Assert.Equal(45f, item.Rotation);
            Assert.Equal(45f, stored.Rotation);
            Assert.Equal("Box7", item.ItemName);
            Assert.Equal(77, stored.X);
            Assert.Equal("Box7", stored.ReferenceElement.Name);
            Assert.Contains("X=77", Rows());
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void EditingTheTextOfADrawnTextInTheGridChangesItsGraphic()
        {
            var form = Designer.NewPicture();
            using (Answer(new List<string>()))
            {
                Designer.Click("Tool.Picture.ModeDrawing");
                DrawText(form);
                var text = form.AssemblyPanel.Picture.Items[0];
                // The label is taken from the grid itself: from a row "Text (…)=Hello" the part
                // before "=" is kept, so the test needs no exact label text.
                string label = Rows().First(r => r.StartsWith("Text (")).Split('=')[0];
                Edit(label, "World");
                // The text item holds one text per language; the first active language ID picks
                // the one that the edit must change.
                var language = Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.Common.BusinessObjects.Language.Portal>().GetActiveIDs()[0];
                Assert.Equal("World", ((GALVONIX.GraphicEngine.TextItem)text.Graphic[0])[language]);
                // The canvas paints the text of the project's current language, which the host set at the project's start.
                Assert.Equal("World", ((GALVONIX.GraphicEngine.TextItem)text.Graphic[0]).Text);
                Assert.Contains(label + "=World", Rows());
                Designer.Click("Tool.Picture.ModeDrawing");
            }
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void AMultipleSelectionShowsTheCommonRowsAndAnEditOfOneChangesAllSelectedItems()
        {
            var form = Designer.NewPicture();
            using (Answer(new List<string>()))
            {
                // A rectangle (with size and line width rows) and a text (with a text row).
                DrawRectangle(form);
                DrawText(form);
                var items = form.AssemblyPanel.Picture.Items.ToArray();
                form.AssemblyPanel.StateHandler.ChangeSelection(items);
                Application.DoEvents();
                // The list is exact: rows only one item has (size, line width, text) are left out,
                // rows where the items differ, like the origins (20,30) and (40,50), show an empty
                // value, and equal values such as scaling 1 and rotation 0 show.
                Assert.Equal(new[] { "=", "Static attributes=", "Origin (X)=", "Origin (Y)=", "Scaling (X)=1", "Scaling (Y)=1", "Rotation (Degree)=0" }, Rows());
                // One edit in the shared grid must change every selected item.
                Edit("Rotation (Degree)", "30");
                Assert.All(items, i => Assert.Equal(30f, i.Rotation));
                Assert.Contains("Rotation (Degree)=30", Rows());
                Designer.Click("Tool.Picture.ModeDrawing");
            }
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void EditingThePictureSizeAndColourInTheGridChangesThePictureItsCanvasAndItsStoredView()
        {
            var form = Designer.NewPicture();
            var picture = form.AssemblyPanel.Picture;
            // The stored view of the picture, kept by the picture manager, is read to check that
            // grid edits reach the stored data too.
            var view = (GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase)GALVONIX.DesignerControler.PictureManager.Instance.GetInstance(picture);
            Edit("SizeX", "900");
            Assert.Equal(900, picture.Size.Width);
            Assert.Equal(900, form.AssemblyPanel.State.OriginSize.Width);
            // The view returns the width as a boxed long, so the expected value is written as
            // 900L; a boxed int 900 would not be equal to it.
            Assert.Equal(900L, view.GetProperty((int)GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypeProps.PropPictWidth));
            Assert.Contains("SizeX=900", Rows());
            // The colour dialog that the double-click opens is answered with "Red" through its
            // combo box.
            using (Answer(new List<string>(), "Red"))
                DoubleClick("BackgroundColor");
            // Colours are compared by ToArgb because Color equality also compares how a colour was
            // made, so a named Red differs from the same ARGB value.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), picture.BackColor.ToArgb());
            // The stored background is a reference whose real object is an extended colour, and
            // that colour must now be red.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), ((GALVONIX.ProjectData.BusinessObjects.Colors.ExtendedColor)((GALVONIX.Common.BusinessObjects.Reference.ReferenceObject)view.GetProperty((int)GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypeProps.PropClear)).RealObject).Color.ToArgb());
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void TheColourCellOfTheDrawModeGridChangesThePictureColourThroughItsEditor()
        {
            var form = Designer.NewPicture();
            using (Answer(new List<string>(), "#00FF00"))
            {
                Designer.Click("Tool.Picture.ModeDrawing");
                // "#00FF00" is green at full strength, which equals Color.Lime.
                DoubleClick("Colour (RGB)");
                Assert.Equal(System.Drawing.Color.Lime.ToArgb(), form.AssemblyPanel.Picture.BackColor.ToArgb());
                Designer.Click("Tool.Picture.ModeDrawing");
            }
            Assert.Null(Designer.Failure);
        }

        [Fact]
        public void ValuesTheChecksRefuseAreRefusedWithTheirMessageAndTheOldValueStays()
        {
            // A first picture is created only so that its name is already taken when the second
            // picture tries to use it.
            var used = Designer.NewPicture().AssemblyPanel.Picture.ItemName;
            var form = Designer.NewPicture();
            var picture = form.AssemblyPanel.Picture;
            var messages = new List<string>();
            using (Answer(messages))
            {
                // A picture name already used, in the grid of the picture.
                Edit("Name", used);
                // The refused name must not be applied, and the grid must show the picture's
                // unchanged name.
                Assert.NotEqual(used, picture.ItemName);
                Assert.Contains("Name=" + picture.ItemName, Rows());

                // In draw mode: the item's origin outside the picture, its size beyond the picture, the picture size 0.
                DrawRectangle(form);
                var drawn = form.AssemblyPanel.Picture.Items[0];
                // Both values lie beyond the picture, so both are refused and the rectangle keeps
                // origin (20,30) and width 100 from DrawRectangle.
                Edit("Origin (X)", "5000");
                Edit("Size (X)", "3000");
                Assert.Equal(new System.Drawing.Point(20, 30), drawn.Origin);
                Assert.Equal(100, drawn.ItemSize.Width);
                Assert.Contains("Origin (X)=20", Rows());
                // With no item selected, draw mode shows the picture's rows, whose width row is
                // labelled "Size (X)" as well.
                form.AssemblyPanel.StateHandler.ChangeSelection(new GALVONIX.DesignerModel.PictureItem[0]);
                Application.DoEvents();
                Edit("Size (X)", "0");
                // A width of 0 is refused, so the picture keeps its width of 1024.
                Assert.Equal(1024, form.AssemblyPanel.Picture.Size.Width);
                Assert.Contains("Size (X)=1024", Rows());
                Designer.Click("Tool.Picture.ModeDrawing");
            }
            // Four values were refused (the name, the origin, the item size and the picture size),
            // and each gave one message whose caption starts with "Error".
            Assert.Equal(4, messages.Count(m => m.StartsWith("Error")));
            Assert.Contains(messages, m => m.Contains(used));
            Assert.Contains(messages, m => m.Contains("X=5000"));
            Assert.Contains(messages, m => m.Contains("Width=3000"));
            Assert.Contains(messages, m => m.Contains("Width=0"));
            Assert.Null(Designer.Failure);
        }
    }
}
