/*
 * Tests rules of the project and library stores: Open class lists only classes, Save as copies a
 * picture's items as new stored instances, and adding a dynamic element type to the library
 * carries its colour with it. Dialogs are handled through ViewModesAndBitmapsTests.WithDialogs,
 * which takes the action that opens them and a handler for each dialog. Listed uses it to collect
 * the text of every ListView item in the dialog that a tool opens, then closes the dialog without
 * choosing anything. Types returns the element type portal of either project data or library data,
 * so the same lookup can read both stores.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.DesignerControler;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using Xunit;
using ElementTypes = GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal;

namespace GALVONIX.Designer.Tests
{
    // Rules of the picture and library stores that the picture and library jobs rest on.
    public class PictureStoreTests
    {
        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        /// <summary>
        /// Accepts either button name, or the caption OK, since the dialogs reached here differ.
        /// </summary>
        static void Ok(Form d) => All(d).OfType<Button>().First(b => b.Name == "buttonOK" || b.Name == "_BtnOk" || b.Text == "OK").PerformClick();
        static ElementTypes Types(IProjectData data) => data.PortalReg.GetPortal<ElementTypes>();

        static List<string> Listed(string tool)
        {
            var listed = new List<string>();
            // Items of all list views in the dialog are collected, and the dialog is then closed,
            // so nothing is opened.
            ViewModesAndBitmapsTests.WithDialogs(() => Designer.Click(tool), d => { listed.AddRange(All(d).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text)); d.Close(); });
            return listed;
        }

        // A picture's own type (made when the picture is first saved) is no class: 'Open class' lists only classes.
        [Fact]
        public void OpenClassListsTheClassesButNotThePicturesOwnTypes()
        {
            string picture = Designer.NewPicture().Text;
            Designer.Click("Tool.Picture.NewClass");
            string template = Designer.Page.MainForm.Text;
            var classes = Listed("Tool.Picture.OpenClass");
            Assert.Contains(template, classes);
            Assert.DoesNotContain(picture, classes);
            Assert.Contains(picture, Listed("Tool.Picture.OpenPicture"));
        }

        // Save as stores a copy with the picture's layers; its items are new instances, the original keeps its own.
        [Fact]
        public void SaveAsCarriesTheLayersWithNewInstances()
        {
            var form = ViewModesAndBitmapsTests.PictureWithText();
            var item = form.AssemblyPanel.Picture.Items.Single();
            // A six-character suffix taken from a new GUID gives a name that no earlier picture
            // has used.
            string name = "Copy" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            ViewModesAndBitmapsTests.WithDialogs(() => Designer.Click("Tool.Picture.SaveAsPicture"), d => { ((TextBox)d.Controls.Find("textBoxNewName", true).Single()).Text = name; Ok(d); });
            Assert.True(Designer.Page.ActivateFormInList(name));
            // The copy's window is looked up by name in the page's form list after activation.
            var copy = Designer.Page.FormList.Single(f => f.Text == name).AssemblyPanel.Picture.Items.Single();
            Assert.Equal(item.GetType(), copy.GetType());
            Assert.Equal(item.Origin, copy.Origin);
            Assert.NotEqual(item.ID, copy.ID);
            // Same proves the original still holds its own item object, not the copy's.
            Assert.Same(item, form.AssemblyPanel.Picture.Items.Single());
            var elements = Designer.Host.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal>();
            // Both the original and the copy have their own record in the element instance store.
            Assert.NotNull(elements.Get(item.ID));
            Assert.NotNull(elements.Get(copy.ID));
        }

        [Fact]
        public void ADynamicTypeAddedToTheLibraryTakesItsColoursAlong()
        {
            var form = Designer.NewPicture();
            Designer.Click("Tool.Picture.ModeMontage");
            // The ConstText tool opens a dialog, which is confirmed so the text field is placed.
            ViewModesAndBitmapsTests.WithDialogs(() => Designer.Click("Tool.Picture.Control.TextFields.ConstText"), Ok);
            var item = form.AssemblyPanel.Picture.Items.Single();
            ((IConstStringDisplay)Types(Designer.Host.PrjData).Get(item.TypeID)).Object.FontColor.Value = ColorPalette.Instance.CreateReferenceObject(Color.FromArgb(255, 1, 2, 3));
            // AddToLibrary acts on the selected item, so the new item is selected first.
            form.AssemblyPanel.StateHandler.SelectPictureItem(item);
            ViewModesAndBitmapsTests.WithDialogs(() => form.ToolBarWorkflow.CallHandler("AddToLibrary"), Ok);

            // The type is read back from the library data under the same TypeID as in the project.
            var colour = ((IConstStringDisplay)Types(Designer.Host.LibData).Get(item.TypeID)).Object.FontColor.Value.RealObject;
            Assert.Equal(Color.FromArgb(255, 1, 2, 3), ((ExtendedColor)colour).Color);
            // Same asserts that the library's colour store holds the very object that the type
            // references, not an equal copy.
            Assert.Same(colour, Designer.Host.LibData.PortalReg.GetPortal<ColorPortal>().GetColor(colour.ID));
            Assert.NotNull(LibraryManager.Instance.GetItemOrNull(item.TypeID));
        }
    }
}
