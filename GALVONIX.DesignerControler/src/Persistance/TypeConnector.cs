/*
 * Keeps a designer picture element (the business object) and its on-screen dynamic graphic in step
 * in both directions. The constructor subscribes to change events on both objects, and Dispose
 * removes them. Changes on the business object are pushed to the graphic through TypePersist
 * setters and the manager. Name and template changes on the graphic are copied back to the
 * business object. Three shared flags (_BOSet, _UISet, _BOSizeSet) mark which side is currently
 * writing, so an update caused by the other side does not bounce back and loop.
 */
using System;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.DesignerModel.ItemEvents;
using GALVONIX.Library.UILogicLayer;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using log4net;
using PictureElement = GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.ButtonKey;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol;

namespace GALVONIX.DesignerControler.Persistance
{
   /// <summary>
   /// Pairs one IPictureElement with one DynamicGraphic for its whole lifetime, until Dispose
   /// detaches it.
   /// </summary>
   public class TypeConnector : IItemConnector
   {


      /// <summary>
      /// Its concrete runtime type must match _BOType.EnumType, because the update methods cast it
      /// by that value alone; a mismatch raises InvalidCastException.
      /// </summary>
      protected DynamicGraphic _UIType;
      protected IPictureElement _BOType;
      public IPictureElement BOType
      {
         get { return _BOType; }
      }

      

      /// <summary>
      /// Each handler is stored as a delegate once in the constructor, so SetHandler and
      /// RemoveHandler pass the same delegate objects to the add and remove calls.
      /// </summary>
      protected AttributeChangedID _UIBnd;
      protected PropertyChanged _BOAfterBnd;
      protected PropertyChanged _BOAfterNameBnd;
      protected PropertyBeforeChanged _BOBeforeBnd;
      /// <summary>
      /// Provides name lookup, renaming, item replacement and the symbol set used by the symbol and
      /// slide-in setters.
      /// </summary>
      protected DynamicTypeManager _Manager;
      /// <summary>
      /// True while a change from the business object is being applied.
      /// UIType_AfterAttributeChanged returns at once while it is set, so graphic changes caused by
      /// that work are not copied back.
      /// </summary>
      protected bool _BOSet;
      /// <summary>
      /// True while UpdateTextHeight writes new sizes into the business object. Every
      /// business-object handler returns early while it is set, so those writes do not start
      /// another update.
      /// </summary>
      protected bool _BOSizeSet;
      /// <summary>
      /// True while a graphic change is written into the business object. The business-object
      /// handlers ignore events raised by that write.
      /// </summary>
      protected bool _UISet;
      /// <summary>
      /// In preview mode, renames are not sent to the manager and duplicate names are not rejected.
      /// </summary>
      private bool _IsUsedforPreview;

      public TypeConnector(IPictureElement BOType,
                            DynamicGraphic UIType,
                            DynamicTypeManager Manager):
         this(BOType, UIType, Manager, false)         
      {
         
      }
      public TypeConnector(IPictureElement BOType,
                            DynamicGraphic UIType,
                            DynamicTypeManager Manager,
                            bool isUsedForPreview)
      {
         // Fields are assigned before SetHandler runs, because the handlers and SetHandler read
         // them.
         _IsUsedforPreview = isUsedForPreview;
         _Manager = Manager;
         _UIType = UIType;
         _BOType = BOType;
         _UIBnd = UIType_AfterAttributeChanged;
         _BOAfterBnd = BOType_AfterPropertyChanged;
         _BOAfterNameBnd = BOType_AfterPropertyNameChanged;
         _BOBeforeBnd = BOType_BeforePropertyChanged;
         
         // SetHandler is virtual and called here, so an override runs before any derived
         // constructor body. It can only rely on the fields set above.
         SetHandler();
      }
      protected virtual void SetHandler()
      {
         _UIType.Events.AddAfterAttributeChangedID(_UIBnd);
         _BOType.WhenDone+=_BOAfterBnd;
         _BOType.AfterPropertyChanged+=_BOAfterNameBnd;
         _BOType.BeforePropertyChanged += _BOBeforeBnd;
         // A reference-deletion event only triggers a refresh for picture areas and combo boxes;
         // see _BOType_AfterDeleteAllReferences.
         _BOType.AfterDeleteAllReferences += _BOType_AfterDeleteAllReferences;
      }

      
      protected virtual void RemoveHandler()
      {         
         // Unsubscribes from the same events SetHandler added, using the stored delegates. It must
         // run while _UIType and _BOType are still non-null, which is why Dispose calls it first.
         _BOType.BeforePropertyChanged -= _BOBeforeBnd;
         _BOType.WhenDone -= _BOAfterBnd;
         _BOType.AfterPropertyChanged -= _BOAfterNameBnd;
         _UIType.Events.SubAfterAttributeChangedID(_UIBnd);         
         _BOType.AfterDeleteAllReferences -= _BOType_AfterDeleteAllReferences;
      }
      

      /// <summary>
      /// Subscribed to WhenDone, not AfterPropertyChanged. It decides from the property id whether
      /// to rename the manager entry, ignore the change, recalculate text height, or rebuild the
      /// whole graphic.
      /// </summary>
      protected void BOType_AfterPropertyChanged(IPropertyOwner sender,
                                                  PropertyChangedEventArgs args)
      {
         // This is the guard that stops echoes: changes made by the graphic handler or by
         // text-height recalculation are not pushed back to the graphic.
         if (_UISet || _BOSizeSet) return;
         try
         {
            _BOSet = true;
            // The integer property id is read as eTypeProps, so all the checks below compare enum
            // values.
            PictureElement.eTypeProps change = (PictureElement.eTypeProps)args.Property;
            // In preview mode a Name change skips this branch. It goes through the range checks
            // below like any other property.
            if ((change == PictureElement.eTypeProps.Name) && !_IsUsedforPreview)
            {
               // A rename is only passed on when the manager knows the old name. The early return
               // skips the graphic rebuild, and the finally block still clears the flags.
               if (_Manager.HasItemWithName((string)args.OldValue))
               {
                  _Manager.DirectRenameItem( (string)args.OldValue, (string)args.NewValue);
                  return;
               }                  
            }
            else
            {
               // These range checks skip whole blocks of properties by comparing enum values, so
               // they depend on the declared order of eTypeProps. Any member placed between two
               // bounds is skipped as well.
               if (change >= PictureElement.eTypeProps.SelectMaxValue &&
                   change <= PictureElement.eTypeProps.SelectChangeAtAnyValue)
                  return;
               if (change >= PictureElement.eTypeProps.TouchMaxValue &&
                   change <= PictureElement.eTypeProps.TouchChangeAtAnyValue)
                  return;
               if (change >= PictureElement.eTypeProps.BarMaximumValue &&
                  change <= PictureElement.eTypeProps.BarUseThemePenInactiveColor)
                  return;
               if (change >= PictureElement.eTypeProps.ImageMaximumValue &&
                  change <= PictureElement.eTypeProps.ImageImageSameAsBackColor)
                  return;
               if (change >= PictureElement.eTypeProps.SlideInMaximumValue &&
                  change <= PictureElement.eTypeProps.SlideInDescActive)
                  return;
               if (change >= PictureElement.eTypeProps.ExtraCIPSyncRemoteDisplay_Center &&
                  change <= PictureElement.eTypeProps.ExtraCIPVideoAxVersion)
                  return;

               // The four text-display properties recalculate the text height. That path calls
               // UpdateVisuItem itself, so this method returns afterwards.
               if (isTextUpdate(change))
               {
                  UpdateTextHeight(change);
                  return;
               }

               // For property id 160 going from 0 to 1, _UISet is set before the rebuild.
               // Business-object events raised during UpdateVisuItem then return early; the
               // finally block clears the flag.
               if (160 == args.Property){
                  if ((int)args.OldValue == 0 && (int)args.NewValue == 1 )
                  {
                     _UISet = true;
                  }
               }
               UpdateVisuItem();
            }
         }
         finally
         {
            // Both flags are cleared whichever way the method exits, including the early returns
            // above.
            _BOSet = _UISet = false;
         }
      }
      /// <summary>
      /// Subscribed to AfterPropertyChanged. It only passes renames to the manager and never
      /// rebuilds the graphic; the full rebuild happens in the WhenDone handler.
      /// </summary>
      protected void BOType_AfterPropertyNameChanged(IPropertyOwner sender,
                                                  PropertyChangedEventArgs args)
      {
         if (_IsUsedforPreview) return;
         if (_UISet || _BOSizeSet) return;
         try
         {
            _BOSet = true;
            PictureElement.eTypeProps change = (PictureElement.eTypeProps)args.Property;
            // Renames only when the manager still has an item under the old name; otherwise
            // nothing happens.
            if (change == PictureElement.eTypeProps.Name &&
               _Manager.HasItemWithName((string)args.OldValue))               
               _Manager.DirectRenameItem((string)args.OldValue, (string)args.NewValue);
         }
         finally
         {
            _BOSet = _UISet = false;
         }

      }
      
      

      /// <summary>
      /// Lists the properties that change the rendered text size, which UpdateTextHeight must
      /// recalculate before redrawing.
      /// </summary>
      private bool isTextUpdate(PictureElement.eTypeProps typeProp)
      {
         switch (typeProp)
         {                            
            case PictureElement.eTypeProps.TextDisplayType:
            case PictureElement.eTypeProps.TextDisplayTypeBackColorInactive:
            case PictureElement.eTypeProps.TextDisplayTypeBackColorNotUsed:
            case PictureElement.eTypeProps.TextDisplayTypeFont:
               return true;
         }
         return false;
      }

      /// <summary>
      /// The flag is set before TypePersist writes sizes back into the business object, so the
      /// handlers ignore those writes. It is cleared only after the redraw.
      /// </summary>
      private void UpdateTextHeight(PictureElement.eTypeProps typeProp)
      {
         _BOSizeSet = true;
         switch (_BOType.EnumType)
         {

            // Each of the four display kinds passes its own Object together with itself as
            // ITagDisplay. Any other element type skips recalculation but is still redrawn below.
            case PictureElement.eTypes.TagStringDisplay:
               {
                  TypePersist.updateTextHeight(((ITagStringDisplay)_BOType).Object, (ITagDisplay)_BOType,typeProp);
                  break;
               }
            case PictureElement.eTypes.ConstStringDisplay:
               {
                  TypePersist.updateTextHeight(((IConstStringDisplay)_BOType).Object, (ITagDisplay)_BOType,typeProp);
                  break;
               }
            case PictureElement.eTypes.TagNumericDisplay:
               {
                  TypePersist.updateTextHeight(((ITagNumericDisplay)_BOType).Object, (ITagDisplay)_BOType,typeProp);
                  break;
               }
            case PictureElement.eTypes.TagBoolDisplay:
               {
                  TypePersist.updateTextHeight(((ITagBoolDisplay)_BOType).Object, (ITagDisplay)_BOType,typeProp);
                  break;
               }
         }
         UpdateVisuItem();
         _BOSizeSet = false;
      }
      
      /// <summary>
      /// Can veto a rename. Setting args.Canceled stops the business object from taking a name that
      /// the manager already uses.
      /// </summary>
      protected void BOType_BeforePropertyChanged(IPropertyOwner sender,
                                                  PropertyBeforeChangedEventArgs args)
      {
         if (_UISet || _BOSizeSet) return;
         
         try
         {
            // Only the Name property is checked; returning inside try still clears _BOSet in
            // finally.
            if (args.Property != (int)PictureElement.eTypeProps.Name) return; 
            _BOSet = true;
            if (_IsUsedforPreview == false)
            {
               // Example: renaming to a name another item already has makes HasItemWithName return
               // true, so the change is cancelled and the old name stays.
               if (_Manager.HasItemWithName((string)args.NewValue))
                  args.Canceled = true;


            }
         }
         finally
         {
            _BOSet = false;
         }
      }

      /// <summary>
      /// After all references of the element are removed, only picture areas and combo boxes are
      /// redrawn.
      /// </summary>
      void _BOType_AfterDeleteAllReferences(object sender, EventArgs e)
      {
         if (_BOType.EnumType == PictureElement.eTypes.DynPictureArea || _BOType.EnumType == PictureElement.eTypes.ComboBox)
         {
            UpdateVisuItem();            
         }
      }

      /// <summary>
      /// Reapplies only the Symbol, SlideIn and BarLevel data, without the common data that
      /// UpdateType writes first. Other element types are left unchanged.
      /// </summary>
      private void UpdateGradient()
      {
         switch (_BOType.EnumType)
         {
            case PictureElement.eTypes.Symbol:
               TypePersist.setSymbolData((DynamicSymbol)_UIType, (ISymbol)_BOType, _Manager.Symbols);
               break;
            case PictureElement.eTypes.SlideIn:
               TypePersist.setSlideInData((DynamicSlideIn)_UIType, (ISlideIn)_BOType, _Manager.Symbols);
               break;            
            case PictureElement.eTypes.BarLevel:
               TypePersist.setBarData((DynamicBar)_UIType, (IBar)_BOType);
               break;
         }
      }
      /// <summary>
      /// Reapplies the type-specific style setters, without the common data. Element types not
      /// listed here are left unchanged.
      /// </summary>
      private void UpdateStyle()
      {
         switch (_BOType.EnumType)
         {
            case PictureElement.eTypes.TagStringDisplay:
            {
               TypePersist.setTextData((DynamicText)_UIType, (ITagStringDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.ConstStringDisplay:
            {
               TypePersist.setTextData((DynamicText)_UIType, (IConstStringDisplay)_BOType);
               break;
            }            
            case PictureElement.eTypes.TagBoolDisplay:
               {
                  TypePersist.setBoolData((DynamicDigit)_UIType, (ITagBoolDisplay)_BOType);
                  break;
               }         
            case PictureElement.eTypes.TagNumericDisplay:
            {
                  TypePersist.setNumericData((DynamicDigit)_UIType, (ITagNumericDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TagLabelDisplay:
            {
               TypePersist.setLabelData((DynamicLabel)_UIType, (ITagLabelDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.BarLevel:
            {
               TypePersist.setBarData((DynamicBar)_UIType, (IBar)_BOType);
               break;
            }
            case PictureElement.eTypes.ButtonKey:
            {
               TypePersist.setButtonKeyData((GALVONIX.DesignerModel.ButtonKey.ButtonKey)_UIType, (IButtonKey)_BOType);
               break;
            }
            case PictureElement.eTypes.SlideSwitch:
            {
               TypePersist.setSlideSwitchData((GALVONIX.DesignerModel.GALVONIXControls.SlideSwitch)_UIType, (ISlideSwitch)_BOType);
               break;
            }
         }
      }
      /// <summary>
      /// Uses the text-only setters where they exist. Check boxes, radio buttons, combo boxes and
      /// QR codes reuse their full setters, and a data grid is refreshed through
      /// DynamicDataGrid.RefreshData.
      /// </summary>
      private void UpdateText()
      {
         switch (_BOType.EnumType)
         {
            case PictureElement.eTypes.TagStringDisplay:
            {
               TypePersist.setTextData_Text((DynamicText)_UIType, (ITagStringDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.ConstStringDisplay:
            {
               TypePersist.setTextData_Text((DynamicText)_UIType, (IConstStringDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TagNumericDisplay:
            {
               TypePersist.setNumericData_Text((DynamicDigit)_UIType, (ITagNumericDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TagLabelDisplay:
            {
               TypePersist.setLabelData_Text((DynamicLabel)_UIType, (ITagLabelDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TrackBar:
            {
               TypePersist.setTrackBarData_Text((DynamicSlider)_UIType, (ISlider)_BOType);
               break;
            }
            case PictureElement.eTypes.CheckBox:
            {
               TypePersist.setCheckBoxData((DynamicCheckBox)_UIType, (ICheckBox)_BOType);
               break;
            }
            case PictureElement.eTypes.RadioButton:
            {
               TypePersist.setRadioButtonData((DynamicRadioButton)_UIType, (IRadioButton)_BOType);
               break;
            }
            case PictureElement.eTypes.ComboBox:
            {
               TypePersist.setComboBoxData((DynamicComboBox)_UIType, (IComboBox)_BOType);
               break;
            }
            case PictureElement.eTypes.ButtonKey:
            {
               TypePersist.setButtonKeyData_Text((GALVONIX.DesignerModel.ButtonKey.ButtonKey)_UIType, (IButtonKey)_BOType);
               break;
            }
            case PictureElement.eTypes.SlideSwitch:
            {
               TypePersist.setSlideSwitchData_Text((GALVONIX.DesignerModel.GALVONIXControls.SlideSwitch)_UIType, (ISlideSwitch)_BOType);
               break;
            }
            case PictureElement.eTypes.DataGrid:
            {
               DynamicDataGrid.RefreshData((DynamicDataGrid)_UIType);
               break;
            }
            case PictureElement.eTypes.QRCode:
            {
               TypePersist.setDynamicQRCodeData((DynamicQRCode)_UIType, (IQRCode)_BOType);
               break;
            }
         }
      }
      /// <summary>
      /// Writes the common data first, then the setter for the element's type. Types without a case
      /// here receive only the common data.
      /// </summary>
      private void UpdateType()
      {
         TypePersist.setCommonData(_UIType, _BOType);
         switch (_BOType.EnumType)
         {
            // Symbols and slide-ins need the manager's symbol set to resolve the graphics they
            // show.
            case PictureElement.eTypes.Symbol:
               TypePersist.setSymbolData((DynamicSymbol)_UIType, (ISymbol)_BOType, _Manager.Symbols);
               break;
            case PictureElement.eTypes.SlideIn:
               TypePersist.setSlideInData((DynamicSlideIn)_UIType, (ISlideIn)_BOType, _Manager.Symbols);
               break;
            case PictureElement.eTypes.TagStringDisplay:
            {
               TypePersist.setTextData((DynamicText)_UIType, (ITagStringDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.ConstStringDisplay:
            {
               TypePersist.setTextData((DynamicText)_UIType, (IConstStringDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TagBoolDisplay:
            {
               TypePersist.setBoolData((DynamicDigit)_UIType, (ITagBoolDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TagNumericDisplay:
            {
               TypePersist.setNumericData((DynamicDigit)_UIType, (ITagNumericDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.TagLabelDisplay:
            {
               TypePersist.setLabelData((DynamicLabel)_UIType, (ITagLabelDisplay)_BOType);
               break;
            }
            case PictureElement.eTypes.BarLevel:
            {
               TypePersist.setBarData((DynamicBar)_UIType, (IBar)_BOType);
               break;
            }

            case PictureElement.eTypes.TrackBar:
            {
               TypePersist.setTrackBarData((DynamicSlider)_UIType, (ISlider)_BOType);
               break;
            }
            case PictureElement.eTypes.CheckBox:
            {
               TypePersist.setCheckBoxData((DynamicCheckBox)_UIType, (ICheckBox)_BOType);
               break;
            }
            case PictureElement.eTypes.RadioButton:
            {
               TypePersist.setRadioButtonData((DynamicRadioButton)_UIType, (IRadioButton)_BOType);
               break;
            }
            case PictureElement.eTypes.ComboBox:
            {
               TypePersist.setComboBoxData((DynamicComboBox)_UIType, (IComboBox)_BOType);
               break;
            }
            case PictureElement.eTypes.ButtonKey:
            {
               TypePersist.setButtonKeyData((GALVONIX.DesignerModel.ButtonKey.ButtonKey)_UIType, (IButtonKey)_BOType);
               break;
            }
            case PictureElement.eTypes.SlideSwitch:
            {
               TypePersist.setSlideSwitchData((GALVONIX.DesignerModel.GALVONIXControls.SlideSwitch)_UIType, (ISlideSwitch)_BOType);
               break;
            }
            case PictureElement.eTypes.DataGrid:
            {
               TypePersist.setDataGridData((DynamicDataGrid)_UIType, (IDataGrid)_BOType);
               break;
            }
            case PictureElement.eTypes.DynChart:
            {
               TypePersist.setDynamicChartData((DynamicChart)_UIType, (IChart)_BOType);
               break;
            }
            case PictureElement.eTypes.DynReport:
            {
               TypePersist.setReportViewerData((DynamicReportViewer)_UIType, (IReportViewer)_BOType);
               break;
            }
            case PictureElement.eTypes.DynWebBrowser:
            {
               TypePersist.setDynamicWebBrowserData((DynamicWebBrowser)_UIType, (IWebBrowser)_BOType);
               break;
            }
            case PictureElement.eTypes.Barcode:
            {
               TypePersist.setDynamicBarcodeData((DynamicBarcode)_UIType, (IBarcode)_BOType);
               break;
            }
            case PictureElement.eTypes.QRCode:
            {
               TypePersist.setDynamicQRCodeData((DynamicQRCode)_UIType, (IQRCode)_BOType);
               break;
            }
            case PictureElement.eTypes.DynWizard:
            {
               TypePersist.setDynamicWizardData((DynWizard)_UIType, (IWizard)_BOType);
               break;
            }
            case PictureElement.eTypes.DynHelpControl:
            {
               TypePersist.setDynamicHelpControlData((DynHelpControl)_UIType, (IHelpControl)_BOType);
               break;
            }
            case PictureElement.eTypes.DynPieChart:
            {
               TypePersist.setDynamicPieChartData((DynamicPieChart)_UIType, (IPieChart)_BOType);
               break;
            }
            case PictureElement.eTypes.ImageView:
            {
               TypePersist.setImageViewData((DynamicImage)_UIType, (IImageView)_BOType);
               break;
            }
            case PictureElement.eTypes.DynCustomControl:
            {
               TypePersist.setDynamicCustomControlData((DynCustomControl)_UIType, (ICustomControl)_BOType);
               break;
            }
            case PictureElement.eTypes.DynContainer:
            {
               TypePersist.setDynamicContainerData((DynContainer)_UIType, (IContainer)_BOType);
               break;
            }
            case PictureElement.eTypes.DynPictureArea:
            {
               TypePersist.setDynamicPictureAreaData((DynPictureArea)_UIType, (IPictureArea)_BOType);
               break;
            }
            case PictureElement.eTypes.DynLayoutVariant:
            {
               TypePersist.setDynamicLayoutVariantData((DynLayoutVariant)_UIType, (ILayoutVariant)_BOType);
               break;
            }
            case PictureElement.eTypes.DynTreeControl:
            {
               TypePersist.setDynamicTreeControlData((DynamicTreeControl)_UIType, (ITreeControl)_BOType);
               break;
            }
         }
      }
      /// <summary>
      /// Only help controls are refreshed; every other element type is left as it is.
      /// </summary>
      private void UpdateHelpControl()
      {
         switch(_BOType.EnumType)
         {
            case PictureElement.eTypes.DynHelpControl:
            {
               TypePersist.setDynamicHelpControlData((DynHelpControl)_UIType, (IHelpControl)_BOType);
               break;
            }
         }
      }

      /// <summary>
      /// Copies a change on the graphic back into the business object. Only the item name and the
      /// template flag are handled, and true is returned in every case, including when the change
      /// is ignored.
      /// </summary>
      protected virtual bool UIType_AfterAttributeChanged(VisuItem Item, int AttribID, object Value)
      {
         // While the business object is pushing to the graphic, attribute events from that push
         // are not copied back.
         if (_BOSet) return true;
         try
         {
            // With _UISet on, any business-object handler raised by the assignments below returns
            // early. This also skips the duplicate-name veto for names that come from the graphic.
            _UISet = true;
            switch (AttribID)
            {
               case TypeAttributes.ATTRIB_NAME:
                  {
                     ((IAttributeOwner)_BOType).Name = ((VisuItem)_UIType).ItemName;
                     break;
                  }
               case (int)PictureItem.Attribs.attrib_ValueUseAsTemplate:
                  {
                     _BOType.UseAsTemplate = ((PictureItem)_UIType).UseAsTemplate;
                     break;
                  }
            }
         }
         finally
         {
            _UISet = false;
         }
         return true;
      }
      /// <summary>
      /// Sets both flags, so every handler returns early until Enable is called. The handlers do
      /// not clear them on this path, because their early returns come before the try blocks.
      /// </summary>
      public void Disable()
      {
         _BOSet = _UISet = true;
      }
      /// <summary>
      /// Clears both flags, so changes in both directions are synchronised again.
      /// </summary>
      public void Enable()
      {
         _BOSet = _UISet = false;
      }
      /// <summary>
      /// Detaches the handlers first, then drops the references. After this call, ConnectedTo and
      /// ConnectedBO return null, and UIID and BOID throw NullReferenceException.
      /// </summary>
      public void Dispose()
      {         
         RemoveHandler();
         _UIType = null;
         _BOType = null;
         _Manager = null;
      }
      public VisuItem ConnectedTo
      {
         get { return _UIType; }
      }
      public object ConnectedBO
      {
         get { return _BOType; }
      }

      /// <summary>
      /// Rebuilds the graphic from the business object, then passes it to the manager's ReplaceItem
      /// as both the old and the new item.
      /// </summary>
      public virtual void UpdateVisuItem()
      {
         UpdateType();
         _Manager.ReplaceItem(_UIType, _UIType);
      }
      public virtual void UpdateFromVisuItem()
      {
         throw new NotImplementedException();
      }
      /// <summary>
      /// Same rebuild as UpdateVisuItem, but ReplaceItem is not called on the manager.
      /// </summary>
      public virtual void UpdateVisuItemOnly()
      {
         UpdateType();         
      }

      public virtual void UpdateVisuItemTextOnly()
      {
         UpdateText();         
      }

      public virtual void UpdateVisuItemGradientOnly()
      {
         UpdateGradient();
      }

      public virtual void UpdateVisuItemStyleOnly()
      {
         UpdateStyle();
      }

      public virtual void UpdateVisuItemHelpControlOnly()
      {
         UpdateHelpControl();
      }

      /// <summary>
      /// Read from the graphic's ID on each access, so it reflects the currently connected item.
      /// </summary>
      public Guid UIID
      {
         get { return _UIType.ID; }
      }
      /// <summary>
      /// Read from the business object's ID on each access.
      /// </summary>
      public Guid BOID
      {
         get { return _BOType.ID; }
      }
   }
}
