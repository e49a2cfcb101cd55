// Stand-in for the studio's metadata dialog ("MetaDatenDialog"): lists the owner's metadata as name/value rows and writes the edited rows back.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.MetaDaten;
namespace GALVONIX.Controls.Dialogs.Interfaces
{
    public class MetaDatenDialog : IMetaDatenDialog, IDialogWrapper
    {
        public string DbKey => "MetaDatenDialog";
        public IMetaDatenOwner MetaDatenOwner { get; set; }
        public DialogResult ShowDialog()
        {
            using (var form = new Form { Text = MetaDatenOwner?.Name, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 200), MinimizeBox = false, MaximizeBox = false })
            {
                var grid = new DataGridView { Name = "gridMetaDaten", Dock = DockStyle.Fill, ColumnCount = 2 };
                grid.Columns[0].HeaderText = "Name";
                grid.Columns[1].HeaderText = "Value";
                foreach (var entry in MetaDatenOwner.MetaDaten)
                    grid.Rows.Add(entry.Key, entry.Value);
                var ok = new Button { Name = "buttonOK", Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.AddRange(new Control[] { grid, ok });
                form.AcceptButton = ok;
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    MetaDatenOwner.MetaDaten.Clear();
                    foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Cells[0].Value != null))
                        MetaDatenOwner.MetaDaten[row.Cells[0].Value.ToString()] = row.Cells[1].Value?.ToString() ?? string.Empty;
                }
                return result;
            }
        }
    }
}
