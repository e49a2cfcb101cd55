using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.FramePluginLibrary;
using GALVONIX.GraphicEngine;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    public class Issue23Tests
    {
        // Answers the next modal dialog of type T with the given title once it shows, as the user would.
        static void Answer<T>(System.Action<T> act, string text = null) where T : Form
        {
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

        static void Click(DesignerForm form, int x, int y)
        {
            foreach (var ev in new[] { "Move", "Down", "Up" })
                Designer.Mouse(form, ev, ev == "Move" ? MouseButtons.None : MouseButtons.Left, x, y);
        }

        [Fact]
        public void AnImageFileAddedInTheBitmapDialogIsListedAndPlacedByThePictureTool()
        {
            var form = Designer.NewPicture();
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Added23.png");
            using (var bmp = new Bitmap(24, 16))
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Picture");
            Answer<BitmapSelectionDialog>(d =>
            {
                // The user types the file's path into the open-file dialog's name box and opens it.
                Answer<Form>(f =>
                {
                    f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    f.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }, "Open");
                d.Controls.Find("btnAdd", true).OfType<Button>().Single().PerformClick();
                d.Controls.Find("listBitmaps", true).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "Added23").Selected = true;
                d.AcceptButton.PerformClick();
            });
            Click(form, 30, 40);
            System.IO.File.Delete(file);
            var item = Assert.Single(form.AssemblyPanel.State.Picture.Items);
            Assert.Equal(new Rectangle(30, 40, 24, 16), item.Bounds);
            var bitmap = Designer.Host.PrjData.PortalReg.GetPortal<BitmapPortal>().GetAll().OfType<IBitmap>().Single(b => b.Name == "Added23");
            Assert.Equal(bitmap.ID, Assert.IsType<BitmapItem>(item.Graphic[0]).ID);
            // Leaves draw mode dropping the drawing.
            Answer<GALVONIXMessageBox>(b => b.Controls[0].Controls[2].Controls.OfType<Button>().ElementAt(1).PerformClick());
            Designer.Click("Tool.Picture.ModeDrawing");
        }
    }
}
