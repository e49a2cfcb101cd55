namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Change the layer of items
    /// </summary>
    internal class PictureLayerCommand : ProjectCommand
    {
        /// <summary>
        /// New Layer
        /// </summary>
        protected int _NewLayer;
        /// <summary>
        /// Old Layer
        /// </summary>
        protected int _OldLayer;
        /// <summary>
        /// Layer command
        /// </summary>
        /// <param name="NewLayer">New Layer to set</param>
        /// <param name="OldLayer">Old Layer</param>
        public PictureLayerCommand(int NewLayer, int OldLayer)
        {
            // Both layers are kept as plain values, so undo sets the old layer again without
            // reading the items first.
            _NewLayer = NewLayer;
            _OldLayer = OldLayer;
        }

        #region Commands Members
        /// <summary>
        /// Set the layer of the items
        /// </summary>
        /// <param name="LayerID">New layer</param>
        protected bool SetLayerID(int LayerID)
        {
            bool success = false;
            // Success means at least one picture was processed; with an empty picture list the
            // method returns false.
            foreach (PictIDData PictItems in _PictureList.Values)
            {
                bool discarded;
                GALVONIX.DesignerModel.Picture Used = GetPicture(out discarded, PictItems.Name);
                foreach (IDData itm in PictItems.Items)
                {
                    // Every stored item ID must still exist in its picture, otherwise GetItem's
                    // result is dereferenced here.
                    Used.GetItem(itm.ID).Layer = LayerID;
                }
                SavePicture(discarded, Used);
                success = true;
            }
            return success;
        }

        #endregion

        /// <summary>
        /// Do the execute
        /// </summary>
        /// <returns></returns>
        protected override bool DoExecute()
        {
            return SetLayerID(_NewLayer);
        }
        #region Undo support methods and dispose
        /// <summary>
        /// Undo the execute
        /// </summary>
        protected override bool UndoExecute()
        {
            return SetLayerID(_OldLayer);
        }
        #endregion
    }
}
