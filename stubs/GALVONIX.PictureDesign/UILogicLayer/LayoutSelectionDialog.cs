// Stand-in for the studio's layout variant selection dialog ("LayoutSelection"): lists the layout variants of a picture view and hands back the chosen ones.
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer;
using GALVONIX.PictureDesign.UILogicLayer.Interface;
namespace GALVONIX.PictureDesign.UILogicLayer.Dialogs
{
    public class LayoutSelectionDialogWrapper : GALVONIXSelectionDialogWrapper, ILayoutDialog
    {
        public LayoutSelectionDialogWrapper(IProjectData projectData) : base("LayoutSelection")
        {
            Init(projectData);
        }
        public IPictureView Parent { get; set; }
        protected override GALVONIXDialogRegisterBase DoCreateDialog() => new LayoutSelectionDialog(this);
    }
    public class LayoutSelectionDialog : GALVONIXSelectionDialog
    {
        private readonly ListView _List = new ListView { Name = "listLayouts", Dock = DockStyle.Fill, View = View.List, HideSelection = false };
        public LayoutSelectionDialog(LayoutSelectionDialogWrapper wrapper) : base(wrapper)
        {
            _List.MultiSelect = wrapper.Filter?.IsMultiSelectAllowed == true;
            if (wrapper.Parent is IPictureViewRootLayer view)
                foreach (ILayoutVariant variant in view.GetVariants())
                    _List.Items.Add(new ListViewItem(variant.Name) { Tag = variant });
            _SplitterVertikal.Panel1Collapsed = true;
            _SplitterVertikal.Panel2.Controls.Add(_List);
        }
        protected override void DoBtnOk_Click()
        {
            _SelectionWrapper.Selection.RefObjects = _List.SelectedItems.Cast<ListViewItem>().Select(i => ((ILayoutVariant)i.Tag).GetReferenceObject()).ToList();
            DialogResult = _MyDialogResult = DialogResult.OK;
        }
    }
}
