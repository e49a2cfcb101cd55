// Stand-in for the studio's colour selection dialog: its contract and a plain implementation on the system colour dialog.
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

    public class ColorSelectDialog : IColorSelectDialog
    {
        public ExtendedColor SelectedColor { get; set; }

        public Color SelectedColorValue
        {
            get { return SelectedColor?.Color ?? Color.Empty; }
            set { SelectedColor = new ExtendedColor(value, SelectedColor?.GroupID ?? Guid.Empty); }
        }

        public DialogResult ShowDialog()
        {
            using (var dialog = new ColorDialog { Color = SelectedColorValue, FullOpen = true })
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                    SelectedColorValue = dialog.Color;
                return result;
            }
        }
    }
}
