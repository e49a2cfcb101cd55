// Stand-in for the studio's bitmap selection dialog ("BitmapSelection"): lists the project's bitmaps and hands back the chosen ones.
using System;
using System.Collections.Generic;
using System.Drawing;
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
        public BitmapSelectionDialog(BitmapSelectionDialogWrapper wrapper) : base(wrapper)
        {
            foreach (IBitmap bitmap in wrapper.ProjectData.PortalReg.GetPortal<BitmapPortal>().GetAll().OfType<IBitmap>().Where(b => !b.IsDefault).OrderBy(b => b.Name))
            {
                _List.LargeImageList.Images.Add(bitmap.BitmapData ?? new Bitmap(1, 1));
                _List.Items.Add(new ListViewItem(bitmap.Name, _List.LargeImageList.Images.Count - 1) { Tag = bitmap }).Selected = wrapper.Selection.RefObjects.Any(r => r.ID == bitmap.ID);
            }
            _SplitterVertikal.Panel1Collapsed = true;
            _SplitterVertikal.Panel2.Controls.Add(_List);
        }
        protected override void DoBtnOk_Click()
        {
            _SelectionWrapper.Selection.RefObjects = _List.SelectedItems.Cast<ListViewItem>().Select(i => ((IBitmap)i.Tag).GetReferenceObject()).ToList();
            base.DoBtnOk_Click();
        }
    }
}
