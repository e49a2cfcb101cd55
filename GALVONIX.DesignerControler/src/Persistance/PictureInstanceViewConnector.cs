/*
 * Links an InstancePortal business object to a PictureList in the designer, copying dimension and
 * picture-type changes from the portal into the matching picture header. The constructor
 * subscribes to the portal's change event, and Dispose unsubscribes and drops both references.
 * Disable and Enable switch flags that make the handler return early. All the IItemConnector
 * update methods and BOID throw NotSupportedException.
 */
using System;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using System.Drawing;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Picture;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;

namespace GALVONIX.DesignerControler.Persistance
{
    internal class PictureInstanceViewConnector : IItemConnector
    {
        private InstancePortal _BOInstance;
        /// <summary>
        /// One delegate instance is kept so that RemoveHandler detaches exactly what SetHandler
        /// attached.
        /// </summary>
        private PictureViewInstanceEventHandler _BOInstAfterBnd;

        private PictureList _UIInstance;

        /// <summary>
        /// Disable and Enable always set both flags together; only _UISet is read, to skip incoming
        /// changes.
        /// </summary>
        private bool _BOSet, _UISet;
        
        public PictureInstanceViewConnector(InstancePortal BOInstance, PictureList UIInstance)
        {
            _BOInstance = BOInstance;
            _UIInstance = UIInstance;
           
            _BOInstAfterBnd = new PictureViewInstanceEventHandler(BOInstance_AfterPropertyChanged);

            // Subscribing here means the portal holds a reference to this connector until Dispose
            // is called.
            SetHandler();
        }

        private void SetHandler()
        {
            _BOInstance.OnChangedAttributeInstanceProperty += _BOInstAfterBnd;
        }

        private void RemoveHandler()
        {
            _BOInstance.OnChangedAttributeInstanceProperty -= _BOInstAfterBnd;
        }

        private void BOInstance_AfterPropertyChanged(IPictureView item, PictureViewInstanceEventArgs args)
        {
            // While disabled, portal changes are not forwarded to the list.
            if (_UISet)
                return;

            try
            {
                // The finally block clears _BOSet again on every exit path, including the early
                // returns below.
                _BOSet = true;

                // If checkName returns true for the item's name, nothing is updated.
                if (_UIInstance.checkName(item.Name))
                    return;

                // The header is changed only when IsDiscarded is true for the name.
                if (_UIInstance.IsDiscarded(item.Name))
                {
                    //Update dimension
                    if (args.Attribute is GALVONIX.PictureDesign.BusinessObjects.Attribute.Picture.Dimensions)
                    {
                        PictureHeader h = _UIInstance.GetHeader(item.Name);
                        // SizeX and SizeY must be GenericProperty<long>, or the cast throws; for
                        // example, 640 and 480 give Size(640, 480), narrowed to int.
                        h.Size = new Size((int)((GenericProperty<long>)item.Dimension.SizeX).Value, (int)((GenericProperty<long>)item.Dimension.SizeY).Value);
                        _UIInstance.UpdateHeader(h);
                    }
                    //Update Picture Type
                    else if (args.Attribute is PictureType)
                    {
                        PictureHeader h = _UIInstance.GetHeader(item.Name);
                        // The designer type is derived from the whole item, not from the event
                        // argument.
                        h.PictureType = PicturePersist.MapTypeToDesigner(item);
                        _UIInstance.UpdateHeader(h);
                    }
                }
            }
            finally
            {
                _BOSet = false;
            }
        }

        #region IItemConnector Members

        public VisuItem ConnectedTo
        {
            get { return _UIInstance; }
        }

        public object ConnectedBO
        {
            get { return _BOInstance; }
        }

        public void Dispose()
        {
            RemoveHandler();

            // After Dispose, UIID would dereference a null list.
            _BOInstance = null;
            _UIInstance = null;
        }

        public void Disable()
        {
            // Both flags are set to true, so the handler returns at once.
            _BOSet = _UISet = true;
        }

        public void Enable()
        {
            _BOSet = _UISet = false;
        }

        #endregion

        #region IItemConnector Members


        /// <summary>
        /// These update methods all throw, so callers must not use this connector for them.
        /// </summary>
        public virtual void UpdateVisuItem()
        {
            throw new NotSupportedException();
        }

        public virtual void UpdateFromVisuItem()
        {
            throw new NotSupportedException();
        }

        public virtual void UpdateVisuItemOnly()
        {
            throw new NotSupportedException();
        }

        public virtual void UpdateVisuItemTextOnly()
        {
            throw new NotSupportedException();
        }

        public virtual void UpdateVisuItemGradientOnly()
        {
            throw new NotSupportedException();
        }

        public virtual void UpdateVisuItemStyleOnly()
        {
            throw new NotSupportedException();
        }

        public virtual void UpdateVisuItemHelpControlOnly()
        {
            throw new NotSupportedException();
        }

        public Guid UIID
        {
            get { return _UIInstance.ID; }
        }

        public Guid BOID
        {
            get { throw new NotSupportedException(); }
        }

        #endregion
    }
}
