// Stand-in for the studio's message box: a header, a message and one button (with an optional image) per choice.
using System.Drawing;
using System.Windows.Forms;

namespace GALVONIX.Controls.Dialogs
{
    public class GALVONIXMessageBox : Form
    {
        public int Result { get; set; } = -1;

        public GALVONIXMessageBox(string header, string footer, string[] buttons, Image[] images = null)
        {
            Text = header;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
            panel.Controls.Add(new Label { Text = header, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            panel.Controls.Add(new Label { Text = footer, AutoSize = true, MaximumSize = new Size(400, 0) });
            var row = new FlowLayoutPanel { AutoSize = true };
            for (int i = 0; i < (buttons?.Length ?? 0); i++)
            {
                int index = i;
                var button = new Button { Text = buttons[i], AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
                if (images != null && i < images.Length)
                    button.Image = images[i];
                button.Click += (s, e) => { Result = index; DialogResult = DialogResult.OK; };
                row.Controls.Add(button);
            }
            panel.Controls.Add(row);
            Controls.Add(panel);
        }

        public static int Show(string header, string footer, string button)
        {
            return Show(header, footer, new[] { button });
        }

        public static int Show(string header, string footer, string[] buttons, string caption = null)
        {
            using (var box = new GALVONIXMessageBox(header, footer, buttons) { Text = caption ?? header })
            {
                box.ShowDialog();
                return box.Result;
            }
        }
    }
}
