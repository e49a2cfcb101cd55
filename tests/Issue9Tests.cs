using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.GraphicEngine;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class Issue9Tests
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

        static PictureItem Box(DesignerForm form, int x, int y, int w, int h)
        {
            var g = new VisuSymbolEx();
            g.Add(new RectangleItem(new SolidPenAttribute(), new BrushAttribute(), Point.Empty, new Size(w, h)));
            var sym = StaticSymbol.CreateNew(SymbolManager.Instance.CreateUniqueName(), Guid.NewGuid(), Point.Empty);
            sym.Graphic = g;
            Assert.True(SymbolManager.Instance.AddItem(sym));
            var s = sym.CreateClone();
            s.Origin = new Point(x, y);
            Assert.True(PictureManager.Instance.AddItem(form.AssemblyPanel.Picture, s));
            Application.DoEvents();
            return s;
        }

        static void Click(DesignerForm form, int x, int y)
        {
            Mouse(form, "Move", MouseButtons.None, x, y);
            Mouse(form, "Down", MouseButtons.Left, x, y);
            Mouse(form, "Up", MouseButtons.Left, x, y);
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

            Click(form, 30, 30);
            Assert.Equal(new[] { a }, state.SelectedItems);
            Click(form, 250, 200);
            Assert.Empty(state.SelectedItems);
            Drag(form, 10, 10, 200, 200);
            Assert.Equal(new[] { a, b }, state.SelectedItems.OrderBy(i => i.Origin.X));
            Click(form, 250, 200);
            Designer.Frame.Activate();
            Assert.True(form.AssemblyPanel.Focus());
            Designer.Click("Tool.Common.MarkAll");
            Assert.Equal(3, state.SelectedItems.Length);
            Assert.Contains(c, state.SelectedItems);
        }
    }
}
