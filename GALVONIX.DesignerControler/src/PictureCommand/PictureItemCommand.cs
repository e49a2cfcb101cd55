/*
 * Base class and two concrete undoable commands that act on items inside one picture.
 * PictureItemSetCommand keeps item IDs and, outside assembly mode, the item objects. Each execute,
 * redo and undo loads the picture by name, rebuilds the item set from the IDs if needed, calls the
 * subclass hook and saves the picture. In assembly mode it then drops the set again. Only execute
 * runs in a transaction. The rename and attribute subclasses each handle exactly one item and keep
 * old and new values from construction so that undo can restore them.
 */
using System;
using System.Collections.Generic;

using System.Globalization;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Helper abstract class that provides the constructor and operations
    /// needed to implement command
    /// </summary>
    abstract class PictureItemSetCommand :PictureCommand, ICommandNotify
    {
        /// <summary>
        /// Name and ID of each target item, kept so the items can be found again in the picture
        /// when the object references are not held.
        /// </summary>
        protected IDData[] _IDSet;  
        /// <summary>
        /// True when the picture has a connector; in that mode item objects are not kept between
        /// runs.
        /// </summary>
        protected bool _AssemblyMode;

        /// <summary>
        /// Null means the set must be rebuilt from _IDSet before use.
        /// </summary>
        protected PictureItem[] _ItemSet;

        protected abstract bool DoItemSetCommand(Picture Used);

        protected abstract bool RedoItemSetCommand(Picture Used);

        protected abstract bool UndoItemSetCommand(Picture Used);

        protected abstract string CommandType
        {
            get;
        }

        public PictureItemSetCommand(Picture Used, PictureItem[] Modify)
            :base (Used)
        {
            SetIDData(Modify);
            // Set only by the array constructor; the single-item constructor leaves it false and
            // keeps the item object.
            _AssemblyMode = (Used.Connector != null);
            _ItemSet = _AssemblyMode? null: Modify;
        }

        protected void SetIDData(PictureItem[] Modify)
        {
            _IDSet = new IDData[Modify.Length];
            for (int i = 0; i < _IDSet.Length; ++i)
            {
                _IDSet[i] = new IDData(Modify[i].ItemName, Modify[i].ID);
            }
        }

        public PictureItemSetCommand(Picture Used, PictureItem Modify)
            : base(Used)
        {
            _IDSet = new IDData[1];
            _IDSet[0] = new IDData(Modify.ItemName, Modify.ID);
            _ItemSet = new PictureItem[] { Modify };
        }

        /// <summary>
        /// If used with an assembly it is possible that the diagram is changing
        /// after the constructor is called and before the command is used. Therefore
        /// it re-creates the item list from the ID list every time a command is performed.
        /// This could cause some command records to be empty.
        /// </summary>
        protected bool createItemSet(Picture Use)
        {
            // A held set is reused as it is; outside assembly mode it is never cleared, so it
            // stays the set given at construction.
            if (_ItemSet != null)
            {
                return true;
            }
            List<PictureItem> AddSet = new List<PictureItem>();
            for (int i = 0; i < _IDSet.Length; ++i)
            {
                // Items no longer in the picture are skipped; for example, three IDs with one item
                // deleted give a set of two.
                PictureItem Modify = Use.GetItem(_IDSet[i].ID);
                if (Modify != null)
                {
                    AddSet.Add(Modify);
                }
            }
            _ItemSet = AddSet.ToArray();
            // DoExecute, RedoExecute and UndoExecute ignore this result, so an empty set reaches
            // the subclass hook, where the single-item subclasses' length checks return false.
            return (_ItemSet.Length != 0);
        }
        protected void disposeSet()
        {
            // Clearing the set in assembly mode forces the next run to look the items up again by
            // ID.
            if (_AssemblyMode)
                _ItemSet = null;
        }

        /// <summary>
        /// Call this only on delete items command
        /// </summary>
        protected void UnconnectRemoved()
        {
            if (_ItemSet != null)
            {
                foreach (PictureItem pictItem in _ItemSet)
                {
                    // Acts only on the current set; in assembly mode, after disposeSet has run,
                    // the set is null and nothing happens.
                    pictItem.UnConnect();
                }
            }
        }
        /// <summary>
        /// Perform the item set command
        /// </summary>
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                this.DisableBO();
                bool discarded;
                Picture Use = GetPicture(_Picture.Name, out discarded);
                // The set must exist before the hook runs, because the hooks index _ItemSet
                // directly.
                createItemSet(Use);
                bool result = DoItemSetCommand(Use);
                SavePicture(discarded, Use);
                CommitTrans(transKey);
                return result;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException(CommandType + " command execution failed", ex);
            }
            finally
            {
                // disposeSet sits in finally so the next run rebuilds the set even after a
                // failure.
                disposeSet();
                this.EnableBO();
            }
            return false;
        }

        /// <summary>
        /// Unlike DoExecute, no transaction is opened here, so a failure is only logged.
        /// </summary>
        protected override bool RedoExecute()
        {
            try
            {
                this.DisableBO();
                bool discarded;
                Picture Use = GetPicture(_Picture.Name, out discarded);
                createItemSet(Use);
                bool result = this.RedoItemSetCommand(Use);
                SavePicture(discarded, Use);
                return result;
            }
            catch (Exception ex)
            {
                LogException("redo " + CommandType + " command execution failed", ex);
            }
            finally
            {
                disposeSet();
                this.EnableBO();
            }
            return false;
        }
        protected override bool UndoExecute()
        {
            try
            {
                DisableBO();
                bool discarded;
                Picture Use = GetPicture(_Picture.Name, out discarded);
                createItemSet(Use);
                bool result = this.UndoItemSetCommand(Use);
                SavePicture(discarded, Use);
                return result;
            }
            catch (Exception ex)
            {
                LogException("undo " + CommandType + " command execution failed", ex);
            }
            finally
            {
                disposeSet();
                this.EnableBO();
            }
            return false;
        }
        /// <summary>
        /// default no action
        /// </summary>
        public virtual bool NotifyUndo()
        {
            return true;
        }

        public virtual bool NotifyRedo()
        {
            return true;
        }

    }

    /// <summary>
    /// Implements rename after split
    /// </summary>
    class PictureItemRenameCommand : PictureItemSetCommand
    {
        string _Old;
        string _New;

        public PictureItemRenameCommand(Picture Used, PictureItem Modify, string New)
            : base(Used, Modify)
        {
            _Old = Modify.ItemName;
            _New = New;
        }

        protected override bool DoItemSetCommand(Picture Used)
        {
            // A rebuilt set is empty if the item has vanished; returning false reports that
            // without touching the picture.
            if (this._ItemSet.Length != 1)
                return false;
            return Used.RenameItem(this._ItemSet[0], _New);
        }

        protected override bool RedoItemSetCommand(Picture Used)
        {
            if (this._ItemSet.Length != 1)
                return false;
            return Used.RenameItem(this._ItemSet[0], _New);
        }

        protected override bool UndoItemSetCommand(Picture Used)
        {
            if (this._ItemSet.Length != 1)
                return false;
            // Gives the item back the name it had when the command was built.
            return Used.RenameItem(this._ItemSet[0], _Old);
        }

        protected override string CommandType
        {
            get { return "rename item"; }
        }
    }

    /// <summary>
    /// Class for setting an attribute value
    /// </summary>
    class PictureItemAttributeCommand : PictureItemSetCommand
    {
        int _AttributeID;
        object _NewValue;
        object _OldValue;

        public PictureItemAttributeCommand(Picture Used, PictureItem Modify, int AttributeID, object AttributeValue)
            : base(Used, Modify)
        {
            _AttributeID = AttributeID;
            _NewValue = AttributeValue;
            // The old value is captured at construction, so undo restores that value even if the
            // attribute changed in between.
            _OldValue = Modify.GetAttribute(AttributeID);
        }
        public PictureItemAttributeCommand(Picture Used, PictureItem Modify, object AttributeValue)
            : base(Used, Modify)
        {
            // -1 selects the Localize culture instead of a numbered attribute.
            _AttributeID = -1;
            _NewValue = AttributeValue;
            _OldValue = Modify.Localize;
        }

        protected override bool DoItemSetCommand(Picture Used)
        {
            if (_ItemSet.Length != 1)
                return false;
            PictureItem Modify = _ItemSet[0];
            if (_AttributeID < 0)
            {
                // A value that is not a CultureInfo becomes null through the as cast.
                Modify.Localize= _NewValue as CultureInfo;
                return true;
            }
            Modify.SetAttribute(_AttributeID, _NewValue);
            return true;
        }

        protected override bool RedoItemSetCommand(Picture Used)
        {
            // Redo reapplies the new value exactly as DoExecute does, including the single-item
            // check.
            return DoItemSetCommand(Used);
        }

        protected override bool UndoItemSetCommand(Picture Used)
        {
            if (_ItemSet.Length != 1)
                return false;
            PictureItem Modify = _ItemSet[0];
            if (_AttributeID < 0)
            {
                Modify.Localize = _OldValue as CultureInfo;
                return true;
            } 
            Modify.SetAttribute(_AttributeID, _OldValue);
            return true;
        }
        protected override string CommandType
        {
            get { return "attribute item"; }
        }
    }
}
