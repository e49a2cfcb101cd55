/*
 * Contract for filling a TreeAttributeGrid for a panel in a given Portal language, with nodes kept
 * by Guid. Implementations can also select the picture, clear, take the current selection as IDs
 * and map a selected object to its Guid.
 */
using System;
using System.Collections.Generic;

using GALVONIX.Common.BusinessObjects.Language;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.PictureDesign.UILogicLayer.Controls;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
	interface IItemUpdate
	{
        void AddTreeItems(TreeAttributeGrid TreeView, PictureAssemblyPanel Panel, 
            Portal Language, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes);
        void SelectPicture(TreeAttributeGrid TreeView, PictureAssemblyPanel Panel);
        void Clear ();
        void CurrentSelection(List<Guid> IDs);
        Guid GetID(object Selected);
	}
}
