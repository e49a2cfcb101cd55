using System;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Base class of commands for operation at Picture level
    /// </summary>
    abstract class PictureCommand : DesignerCommand
    {
        /// <summary>
        /// Picture being modified
        /// </summary>
        protected PictureHeader _Picture;

        /// <summary>
        /// Picture targeted to be perfomed
        /// </summary>
        public PictureCommand(Picture Used)
        {
            // Only a header snapshot is kept, and later steps look the picture up again by name or
            // ID, so a rename made after construction changes which picture they find.
            _Picture = new PictureHeader(Used.ItemName, Used.Number, Used.PictureType, Used.Size, Used.ID);
        }

        public PictureCommand()
        {
        }

        protected Picture GetPicture(string Name, out bool discarded)
        {
            return PictureManager.Instance.GetPicture(Name, out discarded);
        }
        /// <summary>
        /// Discarded state is read before the fetch, and the flag tells the caller how to save the
        /// picture afterwards.
        /// </summary>
        protected Picture GetPicture(Guid pictureID, out bool discarded)
        {
            discarded = PictureManager.Instance.IsDiscarded(pictureID);
            // If not discarded the in manager is the current picture
            return PictureManager.Instance.GetPicture(pictureID, true);
        }

        /// <summary>
        /// Exactly one branch runs: a live picture has its bitmap and dependents refreshed, a
        /// discarded one is saved through the discard path.
        /// </summary>
        protected void SavePicture(bool discarded, Picture inUse)
        {
            // if not yet in collection of discarded pictures save to database
            if (discarded == false)
            {
                PictureManager.Instance.CreatePictureBitmapAndUpdateDependent(inUse);
            }
            // if picture is discarded then use save discarded methoid to restore
            if (discarded == true)
            {
                PictureManager.Instance.SaveAndDiscard(inUse);
            }
        }

        /// <summary>
        /// A picture that is not discarded is not saved here at all; only discarded pictures are
        /// written.
        /// </summary>
        protected void SavePictureDisableBO(bool discarded, Picture inUse)
        {
            if (discarded)
            {
                try
                {
                    DisableBO();
                    PictureManager.Instance.SaveAndDiscard(inUse);
                }
                finally
                {
                    EnableBO();
                }
            }
        }

    }
}
