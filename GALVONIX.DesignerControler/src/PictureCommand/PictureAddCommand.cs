/*
 * Undoable command that creates a new default picture, either a normal one or a system-created one
 * depending on the type flags. DoExecute creates it inside a transaction and keeps only a header
 * (name, number, type, size, ID) in _Picture. Undo deletes the picture by that header and redo
 * brings it back through DiscardAdd, so both rely on DoExecute having succeeded first.
 */
using System;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Command to create a new default picture
    /// </summary>
    class PictureAddCommand : PictureCommand
    {
        /// <summary>
        /// Stays NORMAL when the parameterless constructor is used.
        /// </summary>
        PictureTypes _type = PictureTypes.NORMAL;
        public PictureAddCommand()
        {
        }
        public PictureAddCommand(PictureTypes type)
        {
            _type = type;
        }

        protected override bool DoExecute()
        {
            object transKey = BeginTrans();

            try
            {
                this.EnableBO();
                Picture newPicture;
                if (IsSystemPicture)
                    newPicture = PictureManager.Instance.CreateDefaultSystemPicture(_type);
                else
                    newPicture = PictureManager.Instance.CreateDefault();
                // Only a header is stored, so GetPicture later looks the picture up by name
                // instead of holding the object.
                _Picture = new PictureHeader(newPicture.ItemName, newPicture.Number, newPicture.PictureType, newPicture.Size, newPicture.ID);
                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("create new picture failed", ex);
            }
            finally
            {
                this.DisableBO();
            }
            return false;
        }

        private bool IsSystemPicture
        {
            get
            {
                // True whenever the SYSTEM_CREATED bit is set, whatever other flags are combined
                // with it.
                return ((_type & PictureTypes.SYSTEM_CREATED) == PictureTypes.SYSTEM_CREATED);
            }
        }

        protected override bool RedoExecute()
        {
            try
            {
                return PictureManager.Instance.DiscardAdd(_Picture);
            }
            catch (Exception ex)
            {
                LogException("redo create new picture failed", ex);
            }
            return false;
        }

        public Picture GetPicture()
        {
            // Returns null before a successful DoExecute, or when the manager no longer knows a
            // picture under the stored name.
            if (_Picture != null && PictureManager.Instance.HasPicture(_Picture.Name))
            {
                return PictureManager.Instance.GetPicture(_Picture.Name);
            }
            else
            {
                return null;
            }
        }

        protected override bool UndoExecute()
        {
            try
            {
                return PictureManager.Instance.DirectDelete(_Picture);
            }
            catch (Exception ex)
            {
                LogException("undo create new picture failed", ex);
            }
            return false;
        }
    }
}
