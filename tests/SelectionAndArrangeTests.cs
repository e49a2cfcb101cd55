/*
 * Drives selection, moving, sizing, rotation, editing, arranging and mirroring of picture items
 * through simulated mouse and key input on a new picture. After each change it compares the live
 * item with its stored record and checks undo. Shape builds a symbol from rectangles, registers it
 * with SymbolManager and places a clone in the picture; Box is the one-rectangle case. Key and
 * ContextCommand call non-public handlers through reflection, and Handle reads the selection
 * band's private field after a repaint. Stored fetches an item's record from the project's
 * instance portal and returns null once the item is gone.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class SelectionAndArrangeTests
    {
        /// <summary>
        /// A hover move first, then press, move with the button down, release, and a final move.
        /// </summary>
        internal static void Drag(DesignerForm form, int x1, int y1, int x2, int y2)
        {
            Designer.Mouse(form, "Move", MouseButtons.None, x1, y1);
            Designer.Mouse(form, "Down", MouseButtons.Left, x1, y1);
            Designer.Mouse(form, "Move", MouseButtons.Left, x2, y2);
            Designer.Mouse(form, "Up", MouseButtons.Left, x2, y2);
            Designer.Mouse(form, "Move", MouseButtons.None, x2, y2);    // as Windows sends once the capture is released
        }

        /// <summary>
        /// Box(form, x, y, w, h) is a single w by h rectangle at the symbol's origin, placed at x,
        /// y.
        /// </summary>
        internal static PictureItem Box(DesignerForm form, int x, int y, int w, int h) => Shape(form, x, y, new Rectangle(0, 0, w, h));

        // A symbol drawn from rectangles, placed in the picture at x, y.
        static PictureItem Shape(DesignerForm form, int x, int y, params Rectangle[] parts)
        {
            var g = new VisuSymbolEx();
            foreach (var r in parts)
                g.Add(new RectangleItem(new SolidPenAttribute(), new BrushAttribute(), r.Location, r.Size));
            // Gets a unique name and a new ID; the graphic's rectangles are relative to the symbol
            // origin.
            var sym = StaticSymbol.CreateNew(SymbolManager.Instance.CreateUniqueName(), Guid.NewGuid(), Point.Empty);
            sym.Graphic = g;
            Assert.True(SymbolManager.Instance.AddItem(sym));
            // The registered symbol stays as the type, and only its clone goes into the picture,
            // at x, y.
            var s = sym.CreateClone();
            s.Origin = new Point(x, y);
            Assert.True(PictureManager.Instance.AddItem(form.AssemblyPanel.Picture, s));
            // Lets the messages queued by adding the item run before the test goes on.
            Application.DoEvents();
            return s;
        }

        /// <summary>
        /// The hover move comes first so the canvas sees the cursor at the point before the press.
        /// </summary>
        internal static void Click(DesignerForm form, int x, int y)
        {
            Designer.Mouse(form, "Move", MouseButtons.None, x, y);
            Designer.Mouse(form, "Down", MouseButtons.Left, x, y);
            Designer.Mouse(form, "Up", MouseButtons.Left, x, y);
        }

        [Fact]
        public void Select_ClickBandAndMarkAllSelect_ClickOnEmptyCanvasClears()
        {
            var form = Designer.NewPicture();
            var state = form.AssemblyPanel.State;
            var a = Box(form, 20, 20, 40, 30);
            var b = Box(form, 100, 80, 30, 30);
            var c = Box(form, 300, 300, 20, 20);
            Assert.All(form.AssemblyPanel.Picture.Items, i => Assert.NotNull(i.Connector));

            // (30,30) lies inside a, which spans 20..60 by 20..50.
            Click(form, 30, 30);
            Assert.Equal(new[] { a }, state.SelectedItems);
            // (250,200) hits no box: b ends at 130,110 and c starts at 300,300.
            Click(form, 250, 200);
            Assert.Empty(state.SelectedItems);
            // The band from 10,10 to 200,200 fully encloses a and b but not c.
            Drag(form, 10, 10, 200, 200);
            // Sorting by X makes the check independent of selection order.
            Assert.Equal(new[] { a, b }, state.SelectedItems.OrderBy(i => i.Origin.X));
            Click(form, 250, 200);
            // MarkAll reaches the form only while its canvas has focus.
            Designer.Frame.Activate();
            Assert.True(form.AssemblyPanel.Focus());
            Designer.Click("Tool.Common.MarkAll");
            Assert.Equal(3, state.SelectedItems.Length);
            Assert.Contains(c, state.SelectedItems);
        }

        static void Key(DesignerForm form, Keys k)
        {
            foreach (var ev in new[] { "OnKeyDown", "OnKeyUp" })
                typeof(Control).GetMethod(ev, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.AssemblyPanel, new object[] { new KeyEventArgs(k) });
            Application.DoEvents();
        }

        // The centre of a handle of the selection band (4 bottom right, 8 rotate), where the last paint put it.
        static Point Handle(DesignerForm form, int index)
        {
            // A synchronous repaint places the band's handles at the item's current bounds.
            form.AssemblyPanel.PictureBox.Refresh();
            Application.DoEvents();
            // The band is held in a private field of the state handler, reached by name.
            var band = form.AssemblyPanel.StateHandler.GetType().GetField("_SelectionBand", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.AssemblyPanel.StateHandler);
            // The indexer is read through its reflected Item property with the handle index.
            var track = band.GetType().GetProperty("Item", BindingFlags.Public | BindingFlags.Instance).GetValue(band, new object[] { index });
            return Point.Round((PointF)track.GetType().GetProperty("Center").GetValue(track));
        }

        static IPictureElement Stored(PictureItem item) => Designer.Host.PrjData.PortalReg.GetPortal<InstancePortal>().Get(item.ID);

        [Fact]
        public void Transform_DragKeysHandlesMoveSizeScaleRotate_StoredAndUndoable()
        {
            var form = Designer.NewPicture();
            // Box 40 by 32 at 96,96; the click at 110,110 selects it, and the drag moves it by
            // 40,24 to 136,120.
            var a = Box(form, 96, 96, 40, 32);
            Click(form, 110, 110);
            Drag(form, 110, 110, 150, 134);
            Assert.Equal(new Point(136, 120), a.Origin);
            Assert.Equal(a.Origin, Stored(a).Entry.Position);
            Key(form, Keys.Right);
            Assert.Equal(new Point(137, 120), a.Origin);     // one pixel while the grid does not snap
            // The first undo reverts the key step and the second reverts the drag.
            Designer.Click("Undo");
            Assert.Equal(new Point(136, 120), a.Origin);
            Designer.Click("Undo");
            Assert.Equal(new Point(96, 96), a.Origin);
            Assert.Equal(a.Origin, Stored(a).Entry.Position);

            var h = Handle(form, 4);
            Drag(form, h.X, h.Y, h.X + 16, h.Y + 16);     // the bottom right handle scales in montage mode
            // Dragging 16 px widens 40 to 56 and heightens 32 to 48, giving scales 56/40 = 1.4 and
            // 48/32 = 1.5.
            Assert.Equal(new PointF(1.4f, 1.5f), a.Scaling);
            Assert.Equal(a.Scaling, Stored(a).Entry.Scaling);
            Designer.Click("Undo");
            Assert.Equal(new PointF(1, 1), a.Scaling);
            Key(form, Keys.S);                  // S switches the handles to sizing
            h = Handle(form, 4);
            Drag(form, h.X, h.Y, h.X + 16, h.Y + 16);
            // The same 16 px drag now changes the size directly: 40+16 by 32+16.
            Assert.Equal(new Size(56, 48), a.ItemSize);
            // A second S switches the handles back to scaling.
            Key(form, Keys.S);

            h = Handle(form, 8);
            Drag(form, h.X, h.Y, h.X + 60, h.Y + 36);       // the rotate handle above the top middle
            Assert.NotEqual(0f, a.Rotation);
            Assert.Equal(a.Rotation, Stored(a).Entry.Rotation);
            Designer.Click("Undo");
            Assert.Equal(0f, a.Rotation);
        }

        // Common tools reach the form only while its canvas has the focus.
        static void Common(DesignerForm form, string key)
        {
            Designer.Frame.Activate();
            Assert.True(form.AssemblyPanel.Focus());
            // A short pause after focusing before the tool click.
            System.Threading.Thread.Sleep(250);
            Designer.Click("Tool.Common." + key);
        }

        // Opens the canvas context menu and clicks the entry of the command key if it is enabled.
        static bool ContextCommand(DesignerForm form, string key)
        {
            // The canvas context menu is a private field of the panel.
            var menu = (ContextMenuStrip)typeof(PictureAssemblyPanel).GetField("contextMenuStripItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.AssemblyPanel);
            // Running the Opening handler sets each entry's Enabled state without showing the
            // menu.
            typeof(PictureAssemblyPanel).GetMethod("contextMenuStripItems_Opening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.AssemblyPanel, new object[] { menu, new System.ComponentModel.CancelEventArgs() });
            // Flattens top entries and their drop-downs; Single throws unless exactly one entry
            // has the key as its Tag.
            var item = menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().Prepend(m)).Single(m => key.Equals(m.Tag));
            if (item.Enabled)
                item.PerformClick();
            Application.DoEvents();
            // Reports whether the entry was enabled, i.e. whether it was clicked.
            return item.Enabled;
        }

        [Fact]
        public void Edit_CopyPasteDuplicatePasteOffsetCutDelete_StoredUnderUniqueNames()
        {
            var form = Designer.NewPicture();
            var pic = form.AssemblyPanel.Picture;
            var a = Box(form, 40, 40, 40, 32);
            try
            {
                Click(form, 50, 50);
                Common(form, "Copy");
                Common(form, "Paste");              // with a selection: one grid step past it
                var p = pic.Items.Single(i => i != a);
                // The paste sits one grid step of 8 past the original at 40,40.
                Assert.Equal(new Point(48, 48), p.Origin);
                Click(form, 50, 44);                // the copy's top edge
                Common(form, "Duplicate");
                var d = pic.Items.Single(i => i != a && i != p);
                // Duplicate offsets the copy by a further 8,8.
                Assert.Equal(new Point(48, 48) + new Size(8, 8), d.Origin);
                // A click on empty canvas clears the selection, so PasteOffset uses the cursor.
                Click(form, 250, 250);
                Designer.Mouse(form, "Move", MouseButtons.None, 200, 160);
                Assert.True(ContextCommand(form, "PasteOffset"));    // at the cursor
                var o = pic.Items.Last();
                Assert.Equal(new Point(200, 160), o.Origin);
                // Four items, a, p, d and o, all carry distinct names that match their stored
                // names.
                Assert.Equal(4, pic.Items.Select(i => i.ItemName).Distinct().Count());
                Assert.All(pic.Items, i => Assert.Equal(i.ItemName, Stored(i).Name));

                // (210,170) lies inside o, which starts at 200,160.
                Click(form, 210, 170);
                Common(form, "Cut");
                Assert.DoesNotContain(o, pic.Items);
                Assert.Null(Stored(o));
                Click(form, 250, 250);
                // With nothing selected, pasting restores the cut item at its old origin.
                Common(form, "Paste");
                var back = pic.Items.Last();
                Assert.Equal(o.Origin, back.Origin);
                Assert.NotNull(Stored(back));
                Click(form, 210, 170);
                Common(form, "Delete");
                Assert.Equal(3, pic.Items.Length);
                Assert.Null(Stored(back));
            }
            finally
            {
                // Empties the toolbar's static clipboard even if an assertion fails, so nothing
                // copied here reaches other tests.
                typeof(DesignerForm).Assembly.GetType("GALVONIX.DesignerView.Plugin.DesignerFormToolbar.Clipboard").GetMethod("Clear").Invoke(null, null);
            }
        }

        [Fact]
        public void Arrange_AlignDistributeSameSizeAndLevels_Stored()
        {
            var form = Designer.NewPicture();
            var pic = form.AssemblyPanel.Picture;
            var a = Box(form, 16, 16, 40, 24);
            var b = Box(form, 96, 64, 20, 40);
            var c = Box(form, 200, 104, 30, 30);
            var all = new[] { a, b, c };
            // Re-selects all three before each tool, in the order a, b, c.
            void Arrange(string key) { form.AssemblyPanel.StateHandler.ChangeSelection(all); Designer.Click("Tool.Picture.Alignment." + key); }
            int[] X() => all.Select(i => i.Origin.X).ToArray();
            int[] Y() => all.Select(i => i.Origin.Y).ToArray();

            Arrange("Horizontal");
            // Distribute: span 16..230 less widths 90 leaves 124, two gaps of 62, so b.X = 56 + 62
            // = 118.
            Assert.Equal(new[] { 16, 118, 200 }, X());
            Arrange("Vertical");
            // Span 16..134 less heights 94 leaves two gaps of 12, so b.Y = 40 + 12 = 52.
            Assert.Equal(new[] { 16, 52, 104 }, Y());
            Arrange("Left");
            Assert.Equal(new[] { 16, 16, 16 }, X());
            Arrange("Right");
            // Right edges align to a's at 56: b at 56-20 = 36, c at 56-30 = 26.
            Assert.Equal(new[] { 16, 36, 26 }, X());
            Arrange("Middle");
            // Centres align to a's at 36: b at 36-10 = 26, c at 36-15 = 21.
            Assert.Equal(new[] { 16, 26, 21 }, X());
            Arrange("Top");
            Assert.Equal(new[] { 16, 16, 16 }, Y());
            Arrange("Bottom");
            // Bottoms align to the lowest, b's at 16+40 = 56: a at 56-24 = 32, c at 56-30 = 26.
            Assert.Equal(new[] { 32, 16, 26 }, Y());
            Assert.All(all, i => Assert.Equal(i.Origin, Stored(i).Entry.Position));
            Designer.Click("Undo");
            Assert.Equal(new[] { 16, 16, 16 }, Y());
            Arrange("SameWidth");
            // Every width becomes 40, a's width.
            Assert.Equal(new[] { 40, 40, 40 }, all.Select(i => i.ItemSize.Width));
            Arrange("SameHeight");
            Assert.All(all, i => Assert.Equal(new Size(40, 24), i.ItemSize));
            Designer.Click("Undo");
            // Two undos revert SameHeight and SameWidth before SameSize is tried.
            Designer.Click("Undo");
            Arrange("SameSize");
            Assert.All(all, i => Assert.Equal(new Size(40, 24), i.ItemSize));

            form.AssemblyPanel.StateHandler.SelectPictureItem(a);
            Designer.Click("Tool.Picture.Alignment.LevelUp");
            Assert.Equal(new[] { b, a, c }, pic.Items);
            // Ordering the stored entries by their index in their parent layer must give the same
            // b, a, c order as the picture's item list.
            Assert.Equal(new[] { b, a, c }.Select(i => Stored(i).Entry), all.Select(i => Stored(i).Entry).OrderBy(e => ((GALVONIX.PictureDesign.BusinessObjects.Layer.Layer)e.ParentBO).IndexOf(e)));
            Designer.Click("Tool.Picture.Alignment.OnTop");
            Assert.Equal(new[] { b, c, a }, pic.Items);
            Designer.Click("Tool.Picture.Alignment.LevelDown");
            Assert.Equal(new[] { b, a, c }, pic.Items);
            Designer.Click("Tool.Picture.Alignment.OnBottom");
            Assert.Equal(new[] { a, b, c }, pic.Items);
            Designer.Click("Undo");
            Assert.Equal(new[] { b, a, c }, pic.Items);
        }

        [Fact]
        public void SizeWiderThanThePicture_IsRefusedByTheControllersCheck()
        {
            var form = Designer.NewPicture();
            int w = form.AssemblyPanel.Picture.Size.Width;
            // The box sticks 16 px out on the left, and its right edge lies at w-24, inside the
            // picture.
            var a = Box(form, -16, 40, w - 8, 32);
            Click(form, 100, 50);
            Key(form, Keys.S);
            try
            {
                var h = Handle(form, 3);                    // middle right
                // Widening by 16 would give w+8, wider than the picture, so the size stays
                // unchanged.
                Drag(form, h.X, h.Y, h.X + 16, h.Y);
                Assert.Equal(new Size(w - 8, 32), a.ItemSize);
                h = Handle(form, 3);
                Drag(form, h.X, h.Y, h.X - 16, h.Y);
                // Narrowing by 16 is accepted and keeps the left edge, so only the width changes.
                Assert.Equal(new Size(w - 24, 32), a.ItemSize);
                Assert.Equal(new Point(-16, 40), a.Origin);
            }
            finally
            {
                // Switches the handles back to scaling even when an assertion fails.
                Key(form, Keys.S);
            }
        }

        [Fact]
        public void Mirror_OfferedInDrawModeOnly_FlipsTheSelectionUndoably()
        {
            var form = Designer.NewPicture();
            // An L shape: a 10 by 30 bar at the left and a 30 by 10 bar to its right along the
            // top.
            var a = Shape(form, 40, 40, new Rectangle(0, 0, 10, 30), new Rectangle(10, 0, 30, 10));
            var g = a.Graphic;
            // (42,50) hits the vertical bar.
            Click(form, 42, 50);
            var shown = new System.Collections.Generic.List<string>();
            // Every 100 ms, collects the texts shown in each modal form and clicks its Drop button
            // if there is one, otherwise closes it.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    // Gathers controls three levels deep: top controls, their children and
                    // grandchildren.
                    var texts = f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Prepend(c)).SelectMany(c => c.Controls.Cast<Control>().Prepend(c)).ToArray();
                    shown.AddRange(texts.Select(c => c.Text));
                    var drop = texts.OfType<Button>().FirstOrDefault(b => b.Text == "Drop");
                    if (drop != null) drop.PerformClick(); else f.Close();
                }
            };
            t.Start();
            try
            {
                // Outside draw mode the mirror entry is disabled, so nothing is clicked.
                Assert.False(ContextCommand(form, "VerticalItemMirror"));
                form.ToolBarWorkflow.CallHandler("VerticalItemMirror");     // reached anyway, it only tells the user to draw
                Assert.Contains(GALVONIX.Resources.Res.Text("DlgNoMirror"), shown);
                // Same proves the symbol's graphic was not replaced.
                Assert.Same(g, a.Graphic);

                Designer.Click("Tool.Picture.ModeDrawing");
                var parts = form.AssemblyPanel.State.DrawingPicture.Items;
                // The parts sit at the symbol origin plus their offsets: 40+0 and 40+10.
                Assert.Equal(new[] { new Point(40, 40), new Point(50, 40) }, parts.Select(p => p.Origin));
                Assert.True(ContextCommand(form, "VerticalItemMirror"));
                // Mirroring within the box 40..80: the bar 40..50 moves to 70..80, and the top bar
                // 50..80 moves to 40..70.
                Assert.Equal(new[] { new Point(70, 40), new Point(40, 40) }, parts.Select(p => p.Origin));
                Designer.Click("Undo");
                Assert.Equal(new[] { new Point(40, 40), new Point(50, 40) }, parts.Select(p => p.Origin));
                // Leaves draw mode, which the next line asserts.
                Designer.Click("Tool.Picture.ModeDrawing");
                Assert.False(form.AssemblyPanel.State.DrawMode);
            }
            finally
            {
                t.Dispose();
            }
        }
    }
}
