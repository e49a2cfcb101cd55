/*
 * Keeps a designer form in step with layer changes. The handler is built as an after-set handler
 * and maps the Layer Information attribute to LayerUpdate. LayerUpdate clears the current picture
 * item selection, repaints the assembly panel with its children and then passes the change on to
 * the form.
 */
using System;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;

namespace GALVONIX.DesignerView.Plugin
{
    class GlobalAttributeHandler : AttributeHandler
    {
        public GlobalAttributeHandler(DesignerForm Form)
            : base(Form, HandlerType.AfterSetHandler)
        {
        }

        protected override void InitializeMap()
        {
            _AfterUpdateSetMap.Add((int)Layer.Attributes.Information, LayerUpdate);
        }

        private bool LayerUpdate(VisuItem Updated, SetAction Action, Object Item)
        {
            _Form.AssemblyPanel.StateHandler.SelectPictureItem(null);
            _Form.AssemblyPanel.Invalidate(true);
            _Form.LayerUpdate(Updated, Action, Item);
            return true;
        }
    }
}
