/*
 * Four undoable commands on whole pictures: save under a new name (optionally with a new number),
 * rename, renumber and change the picture type. Each keeps in _Picture the header of the picture
 * as it was at construction and does its work through the picture manager. DoExecute runs in a
 * transaction. Redo and undo load the picture by name, call the manager's Direct methods and save
 * through SavePictureDisableBO, which writes only for a discarded picture. Save as differs: it
 * replaces _Picture with the header of the new copy, so its undo deletes the copy and its redo
 * re-adds it.
 */
using System;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class PictureSaveAsCommand : PictureCommand
    {
        string _NewName;
        /// <summary>
        /// -1 means no number was given; DoExecute then uses the name-only DirectSaveAs overload.
        /// </summary>
        int _NewNumber = -1;

        /// <summary>
        /// /// Picture targeted to be saved as
        /// </summary>
        public PictureSaveAsCommand(Picture Used, string NewName)
            : base(Used)
        {
            _NewName = NewName;
        }
        public PictureSaveAsCommand(Picture Used, string NewName, int NewNumber)
            : base(Used)
        {
            _NewName = NewName;
            _NewNumber = NewNumber;
        }

        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                this.EnableBO();
                bool discarded;
                Picture ToSave = GetPicture(_Picture.Name, out discarded);

                // DirectSaveAs fills this with the new picture's ID through the ref parameter.
                Guid pictureID = Guid.Empty;
                bool result = false;
                // Zero counts as a given number; only negative values select the name-only
                // overload.
                if (_NewNumber >= 0)
                {
                    result = PictureManager.Instance.DirectSaveAs(ToSave, _NewName, _NewNumber, ref pictureID);
                }
                else
                {
                    result = PictureManager.Instance.DirectSaveAs(ToSave, _NewName, ref pictureID);
                }
                // If the source was in the discarded set, it is discarded again by name after the
                // copy is made.
                if (discarded)
                {
                    PictureManager.Instance.Discard(ToSave.ItemName);
                }
                if (result)
                {
                    // From here on _Picture describes the new copy, not the source, and undo and
                    // redo act on the copy. If the save failed, _Picture still describes the
                    // source.
                    _Picture = PictureManager.Instance.GetHeaderData(pictureID);
                }

                CommitTrans(transKey);
                return result;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("save as picture failed", ex);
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
                // Re-adds the copy through DiscardAdd, so it expects an earlier undo to have
                // deleted it.
                return PictureManager.Instance.DiscardAdd(_Picture);
            }
            catch (Exception ex)
            {
                LogException("redo save as picture failed", ex);
            }
            return false;
        }
        protected override bool UndoExecute()
        {
            try
            {
                // Deletes the copy only; the source picture is not touched.
                return PictureManager.Instance.DirectDelete(_Picture);
            }
            catch (Exception ex)
            {
                LogException("undo save as picture failed", ex);
            }
            return false;
        }
    }

    /// <summary>
    /// Command for renaming a picture
    /// </summary>
    class PictureRenameCommand : PictureCommand
    {
        string _NewName;

        public PictureRenameCommand(Picture Used, string NewName)
            : base(Used)
        {
            _NewName = NewName;
        }

        //Execute name setter
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                this.DisableBO();
                // Renames by header. The header's Name keeps the old name, which redo and undo
                // rely on to find the picture.
                PictureManager.Instance.Rename(_Picture, _NewName);

                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("rename picture failed", ex);
            }
            finally
            {
                this.EnableBO();
            }
            return false;
        }

        //Same as do
        protected override bool RedoExecute()
        {
            try
            {
                bool discarded;
                // After an undo the picture carries the old name again, so the header name finds
                // it here.
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                PictureManager.Instance.DirectRename(actionPicture, _NewName);
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("redo rename picture failed", ex);
            }
            return false;
        }

        protected override bool UndoExecute()
        {
            try
            {
                bool discarded;
                // The picture is found under its new name and given back the header's old name.
                Picture actionPicture = GetPicture(_NewName, out discarded);
                PictureManager.Instance.DirectRename(actionPicture, _Picture.Name);
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("undo rename picture failed", ex);
            }
            return false;
        }

    }

    /// <summary>
    /// Command for renumbering a picture
    /// </summary>
    class PictureRenumberCommand : PictureCommand
    {
        int _NewNumber;

        public PictureRenumberCommand(Picture New, int NewNumber)
            : base(New)
        {
            _NewNumber = NewNumber;
        }

        //Execute number setter
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                this.DisableBO();
                // Renumbers by header; the header keeps the old number for undo.
                PictureManager.Instance.Renumber(_Picture, _NewNumber);

                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("renumber picture failed", ex);
            }
            finally
            {
                this.EnableBO();
            }
            return false;
        }

        //Same as do
        protected override bool RedoExecute()
        {
            try
            {
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                PictureManager.Instance.DirectRenumber(actionPicture, _NewNumber);
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("redo renumber picture failed", ex);
            }
            return false;
        }

        protected override bool UndoExecute()
        {
            try
            {
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                // _Picture.Number is the number the picture had at construction.
                PictureManager.Instance.DirectRenumber(actionPicture, _Picture.Number);
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("undo renumber picture failed", ex);
            }
            return false;
        }

    }

    /// <summary>
    /// Command for retyping a picture
    /// </summary>
    class PictureTypeCommand : PictureCommand
    {
        PictureTypes _NewType;
        /// <summary>
        /// Name of the startup picture when the command was built; undo makes that picture the
        /// startup picture again.
        /// </summary>
        string _StartupName;

        public PictureTypeCommand(Picture Used, PictureTypes PictureType)
            : base(Used)
        {
            _NewType = PictureType;
            _StartupName = PictureManager.Instance.StartupPictureName();
        }

        //Execute type setter
        protected override bool DoExecute()
        {
            object transKey = BeginTrans();
            try
            {
                DisableBO();
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                // When STARTUP is among the new flags, the manager's startup setter is used
                // instead of writing the type attribute, whatever other flags are set.
                if ((_NewType & PictureTypes.STARTUP) == PictureTypes.STARTUP)
                {
                    PictureManager.Instance.SetStartupPicture(actionPicture);
                }
                else
                {
                    PictureManager.Instance.DirectSetAttribute(actionPicture, 7, _NewType);
                }
                SavePicture(discarded, actionPicture);
                CommitTrans(transKey);
                return true;
            }
            catch (Exception ex)
            {
                RollbackTrans(transKey);
                LogException("retype picture failed", ex);
            }
            finally
            {
                EnableBO();
            }
            return false;
        }

        //Same as do
        protected override bool RedoExecute()
        {
            try
            {
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                if ((_NewType & PictureTypes.STARTUP) == PictureTypes.STARTUP)
                {
                    PictureManager.Instance.SetStartupPicture(actionPicture);
                }
                else
                {
                    PictureManager.Instance.DirectSetAttribute(actionPicture, 7, _NewType);
                }
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("redo retype picture failed", ex);
            }
            return false;
        }

        protected override bool UndoExecute()
        {
            try
            {
                bool discarded;
                Picture actionPicture = GetPicture(_Picture.Name, out discarded);
                if ((_NewType & PictureTypes.STARTUP) == PictureTypes.STARTUP)
                {
                    // An empty name means there was no startup picture to restore, so only the
                    // type attribute is reset.
                    if (_StartupName.Length > 0)
                    {
                        bool discarded2;
                        Picture startup = GetPicture(_StartupName, out discarded2);
                        PictureManager.Instance.SetStartupPicture(startup);
                        // The former startup picture is saved with SavePicture, which updates the
                        // bitmap and dependents when it is not discarded. The retyped picture
                        // below uses SavePictureDisableBO instead.
                        SavePicture(discarded2, startup);
                    }
                }
                // Runs whether or not STARTUP was set, restoring the type held in the header since
                // construction.
                PictureManager.Instance.DirectSetAttribute(actionPicture, 7, _Picture.PictureType);
                SavePictureDisableBO(discarded, actionPicture);
                return true;
            }
            catch (Exception ex)
            {
                LogException("undo retype picture failed", ex);
            }
            return false;
        }
    }

}
