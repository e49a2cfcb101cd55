/*
 * Changes the items of a picture on two levels: the public methods build Picture*, Group* and
 * Layer* commands and run them through the UndoRedo singleton, while the Direct* methods change
 * the Picture object itself. When the picture has a Connector, the Direct* methods also pass the
 * change to _Persist, the store shared with the main PictureManager part. Add, remove and replace
 * wrap their command in one undo bracket together with a NotifyCommand. Moves, sizes and scalings
 * can be screened by the static Valid* rules before any command is built. The align and distribute
 * helpers compute targets and feed them into those same paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.DesignerControler.GroupCommand;
using GALVONIX.DesignerControler.PictureCommand;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;

namespace GALVONIX.DesignerControler
{
    using Picture = GALVONIX.DesignerModel.Picture;

    // Item operations of the pictures: each public one runs its Picture*Command through UndoRedo.
    public partial class PictureManager
    {
        /// <summary>
        /// The flags combine. Left, Middle and Right set the horizontal position and Top and Bottom
        /// the vertical one, and IsAnchor switches the reference rectangle from the border to the
        /// first item.
        /// </summary>
        [Flags]
        public enum AlignBase
        {
            /// <summary>
            /// With no flag set, ItemAlign keeps every item's position as it is.
            /// </summary>
            Auto = 0,
            Left = 1,
            Middle = 2,
            Right = 4,
            Top = 8,
            Bottom = 16,
            IsAnchor = 32
        }

        /// <summary>
        /// Chooses which dimensions DeltaSize copies from the first item.
        /// </summary>
        public enum SizeBase
        {
            SameWidth,
            SameHeight,
            SameSize
        }

        /// <summary>
        /// Reads and writes the enabled state of the process-wide UndoRedo singleton, so it affects
        /// every command recorded from anywhere, not only those of this manager.
        /// </summary>
        public bool EnableCommand
        {
            get { return UndoRedo.Instance.Enable; }
            set { UndoRedo.Instance.Enable = value; }
        }

        /// <summary>
        /// Pairs with EndCommand, and commands recorded between the two calls fall inside this
        /// bracket.
        /// </summary>
        public void BeginCommand(string Name, string Comment, int SleepTime)
        {
            UndoRedo.Instance.AddBegin(Name, Comment, null);
        }

        public void EndCommand()
        {
            UndoRedo.Instance.AddEnd();
        }

        // The notify entry goes first, so in assembly mode it is undone after the stored objects.
        static bool ExecuteNotified(NotifyCommand Notify, DesignerCommand Cmd)
        {
            // The bracket holds the notify entry and the executed command together, and the method
            // returns the command's own result. AddEnd runs whether or not the command succeeded.
            UndoRedo.Instance.AddBegin();
            UndoRedo.Instance.AddCommand(Notify);
            bool Result = UndoRedo.ExecuteCommand(Cmd);
            UndoRedo.Instance.AddEnd();
            return Result;
        }

        /// <summary>
        /// Single-item overloads wrap the item in a one-element array and take the array path.
        /// </summary>
        public bool AddItem(Picture Used, PictureItem Item)
        {
            return AddItem(Used, new PictureItem[] { Item });
        }

        public bool AddItem(Picture Used, PictureItem[] Items)
        {
            // The same NotifyCommand instance goes into the undo bracket and into the command,
            // which ties the two entries together.
            NotifyCommand Notify = new NotifyCommand();
            return ExecuteNotified(Notify, new PictureItemSetAddCommand(Used, Items, Notify));
        }

        public bool RemoveItem(Picture Used, PictureItem Item)
        {
            return RemoveItem(Used, new PictureItem[] { Item });
        }

        public bool RemoveItem(Picture Used, PictureItem[] Items)
        {
            NotifyCommand Notify = new NotifyCommand();
            return ExecuteNotified(Notify, new PictureItemSetRemoveCommand(Used, Items, Notify));
        }

        public bool ReplaceItem(Picture Used, PictureItem OldItem, PictureItem NewItem)
        {
            NotifyCommand Notify = new NotifyCommand();
            return ExecuteNotified(Notify, new PictureItemReplaceCommand(Used, OldItem, NewItem, Notify));
        }

        // A connected picture gets the stored objects first; the picture takes the items they hand back.
        public bool DirectAddItem(Picture Used, PictureItem[] Items, out PictureItem[] Done)
        {
            // Done starts as the input, so an unconnected picture adds exactly the items it was
            // given.
            Done = Items;
            if (Used.Connector != null)
            {
                // While the adding mode set by SetAOAddingMode is on, the items go into that
                // element through the store. The picture itself is left unchanged and true is
                // returned without AddRange.
                if (_AOAddingItem != null)
                {
                    Done = _Persist.AddElementToAO(Used, _AOAddingItem, Items);
                    return true;
                }
                // The store may hand back other instances than those passed in, and the picture
                // adds what the store returned.
                Done = _Persist.AddLayerItem(Used, Items);
            }
            return Used.AddRange(Done);
        }

        public bool DirectRemoveItem(Picture Used, PictureItem[] Items, out PictureItem[] Done)
        {
            // For a connected picture, the set removed from the picture is the one the store
            // reports back; otherwise it is the given items.
            Done = Used.Connector != null ? _Persist.DeleteLayerItem(Used, Items) : Items;
            return Used.RemoveRange(Done);
        }

        public bool DirectReplaceItem(Picture Used, PictureItem OldItem, PictureItem NewItem)
        {
            if (Used.Connector != null)
            {
                // The old entry leaves the store before the new one is added. The new item is then
                // swapped for the instance the store returns at index 0.
                _Persist.DeleteLayerItem(Used, new PictureItem[] { OldItem });
                NewItem = _Persist.AddLayerItem(Used, new PictureItem[] { NewItem })[0];
            }
            return DirectReplacePictureItem(Used, OldItem, NewItem);
        }

        public bool DirectReplacePictureItem(Picture Used, PictureItem OldItem, PictureItem NewItem)
        {
            // The index is read before removal so the new item goes back into the same slot and
            // the draw order is kept. If RemoveItem fails, the && stops and nothing is inserted.
            int Position = Used.IndexOf(OldItem);
            return Used.RemoveItem(OldItem) && Used.InsertItem(NewItem, Position);
        }

        public void DirectUpdateGraphic(Picture Used, PictureItem Item, StaticSymbol Change)
        {
            // The item's graphic is changed in memory first, and the store is updated only for a
            // connected picture.
            Item.Graphic = Change.Graphic;
            if (Used.Connector != null)
                _Persist.UpdateEntry(Used, Item, Change);
        }

        // Each old instance is replaced by a copy of NewItem placed like it and keeping the old instance's ID
        // (NewItem is a class, whose ID no instance may carry); returns the items now in the picture.
        public List<PictureItem> ClassChange(Picture Used, PictureItem[] OldInstances, PictureItem NewItem)
        {
            List<PictureItem> Parts = new List<PictureItem>();
            foreach (PictureItem Old in OldInstances)
            {
                // Example: two instances at (10,10) and (50,20) each get their own fresh clone of
                // NewItem, carrying that instance's ID, origin, scaling and rotation.
                PictureItem New = NewItem.Clone();
                New.ID = Old.ID;
                New.Origin = Old.Origin;
                New.ScalingX = Old.ScalingX;
                New.ScalingY = Old.ScalingY;
                New.Rotation = Old.Rotation;
                // The slot is taken before the replace and read back after it, so the result comes
                // from what the picture holds there rather than from New itself.
                int Position = Used.IndexOf(Old);
                // A failed replace leaves that instance out, so the returned list can be shorter
                // than OldInstances.
                if (ReplaceItem(Used, Old, New))
                    Parts.Add(Used.Items[Position]);
            }
            return Parts;
        }

        /// <summary>
        /// When Adding is false, the item passed in is ignored and the field is cleared.
        /// </summary>
        public void SetAOAddingMode(bool Adding, PictureItem Item)
        {
            _AOAddingItem = Adding ? Item : null;
        }

        public void SaveAOInstClone(PictureItem Item)
        {
            _Persist.SaveAOInstClone(Item);
        }

        public void CopyAOCloneProps(PictureItem Item)
        {
            _Persist.CopyAOCloneProps(Item);
        }

        public void GetCloneOfToReplaceItem(PictureItem Item)
        {
            _Persist.GetCloneOfToReplaceItem(Item);
        }

        public void SetPropertiesOfReplaceItem(PictureItem Item)
        {
            _Persist.SetPropertiesOfReplaceItem(Item);
        }

        public object GetPictureItemBO(PictureItem Item)
        {
            return _Persist.GetInstanceBO(Item.ID);
        }

        public PictureItem GetPictureItemFromBO(Guid PictureID, Guid ItemID)
        {
            PictureItem[] Items = _Persist.GetItemArrayById(PictureID, new Guid[] { ItemID });
            // Returns null when the store finds no item with that ID in the picture.
            return Items.Length > 0 ? Items[0] : null;
        }

        public PictureItem[] GetPictureItemsFromBO(Guid PictureID, Guid[] ItemIDs)
        {
            return _Persist.GetItemArrayById(PictureID, ItemIDs);
        }

        /// <summary>
        /// Only items with a Connector have a stored object, and the others are skipped. A repeated
        /// ID overwrites the earlier entry instead of throwing. DeleteTempBOForCut takes this
        /// dictionary to delete the temporary clones again.
        /// </summary>
        public Dictionary<Guid, object> GetTempBOForCut(PictureItem[] Items)
        {
            Dictionary<Guid, object> BOs = new Dictionary<Guid, object>();
            foreach (PictureItem Item in Items)
            {
                if (Item.Connector != null)
                    BOs[Item.ID] = _Persist.GetTempCloneInstanceBO(Item.ID);
            }
            return BOs;
        }

        public void DeleteTempBOForCut(Dictionary<Guid, object> BOs)
        {
            foreach (object BO in BOs.Values)
                _Persist.DeleteTempCloneBO(BO);
        }

        // Drops the items whose parent (at any depth) is in the list too.
        public void OnlyParents(List<PictureItem> Items)
        {
            // The snapshot keeps the parent test working against the full original selection while
            // RemoveAll rewrites the list.
            List<PictureItem> All = new List<PictureItem>(Items);
            Items.RemoveAll(delegate (PictureItem Item)
            {
                // Walks up the whole parent chain. Example: with selection {G, E}, where E sits in
                // group S inside G, E's chain reaches G, so E is dropped and G stays.
                for (PictureItem Parent = Item.CollectionItemParent; Parent != null; Parent = Parent.CollectionItemParent)
                {
                    if (All.Contains(Parent))
                        return true;
                }
                return false;
            });
        }

        public bool HasItemInPicture(Picture Used, string Name)
        {
            return Used.GetItem(Name) != null;
        }

        public bool RenameItemInPicture(Picture Used, PictureItem Item, string NewName)
        {
            return UndoRedo.ExecuteCommand(new PictureItemRenameCommand(Used, Item, NewName));
        }

        public bool SetItemLayer(Picture Used, PictureItem Item, int Layer)
        {
            // The command is built with the new and old layer, then told by name and ID which
            // picture and item it touches.
            PictureLayerCommand Cmd = new PictureLayerCommand(Layer, Item.Layer);
            Cmd.AddPicture(Used.ItemName, Used.ID);
            Cmd.AddItem(Used.ID, Item.ItemName, Item.ID);
            return UndoRedo.ExecuteCommand(Cmd);
        }

        public bool LayerReorderCommand(Picture Used, PictureItem[] Items, OrderDirection Order)
        {
            return UndoRedo.ExecuteCommand(new LayerOrderCommand(GetInstance(Used), Items, Order));
        }

        // Elements of a group are ordered inside their group, the other items in the picture.
        public bool ItemsOneUp(Picture Used, PictureItem[] Items, bool DrawMode)
        {
            // Only the first item decides: if it lies in a group, the group command is used for
            // all the items.
            GroupSet Group = InGroup(Items);
            return Reorder(Group != null ? new GroupOneUpCommand(Used, Group) : (PictureOrderCommand)new PictureOneUpCommand(Used, DrawMode), Items);
        }

        public bool ItemsOneDown(Picture Used, PictureItem[] Items, bool DrawMode)
        {
            GroupSet Group = InGroup(Items);
            return Reorder(Group != null ? new GroupOneDownCommand(Used, Group) : (PictureOrderCommand)new PictureOneDownCommand(Used, DrawMode), Items);
        }

        public bool ItemsToTop(Picture Used, PictureItem[] Items, bool DrawMode)
        {
            GroupSet Group = InGroup(Items);
            return Reorder(Group != null ? new GroupToTopCommand(Used, Group) : (PictureOrderCommand)new PictureToTopCommand(Used, DrawMode), Items);
        }

        public bool ItemsToBottom(Picture Used, PictureItem[] Items, bool DrawMode)
        {
            GroupSet Group = InGroup(Items);
            return Reorder(Group != null ? new GroupToBottomCommand(Used, Group) : (PictureOrderCommand)new PictureToBottomCommand(Used, DrawMode), Items);
        }

        // The group that holds the first of the items, or null.
        static GroupSet InGroup(PictureItem[] Items)
        {
            // The as cast yields null when the first item has no parent or its parent is not a
            // GroupSet. An empty array also gives null, so the picture command is used.
            return Items.Length > 0 ? Items[0].CollectionItemParent as GroupSet : null;
        }

        /// <summary>
        /// The items are added to the command before it runs.
        /// </summary>
        static bool Reorder(PictureOrderCommand Cmd, PictureItem[] Items)
        {
            Cmd.AddRange(Items);
            return UndoRedo.ExecuteCommand(Cmd);
        }

        // Check: refuse the change when one item breaks the picture's rules (callers that checked already pass false).
        public bool MoveItemInPicture(Picture Used, PictureItem Item, Point Position, bool Check = true)
        {
            return MoveItemInPicture(Used, new PictureItem[] { Item }, new Point[] { Position }, Check);
        }

        public bool MoveItemInPicture(Picture Used, PictureItem[] Items, Point[] Positions, bool Check = true)
        {
            // Check sits in the loop condition, so false skips validation entirely. The first
            // failing item aborts and nothing is recorded. Positions is indexed in step with Items
            // and must be at least as long.
            for (int i = 0; Check && i < Items.Length; i++)
            {
                if (!ValidItemMovement(Used, Items[i], Positions[i]))
                    return false;
            }
            return UndoRedo.ExecuteCommand(new PictureItemSetMoveCommand(Used, Items, Positions));
        }

        public bool SizeItemInPicture(Picture Used, PictureItem[] Items, Size[] Sizes, bool Check = true)
        {
            for (int i = 0; Check && i < Items.Length; i++)
            {
                if (!ValidItemSize(Used, Items[i], Sizes[i]))
                    return false;
            }
            return UndoRedo.ExecuteCommand(new PictureItemSetSizeCommand(Used, Items, Sizes));
        }

        public bool ScaleItemInPicture(Picture Used, PictureItem Item, PointF Scaling, bool Check = true)
        {
            return ScaleItemInPicture(Used, new PictureItem[] { Item }, new PointF[] { Scaling }, Check);
        }

        public bool ScaleItemInPicture(Picture Used, PictureItem[] Items, PointF[] Scalings, bool Check = true)
        {
            for (int i = 0; Check && i < Items.Length; i++)
            {
                if (!ValidItemScaling(Used, Items[i], Scalings[i]))
                    return false;
            }
            return UndoRedo.ExecuteCommand(new PictureItemSetScaleCommand(Used, Items, Scalings));
        }

        /// <summary>
        /// Rotation is executed without going through ValidItemRotation.
        /// </summary>
        public bool RotateItemInPicture(Picture Used, PictureItem Item, float Angle)
        {
            return UndoRedo.ExecuteCommand(new PictureItemSetRotateCommand(Used, new PictureItem[] { Item }, new float[] { Angle }));
        }

        /// <summary>
        /// Start carries each item's rotation state from before the turn about Center.
        /// </summary>
        public bool RotateAtItemInPicture(Picture Used, PictureItem[] Items, BaseRotate[] Start, float Angle, PointF Center)
        {
            return UndoRedo.ExecuteCommand(new PictureItemSetRotateAtCommand(Used, Items, Start, Angle, Center));
        }

        public bool MirrorItemInPicture(Picture Used, PictureItem[] Items, MirrorDirection Axis)
        {
            return UndoRedo.ExecuteCommand(new PictureItemSetMirrorCommand(Used, Items, Axis));
        }

        // The *Command methods record a change that was already made while commands were disabled.
        public void MoveItemInPictureCommand(Picture Used, PictureItem[] Items, Point[] OldPositions, Point[] NewPositions)
        {
            // The old and new arrays are both supplied because the items already carry the new
            // values when this is called.
            UndoRedo.Instance.AddCommand(new PictureItemSetMoveCommand(Used, Items, OldPositions, NewPositions));
        }

        public void SizeItemInPictureCommand(Picture Used, PictureItem[] Items, Size[] OldSizes, Size[] NewSizes)
        {
            UndoRedo.Instance.AddCommand(new PictureItemSetSizeCommand(Used, Items, OldSizes, NewSizes));
        }

        public void ScaleItemInPictureCommand(Picture Used, PictureItem[] Items, PointF[] OldScalings, PointF[] NewScalings)
        {
            UndoRedo.Instance.AddCommand(new PictureItemSetScaleCommand(Used, Items, OldScalings, NewScalings));
        }

        public void RotateAtItemInPictureCommand(Picture Used, PictureItem[] Items, float[] StartAngles, float[] Angles, Point[] StartOrigins, Point[] Origins)
        {
            UndoRedo.Instance.AddCommand(new PictureItemSetRotateAtCommand(Used, Items, StartAngles, Angles, StartOrigins, Origins));
        }

        public static bool InvalidGroupAlign(PictureItem[] Items, AlignBase Base)
        {
            return Items.Length < 2;
        }

        // Aligns on the border, or on the first item when IsAnchor is set.
        public bool ItemAlign(Picture Used, PictureItem[] Items, Rectangle Border, AlignBase Base)
        {
            // With fewer than two items there is nothing to align against, and false is returned.
            if (InvalidGroupAlign(Items, Base))
                return false;
            // With IsAnchor, the first item's own rectangle becomes the border, so that item keeps
            // its place on the axes that are set.
            if ((Base & AlignBase.IsAnchor) == AlignBase.IsAnchor)
                Border = new Rectangle(Items[0].Origin, Items[0].Size);
            Point[] Positions = new Point[Items.Length];
            for (int i = 0; i < Items.Length; i++)
            {
                Point Position = Items[i].Origin;
                Size ItemSize = Items[i].Size;
                // The flags are applied in order, and a later one overrides an earlier one on the
                // same axis: Right beats Middle, Middle beats Left, and Bottom beats Top.
                if ((Base & AlignBase.Left) == AlignBase.Left)
                    Position.X = Border.Left;
                // Example: with a border at Left 10 and Width 100 and an item 30 wide, X = 10 +
                // (100 - 30) / 2 = 45, which centres the item.
                if ((Base & AlignBase.Middle) == AlignBase.Middle)
                    Position.X = Border.Left + (Border.Width - ItemSize.Width) / 2;
                // Example: with the same border, X = 110 - 30 = 80, so the item's right edge meets
                // the border's right edge.
                if ((Base & AlignBase.Right) == AlignBase.Right)
                    Position.X = Border.Right - ItemSize.Width;
                if ((Base & AlignBase.Top) == AlignBase.Top)
                    Position.Y = Border.Top;
                if ((Base & AlignBase.Bottom) == AlignBase.Bottom)
                    Position.Y = Border.Bottom - ItemSize.Height;
                Positions[i] = Position;
            }
            // The positions come from the border, so validation is skipped.
            return MoveItemInPicture(Used, Items, Positions, false);
        }

        // Spreads the items evenly over the border, horizontally for Left, vertically for Top.
        public bool DeltaAlign(Picture Used, PictureItem[] Items, Rectangle Border, AlignBase Base)
        {
            if (InvalidGroupAlign(Items, Base))
                return false;
            // Any Base without Left distributes vertically.
            bool Horizontal = (Base & AlignBase.Left) == AlignBase.Left;
            // Sorting a clone leaves the caller's array untouched. The positions are computed, and
            // the move made, in sorted order.
            PictureItem[] Sorted = (PictureItem[])Items.Clone();
            Array.Sort(Sorted, (a, b) => Horizontal ? a.Origin.X.CompareTo(b.Origin.X) : a.Origin.Y.CompareTo(b.Origin.Y));
            // Space ends up as the length left free after subtracting all item extents. It is
            // negative when the items are larger than the border, and they then overlap.
            int Space = Horizontal ? Border.Width : Border.Height;
            foreach (PictureItem Item in Sorted)
                Space -= Horizontal ? Item.Size.Width : Item.Size.Height;
            Point[] Positions = new Point[Sorted.Length];
            int Next = Horizontal ? Border.Left : Border.Top;
            for (int i = 0; i < Sorted.Length; i++)
            {
                // Example: with a border at Left 0 and Width 100 and three items 20 wide, Space is
                // 40 and the offsets are 0, 20+40*1/2=40 and 40+40*2/2=80. That gives gaps of 20,
                // and the last item ends at 100. The divisor is at least 1 because fewer than two
                // items were refused above, and integer division truncates.
                int Offset = Next + Space * i / (Sorted.Length - 1);
                Positions[i] = Horizontal ? new Point(Offset, Sorted[i].Origin.Y) : new Point(Sorted[i].Origin.X, Offset);
                // Next accumulates the extents of the items placed so far.
                Next += Horizontal ? Sorted[i].Size.Width : Sorted[i].Size.Height;
            }
            return MoveItemInPicture(Used, Sorted, Positions, false);
        }

        // Gives all items the width and/or height of the first one.
        public bool DeltaSize(Picture Used, PictureItem[] Items, SizeBase Base)
        {
            if (Items.Length < 2)
                return false;
            Size[] Sizes = new Size[Items.Length];
            for (int i = 0; i < Items.Length; i++)
            {
                // Each item starts from its own size, so the dimension not being copied is kept,
                // and the first item gets its own size back.
                Size NewSize = Items[i].ItemSize;
                // SameSize is neither SameWidth nor SameHeight, so both branches run for it.
                if (Base != SizeBase.SameHeight)
                    NewSize.Width = Items[0].ItemSize.Width;
                if (Base != SizeBase.SameWidth)
                    NewSize.Height = Items[0].ItemSize.Height;
                Sizes[i] = NewSize;
            }
            // Unlike the align helpers, this keeps Check on, so one item whose new size breaks
            // ValidItemSize refuses the whole change.
            return SizeItemInPicture(Used, Items, Sizes);
        }

        // The rules of a picture: an item is placed inside the picture and fits into it.
        public static bool ValidItemMovement(Picture Used, PictureItem Item, Point Position)
        {
            // Only the new origin is tested. Rectangle.Contains includes the left and top edges
            // and excludes the right and bottom ones, so an X equal to Origin.X + Size.Width is
            // refused.
            return new Rectangle(Used.Origin, Used.Size).Contains(Position);
        }

        public static bool ValidItemSize(Picture Used, PictureItem Item, Size NewSize)
        {
            // The limits are inclusive at the picture's size: a width equal to the picture's width
            // passes, while zero or a negative width fails.
            return NewSize.Width > 0 && NewSize.Height > 0 && NewSize.Width <= Used.Size.Width && NewSize.Height <= Used.Size.Height;
        }

        public static bool ValidItemScaling(Picture Used, PictureItem Item, PointF Scaling)
        {
            // Example: for an ItemSize of 100x50 in a 300x200 picture, scaling (3, 4) gives
            // 300x200 and passes, while (3.1, 1) fails on the width.
            return Scaling.X > 0 && Scaling.Y > 0 && Item.ItemSize.Width * Scaling.X <= Used.Size.Width && Item.ItemSize.Height * Scaling.Y <= Used.Size.Height;
        }

        public static bool ValidItemRotation(Picture Used, PictureItem Item, float Angle)
        {
            // This is an open interval, so exactly -360 or 360 fails.
            return Angle > -360 && Angle < 360;
        }
    }
}
