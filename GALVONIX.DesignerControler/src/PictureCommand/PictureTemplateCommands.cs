/*
 * Commands that create a template, or a new picture from a template, with undo and redo. Each
 * DoExecute runs inside a transaction and records the new picture's header in _Picture, but only
 * when creation succeeds. Undo deletes that picture with DirectDelete, and redo brings it back
 * with DiscardAdd. Undo and redo therefore depend on a successful DoExecute having run first. Each
 * class also has a public GetPicture that looks the created picture up by its recorded name.
 */
using System;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class TemplateAddCommand : PictureCommand
    {
        /// <summary>
        /// The base constructor used here sets nothing, so _Picture stays unset until DoExecute
        /// creates the template.
        /// </summary>
        public TemplateAddCommand()
        {
        }

        /// <summary>
        /// Same flow as picture creation, but the new picture comes from CreateTemplate.
        /// </summary>
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();

            try
            {
                this.EnableBO();
                Picture newPicture = PictureManager.Instance.CreateTemplate();
                // The header of the new template is kept so that undo can delete it and redo can
                // add it back.
                _Picture = new PictureHeader(newPicture.ItemName, newPicture.Number, newPicture.PictureType, newPicture.Size, newPicture.ID);
                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("create new template failed", ex);
            }
            finally
            {
                this.DisableBO();
            }
            return false;
        }

        protected override bool RedoExecute()
        {
            try
            {
                // Redo re-adds the template recorded by the last successful DoExecute, using the
                // header kept in _Picture.
                return PictureManager.Instance.DiscardAdd(_Picture);
            }
            catch (Exception ex)
            {
                LogException("redo create new picture failed", ex);
            }
            return false;
        }

        /// <summary>
        /// Returns null when the manager has no picture under the recorded name, as after undo has
        /// deleted it.
        /// </summary>
        public Picture GetPicture()
        {
            if (PictureManager.Instance.HasPicture(_Picture.Name))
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
                // Undo deletes the created template by its header instead of rolling back the
                // transaction that was already committed.
                return PictureManager.Instance.DirectDelete(_Picture);
            }
            catch (Exception ex)
            {
                LogException("undo create new picture failed", ex);
            }
            return false;
        }
    }
    /// <summary>
    /// Command to create a new picture from a template
    /// </summary>
    class PictureFromTemplateCommand : PictureCommand
    {
        Guid _templateID;
        /// <summary>
        /// Only the template ID is stored here; _Picture is filled in by DoExecute once the new
        /// picture exists.
        /// </summary>
        public PictureFromTemplateCommand(Guid templateID)
        {
            _templateID = templateID;
        }

        protected override bool DoExecute()
        {
            object transKey = BeginTrans();

            try
            {
                this.EnableBO();
                bool discarded;
                // Fetched by ID; if the template was discarded it is discarded again after use so
                // it stays in that state.
                Picture template = GetPicture(_templateID, out discarded);
                Guid newPictureID = Guid.Empty;
                // newPictureID is filled through the ref argument and is read only when result is
                // true.
                bool result = PictureManager.Instance.CreateFromTemplate(template, _templateID, ref newPictureID);
                if (discarded)
                {
                    PictureManager.Instance.Discard(template.ItemName);
                }
                // When creation fails, the transaction is rolled back and false is returned.
                if (result)
                {
                    // _Picture now describes the new picture, not the template, so undo and redo
                    // act on the picture created from it.
                    _Picture = PictureManager.Instance.GetHeaderData(newPictureID);
                    CommitTrans(transKey);
                    return true;
                }
                // A false result from CreateFromTemplate rolls the transaction back, unlike the
                // commands that commit even when they fail.
                RollbackTrans(transKey);
                return false;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("create new picture from template failed", ex);
            }
            finally
            {
                this.DisableBO();
            }
            return false;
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

        /// <summary>
        /// Returns null when the manager reports no picture under the new picture's recorded name.
        /// </summary>
        public Picture GetPicture()
        {
            if (PictureManager.Instance.HasPicture(_Picture.Name))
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
