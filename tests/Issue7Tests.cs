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
using SymbolPortal = GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal;

namespace GALVONIX.Designer.Tests
{
    public class Issue7Tests
    {
        static void Mouse(DesignerForm form, string ev, MouseButtons b, int x, int y)
        {
            typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form.AssemblyPanel.PictureBox, new object[] { new MouseEventArgs(b, 1, x, y, 0) });
            Application.DoEvents();
        }

        static void Drag(DesignerForm form, int x1, int y1, int x2, int y2)
        {
            Mouse(form, "Move", MouseButtons.None, x1, y1);
            Mouse(form, "Down", MouseButtons.Left, x1, y1);
            Mouse(form, "Move", MouseButtons.Left, x2, y2);
            Mouse(form, "Up", MouseButtons.Left, x2, y2);
        }

        // Answers the next modal dialog of type T once it shows, as the user would.
        static void Answer<T>(System.Action<T> act) where T : Form
        {
            System.EventHandler h = null;
            h = (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                Application.Idle -= h;
                act(f);
            };
            Application.Idle += h;
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static void Tool(string item)
        {
            Designer.Failure = null;
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools." + item);
            Application.DoEvents();
            Assert.Null(Designer.Failure);
        }

        // Leaves draw mode dropping the drawing, so the next picture opens on a form in montage mode.
        static void Drop()
        {
            Answer<GALVONIXMessageBox>(b => b.Controls[0].Controls[2].Controls.OfType<Button>().ElementAt(1).PerformClick());
            Designer.Click("Tool.Picture.ModeDrawing");
        }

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
            Assert.Same(item, form.AssemblyPanel.State.SelectedItems.Single());
            Drop();
        }

        [Fact]
        public void ALineTakesAPointPerClickAndEndsOnARightClick()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool("Line");
            foreach (var p in new[] { new Point(10, 10), new Point(60, 10), new Point(60, 50) })
                Drag(form, p.X, p.Y, p.X, p.Y);
            Assert.Empty(form.AssemblyPanel.State.Picture.Items);
            Mouse(form, "Down", MouseButtons.Right, 60, 50);
            Mouse(form, "Up", MouseButtons.Right, 60, 50);
            var item = Assert.Single(form.AssemblyPanel.State.Picture.Items);
            Assert.Equal(new Rectangle(10, 10, 50, 40), item.Bounds);
            Assert.Equal(3, Assert.IsType<PolyLineItem>(item.Graphic[0]).PolyLine.Length);
            Drop();
        }

        [Fact]
        public void LeavingDrawModeSavesTheDrawingAsANamedSymbolPlacedInThePicture()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeDrawing");
            Tool("Rectangle");
            Drag(form, 20, 30, 120, 90);
            Answer<GALVONIXMessageBox>(b => b.Controls[0].Controls[2].Controls.OfType<Button>().First().PerformClick());
            Answer<SymbolSaveAsAndInsertDialog>(d => { d.NewName = "Drawn7"; Field<Button>(d, "buttonOK").PerformClick(); });
            Designer.Click("Tool.Picture.ModeDrawing");
            Assert.False(form.AssemblyPanel.State.DrawMode);
            Assert.False(Frame.ToolbarManager.GetToolCheckState("Tool.Picture.ModeDrawing"));
            var symbol = SymbolManager.Instance.GetItem("Drawn7");
            Assert.Equal("Drawn7", Designer.Host.PrjData.PortalReg.GetPortal<SymbolPortal>().Get(symbol.ID).Name);
            var item = Assert.Single(form.AssemblyPanel.Picture.Items);
            Assert.Equal(new Rectangle(20, 30, 100, 60), item.Bounds);
            Assert.Same(symbol.Graphic, item.Graphic);
        }
    }
}
