using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using GALVONIX.DesignerView.Plugin;
using Xunit;

namespace GALVONIX.Designer.Tests
{
    // Print and print preview through the default printer, the CUPS-PDF queue that README and CI set up.
    public class PrintTests
    {
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        // Closes the page setup dialog with its OK button as a user does.
        static void Ok(Form d) => All(d).OfType<Button>().Single(b => b.Text == "OK").PerformClick();

        // A picture holding a drawn rectangle; a click on its empty canvas focuses it, which enables the print tools.
        static DesignerForm PictureToPrint()
        {
            var form = LayersAndUndoTests.PictureWithRectangle();
            Designer.Frame.Activate();
            Designer.Mouse(form, "Down", MouseButtons.Left, 600, 500);
            Designer.Mouse(form, "Up", MouseButtons.Left, 600, 500);
            return form;
        }

        [Fact]
        public void PrintWritesThePictureAsAOnePagePdf()
        {
            PictureToPrint();
            // cups-pdf writes each printout into the PDF folder of the printing user.
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            var before = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
            Assert.Equal("Page Setup", Assert.Single(ViewModesAndBitmapsTests.WithDialogs(() => Designer.Click("Tool.Common.Print"), Ok)).Text);
            string pdf = null;
            for (var end = DateTime.Now.AddSeconds(60); pdf == null && DateTime.Now < end; Thread.Sleep(200))
                pdf = Directory.Exists(dir) ? Directory.GetFiles(dir).Except(before).Select(File.ReadAllText).FirstOrDefault(t => t.TrimEnd().EndsWith("%%EOF")) : null;
            Assert.NotNull(pdf);
            Assert.Single(Regex.Matches(pdf, @"/Type\s*/Page\b"));
        }

        [Fact]
        public void PreviewShowsThePictureWithItsItemOnThePage()
        {
            var picture = PictureToPrint().AssemblyPanel.Picture;
            Bitmap page = null;
            var dialogs = ViewModesAndBitmapsTests.WithDialogs(() => Designer.Click("Tool.Common.PrintPreview"), d =>
            {
                var view = All(d).OfType<PrintPreviewControl>().SingleOrDefault();
                if (view == null) { Ok(d); return; }
                page = new Bitmap(view.Width, view.Height);
                view.DrawToBitmap(page, new Rectangle(Point.Empty, view.Size));
                d.Close();
            });
            Assert.Equal(2, dialogs.Count);
            var pixels = Enumerable.Range(0, page.Width).SelectMany(x => Enumerable.Range(0, page.Height).Select(y => new Point(x, y))).ToList();
            // The picture's back colour shows where and how large the picture lies on the page; rows with only a
            // few such pixels are the smoothed edges of the title's letters.
            var back = pixels.Where(p => page.GetPixel(p.X, p.Y).ToArgb() == picture.BackColor.ToArgb())
                .GroupBy(p => p.Y).Where(row => row.Count() > page.Width / 8).SelectMany(row => row).ToList();
            int left = back.Min(p => p.X), top = back.Min(p => p.Y), right = back.Max(p => p.X);
            float scale = (right + 1 - left) / (float)picture.Size.Width;
            var item = picture.Items.Single().Bounds;
            var mid = page.GetPixel((int)(left + (item.X + item.Width / 2) * scale), (int)(top + (item.Y + item.Height / 2) * scale));
            Assert.Equal(Color.Black.ToArgb(), mid.ToArgb());
            // The picture lies in the middle of the white sheet: the scale leaves the margins as they are.
            var sheet = pixels.Where(p => page.GetPixel(p.X, p.Y).ToArgb() == Color.White.ToArgb()).ToList();
            Assert.InRange((left - sheet.Min(p => p.X)) - (sheet.Max(p => p.X) - right), -2, 2);
        }
    }
}
