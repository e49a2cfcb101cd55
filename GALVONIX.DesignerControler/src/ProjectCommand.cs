/*
 * Base for commands that act on pictures. It collects picture IDs with names, each with its own
 * list of item IDs, and wraps PictureManager lookups and saves.
 */
using System;
using System.Collections.Generic;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler
{
    using Picture = GALVONIX.DesignerModel.Picture;
    abstract class ProjectCommand : DesignerCommand
    {
        protected class PictIDData : IDData
        {
            public List<IDData> Items;

            public PictIDData(string Name, Guid ID) : base(Name, ID)
            {
                Items = new List<IDData>();
            }
        }

        protected Dictionary<Guid, PictIDData> _PictureList;

        protected ProjectCommand()
        {
            _PictureList = new Dictionary<Guid, PictIDData>();
        }

        public void AddPicture(string Name, Guid ID)
        {
            PictIDData id = new PictIDData(Name, ID);
            // Dictionary.Add throws ArgumentException if the same picture ID is added twice.
            _PictureList.Add(ID, id);
        }

        public void AddItem(Guid PictID, string Name, Guid ID)
        {
            IDData id = new IDData(Name, ID);
            // The picture must have been added first, or the indexer throws KeyNotFoundException.
            _PictureList[PictID].Items.Add(id);
        }

        protected PictureHeader GetPicture(string PictureName)
        {
            return PictureManager.Instance.GetHeaderData(PictureName);
        }

        protected PictureHeader GetPicture(Guid PictureID)
        {
            return PictureManager.Instance.GetHeaderData(PictureID);
        }

        protected Picture GetPicture(out bool discarded, string inUse)
        {
            return PictureManager.Instance.GetPicture(inUse, out discarded);
        }

        protected Picture GetPicture(out bool discarded, Guid PictureID)
        {
            return PictureManager.Instance.GetPicture(PictureID, out discarded, true);
        }

        /// <summary>
        /// Saves and discards only when the matching GetPicture call reported discarded, so the
        /// discarded value must be passed on from that call.
        /// </summary>
        protected void SavePicture(bool discarded, Picture inUse)
        {
            if (discarded)
                PictureManager.Instance.SaveAndDiscard(inUse);
        }
    }
}
