/*
 * Keeps a stored picture view and its designer picture in step through events in both directions.
 * Changes on the stored view are checked and applied to the designer picture in the before-change
 * handler, and a rejected check cancels the change. The after-change handler finishes renames and
 * renumbers and passes width, height, background and picture changes made on a type down to its
 * instances. Name and number edits in the designer are written back to the stored view. Each
 * direction raises a flag while it works so the other side's handler ignores the echo; Disable and
 * Enable set and clear both flags together.
 */
using System;
using System.Drawing;

using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using static GALVONIX.DesignerControler.UndoRedo;

using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;

using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.ProjectData.BusinessObjects.Resources;

using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;


namespace GALVONIX.DesignerControler.Persistance
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// A Bridge between a graphic V and a BO.
    /// </summary>
    public class PictureConnector : IItemConnector
    {
        /// <summary>
        /// Brackets edits made while a stored-view event is handled: SetSize and the name and
        /// number steps call DisableBO and EnableBO on it. A name or number edit may call DisableBO
        /// in the before handler and EnableBO only in the after handler.
        /// </summary>
        private UndoRedo.BOCmdCtrl _BOCmdCtrl = new UndoRedo.BOCmdCtrl();
        /// <summary>
        /// A separate controller used only when designer edits are written back to the stored view,
        /// so its DisableBO/EnableBO pairs stay apart from the ones on _BOCmdCtrl.
        /// </summary>
        private UndoRedo.BOCmdCtrl _BOUICmdCtrl = new UndoRedo.BOCmdCtrl();

        #region Attributes

        /// <summary>
        /// The VisuItem
        /// </summary>
        private Picture _UIInstance = null;
        /// <summary>
        /// The BusinessObject
        /// </summary>
        private IPictureView _BOInstance = null;

        /// <summary>
        /// The handler for the "Before Property changed" in the BO.
        /// </summary>
        private PropertyBeforeChanged _BOInstBnd;

        /// <summary>
        /// The Handler for the "Property Changed" in the BO.
        /// </summary>
        private PropertyChanged _BOInstAfterBnd;

        /// <summary>
        /// Called when a property is removed from the stored view; it runs the change through the
        /// before-change logic.
        /// </summary>
        private PropertyChanged _BOInstAfterPropDel;

        /// <summary>
        /// The Handler for the "Attribute Changed" in the UI.
        /// </summary>
        private AttributeChangedID _UIInstBnd;

        /// <summary>
        /// True while a stored-view handler is running. The designer attribute handler then returns
        /// at once, so attributes set here are not written back to the stored view.
        /// </summary>
        private bool _BOSet = false;
        /// <summary>
        /// True while a designer edit is being written to the stored view. Both stored-view
        /// handlers then do nothing, and the before handler leaves the change uncancelled.
        /// </summary>
        private bool _UISet = false;

        #endregion Attributes

        #region Constructor

        public PictureConnector(IPictureView BOInstance, Picture UIInstance)
        {
            _BOInstance = BOInstance;
            _UIInstance = UIInstance;

            // The delegates are kept in fields so that RemoveHandler can unsubscribe the same
            // instances that SetHandler added.
            _BOInstBnd = new PropertyBeforeChanged(BOInstance_BeforePropertyChanged);
            _BOInstAfterBnd = new PropertyChanged(BOInstance_AfterPropertyChanged);
            _BOInstAfterPropDel = new PropertyChanged(BOInstance_AfterPropertyDeleted);
            _UIInstBnd = new AttributeChangedID(UIInstance_AfterAttributeChanged);

            SetHandler();
        }

        #endregion Constructor

        #region Handler

        /// <summary>
        /// Sets the event handler.
        /// </summary>
        private void SetHandler()
        {
            _BOInstance.BeforePropertyChanged += _BOInstBnd;
            _BOInstance.AfterPropertyChanged += _BOInstAfterBnd;
            _BOInstance.PropertyDeleted += _BOInstAfterPropDel;

            _UIInstance.Events.AddAfterAttributeChangedID(_UIInstBnd);
        }

        /// <summary>
        /// Removes the event handler.
        /// </summary>
        private void RemoveHandler()
        {
            // Unsubscribes the same four delegates that SetHandler added. After this no event from
            // either side reaches the connector.
            _UIInstance.Events.SubAfterAttributeChangedID(_UIInstBnd);
            _BOInstance.BeforePropertyChanged -= _BOInstBnd;
            _BOInstance.AfterPropertyChanged -= _BOInstAfterBnd;
            _BOInstance.PropertyDeleted -= _BOInstAfterPropDel;
        }

        #endregion Handler

        #region Instance changes

        /// <summary>
        /// Sets the origin of a VisuItem.
        /// </summary>
        /// <param name="newOrigin">The new Origin.</param>
        /// <returns>True when done.</returns>
        private bool SetOrigin(Point NewOrigin)
        {
            bool Done = false;
            // The origin is only applied if PictureManager accepts it. If the check fails, the
            // result stays false and the caller cancels the change.
            if (PictureManager.Instance.CheckOrigin(NewOrigin))
                Done = PictureManager.Instance.DirectSetAttribute(_UIInstance, ItemAttributsID.AttrPos, NewOrigin);

            return Done;
        }

        /// <summary>
        /// Sets the size of a VisuItem.
        /// </summary>
        /// <param name="newSize">The new Size.</param>
        /// <returns>True when done.</returns>
        private bool SetSize(Picture uiInst, Size NewSize)
        {
            bool Done = false;
            if (PictureManager.Instance.CheckSize(NewSize))
            {
                // The finally block re-enables the controller even if setting the attribute
                // throws, so DisableBO and EnableBO always come in pairs here.
                try
                {
                    _BOCmdCtrl.DisableBO();
                    Done = PictureManager.Instance.DirectSetAttribute(uiInst, ItemAttributsID.AttrSize, NewSize);
                }
                finally
                {
                    _BOCmdCtrl.EnableBO();
                }
            }

            return Done;
        }
        #endregion Instance changes

        private bool IsDefaultLanguage
        {
            // Reads the portal's current language each time it is called, so the result follows
            // language switches.
            get { return _BOInstance.LanguagePortal.CurrentLanguage.IsDefault; }
        }
        #region Type instance changes

        /// <summary>
        /// Passes a change made on a type to every instance of it that has no value of its own for
        /// that property. An instance that holds its own key for the property keeps its own value.
        /// </summary>
        private void MakeInstanceUpdate(PropertyOwnerBase pictView, object newValue, object oldValue, int property)
        {
            foreach (PropertyOwnerBase instPictView in PictureManager.Instance.PictPortal.GetInstancesOf(pictView))
            {
                if (!instPictView.Properties.ContainsKey(property))
                {
                    Picture uiPicture = PictureManager.Instance.GetPicture(instPictView.ID, true);
                    // The designer picture is looked up by the instance's ID, so each matching
                    // instance's UI item is updated rather than this connector's picture.
                    DoMakeInstanceUpdate(uiPicture, newValue, oldValue, property);
                }
            }
        }

        private void DoMakeInstanceUpdate(Picture toUpdate, object newValue, object oldValue, int property)
        {
            switch ((eTypeProps)property)
            {
                case eTypeProps.PropPictWidth:
                    Size instSize = toUpdate.Size;
                    // The new value arrives boxed as a long. It must be unboxed as long before it
                    // is narrowed to int, because a direct (int) unbox of a boxed long would
                    // throw. For example, a type width change to 200 gives an instance of 640x480
                    // a size of 200x480.
                    instSize.Width = (int)(long)newValue;
                    SetSize(toUpdate, instSize);
                    break;

                case eTypeProps.PropPictHeight:
                    instSize = toUpdate.Size;
                    instSize.Height = (int)(long)newValue;
                    SetSize(toUpdate, instSize);
                    break;

                case eTypeProps.PropClear:
                    // Here newValue is already the plain Color taken out of the reference by the
                    // after-change handler, not the reference object.
                    PictureManager.Instance.DirectSetAttribute(toUpdate, ItemAttributsID.AttrBackgound, newValue);
                    break;

                case eTypeProps.PropBackPicture:
                    IBitmap bitmap = newValue as IBitmap;
                    PictureManager.Instance.DirectSetAttribute(toUpdate, ItemAttributsID.AttrPicture,
                        new ImageData(bitmap.BitmapData, bitmap.ID, (bitmap.ImageType == eImageType.Icone)));
                    break;
            }
        }

        #endregion

        #region BO

        /// <summary>
        /// Handles the "BeforePropertyChanged" to filter events, that shouldn't be handled.
        /// </summary>
        private void BOInstance_BeforePropertyChanged(IPropertyOwner sender, PropertyBeforeChangedEventArgs args)
        {
            // The change comes from the designer side, which has already updated the picture, so
            // it is allowed through unchanged.
            if (_UISet)
            {
                args.Canceled = false;
                return;
            }

            try
            {
                _BOSet = true;
                // Changes start out allowed. Only a failed check below turns Canceled on.
                args.Canceled = false;

                switch ((eTypeProps)args.Property)
                {
                    case eTypeProps.PropName:
                        if (IsDefaultLanguage)
                        {
                            // Disabled here and re-enabled in the after-handler once the rename is
                            // done; on rejection by CheckName it is re-enabled right away. A name
                            // longer than 32 characters is cancelled and re-enabled right away too.
                            _BOCmdCtrl.DisableBO();
                            // Example: a 33-character name is cancelled here, and CheckName is
                            // never called for it.
                            if (((string)args.NewValue).Length > 32)
                            {
                                args.Canceled = true;
                                _BOCmdCtrl.EnableBO();
                            }

                            if (!args.Canceled)
                            {
                                args.Canceled = !PictureManager.Instance.CheckName((string)args.NewValue);
                                if (args.Canceled)
                                {
                                    PictureManager.Instance.PictureNotRenamed((string)args.NewValue);
                                    _BOCmdCtrl.EnableBO();
                                }
                            }
                        }
                        break;

                    case eTypeProps.PropPictNumber:
                        // Disabled for every number change. It is re-enabled below only if the
                        // change is cancelled; otherwise the after-change handler re-enables it
                        // after ChangeNumber.
                        _BOCmdCtrl.DisableBO();
                        PropertyOwnerBase propBase = sender as PropertyOwnerBase;
                        // Only instances are checked. For a type, or a sender that is not a
                        // PropertyOwnerBase, the number is accepted without a check.
                        if (propBase != null && !propBase.IsType)
                            args.Canceled = !PictureManager.Instance.CheckNumber((int)(long)args.NewValue);
                        if (args.Canceled)
                            _BOCmdCtrl.EnableBO();
                        break;

                    case eTypeProps.PropPictPages:
                        PictureTypes typePict = PicturePersist.MapTypeToDesigner((ePictures)args.NewValue);

                        // The mapped flags are tested bit by bit. Any value that includes Startup
                        // goes through SetStartupPicture instead of setting the type attribute
                        // directly.
                        if ((typePict & PictureTypes.Startup) == PictureTypes.Startup)
                            args.Canceled = !PictureManager.Instance.SetStartupPicture(_UIInstance);
                        else
                            args.Canceled = !PictureManager.Instance.DirectSetAttribute(_UIInstance, ItemAttributsID.AttrType, typePict);
                        break;

                    #region Size/Position Properties
                    case eTypeProps.PropPictWidth:
                        // Only the changed dimension is replaced; the other keeps the picture's
                        // current value. SetSize's range check decides whether the change is
                        // cancelled.
                        Size newSize = _UIInstance.Size;
                        newSize.Width = (int)(long)args.NewValue;
                        args.Canceled = !SetSize(_UIInstance, newSize);
                        break;

                    case eTypeProps.PropPictHeight:
                        newSize = _UIInstance.Size;
                        newSize.Height = (int)(long)args.NewValue;
                        args.Canceled = !SetSize(_UIInstance, newSize);
                        break;

                    case eTypeProps.PropPictPosX:
                        // Only the changed coordinate is replaced, and a failed CheckOrigin
                        // cancels the change.
                        Point newOrigin = _UIInstance.Origin;
                        newOrigin.X = (int)(long)args.NewValue;
                        args.Canceled = !SetOrigin(newOrigin);
                        break;

                    case eTypeProps.PropPictPosY:
                        newOrigin = _UIInstance.Origin;
                        newOrigin.Y = (int)(long)args.NewValue;
                        args.Canceled = !SetOrigin(newOrigin);
                        break;
                    #endregion

                    #region Pict background
                    case eTypeProps.PropClear:
                        // The new value is a reference whose target is an ExtendedColor, and only
                        // its Color is handed to the designer picture.
                        args.Canceled = !PictureManager.Instance.DirectSetAttribute(_UIInstance, ItemAttributsID.AttrBackgound,
                            ((ExtendedColor)(((ReferenceObject)args.NewValue).RealObject)).Color);
                        break;

                    case eTypeProps.PropBackPicture:
                        IBitmap bitmap = ((ReferenceObject)args.NewValue).RealObject as IBitmap;
                        args.Canceled = !PictureManager.Instance.DirectSetAttribute(_UIInstance, ItemAttributsID.AttrPicture,
                                        new ImageData(bitmap.BitmapData, bitmap.ID, (bitmap.ImageType == eImageType.Icone)));
                        break;
                    #endregion
                }
            }
            finally
            {
                // Cleared in finally, so an exception inside the switch does not leave designer
                // edits blocked.
                _BOSet = false;
            }
        }

        private void BOInstance_AfterPropertyDeleted(IPropertyOwner sender, PropertyChangedEventArgs args)
        {
            // Deleting a property on a type does nothing here; only instances update their
            // designer picture.
            if (sender.IsType)
                return;

            PropertyBeforeChangedEventArgs bArgs = new PropertyBeforeChangedEventArgs(args.Property, (object)args.OldValue, (object)args.NewValue);
            // The before-change handler runs so the designer picture takes the value carried by
            // the event. The Canceled result is not read afterwards.
            BOInstance_BeforePropertyChanged(sender, bArgs);
        }

        /// <summary>
        /// Handles the "AfterPropertyChanged" to filter events, that shouldn't be handled.
        /// </summary>
        private void BOInstance_AfterPropertyChanged(IPropertyOwner sender, PropertyChangedEventArgs args)
        {
            if (_UISet)
                return;

            try
            {
                _BOSet = true;
                switch ((eTypeProps)args.Property)
                {
                    case eTypeProps.PropName:
                        // Finishes the rename started in the before handler, which called
                        // DisableBO only for the default language. So the matching EnableBO
                        // happens only under the same condition.
                        if (IsDefaultLanguage)
                        {
                            PictureManager.Instance.RenamePicture(_UIInstance, (string)args.NewValue);
                            _BOCmdCtrl.EnableBO();
                        }
                        break;

                    case eTypeProps.PropPictNumber:
                        // Runs after the before handler has accepted the number, then re-enables
                        // the controller that was disabled there.
                        PictureManager.Instance.ChangeNumber(_UIInstance, (int)(long)args.NewValue);
                        _BOCmdCtrl.EnableBO();
                        break;

                    case eTypeProps.PropClear:
                        // Background and picture changes on an instance were already applied in
                        // the before handler. Only a change on a type needs to reach its instances
                        // here.
                        if (sender.IsType)
                            MakeInstanceUpdate((PropertyOwnerBase)sender, ((ExtendedColor)((ReferenceObject)args.NewValue).RealObject).Color, null, args.Property);
                        break;

                    case eTypeProps.PropBackPicture:
                        if (sender.IsType)
                            MakeInstanceUpdate((PropertyOwnerBase)sender,
                                                ((ReferenceObject)args.NewValue).RealObject as IBitmap, null, args.Property);
                        break;

                    case eTypeProps.PropPictWidth:
                    case eTypeProps.PropPictHeight:
                        // A type's width or height is passed unchanged as the boxed long that
                        // DoMakeInstanceUpdate unboxes.
                        if (sender.IsType)
                            MakeInstanceUpdate((PropertyOwnerBase)sender, args.NewValue, null, args.Property);
                        break;
                }
            }
            finally
            {
                _BOSet = false;
            }
        }
        #endregion BO

        #region UI
        /// <summary>
        /// Handles the "AttributeChanged" for the VisuItem.
        /// </summary>
        private bool UIInstance_AfterAttributeChanged(VisuItem Item, int AttribID, object Value)
        {
            // The attribute was set by a stored-view handler, so writing it back would loop. The
            // change is still reported as accepted.
            if (_BOSet)
                return true;

            try
            {
                _UISet = true;

                // Only name and number are written back. Other attribute IDs leave the stored view
                // unchanged and still return true.
                switch (AttribID)
                {
                    case ItemAttributsID.AttrName:
                        try
                        {
                            _BOUICmdCtrl.DisableBO();
                            // Setting these properties raises the stored-view events. Because
                            // _UISet is true, those handlers let the change through without acting
                            // on it.
                            _BOInstance.Name = _UIInstance.ItemName;
                        }
                        finally
                        {
                            _BOUICmdCtrl.EnableBO();
                        }
                        break;
                    case ItemAttributsID.AttrNumber:
                        try
                        {
                            _BOUICmdCtrl.DisableBO();
                            _BOInstance.Number = _UIInstance.Number;
                        }
                        finally
                        {
                            _BOUICmdCtrl.EnableBO();
                        }
                        break;
                }
            }
            finally
            {
                _UISet = false;
            }
            return true;
        }
        #endregion UI

        #region IItemConnector contract

        /// <summary>
        /// Disconnects the BO with UI.
        /// </summary>
        public void Dispose()
        {
            RemoveHandler();
            // The references are dropped after unsubscribing, so ConnectedTo and ConnectedBO
            // return null from then on.
            _BOInstance = null;
            _UIInstance = null;
        }

        /// <summary>
        /// The connected object.
        /// </summary>
        public VisuItem ConnectedTo
        {
            get { return _UIInstance; }
        }

        /// <summary>
        /// The connected object (UI only) (Can be the HMI ...)
        /// </summary>
        public object ConnectedBO
        {
            get { return _BOInstance; }
        }

        /// <summary>
        /// Temporarly Disable the connection.
        /// </summary>
        public void Disable()
        {
            // Setting both flags makes all three handlers return early. Stored-view changes are
            // still not cancelled, and designer changes are still reported as accepted.
            _BOSet = _UISet = true;
        }

        /// <summary>
        /// Reenable the Connection.
        /// </summary>
        public void Enable()
        {
            _BOSet = _UISet = false;
        }
        #endregion IItemConnector contract

        #region Get/Set properties
        /// <summary>
        /// UI designer item id
        /// </summary>
        public Guid UIID { get { return _UIInstance.ID; } }
        /// <summary>
        /// BO item id
        /// </summary>
        public Guid BOID { get { return _BOInstance.ID; } }

        // A picture follows its stored view through the property events above, so the item update
        // calls have nothing more to do for it.
        void IItemConnector.UpdateVisuItem() { }
        void IItemConnector.UpdateFromVisuItem() { }
        void IItemConnector.UpdateVisuItemOnly() { }
        void IItemConnector.UpdateVisuItemTextOnly() { }
        void IItemConnector.UpdateVisuItemGradientOnly() { }
        void IItemConnector.UpdateVisuItemStyleOnly() { }
        void IItemConnector.UpdateVisuItemHelpControlOnly() { }
        #endregion Get/Set properties
    }
}
