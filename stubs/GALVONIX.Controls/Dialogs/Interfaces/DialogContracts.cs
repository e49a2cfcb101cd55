// Stand-in for the studio's dialog contracts that the designer looks up in the dialog register: metadata, references, gradients and bitmap selection.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.MetaDaten;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
namespace GALVONIX.Controls.Dialogs.Interfaces
{
    public interface IMetaDatenDialog
    {
        IMetaDatenOwner MetaDatenOwner { get; set; }
        DialogResult ShowDialog();
    }
    public interface IReferenceDialog
    {
        IReferenceable ReferencableTarget { get; set; }
        void Show();
    }
    public interface IGradientSelectDialog
    {
        IColorGradient SelectedGradient { get; set; }
        bool UseFullGradient { get; set; }
        DialogResult ShowDialog(IWin32Window owner);
    }
    public interface IBitampSelectionViewDialog : ISelectionDialog
    {
        void SetBitmapIDsOfDrawMode(List<Guid> ids);
        void ResetBitmapIDsOfDrawMode();
    }
}
