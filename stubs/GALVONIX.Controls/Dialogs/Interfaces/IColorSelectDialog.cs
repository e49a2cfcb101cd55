// Stand-in for the studio's colour selection dialog: its contract and a plain dialog where a colour is picked by name or typed as #RRGGBB.
using System;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.ProjectData.BusinessObjects.Colors;

namespace GALVONIX.Controls.Dialogs.Interfaces
{
    public interface IColorSelectDialog
    {
        ExtendedColor SelectedColor { get; set; }
        Color SelectedColorValue { get; set; }
        DialogResult ShowDialog();
    }

    public class ColorSelectDialog : IColorSelectDialog, GALVONIX.Common.BusinessObjects.Dialog.IDialogWrapper
    {
        public string DbKey => "ColorSelectDialog";

        public ExtendedColor SelectedColor { get; set; }

        public Color SelectedColorValue
        {
            get { return SelectedColor?.Color ?? Color.Empty; }
            set { SelectedColor = new ExtendedColor(value, SelectedColor?.GroupID ?? Guid.Empty); }
        }

        // A colour is chosen by its name or typed as #RRGGBB.
        public DialogResult ShowDialog()
        {
            using (var form = new Form { Text = "Colour", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(240, 60), MinimizeBox = false, MaximizeBox = false })
            {
                var colour = new ComboBox { Dock = DockStyle.Top, Text = ColorTranslator.ToHtml(SelectedColorValue) };
                colour.Items.AddRange(Enum.GetNames(typeof(KnownColor)));
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.AddRange(new Control[] { ok, colour });
                form.AcceptButton = ok;
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                    SelectedColorValue = ColorTranslator.FromHtml(colour.Text);
                return result;
            }
        }
    }
}
