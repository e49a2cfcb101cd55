/*
 * Two undoable commands, one for pictures and one for templates, that delete a picture and can
 * bring it back. Both follow the same path. The constructor stores a header of the target, and
 * DoExecute deletes it through the manager inside a transaction. Undo re-adds it through
 * DiscardAdd, and redo deletes it again with DirectDelete, neither of them in a transaction.
 * GetReferenceList lets a caller ask whether the picture's ID is still referenced.
 */
using System;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Delete the currently used picture
    /// </summary>
    class PictureRemoveCommand : PictureCommand
    {
        /// <summary>
        /// Picture targeted to be deleted
        /// </summary>
        public PictureRemoveCommand(Picture ToDelete)
            : base(ToDelete)
        {
        }

        /// <summary>
        /// Returns the manager's IsReferenced answer for the stored picture ID; no list is built
        /// here.
        /// </summary>
        public bool GetReferenceList()
        {
            return PictureManager.Instance.IsReferenced(_Picture.ID);
        }

        /// <summary>
        /// Perform the action of deleting the picture
        /// </summary>
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                // Business objects are enabled for the deletion and disabled again in the finally
                // block.
                this.EnableBO();

                // The manager's result is returned only after the commit, so a false result still
                // commits whatever the manager changed.
                bool result = PictureManager.Instance.DeletePicture(_Picture);
                CommitTrans(transKey);
                return result;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("remove picture failed", ex);
            }
            finally
            {
                this.DisableBO();
            }
            return false;
        }

        /// <summary>
        /// Redo is same as done
        /// </summary>
        protected override bool RedoExecute()
        {
            try
            {
                // Redo runs outside any transaction and does not toggle business objects.
                return PictureManager.Instance.DirectDelete(_Picture);
            }
            catch (Exception ex)
            {
                LogException("redo remove picture failed", ex);
            }
            return false;
        }

        /// <summary>
        /// Undo the deletion
        /// </summary>
        protected override bool UndoExecute()
        {
            try
            {
                // DiscardAdd receives the header captured at construction, not a picture object.
                return PictureManager.Instance.DiscardAdd(_Picture);
            }
            catch (Exception ex)
            {
                LogException("undo remove picture failed", ex);
            }
            return false;
        }
    }
    /// <summary>
    /// Follows PictureRemoveCommand step for step, with the same manager calls and messages.
    /// </summary>
    class TemplateRemoveCommand : PictureCommand
    {
        /// <summary>
        /// Picture targeted to be deleted
        /// </summary>
        public TemplateRemoveCommand(Picture ToDelete)
            : base(ToDelete)
        {
        }
        public bool GetReferenceList()
        {
            return PictureManager.Instance.IsReferenced(_Picture.ID);
        }

        /// <summary>
        /// Perform the action of deleting the picture
        /// </summary>
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                this.EnableBO();

                // The manager's result is returned after the commit, as in PictureRemoveCommand.
                bool result = PictureManager.Instance.DeletePicture(_Picture);
                CommitTrans(transKey);
                return result;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("remove picture failed", ex);
            }
            finally
            {
                this.DisableBO();
            }
            return false;
        }

        /// <summary>
        /// Redo is same as done
        /// </summary>
        protected override bool RedoExecute()
        {
            try
            {
                return PictureManager.Instance.DirectDelete(_Picture);
            }
            catch (Exception ex)
            {
                LogException("redo remove picture failed", ex);
            }
            return false;
        }

        /// <summary>
        /// Undo the deletion
        /// </summary>
        protected override bool UndoExecute()
        {
            try
            {
                return PictureManager.Instance.DiscardAdd(_Picture);
            }
            catch (Exception ex)
            {
                LogException("undo remove picture failed", ex);
            }
            return false;
        }
    }
}
