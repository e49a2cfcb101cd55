// Stand-in for the studio's bitmap selection dialog ("BitmapSelection"): lists the project's bitmaps, adds image files to them and hands back the chosen ones.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
namespace GALVONIX.Controls.Dialogs.Selection
{
    public class BitmapSelectionDialogWrapper : GALVONIXSelectionDialogWrapper, IBitampSelectionViewDialog
    {
        public BitmapSelectionDialogWrapper(IProjectData projectData) : base("BitmapSelection")
        {
            Init(projectData);
        }
        public List<Guid> DrawModeIDs { get; private set; } = new List<Guid>();
        public void SetBitmapIDsOfDrawMode(List<Guid> ids) => DrawModeIDs = ids;
        public void ResetBitmapIDsOfDrawMode() => DrawModeIDs = new List<Guid>();
        protected override GALVONIXDialogRegisterBase DoCreateDialog() => new BitmapSelectionDialog(this);
    }
    public class BitmapSelectionDialog : GALVONIXSelectionDialog
    {
        private readonly ListView _List = new ListView { Name = "listBitmaps", Dock = DockStyle.Fill, HideSelection = false, LargeImageList = new ImageList { ImageSize = new Size(48, 48) } };
        private readonly Button _BtnAdd = new Button { Name = "btnAdd", Text = "Add...", Anchor = AnchorStyles.Top | AnchorStyles.Left };
        private readonly BitmapPortal _Portal;
        public BitmapSelectionDialog(BitmapSelectionDialogWrapper wrapper) : base(wrapper)
        {
            _Portal = wrapper.ProjectData.PortalReg.GetPortal<BitmapPortal>();
            foreach (IBitmap bitmap in _Portal.GetAll().OfType<IBitmap>().Where(b => !b.IsDefault).OrderBy(b => b.Name))
                List(bitmap).Selected = wrapper.Selection.RefObjects.Any(r => r.ID == bitmap.ID);
            _SplitterVertikal.Panel1Collapsed = true;
            _SplitterVertikal.Panel2.Controls.Add(_List);
            _BtnAdd.SetBounds(4, 4, 90, 28);
            _Buttons.Controls.Add(_BtnAdd);
            _BtnAdd.Click += (s, e) => DoBtnAdd_Click();
        }
        private ListViewItem List(IBitmap bitmap)
        {
            _List.LargeImageList.Images.Add(bitmap.BitmapData ?? new Bitmap(1, 1));
            return _List.Items.Add(new ListViewItem(bitmap.Name, _List.LargeImageList.Images.Count - 1) { Tag = bitmap });
        }
        // Adds the chosen image file to the project's bitmaps, named after the file, and lists it.
        private void DoBtnAdd_Click()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.bmp;*.gif;*.jpg;*.jpeg;*.ico|All files|*.*", InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    List(_Portal.CreateBitmap(Image.FromStream(new MemoryStream(File.ReadAllBytes(dialog.FileName))), Path.GetFileNameWithoutExtension(dialog.FileName)));
        }
        protected override void DoBtnOk_Click()
        {
            _SelectionWrapper.Selection.RefObjects = _List.SelectedItems.Cast<ListViewItem>().Select(i => ((IBitmap)i.Tag).GetReferenceObject()).ToList();
            base.DoBtnOk_Click();
        }
    }
}
