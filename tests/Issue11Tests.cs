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
    public class Issue11Tests
    {
        static void Mouse(DesignerForm form, string ev, MouseButtons b, int x, int y)
        {
            typeof(Control).GetMethod("OnMouse" + ev, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form.AssemblyPanel.PictureBox, new object[] { new MouseEventArgs(b, 1, x, y, 0) });
            Application.DoEvents();
        }

        // The attribute grid's rows as "name=value" texts.
        static string[] Rows() => Designer.Page.AttributeControl.View.GridView.GridView.Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();

        [Fact]
        public void TheGridShowsThePictureThenTheSelectedItemWithItsValuesAndFollowsTheSelection()
        {
            var form = Designer.NewPicture();
            var picture = form.AssemblyPanel.Picture;
            Assert.Contains("Name=" + picture.ItemName, Rows());
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToArray())
                {
                    if (f is GALVONIXMessageBox m) m.Result = 0;
                    f.DialogResult = DialogResult.OK;
                }
            };
            t.Start();
            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Rectangle");
            Mouse(form, "Move", MouseButtons.None, 20, 30);
            Mouse(form, "Down", MouseButtons.Left, 20, 30);
            Mouse(form, "Move", MouseButtons.Left, 120, 90);
            Mouse(form, "Up", MouseButtons.Left, 120, 90);
            Designer.Click("Tool.Picture.ModeDrawing");
            t.Dispose();
            var item = Assert.Single(picture.Items);
            var stored = ((GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureItemConnector)item.Connector).Entry;
            Assert.Equal(item.ItemName, stored.ReferenceElement.Name);

            form.AssemblyPanel.StateHandler.ChangeSelection(new[] { item });
            Application.DoEvents();
            Assert.Equal(new[] { "Name=" + item.ItemName, "X=" + stored.X, "Y=" + stored.Y }, Rows().Where(r => r.StartsWith("Name=") || r.StartsWith("X=") || r.StartsWith("Y=")));

            form.AssemblyPanel.StateHandler.ChangeSelection(new GALVONIX.DesignerModel.PictureItem[0]);
            Application.DoEvents();
            Assert.Contains("Name=" + picture.ItemName, Rows());
            Assert.Null(Designer.Failure);
        }
    }
}
