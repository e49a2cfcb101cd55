// Stand-in for the studio's save-as dialog: shows the old name and asks for a new one.
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs.Interfaces;

namespace GALVONIX.Controls.Dialogs
{
    public class SaveAsDialog : Form, ISaveAsDialog
    {
        protected GroupBox box_Box = new GroupBox { Dock = DockStyle.Fill };
        protected Label lbl_Header = new Label { Text = "Save as", Dock = DockStyle.Top };
        private readonly TextBox _OldName = new TextBox { ReadOnly = true, Dock = DockStyle.Top };
        private readonly TextBox _NewName = new TextBox { Dock = DockStyle.Top };

        public SaveAsDialog() : this(350) { }

        public SaveAsDialog(int width)
        {
            Text = "Save as";
            ClientSize = new Size(width, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            box_Box.Controls.AddRange(new System.Windows.Forms.Control[] { _NewName, _OldName });
            Controls.AddRange(new System.Windows.Forms.Control[] { box_Box, lbl_Header, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string OldName { get => _OldName.Text; set => _OldName.Text = value; }
        public string NewName { get => _NewName.Text; set => _NewName.Text = value; }
        public int TextBoxLimit { get => _NewName.MaxLength; set => _NewName.MaxLength = value; }
        public bool ExitOnly => false;
    }
}
