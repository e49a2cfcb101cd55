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
    // Issue 8: elements placed by their tools, promotion of drawn items to dynamic elements.
    public class Issue8Tests
    {
        static readonly Point Drop = new Point(40, 50);

        // Presses the named button of the next modal dialog (the type dialog) once it shows.
        static void OnDialog(string button)
        {
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && !x.IsDisposed && x.Visible);
                if (f == null)
                    return;
                t.Dispose();
                ((Button)f.Controls.Find(button, true).Single()).PerformClick();
            };
            t.Start();
        }

        static DesignerView.Plugin.DesignerForm Montage()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            DesignState.Instance.Default.Drawing.Origin = Drop;
            return form;
        }

        // True when the picture's stored view holds an entry (in any layer) for the item.
        static bool Stored(GALVONIX.DesignerModel.Picture pic, PictureItem item) => Has(PictureManager.Instance.GetInstance(pic).InstanceElements, item.ID);
        static bool Has(StoreLayer layer, Guid id) => layer.Any(e => e.ReferenceElement?.ID == id || e is StoreLayer l && Has(l, id));

        [Theory]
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
            Designer.Click("Tool.Picture." + tool);

            var item = Assert.Single(pic.Items);
            Assert.IsType(kind, item);
            Assert.Equal(Drop, item.Origin);
            var type = DynamicTypeManager.Instance.GetItem(item.TypeID);
            Assert.Equal(type.ItemName, ((TypeConnector)type.Connector).BOType.Name);
            Assert.True(Stored(pic, item));
        }

        [Fact]
        public void CancellingTheTypeDialogDropsTheNewTypeAndPlacesNothing()
        {
            var form = Montage();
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
            Designer.Click("Tool.Picture.SysControl.DataGrid");
            Assert.False(((GALVONIX.FramePluginLibrary.FrameToolbarsManager)GALVONIX.FramePluginLibrary.Frame.ToolbarManager).GetTool("Tool.Picture.SysControl.DataGrid").SharedProps.Enabled);
            Assert.Empty(form.AssemblyPanel.Picture.Items);
        }

        // A drawn text as leaving draw mode leaves it: its graphic kept as a symbol, the text placed and selected.
        static StaticText DrawnText(DesignerView.Plugin.DesignerForm form, Point at)
        {
            var g = new VisuSymbolEx();
            g.Add(new GALVONIX.GraphicEngine.TextItem(new SolidFontAttribute("Arial", 12, FontStyle.Regular), new BrushAttribute(Color.Black), at, StringAlignment.Near, StringAlignment.Near) { Text = "Hi" });
            var sym = StaticSymbol.CreateNew("S" + Guid.NewGuid().ToString("N"), Guid.NewGuid(), Point.Empty);
            sym.Graphic = g;
            Assert.True(SymbolManager.Instance.AddItem(sym));
            var text = StaticText.CreateNew("T", Guid.NewGuid(), at);
            text.Graphic = g;
            Assert.True(PictureManager.Instance.AddItem(form.AssemblyPanel.Picture, text));
            form.AssemblyPanel.StateHandler.SelectPictureItem(text);
            return text;
        }

        // Clicks the canvas context menu entry that carries the command key.
        static void ContextCommand(DesignerView.Plugin.DesignerForm form, string key)
        {
            var menu = (ContextMenuStrip)typeof(PictureAssemblyPanel).GetField("contextMenuStripItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form.AssemblyPanel);
            menu.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().Prepend(m)).Single(m => key.Equals(m.Tag)).PerformClick();
            Application.DoEvents();
        }

        [Theory]
        [InlineData("DynamicText", typeof(DynamicText))]
        [InlineData("ConstantText", typeof(DynamicText))]
        [InlineData("DynamicNumericDigit", typeof(DynamicDigit))]
        [InlineData("DynamicBar", typeof(DynamicBar))]
        public void PromotingASelectedDrawnTextReplacesItByAStoredDynamicElement(string key, Type kind)
        {
            var form = Montage();
            var pic = form.AssemblyPanel.Picture;
            var text = DrawnText(form, new Point(30, 30));
            OnDialog("_BtnOk");
            ContextCommand(form, key);

            var item = Assert.Single(pic.Items);
            Assert.IsType(kind, item);
            Assert.Equal(text.Origin, item.Origin);
            Assert.NotNull(DynamicTypeManager.Instance.GetItem(item.TypeID));
            Assert.True(Stored(pic, item));
            Assert.False(Stored(pic, text));
        }
    }
}
