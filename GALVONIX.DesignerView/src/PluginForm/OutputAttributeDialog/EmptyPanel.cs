/*
 * Used when there is nothing to show: AddTreeItems empties the grid and the node dictionary, the
 * other members do nothing, and GetID returns Guid.Empty for any selection.
 */
using System;
using System.Collections.Generic;
using GALVONIX.PictureDesign.UILogicLayer.Controls;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    class EmptyPanel : IItemUpdate
    {
        /// <summary>
        /// The grid argument is ignored; both constructors leave the object without state.
        /// </summary>
        public EmptyPanel(TreeAttributeGrid TreeView)
        {
        }

        public EmptyPanel()
        {
        }

        #region public method

        public void AddTreeItems(TreeAttributeGrid TreeView, GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel Panel,
            GALVONIX.Common.BusinessObjects.Language.Portal Language, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes)
        {
            TreeView.Clear();
            Nodes.Clear();
        }

        public void SelectPicture(TreeAttributeGrid TreeView, GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel Panel)
        {
        }

        public void Clear()
        {
        }

        public void CurrentSelection(List<Guid> IDs)
        {
        }

        public Guid GetID(Object Selected)
        {
            return Guid.Empty;
        } 
        #endregion
    }
}
