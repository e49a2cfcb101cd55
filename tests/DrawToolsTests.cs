/*
 * Drives the designer's draw mode end to end in the shared host that Designer starts. Each test
 * opens a new picture, switches to drawing with the host's mode tool, picks a draw tool from the
 * gallery and feeds mouse and key events to the canvas by calling the controls' protected handlers
 * through reflection, then pumping messages. Results are read from the form's picture, its
 * selection and the process-wide default drawing settings. Dialogs are answered by Idle handlers
 * registered before the click that opens them. Every test but the save test ends with Drop, and
 * tests that change shared defaults restore them in finally.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.FramePluginLibrary;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerView.Plugin.ToolDrawing;
using GALVONIX.DesignerView.PluginForm.ToolDrawing;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using SymbolPortal = GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal;

namespace GALVONIX.Designer.Tests
{
    public class DrawToolsTests
    {
        // Drops the moves Mono makes up from the idle real pointer (on capture and cursor changes).
        class NoPointerMoves : IMessageFilter
        {
            /// <summary>
            /// Returning true swallows the message, so the pointer moves the system queues are not
            /// dispatched while the filter is installed, and the test's own events alone decide
            /// where the pointer is.
            /// </summary>
            public bool PreFilterMessage(ref Message m) => m.Msg == 0x200;
        }

        /// <summary>
        /// Calls the protected Control.OnMouse&lt;ev&gt; on the canvas picture box, then pumps
        /// messages so the handlers' follow-up work runs. The clicks count is passed through, which
        /// is how a double click is sent.
        /// </summary>
        static void Mouse(DesignerForm form, string ev, MouseButtons b, int x, int y, int clicks = 1)
        {
            var filter = new NoPointerMoves();
            Application.AddMessageFilter(filter);
            // The filter is removed in finally, so a handler that throws (arriving as a
            // TargetInvocationException) does not leave moves filtered for later tests.
            try
            {
                typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form.AssemblyPanel.PictureBox, new object[] { new MouseEventArgs(b, clicks, x, y, 0) });
                Application.DoEvents();
            }
            finally { Application.RemoveMessageFilter(filter); }
        }

        /// <summary>
        /// The button-less move first puts the hover state at the start point, as a real pointer
        /// would, before the press. With equal start and end points this is a plain click, which
        /// Click below relies on.
        /// </summary>
        internal static void Drag(DesignerForm form, int x1, int y1, int x2, int y2)
        {
            Mouse(form, "Move", MouseButtons.None, x1, y1);
            Mouse(form, "Down", MouseButtons.Left, x1, y1);
            Mouse(form, "Move", MouseButtons.Left, x2, y2);
            Mouse(form, "Up", MouseButtons.Left, x2, y2);
        }

        // Answers the next modal dialog of type T once it shows, as the user would.
        internal static void Answer<T>(System.Action<T> act, string text = null) where T : Form
        {
            // The handler checks on each idle for a visible form of type T, with a matching
            // caption when text is given. It unhooks itself before calling act, so act runs only
            // once even if it pumps messages and raises Idle again. It must be registered before
            // the action that shows the dialog, because that action does not return while the
            // dialog is up.
            System.EventHandler h = null;
            h = (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (text == null || x.Text == text));
                if (f == null) return;
                Application.Idle -= h;
                act(f);
            };
            Application.Idle += h;
        }

        /// <summary>
        /// Reads a non-public instance field declared on the object's runtime type. A wrong name
        /// makes GetField return null, so the cast call throws instead of returning a default.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Failure is set by the ThreadException handler that Designer.Start installs, so clearing
        /// it first makes the assert below catch only exceptions raised by this gallery click.
        /// </summary>
        internal static void Tool(string item)
        {
            Designer.Failure = null;
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools." + item);
            Application.DoEvents();
            Assert.Null(Designer.Failure);
        }

        // Leaves draw mode dropping the drawing, so the next picture opens on a form in montage mode.
        internal static void Drop()
        {
            // The button is found by position inside the message box. The save test clicks the
            // first button there to keep the drawing; this clicks the second, which leaves the
            // drawing unsaved.
            Answer<GALVONIXMessageBox>(b => b.Controls[0].Controls[2].Controls.OfType<Button>().ElementAt(1).PerformClick());
            Designer.Click("Tool.Picture.ModeDrawing");
        }

        /// <summary>
        /// The drag spans a 100 by 60 box from (20,30) to (120,90). A circle keeps only the smaller
        /// side, so its width is 60 where the other shapes take 100.
        /// </summary>
        [Theory]
        [InlineData("Rectangle", typeof(RectangleItem), 100)]
        [InlineData("RoundedRectangle", typeof(RRectangleItem), 100)]
        [InlineData("Ellipse", typeof(EllipseItem), 100)]
        [InlineData("Circle", typeof(EllipseItem), 60)]
        public void ADragWithADrawToolMakesItsShapeWithTheDraggedBox(string tool, System.Type shape, int width)
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool(tool);
            Drag(form, 20, 30, 120, 90);
            Assert.True(form.AssemblyPanel.State.DrawMode);
            var item = Assert.IsType<StaticSymbol>(Assert.Single(form.AssemblyPanel.State.Picture.Items));
            Assert.Equal(new Rectangle(20, 30, width, 60), item.Bounds);
            Assert.IsType(shape, item.Graphic[0]);
            // A newly drawn shape comes out selected; the helpers below depend on this when they
            // read SelectedItems.Single().
            Assert.Same(item, form.AssemblyPanel.State.SelectedItems.Single());
            Drop();
        }

        static void Click(DesignerForm form, int x, int y) => Drag(form, x, y, x, y);

        [Theory]
        [InlineData("Line", typeof(PolyLineItem))]
        [InlineData("Freehand", typeof(PolygonItem))]
        public void ALineOrFreehandTakesAPointPerClickAndEndsOnARightClick(string tool, System.Type shape)
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool(tool);
            foreach (var p in new[] { new Point(10, 10), new Point(60, 10), new Point(60, 50) })
                Drag(form, p.X, p.Y, p.X, p.Y);
            // Left clicks only add points, so nothing is in the picture until the right click ends
            // the shape.
            Assert.Empty(form.AssemblyPanel.State.Picture.Items);
            Mouse(form, "Down", MouseButtons.Right, 60, 50);
            Mouse(form, "Up", MouseButtons.Right, 60, 50);
            var item = Assert.Single(form.AssemblyPanel.State.Picture.Items);
            // The bounds run from the first point (10,10) to the far corner (60,50), which gives a
            // width of 50 and a height of 40. A length of 3 shows that the right click at the last
            // point added no fourth point.
            Assert.Equal(new Rectangle(10, 10, 50, 40), item.Bounds);
            Assert.IsType(shape, item.Graphic[0]);
            Assert.Equal(3, ((PolyLineItem)item.Graphic[0]).PolyLine.Length);
            Drop();
        }

        // Drag sizes the box, a click at the right picks the start angle, a click below the end angle.
        [Theory]
        [InlineData("EllipseArc", 100)]
        [InlineData("CircleArc", 60)]
        public void AnArcIsSizedByADragThenTakesStartAndEndAngleClicks(string tool, int width)
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool(tool);
            // The box spans 100 by 60 from (100,100), and the circle arc keeps 60 by 60. Its
            // vertical centre is y=130, so the first click at (100+width,130) lies on the right
            // edge. That gives a start angle of 0.
            Drag(form, 100, 100, 200, 160);
            Click(form, 100 + width, 130);
            Assert.Empty(form.AssemblyPanel.State.Picture.Items);
            // The second click is at the bottom centre, for example (150,160) for the ellipse arc.
            // With y growing downward, as in GDI+, that lies 90 degrees clockwise from the start,
            // so the arc ends there with a sweep of 90.
            Click(form, 100 + width / 2, 160);
            var item = Assert.Single(form.AssemblyPanel.State.Picture.Items);
            Assert.Equal(new Rectangle(100, 100, width, 60), item.Bounds);
            var arc = Assert.IsType<ArcItem>(item.Graphic[0]);
            Assert.Equal(new[] { 0f, 90f }, new[] { arc.Angle, arc.Sweep });
            Drop();
        }

        [Fact]
        public void TextIsTypedInPlaceAndKeptOnEnter()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            var item = Assert.IsType<StaticText>(Text(form, 40, 50));
            Assert.Single(form.AssemblyPanel.State.Picture.Items);
            Assert.Equal(new Point(40, 50), item.Bounds.Location);
            Assert.Equal("Hello", Assert.IsType<GALVONIX.GraphicEngine.TextItem>(item.Graphic[0]).Text);
            var grid = DesignState.Instance.Default.Grid;
            Point origin = grid.GridOrigin;
            try
            {
                // This Down event carries a click count of 2. The canvas reads it as a double
                // click on the text at (40,50) and opens the in-place editor again.
                Mouse(form, "Down", MouseButtons.Left, 45, 55, 2);  // a double click edits the text,
                Designer.Click("Tool.Picture.SetupGrid");           // also after the grid origin is set meanwhile
                Mouse(form, "Click", MouseButtons.Left, 80, 80);
                var edited = Type(form, "Again");
                // Assert.Same shows that the edit changed the existing text item rather than
                // adding a second one.
                Assert.Same(edited, Assert.Single(form.AssemblyPanel.State.Picture.Items));
                Assert.Equal("Again", Assert.IsType<GALVONIX.GraphicEngine.TextItem>(edited.Graphic[0]).Text);
            }
            finally { grid.GridOrigin = origin; }
            Drop();
        }

        [Fact]
        public void LeavingDrawModeSavesTheDrawingAsANamedSymbolPlacedInThePicture()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool("Rectangle");
            Drag(form, 20, 30, 120, 90);
            // Both handlers are registered before the mode click. Each waits for its own form
            // type, so the message box is answered first (its first button keeps the drawing) and
            // the name dialog after it.
            Answer<GALVONIXMessageBox>(b => b.Controls[0].Controls[2].Controls.OfType<Button>().First().PerformClick());
            // buttonOK is a private field of the dialog, so it is reached through Field.
            Answer<SymbolSaveAsAndInsertDialog>(d => { d.NewName = "Drawn7"; Field<Button>(d, "buttonOK").PerformClick(); });
            // This test saves instead of calling Drop, so leaving draw mode here also leaves the
            // form in montage mode for the next test.
            Designer.Click("Tool.Picture.ModeDrawing");
            Assert.False(form.AssemblyPanel.State.DrawMode);
            Assert.False(Frame.ToolbarManager.GetToolCheckState("Tool.Picture.ModeDrawing"));
            var symbol = SymbolManager.Instance.GetItem("Drawn7");
            Assert.Equal("Drawn7", Designer.Host.PrjData.PortalReg.GetPortal<SymbolPortal>().Get(symbol.ID).Name);
            var item = Assert.Single(form.AssemblyPanel.Picture.Items);
            Assert.Equal(new Rectangle(20, 30, 100, 60), item.Bounds);
            // The placed item shares the saved symbol's Graphic object; it holds no copy of it.
            Assert.Same(symbol.Graphic, item.Graphic);
        }
    
        // Opens the host tool's drop-down as a click on its arrow does and hands back its control.
        static T DropDown<T>(string key) where T : Control
        {
            // The tool's control lives inside a ToolStripControlHost of some drop-down button on
            // the frame. Button finds that button, and showing its drop-down opens the control as
            // the arrow click would.
            var control = (T)Frame.ToolbarManager.GetTool(key).Control;
            Button(control).ShowDropDown();
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Single throws if no drop-down button of the frame's tool strips hosts the control, or if
        /// more than one does.
        /// </summary>
        static ToolStripDropDownItem Button(Control control) => Descendants(Designer.Frame).OfType<ToolStrip>()
            .SelectMany(t => t.Items.OfType<ToolStripDropDownItem>())
            .Single(b => b.DropDown.Items.OfType<ToolStripControlHost>().Any(h => h.Control == control));

        static void CloseDropDown(Control control) => Button(control).HideDropDown();

        /// <summary>
        /// Looks up a non-public instance method by name on the control's runtime type and calls it
        /// with one argument. This is how clicks reach the buttons and palettes inside drop-downs.
        /// </summary>
        static void Invoke(Control c, string method, object arg) =>
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new[] { arg });

        // Draws a line across at the given height; the new line is selected.
        static PictureItem Line(DesignerForm form, int y)
        {
            Tool("Line");
            // Two clicks from x=20 to x=120 and a right click on the last point make a two-point
            // line.
            Click(form, 20, y);
            Click(form, 120, y);
            Mouse(form, "Down", MouseButtons.Right, 120, y);
            Mouse(form, "Up", MouseButtons.Right, 120, y);
            return form.AssemblyPanel.State.SelectedItems.Single();
        }

        [Theory]
        [InlineData("Tool.Picture.Style.LineWidth", "Width", "Width", "5")]
        [InlineData("Tool.Picture.Style.LineStyle", "DashStyle", "Style", "Dash")]
        [InlineData("Tool.Picture.Style.LineStart", "StartCap", "StartCap", "Flat")]
        [InlineData("Tool.Picture.Style.LineEnd", "EndCap", "EndCap", "Flat")]
        public void APenChoiceInItsDropDownChangesTheSelectedLineByACommandAndIsTheDefaultForTheNext(string key, string penProperty, string attribute, string value)
        {
            var form = Designer.NewPicture();
            var drawing = DesignState.Instance.Default.Drawing;
            // These four pen defaults are shared by every later drawing, so they are saved here
            // and written back in finally.
            var before = new object[] { drawing.PenWidth, drawing.DashStyle, drawing.StartCap, drawing.EndCap };
            Designer.Click("Tool.Picture.ModeDrawing");
            try
            {
                // The item keeps its pen as a SolidPenAttribute, whose property names differ in
                // part from Pen's. The test data pairs them, for example Pen.DashStyle with the
                // attribute's Style.
                string Value(PictureItem i) => typeof(SolidPenAttribute).GetProperty(attribute).GetValue(i.Graphic[0].Pen).ToString();
                var first = Line(form, 20);
                var old = Value(first);
                // The chosen value must differ from the line's current one, or the asserts below
                // could not show a change.
                Assert.NotEqual(value, old);
                var control = DropDown<Control>(key);
                // The drop-down's buttons carry a Pen in their Tag, and the button clicked is the
                // first one whose pen property prints as the test value.
                Invoke(Descendants(control).OfType<ToolButton>().First(b => typeof(Pen).GetProperty(penProperty).GetValue(b.Tag).ToString() == value), "OnClick", System.EventArgs.Empty);
                CloseDropDown(control);
                Assert.Equal(value, Value(first));
                Designer.Click("Undo");
                // Undo restoring the old value shows the change was made through an undoable
                // command. Redo then reapplies it before the second line is drawn, and that line
                // at y=60 must take the value as the new default.
                Assert.Equal(old, Value(first));
                Designer.Click("Redo");
                Assert.Equal(value, Value(Line(form, 60)));
            }
            finally
            {
                drawing.PenWidth = (int)before[0];
                drawing.DashStyle = (System.Drawing.Drawing2D.DashStyle)before[1];
                drawing.StartCap = (System.Drawing.Drawing2D.LineCap)before[2];
                drawing.EndCap = (System.Drawing.Drawing2D.LineCap)before[3];
                Drop();
            }
        }

        /// <summary>
        /// Walks the control tree depth first, each control before its children. The starting
        /// control itself is not included.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));

        [Theory]
        [InlineData("Tool.Picture.Pen.Color", "PenColor", "Pen", "Color")]
        [InlineData("Tool.Picture.Color.Foreground", "ForeColor", "Brush", "Color")]
        [InlineData("Tool.Picture.Color.Background", "BackColor", "Brush", "BackColor")]
        public void AColourPickedInAPaletteRecoloursTheSelectionAndTheNextItem(string key, string colour, string attribute, string property)
        {
            var form = Designer.NewPicture();
            var drawing = DesignState.Instance.Default.Drawing;
            // Beside each default colour the drawing settings keep a field named after it with an
            // ID suffix. Both the colour and this ID are saved and written back in finally.
            var id = drawing.GetType().GetField(colour + "ID");
            var before = (Color)drawing.GetType().GetProperty(colour).GetValue(drawing);
            var beforeID = id.GetValue(drawing);
            Designer.Click("Tool.Picture.ModeDrawing");
            try
            {
                // Reads the colour from the item's Pen or Brush attribute (BackColor for the
                // background case) and compares it as ARGB, since Color equality also compares
                // names.
                int Value(PictureItem i)
                {
                    var a = i.Graphic[0].GetType().GetProperty(attribute).GetValue(i.Graphic[0]);
                    return ((Color)a.GetType().GetProperty(property).GetValue(a)).ToArgb();
                }
                Tool("Rectangle");
                Drag(form, 20, 30, 120, 90);
                var first = form.AssemblyPanel.State.SelectedItems.Single();
                var palette = DropDown<OfficeColorPaletteControl>(key);
                // The same point is sent as a move and then as a click, so the palette first marks
                // the cell under (40,60) and then takes it. The test expects teal there.
                var box = new MouseEventArgs(MouseButtons.Left, 1, 40, 60, 0);
                Invoke(palette, "OnMouseMove", box);
                Invoke(palette, "OnMouseClick", box);
                CloseDropDown(palette);
                // This assert guards the test itself: a default that was already teal would let
                // the later checks pass without any change.
                Assert.NotEqual(before.ToArgb(), Color.Teal.ToArgb());
                Assert.Equal(Color.Teal.ToArgb(), Value(first));
                if (colour == "ForeColor")
                    using (var shot = new Bitmap(1, 1))
                    {
                        // The canvas shows the new fill at once.
                        Application.DoEvents();
                        using (var g = Graphics.FromImage(shot))
                            g.CopyFromScreen(form.AssemblyPanel.PictureBox.PointToScreen(new Point(70, 60)), Point.Empty, shot.Size);
                        Assert.Equal(Color.Teal.ToArgb(), shot.GetPixel(0, 0).ToArgb());
                    }
                Tool("Ellipse");
                Drag(form, 150, 30, 200, 90);
                Assert.Equal(Color.Teal.ToArgb(), Value(form.AssemblyPanel.State.SelectedItems.Single()));
            }
            finally
            {
                id.SetValue(drawing, beforeID);
                drawing.GetType().GetProperty(colour).SetValue(drawing, before);
                Drop();
            }
        }

        [Fact]
        public void AFillPatternPickedInItsDropDownFillsTheSelectionAndTheNextItem()
        {
            var form = Designer.NewPicture();
            var drawing = DesignState.Instance.Default.Drawing;
            var before = drawing.BrushData;
            Designer.Click("Tool.Picture.ModeDrawing");
            try
            {
                // A cross hatch counts as the pattern only when the brush is not solid and has no
                // texture, so a solid or textured brush never matches.
                bool Crossed(BrushInfo b) => !b.Solid && b.Texture == BrushAttribute.Textures.None && b.Style == System.Drawing.Drawing2D.HatchStyle.Cross;
                Tool("Rectangle");
                Drag(form, 20, 30, 120, 90);
                var first = form.AssemblyPanel.State.SelectedItems.Single();
                Assert.False(Crossed(new BrushInfo(first.Graphic[0].Brush)));
                var control = DropDown<FillPatternControl>("Tool.Picture.Style.FillStyle");
                // The pattern buttons carry FillPatternControl.BrushData in their Tag, and the
                // first one whose brush is a cross hatch is clicked.
                Invoke(Descendants(control).OfType<ToolButton>().First(b => Crossed(((FillPatternControl.BrushData)b.Tag).Info)), "OnClick", System.EventArgs.Empty);
                CloseDropDown(control);
                Assert.True(Crossed(new BrushInfo(first.Graphic[0].Brush)));
                Tool("Ellipse");
                Drag(form, 150, 30, 200, 90);
                Assert.True(Crossed(new BrushInfo(form.AssemblyPanel.State.SelectedItems.Single().Graphic[0].Brush)));
            }
            finally
            {
                drawing.BrushData = before;
                Drop();
            }
        }

        [Fact]
        public void AGradientPickedInTheGradientDialogFillsTheSelectionAndBecomesTheDefault()
        {
            var form = Designer.NewPicture();
            // The gradient is created in the project's gradient portal so that the dialog's list
            // offers it by its name.
            var gradient = Designer.Host.PrjData.PortalReg.GetPortal<GradientPortal>().Create("Sunset7",
                new ExtendedColor(Color.Yellow, System.Guid.Empty), new ExtendedColor(Color.Red, System.Guid.Empty), GradientType.Linear, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            var before = DesignState.Instance.Default.Drawing.CGradient;
            Designer.Click("Tool.Picture.ModeDrawing");
            try
            {
                Tool("Rectangle");
                Drag(form, 20, 30, 120, 90);
                var item = form.AssemblyPanel.State.SelectedItems.Single();
                // The gradient dialog is matched as any Form with the caption Gradient. The
                // handler picks the list entry by name and presses the dialog's accept button.
                Answer<Form>(d =>
                {
                    var list = d.Controls.OfType<ListBox>().Single();
                    list.SelectedItem = list.Items.Cast<IColorGradient>().Single(g => g.Name == "Sunset7");
                    d.AcceptButton.PerformClick();
                }, "Gradient");
                Designer.Click("Tool.Picture.Color.Gradient");
                Assert.Equal(gradient.ID, item.Graphic[0].Gradient.GradientID);
                Assert.Equal(gradient.ID, DesignState.Instance.Default.Drawing.CGradient.ID);
                // The end colour is checked against the red the gradient was created with, so the
                // default holds that gradient's colours and not only its ID.
                Assert.Equal(Color.Red.ToArgb(), DesignState.Instance.Default.Drawing.CGradient.EndColor.ToArgb());
            }
            finally
            {
                DesignState.Instance.Default.Drawing.CGradient = before;
                Drop();
            }
        }

        // Types a text at the point; the new text is selected.
        static PictureItem Text(DesignerForm form, int x, int y)
        {
            Tool("Text");
            Click(form, x, y);
            return Type(form, "Hello");
        }

        // Types into the shown text box and ends with Enter; the text is selected.
        static PictureItem Type(DesignerForm form, string text)
        {
            // The in-place editor is the one visible TextBox hosted on the canvas. Single fails if
            // none is shown or if more than one is.
            var box = form.AssemblyPanel.PictureBox.Controls.OfType<TextBox>().Single(t => t.Visible);
            box.Text = text;
            // Enter is sent as a KeyUp, and that is the event this test relies on to end the
            // editing. The item this produces is selected.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
            Application.DoEvents();
            return form.AssemblyPanel.State.SelectedItems.Single();
        }

        [Theory]
        [InlineData("Bold", FontStyle.Bold)]
        [InlineData("Italic", FontStyle.Italic)]
        [InlineData("Underline", FontStyle.Underline)]
        [InlineData("CrossedOut", FontStyle.Strikeout)]
        public void AFontStyleToolChangesTheSelectedTextAndIsTheDefaultForTheNext(string tool, FontStyle style)
        {
            var form = Designer.NewPicture();
            var before = DesignState.Instance.Default.Drawing.TextFont;
            Designer.Click("Tool.Picture.ModeDrawing");
            try
            {
                FontStyle Style(PictureItem i) => ((GALVONIX.GraphicEngine.TextItem)i.Graphic[0]).Font.SolidFont.Style;
                var first = Text(form, 40, 50);
                // The first text starts Regular, so the style after the tool click comes only from
                // that click.
                Assert.Equal(FontStyle.Regular, Style(first));
                Designer.Click("Tool.Picture.Font." + tool);
                Assert.Equal(style, Style(first));
                Assert.Equal(style, Style(Text(form, 40, 150)));
                // The second click switches the style off again in the shared defaults; the
                // finally block also puts back the whole font.
                Designer.Click("Tool.Picture.Font." + tool);
            }
            finally
            {
                DesignState.Instance.Default.Drawing.TextFont = before;
                Drop();
            }
        }

        /// <summary>
        /// The host's combos are found as ToolStripComboBox items by Name among all tool strips of
        /// the frame. Single requires exactly one match.
        /// </summary>
        static ToolStripComboBox Combo(string key) => Descendants(Designer.Frame).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripComboBox>()).Single(c => c.Name == key);

        [Fact]
        public void AFontFamilyAndSizeChosenInTheHostCombosChangeTheSelectedTextAndTheNext()
        {
            var form = Designer.NewPicture();
            var before = DesignState.Instance.Default.Drawing.TextFont;
            Designer.Click("Tool.Picture.ModeDrawing");
            try
            {
                Font Font(PictureItem i) => ((GALVONIX.GraphicEngine.TextItem)i.Graphic[0]).Font.SolidFont;
                var text = Text(form, 40, 50);
                var family = Combo("Tool.Picture.Font.Family");
                // The family chosen is the last one in the list that differs from the text's
                // current family, so setting it must change the font.
                var name = family.Items.Cast<string>().Last(n => n != Font(text).FontFamily.Name);
                family.SelectedItem = name;
                Application.DoEvents();
                Assert.Equal(name, Font(text).FontFamily.Name);
                var size = Combo("Tool.Picture.Font.Size");
                ((ComboBoxTool)Frame.ToolbarManager.GetTool("Tool.Picture.Font.Size")).PerformDropdown();
                // The size is checked against the stored default font size rather than 36. The
                // test requires only that the chosen entry changes the default and that the text
                // takes that same size.
                size.SelectedItem = "36";
                Application.DoEvents();
                var world = DesignState.Instance.Default.Drawing.TextFont.Size;
                Assert.NotEqual(before.Size, world);
                Assert.Equal(world, Font(text).Size);
                // A text typed after the changes must take both the new family and the new size as
                // its defaults.
                var next = Font(Text(form, 40, 150));
                Assert.Equal(new object[] { name, world }, new object[] { next.FontFamily.Name, next.Size });
            }
            finally
            {
                DesignState.Instance.Default.Drawing.TextFont = before;
                Drop();
            }
        }

        // The centre of a handle of the selection band (4 bottom right, 8 rotate), where the last paint put it.
        static Point Handle(DesignerForm form, int index)
        {
            // Refresh forces a paint, because the band holds the handle positions that the last
            // paint laid out.
            form.AssemblyPanel.PictureBox.Refresh();
            Application.DoEvents();
            // Reads the state handler's private selection band, then the band's indexer (Item) at
            // the given index and that track's Center. The centre is rounded to whole pixels for
            // the mouse events.
            var band = Field<object>(form.AssemblyPanel.StateHandler, "_SelectionBand");
            var track = band.GetType().GetProperty("Item").GetValue(band, new object[] { index });
            return Point.Round((PointF)track.GetType().GetProperty("Center").GetValue(track));
        }

        static void Key(DesignerForm form, Keys k)
        {
            // The key goes to the assembly panel itself, not to the canvas, as a KeyDown followed
            // by a KeyUp.
            foreach (var ev in new[] { "OnKeyDown", "OnKeyUp" })
                typeof(Control).GetMethod(ev, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.AssemblyPanel, new object[] { new KeyEventArgs(k) });
            Application.DoEvents();
        }

        [Fact]
        public void ADrawnItemIsMovedSizedScaledAndRotatedByTheMouseInDrawMode()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool("Rectangle");
            Drag(form, 20, 30, 120, 90);
            var item = form.AssemblyPanel.State.SelectedItems.Single();
            var h = Handle(form, 4);
            void ClickInPlace(Point at)
            {
                var before = item.Bounds;
                Mouse(form, "Move", MouseButtons.None, at.X, at.Y);
                Mouse(form, "Down", MouseButtons.Left, at.X, at.Y);
                Mouse(form, "Up", MouseButtons.Left, at.X, at.Y);   // a click on the selection or a handle leaves it in place,
                Designer.Click("Undo");                     // also once undone and redone
                Designer.Click("Redo");
                Assert.Equal(before, item.Bounds);
            }
            ClickInPlace(new Point(70, 60));
            ClickInPlace(h);
            Assert.Equal(new Rectangle(20, 30, 100, 60), item.Bounds);
            // Dragging from the centre (70,60) by (20,20) moves the rectangle's origin from
            // (20,30) to (40,50).
            Drag(form, 70, 60, 90, 80);
            Assert.Equal(new Point(40, 50), item.Origin);
            h = Handle(form, 4);
            Drag(form, h.X, h.Y, h.X + 16, h.Y + 16);       // in draw mode the corner handle sizes the drawing
            // Dragging the corner by 16 resizes the drawing itself, so its border grows from 100
            // by 60 to 116 by 76.
            Assert.Equal(new Size(116, 76), item.Graphic.Border.Size);
            Key(form, Keys.S);                              // S switches the handles to scaling
            h = Handle(form, 4);
            ClickInPlace(h);                                // also a scaling handle
            Drag(form, h.X, h.Y, h.X + 19, h.Y + 19);
            // Scaling by 19 from the 116 by 76 box gives 135 by 95 at (40,50). The graphic's
            // border keeps 116 by 76, so scaling changes only the item's bounds.
            Assert.Equal(new Rectangle(40, 50, 135, 95), item.Bounds);
            Assert.Equal(new Size(116, 76), item.Graphic.Border.Size);
            // A second S switches the handles back from scaling before the rotate handle is
            // dragged.
            Key(form, Keys.S);
            h = Handle(form, 8);
            Drag(form, h.X, h.Y, h.X + 60, h.Y + 36);       // the rotate handle above the top middle
            Assert.NotEqual(0f, item.Rotation);
            Designer.Click("Undo");
            // Undo taking the rotation back to 0 shows the rotation was made through an undoable
            // command.
            Assert.Equal(0f, item.Rotation);
            Drop();
        }
    }
}
