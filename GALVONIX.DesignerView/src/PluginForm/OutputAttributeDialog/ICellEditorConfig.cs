/*
 * A cell editor contract that also exposes its GALVONIXCellConfig.
 */
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Base.Cell;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    interface ICellEditorConfig : IGTICellEditor 
    {
        GALVONIXCellConfig Config { get; }
    }
}
