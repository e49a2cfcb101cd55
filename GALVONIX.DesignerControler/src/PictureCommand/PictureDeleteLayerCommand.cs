/*
 * Undoable command that removes listed items from pictures and keeps every removed item in memory,
 * so undo can put the same objects back. The picture list comes from its layer base class. For
 * each picture it saves a non-discarded picture first, then removes each listed item. It records
 * the removed items by ID, trims the items it could not remove from the list, and saves the
 * picture again. Undo walks the trimmed list and re-adds each kept item to its picture.
 */
using System;
using System.Collections.Generic;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class PictureDeleteLayerCommand : PictureLayerCommand
    {
        /// <summary>
        /// Removed items keyed by ID. DeleteLayer fills it and RestoreLayer reads it, so undo works
        /// only after a delete in the same command instance.
        /// </summary>
        Dictionary<Guid, PictureItem> _Killed;

        public PictureDeleteLayerCommand(int DeleteID)
            : base(DeleteID, 0)
        {
            _Killed = new Dictionary<Guid, PictureItem>();
        }

        /// <summary>
        /// Trimming makes each item list match what was actually removed, so RestoreLayer never
        /// asks _Killed for an ID it does not hold.
        /// </summary>
        protected static void RemoveUndone(ProjectCommand.PictIDData PictureID, List<IDData> notDone)
        {
            for (int i = 0; i < notDone.Count; ++i)
            {
                PictureID.Items.Remove(notDone[i]);
            }
        }

        private bool DeleteLayer(int Layer)
        {
            bool result = false;
            // Cleared on each delete so items from an earlier run cannot be restored twice.
            _Killed.Clear();
            foreach (ProjectCommand.PictIDData PictureID in _PictureList.Values)
            {
                bool discarded;
                Picture Use = this.GetPicture(out discarded, PictureID.Name);
                if (!discarded)
                {
                    PictureManager.Instance.Save(Use);
                }
                List<IDData> NotDone = new List<IDData>();
                foreach (IDData item in PictureID.Items)
                {
                    PictureItem Modify = Use.GetItem(item.Name);
                    if (Use.RemoveItem(Modify))
                    {
                        result = true;
                        // Dictionary.Add throws ArgumentException on a duplicate ID, which stops
                        // the delete partway through.
                        _Killed.Add(Modify.ID, Modify);
                        Modify.UnConnect();
                    }
                    else
                    {
                        NotDone.Add(item);
                    }
                }
                RemoveUndone(PictureID, NotDone);
                SavePicture(discarded, Use);
            }
            // True if at least one item was removed from any picture.
            return result;
        }

        private bool RestoreLayer(int Layer)
        {
            foreach (ProjectCommand.PictIDData Pict in _PictureList.Values)
            {
                bool discarded;
                Picture Use = this.GetPicture(out discarded, Pict.Name);
                foreach (IDData PItem in Pict.Items)
                {
                    PictureItem PIUse = RestoreFromDB(PItem.ID);
                    PictureManager.Instance.AddItem(Use, PIUse);
                }
                this.SavePicture(discarded, Use);
            }
            // Returns true in every case; failures surface only as exceptions.
            return true;
        }

        private PictureItem RestoreFromDB(Guid ID)
        {
            // Throws KeyNotFoundException for an ID that the last DeleteLayer did not remove.
            return _Killed[ID];
        }

        /// <summary>
        /// Explicit redo of the action
        /// </summary>
        protected override bool DoExecute()
        {
            return DeleteLayer(_NewLayer);
        }

        /// <summary>
        /// Undo is the execution of the negative command
        /// </summary>
        protected override bool UndoExecute()
        {
            return RestoreLayer(_OldLayer);
        }
    }
}
