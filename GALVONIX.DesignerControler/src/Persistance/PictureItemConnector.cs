/*
 * Keeps one designer picture item and the instance entry that places a business-object picture
 * element in step, in both directions. Change events from the entry (position, rotation, scaling)
 * and from its referenced element (property changes, deletions) are pushed to the UI item. Most of
 * these go through a switch on the element type that picks a TypePersist setter and calls it via
 * the generic setData helpers. UI attribute changes for position, rotation, scale, name and item
 * size are written back to the entry or element. Three shared flags record which direction is
 * writing, so the echo events that each write causes are ignored instead of bouncing back.
 * Handlers are attached in the constructor and stay attached until Dispose.
 */
using System;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using PictureElement = GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using DynControl = GALVONIX.DesignerModel.DynControl;
using ButtonKey = GALVONIX.DesignerModel.ButtonKey;
using GALVONIXControls = GALVONIX.DesignerModel.GALVONIXControls;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol;

namespace GALVONIX.DesignerControler.Persistance
{
	/// <summary>
	/// One instance serves one pair of UI item and entry, both fixed at construction and released
	/// in Dispose.
	/// </summary>
	public class PictureItemConnector : IItemConnector, IPictureItemConnector
	{
		/// <summary>
		/// Used only in BOEntry_AfterPropertyChanged, which disables it before writing the position
		/// back to the entry and enables it again afterwards.
		/// </summary>
		private UndoRedo.BOCmdCtrl _BOCmdCtrl = new UndoRedo.BOCmdCtrl();
		private PictureItem _UIInstance;
		private InstEntry _BOEntry;
		/// <summary>
		/// The delegates are kept in fields so that RemoveHandler can unsubscribe the same
		/// instances that SetHandler subscribed.
		/// </summary>
		private PropertyBeforeChanged _BOInstBnd;
		private PropertyBeforeChanged _BOEntryBnd;
		private PropertyChanged _BOInstAfterBnd;
		private PropertyChanged _BOEntryAfterBnd;
		private PropertyChanged _BOInstAfterPropDel;
		private AttributeChangedID _UIBnd;
		/// <summary>
		/// True while a change that starts on the BO side is copied to the UI item;
		/// UIInstance_AfterAttributeChanged returns at once while it is set.
		/// </summary>
		private bool _BOSet;
		/// <summary>
		/// True while a UI change is written to the BO; the property handlers on the entry and the
		/// reference element, and UpdateInstanceText, skip their work while it is set.
		/// </summary>
		private bool _UISet;
		/// <summary>
		/// True while UpdateTextHeight runs, so property events raised on the reference element
		/// during the height recalculation and refresh are ignored.
		/// </summary>
		protected bool _BOSizeSet;

		/// <summary>
		/// Casts the entry to InstEntry, so any other EntryBase subtype throws InvalidCastException
		/// here. Handlers are subscribed before the constructor returns, so the connector reacts to
		/// events as soon as it exists.
		/// </summary>
		public PictureItemConnector(GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase BOEntry, PictureItem UIInstance)
		{
			_BOEntry = (InstEntry)BOEntry;
			_UIInstance = UIInstance;
			_BOInstBnd = new PropertyBeforeChanged(this.ReferenceElement_BeforePropertyChanged);
			_BOInstAfterBnd = new PropertyChanged(this.ReferenceElement_AfterPropertyChanged);
			// PropertyDeleted is routed to the same handler as AfterPropertyChanged, so deleting a
			// property refreshes the UI item the same way a change does.
			_BOInstAfterPropDel = new PropertyChanged(this.ReferenceElement_AfterPropertyChanged);
			_BOEntryBnd = new PropertyBeforeChanged(this.BOEntry_BeforePropertyChanged);
			_BOEntryAfterBnd = new PropertyChanged(this.BOEntry_AfterPropertyChanged);
			_UIBnd = new AttributeChangedID(this.UIInstance_AfterAttributeChanged);
			this.SetHandler();
		}

		/// <summary>
		/// Subscribes to the reference element (before and after change, property deletion,
		/// delete-all-references), to the entry (before and after change) and to the UI item's
		/// attribute-changed callback.
		/// </summary>
		private void SetHandler()
		{
			((IPropertyOwner)_BOEntry.ReferenceElement).BeforePropertyChanged += this._BOInstBnd;
			((IPropertyOwner)_BOEntry.ReferenceElement).AfterPropertyChanged += this._BOInstAfterBnd;
			((IPropertyOwner)_BOEntry.ReferenceElement).PropertyDeleted += this._BOInstAfterPropDel;
			_BOEntry.ReferenceElement.AfterDeleteAllReferences += new System.EventHandler(ReferenceElement_AfterDeleteAllReferences);
			_BOEntry.BeforePropertyChanged += this._BOEntryBnd;
			_BOEntry.AfterPropertyChanged += this._BOEntryAfterBnd;
			_UIInstance.Events.AddAfterAttributeChangedID(_UIBnd);
		}

		/// <summary>
		/// Unsubscribes in the reverse order of SetHandler.
		/// </summary>
		private void RemoveHandler()
		{
			_UIInstance.Events.SubAfterAttributeChangedID(_UIBnd);
			_BOEntry.AfterPropertyChanged -= this._BOEntryAfterBnd;
			_BOEntry.BeforePropertyChanged -= this._BOEntryBnd;
			((IPropertyOwner)_BOEntry.ReferenceElement).PropertyDeleted -= this._BOInstAfterPropDel;
			((IPropertyOwner)_BOEntry.ReferenceElement).AfterPropertyChanged -= this._BOInstAfterBnd;
			((IPropertyOwner)_BOEntry.ReferenceElement).BeforePropertyChanged -= this._BOInstBnd;
			// A new EventHandler bound to the same instance method compares equal to the
			// subscribed one, so this removes the delegate added in SetHandler.
			_BOEntry.ReferenceElement.AfterDeleteAllReferences -= new System.EventHandler(ReferenceElement_AfterDeleteAllReferences);
		}

		private void ReferenceElement_BeforePropertyChanged(IPropertyOwner sender, PropertyBeforeChangedEventArgs args)
		{
			// While the UI side is writing or a text height update runs, the change is allowed to
			// go ahead and nothing is copied to the UI item.
			if (_UISet || _BOSizeSet)
			{
				args.Canceled = false;
				return;
			}
			try
			{
				_BOSet = true;
				// Only property 0 is mirrored before the change; its new value is copied to the
				// item name.
				if (args.Property == 0)
					_UIInstance.ItemName = (string)args.NewValue;
			}
			finally
			{
				_BOSet = false;
			}
		}

		/// <summary>
		/// Setter shape for types that also need the SymbolManager singleton. The overload at 109
		/// takes the two-argument shape, and the compiler picks between them by the signature of
		/// the method group passed in.
		/// </summary>
		private delegate void SetSymbolData<UIT, BOT>(UIT UIItem, BOT BOItem, SymbolManager Manager)
			where UIT : PictureItem
			where BOT : IPictureElement;

		private void setData<UIT, BOT>(SetSymbolData<UIT, BOT> setData)
			where UIT : PictureItem
			where BOT : IPictureElement
		{
			// The casts rely on the caller's EnumType switch choosing matching type arguments; a
			// mismatch throws InvalidCastException.
			UIT setItem = (UIT)_UIInstance;
			BOT boItem = (BOT)_BOEntry.ReferenceElement;
			setData(setItem, boItem, SymbolManager.Instance);
		}

		private delegate void SetData<UIT, BOT>(UIT UIItem, BOT BOItem)
			where UIT : PictureItem
			where BOT : IPictureElement;

		private void setData<UIT, BOT>(SetData<UIT, BOT> setData)
			where UIT : PictureItem
			where BOT : IPictureElement
		{
			UIT setItem = (UIT)_UIInstance;
			BOT boItem = (BOT)_BOEntry.ReferenceElement;
			setData(setItem, boItem);
		}

		/// <summary>
		/// Refreshes every non-empty sub-item of a collection item through that sub-item's own
		/// connector, so each child reads from its own business object.
		/// </summary>
		private static void UpdateStructItemsViaConnector(PictureItem Collection)
		{
			foreach (PictureItem item in Collection.SubItems)
			{
				if (item.IsEmpty) continue;

				item.Connector.UpdateVisuItem();
			}
		}

		private void UpdateBySubItem()
		{
			// Only collection members have a parent; the parent then updates its collection from
			// this item.
			PictureItem pi = this._UIInstance.CollectionItemParent;
			if (pi != null)
				pi.UpdateCollectionByItem(this._UIInstance);
		}

		private void UpdateGroupSet()
		{
			UpdateStructItemsViaConnector(this._UIInstance);
		}

		/// <summary>
		/// Text-oriented refresh that can be called from outside. It does nothing while the UI side
		/// is writing. _BOSet is held so that UI attribute changes caused by the setters are not
		/// written back, and the finally clears it even if a setter throws.
		/// </summary>
		public void UpdateInstanceText()
		{
			if (_UISet)
				return;
			try
			{
				_BOSet = true;
				DoUpdateInstanceText();
			}
			finally
			{
				_BOSet = false;
			}
		}

		/// <summary>
		/// Unlike UpdateInstance, this uses the *_Text setters for string, constant string,
		/// numeric, label and button-key displays, and the same setters as UpdateInstance for the
		/// other handled types. It does nothing for web browser, help control, barcode, pie chart,
		/// image, custom control, tree control, bar, track bar, container, picture area and layout
		/// variant, or for any type not listed, such as bool display.
		/// </summary>
		private void DoUpdateInstanceText()
		{
			switch (_BOEntry.ReferenceElement.EnumType)
			{
				case PictureElement.eTypes.Symbol:
					setData<DynamicSymbol, ISymbol>(TypePersist.setSymbolData);
					break;
				case PictureElement.eTypes.Slidein:
					setData<DynamicSlideIn, ISlideIn>(TypePersist.setSlideInData);
					break;
				case PictureElement.eTypes.StringDisplay:
					setData<DynamicText, ITagStringDisplay>(TypePersist.setTextData_Text);
					break;
				case PictureElement.eTypes.ConstStringDisplay:
					setData<DynamicText, IConstStringDisplay>(TypePersist.setTextData_Text);
					break;
				case PictureElement.eTypes.NumDisplay:
					setData<DynamicDigit, ITagNumericDisplay>(TypePersist.setNumericData_Text);
					break;
				case PictureElement.eTypes.TagLabelDisplay:
					setData<DynamicLabel, ITagLabelDisplay>(TypePersist.setLabelData_Text);
					break;
				case PictureElement.eTypes.CheckBox:
					setData<DynControl.DynamicCheckBox, ICheckBox>(TypePersist.setCheckBoxData);
					break;
				case PictureElement.eTypes.RadioButton:
					setData<DynControl.DynamicRadioButton, IRadioButton>(TypePersist.setRadioButtonData);
					break;
				case PictureElement.eTypes.ComboBox:
					setData<DynControl.DynamicComboBox, IComboBox>(TypePersist.setComboBoxData);
					break;
				case PictureElement.eTypes.ButtonKey:
					setData<ButtonKey.ButtonKey, IButtonKey>(TypePersist.setButtonKeyData_Text);
					break;
				case PictureElement.eTypes.SlideSwitch:
					setData<GALVONIXControls.SlideSwitch, ISlideSwitch>(TypePersist.setSlideSwitchData);
					break;
				case PictureElement.eTypes.GroupSet:
					UpdateGroupSet();
					break;
				case PictureElement.eTypes.Panel:
					setData<Panel, IPanel>(TypePersist.setPanelData);
					break;
				case PictureElement.eTypes.SysOnlineDataGrid:
					setData<DynControl.DynamicDataGrid, IDataGrid>(TypePersist.setDataGridData);
					break;
				case PictureElement.eTypes.SysOfflineReport:
					setData<DynControl.DynamicReportViewer, IReportViewer>(TypePersist.setReportViewerData);
					break;
				case PictureElement.eTypes.SysOnlineChart:
					setData<DynControl.DynamicChart, IChart>(TypePersist.setDynamicChartData);
					break;
				case PictureElement.eTypes.SysOfflineWebBrowser:
					break;
				case PictureElement.eTypes.SysOfflineWizard:
					setData<GALVONIXControls.DynWizard, IWizard>(TypePersist.setDynamicWizardData);
					break;
				case PictureElement.eTypes.SysOnlineHelpControl:
					break;
				case PictureElement.eTypes.SysOnlineBarcode:
					break;
				case PictureElement.eTypes.SysOnlineQRCode:
					setData<DynControl.DynamicQRCode, IQRCode>(TypePersist.setDynamicQRCodeData);
					break;
				case PictureElement.eTypes.SysOnlinePieChart:
					break;
				case PictureElement.eTypes.Image:
					break;
				case PictureElement.eTypes.SysOnlineCustomControl:
					break;
				case PictureElement.eTypes.SysOnlineTreeControl:
					break;
				case PictureElement.eTypes.Bar:
					break;
				case PictureElement.eTypes.SysTrackBar:
					break;
				case PictureElement.eTypes.Container:
					break;
				case PictureElement.eTypes.PictureArea:
					break;
				case PictureElement.eTypes.LayoutVariant:
					break;
				default:
					break;
			}

			// When the entry's parent business object is a structure, the UI parent collection is
			// also updated from this item after the refresh.
			if (IsStructure())
			{
				var pi = _UIInstance.CollectionItemParent;
				if (pi != null)
					pi.UpdateCollectionByItem(_UIInstance);
			}
		}

		/// <summary>
		/// Main BO-to-UI path for element property changes and deletions; UpdateFromBO also calls
		/// it with null args to force a full refresh.
		/// </summary>
		private void ReferenceElement_AfterPropertyChanged(IPropertyOwner sender, PropertyChangedEventArgs args)
		{
			if (_UISet || _BOSizeSet)
				return;
			try
			{
				_BOSet = true;
				if (args != null)
				{
					int property = args.Property;
					// Properties inside these numeric ranges trigger no UI refresh. For example,
					// property 204 returns here, while 210 goes on to the text check.
					if (property >= 200 && property <= 208)
						return;
					if (property >= 300 && property <= 308)
						return;
					if (property >= 500 && property <= 515)
						return;
					if (property >= 700 && property <= 712)
						return;
					if (property >= 5100 && property <= 5113)
						return;
					if (property >= 900 && property <= 906)
						return;
					// Text properties go through UpdateTextHeight, which ends with UpdateInstance
					// itself, so the return avoids a second refresh.
					if (isTextUpdate((PictureElement.eTypeProps)property))
					{
						UpdateTextHeight(property);
						return;
					}
					UpdateInstance();
					return;
				}
				// Null args lead to UpdateTextHeight(-1). Since -1 is not above 0, no height is
				// recalculated and only UpdateInstance runs.
				UpdateTextHeight(-1);
			}
			finally
			{
				_BOSet = false;
			}
		}

		/// <summary>
		/// Only picture areas and combo boxes are refreshed when all references of the element are
		/// deleted. This handler checks none of the direction flags, so Disable does not suppress
		/// it.
		/// </summary>
		void ReferenceElement_AfterDeleteAllReferences(object sender, System.EventArgs e)
		{
			if (_BOEntry.ReferenceElement.EnumType == PictureElement.eTypes.PictureArea ||
				_BOEntry.ReferenceElement.EnumType == PictureElement.eTypes.ComboBox)
			{
				this.UpdateInstance();
			}
		}

		/// <summary>
		/// True only for the four listed properties: text, binary text, font alias and
		/// multi-language; every other property returns false.
		/// </summary>
		private bool isTextUpdate(PictureElement.eTypeProps typeProp)
		{
			switch (typeProp)
			{
				case PictureElement.eTypeProps.TAGPROP_TEXT:
				case PictureElement.eTypeProps.TAGPROP_TEXT_BINARY_TEXT:
				case PictureElement.eTypeProps.ATTRPROP_TEXT_HFONT_ALIAS:
				case PictureElement.eTypeProps.BASE_MULTI_LANGUAGE:
					return true;
			}
			return false;
		}

		/// <summary>
		/// When typeProp is above 0, recalculates the text height for string, constant string,
		/// numeric and bool displays, passing the element's Object, the element as ITagDisplay and
		/// the property. It then refreshes the UI item. _BOSizeSet stays raised for the whole call,
		/// so element events raised meanwhile are skipped. A call with -1 skips the switch
		/// entirely.
		/// </summary>
		private void UpdateTextHeight(int typeProp)
		{
			_BOSizeSet = true;
			if (typeProp > 0)
			{
				switch (_BOEntry.ReferenceElement.EnumType)
				{
					case PictureElement.eTypes.StringDisplay:
						TypePersist.updateTextHeight(((ITagStringDisplay)_BOEntry.ReferenceElement).Object,
													 (ITagDisplay)_BOEntry.ReferenceElement,
													 (PictureElement.eTypeProps)typeProp);
						break;
					case PictureElement.eTypes.ConstStringDisplay:
						TypePersist.updateTextHeight(((IConstStringDisplay)_BOEntry.ReferenceElement).Object,
													 (ITagDisplay)_BOEntry.ReferenceElement,
													 (PictureElement.eTypeProps)typeProp);
						break;
					case PictureElement.eTypes.NumDisplay:
						TypePersist.updateTextHeight(((ITagNumericDisplay)_BOEntry.ReferenceElement).Object,
													 (ITagDisplay)_BOEntry.ReferenceElement,
													 (PictureElement.eTypeProps)typeProp);
						break;
					case PictureElement.eTypes.BoolDisplay:
						TypePersist.updateTextHeight(((ITagBoolDisplay)_BOEntry.ReferenceElement).Object,
													 (ITagDisplay)_BOEntry.ReferenceElement,
													 (PictureElement.eTypeProps)typeProp);
						break;
				}
			}
			UpdateInstance();
			_BOSizeSet = false;
		}

		/// <summary>
		/// Full BO-to-UI refresh. It chooses the UI and element types by EnumType and calls the
		/// matching TypePersist setter; types that fall to default leave the UI item unchanged. It
		/// covers more types than DoUpdateInstanceText, among them bool display, bar, track bar,
		/// image, web browser, container, picture area, layout variant, help control, barcode, pie
		/// chart, custom control and tree control.
		/// </summary>
		private void UpdateInstance()
		{
			switch (_BOEntry.ReferenceElement.EnumType)
			{
				case PictureElement.eTypes.Symbol:
					setData<DynamicSymbol, ISymbol>(TypePersist.setSymbolData);
					break;
				case PictureElement.eTypes.Slidein:
					setData<DynamicSlideIn, ISlideIn>(TypePersist.setSlideInData);
					break;
				case PictureElement.eTypes.StringDisplay:
					setData<DynamicText, ITagStringDisplay>(TypePersist.setTextData);
					break;
				case PictureElement.eTypes.ConstStringDisplay:
					setData<DynamicText, IConstStringDisplay>(TypePersist.setTextData);
					break;
				case PictureElement.eTypes.BoolDisplay:
					setData<DynamicDigit, ITagBoolDisplay>(TypePersist.setBoolData);
					break;
				case PictureElement.eTypes.NumDisplay:
					setData<DynamicDigit, ITagNumericDisplay>(TypePersist.setNumericData);
					break;
				case PictureElement.eTypes.TagLabelDisplay:
					setData<DynamicLabel, ITagLabelDisplay>(TypePersist.setLabelData);
					break;
				case PictureElement.eTypes.Bar:
					setData<DynamicBar, IBar>(TypePersist.setBarData);
					break;
				case PictureElement.eTypes.SysTrackBar:
					setData<DynControl.DynamicSlider, ISlider>(TypePersist.setTrackBarData);
					break;
				case PictureElement.eTypes.CheckBox:
					setData<DynControl.DynamicCheckBox, ICheckBox>(TypePersist.setCheckBoxData);
					break;
				case PictureElement.eTypes.RadioButton:
					setData<DynControl.DynamicRadioButton, IRadioButton>(TypePersist.setRadioButtonData);
					break;
				case PictureElement.eTypes.ComboBox:
					setData<DynControl.DynamicComboBox, IComboBox>(TypePersist.setComboBoxData);
					break;
				case PictureElement.eTypes.ButtonKey:
					setData<ButtonKey.ButtonKey, IButtonKey>(TypePersist.setButtonKeyData);
					break;
				case PictureElement.eTypes.SlideSwitch:
					setData<GALVONIXControls.SlideSwitch, ISlideSwitch>(TypePersist.setSlideSwitchData);
					break;
				case PictureElement.eTypes.GroupSet:
					UpdateGroupSet();
					break;
				case PictureElement.eTypes.Image:
					setData<DynamicImage, IImageView>(TypePersist.setImageViewData);
					break;
				case PictureElement.eTypes.Panel:
					setData<Panel, IPanel>(TypePersist.setPanelData);
					break;
				case PictureElement.eTypes.SysOnlineDataGrid:
					setData<DynControl.DynamicDataGrid, IDataGrid>(TypePersist.setDataGridData);
					break;
				case PictureElement.eTypes.SysOfflineReport:
					setData<DynControl.DynamicReportViewer, IReportViewer>(TypePersist.setReportViewerData);
					break;
				case PictureElement.eTypes.SysOnlineChart:
					setData<DynControl.DynamicChart, IChart>(TypePersist.setDynamicChartData);
					break;
				case PictureElement.eTypes.SysOfflineWebBrowser:
					setData<DynControl.DynamicWebBrowser, IWebBrowser>(TypePersist.setDynamicWebBrowserData);
					break;
				case PictureElement.eTypes.Container:
					setData<GALVONIXControls.DynContainer, IContainer>(TypePersist.setDynamicContainerData);
					break;
				case PictureElement.eTypes.PictureArea:
					setData<GALVONIXControls.DynPictureArea, IPictureArea>(TypePersist.setDynamicPictureAreaData);
					break;
				case PictureElement.eTypes.LayoutVariant:
					setData<GALVONIXControls.DynLayoutVariant, ILayoutVariant>(TypePersist.setDynamicLayoutVariantData);
					break;
				case PictureElement.eTypes.SysOfflineWizard:
					setData<GALVONIXControls.DynWizard, IWizard>(TypePersist.setDynamicWizardData);
					break;
				case PictureElement.eTypes.SysOnlineHelpControl:
					setData<GALVONIXControls.DynHelpControl, IHelpControl>(TypePersist.setDynamicHelpControlData);
					break;
				case PictureElement.eTypes.SysOnlineBarcode:
					setData<DynControl.DynamicBarcode, IBarcode>(TypePersist.setDynamicBarcodeData);
					break;
				case PictureElement.eTypes.SysOnlineQRCode:
					setData<DynControl.DynamicQRCode, IQRCode>(TypePersist.setDynamicQRCodeData);
					break;
				case PictureElement.eTypes.SysOnlinePieChart:
					setData<DynControl.DynamicPieChart, IPieChart>(TypePersist.setDynamicPieChartData);
					break;
				case PictureElement.eTypes.SysOnlineCustomControl:
					setData<DynControl.DynCustomControl, ICustomControl>(TypePersist.setDynamicCustomControlData);
					break;
				case PictureElement.eTypes.SysOnlineTreeControl:
					setData<DynControl.DynamicTreeControl, ITreeControl>(TypePersist.setDynamicTreeControlData);
					break;
				default:
					break;
			}
			if (IsStructure())
			{
				var pi = _UIInstance.CollectionItemParent;
				if (pi != null)
					pi.UpdateCollectionByItem(_UIInstance);
			}
		}

		/// <summary>
		/// True when the entry's parent business object implements IStructure. The is test itself
		/// cannot throw, so the catch turns an InvalidCastException raised while reading ParentBO
		/// into false.
		/// </summary>
		private bool IsStructure()
		{
			try
			{
				return _BOEntry.ParentBO is IStructure;
			}
			catch(System.InvalidCastException)
			{
				return false;
			}
		}

		/// <summary>
		/// Copies position, rotation and scaling to the UI item before the entry commits them,
		/// using args.NewValue; other layer properties are ignored here.
		/// </summary>
		private void BOEntry_BeforePropertyChanged(IPropertyOwner sender, PropertyBeforeChangedEventArgs args)
		{
			if (_UISet)
			{
				args.Canceled = false;
				return;
			}
			try
			{
				_BOSet = true;
				switch ((eLayerProps)args.Property)
				{
					case eLayerProps.LAYERDATA_POSITION:
						_UIInstance.SetAttribute(AttrID.Grafic_Position, (Point)args.NewValue);
						break;
					case eLayerProps.LAYERDATA_MATRIXENTRY_ROTATION:
						_UIInstance.Rotation = ((float)args.NewValue);
						break;
					case eLayerProps.LAYERDATA_MATRIXENTRY_SCALING:
						_UIInstance.SetAttribute(AttrID.Grafic_Scale, (PointF)args.NewValue);
						// Only the scaling case sets DoRefreshItem; position and rotation leave it
						// as it is.
						_UIInstance.Graphic.DoRefreshItem = true;
						break;
				}
			}
			finally
			{
				_BOSet = false;
			}
		}

		/// <summary>
		/// After a rotation or scaling change, the UI item's resulting position is written back to
		/// the entry. Position changes need no write here. Any other property returns at once, so
		/// it skips the collection update, and the finally still clears _BOSet.
		/// </summary>
		private void BOEntry_AfterPropertyChanged(IPropertyOwner sender, PropertyChangedEventArgs args)
		{
			if (_UISet) return;
			try
			{
				_BOSet = true;
				switch ((eLayerProps)args.Property)
				{
					case eLayerProps.LAYERDATA_POSITION:
						break;
					case eLayerProps.LAYERDATA_MATRIXENTRY_ROTATION:
					case eLayerProps.LAYERDATA_MATRIXENTRY_SCALING:
						try
						{
							// Raising _UISet makes this connector's own entry and element handlers
							// ignore the events that the position write raises. The finally
							// re-enables the command control and clears the flag even if the
							// setter throws.
							_UISet = true;
							_BOCmdCtrl.DisableBO();
							_BOEntry.Position = _UIInstance.CValue<Point>(AttrID.Grafic_Position);
						}
						finally
						{
							_BOCmdCtrl.EnableBO();
							_UISet = false;
						}
						break;
					default:
						return;
				}
				// For collection members, the parent collection is updated after a position,
				// rotation or scaling change.
				if (_UIInstance.IsCollectionItem)
					UpdateBySubItem();
			}
			finally
			{
				_BOSet = false;
			}
		}

		/// <summary>
		/// UI-to-BO path. It ignores attribute changes that the connector caused itself while
		/// _BOSet is set, and it returns true in every case.
		/// </summary>
		private bool UIInstance_AfterAttributeChanged(VisuItem Item, int AttribID, object Value)
		{
			if (_BOSet)
				return true;
			try
			{
				_UISet = true;
				switch (AttribID)
				{
					case AttrID.Grafic_Position:
						_BOEntry.Position = _UIInstance.CValue<Point>(AttribID);
						break;
					case AttrID.Grafic_Rotation:
						_BOEntry.Rotation = _UIInstance.Rotation;
						break;
					case AttrID.Grafic_Scale:
						_BOEntry.Scaling = _UIInstance.CValue<PointF>(AttribID);
						// After a scale change the position is written as well, so the entry holds
						// the UI item's current position along with its scaling.
						_BOEntry.Position = _UIInstance.CValue<Point>(AttrID.Grafic_Position);
						break;
					case AttrID.Name:
						_BOEntry.ReferenceElement.Name = _UIInstance.ItemName;
						break;
				}
				// Size is synced only for dynamic items, and in each case only when the changed
				// attribute is Item_Size. Each dynamic type is cast to the element interface that
				// carries its Size.
				if (_UIInstance.IsDynamic)
				{
					// This assumes that IsDynamic implies a DynamicGraphic; otherwise di is null
					// and reading DynType throws NullReferenceException.
					var di = _UIInstance as DynamicGraphic;
					switch (di.DynType)
					{
						case DynamicGraphic.DynamicType.Bar:
							if (AttribID != AttrID.Item_Size) break;
							((IBar)_BOEntry.ReferenceElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.Panel:
							if (AttribID != AttrID.Item_Size) break;
							((IPanel)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.TextField:
							if (AttribID != AttrID.Item_Size) break;
							DynamicText dynText = (DynamicText)di;
							// The size is stored only for multi-line text. The height is then
							// recalculated with the font alias property, which also refreshes the
							// UI through UpdateInstance.
							if (dynText.Constant)
							{
								IConstStringDisplay
									dText = (IConstStringDisplay)_BOEntry.ReferenceElement;
								if (dText.Object.MultiLine.Value)
									dText.Size = dynText.ItemSize;
							}
							else
							{
								ITagStringDisplay
									dText = (ITagStringDisplay)_BOEntry.ReferenceElement;
								if (dText.Object.MultiLine.Value)
									dText.Size = dynText.ItemSize;
							}
							UpdateTextHeight((int)PictureElement.eTypeProps.ATTRPROP_TEXT_HFONT_ALIAS);
							break;
						case DynamicGraphic.DynamicType.ButtonKey:
							if (AttribID != AttrID.Item_Size) break;
							((IButtonKey)_BOEntry.ReferenceElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SlideSwitch:
							if (AttribID != AttrID.Item_Size) break;
							((ISlideSwitch)_BOEntry.ReferenceElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOnlineDataGrid:
							if (AttribID != AttrID.Item_Size) break;
							((IDataGrid)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOfflineReport:
							if (AttribID != AttrID.Item_Size) break;
							((IReportViewer)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOfflineChart:
							if (AttribID != AttrID.Item_Size) break;
							((IChart)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOfflineWebBrowser:
							if (AttribID != AttrID.Item_Size) break;
							((IWebBrowser)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.LayoutVariant:
						case DynamicGraphic.DynamicType.SysOnlineContainer:
							if (AttribID != AttrID.Item_Size) break;
							((IContainerBase)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOnlineWizard:
							if (AttribID != AttrID.Item_Size) break;
							((IWizard)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOfflineHelpControl:
							if (AttribID != AttrID.Item_Size) break;
							((IHelpControl)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOfflineBarcode:
							if (AttribID != AttrID.Item_Size) break;
							((IBarcode)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysQRCode:
							if (AttribID != AttrID.Item_Size) break;
							((IQRCode)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.CheckBox:
						case DynamicGraphic.DynamicType.RadioBox:
						case DynamicGraphic.DynamicType.ComboBox:
						case DynamicGraphic.DynamicType.UserControl:
							if (AttribID != AttrID.Item_Size) break;
							((IWinControl)_BOEntry.ReferenceElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOnlinePieChart:
							if (AttribID != AttrID.Item_Size) break;
							((IPieChart)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOfflineCustomControl:
							if (AttribID != AttrID.Item_Size) break;
							((ICustomControl)_BOEntry.ReferencedElement).Size = di.ItemSize;
							break;
						case DynamicGraphic.DynamicType.SysOnlineTreeControl:
							if (AttribID != AttrID.Item_Size) break;
							((ITreeControl)_BOEntry.ReferencedElement).Size = di.ItemSize;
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
		/// Detaches every handler and drops both references. Afterwards ConnectedTo returns null,
		/// and members that read through the entry, such as ConnectedBO, Attribute and BOID, throw
		/// NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			RemoveHandler();
			_BOEntry = null;
			_UIInstance = null;
		}

		public VisuItem ConnectedTo
		{
			get { return _UIInstance; }
		}

		public object ConnectedBO
		{
			get { return _BOEntry.ReferenceElement; }
		}

		/// <summary>
		/// Sets both flags, so every handler except the delete-all-references one skips its work
		/// until Enable runs. Enable clears both flags unconditionally, including ones raised by an
		/// update still in progress.
		/// </summary>
		public void Disable()
		{
			_BOSet = _UISet = true;
		}

		public void Enable()
		{
			_BOSet = _UISet = false;
		}

		/// <summary>
		/// Virtual so a subclass can replace the refresh; the base version does a full refresh from
		/// the business object.
		/// </summary>
		public virtual void UpdateVisuItem()
		{
			UpdateFromBO();
		}

		public virtual void UpdateFromVisuItem()
		{
			throw new NotImplementedException();
		}


		public GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase Entry
		{
			get { return _BOEntry; }
		}

		public IAttributeOwner Attribute
		{
			get
			{
				return _BOEntry.ReferenceElement;
			}
		}

		/// <summary>
		/// Passes null args, which ReferenceElement_AfterPropertyChanged routes to
		/// UpdateTextHeight(-1) and then UpdateInstance. Nothing happens while the UI side is
		/// writing or a height update runs.
		/// </summary>
		public void UpdateFromBO()
		{
			ReferenceElement_AfterPropertyChanged(null, null);
		}


		public virtual void UpdateVisuItemOnly()
		{
			throw new NotImplementedException();
		}

		public virtual void UpdateVisuItemTextOnly()
		{
			throw new NotImplementedException();
		}

		public virtual void UpdateVisuItemGradientOnly()
		{
			throw new NotImplementedException();
		}

		public virtual void UpdateVisuItemStyleOnly()
		{
			throw new NotImplementedException();
		}

		public virtual void UpdateVisuItemHelpControlOnly()
		{
			throw new NotImplementedException();
		}

		public System.Guid UIID
		{
			get { return _UIInstance.ID; }
		}

		public System.Guid BOID
		{
			get { return _BOEntry.ReferencedElement.ID; }
		}
	}
}
