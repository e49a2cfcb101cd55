// Stand-in for the studio's save-as dialog contract.
using System.Windows.Forms;

namespace GALVONIX.Controls.Dialogs.Interfaces
{
    public interface ISaveAsDialog
    {
        string NewName { get; }
        bool ExitOnly { get; }
        DialogResult ShowDialog();
    }
}
