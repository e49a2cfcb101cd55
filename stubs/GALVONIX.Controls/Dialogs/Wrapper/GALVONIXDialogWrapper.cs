// Stand-in for the studio's registered dialog wrappers: kept in the dialog register under a key, they create, open and close their dialog on each show.
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs.Selection;
namespace GALVONIX.Controls.Dialogs.Wrapper
{
    public abstract class GALVONIXDialogWrapper : IDialogWrapper
    {
        protected GALVONIXDialogWrapper(string dbKey)
        {
            DbKey = dbKey;
        }
        public string DbKey { get; }
        public IProjectData ProjectData { get; private set; }
        public void Init(IProjectData projectData)
        {
            ProjectData = projectData;
        }
        public void UnInit()
        {
            ProjectData = null;
        }
        protected abstract GALVONIXDialogRegisterBase DoCreateDialog();
        protected virtual void BeforeShow(GALVONIXDialogRegisterBase dialog)
        {
        }
        public DialogResult ShowDialog() => ShowDialog(null);
        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (GALVONIXDialogRegisterBase dialog = DoCreateDialog())
            {
                BeforeShow(dialog);
                dialog.DoOpen();
                DialogResult result = dialog.ShowDialog(owner);
                dialog.DoClose();
                return result;
            }
        }
    }
    public abstract class GALVONIXSelectionDialogWrapper : GALVONIXDialogWrapper, ISelectionDialog
    {
        private bool _OKButtonEnabled = true;
        protected GALVONIXSelectionDialogWrapper(string dbKey) : base(dbKey)
        {
        }
        public Filter Filter { get; set; }
        public SelectionData Selection { get; private set; } = new SelectionData();
        public bool FromLibrary { get; set; }
        public string FooterText { get; set; }
        public bool TypeMode { get; private set; }
        public void SetMode(bool typeMode) => TypeMode = typeMode;
        public void SetOKButton(bool enabled) => _OKButtonEnabled = enabled;
        public void ResetSelection() => Selection = new SelectionData();
        public void ResetFilter() => Filter = null;
        protected override void BeforeShow(GALVONIXDialogRegisterBase dialog)
        {
            dialog.FooterText = FooterText;
            if (dialog is GALVONIXSelectionDialog selection)
                selection.OKButtonEnabled = _OKButtonEnabled;
        }
    }
}
