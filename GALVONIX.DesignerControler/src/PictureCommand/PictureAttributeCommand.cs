/*
 * Undoable command that changes one attribute of a whole picture, or its localization culture when
 * no attribute ID is given. The previous value is read in the constructor, so undo restores the
 * value the picture had when the command was built. Execute and redo fetch the picture by name
 * from the manager, apply the new value and save it inside a transaction. Undo applies the old
 * value without a transaction and saves only when the picture is in the discarded set.
 */
using System;

using System.Globalization;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Class for setting an attribute of a picture item
    /// </summary>
    class PictureAttributeCommand : PictureCommand
    {
        /// <summary>
        /// An ID of -1 selects the Localize culture instead of a numbered attribute.
        /// </summary>
        int _AttributeID;
        object _NewValue;
        object _OldValue;

        public PictureAttributeCommand(Picture InUse, int AttributeID, object AttributeValue)
            : base (InUse)
        {
            _AttributeID = AttributeID;
            _NewValue = AttributeValue;
            _OldValue = InUse.GetAttribute(_AttributeID);
        }

        public PictureAttributeCommand(Picture InUse, object AttributeValue)
            : base(InUse)
        {
            _AttributeID = -1;
            _NewValue = AttributeValue;
            // Captures the current culture for undo; this overload routes DoExecute and
            // UndoExecute to the Localize branch.
            _OldValue = InUse.Localize;
        }
        /// <summary>
        /// Perform the action of setting the attribute
        /// </summary>
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                DisableBO();
                bool result = true;
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                if (_AttributeID < 0)
                {
                    // The as cast gives null for a value that is not a CultureInfo, so such a
                    // value sets Localize to null.
                    actionPicture.Localize = _NewValue as CultureInfo;
                }
                else
                {
                    // Only this branch can make the command report false; the Localize branch
                    // returns true unless something throws.
                    result = PictureManager.Instance.DirectSetAttribute(actionPicture,_AttributeID, _NewValue);
                }
                // The base SavePicture either updates the bitmap and dependents or stores the
                // picture back among the discarded ones, depending on discarded.
                SavePicture(discarded, actionPicture);
                CommitTrans(transKey);
                return result;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("Set picture attribute failed", ex);
            }
            finally
            {
                EnableBO();
            }
            return false;
        }

        /// <summary>
        /// Redo is same as Do
        /// </summary>
        protected override bool RedoExecute()
        {
            return DoExecute();
        }

        /// <summary>
        /// Undo the attribute set
        /// </summary>
        protected override bool UndoExecute()
        {
            try
            {
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                if (_AttributeID < 0)
                {
                    actionPicture.Localize = _OldValue as CultureInfo;
                }
                else
                {
                    PictureManager.Instance.DirectSetAttribute(actionPicture, _AttributeID, _OldValue);
                }
                // Unlike DoExecute, no save is made here for a picture that is not in the
                // discarded set.
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("undo set picture attribute failed", ex);
            }
            return false;
        }
    }
}
