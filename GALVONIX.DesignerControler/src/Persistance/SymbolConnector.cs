/*
 * Pushes edits made on a designer static symbol back to its symbol business object. An
 * after-attribute-changed handler copies the item name for attribute 0, the template flag for
 * attribute 10, and the serialized graphic with its image, color and gradient IDs and its border
 * size for attribute 11. The _BOSet and _UISet flags keep a change from being copied while the
 * connector is disabled or while the business object is being written. The IItemConnector update
 * members all throw, so this connector only carries changes from the UI to the business object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.GraphicEngine;

using CS = GALVONIX.DesignerModel;
using CS_ITMEvent = GALVONIX.DesignerModel.ItemEvents;

namespace GALVONIX.DesignerControler.Persistance
{
    class SymbolConnector : CS.IItemConnector
    {
        private CS.StaticSymbol _UISymbol;
        private ISymbol _BOSymbol;
        private CS_ITMEvent.AttributeChangedID _UIBnd;

        /// <summary>
        /// While true, UI attribute changes are ignored; Disable sets it together with _UISet.
        /// </summary>
        private bool _BOSet = false;
        private bool _UISet = false;

        public ISymbol BOSymbol
        {
            get { return _BOSymbol; }
        }

        public SymbolConnector(ISymbol BOSymbol, CS.StaticSymbol UISymbol)
        {
            _UISymbol = UISymbol;
            _BOSymbol = BOSymbol;
            _UIBnd = new GALVONIX.DesignerModel.ItemEvents.AttributeChangedID(UISymbol_AfterAttributeChanged);
            SetHandler();
        }

        private void SetHandler()
        {
            _UISymbol.Events.AddAfterAttributeChangedID(_UIBnd);
        }

        private void RemoveHandler()
        {
            _UISymbol.Events.SubAfterAttributeChangedID(_UIBnd);
        }

        /// <summary>
        /// Always returns true; attribute IDs other than 0, 10 and 11 change nothing.
        /// </summary>
        private bool UISymbol_AfterAttributeChanged(CS.VisuItem Item, int AttribID, object Value)
        {
            if (_BOSet) return true;
            _UISet = true;
            switch (AttribID)
            {
                case 0:
                    _BOSymbol.Name = _UISymbol.ItemName;
                    break;
                case 11:
                    // The whole graphic is serialized again, and its border width and height
                    // become the stored symbol size.
                    VisuSymbolEx gr = _UISymbol.Graphic;
                    Rectangle border = gr.Border;
                    List<Guid> imgId = new List<Guid>(), colId = new List<Guid>();
                    List<GradientBaseInfo> gradientId = new List<GradientBaseInfo>();
                    imgId.AddRange(gr.GetImageID());
                    colId.AddRange(gr.GetColorID());
                    gradientId.AddRange(gr.GetGradientID());
                    _BOSymbol.SetNewBinaryData(gr.GetBinaryData(), gr.Image, border.Width, border.Height, imgId, colId, gradientId);
                    break;
                case 10:
                    _BOSymbol.UseAsTemplate = _UISymbol.UseAsTemplate;
                    break;
            }
            _UISet = false;
            return true;
        }

        #region IItemConnector Members

        public void Dispose()
        {
            RemoveHandler();
            // The handler is removed before the references are dropped, so a later UI change
            // cannot reach a null business object.
            _UISymbol = null; _BOSymbol = null;
        }

        public GALVONIX.DesignerModel.VisuItem ConnectedTo
        {
            get { return _UISymbol; }
        }

        public Object ConnectedBO
        {
            get { return _BOSymbol; }
        }

        public void Disable()
        {
            // Both flags together make the attribute handler return without copying anything until
            // Enable is called.
            _BOSet = _UISet = true;
        }

        public void Enable()
        {
            _BOSet = _UISet = false;
        }

        /// <summary>
        /// Loading from the business object is not offered by this connector; each of these members
        /// throws NotSupportedException.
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
            get { return _UISymbol.ID; }
        }

        public Guid BOID
        {
            get { return _BOSymbol.ID; }
        }

        #endregion
    }
}
