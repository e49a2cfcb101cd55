/*
 * Checks that a PNG written to the temp folder can be added through the bitmap selection dialog,
 * chosen there, and placed by the picture draw tool with one click. Modal dialogs are answered by
 * callbacks passed to DrawToolsTests.Answer. The open-file dialog is answered inside the bitmap
 * dialog's callback, because it opens from that dialog. The placed item must have the image's 24 x
 * 16 size at the click point and refer to the stored bitmap by ID.
 */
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
    public class ImageFileTests
    {
        [Fact]
        public void AnImageFileAddedInTheBitmapDialogIsListedAndPlacedByThePictureTool()
        {
            var form = Designer.NewPicture();
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Added23.png");
            using (var bmp = new Bitmap(24, 16))
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            Designer.Click("Tool.Picture.ModeDrawing");
            ((PopupGalleryTool)Frame.ToolbarManager.GetTool("Tool.Picture.DrawTools")).PerformItemClick("Tool.Picture.DrawTools.Picture");
            DrawToolsTests.Answer<BitmapSelectionDialog>(d =>
            {
                // The user types the file's path into the open-file dialog's name box and opens it.
                DrawToolsTests.Answer<Form>(f =>
                {
                    // The name box is the only plain ComboBox, not a subclass, whose drop-down
                    // style allows typing. It gets the full path before Open is pressed.
                    f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    f.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }, "Open");
                d.Controls.Find("btnAdd", true).OfType<Button>().Single().PerformClick();
                // The list shows the file name without its extension, so Added23.png is listed as
                // Added23.
                d.Controls.Find("listBitmaps", true).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "Added23").Selected = true;
                d.AcceptButton.PerformClick();
            });
            SelectionAndArrangeTests.Click(form, 30, 40);
            System.IO.File.Delete(file);
            var item = Assert.Single(form.AssemblyPanel.State.Picture.Items);
            // The click point (30, 40) becomes the item's top-left corner, and the bitmap's pixel
            // size becomes its size.
            Assert.Equal(new Rectangle(30, 40, 24, 16), item.Bounds);
            var bitmap = Designer.Host.PrjData.PortalReg.GetPortal<BitmapPortal>().GetAll().OfType<IBitmap>().Single(b => b.Name == "Added23");
            Assert.Equal(bitmap.ID, Assert.IsType<BitmapItem>(item.Graphic[0]).ID);
            // Leaves draw mode dropping the drawing.
            DrawToolsTests.Answer<GALVONIXMessageBox>(b => b.Controls[0].Controls[2].Controls.OfType<Button>().ElementAt(1).PerformClick());
            // The answer to the message box, the second button inside its nested panels, is
            // registered before this click raises the box.
            Designer.Click("Tool.Picture.ModeDrawing");
        }
    }
}
