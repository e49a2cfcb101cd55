// Stand-in for the host's settings editor that picks an external application in a property grid.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace GALVONIX.Designer.Common.Config
{
    public class ApplicationUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dialog = new OpenFileDialog { Filter = "Applications (*.exe)|*.exe|All files (*.*)|*.*", FileName = value as string ?? string.Empty })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : value;
            }
        }
    }
}
