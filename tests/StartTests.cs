using System;
using System.Threading;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheExampleStartShowsAnEmptyPictureWithItsDefaultLayer()
        {
            Exception failure = null;
            ThreadExceptionEventHandler onError = (s, e) => failure = failure ?? e.Exception;
            Application.ThreadException += onError;
            var host = new HostComponent(new ProjectDataAccess());
            var page = new DesignerPage(host);
            var frame = (Form)host.Frame;
            try
            {
                Assert.True(page.Open());
                frame.Show();
                page.CreateNewForm(ePictures.StandardPicture);
                Application.DoEvents();
                Assert.Null(failure);

                DesignerForm form = Assert.Single(page.FormList);
                Assert.Same(frame, form.MdiParent);
                Assert.Same(form, page.MainForm);
                Assert.True(form.IsAssemblyPanelVisible);
                var picture = form.AssemblyPanel.Picture;
                Assert.Empty(picture.Items);
                Assert.Equal(picture.ItemName, form.Text);
                Assert.NotNull(page.SearchNode(picture.ItemName));
                var layer = Assert.Single(LayerManager.GetLayerData());
                Assert.Equal("Static", layer.Name);
                Assert.Equal(layer.LayerID, Assert.Single(page.LayerControl.Layers).LayerID);
            }
            finally
            {
                Application.ThreadException -= onError;
                if (!frame.IsDisposed)
                {
                    page.Close();
                    frame.Dispose();
                }
            }
        }
    }
}
