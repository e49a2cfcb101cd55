// Stand-in for the studio's picture dialog contracts: the type/instance attribute dialog as the register hands it out.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
namespace GALVONIX.Dialogs.PictureInterfaces
{
    public interface IDynamicPictureTypeInstDialog : IDialogWrapper
    {
        bool IsLibraryDialog { get; set; }
        Dictionary<IAttributeOwner, VisuItem> TypeAttributeOwners { get; }
        Dictionary<IAttributeOwner, VisuItem> InstanceAttributeOwners { get; }
        Rectangle SelectionBorder { get; }
        void InitTypeValues(DynamicGraphic dynGraph, IProjectData prjData);
        void InitInstanceValues(List<DynamicGraphic> dynamic, IProjectData prjData, Rectangle selectionBorder);
        void InitPictureTypeValues(DesignerModel.Picture picture, IProjectData prjData);
        void InitPictureInstValues(DesignerModel.Picture picture, IProjectData prjData);
        void ResetWrapper();
        DialogResult ShowDialog();
        DialogResult ShowDialog(IWin32Window owner);
    }
}
