using System;
using System.Drawing;

using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DynamicEngine;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.Resources;
using GALVONIX.Ressources;
using GALVONIX.TextItem.BusinessObjects;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs.ReferenceDialog;
using GALVONIX.DesignerView.CommonDialogs;

namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Toolbar actions of one DesignerForm; every member works on the AssemblyPanel of the form
    /// given to the base constructor.
    /// </summary>
    internal class GroupToolbar : BaseToolbar
    {
        public GroupToolbar(DesignerForm Form) : base(Form) { }

        /// <summary>
        /// Called right after draw mode is enabled or disabled; event handlers are detached before
        /// the top picture is switched and attached again afterwards, and the property control is
        /// refreshed last.
        /// </summary>
        public void SetPicture()
        {
            _Form.RemoveAllHandler();
            _Form.SetTopPicture();
            _Form.SetAllHandler();
            _Form.SetPropertyControl();
        }

        /// <summary>
        /// Starts editing the single selected symbol item, doing nothing while already in draw mode
        /// or unless exactly one symbol item is selected; the item is removed from the picture and
        /// the picture is not hidden.
        /// </summary>
        public void UngroupItem()
        {
            if (_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }
            if (_Form.AssemblyPanel.State.IsExactlyOneSymbolItemSelected() == false)
            {
                return;
            }
            PictureItem SelectItem = _Form.AssemblyPanel.State.SelectedItems[0];
            EnterDrawMode(SelectItem, GetSymbol(SelectItem), false, false);
        }

        /// <summary>
        /// Returns true only when draw mode was entered, and false when the symbol is already open
        /// in another form or the user declines the transformation warning. Selected is the picture
        /// instance and forDraw is the symbol whose graphic identifies the drawing. When
        /// ToolBoxDraw is true, nothing is removed from the picture. HidePicture switches painting
        /// to PartialDraw.
        /// </summary>
        private bool EnterDrawMode(PictureItem Selected, StaticSymbol forDraw, bool HidePicture, bool ToolBoxDraw)
        {
            DesignerForm OpenDrawing = null;
            // The current form never matches here, because both callers return early when it is
            // already in draw mode.
            if(HasTwiceDrawing(forDraw, out OpenDrawing))
            {
                GALVONIXMessageBox message = new GALVONIXMessageBox(Res.Text("DlgSymbolInDraw"), Res.Text("DlgDoubleDraw"), new string[] { Res.Text("DlgWorkWithDrawing"), Res.Text("DlgCancelDrawing") }, null);
                message.Text = Res.Text("DlgInformation");
                // Result is preset to 1, the cancel button, before the dialog is shown; only a
                // result of 0 (work with the open drawing) activates the other form, and both
                // cases return false.
                message.Result = 1;
                message.ShowDialog();
                if(message.Result != 0)
                {
                    return false;
                }
                OpenDrawing.Activate();
                return false;
            }

            // Any scaling other than 1 or any rotation makes the user confirm that the drawing
            // shows the item untransformed; e.g. ScalingX 2 triggers the prompt and only button 0
            // continues.
            bool HasTransformation = Selected.ScalingX != 1 || Selected.ScalingY != 1 || Selected.Rotation != 0;
            if(HasTransformation)
            {
                GALVONIXMessageBox message = new GALVONIXMessageBox(Res.Text("DlgSymbolModified"),Res.Text("DlgItemModified"), new string[] { Res.Text("DlgNoFitDrawing"),Res.Text("DlgCancelDrawing") }, null);
                message.Text = Res.Text("DlgInformation");
                message.Result = 1;
                message.ShowDialog();
                if(message.Result != 0)
                {
                    return false;
                }
            }

            // This flag is set for each drawing that is entered, and in GroupItem it decides which
            // item gets selected. Selected may be in CollectionItemFlatStruct.
            SymbolManager.Instance.InAOEditMode = Selected.IsCollectionItem;
            // Paired with PopStack in DrawModeFallback, which each exit from draw mode calls.
            UndoRedo.Instance.PushStack();
            Picture Picture = _Form.AssemblyPanel.Picture;
            Picture Drawing = PictureManager.Instance.GetDrawingPicture(_Form.AssemblyPanel.Picture);

            // Tool box drawing leaves the picture untouched and stores the symbol in TypeEdit,
            // which GroupItem uses when DrawModeFallback returns no instance. Otherwise the
            // instance goes to EnableDrawMode and is removed, and DrawModeFallback later inserts
            // State.InstanceInWork at State.InstanceWorkItemPos.
            if(ToolBoxDraw)
            {
                _Form.AssemblyPanel.StateHandler.EnableDrawMode(Drawing, null);
                _Form.AssemblyPanel.State.TypeEdit = forDraw;
            }
            else
            {
                _Form.AssemblyPanel.StateHandler.EnableDrawMode(Drawing, Selected);
                Picture.RemoveItem(Selected);
            }
            SetPicture();

            // Work happens on a clone, so the removed instance keeps its scaling, rotation and
            // origin while the ungrouped copy is drawn untransformed.
            PictureItem WorkItem = Selected.Clone();

            if(HasTransformation)
            {
                WorkItem.ScalingX = WorkItem.ScalingY = 1;
                WorkItem.Rotation = 0;
            }
            // Runs before UngroupToStatic because it may move the item's Origin into the enlarged
            // picture.
            ExpandDrawingToItem(WorkItem);
            PictureManager.Instance.AddItem(Drawing, WorkItem.UngroupToStatic());

            // All ungrouped items start selected.
            _Form.AssemblyPanel.StateHandler.SelectAll();

            if(HidePicture)
            {
                _Form.AssemblyPanel.State.PaintPictureOption = PictureInDrawMode.PartialDraw;
            }

            _Form.AssemblyPanel.Invalidate(true);
            // Clears the change flag once the drawing is filled, so GroupItemByExitDrawMode can
            // leave without asking when nothing was edited afterwards.
            UndoRedo.Instance.ResetChanges();
            return true;
        }

        /// <summary>
        /// Enlarges the panel's picture so the item's rectangle fits, adding one grid cell of
        /// margin and snapping the size to the grid. Only a negative left or top edge also moves
        /// the item and sets a paint offset.
        /// </summary>
        private void ExpandDrawingToItem(PictureItem item)
        {
            //Compute an area to resize Drawing if necessary
            Rectangle Rect,    //Item-Rectangle
                      ClRect;  //Cool-Line-Rectangle
            DynEngine.Instance.ItemRectangles(item,
                out Rect, out ClRect);

            Rectangle PictureRect = new Rectangle(new Point(0, 0),
                _Form.AssemblyPanel.Picture.Size);

            Rectangle Union = Rectangle.Union(Rect, PictureRect);

            Size NewSize = PictureRect.Size;
            // Nothing changes when the item already lies inside the picture that starts at (0,0).
            if(Union != PictureRect)
            {
                NewSize.Width = Union.Width;
                NewSize.Height = Union.Height;
                NewSize += DesignState.Instance.Default.Grid.GridSize;
                NewSize = DesignState.Instance.Default.Grid.GridSizeFromSize(NewSize);
                //Compute a new Size
                if(Union.X < 0 || Union.Y < 0)
                {
                    //Reduce to NewSize
                    Point pos = Union.Location;
                    // The picture origin is pushed one grid cell further out and snapped to the
                    // grid, the item is moved into positive coordinates, and the panel paints with
                    // the opposite offset.
                    pos -= DesignState.Instance.Default.Grid.GridSize;
                    pos = DesignState.Instance.Default.Grid.GridPointFromPoint(pos);

                    // Example with a 10x10 grid, an 800x600 picture and an item rectangle at
                    // (-30,10), size 100x50, if snapping leaves the values unchanged: the union is
                    // (-30,0) 830x600 and NewSize is 840x610. pos becomes (-40,-10), the origin
                    // (10,20) and PaintPictureOffset (40,10). RemovePaintOffset later subtracts
                    // the offset, giving (-30,10) again.
                    Point Translation = Rect.Location - new Size(pos);
                    item.Origin = Translation;
                    _Form.AssemblyPanel.State.PaintPictureOffset =
                        new Point(-pos.X, -pos.Y);
                }

                _Form.AssemblyPanel.Picture.Size = NewSize;
            }
        }

        /// <summary>
        /// Resolves the symbol behind a picture item: for a dynamic instance its first symbol, for
        /// a collection item the symbol of the connected business object, and for a plain
        /// StaticSymbol the item itself. Any other item type yields null, which
        /// GroupItemByExitDrawMode and AutoGroupItemAs treat as having no existing symbol.
        /// </summary>
        private StaticSymbol GetSymbol(PictureItem WorkItem)
        {
            if(WorkItem is DynamicSymbol)
            {
                DynamicSymbol symbol = WorkItem as DynamicSymbol;
                return SymbolManager.Instance.GetItem(symbol.First.ID);
            }
            else if(WorkItem is StaticSymbol && WorkItem.IsCollectionItem)
            {
                return SymbolManager.Instance.GetItem(((IStaticSymbol)WorkItem.Connector.ConnectedBO).Symbol.ID);
            }
            else
            {
                return WorkItem as StaticSymbol;
            }
        }

        /// <summary>
        /// Searches the forms on the parent page for one in draw mode whose ItemInWork has the same
        /// graphic ID as DrawSymbol; the first match is returned in Drawing, else null and false.
        /// </summary>
        private bool HasTwiceDrawing(StaticSymbol DrawSymbol,out DesignerForm Drawing)
        {
            Drawing = null;
            DesignerForm[] allForms = _Form.ParentPage.FormList;
            foreach(var allForm in allForms)
            {
                if(allForm.AssemblyPanel.State.DrawMode
                    && allForm.AssemblyPanel.State.ItemInWork != null
                    && allForm.AssemblyPanel.State.ItemInWork.Graphic.ID == DrawSymbol.Graphic.ID)
                {
                    Drawing = allForm;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens a tool browser symbol for drawing: the symbol acts as both instance and
        /// definition, stays in the picture, and the rest of the picture is painted partially.
        /// </summary>
        public void EnterToolBrowserDraw(StaticSymbol DrawItem)
        {
            if(_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }
            EnterDrawMode(DrawItem, DrawItem,true, true);
        }

        /// <summary>
        /// Builds the replacement for an edited symbol, choosing its kind from the drawing: text
        /// only when the drawing is empty or holds only text items. A symbol of the matching kind
        /// is cloned. Otherwise a new StaticText or StaticSymbol is made with the same name and
        /// origin and a fresh Guid; e.g. a text symbol edited into a drawing that holds a line item
        /// becomes a new StaticSymbol.
        /// </summary>
        private static StaticSymbol CreateSymbol(Picture Drawing, StaticSymbol item)
        {
            StaticSymbol symbol = null;
            bool FillInText = true;
            if(Drawing.Items.Length != 0)
            {
                foreach(PictureItem Pitem in Drawing.Items)
                {
                    if(!Pitem.Graphic.IsTextItem)
                    {
                        FillInText = false;
                        break;
                    }
                }
            }

            if(FillInText)
            {
                if(item.Graphic.IsTextItem)
                {
                    symbol = item.CreateClone();//Create a copy of the tagged item
                }
                else
                {
                    symbol = StaticText.CreateNew(item.ItemName, Guid.NewGuid(), item.Origin);
                }
            }
            else
            {
                if(item.Graphic.IsTextItem)
                {
                    symbol = StaticSymbol.CreateNew(item.ItemName, Guid.NewGuid(), item.Origin);
                }
                else
                {
                    symbol = item.CreateClone();
                }
            }
            return symbol;
        }

        /// <summary>
        /// Leaves draw mode and returns the instance that was in work, which may be null, after
        /// inserting it at its saved position in the picture behind the drawing. State is read
        /// before DisableDrawMode and SetPicture switch the form back. The drawing is handed out
        /// through Drawing with its items, and each caller disposes it.
        /// </summary>
        private PictureItem DrawModeFallback(out Picture Drawing)
        {
            PictureItem WorkItem = _Form.AssemblyPanel.State.InstanceInWork;
            int Position = _Form.AssemblyPanel.State.InstanceWorkItemPos;
            Drawing = _Form.AssemblyPanel.State.DrawingPicture;

            Picture PictureBack = PictureManager.Instance.RemoveDrawingPicture(
                Drawing);
            // Takes the offset added by ExpandDrawingToItem off every drawing item, so origins are
            // back in picture coordinates before grouping.
            RemovePaintOffset(Drawing, _Form.AssemblyPanel.State.PaintPictureOffset);

            _Form.AssemblyPanel.StateHandler.DisableDrawMode();
            SetPicture();
            UndoRedo.Instance.PopStack();
            // A clipboard holding anything other than text is cleared when the drawing is left.
            if(!Clipboard.ContainsText())
            {
                Clipboard.Clear();
            }
            if(WorkItem != null)
            {
                PictureBack.InsertItem(WorkItem, Position);
            }
            return WorkItem;
        }

        /// <summary>
        /// Writes the drawing back into the symbol it came from and leaves draw mode. The symbol is
        /// replaced in SymbolManager even when no instance is placed, and a dynamic instance is
        /// moved so it follows the new symbol's origin. An empty drawing changes no symbol and only
        /// selects.
        /// </summary>
        public void GroupItem()
        {
            if(!_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }
            Picture DrawPicture;
            // Read before DrawModeFallback; used when no instance comes back, as after tool box
            // drawing.
            PictureItem TypeEdit = _Form.AssemblyPanel.State.TypeEdit;
            PictureItem WorkItem = DrawModeFallback(out DrawPicture);
            WorkItem = WorkItem ?? TypeEdit;
      

            if(DrawPicture.Items.Length != 0)
            {
                StaticSymbol TaggedItem = GetSymbol(WorkItem);
                StaticSymbol NewSymbol = CreateSymbol(DrawPicture, TaggedItem);

                NewSymbol.GroupFromStatic(DrawPicture.Items);
                //Save Symbol changes even if not place in the picture
                SymbolManager.Instance.ReplaceItem(TaggedItem, NewSymbol);

                if(WorkItem.IsDynamic)
                {
                    //Replace the Reference to the Symbol if neccessary
                    PictureManager.Instance.MoveItemInPicture(_Form.AssemblyPanel.Picture,
                        WorkItem, NewSymbol.Origin);
                }
                // Fetched again by ID so the selection below uses the object the picture now holds
                // under that ID.
                WorkItem = _Form.AssemblyPanel.Picture.GetItem(WorkItem.ID);
            }
            DrawPicture.Dispose();

            // In collection edit mode the collection parent is selected and nothing is browsed;
            // the flag is cleared afterwards so the next drawing starts outside that mode.
            if (SymbolManager.Instance.InAOEditMode)
            {
                _Form.AssemblyPanel.StateHandler.SelectPictureItem(WorkItem.CollectionItemParent);
            }
            else
            {
                _Form.AssemblyPanel.StateHandler.SelectPictureItem(WorkItem);
            }

            if(!SymbolManager.Instance.InAOEditMode)
            {
                BrowseItem(WorkItem);
            }
            SymbolManager.Instance.InAOEditMode = false;

        }

        private static void RemovePaintOffset(Picture Drawing, Point PaintOffset)
        {
            if(!PaintOffset.IsEmpty)
            {
                foreach(PictureItem item in Drawing.Items)
                {
                    Point origin = item.Origin;
                    origin.X -= PaintOffset.X;
                    origin.Y -= PaintOffset.Y;
                    item.Origin = origin;
                }
            }
        }

        /// <summary>
        /// Result of GetSaveAsName: TryNewName when the name is taken, ValidName, CancelSaveAs when
        /// the dialog is not confirmed, Exit when the dialog asks only to exit; callers abort on
        /// every value but ValidName.
        /// </summary>
        private enum SaveAsResult
        {
            TryNewName, ValidName, CancelSaveAs, Exit
        }

        /// <summary>
        /// Saves the drawing as a new named symbol and, for a dynamic instance, a new type, then
        /// leaves draw mode. Any answer other than a valid name returns before DrawModeFallback, so
        /// draw mode stays on. With an empty drawing no dialog appears and GroupNewSymbol returns
        /// null.
        /// </summary>
        public void GroupItemAs()
        {
            if(!_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }

            bool SaveOnly = false;
            string SymbolName = null;
            string TypeName = null;
            bool IsTemplate = false;

            if(_Form.AssemblyPanel.State.DrawingPicture.Items.Length != 0)
            {
                StaticSymbol TaggedItem = GetSymbol(_Form.AssemblyPanel.State.ItemInWork);

                SymbolSaveAsAndInsertDialog dlg = new SymbolSaveAsAndInsertDialog();
                if(TaggedItem != null) // ist das ausgewählte Element ein Symbol?
                {
                    // ja
                    // Namen in den Dialog einfügen
                    PictureItem SourceItem = SymbolManager.Instance.GetSymbolFromGraphic(TaggedItem.Graphic.ID);
                    // The old name comes from the registered symbol owning this graphic, and the
                    // proposed new name is made unique from it.
                    dlg.OldName = SourceItem.ItemName;
                    dlg.NewName = SymbolManager.Instance.CreateUniqueName(SourceItem.ItemName);
                }
                else
                {
                    // nein
                    // Neuen Namen in den Dialog einfügen
                    dlg.NewName = SymbolManager.Instance.CreateUniqueName();
                }
                // TryNewName also ends here through default; the dialog is not shown again.
                SaveAsResult Result = GetSaveAsName(dlg, SymbolManager.Instance, "DlgSymbolInList");
                switch(Result)
                {
                    case SaveAsResult.ValidName:
                        SymbolName = dlg.NewName;
                        SaveOnly = dlg.SaveOnly;
                        IsTemplate = dlg.UseAsTemplate;
                        break;
                    case SaveAsResult.Exit:
                    case SaveAsResult.CancelSaveAs:
                    default:
                        return;
                }

                // Only dynamic instances need a type name, asked in a second dialog prefilled with
                // the current type's name.
                if(_Form.AssemblyPanel.State.InstanceInWork is DynamicSymbol)
                {
                    SaveAsDialog TypeDlg = new SaveAsDialog();
                    DynamicSymbol Instance = _Form.AssemblyPanel.State.InstanceInWork as DynamicSymbol;
                    DynamicGraphic TypeSource = DynamicTypeManager.Instance.GetItem(Instance.TypeID);
                    TypeDlg.OldName = TypeSource.ItemName;
                    TypeDlg.NewName = DynamicTypeManager.Instance.CreateUniqueName();

                    Result = GetSaveAsName(TypeDlg, DynamicTypeManager.Instance, "DlgTypeInList");
                    switch(Result)
                    {
                        case SaveAsResult.ValidName:
                            TypeName = TypeDlg.NewName;
                            break;
                        case SaveAsResult.Exit:
                        case SaveAsResult.TryNewName:
                        case SaveAsResult.CancelSaveAs:
                        default:
                            return;
                    }
                }
            }
            Picture DrawPicture;
            PictureItem WorkItem = DrawModeFallback(out DrawPicture);
            // NewSymbolOrigin needs at least one item, so an empty drawing uses Point.Empty; the
            // items are already back in picture coordinates here.
            Point Origin = DrawPicture.Items.Length != 0 ? NewSymbolOrigin(DrawPicture) : Point.Empty;
            DynamicGraphic DynamicItem;
            // WorkItem may come back as a new dynamic instance that points to the new type.
            StaticSymbol Symbol = GroupNewSymbol(
                SymbolName, TypeName, ref WorkItem, DrawPicture.Items,
                out DynamicItem, SaveOnly, IsTemplate);

            // A new item is placed only when the fallback returned no item and the user did not
            // choose to save only, and a symbol was created.
            if(!SaveOnly && WorkItem == null && Symbol != null)
            {
                AddPictureItem(ref WorkItem, ref Origin, Symbol);
            }
            DrawPicture.Dispose();
            // The new type is browsed when one was created, otherwise the symbol, which is null
            // for an empty drawing.
            if(DynamicItem == null)
            {
                BrowseItem(Symbol);
            }
            else
            {
                BrowseItem(DynamicItem);
            }
        }

        /// <summary>
        /// Groups the items selected in the drawing into a new named symbol without leaving draw
        /// mode. With no work item passed, GroupNewSymbol only registers the symbol and DynamicItem
        /// stays null. With no selection no dialog is shown and nothing is created.
        /// </summary>
        public void GroupElementsAs()
        {
            if(!_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }

            bool SaveOnly = false;
            string SymbolName = null;
            string TypeName = null;
            bool IsTemplate = false;

            if(_Form.AssemblyPanel.State.SelectedItemLength > 0)
            {
                SymbolSaveAsAndInsertDialog dlg = new SymbolSaveAsAndInsertDialog(false);
                if(_Form.AssemblyPanel.State.ItemInWork == null)
                {
                    dlg.NewName = SymbolManager.Instance.CreateUniqueName();
                }
                else
                {
                    dlg.NewName = SymbolManager.Instance.CreateUniqueName(
                        _Form.AssemblyPanel.State.ItemInWork.ItemName);
                }

                SaveAsResult Result = GetSaveAsName(dlg, SymbolManager.Instance, "DlgSymbolInList");
                switch(Result)
                {
                    case SaveAsResult.ValidName:
                        SymbolName = dlg.NewName;
                        SaveOnly = dlg.SaveOnly;
                        IsTemplate = dlg.UseAsTemplate;
                        break;
                    case SaveAsResult.Exit:
                    case SaveAsResult.TryNewName:
                    case SaveAsResult.CancelSaveAs:
                    default:
                        return;
                }
            }

            PictureItem WorkItem = null;
            DynamicGraphic DynamicItem;
            StaticSymbol Symbol = GroupNewSymbol(SymbolName, TypeName, ref WorkItem,
                _Form.AssemblyPanel.State.SelectedItems, out DynamicItem, SaveOnly, IsTemplate);

            BrowseItem(DynamicItem);
        }

        /// <summary>
        /// Leaves draw mode on request, resetting the cursor first; with no changes since entering
        /// it exits without asking. With an empty but changed drawing nothing else happens.
        /// </summary>
        public void GroupItemByExitDrawMode()
        {
            if(!_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }
            _Form.AssemblyPanel.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
            if(UndoRedo.Instance.ChangesDone == false)
            {
                Exit(true);
            }
            else if(_Form.AssemblyPanel.State.DrawingPicture.Items.Length != 0)
            {
                StaticSymbol item = GetSymbol(_Form.AssemblyPanel.State.ItemInWork);

                GALVONIXMessageBox dlgSaveSymbol = new GALVONIXMessageBox
                    (Texte.PictureDesign_ExitDrawMode,
                       Texte.PictureDesign_SaveSymbol,
                        new string[] { Texte.PictureDesign_Save, Texte.PictureDesgin_Drop, Texte.PictureDesign_Cancel },
                        new Image[] { Bitmaps.PictureSave, Bitmaps.PictureDelete, Bitmaps.Delete });

                DialogResult res = dlgSaveSymbol.ShowDialog();
                // Button 0 saves, 1 exits without saving, 2 cancels, and -1 (box closed) also
                // cancels; saving uses GroupItemAs when the item in work has no symbol and
                // GroupItem otherwise.
                switch(dlgSaveSymbol.Result)
                {
                    case -1:
                        return;
                    case 1:
                        Exit(true);
                        return;
                    case 2:
                        return;
                }

                if(item == null)
                {
                    GroupItemAs();
                }
                else
                {
                    GroupItem();
                }
            }

        }

        /// <summary>
        /// Shows dlg and checks the name against Manager. ExitOnly is tested first, so an exit
        /// request is never rejected for a taken name. A taken name shows an information box with
        /// the name formatted into the MessageKey text and returns TryNewName.
        /// </summary>
        private SaveAsResult GetSaveAsName<MANAGER>(ISaveAsDialog dlg,
            IBaseManager<MANAGER> Manager, string MessageKey)
        {
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                if(dlg.ExitOnly)
                {
                    return SaveAsResult.Exit;
                }

                if(Manager.HasItemWithName(dlg.NewName))
                {
                    string Message = string.Format(Res.Text(MessageKey), dlg.NewName) + "\n";
                    GALVONIXMessageBox message = new GALVONIXMessageBox(Res.Text("DlgNameUsed"), Message + Res.Text("DlgTryNew"), new string[] { Res.Text("DlgClose") }, null);
                    message.Text = Res.Text("DlgInformation");

                    message.ShowDialog();
                    return SaveAsResult.TryNewName;
                }
                return SaveAsResult.ValidName;
            }
            return SaveAsResult.CancelSaveAs;
        }

        /// <summary>
        /// Creates, groups and registers a symbol named SymbolName at (0,0), as StaticText when all
        /// Items are text, else StaticSymbol. A dynamic WorkItem also gets a type cloned from its
        /// own, returned in TypeItem, and unless SaveOnly the instance is replaced and the new one
        /// returned through WorkItem. A static WorkItem registers via the overload taking it unless
        /// SaveOnly. Empty Items returns null and registers nothing.
        /// </summary>
        private StaticSymbol GroupNewSymbol(string SymbolName, string TypeName, ref PictureItem WorkItem,
            PictureItem[] Items, out DynamicGraphic TypeItem, bool SaveOnly, bool useAsTemplate)
        {
            StaticSymbol NewSymbol = null;
            TypeItem = null;
            bool FillInText = true;
            if(Items.Length != 0)
            {
                foreach(PictureItem item in Items)
                {
                    if(!item.Graphic.IsTextItem)
                    {
                        FillInText = false;
                        break;
                    }
                }

                if(FillInText)
                {
                    NewSymbol = StaticText.CreateNew(SymbolName, Guid.NewGuid(), new Point(0, 0));
                }
                else
                {
                    NewSymbol = StaticSymbol.CreateNew(SymbolName, Guid.NewGuid(), new Point(0, 0));
                }
                NewSymbol.UseAsTemplate = useAsTemplate;

                if(WorkItem != null)
                {
                    if(WorkItem is DynamicSymbol)
                    {
                        NewSymbol.GroupFromStatic(Items);
                        SymbolManager.Instance.AddItem(NewSymbol);

                        DynamicSymbol instance = WorkItem as DynamicSymbol;
                        //CreateType
                        DynamicSymbol NewType = CreateNewType(TypeName, NewSymbol, instance);
                        DynamicTypeManager.Instance.AddItem(NewType);
                        TypeItem = DynamicTypeManager.Instance.GetItem(NewType.TypeID);
                        if(!SaveOnly)
                        {
                            //New instance of Type
                            DynamicSymbol NewInstance = ReplaceDynamicItem(instance, NewType);
                            WorkItem = NewInstance;
                        }
                    }
                    else
                    {
                        StaticSymbol TypeEdit = WorkItem as StaticSymbol;
                        NewSymbol.GroupFromStatic(Items);
                        if(SaveOnly)
                        {
                            SymbolManager.Instance.AddItem(NewSymbol);
                        }
                        else
                        {
                            SymbolManager.Instance.AddItem(TypeEdit, NewSymbol);
                        }
                    }
                }
                else
                {
                    NewSymbol.GroupFromStatic(Items);
                    SymbolManager.Instance.AddItem(NewSymbol);
                }
            }
            return NewSymbol;
        }

        /// <summary>
        /// The clone points at the new type's first symbol and ID and takes the old instance's
        /// place in the panel's picture; the old instance keeps its type.
        /// </summary>
        private DynamicSymbol ReplaceDynamicItem(DynamicSymbol instance, DynamicSymbol newtype)
        {
            DynamicSymbol NewInstance = instance.Clone() as DynamicSymbol;
            NewInstance.First = newtype.First;
            NewInstance.TypeID = newtype.ID;
            PictureManager.Instance.ReplaceItem(_Form.AssemblyPanel.Picture, instance, NewInstance);
            return NewInstance;
        }

        /// <summary>
        /// The type copies the instance's current type and gets one fresh Guid as both ID and
        /// TypeID, which ReplaceDynamicItem reads as the instance's TypeID.
        /// </summary>
        private static DynamicSymbol CreateNewType(string TypeName, StaticSymbol NewSymbol, DynamicSymbol instance)
        {
            DynamicSymbol SourceType = DynamicTypeManager.Instance.GetItem(instance.TypeID) as DynamicSymbol;
            DynamicSymbol NewType = SourceType.Clone() as DynamicSymbol;
            NewType.TypeID = NewType.ID = Guid.NewGuid();
            NewType.First = NewSymbol;
            NewType.ItemName = TypeName;
            return NewType;
        }

        /// <summary>
        /// Groups the drawing back without dialogs and leaves draw mode. An existing symbol is
        /// replaced as in GroupItem. Otherwise the symbol and, for a dynamic instance, the type get
        /// generated unique names, and without an instance a picture item is added at the items'
        /// top-left origin. An empty drawing just exits, with no question.
        /// </summary>
        public void AutoGroupItemAs()
        {
            if(!_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }
            if(_Form.AssemblyPanel.State.DrawingPicture.Items.Length != 0)
            {
                Picture Drawing;

                // Read before DrawModeFallback disables draw mode.
                StaticSymbol TypeEdit = GetSymbol(_Form.AssemblyPanel.State.ItemInWork);
                PictureItem WorkItem = DrawModeFallback(out Drawing);

                StaticSymbol NewSymbol = null;

                if(TypeEdit != null)
                {
                    NewSymbol = CreateSymbol(Drawing, TypeEdit);
                    NewSymbol.GroupFromStatic(Drawing.Items);

                    // Symbol entsprechend ersetzen
                    SymbolManager.Instance.ReplaceItem(TypeEdit, NewSymbol);

                    //Bei CollectionLayouts kann das WorkItem auch null sein
                    if(WorkItem != null)
                    {
                        if(WorkItem.IsDynamic)
                        {
                            //Replace the Reference to the Symbol
                            PictureManager.Instance.MoveItemInPicture(_Form.AssemblyPanel.Picture,
                                WorkItem, NewSymbol.Origin);
                        }
                        WorkItem = _Form.AssemblyPanel.Picture.GetItem(WorkItem.ID);
                    }
                }
                else
                {
                    string SymbolName = SymbolManager.Instance.CreateUniqueName();
                    string TypeName = DynamicTypeManager.Instance.CreateUniqueName();
                    // Top-left of the drawing items, already in picture coordinates after
                    // DrawModeFallback.
                    Point Origin = NewSymbolOrigin(Drawing);
                    DynamicGraphic gr;
                    NewSymbol = GroupNewSymbol(SymbolName, TypeName, ref WorkItem,
                        Drawing.Items, out gr, false, false);

                    if(WorkItem == null)
                    {
                        AddPictureItem(ref WorkItem, ref Origin, NewSymbol);
                    }
                }
                Drawing.Dispose();
                if(WorkItem != null)
                {
                    _Form.AssemblyPanel.StateHandler.SelectPictureItem(WorkItem);
                }
                BrowseItem(WorkItem);
            }
            else
            {
                Exit();
            }
        }

        /// <summary>
        /// Places a picture item for NewSymbol at Origin: a StaticText for text graphics, else a
        /// StaticSymbol, named uniquely within the picture from the symbol's name, with a fresh
        /// Guid; returned through WorkItem.
        /// </summary>
        private void AddPictureItem(ref PictureItem WorkItem, ref Point Origin,
            StaticSymbol NewSymbol)
        {
            string Name = NewSymbol.ItemName;
            if(NewSymbol.Graphic.IsTextItem)
            {
                WorkItem = StaticText.CreateNew(_Form.AssemblyPanel.State.Picture.GetUniqueItemName(Name),
                    Guid.NewGuid(), Origin);
            }
            else
            {
                WorkItem = StaticSymbol.CreateNew(_Form.AssemblyPanel.State.Picture.GetUniqueItemName(Name),
                    Guid.NewGuid(), Origin);
            }
            //to Set ParentFormat
            WorkItem.Graphic = NewSymbol.Graphic;
            PictureManager.Instance.AddItem(_Form.AssemblyPanel.State.Picture, WorkItem);
        }

        /// <summary>
        /// Returns the smallest X and smallest Y over all origins, taken separately; e.g. origins
        /// (40,10) and (20,30) give (20,10). Requires at least one item.
        /// </summary>
        private static Point NewSymbolOrigin(Picture Drawing)
        {
            PictureItem[] allItems = Drawing.Items;
            Point NewOrigin = allItems[0].Origin;
            for(int i = 1; i < allItems.Length; i++ )
            {
                NewOrigin.X = Math.Min(NewOrigin.X, allItems[i].Origin.X);
                NewOrigin.Y = Math.Min(NewOrigin.Y, allItems[i].Origin.Y);
            }
            return NewOrigin;
        }

        /// <summary>
        /// Asks before dropping a non-empty drawing; ExitOnClose drops it without asking.
        /// </summary>
        public void Exit()
        {
            Exit(false);
        }

        public void ExitOnClose()
        {
            Exit(true);
        }

        /// <summary>
        /// Leaves draw mode without saving the drawing. ForceExit skips the question, whose result
        /// is preset to 1 (cancel), so only button 0 leaves. The instance in work is read before
        /// DrawModeFallback inserts it back and is then selected; an empty drawing is left without
        /// asking.
        /// </summary>
        private void Exit(bool ForceExit)
        {
            if(!_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }

            if(_Form.AssemblyPanel.State.DrawingPicture.Items.Length != 0)
            {
                int ok = 0;

                if(!ForceExit)
                {
                    GALVONIXMessageBox delConfirm = new GALVONIXMessageBox(Res.Text("DlgLeaveDrawing"), Res.Text("DlgGroupHint"),
                        new string[] { Res.Text("DlgExitWithoutSave"), Res.Text("DlgExitCancel") }, null);
                    delConfirm.Text = Res.Text("DlgInformation");
                    delConfirm.Result = 1;
                    delConfirm.ShowDialog();
                    ok = delConfirm.Result;
                }
                if(ok == 1)
                {
                    return;
                }
                //Activate New Item
                PictureItem WorkItem = _Form.AssemblyPanel.State.InstanceInWork;
                Picture Drawing;
                PictureItem NewItem = DrawModeFallback(out Drawing);
                _Form.AssemblyPanel.StateHandler.SelectPictureItem(WorkItem);
                _Form.AssemblyPanel.Refresh();
                Drawing.Dispose();
                showItemExplorer();
            }
            else
            {
                Picture Drawing;
                DrawModeFallback(out Drawing);
                _Form.AssemblyPanel.Refresh();
                Drawing.Dispose();
                showItemExplorer();
            }
        }

        /// <summary>
        /// Starts an empty drawing with no instance and no symbol in work, outside collection edit
        /// mode; the undo change flag is not reset here.
        /// </summary>
        public void EnterDraw()
        {
            if(_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }

            UndoRedo.Instance.PushStack();
            Picture Picture = _Form.AssemblyPanel.Picture;
            Picture Drawing = PictureManager.Instance.GetDrawingPicture(_Form.AssemblyPanel.Picture);
            _Form.AssemblyPanel.StateHandler.EnableDrawMode(Drawing, null);
            SymbolManager.Instance.InAOEditMode = false;
            SetPicture();
            _Form.AssemblyPanel.Invalidate(true);
        }

        /// <summary>
        /// Outside draw mode, with exactly one selected item that is a collection, passes it to
        /// SetTypeLayout as a DynamicFlatStruct; anything else does nothing.
        /// </summary>
        public void SetCollectionLayout()
        {
            if(_Form.AssemblyPanel.State.DrawMode)
            {
                return;
            }
            if(_Form.AssemblyPanel.State.SelectedItemLength == 1)
            {
                PictureItem type = _Form.AssemblyPanel.State.SelectedItems[0];
                if(!type.IsCollection)
                {
                    return;
                }
                DynamicTypeManager.Instance.SetTypeLayout((DynamicFlatStruct)
                    type);
            }
        }
    }
}
