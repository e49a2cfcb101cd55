/*
 * Prepares the data for the dynamic picture type and instance dialog that DoCreateDialog builds
 * around this wrapper. Each Init method first initializes the base wrapper with the project data
 * and recreates both dictionaries. It then fills one of them with attribute owners mapped to their
 * graphic, or to null for a whole picture. ResetWrapper clears and drops both dictionaries and
 * then calls UnInit, so an Init call must come before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Wrapper;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.DesignerModel;
using Res=GALVONIX.Resources.Res;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.Common.BusinessObjects.Dialog;

namespace GALVONIX.DesignerView.CommonDialogs.Wrapper
{
    using Picture = GALVONIX.DesignerModel.Picture;
   /// <summary>
   /// Summary description for <see cref="DynamicPictureTypeInstanceDialogWrapper"/>.
   /// </summary>
   internal class DynamicPictureTypeInstanceDialogWrapper: GALVONIXDialogWrapper, IDynamicPictureTypeInstDialog
   {
      /// <summary>
      /// Type-level owners from a TypeConnector's BOType or from a picture's connected business
      /// object.
      /// </summary>
      private Dictionary<IAttributeOwner, VisuItem> _TypeAttributeOwners;
      private Dictionary<IAttributeOwner, VisuItem> _InstanceAttributeOwners;
      /// <summary>
      /// Set only by InitInstanceValues; the other Init methods keep the previous value.
      /// </summary>
      private Rectangle _SelectionBorder;

      /// <summary>
      /// Constructs a new <see cref="DynamicPictureTypeInstanceDialogWrapper"/>.
      /// </summary>
      public DynamicPictureTypeInstanceDialogWrapper():
         base("DynamicPictureTypeInstDialog")
      {
         IsLibraryDialog = false;
      }

      /// <summary>
      /// <see cref="GALVONIXDialogWrapper.DoCreateDialog"/>
      /// </summary>
      protected override GALVONIXDialogRegisterBase DoCreateDialog()
      {
         return new DynamicPictureTypeInstanceDialog(this);
      }

      /// <summary>
      /// The constructor, InitFields and ResetWrapper all set this to false, so it must be set
      /// after an Init call.
      /// </summary>
      public bool IsLibraryDialog { set ; get; }
     

      public Dictionary<IAttributeOwner, VisuItem> TypeAttributeOwners
      {
         get { return _TypeAttributeOwners; }
      }

      public Dictionary<IAttributeOwner, VisuItem> InstanceAttributeOwners
      {
         get { return _InstanceAttributeOwners; }
      }

      /// <summary>
      /// Returns the selected border
      /// </summary>
      public Rectangle SelectionBorder
      {
         get { return _SelectionBorder; }
      }

      public void ResetWrapper()
      {
         IsLibraryDialog = false;
         _TypeAttributeOwners.Clear();
         _TypeAttributeOwners = null;
         _InstanceAttributeOwners.Clear();
         _InstanceAttributeOwners = null;
         base.UnInit();
      }

      private void InitFields()
      {
         IsLibraryDialog = false;
         _TypeAttributeOwners = new Dictionary<IAttributeOwner,VisuItem>();
         _InstanceAttributeOwners = new Dictionary<IAttributeOwner,VisuItem>();
      }

      /// <summary>
      /// Dictionary.Add throws ArgumentNullException if the cast yields a null key.
      /// </summary>
      public new void InitTypeValues(DynamicGraphic dynGraph, IProjectData prjData)
      {
         base.Init(prjData);
         InitFields();
         TypeConnector connector = dynGraph.Connector as TypeConnector;
         _TypeAttributeOwners.Add(connector.BOType as IAttributeOwner, dynGraph);
      }

      /// <summary>
      /// Two graphics that map to the same element make Add throw ArgumentException.
      /// </summary>
      public void InitInstanceValues(List<DynamicGraphic> dynamic, IProjectData prjData ,Rectangle selectionBorder)
      {
         base.Init(prjData);
         InitFields();
         _SelectionBorder = selectionBorder;
         foreach (DynamicGraphic graph in dynamic)
         {
            IPictureItemConnector connector = graph.Connector as IPictureItemConnector;
            IPictureElement element = connector.Attribute as IPictureElement;
            _InstanceAttributeOwners.Add( element, graph);
         }
      }

      public void InitPictureTypeValues(Picture picture, IProjectData prjData)
      {
         base.Init(prjData);
         InitFields();
         PictureConnector connector = picture.Connector as PictureConnector;
        IAttributeOwner owner=connector.ConnectedBO as IAttributeOwner;
         // The value is null because the owner stands for the whole picture, not for one graphic.
         _TypeAttributeOwners.Add(owner, null);
      }

      public void InitPictureInstValues(Picture picture, IProjectData prjData)
      {
         base.Init(prjData);
         InitFields();
         PictureConnector connector = picture.Connector as PictureConnector;
         _InstanceAttributeOwners.Add(connector.ConnectedBO as IAttributeOwner, null);
      }
   }
}
