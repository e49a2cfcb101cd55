// Stand-in for the studio's gradient dialog ("GradientDialog"): lists the project's colour gradients and hands back the chosen one.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
namespace GALVONIX.Controls.Dialogs
{
    public class GradientSelectDialog : IGradientSelectDialog, IDialogWrapper
    {
        private readonly IProjectData _ProjectData;
        public GradientSelectDialog(IProjectData projectData) => _ProjectData = projectData;
        public string DbKey => "GradientDialog";
        public IColorGradient SelectedGradient { get; set; }
        public bool UseFullGradient { get; set; }
        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var form = new Form { Text = "Gradient", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(240, 160), MinimizeBox = false, MaximizeBox = false })
            {
                var list = new ListBox { Name = "listGradients", Dock = DockStyle.Fill, DisplayMember = "Name" };
                list.Items.AddRange(_ProjectData.PortalReg.GetPortal<GradientPortal>().GetAll().OfType<IColorGradient>().Where(g => UseFullGradient || !g.IsDefault).ToArray());
                list.SelectedItem = SelectedGradient;
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.AddRange(new Control[] { list, ok });
                form.AcceptButton = ok;
                DialogResult result = form.ShowDialog(owner);
                if (result == DialogResult.OK && list.SelectedItem != null)
                    SelectedGradient = (IColorGradient)list.SelectedItem;
                return result;
            }
        }
    }
}
