using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
    using GALVONIX.Dialogs;
    using GALVONIX.Controls.Dialogs;
	using GALVONIX.DesignerControler;
	using GALVONIX.DesignerModel;
	using GALVONIX.Controls.Grid;
	using GALVONIX.Library.LogicLayer;
	using GALVONIX.Library.UILogicLayer;
    using GALVONIX.PictureDesign.UILogicLayer;
    using GALVONIX.DynamicEngine;
    using GALVONIX.GraphicEngine;
    using GALVONIX.DesignerView.AssemblyControls;
    using GALVONIX.DesignerModel.Group;

	using GALVONIX.DesignerView.CommonDialogs;
	using GALVONIX.Resources;
	using GALVONIX.Ressources;

    internal class EditToolbar : BaseToolbar
    {
		#region members
		private List<System.Guid> _SelectedItems = new List<System.Guid>();
		/// <summary>
		/// Static, so a cut made in one editor toolbar is still pending when another toolbar
		/// pastes; the flag only means that _TempBOsForCut belongs to the items now on the
		/// clipboard.
		/// </summary>
		private static bool _IsInCutMode = false;
		/// <summary>
		/// Keyed by the ID of each cut item. pasteItem uses these business objects instead of
		/// asking PictureManager, because the cut items are no longer in the picture.
		/// </summary>
		private static Dictionary<Guid, Object> _TempBOsForCut = new Dictionary<Guid, Object>();

		/// <summary>
		/// Holds the shift added to every pasted origin. pasteItem turns it into a delta from the
		/// top-left of the clipboard items, so it is only valid while _UseOffset is true.
		/// </summary>
		private Size _ItemOffset;
		private bool _UseOffset;
		#endregion

		#region constructors
        public EditToolbar(DesignerForm Form)
			: base(Form)
		{
			_ItemOffset = new Size(0, 0);
		}
		#endregion
		#region methods
		/// <summary>
		/// Copies supplied items onto the Clipboard.
		/// </summary>
		/// <param name="items"></param>
		public void copyItem(PictureItem[] items)
		{
            // A fresh copy replaces the clipboard, so the business objects kept for an earlier cut
            // are dropped before it is lost.
            if (_IsInCutMode)
			{
				DeleteTempBOForCut();
			}

			// Only PictureItem[] is stored on the clipboard. ClipboardHasItemData and pasteItem
			// look for exactly that type.
			Clipboard.Clear();
			Clipboard.SetDataObject(items);
		}

		/// <summary>
		/// Copies any selected items onto the Clipboard.
		/// </summary>
		public void copyItem()
		{
			if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
			{
				if (_IsInCutMode)
				{
					DeleteTempBOForCut();
				}

				PictureItem[] copyList = _Form.AssemblyPanel.State.SelectedItems;
				Clipboard.Clear();
				Clipboard.SetDataObject(copyList);
			}
		}

		public bool ClipboardHasItemData()
		{
			IDataObject data = Clipboard.GetDataObject();
            // Under Mono an empty clipboard gives no data object at all.
            return data != null && data.GetDataPresent(typeof(PictureItem[]));
		}

		/// <summary>
		/// Removes PictureItem data from the Clipboard if the picture item it describes can no longer be
		/// added to the assembly.
		/// </summary>
		/// <returns></returns>
		public bool RemoveClipboardData()
		{
			// The cut state is reset before anything else, even when the clipboard holds no items
			// or none is disposed.
			_IsInCutMode = false;
			_TempBOsForCut.Clear();
			if (ClipboardHasItemData())
			{
				IDataObject dataObj = Clipboard.GetDataObject();
                PictureItem[] pastes = dataObj.GetData(typeof(PictureItem[])) as PictureItem[];
				//Check BO for deletion...
				if (pastes != null)
				{
					for (int index = 0; index < pastes.Length; index++)
					{
                        // One disposed item is enough to clear the whole clipboard, so a paste
                        // never clones a partly dead set.
                        if (pastes[index].IsDisposed)
						{
							Clipboard.Clear();
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Dependant on the clipboard object type, performs a paste operation on this picture or item.
		/// </summary>
		public void pasteItem()
		{
			if (ClipboardHasItemData())
			{
                bool addOk = false;
                // When the paste starts with a selection, the copies are placed one grid step past
                // the selection's top-left. For example, with grid 10x10, selection at (40,30) and
                // clipboard top-left (5,5), the offset is (50,40)-(5,5) = (45,35).
                if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
                {
                    Size sel = new Size(_Form.AssemblyPanel.State.SelectionBorderRect().Location);
                    _ItemOffset = DesignState.Instance.Default.Grid.GridSize + sel;
                    _UseOffset = true;
                }

				IDataObject dataObj = Clipboard.GetDataObject();
                PictureItem[] pastes = dataObj.GetData(typeof(PictureItem[])) as PictureItem[];
                
                List<PictureItem> addList = new List<PictureItem>();
                Dictionary<PictureItem, PictureItem> AOSubElementsCloneOfItemsToInsert = new Dictionary<PictureItem, PictureItem>();

                if (pastes != null)
                {
                    Point topLeft = DynEngine.Instance.FindTopLeft(pastes);
                    // After this subtraction, adding _ItemOffset to any clipboard origin moves the
                    // clipboard's top-left item to the selection corner plus one grid step, and
                    // keeps the others at their relative spacing.
                    if (_UseOffset)
                    {
                        _ItemOffset.Width -= topLeft.X;
                        _ItemOffset.Height -= topLeft.Y;
                    }

                    bool doEditAO = false;
                    PictureItem targetElement = null;
                    Point pasteTargetPoint = _Form.AssemblyPanel.State.CursorPosition;
                    // From the context menu, the clicked point decides the compound-object target.
                    // Otherwise a target is only looked for when every pasted item is a
                    // sub-element of a grouped collection, and then at the clipboard top-left.
                    if (_Form.AssemblyPanel.ContextMenuHandling)
                    {
                        targetElement = DynEngine.Instance.AOHitTest(_Form.AssemblyPanel.State.Picture, pasteTargetPoint, _Form.AssemblyPanel.State.SelectionFlags);
                    }
                    else if(AreAOSubElements(pastes))
                    {
                        targetElement = DynEngine.Instance.AOHitTest(_Form.AssemblyPanel.State.Picture, topLeft, _Form.AssemblyPanel.State.SelectionFlags);
                    }

                    if (targetElement != null && _Form.AssemblyPanel.StateHandler.CanAddElementToAO(targetElement, pastes))
                    {
                        string[] options = new string[] { Texte.EditAO_Add_AddToAO, Texte.EditAO_Add_DoNotAdd };
                        string strMessage = Texte.EditAO_Add_Footer;
                        GALVONIXMessageBox strDialog = new GALVONIXMessageBox(Texte.EditAO_Add_Header, strMessage, options, null);
                        strDialog.ShowDialog(Application.OpenForms[0]);

                        // Result 0 adds the items into the target object and 1 pastes them
                        // normally. Any other result, such as closing the dialog, leaves the paste
                        // without adding anything; _UseOffset is reset, ContextMenuHandling is
                        // not.
                        switch(strDialog.Result)
                        {
                            case 0:
                                doEditAO = true;
                                break;
                            case 1:
                                break;
                            default:
                                _UseOffset = false;
                                return;
                        }
                    }

                    if (doEditAO)
                    {
                        // The adding mode stays on until AddItemsToPicture succeeds. If the add
                        // fails, nothing shown here switches it off.
                        PictureManager.Instance.SetAOAddingMode(true, targetElement);
                    }

                    for (int i = 0; i < pastes.Length; i++)
                    {
                        if (IsAOSubElement(pastes[i]))
                        {
                            PictureItem cloneItem = PasteAOSubElement(topLeft , pastes[i], doEditAO);
                            if (cloneItem == null)
                            {
                                // A sub-element whose type can no longer be found is skipped; the
                                // other items are still pasted.
                                continue;
                            }
                            addList.Add(cloneItem);
                            // Maps each new item to its clipboard source, so the replace step
                            // after a successful add can copy properties from the source to the
                            // clone.
                            AOSubElementsCloneOfItemsToInsert.Add(cloneItem, pastes[i]);
                        }
                        else
                        {
                            PictureItem item = pastes[i].Clone();
                            if (pastes[i].IsCollectionItem)
                            {
                                // Clone is not relied on to keep the origin of a collection item,
                                // so it is copied explicitly before any offset is applied.
                                item.Origin = pastes[i].Origin;
                            }

                            // Items from a cut take their business object from the stored copy,
                            // since the source item has been removed from the picture.
                            if (_IsInCutMode && _TempBOsForCut.ContainsKey(pastes[i].ID))
                            {
                                item.CloneBO = _TempBOsForCut[pastes[i].ID];
                            }
                            else
                            {
                                item.CloneBO = PictureManager.Instance.GetPictureItemBO(pastes[i]);
                            }

                            if (doEditAO)
                            {
                                // Inside a compound object every pasted item is put at the same
                                // point, the paste cursor, and the offset is not used.
                                item.Origin = pasteTargetPoint;
                            }
                            else if (_UseOffset)
                            {
                                item.Origin += _ItemOffset;
                            }

                            // In draw mode grouped items are broken up into static pieces, and the
                            // symbol and type managers are not involved.
                            if (_Form.AssemblyPanel.State.DrawMode)
                            {
                                PictureItem[] staticItems = item.UngroupToStatic();
                                addList.AddRange(staticItems);
                            }
                            else
                            {
                                if (!item.IsDynamic)
                                {
                                    SymbolManager.Instance.VerifyAndAddNewItems(item);
                                }
                                else if (item.IsDynamic)
                                {
                                    if (item.IsCollection)
                                    {
                                        DynamicGraphic PasteCollection = item as DynamicGraphic;
                                        //Verify that the type of the collection item is available
                                        DynamicGraphic pasteType = DynamicTypeManager.Instance.GetItemOrNull(PasteCollection.TypeID);
                                        // A collection whose type is gone from the type manager is
                                        // left out of the paste without any message.
                                        if (pasteType == null)
                                        {
                                            continue;
                                        }
                                    }

                                    DynamicTypeManager.Instance.VerifyAndAddNewItems(item);
                                }
                                addList.Add(item);
                            }
                        }
                    }
					// addOk is true only after this call. The cut cleanup below and the
					// selection-based offset only happen when the add succeeded.
					addOk = AddItemsToPicture(addList);
                    if (addOk)
                    {
                        PictureManager.Instance.SetAOAddingMode(false, null);
                        foreach (KeyValuePair<PictureItem, PictureItem> elementCollection in AOSubElementsCloneOfItemsToInsert)
                        {
                            // Runs only after the add, so the replacement logic sees the clones
                            // already in the picture.
                            PictureManager.Instance.GetCloneOfToReplaceItem(elementCollection.Value);
                            PictureManager.Instance.SetPropertiesOfReplaceItem(elementCollection.Key);
                        }

                        foreach(PictureItem item in addList)
                        {
                            // Active objects are refreshed by ID after insertion, once their place
                            // in the picture is fixed.
                            if(item.IsDynamic && ((DynamicGraphic)item).DynType == DynamicGraphic.DynamicType.ActiveObject)
                            {
                                PictureManager.Instance.UpdateItemById(item.ID);
                            }
                        }
                    }
                    // Turning the offset off here also cancels the value pasteItemWithOffset set.
                    // Its own reset runs afterwards.
                    _UseOffset = false;
                    _Form.AssemblyPanel.ContextMenuHandling = false;
                }

                // After the first successful paste of a cut, the stored business objects are
                // released and the current selection, which is the pasted copy, goes onto the
                // clipboard as a normal copy. Later pastes therefore duplicate it.
                if (_IsInCutMode & addOk)
                {
                    DeleteTempBOForCut();
                    copyItem();
                }
			}
		}

        public void DeleteTempBOForCut()
        {
            // Calls the manager when there are leftover entries even if the flag is already off.
            // The dictionary is not cleared here; RemoveClipboardData and CreateTempBOforCut
            // replace or clear it.
            if (_IsInCutMode || _TempBOsForCut.Count > 0)
            {
                PictureManager.Instance.DeleteTempBOForCut(_TempBOsForCut);
            }
            _IsInCutMode = false;
        }

        private bool AreAOSubElements(PictureItem[] array)
        {
            // An empty array gives false, so a paste with nothing in it never triggers a
            // compound-object hit test.
            bool result = array.Length > 0;

            for (int i = 0; i < array.Length; i++)
            {
                if (!IsAOSubElement(array[i]))
                {
                    return false;
                }
            }

            return result;
        }

        private bool IsAOSubElement(PictureItem item)
        {
            // Both tests are needed: a collection item is treated as a compound-object sub-element
            // only when its parent is a group.
            if (item.IsCollectionItem 
                && item.CollectionItemParent.IsGroup)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// elementOrigin and pasteElementOrigin are the same value at the one call. With the offset
        /// the origin is shifted by _ItemOffset; without it, the item is placed relative to the
        /// cursor. For example, origin (20,30), top-left (10,10) and cursor (100,100) give
        /// (110,120).
        /// </summary>
        private Point SetElementOrigin(Point elementOrigin, Point pasteElementOrigin, Point topLeft)
        {
            Point newOrigin = elementOrigin;
            if (_UseOffset)
            {
                newOrigin += _ItemOffset;
            }
            else
            {
                newOrigin = (pasteElementOrigin - (Size)topLeft) + (Size)_Form.AssemblyPanel.State.CursorPosition;
            }
            return newOrigin;
        }

        private PictureItem PasteAOSubElement(Point topLeft, PictureItem pasteElement, bool doEditAO)
        {
            PictureAssemblyStateData state = _Form.AssemblyPanel.State;
            PictureItem clone = CreateNewTypeFromAOSubelement(pasteElement, doEditAO);
            // Outside adding mode, the new type is shown in the symbol browser before the null
            // check, so clone may be null when it is passed.
            if (!doEditAO)
            {
                _Form.ParentPage.SymbolControl.BrowseItemType(clone);
            }

            if (clone != null)
            {
                // The type registered with a manager stays separate, and only a second clone of it
                // is placed on the picture.
                PictureItem cloneClone = clone.Clone();
                cloneClone.Origin = SetElementOrigin(pasteElement.Origin, pasteElement.Origin, topLeft);

                // Dynamic sub-elements get no copied business object. Static ones take the
                // business object of the source item.
                cloneClone.CloneBO = pasteElement.IsDynamic ? null : PictureManager.Instance.GetPictureItemBO(pasteElement);
                return cloneClone;
            }

            return null;
        }

        private PictureItem CreateNewTypeFromAOSubelement(PictureItem pictureItem, bool doEditAO)
        {
            if (pictureItem.IsDynamic)
            {
                DynamicGraphic orig = DynamicTypeManager.Instance.GetItemOrNull(((DynamicGraphic)pictureItem).TypeID);
                if (orig != null)
                {
                    DynamicGraphic clone = (DynamicGraphic)orig.Clone();
                    if (!doEditAO)
                    {
                        // Outside adding mode the link to the cloned parent is cleared, so the new
                        // type stands on its own.
                        clone.BOCloneParentID = Guid.Empty;
                    }
                    // The ID and the TypeID get the same new GUID, which makes the clone its own
                    // type and not an instance of the original.
                    clone.ID = clone.TypeID = Guid.NewGuid();
                    clone.CollectionItemParent = null;
                    clone.CloneBO = DynamicTypeManager.Instance.GetItemBO(orig);
                    clone.ItemName = DynamicTypeManager.Instance.CreateUniqueName(clone.ItemName);
                    DynamicTypeManager.Instance.AddItem(clone);
                    return clone;
                }
            }
            else
            {
                StaticSymbol staticSymbol = GetStaticSymbolType((GroupSet)pictureItem.RootParent, pictureItem);
                if (staticSymbol != null)
                {
                    StaticSymbol cloneStaticSymbol = (StaticSymbol)staticSymbol.Clone();
                    cloneStaticSymbol.ID = Guid.NewGuid();
                    cloneStaticSymbol.CollectionItemParent = null;
                    VisuSymbolEx newGraphic = (VisuSymbolEx)pictureItem.Graphic.Clone();
                    cloneStaticSymbol.Graphic = newGraphic;
                    cloneStaticSymbol.ItemName = SymbolManager.Instance.CreateUniqueName(cloneStaticSymbol.ItemName);
                    // A static symbol is only registered with SymbolManager outside adding mode.
                    // In adding mode it becomes part of the target object instead.
                    if (!doEditAO)
                    {
                        cloneStaticSymbol.BOCloneParentID = Guid.Empty;
                        SymbolManager.Instance.AddItem(cloneStaticSymbol);
                    }
                    return cloneStaticSymbol;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the static element at the same index in the registered group type as pictureItem
        /// has in the placed group. This relies on both lists keeping the same order.
        /// </summary>
        private StaticSymbol GetStaticSymbolType(GroupSet ao, PictureItem pictureItem)
        {
            int elementPosition = -1;
            // A linear search by ID. If the item is not found, the result is null and the caller
            // pastes nothing for it.
            for (int i = 0; i < ao.Elements.Length; i++)
            {
                if(ao.Elements[i].ID == pictureItem.ID)
                {
                    elementPosition = i;
                    break;
                }
            }

            if (elementPosition >= 0)
            {
                GroupSet clonedAO = (GroupSet)DynamicTypeManager.Instance.GetItem(ao.TypeID);
                return (StaticSymbol)clonedAO.Elements[elementPosition];
            }

            return null;
        }

        /// <summary>
        /// Tries to add the supplied list of items onto the picture.  If successfull, the new items will
        /// be selected.
        /// </summary>
        /// <param name="addList"></param>
        internal bool AddItemsToPicture(List<PictureItem> addList)
        {
            PictureItem[] addArray = addList.ToArray();
			bool addOk = PictureManager.Instance.AddItem(_Form.AssemblyPanel.Picture, addArray);
            if (addOk)
            {
                // The selection is made from the adjusted list, so children that went into a
                // container are selected through their container.
                addArray = CheckForCollections(addArray, addList);
                _Form.AssemblyPanel.StateHandler.ChangeSelection(addArray);
            }
			// The failure box is only shown in interactive mode. Callers still get false either
			// way.
			if(!addOk && WorkingMode.Instance.Interactive)
			{
                //Display error messages
                using (GALVONIXMessageBox msgBox = new GALVONIXMessageBox(
                    Resources.Res.Text("DlgFailedAdd"),
                    Resources.Res.Text("DlgItemOut"),
                    new string[] { Resources.Res.Text("DlgClose") },
                    null))
                {
                    msgBox.Text = Resources.Res.Text("DlgInformation");
                    msgBox.ShowDialog();
                }
			}
            return addOk;
        }

        /// <summary>
        /// Checks each element of the array to see if it is a child of a container.  If it is, it will
        /// find the container and set the array element to the container instead.  This prevents multi-
        /// selection of child elements.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="addList"></param>
        /// <returns></returns>
        private PictureItem[] CheckForCollections(PictureItem[] array, List<PictureItem> addList)
        {
            for (int index = 0; index < array.Length; index++)
            {
                PictureItem checkCollection = _Form.AssemblyPanel.StateHandler.CheckCollectionInsert(array[index]);
                if (checkCollection == null)
                {
                    //Remove stuffs that cant be shown...
                    addList.Remove(array[index]);
                }
                else if (checkCollection != array[index])
                {
                    // Replacing the child with its container may add the same container more than
                    // once if several children share it.
                    addList.Remove(array[index]);
                    addList.Add(checkCollection);
                }
            }

            array = addList.ToArray();
            return array;
        }

        /// <summary>
        /// Performs a clone operation on any selected picture item(s).
        /// </summary>
        public void DuplicateItem()
        {
            if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
            {
                copyItem();
                Size sel = new Size(_Form.AssemblyPanel.State.SelectionBorderRect().Location);
                // Sets the base offset that pasteItem would otherwise work out itself, so the
                // duplicate appears one grid step past the selection even with nothing selected at
                // paste time.
                _ItemOffset = DesignState.Instance.Default.Grid.GridSize + sel;
                pasteItemWithOffset();
            }
        }

        public Size ItemOffset
        {
            get { return _ItemOffset; }
            set { _ItemOffset = value; }
        }

        public void pasteItemWithOffset()
        {
            _UseOffset = true;
            pasteItem();
            _UseOffset = false;
        }

        /// <summary>
        /// Removes PictureItem from a picture and stores it in the clipboard.
        /// </summary>
        public void cutItem()
        {
            if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
            {
                // The business objects are taken before the delete, because deleteSelection
                // removes the items they belong to.
                CreateTempBOforCut();
                copyItem();
                // DoCut = true skips the confirmation dialog, so a cut never asks the user.
                deleteSelection(_Form.AssemblyPanel.State.SelectedItems, true);
                // Set last: copyItem above would otherwise treat this as an old cut and release
                // the objects just stored.
                _IsInCutMode = true;
            }
        }

        private void CreateTempBOforCut()
        {
            // In draw mode no business objects are kept, so pasting after a cut uses the normal
            // business-object lookup.
            if (_Form.AssemblyPanel.State.DrawMode) 
            {
                return;
            }

            DeleteTempBOForCut();
            PictureItem[] itemsToCut = _Form.AssemblyPanel.State.SelectedItems;
            _TempBOsForCut = PictureManager.Instance.GetTempBOForCut(itemsToCut);
        }

        /// <summary>
        /// Removes the supplied selection from the assembly drawing, either by deleting the item or by
        /// preserving it (for cut operations).
        /// </summary>
        /// <param name="Selection"></param>
        /// <param name="DoCut"></param>
        private void deleteSelection(PictureItem[] Selection, bool DoCut)
        {
            // In command mode the dialog is skipped for every delete, as it is for a cut.
            DoCut |= WorkingMode.Instance.Command;		//force delete selection for copy paste

            List<PictureItem> Deletes = new List<PictureItem>(Selection.Length);
            List<PictureItem> DynProbs = new List<PictureItem>();
            Picture pic = _Form.AssemblyPanel.Picture;

            List<PictureItem> BasicSelection = new List<PictureItem>();
            BasicSelection.AddRange(Selection);

            int AssToDel = Selection.Length;
            // The dialog only appears for more than one item. A single item is deleted without
            // asking.
            if (!DoCut && AssToDel > 1)
            {
                DeleteItemDialog dlg = new DeleteItemDialog();
                DeleteViewColumn[] dlgCols = new DeleteViewColumn[] 
					{
							new DeleteViewColumn("Name", typeof(string), -1),
							new DeleteViewColumn("Size", typeof(string), -1),
							new DeleteViewColumn("Type", typeof(bool), -1)
					};
                dlg.Header = dlgCols;

                List<DeleteViewItem> dlgList = new List<DeleteViewItem>();
                dlgList.AddRange(CreateDialogItems(Selection, false));
                foreach (DeleteViewItem dlgItem in dlgList)
                {
                    dlg.AddItem(dlgItem);
                }

                dlg.UpdateList = delegate(DeleteItemDialog Dialog)
				{
					List<Object> TheItems = new List<Object>();
					TheItems.AddRange(Selection);
					DeleteViewItem[] OldList = dlg.Checked;
					BasicSelection.Clear();
                    foreach (DeleteViewItem o in OldList)
					{
						if (TheItems.Contains(o.Tag))
						{
                            PictureItem ToAdd = (PictureItem)o.Tag;
                            // Items marked as dynamic types are left out of the working selection
                            // here. When the dialog is confirmed they are collected into DynProbs
                            // and deleted as types.
                            if (ToAdd.IsDynamic && ((DynamicGraphic)ToAdd).IsType)
                            {
                                continue;
                            }
							BasicSelection.Add(ToAdd);
						}
					}

					List<DeleteViewItem> dlgItems = new List<DeleteViewItem>();
					dlgItems.AddRange(CreateDialogItems(Selection, false));
					return dlgItems.ToArray();
				};
                if (dlg.ShowDialog() == DialogResult.Cancel)
                {
                    dlg.Dispose();
                    return;
                }
                else
                {
                    DeleteViewItem[] Marked = dlg.Checked;
                    dlg.Dispose();
                    for (int i = 0; i < Marked.Length; i++)
                    {
                        PictureItem mark = Marked[i].Tag as PictureItem;
                        if (mark.IsDynamic && ((DynamicGraphic)mark).IsType)
                        {
                            DynProbs.Add(mark);
                        }
                        else
                        {
                            Deletes.Add(mark);
                        }
                    }
                }
            }
            else
            {
                Deletes.AddRange(Selection);
            }
            // The selection is stored by ID before it is cleared, so the items that survive can be
            // selected again after removal.
            SaveSelection();//the object will be removed from the assembly
            _Form.AssemblyPanel.StateHandler.ClearSelectedItems();
            if (Deletes.Count > 0 || DynProbs.Count > 0)
            {
                // eliminate subitems from group
                PictureManager.Instance.OnlyParents(Deletes);
                // Parents and children are sorted first so that a child is not handled again after
                // its parent has already removed it.
                DynamicTypeManager.Instance.ParentChildOrder(DynProbs);//check if the selected are children of already selected parents
                // Everything between AddBegin and AddEnd becomes one undo step, both the picture
                // removal and the type deletions.
                UndoRedo.Instance.AddBegin();
                PictureManager.Instance.RemoveItem(pic, Deletes.ToArray());
                foreach (PictureItem p in DynProbs)
                {
                    DynamicTypeManager.Instance.DeleteItem(p.ID);
                }
            UndoRedo.Instance.AddEnd();
            }
            RestoreSelection();
        }

        private static DeleteViewItem[] CreateDialogItems(PictureItem[] Selection, bool ReadOnly)
		{
			List<DeleteViewItem> dlgItems = new List<DeleteViewItem>();
			for (int i = 0; i < Selection.Length; i++)
			{
                bool isType = false;
                if (Selection[i].IsDynamic)
                {
                    isType = ((DynamicGraphic)Selection[i]).IsType;
                }

				DeleteViewItem dlgItem = new DeleteViewItem();
				// The columns are Size and Type; the Name column comes from Text.
				object[] viewItems = new object[] { Selection[i].Size.ToString(), isType };
				dlgItem.Text = Selection[i].ItemName;
				dlgItem.Values = viewItems;
				dlgItem.Tag = Selection[i];
				dlgItem.Icon = Selection[i].Image;
				dlgItem.ReadOnly = ReadOnly;
				dlgItems.Add(dlgItem);
			}
			return dlgItems.ToArray();
		}

        /// <summary>
        /// Removes the selected items from the picture; without a selection, the picture itself is deleted.
        /// </summary>
        public void deleteItem()
        {
            if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
            {
                deleteSelection(_Form.AssemblyPanel.State.SelectedItems, false);
            }
            else
            {
                // With nothing selected, delete works on the open picture itself.
                VisuItem[] list = new VisuItem[] { _Form.AssemblyPanel.Picture };
                DeletePictureList(list);
            }
        }

		/// <summary>
		/// Removes the supplied items from the picture.
		/// </summary>
		public void deleteItem(PictureItem[] items)
		{
			deleteSelection(items, false);
		}

		/// <summary>
		/// Selects all items on the current picture.
		/// </summary>
		public void selectAll()
		{
			this._Form.AssemblyPanel.StateHandler.SelectAll();
		}

		/// <summary>
		/// Increments the Layer By one starting from selection.  Change may be reflected when
		/// the view is refreshed.  This operation is only supported by one selection.
		/// </summary>
		public void ItemOneUp()
		{
			if (PictureHasSelection())
			{
				PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;
				PictureManager.Instance.ItemsOneUp(this._Form.AssemblyPanel.Picture, selectionList, _Form.AssemblyPanel.State.DrawMode);
				_Form.AssemblyPanel.Refresh();
				// The selection is made again after the refresh, because refreshing clears it.
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		/// <summary>
		/// Decrements the Layer By one starting from selection.  Change may be reflected when
		/// the view is refreshed.  This operation is only supported by one selection.
		/// </summary>
		public void ItemOneDown()
		{
			if (PictureHasSelection())
			{
				PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;

				PictureManager.Instance.ItemsOneDown(this._Form.AssemblyPanel.Picture, selectionList, _Form.AssemblyPanel.State.DrawMode);
				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		/// <summary>
		/// Brings the Item to the top of the Z-Order starting from selection.  Change may be reflected when
		/// the view is refreshed.  This operation is only supported by one selection.
		/// </summary>
		public void ItemToTop()
		{
			if (PictureHasSelection())
			{
                PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;
					
				PictureManager.Instance.ItemsToTop(this._Form.AssemblyPanel.Picture, selectionList, _Form.AssemblyPanel.State.DrawMode);

				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
				// Only moving to the top refreshes the selection band as well.
				_Form.AssemblyPanel.StateHandler.RefreshSelectionBand();
			}
		}

		/// <summary>
		/// Brings the Item to the bottom of the Z-Order starting from selection.  Change may be reflected when
		/// the view is refreshed.  This operation is only supported by one selection.
		/// </summary>
		public void ItemToBottom()
		{
			if (PictureHasSelection())
			{
				PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;

				PictureManager.Instance.ItemsToBottom(this._Form.AssemblyPanel.Picture, selectionList, _Form.AssemblyPanel.State.DrawMode);

				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		/// <summary>
		/// Sends the selected items up one level in the layer of the currently editted picture.
		/// </summary>
		public void LayerOneUp()
		{
			if (PictureHasSelection())
			{
				PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;
				PictureManager.Instance.LayerReorderCommand(this._Form.AssemblyPanel.Picture, selectionList, GALVONIX.DesignerControler.PictureCommand.OrderDirection.OneUp);
				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		/// <summary>
		/// Sends the selected items down one level in the layer of the currently editted picture.
		/// </summary>
		public void LayerOneDown()
		{
			if (PictureHasSelection())
			{
				PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;

				PictureManager.Instance.LayerReorderCommand(this._Form.AssemblyPanel.Picture, selectionList, GALVONIX.DesignerControler.PictureCommand.OrderDirection.OneDown);
				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		/// <summary>
		/// Sends the selected items to the top of the layer of the currently editted picture.
		/// </summary>
		public void LayerToTop()
		{
			if (PictureHasSelection())
			{
                PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;

				PictureManager.Instance.LayerReorderCommand(this._Form.AssemblyPanel.Picture, selectionList, GALVONIX.DesignerControler.PictureCommand.OrderDirection.ToTop);
				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		/// <summary>
		/// Sends the selected items to the bottom of the layer of the currently editted picture.
		/// </summary>
		public void LayerToBottom()
		{
			if (PictureHasSelection())
			{
                PictureItem[] selectionList = this._Form.AssemblyPanel.State.SelectedItems;

				PictureManager.Instance.LayerReorderCommand(this._Form.AssemblyPanel.Picture, selectionList, GALVONIX.DesignerControler.PictureCommand.OrderDirection.ToBottom);
				_Form.AssemblyPanel.Refresh();
				_Form.AssemblyPanel.StateHandler.ChangeSelection(selectionList);
			}
		}

		private void SaveSelection()
		{
			_SelectedItems.Clear();
			PictureItem[] selection = _Form.AssemblyPanel.State.SelectedItems;
			for (int i = 0; i < selection.Length; i++)
			{
				// Order matters: RestoreSelection uses the position in this list as the sorting
				// key.
				_SelectedItems.Add(selection[i].ID);
			}
		}

		private void RestoreSelection()
		{
			//keep the selection (because refreshing destroys the selection)
			PictureItem[] items = _Form.AssemblyPanel.Picture.Items;
			// Keyed by the original selection position, so the restored selection keeps its old
			// order.
			SortedDictionary<int, PictureItem> Indexes = new SortedDictionary<int, PictureItem>();
			for (int i = 0; i < items.Length; i++)
			{
                //item stored?
				if (_SelectedItems.Contains(items[i].ID))
				{
					// Every ID in _SelectedItems is unique as long as the selection has no
					// duplicates. A repeated ID would make Add throw.
					Indexes.Add(_SelectedItems.IndexOf(items[i].ID), items[i]);
				}
                else if (items[i].IsCollection)
                {
                    for (int j = 0; j < _SelectedItems.Count; j++)
                    {
                        //find item
                        Guid item = _SelectedItems[j];
                        foreach (PictureItem child in items[i].TopSubItems)
                        {
                            if (child.ID == item)
                            {
                                Indexes.Add(j, child);
                            }
                        }
                    }
                }
			}
			_SelectedItems.Clear();
			if (Indexes.Count > 0)
			{
				List<PictureItem> newSelect = new List<PictureItem>();
				newSelect.AddRange(Indexes.Values);
				_Form.AssemblyPanel.StateHandler.ChangeSelection(newSelect.ToArray());
			}
		}

		/// <summary>
		/// Tries to undo the last command executed on the assembly.
		/// </summary>
		public void UndoCommand()
		{
			// The selection is saved by ID and cleared before undo, because undo may replace or
			// remove the selected items.
			BeforeUndoRedoCommand();
			_Form.ParentPage.UndoRedo.Undo();
			AfterUndoRedoCommand();
		}

		public void AfterUndoRedoCommand()
		{
			//maintain any selection
			RestoreSelection();
		}

		public void BeforeUndoRedoCommand()
		{
			//remember selection
			SaveSelection();
			_Form.AssemblyPanel.StateHandler.ClearSelectedItems();
		}
		/// <summary>
		/// Tries to redo the last usndone command executed on the assembly.
		/// </summary>
		public void RedoCommand()
		{
			BeforeUndoRedoCommand();
			_Form.ParentPage.UndoRedo.Redo();
			AfterUndoRedoCommand();
		}

		/// <summary>
		/// Invokes a modal dialog showing a list of the commands the current assembly has been through.
		/// </summary>
		public void ViewStack()
		{
            StackViewDialog Dlg = new StackViewDialog();
			Dlg.ShowDialog();
			Dlg.Dispose();
		}
		#endregion
		#region operations
		/// <summary>
		/// Identifies if the current assembly has commands that can be undone or redone.
		/// </summary>
		/// <returns></returns>
		public bool HasViewStack()
		{
			bool HasStack = HasRedoCommands() || HasUndoCommands();
			return HasStack;
		}

		/// <summary>
		/// Identifies if the current assembly has undone commands to be redone.
		/// </summary>
		/// <returns></returns>
		public bool HasRedoCommands()
		{
			bool HasStack = _Form.ParentPage.UndoRedo.CanRedo;
			return HasStack;
		}

		/// <summary>
		/// Identifies if the current assembly has performed commands that can be undone.
		/// </summary>
		/// <returns></returns>
		public bool HasUndoCommands()
		{
			bool HasStack = _Form.ParentPage.UndoRedo.CanUndo;
			return HasStack;
		}

		/// <summary>
		/// Identifies that the assembly being editted contains a selection;
		/// </summary>
		/// <returns>True if an item is selected</returns>
		public bool PictureHasSelection()
		{
            bool HasSelection = _Form.AssemblyPanel.State.SelectedItemLength > 0;
			return HasSelection;
		}

        /// <summary>
        /// Identifies if the currently selected picture item is a container type.
        /// </summary>
        /// <returns></returns>
        public bool PictureHasContainerSelection()
        {
            bool UsesContainer = 
                _Form.AssemblyPanel.State.SelectedItemLength == 1
                && _Form.AssemblyPanel.State.SelectedItems[0].IsContainer;
            return UsesContainer;
        }

        public bool PictureHasBitmapSelection()
        {
            return (_Form.AssemblyPanel.State.SelectedItemLength == 1)
                && _Form.AssemblyPanel.State.SelectedItems[0].Graphic.HasBitmap;
        }

		public bool HasAlignSelection()
		{
			bool result = PictureManager.InvalidGroupAlign(_Form.AssemblyPanel.State.SelectedItems,
                CurrentAlignment(PictureManager.AlignBase.Auto));
			return !result;
		}
		
		public PictureManager.AlignBase CurrentAlignment(PictureManager.AlignBase Base)
		{
			if (_Form.AssemblyPanel.State.ToggleSelectionKey)
			{
				// With the toggle-selection key held, alignment is done against an anchor item.
				Base |= PictureManager.AlignBase.IsAnchor;
			}
			return Base;
		}

		/// <summary>
		/// Identifies that more than one item of the assembly being editted is selected.
		/// </summary>
		/// <returns>True if more than one item is selected</returns>
		public bool PictureHasMoreSelection()
		{
			bool HasMoreSelection = _Form.AssemblyPanel.State.SelectedItemLength > 1;
			return HasMoreSelection;
		}

		public bool PictureHasItems()
		{
			bool result = 
				(_Form.AssemblyPanel.State.Picture != null)
				&& (_Form.AssemblyPanel.State.Picture.Items.Length > 0);
			return result;
		}
		#endregion
	}
}
