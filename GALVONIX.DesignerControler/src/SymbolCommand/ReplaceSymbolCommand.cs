/*
 * Replaces one static symbol with another in the symbol manager and pushes the change into the
 * pictures recorded as using the old symbol. GeoData snapshots an item's origin, scaling and
 * rotation so that one item can get its placement back after the swap. A caller fills the
 * inherited _PictureList through GetPictures, which records, per picture, the IDs of items whose
 * graphic, or whose group element's graphic, matches. DoExecute, RedoExecute and UndoExecute then
 * swap the symbols in the manager and, if that succeeds, ReplaceSymbol revisits only those
 * recorded pictures. The AO edit mode flag, read once in the constructor, decides both how symbols
 * are looked up and which items are matched and updated.
 */
using System;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.DesignerModel.Group;
using System.Drawing;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.SymbolCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    internal class GeoData
    {
        protected Point _Origin;
        protected float _sX, _sY, _Rotation;

        public Point Origin { get { return _Origin; } }
        public PointF Scaling { get { return new PointF(_sX, _sY); } }
        public float Rotation { get { return _Rotation; } }

        public GeoData(PictureItem Item)
        {
            _Origin = Item.CValue<Point>((int)eVisualItemAttribute.eOrigin);
            _sX = Item.ScalingX;
            _sY = Item.ScalingY;
            _Rotation = Item.Rotation;
        }

        /// <summary>
        /// Writes rotation, then the two scaling factors, then origin back onto the item, using the
        /// values read at construction rather than current ones.
        /// </summary>
        public void SetData(PictureItem Item)
        {
            Item.Rotation = _Rotation;
            Item.ScalingY = _sY;
            Item.ScalingX = _sX;
            Item.SetAttribute((int)eVisualItemAttribute.eOrigin, _Origin);
        }
    }

    internal class ReplaceSymbolCommand : ProjectCommand
    {
        private StaticSymbol _Old, _New;
        private Guid _ItemID;
        private GeoData _OldData, _NewData;
        /// <summary>
        /// Captured once, so undo and redo use the same lookup and matching rules as the original
        /// execute even if the mode changes later.
        /// </summary>
        bool InAOEditMode;

        public ReplaceSymbolCommand(StaticSymbol Old, StaticSymbol New)
        {

            _OldData = new GeoData(Old);
            _NewData = new GeoData(New);
            // Only an untransformed old symbol marks its ID for geometry restore: scaling 1,1 with
            // rotation 0 sets _ItemID, while scaling 2,1 leaves it unset so no item is
            // repositioned.
            if ((Old.ScalingX == 1.0f) && (Old.ScalingY == 1.0f) && (Old.Rotation == 0.0f))
                _ItemID = Old.ID;
            InAOEditMode = SymbolManager.Instance.InAOEditMode;
            // _Old is the manager's own entry, not the passed-in object; it is looked up by ID in
            // AO edit mode and by the instance otherwise.
            if (InAOEditMode)
                _Old = SymbolManager.Instance.GetItem(Old.ID);
            else
                _Old = SymbolManager.Instance.GetItem(Old);
            _New = New;
        }

        private void ReleasePicture(bool discarded, Picture Picture)
        {
            if (discarded)
                PictureManager.Instance.Discard(Picture.ItemName);
        }

        /// <summary>
        /// Returns true and records the picture in _PictureList, keyed by its ID, only when at
        /// least one item matched; unmatched pictures add nothing.
        /// </summary>
        private bool GetItems(Picture Picture, StaticSymbol Used)//Find where Symbol is in Use
        {
            PictIDData data = new PictIDData(Picture.ItemName, Picture.ID);

            foreach (PictureItem item in Picture.Items)
            {
                // In AO edit mode only group items are examined, and a group is listed once for
                // every element whose graphic matches, so two matching elements give two entries.
                if (InAOEditMode)
                {
                    if (item is GroupSet)
                    {
                        GroupSet Group = item as GroupSet;
                        for (int ielem = 0; ielem < Group.Elements.Length; ielem++)
                        {
                            if (Group.Elements[ielem].Graphic.ID.Equals(Used.Graphic.ID))
                            {
                                IDData item_data = new IDData(item.ItemName, item.ID);
                                data.Items.Add(item_data);
                            }
                        }
                    }
                }
                else
                {
                    if (item.Graphic.ID.Equals(Used.Graphic.ID))
                    {
                        IDData item_data = new IDData(item.ItemName, item.ID);
                        data.Items.Add(item_data);
                    }
                    else if (item is GroupSet)
                    {
                        //Check in group
                        GroupSet ToCheck = item as GroupSet;
                        // Outside AO edit mode only the DynamicSymbol elements of a group are
                        // compared.
                        for (int i = 0; i < ToCheck.Elements.Length; i++)
                        {
                            if (ToCheck.Elements[i] is DynamicSymbol)
                            {
                                if (ToCheck.Elements[i].Graphic.ID.Equals(Used.Graphic.ID))
                                {
                                    IDData item_data = new IDData(item.ItemName, item.ID);
                                    data.Items.Add(item_data);
                                }
                            }
                        }
                    }
                }
            }
            if (data.Items.Count > 0)
            {
                _PictureList.Add(data.ID, data);
                return true;
            }
            return false;
        }

        public void GetPictures(StaticSymbol Used)
        {
            // Pictures already discarded are skipped entirely. Others are loaded and scanned, and
            // if GetPicture reported them discarded they are discarded again afterwards.
            foreach (string Name in PictureManager.Instance.PictureNames)
            {
                if (!PictureManager.Instance.IsDiscarded(Name))
                {
                    bool discarded;
                    Picture Picture = GetPicture(out discarded, Name);
                    GetItems(Picture, Used);
                    ReleasePicture(discarded, Picture);
                }
            }
        }

        private void ReplaceSymbol(StaticSymbol Change, GeoData Origin)
        {
            // Dynamic types are updated first, whether or not any picture was recorded.
            DynamicTypeManager.Instance.StaticSymbolUpdate(Change);

            foreach (PictIDData Data in _PictureList.Values)
            {
                if (!PictureManager.Instance.IsDiscarded(Data.Name))
                {
                    bool discarded;
                    Picture Picture = GetPicture(out discarded, Data.Name);
                    foreach (IDData IData in Data.Items)
                    {
                        PictureItem item = Picture.GetItem(IData.ID);
                        // In AO edit mode only groups are updated, and each one is passed back
                        // with ItemUpdate; other items are left as they are.
                        if (InAOEditMode)
                        {
                            if (item is GroupSet)
                            {
                                ((GroupSet)item).StaticElementsUpdate(Change);
                                Picture.ItemUpdate(item);
                            }
                        }
                        else if (item is DynamicSymbol)
                            (item as DynamicSymbol).First = Change;
                        else if (item is GroupSet)
                            ((GroupSet)item).StaticElementsUpdate(Change);
                        else
                            SymbolUpdate(Picture, item, Change);
                        // Restores the stored geometry only on the item whose ID was marked in the
                        // constructor.
                        if (item.ID.Equals(_ItemID))
                            Origin.SetData(item);
                    }
                    SavePicture(discarded, Picture);
                }
            }
        }

        internal static void SymbolUpdate(Picture Picture,
            PictureItem item, StaticSymbol Change)
        {
            // Different runtime types cannot be updated in place, so a clone of Change takes over
            // the old item's origin, scaling, rotation and ID before replacing it; items of the
            // same type only get the new graphic.
            if (item.GetType() != Change.GetType())
            {
                PictureItem NewSymbol = Change.Clone();
                NewSymbol.SetAttribute((int)eVisualItemAttribute.eOrigin,
                    item.CValue<Point>((int)eVisualItemAttribute.eOrigin));
                NewSymbol.SetAttribute((int)eVisualItemAttribute.eScaling,
                    item.CValue<PointF>((int)eVisualItemAttribute.eScaling));
                NewSymbol.SetAttribute((int)eVisualItemAttribute.eRotation,
                    item.CValue<float>((int)eVisualItemAttribute.eRotation));
                NewSymbol.SetAttribute((int)eVisualItemAttribute.eGraphicObject,
                    Change.Graphic);
                NewSymbol.ID = item.ID;

                PictureManager.Instance.DirectReplaceItem(Picture, item, NewSymbol);
            }
            else
                PictureManager.Instance.DirectUpdateGraphic(Picture, item, Change);
        }
        protected override bool DoExecute()
        {
            bool Result = false;
            object Trans = BeginTrans();
            try
            {
                DisableBO();
                StaticSymbol Old;
                // The entry is fetched again at execute time rather than using the constructor's
                // reference directly.
                if (InAOEditMode)
                    Old = SymbolManager.Instance.GetItem(_Old.ID);
                else
                    Old = SymbolManager.Instance.GetItem(_Old);
                Result = SymbolManager.Instance.DirectReplaceItem(Old, _New);
                // The old symbol is unconnected even when the replace returns false; pictures are
                // changed only on success.
                Old.UnConnect();
                if (Result)
                    ReplaceSymbol(_New, _NewData);
                CommitTrans(Trans);
            }
            catch (Exception E)
            {
                RollbackTrans(Trans);
                Result = false;
                LogException("failed to replace symbol", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }

        protected override bool RedoExecute()
        {
            bool Result = false;
            try
            {
                DisableBO();
                StaticSymbol Old;
                if (InAOEditMode)
                    Old = SymbolManager.Instance.GetItem(_Old.ID);
                else
                    Old = SymbolManager.Instance.GetItem(_Old);
                Result = SymbolManager.Instance.DirectReplaceItem(Old, _New);
                Old.UnConnect();
                if (Result)
                    ReplaceSymbol(_New, _NewData);
            }
            catch (Exception E)
            {
                LogException("redo replace symbol failed", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }

        protected override bool UndoExecute()
        {
            bool Result = false;
            try
            {
                DisableBO();
                StaticSymbol New;
                if (InAOEditMode)
                    New = SymbolManager.Instance.GetItem(_New.ID);
                else
                    New = SymbolManager.Instance.GetItem(_New);

                // Undo swaps the roles: the current new entry is replaced by _Old, and pictures
                // get _OldData's geometry.
                Result = SymbolManager.Instance.DirectReplaceItem(New, _Old);
                New.UnConnect();
                if (Result)
                    ReplaceSymbol(_Old, _OldData);
            }
            catch (Exception E)
            {
                LogException("undo replace symbol failed", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }
    }//class ReplaceSymbolCommand
}//namespace GALVONIX.DesignerControler.SymbolCommand
