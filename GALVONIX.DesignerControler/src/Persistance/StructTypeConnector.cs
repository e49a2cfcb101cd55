/*
 * Keeps a struct business object and its designer-side dynamic graphic in step by listening to
 * layer entries being added to or deleted from the struct and to property changes on each type
 * entry. Entries are found either directly among the struct's elements or one level down inside a
 * Layer element. Any structural change or entry change rebuilds the UI type from the business
 * object and asks the type manager to replace the item. When the change comes from an entry, a
 * ChangedPropertyInfo first records which property of which element changed, and the next rebuild
 * hands it to the flat struct graphic. The inherited _UISet and _BOSet flags mark which side is
 * writing, so an update does not echo back to the side it came from.
 */
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.Tag.BusinessObjects;

using GALVONIX.GraphicEngine;

using GALVONIX.Designer.Common;

using GALVONIX.DynamicEngine;
using GALVONIX.Designer;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using DM = GALVONIX.DesignerModel;
using BB = GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.ProjectData.BusinessObjects;

namespace GALVONIX.DesignerControler.Persistance
{
    public class StructTypeConnector : TypeConnector
    {
        /// <summary>
        /// The struct being watched; when it is null, no handlers are attached or removed.
        /// </summary>
        private IStrctBase _BOStruct;
        /// <summary>
        /// The entry handlers are kept as fixed delegate instances so the same objects can be added
        /// and later removed on every entry.
        /// </summary>
        private BB.PropertyBeforeChanged _BOEntryBnd;
        private BB.PropertyChanged _BOEntryAfterBnd;
        private StructAfterChanged _BOStructAfterChanged;
        /// <summary>
        /// Filled by an entry change or through ChangedInfo, consumed and reset to null by the next
        /// UpdateType.
        /// </summary>
        private ChangedPropertyInfo _ChangedInfo = null;
        /// <summary>
        /// Switches business-object commands off while an entry change rebuilds the visual item,
        /// and back on afterwards.
        /// </summary>
        private UndoRedo.BOCmdCtrl _BOCmdCtrl = new UndoRedo.BOCmdCtrl();

        public StructTypeConnector(IStrctBase BOStruct, IPictureElement BOType, DM.DynamicGraphic UIType, DynamicTypeManager Manager, bool isUsedForPreview=false) 
            : base(BOType, UIType, Manager, isUsedForPreview)
        {
            _BOStruct = BOStruct;
            _BOEntryBnd = new BB.PropertyBeforeChanged(BOEntry_BeforePropertyChanged);
            _BOEntryAfterBnd = new BB.PropertyChanged(BOEntry_AfterPropertyChanged);
            _BOStructAfterChanged = new StructAfterChanged(StructChanged);
            // The delegates must exist before this call, because SetHandler subscribes them to the
            // struct and its entries.
            SetHandler();
        }

        #region Overrides
        protected override void SetHandler()
        {
            // Returns early while _BOStruct is null, so neither the base handlers nor the struct
            // handlers are attached.
            if (null == _BOStruct) return;

            base.SetHandler();
            _BOStruct.AfterAddedLayerEntry += _BOStructAfterChanged;
            _BOStruct.AfterDeletedLayerEntry += _BOStructAfterChanged;
            SetSubItemHandler(true);
        }

        private void SetSubItemHandler(bool Add)
        {
            SetBOEntryHandler(Add, _BOStruct);
        }

        private void SetBOEntryHandler(bool Add, IStrctBase BOStruct)
        {
            TypeEntry te = null;
            for (int i = 0; i < BOStruct.Elements.Count; ++i)
            {
                // A TypeEntry among the direct elements is hooked here; the continue skips the
                // Layer check for it.
                if ((te = BOStruct.Elements[i] as TypeEntry) != null)
                {
                    if (Add)
                    {
                        te.BeforePropertyChanged += _BOEntryBnd;
                        te.AfterPropertyChanged += _BOEntryAfterBnd;
                    }
                    else
                    {
                        te.BeforePropertyChanged -= _BOEntryBnd;
                        te.AfterPropertyChanged -= _BOEntryAfterBnd;
                    }
                    continue;
                }

                // A Layer element has each of its TypeEntry children hooked, but layers nested
                // inside it are not walked; elements of any other kind are passed over.
                GALVONIX.PictureDesign.BusinessObjects.Layer.Layer layer = BOStruct.Elements[i] as GALVONIX.PictureDesign.BusinessObjects.Layer.Layer;
                if (layer != null)
                {
                    for (int j = 0; j < layer.Count; j++)
                    {
                        te = layer[j] as TypeEntry;
                        if (te != null)
                        {
                            if (Add)
                            {
                                te.BeforePropertyChanged += _BOEntryBnd;
                                te.AfterPropertyChanged += _BOEntryAfterBnd;
                            }
                            else
                            {
                                te.BeforePropertyChanged -= _BOEntryBnd;
                                te.AfterPropertyChanged -= _BOEntryAfterBnd;
                            }
                        }
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Entry handlers are detached before the rebuild and attached again afterwards, so entries
        /// added since the last call get subscribed; detaching an entry that was never hooked does
        /// nothing.
        /// </summary>
        private void StructChanged(IStrctBase sender, StructChangedEventArgs args)
        {
            // prevent endless loop
            if (_UISet) return;

            try
            {
                _BOSet = true;
                SetSubItemHandler(false);
                UpdateVisuItem();
                SetSubItemHandler(true);
            }
            finally { _BOSet = false; }
        }

        protected override void RemoveHandler()
        {
            if (null != _BOStruct)
            {
                // Entry handlers are removed before the struct handlers, while the struct is still
                // reachable through _BOStruct.
                SetSubItemHandler(false);
                _BOStruct.AfterAddedLayerEntry -= _BOStructAfterChanged;
                _BOStruct.AfterDeletedLayerEntry -= _BOStructAfterChanged;
            }
            base.RemoveHandler();
        }

        private void UpdateType()
        {
            // Only a Struct type is rebuilt; any other type leaves the UI item and _ChangedInfo
            // untouched.
            if (_BOType.EnumType != eTypes.Struct) return;

            TypePersist.setCommonData(_UIType, _BOType);
            // Both casts assume the UI item is a GroupSet and a DynamicFlatStruct and the business
            // object is an IStructure.
            TypePersist.setGroupData((DM.Group.GroupSet)_UIType, (IStructure)_BOType, _Manager);
            ((DM.DynamicFlatStruct)_UIType).ChangedInfo = _ChangedInfo;
            // Clearing it means a later rebuild that no entry change triggered passes null to the
            // graphic.
            _ChangedInfo = null;
        }

        private void BOStruct_BeforePropertyChanged(GALVONIX.Common.BusinessObjects.Property.IPropertyOwner sender, GALVONIX.Common.BusinessObjects.Base.PropertyBeforeChangedEventArgs args)
        {
            // prevent endless loop
            if (_UISet)
            {
                args.Canceled = false;
                return;
            }

            try
            {
                _BOSet = true;
            }
            finally
            {
                _BOSet = false;
            }
        }

        private void BOStruct_AfterPropertyChanged(GALVONIX.Common.BusinessObjects.Property.IPropertyOwner sender, GALVONIX.Common.BusinessObjects.Base.PropertyChangedEventArgs args)
        {
            // prevent endless loop
            if (_UISet) return;

            try
            {
                _BOSet = true;
            }
            finally
            {
                _BOSet = false;
            }
        }

        private void BOEntry_BeforePropertyChanged(GALVONIX.Common.BusinessObjects.Property.IPropertyOwner sender, GALVONIX.Common.BusinessObjects.Base.PropertyBeforeChangedEventArgs args)
        {
            // prevent endless loop
            if (_UISet)
            {
                // A change that comes from the UI side is allowed through, and no further handling
                // happens.
                args.Canceled = false;
                return;
            }

            try
            {
                _BOSet = true;
                EntryBase pcProperty = (EntryBase)sender;
                eLayerProps prop = (eLayerProps)args.Property;
                switch (prop)
                {
                    case eLayerProps.X:
                        break;
                    case eLayerProps.Y:
                        break;
                        case eLayerProps.Visible:
                        break;
                    case eLayerProps.Blinking:
                        break;
                }
            }
            finally
            {
                _BOSet = false;
            }
        }

        /// <summary>
        /// Lets callers prepare the change record that the next UpdateType hands to the graphic.
        /// </summary>
        public ChangedPropertyInfo ChangedInfo
        {
            get { return _ChangedInfo; }
            set { _ChangedInfo = value; }
        }

        /// <summary>
        /// Turns an entry change into a change record and a rebuild of the visual item.
        /// </summary>
        private void BOEntry_AfterPropertyChanged(GALVONIX.Common.BusinessObjects.Property.IPropertyOwner sender, GALVONIX.Common.BusinessObjects.Base.PropertyChangedEventArgs args)
        {
            // prevent endless loop
            if (_UISet) return;

            try
            {
                _BOSet = true;
                _BOCmdCtrl.DisableBO();
                // The property is mapped to a code: X gives 2, Y gives 3, Visible gives 4 and
                // Blinking keeps 1. Any other property returns at once, and the finally block
                // still re-enables commands and clears _BOSet.
                int rigelProp = 1;
                EntryBase pcProperty = (EntryBase)sender;
                eLayerProps prop = (eLayerProps)args.Property;
                switch (prop)
                {
                    case eLayerProps.X:
                        rigelProp = 2;
                        break;
                    case eLayerProps.Y:
                        rigelProp = 3;
                        break;
                    case eLayerProps.Visible:
                        rigelProp = 4;
                        break;
                    case eLayerProps.Blinking:
                        break;
                    default:
                        return;
                }
                // The index is searched only among direct elements, so an entry that sits inside a
                // Layer is recorded with -1. For example, a change to Y on the third element
                // records (3, referenced element ID, 2).
                int entry = -1;
                for (int i = 0; i < _BOStruct.Elements.Count; ++i)
                {
                    if (_BOStruct.Elements[i] == pcProperty)
                    {
                        entry = i;
                        break;
                    }
                }
                _ChangedInfo = new ChangedPropertyInfo();
                _ChangedInfo.Add(rigelProp, pcProperty.ReferencedElement.ID, entry);
                UpdateVisuItem();
            }
            finally
            {
                _BOCmdCtrl.EnableBO();
                _BOSet = false;
            }
        }

        /// <summary>
        /// Rebuilds from the business object and then replaces the item with itself, so the manager
        /// takes up the rebuilt content.
        /// </summary>
        public override void UpdateVisuItem()
        {
            UpdateType();
            _Manager.ReplaceItem(_UIType, _UIType);
        }

        /// <summary>
        /// Rebuilds the UI type without notifying the manager.
        /// </summary>
        public override void UpdateVisuItemOnly()
        {
            UpdateType();
        }
        #endregion
    } // end class StructTypeConnector

} // end namespace GALVONIX.DesignerControler.Persistance
