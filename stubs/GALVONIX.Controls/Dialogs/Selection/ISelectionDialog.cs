// Stand-in for the studio's selection dialog contract: a filter, the selected references and the dialog itself.
using System.Collections.Generic;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Reference;

namespace GALVONIX.Controls.Dialogs.Selection
{
    public class Filter
    {
        public Filter() { }

        public Filter(bool isMultiSelectAllowed)
        {
            IsMultiSelectAllowed = isMultiSelectAllowed;
        }

        public bool IsMultiSelectAllowed { get; set; }
    }

    public class SelectionData
    {
        public List<ReferenceObject> RefObjects { get; set; } = new List<ReferenceObject>();
    }

    public interface ISelectionDialog
    {
        Filter Filter { get; set; }
        SelectionData Selection { get; }
        bool FromLibrary { get; set; }
        string FooterText { get; set; }
        void Init(IProjectData projectData);
        void SetMode(bool typeMode);
        void SetOKButton(bool enabled);
        void ResetSelection();
        void ResetFilter();
        DialogResult ShowDialog();
        DialogResult ShowDialog(IWin32Window owner);
    }
}
