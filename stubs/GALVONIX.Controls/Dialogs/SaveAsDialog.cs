// Stand-in for the studio's save-as dialog: shows the old name and asks for a new one.
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs.Interfaces;

namespace GALVONIX.Controls.Dialogs
{
    public class SaveAsDialog : GALVONIXDialogBase, ISaveAsDialog
    {
        private readonly TextBox _OldName = new TextBox { ReadOnly = true, TabStop = false };
        private readonly TextBox _NewName = new TextBox();

        public SaveAsDialog() : this(350) { }

        public SaveAsDialog(int width)
        {
            Text = HeaderText = "Save as";
            ClientSize = new Size(width, 200);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var oldLabel = new Label { Text = "Old name:", AutoSize = true, Location = new Point(8, 11) };
            var newLabel = new Label { Text = "New name:", AutoSize = true, Location = new Point(8, 39) };
            Size box = box_Box.ClientSize;
            _OldName.SetBounds(90, 8, box.Width - 98, 22);
            _NewName.SetBounds(90, 36, box.Width - 98, 22);
            ok.SetBounds(box.Width - 192, box.Height - lbl_Footer.Height - 34, 90, 28);
            cancel.SetBounds(box.Width - 98, box.Height - lbl_Footer.Height - 34, 90, 28);
            _OldName.Anchor = _NewName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ok.Anchor = cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            box_Box.Controls.AddRange(new Control[] { oldLabel, _OldName, newLabel, _NewName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string OldName { get => _OldName.Text; set => _OldName.Text = value; }
        public string NewName { get => _NewName.Text; set => _NewName.Text = value; }
        public int TextBoxLimit { get => _NewName.MaxLength; set => _NewName.MaxLength = value; }
        public bool ExitOnly => false;
    }
}
