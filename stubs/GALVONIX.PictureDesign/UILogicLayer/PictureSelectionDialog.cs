// Stand-in for the studio's picture selection dialog ("PictureSelection"): lists the stored pictures or classes and hands back the chosen ones.
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
namespace GALVONIX.PictureDesign.UILogicLayer.Dialogs
{
    public class PictureSelectionDialogWrapper : GALVONIXSelectionDialogWrapper
    {
        public PictureSelectionDialogWrapper(IProjectData projectData) : base("PictureSelection")
        {
            Init(projectData);
        }
        protected override GALVONIXDialogRegisterBase DoCreateDialog() => new PictureSelectionDialog(this);
    }
    public class PictureSelectionDialog : GALVONIXSelectionDialog
    {
        private readonly ListView _List = new ListView { Name = "listPictures", Dock = DockStyle.Fill, View = View.List, HideSelection = false };
        public PictureSelectionDialog(PictureSelectionDialogWrapper wrapper) : base(wrapper)
        {
            IProjectData data = FromLibrary ? GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData ?? wrapper.ProjectData : wrapper.ProjectData;
            PictureViewPortalBase portal = wrapper.TypeMode ? (PictureViewPortalBase)data.PortalReg.GetPortal<TypePortal>() : data.PortalReg.GetPortal<InstancePortal>();
            _List.MultiSelect = wrapper.Filter?.IsMultiSelectAllowed == true;
            foreach (IPictureView view in portal.GetIDs().Select(id => portal.Get(id)).Where(v => v != null && !((PropertyOwnerBase)v).IsDefault).OrderBy(v => v.Name))
                _List.Items.Add(new ListViewItem(view.Name) { Tag = view }).Selected = wrapper.Selection.RefObjects.Any(r => r.ID == view.ID);
            _SplitterVertikal.Panel1Collapsed = true;
            _SplitterVertikal.Panel2.Controls.Add(_List);
        }
        protected override void DoBtnOk_Click()
        {
            _SelectionWrapper.Selection.RefObjects = _List.SelectedItems.Cast<ListViewItem>().Select(i => ((IPictureView)i.Tag).GetReferenceObject()).ToList();
            DialogResult = _MyDialogResult = DialogResult.OK;
        }
    }
}
