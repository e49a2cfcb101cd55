/*
 * Starts the designer and checks what a fresh start leaves: no failure, one picture form inside
 * the frame with its assembly panel shown, and an empty picture whose name is the form's title and
 * is found in the page's tree.
 */
using System.Linq;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheExampleStartShowsAnEmptyPictureWithItsDefaultLayer()
        {
            Designer.Start();
            Assert.Null(Designer.Failure);

            DesignerForm form = Designer.Page.FormList.First();
            Assert.Same(Designer.Frame, form.MdiParent);
            Assert.True(form.IsAssemblyPanelVisible);
            var picture = form.AssemblyPanel.Picture;
            Assert.Empty(picture.Items);
            Assert.Equal(picture.ItemName, form.Text);
            Assert.NotNull(Designer.Page.SearchNode(picture.ItemName));
            var layer = Assert.Single(LayerManager.GetLayerData());
            Assert.Equal("Static", layer.Name);
            // Both the layer manager and the page's layer control hold a single layer with the
            // same ID, and Assert.Single fails on zero layers or on several.
            Assert.Equal(layer.LayerID, Assert.Single(Designer.Page.LayerControl.Layers).LayerID);
        }
    }
}
