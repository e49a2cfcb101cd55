using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Resources;
using ItemEvents = GALVONIX.DesignerModel.ItemEvents;

namespace GALVONIX.DesignerView.Plugin
{
    /// <summary>
    /// This is an abstract class to control changes in objects.
    /// </summary>
    abstract class AttributeHandler : GALVONIX.DesignerView.PluginForm.IBaseHandler
    {
        #region Constructor
        /// <summary>
        /// Initialize instance of handler.
        /// </summary>
        /// <param name="Form">pointer to based form</param>
        public AttributeHandler(DesignerForm Form) : this(Form, HandlerType.AllHandler)
        {
        }

        /// <summary>
        /// Initialize Instance of handler
        /// </summary>
        /// <param name="Form">designer form</param>
        /// <param name="Used">used handler</param>
        public AttributeHandler(DesignerForm Form, HandlerType Used)
        {
            // The flags are read on every add and every remove. They never change after
            // construction, so subscribe and unsubscribe stay symmetric.
            _UsedHandlers = Used;
            _Form = Form;
            _VisuItem = new List<VisuItem>();
            // This is a virtual call from the constructor. Derived field initializers have already
            // run, but a derived constructor body has not.
            InitializeMap();
        }
        #endregion

        #region Attributes and enumerations
        /// <summary>
        /// The designer form the handler works on.
        /// </summary>
        protected DesignerForm _Form;
        /// <summary>
        /// Items the handlers are registered at.
        /// </summary>
        private List<VisuItem> _VisuItem;
        /// <summary>
        /// Handler to know the used handler.
        /// </summary>
        private HandlerType _UsedHandlers = HandlerType.AllHandler;

        /// <summary>
        /// Fills the update maps.
        /// </summary>
        protected abstract void InitializeMap();

        /// <summary>
        /// Specifies which events should be used.
        /// </summary>
        [Flags]
        public enum HandlerType
        {
            NoHandler = 0,                          // do nothing
            BeforeHandler = 0x01,                   // use before event for modifying data
            AfterHandler = 0x02,                    // after event for deleting and updating
            BeforeSetHandler = 0x04,                // executed before set operation
            /// <summary>
            /// 0x08 is not used. AllHandler covers all defined bits, so every Use* check is true
            /// for it.
            /// </summary>
            AfterSetHandler = 0x10,                 // executed after set operation happend
            AllHandler = 0xffff,                     // use all of them
        }

        /// <summary>
        /// Delegate to the Modify operation.
        /// </summary>
        /// <returns>true is modify was done.</returns>
        protected delegate bool NewDataValue(VisuItem Item, object NewValue);
        /// <summary>
        /// Delegate to the Update\Delete operation. Returns true if it was accepted, false
        /// if it should be canceled.
        /// </summary>
        /// <returns>true if the update was accepted, false to cancel</returns>
        protected delegate bool UpdateSetItem(VisuItem Item, ItemEvents.SetAction Action, object NewValue);

        /// <summary>
        /// Hash map that contains all ids to the before update functions.
        /// </summary>
        protected Dictionary<int, NewDataValue> _BeforeUpdateMap = new Dictionary<int, NewDataValue>();
        /// <summary>
        /// Hash map that contains all note ids to the after update functions
        /// </summary>
        protected Dictionary<int, NewDataValue> _AfterUpdateMap = new Dictionary<int, NewDataValue>();
        /// <summary>
        /// Hash map that contains all note ids to the before update functions for sets changes.
        /// </summary>
        protected Dictionary<int, UpdateSetItem> _BeforeUpdateSetMap = new Dictionary<int, UpdateSetItem>();
        /// <summary>
        /// Hash map that contains all note ids to the after update functions for sets changes
        /// </summary>
        protected Dictionary<int, UpdateSetItem> _AfterUpdateSetMap = new Dictionary<int, UpdateSetItem>();

        #endregion

        #region Methodes for handling multi handling methodes
        /// <summary>
        /// Test if the before map is active.
        /// </summary>
        private bool UseBeforeHandler
        {
            get { return (_UsedHandlers & HandlerType.BeforeHandler) == HandlerType.BeforeHandler; }
        }

        /// <summary>
        /// Test if the before set map is active
        /// </summary>
        private bool UseBeforeSetHandler
        {
            get { return (_UsedHandlers & HandlerType.BeforeSetHandler) == HandlerType.BeforeSetHandler; }
        }

        /// <summary>
        /// Test if the after map is active.
        /// </summary>
        private bool UseAfterHandler
        {
            get { return (_UsedHandlers & HandlerType.AfterHandler) == HandlerType.AfterHandler; }
        }

        /// <summary>
        /// Test if the after set map is active
        /// </summary>
        private bool UseAfterSetHandler
        {
            get { return (_UsedHandlers & HandlerType.AfterSetHandler) == HandlerType.AfterSetHandler; }
        }

        /// <summary>
        /// Adds the current handler to the map.
        /// </summary>
        /// <param name="VisuItem">list of items</param>
        public void AddHandler(VisuItem VisuItem)
        {
            if (_VisuItem.Count > 0)
            {
                // A handler may only be attached to one set of items at a time; call RemoveHandler
                // before adding again.
                throw new ArgumentException("RemoveHandler call missed");
            }
            _VisuItem.Add(VisuItem);
            AddItemHandler(VisuItem);
        }

        public void AddHandler(VisuItem[] VisuItem)
        {
            if (_VisuItem.Count > 0)
            {
                throw new ArgumentException("RemoveHandler call missed");
            }
            _VisuItem.AddRange(VisuItem);
            // The loop runs over the stored list, which was empty before AddRange, so it covers
            // exactly the new items; duplicates in the array are subscribed twice.
            for (int i = 0; i < _VisuItem.Count; i++)
            {
                AddItemHandler(_VisuItem[i]);
            }
        }

        /// <summary>
        /// Splitted methode to initialize the like configured handler.
        /// </summary>
        private void AddItemHandler(VisuItem Item)
        {
            if (UseBeforeHandler)
            {
                Item.Events.AddBeforeAttributeChangedID(BeforeAttributeChanged);
            }
            if (UseAfterHandler)
            {
                Item.Events.AddAfterAttributeChangedID(AfterAttributeChanged);
            }
            if (UseBeforeSetHandler)
            {
                Item.Events.AddBeforeSetChangeHandler(BeforeSetUpdate);
            }
            if (UseAfterSetHandler)
            {
                Item.Events.AddAfterSetChangeHandler(AfterSetUpdate);
            }
        }

        /// <summary>
        /// Updates the list so the hander event is updated for the new list by
        /// deleting the handler to obsolete items and adding new ones too.
        /// </summary>
        /// <param name="VisuItem">List of visu items</param>
        public void UpdateHandler(VisuItem[] VisuItem)
        {
            List<VisuItem> ToDelete = new List<VisuItem>();

            ToDelete.AddRange(_VisuItem);
            for (int idx = 0; idx < VisuItem.Length; idx++)
            {
                // Items in both the old and the new list keep their subscription. Items only in
                // the old list are left in ToDelete and are unsubscribed afterwards.
                if (ToDelete.Contains(VisuItem[idx]))
                {
                    // Remove
                    ToDelete.Remove(VisuItem[idx]);
                    continue;
                }
                // Add New Item to list
                AddItemHandler(VisuItem[idx]);
                // To keep in mind for later delete, prepare it
                _VisuItem.Add(VisuItem[idx]);
            }
            RemoveHandler(ToDelete);
        }

        /// <summary>
        /// Methode that does the remove operation
        /// </summary>
        /// <param name="ToDelete"></param>
        private void RemoveHandler(List<VisuItem> ToDelete)
        {
            // unregister
            if (ToDelete.Count > 0)
            {
                for (int idx = 0; idx < ToDelete.Count; idx++)
                {
                    if (UseBeforeHandler)
                    {
                        ToDelete[idx].Events.SubBeforeAttributeChangedID(BeforeAttributeChanged);
                    }
                    if (UseAfterHandler)
                    {
                        ToDelete[idx].Events.SubAfterAttributeChangedID(AfterAttributeChanged);
                    }
                    if (UseBeforeSetHandler)
                    {
                        ToDelete[idx].Events.SubBeforeSetChangeHandler(BeforeSetUpdate);
                    }
                    if (UseAfterSetHandler)
                    {
                        ToDelete[idx].Events.SubAfterSetChangeHandler(AfterSetUpdate);
                    }
                    _VisuItem.Remove(ToDelete[idx]);
                }
            }
        }


        /// <summary>
        /// Removes the current handler from the map.
        /// </summary>
        public void RemoveHandler()
        {
            // A copy is passed because the helper removes entries from _VisuItem while it
            // iterates.
            RemoveHandler(new List<VisuItem>(_VisuItem));
            _VisuItem.Clear();
        }

        /// <summary>
        /// Specify before attribute changed methode handler.
        /// </summary>
        private bool BeforeAttributeChanged(VisuItem VisuItem, int AttributeID, object NewValue)
        {
            // An ID with no before-map entry shows the not-implemented dialog and returns false,
            // which rejects the change.
            if (_BeforeUpdateMap.ContainsKey(AttributeID))
            {
                return _BeforeUpdateMap[AttributeID](VisuItem, NewValue);
            }
            NotImpl();
            return false;
        }

        /// <summary>
        /// Update/Delte methode handler.
        /// </summary>
        private bool AfterAttributeChanged(VisuItem VisuItem, int AttributeID, object NewValue)
        {
            // Unlike the before handler, an ID with no mapping is accepted as true.
            return !_AfterUpdateMap.ContainsKey(AttributeID) || _AfterUpdateMap[AttributeID](VisuItem, NewValue);
        }

        /// <summary>
        /// Before set methode inheritage.
        /// </summary>
        private bool BeforeSetUpdate(VisuItem Item, int AttributeID, ItemEvents.SetAction Action, object NewValue)
        {
            return !_BeforeUpdateSetMap.ContainsKey(AttributeID) || _BeforeUpdateSetMap[AttributeID](Item, Action, NewValue);
        }

        /// <summary>
        /// After set methode inheritage.
        /// </summary>
        private bool AfterSetUpdate(VisuItem Item, int AttributeID, ItemEvents.SetAction Action, object NewValue)
        {
            return !_AfterUpdateSetMap.ContainsKey(AttributeID) || _AfterUpdateSetMap[AttributeID](Item, Action, NewValue);
        }
        #endregion

        #region Methodes to control a simple not implemented message dialog
        /// <summary>
        /// Show a stub called dialog.
        /// </summary>
        public static void NotImpl()
        {
            GALVONIXMessageBox messageBox = new GALVONIXMessageBox(Res.Text("DlgNotImp"),
                                                         Res.Text("DlgStubCalled"),
                                                         new string[] { Res.Text("DlgClose") });
            messageBox.Text = Res.Text("DlgInformation");
            // The dialog is modal, so the attribute change waits until the user closes it.
            messageBox.ShowDialog();
        }
        #endregion
    }
}
