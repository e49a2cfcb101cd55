// Stand-in for the studio's picture model: the events a designer item raises when its attributes or sets change.
using System;
using System.Collections.Generic;
namespace GALVONIX.DesignerModel.ItemEvents
{
    public enum SetAction
    {
        Create,
        Update,
        Remove,
        Changed,
        Inserted,
        Removed
    }
    public delegate bool AttributeChangedID(VisuItem Item, int AttribID, object Value);
    public delegate bool SetChangedID(VisuItem Item, int AttribID, SetAction Action, object Value);
    public class ItemEventList
    {
        private readonly List<AttributeChangedID> _Before = new List<AttributeChangedID>(), _After = new List<AttributeChangedID>();
        private readonly List<SetChangedID> _BeforeSet = new List<SetChangedID>(), _AfterSet = new List<SetChangedID>();
        public void AddBeforeAttributeChangedID(AttributeChangedID Handler) => _Before.Add(Handler);
        public void SubBeforeAttributeChangedID(AttributeChangedID Handler) => _Before.Remove(Handler);
        public void AddAfterAttributeChangedID(AttributeChangedID Handler) => _After.Add(Handler);
        public void SubAfterAttributeChangedID(AttributeChangedID Handler) => _After.Remove(Handler);
        public void AddBeforeSetChangeHandler(SetChangedID Handler) => _BeforeSet.Add(Handler);
        public void SubBeforeSetChangeHandler(SetChangedID Handler) => _BeforeSet.Remove(Handler);
        public void AddAfterSetChangeHandler(SetChangedID Handler) => _AfterSet.Add(Handler);
        public void SubAfterSetChangeHandler(SetChangedID Handler) => _AfterSet.Remove(Handler);
        public bool BeforeAttributeChanged(VisuItem Item, int AttribID, object Value)
        {
            foreach (AttributeChangedID h in _Before.ToArray())
                if (!h(Item, AttribID, Value))
                    return false;
            return true;
        }
        public void AfterAttributeChanged(VisuItem Item, int AttribID, object Value)
        {
            foreach (AttributeChangedID h in _After.ToArray())
                h(Item, AttribID, Value);
        }
        public bool BeforeSetChanged(VisuItem Item, int AttribID, SetAction Action, object Value)
        {
            foreach (SetChangedID h in _BeforeSet.ToArray())
                if (!h(Item, AttribID, Action, Value))
                    return false;
            return true;
        }
        public void AfterSetChanged(VisuItem Item, int AttribID, SetAction Action, object Value)
        {
            foreach (SetChangedID h in _AfterSet.ToArray())
                h(Item, AttribID, Action, Value);
        }
    }
}
