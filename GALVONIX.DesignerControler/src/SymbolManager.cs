using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;

using GALVONIX.Ressources;
using GALVONIX.Common.BusinessObjects.Interfaces;
using System.ComponentModel;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerControler.SymbolCommand;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerControler
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// This class manages the symbols. All symbols are stored as
    /// a list of items.
    /// </summary>
    public class SymbolManager : IEnumerable<StaticSymbol>, IBaseManager<StaticSymbol>, IStaticSymbolManager
    {
        #region Private member

        /// <summary>
        /// Holds the symbols in a list.
        /// </summary>
        StaticSymbolList _StaticSymbols;

        /// <summary>
        /// Forced access to the Persistance layer.
        /// </summary>
        SymbolPersist _Persist;
        /// <summary>
        /// Protected instance of the symbol manager.
        /// </summary>
        protected static SymbolManager _Instance = new SymbolManager();

        /// <summary>
        /// Only stored and returned here; nothing in this class reads it.
        /// </summary>
        bool _InAOEditMode;
        #endregion

        #region Constructor / Instance / Size

        /// <summary>
        /// Create an instance of the symbol manager.
        /// </summary>
        /// <param name="SymbolPortal">contains all the information to retrieve and
        /// save the data of the symbols in the proper DB.</param>
        /// <returns>Created instance.</returns>
        internal static SymbolManager CreateInstance(Portal SymbolPortal)
        {
            // Builds a separate manager with its own persistence, independent of the static
            // instance.
            SymbolManager Sym = new SymbolManager();
            Sym._Persist = new SymbolPersist(SymbolPortal, Sym);            
            return Sym;
        }

        /// <summary>
        /// Private constructor
        /// </summary>
        SymbolManager()
        {
            _StaticSymbols = StaticSymbolList.CreateInstance();
        }

        /// <summary>
        /// Set the Database access
        /// </summary>
        /// <param name="SymbolPortal"></param>
        public static void SetDBAccess(Portal SymbolPortal)
        {
            // Must be called before Load, UnLoadData or Save on the shared instance, or they
            // throw.
            _Instance._Persist = new SymbolPersist(SymbolPortal, _Instance);
        }

        /// <summary>
        /// Provide access to the symbol manager.
        /// </summary>
        public static SymbolManager Instance
        {
            get { return _Instance; }
        }

        public bool InAOEditMode
        {
            get { return _InAOEditMode; }
            set { _InAOEditMode = value; }
        }

        /// <summary>
        /// Final clean up.
        /// </summary>
        internal void DoDispose()
        {
            // Persistence is released before the list is cleared; afterwards _Persist is null, so
            // any later call that uses it throws.
            _Persist.DoDispose();
            _StaticSymbols.DirectClear();

            _Persist = null;
        }

        /// <summary>
        /// Final clean up of the instance.
        /// </summary>
        public static void Dispose()
        {
            if(_Instance != null)
                _Instance.DoDispose();
        }
        #endregion Constructor / Instance

        #region Public method

        /// <summary>
        /// Loads the symbol with the given ID and adds it to the list.
        /// </summary>
        /// <param name="ID">unique symbol ID</param>
        /// <returns>True if the symbol is loaded and added</returns>
        public bool DirectLoadAndAddItem(Guid ID)
        {
            StaticSymbol LoadItem = _Persist.LoadSymbol(ID);
            if (LoadItem != null)
                return _StaticSymbols.AddItem(LoadItem);
            return false;
        }

        /// <summary>
        /// This function checks if the named symbol is contained 
        /// in the symbol list and removes it.
        /// </summary>
        /// <param name="ItemName">Unique name of the symbol</param>
        /// <returns>True if the symbol is deleted 
        /// and the forward reference to layer is removed</returns>
        internal bool DirectRemove(String ItemName)
        {
            if (_StaticSymbols.Contains(ItemName))
            {
                StaticSymbol UserItem = _StaticSymbols[ItemName];
                _StaticSymbols.RemoveItem(ItemName);
                // Disposing removes the symbol's forward reference after it has left the list.
                UserItem.Dispose();                                    //remove forward reference
                return true;
            }
            return false;
        }

        #endregion Public method

        #region SymbolManager not shared functions

        /// <summary>
        /// Loads the symbol/graphic context table and 
        /// adds all data to itself.
        /// </summary>
        /// Throws throw new Exception();
        public void Load()
        {
            if (_Persist == null)
                throw new Exception("Persist instance not set! Call method SetDBAccess before.");
            _Persist.Load(_StaticSymbols);
        }

        /// <summary>
        /// Unloads the symbol data.
        /// </summary>
        public void UnLoadData()
        {
            if (_Persist == null)
                throw new Exception("Persist instance not set! Call method SetDBAccess before.");
           
            _Persist.UnLoadData();
        }

        /// <summary>
        /// Inverse operation to Load.
        /// </summary>
        /// Throws throw new Exception();
        public void Save()
        {
            if (_Persist == null)
                throw new Exception("Persist instance not set! Call method SetDBAccess before.");
            _Persist.Save(_StaticSymbols);
        }

        /// <summary>
        /// Checks if the symbol is already registered (ID).
        /// </summary>
        /// <param name="Symbol">Symbol for comparision</param>
        /// <returns>True if symbols are present</returns>
        public bool HasItem(StaticSymbol Symbol)
        {
            return _StaticSymbols.Contains(Symbol);
        }

        /// <summary>
        /// Checks if the symbol is already registered (Name).
        /// </summary>
        /// <param name="Symbol">Symbol for comparision</param>
        /// <returns>True if symbols are present</returns>
        public bool HasItemWithName(StaticSymbol Symbol)
        {
            return _StaticSymbols.Contains(Symbol.ItemName);
        }

        /// <summary>
        /// The information is passed through to a list.
        /// There the search in the available symbols list takes place 
        /// for the corresponding Graphic and ID.
        /// </summary>
        /// <param name="Name">unique symbol name</param>
        /// <returns>True if Symbol is already present</returns>
        public bool HasItemWithName(string Name)
        {
            return _StaticSymbols.Contains(Name);
        }

        /// <summary>
        /// GetItemBO from the Symbol
        /// </summary>
        /// <param name="Item"></param>
        /// <returns>Always null</returns>
        public object GetItemBO(StaticSymbol Item)
        {
            // Always returns null for any input.
            return null;
        }

        /// <summary>
        /// The information is passed through to the list.
        /// There the search in the available symbols list takes place.
        /// for the corresponding Graphic and ID.
        /// </summary>
        /// <param name="Check">The after equality searched Graphic</param>
        /// <returns>NULL if not found otherwise
        /// the first Symbol whose Graphic is equal to Check</returns>
        public StaticSymbol GetItem(StaticSymbol Check)
        {
            return _StaticSymbols.GetItem(Check);
        }

        /// <summary>
        /// Determines the corresponding Symbol via the transferred name.
        /// If this symbol in the list available with the transmitted Graphic
        /// and ID to be compared, after which the first symbol whose Graphic
        /// is sufficient is returned.
        /// </summary>
        /// <param name="SymbolName">unique symbol name</param>
        /// <returns>Corresponding symbol</returns>
        public StaticSymbol GetItem(string SymbolName)
        {
            return _StaticSymbols[SymbolName];
        }

        /// <summary>
        /// Determines the corresponding Symbol via the transmitted ID.
        /// </summary>
        /// <param name="ID">unique symbol ID</param>
        /// <returns>Corresponding symbol</returns>
        public StaticSymbol GetItem(Guid ID)
        {
            // Any lookup failure, including a missing ID, is turned into null.
            try
            {
                return _StaticSymbols[ID];
            }
            catch { return null; }
        }

        /// <summary>
        /// Determines the corresponding Symbol via the transmitted ID.
        /// </summary>
        /// <param name="ID">unique symbol ID</param>
        /// <returns>Corresponding symbol or null</returns>
        public StaticSymbol GetItemOrNull(Guid ID)
        {
            return _StaticSymbols.GetItem(ID);
        }

        /// <summary>
        /// Creates a default symbol with the transmitted ID.
        /// </summary>
        /// <param name="ID">unique symbol ID</param>
        /// <returns>default symbol</returns>
        public StaticSymbol GetDefSymbol(Guid ID)
        {
            // The fallback symbol is a single rectangle in the grid pen, sized to one grid cell.
            VisuSymbolEx Vis = new VisuSymbolEx();
            RectangleItem RI = new RectangleItem(new SolidPenAttribute(
                DesignState.Instance.Default.Grid.PenColor, DesignState.Instance.Default.Grid.PenWidth, DesignState.Instance.Default.Grid.PenStyle
                 ), new BrushAttribute(), new Point(), DesignState.Instance.Default.Grid.GridSize);
            Vis.Add(RI);
            StaticSymbol NewItem = StaticSymbol.CreateNew("DefaultSymbol", ID, new Point(0, 0));
            NewItem.Graphic = Vis;
            return NewItem;
        }

        /// <summary>
        /// Determines the corresponding symbol via the transmitted ID.
        /// </summary>
        /// <returns>Corresponding symbol</returns>
        public StaticSymbol GetSymbolFromGraphic(Guid ID)
        {
            StaticSymbol SymRet;
            // Only an out-of-range lookup is mapped to null; other exceptions propagate.
            try
            {
                SymRet = _StaticSymbols.FromGraphic(ID);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }

            return SymRet;
        }

        /// <summary>
        /// Creates a new name that is not yet assigned.
        /// </summary>
        /// <returns>unique symbolname</returns>
        public string CreateUniqueName()
        {
            return _StaticSymbols.CreateUniqueName();
        }

        /// <summary>
        /// Creates a new name that is not yet assigned.
        /// </summary>
        /// <param name="Prefix">desired specification</param>
        /// <returns>unique symbolname</returns>
        public string CreateUniqueName(string Prefix)
        {
            return _StaticSymbols.CreateUniqueName(Prefix);
        }

        /// <summary>
        /// The information is passed through to the list.
        /// the added symbol will be saved into database. 
        /// </summary>
        /// <param name="Symbol">Symbols to be added / replaced</param>
        /// <param name="SubItems">Symbols Items used for list update</param>
        /// <returns>True if assignment is done</returns>
        public bool DirectAddItem(StaticSymbol Symbol, out StaticSymbol[] SubItems)
        {
            // SubItems is always empty here; it exists only to satisfy the signature.
            SubItems = new StaticSymbol[0];

            bool Added = _StaticSymbols.AddItem(Symbol);

            // Persisted only when the list accepted the symbol, so a duplicate is not written to
            // the database.
            if (Added)
                _Persist.SaveItem(Symbol, Guid.Empty);

            return Added;
        }

        /// <summary>
        /// The operation is passed on to the list.
        /// In addition the function is persist.
        /// </summary>
        /// <param name="SymbolName">symbol name of symbol to be removed</param>
        /// <returns></returns>
        public bool DirectRemoveItem(string SymbolName)
        {
            // Fetched before removal so the persistence layer still gets the item after it leaves
            // the list.
            StaticSymbol DeleteItem = _StaticSymbols[SymbolName];
            bool DeletetItemDone = _StaticSymbols.RemoveItem(SymbolName);

            // Nothing is deleted from the database when the list removal fails.
            if (DeletetItemDone)
                _Persist.DeleteItem(DeleteItem);

            return DeletetItemDone;
        }

        /// <summary>
        /// The operation is passed on to the list.
        /// In addition the function is persist.
        /// </summary>
        /// <param name="ID">symbol ID of symbol to be removed</param>
        /// <returns></returns>
        public bool DirectRemoveItem(Guid ID)
        {
            StaticSymbol DeleteItem = _StaticSymbols[ID];
            bool DeletetItemDone = _StaticSymbols.RemoveItem(ID);

            if (DeletetItemDone)
                _Persist.DeleteItem(DeleteItem);

            return DeletetItemDone;
        }

        /// <summary>
        /// The operation is passed on to the list.
        /// </summary>
        /// <param name="id">symbol ID to be removed</param>
        /// <returns>true if done</returns>
        private bool DirectRemoveSymbol(Guid id)
        {
            // Unlike DirectRemoveItem, nothing is deleted from persistence, and true is returned
            // regardless of the list result.
            StaticSymbol DeleteItem = _StaticSymbols[id];
            _StaticSymbols.RemoveItem(id);
            DeleteItem.Dispose();    //remove forward reference
            return true;
        }

        /// <summary>
        /// This function searches through the transmitted CustomizedCollection
        /// of symbol reference and is then replaced by the new version of all 
        /// layers.
        /// </summary>
        /// <param name="Old">symbol to be replaced</param>
        /// <param name="New">new symbol</param>
        /// <returns>True if operation in list is done</returns>
        public bool DirectReplaceItem(StaticSymbol Old, StaticSymbol New)
        {
            bool SubstitueItemDone = _StaticSymbols.ReplaceItem(Old, New);

            // The database is only updated when the list replacement succeeded.
            if (SubstitueItemDone)
                _Persist.UpdateItem(Old, New);

            return SubstitueItemDone;
        }

        /// <summary>
        /// The renaming operation is passed on to the list.
        /// </summary>
        /// <param name="OldName">Previous name</param>
        /// <param name="NewName">New name</param>
        /// <returns>True if the exchange of names possible</returns>
        public bool DirectRenameItem(string OldName, string NewName)
        {
            // The indexer is read only for its side effect, so a missing old name fails here
            // before the rename.
            _ = _StaticSymbols[OldName];
            return _StaticSymbols.RenameItem(OldName, NewName);
        }

        /// <summary>
        /// The renaming operation is passed on to the list.
        /// </summary>
        /// <param name="ID">symbol to be renamed</param>
        /// <param name="NewName">new symbol name</param>
        /// <returns>True if the exchange of names possible</returns>
        public bool DirectRenameItem(Guid ID, string NewName)
        {
            return _StaticSymbols.RenameItem(ID, NewName);
        }

        /// <summary>
        /// The operation is passed to the list.
        /// </summary>
        public void RebuildImages()
        {
            foreach (StaticSymbol Visu in _StaticSymbols)
                Visu.RefreshImage();

            // Each symbol refreshes its own image first, then the list rebuilds its combined
            // images.
            _StaticSymbols.RebuildImages();
        }

        /// <summary>
        /// The function introduces the controlled adding operation
        /// of the symbol in the symbol list into undo instance.
        /// required command instance is produced (UpdateAddSymbolCommand), 
        /// provides the data and the controlled command is transmitted to 
        /// undo stack.
        /// </summary>
        /// <param name="ReplaceItem">symbol to be replaced</param>
        /// <param name="NewSymbol">new symbol</param>
        /// <returns></returns>
        public bool AddItem(StaticSymbol ReplaceItem, StaticSymbol NewSymbol)
        {
            UpdateAddSymbolCommand Cmd = new UpdateAddSymbolCommand(PictureManager.Instance.ActivePicture, ReplaceItem, NewSymbol);
            return UndoRedo.ExecuteCommand(Cmd);
        }

        /// <summary>
        /// The function introduces the controlled adding operation
        /// of the symbol in the symbol list into undo instance.
        /// required command instance is produced (AddSymbolCommand), 
        /// provides the data and the controlled command is transmitted to 
        /// undo stack.
        /// </summary>
        /// <param name="NewSymbol">symbol to be added</param>
        /// <returns>True if the symbol is added</returns>
        public bool AddItem(StaticSymbol NewSymbol)
        {
            AddSymbolCommand Cmd = new AddSymbolCommand(NewSymbol);
            // The begin/end bracket groups the add into one undoable step with its name and
            // comment.
            UndoRedo.Instance.AddBegin(Texte.PictureCommad_CreateSymbol_Name, 
                Texte.PictureCommad_CreateSymbol_Comment, null);
            bool rv = UndoRedo.ExecuteCommand(Cmd);
            UndoRedo.Instance.AddEnd(); 

            return rv;
            
        }

        public bool AddItem(Guid ID)
        {
            // The loaded symbol is passed on without a null check.
            StaticSymbol Item = _Persist.LoadSymbol(ID);                        
            return AddItem(Item);
        }
        
        public void LoadAndAddItem(Guid ID)
        {
            // Skips symbols already in the list, so a repeated call adds no duplicate and no extra
            // undo entry.
            if (GetItem(ID) == null)
            {
                if (DirectLoadAndAddItem(ID) == true)
                {
                    AddSymbolCommand Cmd = new AddSymbolCommand(GetItem(ID));
                    // The symbol is already in the list, so the command is only recorded for undo,
                    // not executed.
                    UndoRedo.Instance.AddCommand(Cmd);  
                }
            }
        }

        /// <summary>
        /// Replace a symbol in all pictures by a new symbol.
        /// </summary>
        /// <param name="OldSymbol">symbol to be replaced</param>
        /// <param name="NewSymbol">new symbol</param>
        /// <returns>True if assignment is done</returns>
        public bool ReplaceItem(StaticSymbol OldSymbol, StaticSymbol NewSymbol)
        {
            ReplaceSymbolCommand cmd = new ReplaceSymbolCommand(OldSymbol, NewSymbol);
            // Pictures using the old symbol are collected before execution, while the old symbol
            // is still registered.
            cmd.GetPictures(OldSymbol);
            // execute the command
            return UndoRedo.ExecuteCommand(cmd);
        }

        /// <summary>
        /// Verify the type of the passed item. If its type is symbol
        /// Verify existing and replace picture by an existing version.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool VerifyAndAddNewItems(PictureItem item)
        {
            if (item is StaticSymbol)
            { 
                StaticSymbol tmpSym = (StaticSymbol)item;
                // A symbol already registered by ID keeps its ID and takes over the stored graphic
                // instead of being added.
                if (this.HasItem(tmpSym))
                {
                    tmpSym.Graphic = _StaticSymbols.GetItem(tmpSym).Graphic;
                    return true;
                }

                // Create the new symbol
                StaticSymbol newSym = StaticSymbol.CreateNew(tmpSym.ItemName, 
                    Guid.NewGuid(), new Point(0, 0));
                newSym.Graphic = tmpSym.Graphic;

                // A name clash gets a generated name with the "@" prefix.
                if (HasItemWithName(newSym))
                    newSym.ItemName = _StaticSymbols.CreateUniqueName("@");
                
                UndoRedo.Instance.AddBegin();

                AddSymbolCommand c = new AddSymbolCommand(newSym);
                // The command runs directly inside the undo bracket rather than through
                // UndoRedo.ExecuteCommand.
                bool addSuccess = c.Execute();

                UndoRedo.Instance.AddEnd();

                return addSuccess;
            };

            return false;
        }

        /// <summary>
        /// Delete an item from the symbol list.
        /// Save the action in the undo stack.
        /// </summary>
        /// <param name="ToDelete">symbol name of symbol to be deleted</param>
        /// <returns>true if done</returns>
        public bool DeleteItem(string ToDelete)
        {
            DeleteSymbolCommand rpSymbol = new DeleteSymbolCommand(_StaticSymbols[ToDelete]);
            // Deletion is refused when GetReferenceList returns true.
            if (rpSymbol.GetReferenceList())
                return false;

            return UndoRedo.ExecuteCommand(rpSymbol);
        }

        /// <summary>
        /// Delete an item from the symbol list.
        /// Save the action in the undo stack.
        /// </summary>
        /// <param name="ItemID">ID of symbol to be deleted</param>
        /// <returns>true if done</returns>
        public bool DeleteItem(Guid ItemID)
        {
            DeleteSymbolCommand rpSymbol = new DeleteSymbolCommand(_StaticSymbols[ItemID]);
            if (rpSymbol.GetReferenceList())
                return false;

            return UndoRedo.ExecuteCommand(rpSymbol);
        }

        /// <summary>
        /// This function is an extended rename function for the symbol list.
        /// It checks for the existing name. If the new name does not exist
        /// RenameSymbolCommand creates a rename command to execute the function.
        /// </summary>
        /// <param name="OldName">Previous name</param>
        /// <param name="NewName">New name</param>
        /// <returns></returns>
        public bool RenameItem(string OldName, string NewName)
        {
            // Refused if the new name is already taken, before any command is created.
            if (_StaticSymbols.Contains(NewName))
                return false;
            return UndoRedo.ExecuteCommand(new RenameSymbolCommand(_StaticSymbols[OldName], NewName));
        }

        /// <summary>
        /// This function is an extended rename function for the symbol list.
        /// It checks for the existing name. If the new name does not exist
        /// RenameSymbolCommand creates a rename command to execute the function.
        /// </summary>
        /// <param name="ItemID">ID of the symbol to be renamed</param>
        /// <param name="NewName">New name</param>
        /// <returns></returns>
        public bool RenameItem(Guid ItemID, string NewName)
        {
            if (_StaticSymbols.Contains(NewName))
                return false;

            RenameSymbolCommand cmd = new RenameSymbolCommand(_StaticSymbols[ItemID], NewName);

            return UndoRedo.ExecuteCommand(cmd);
        }

        /// <summary>
        /// Gives a notify handler to the List to signal any kind of 
        /// changes in the list.
        /// </summary>
        /// <param name="Handler">Handler delegate</param>
        public void AddNotifyHandler(PropertyChangedEventHandler Handler)
        {
            _StaticSymbols.PropertyChanged += Handler;
        }

        /// <summary>
        /// Removes the notify Handler from the list.
        /// </summary>
        /// <param name="Handler"></param>
        public void RemoveNotifyHandler(PropertyChangedEventHandler Handler)
        {
            _StaticSymbols.PropertyChanged -= Handler;
        }

        /// <summary>
        /// Determines whether the symbol is used in a layer.
        /// </summary>
        /// <param name="ForCheck">to be checked symbol</param>
        /// <returns>true if the symbol is referenced</returns>
        public bool IsReferenced(StaticSymbol ForCheck)
        {
            return _Persist.IsReferenced(ForCheck);
        }

        /// <summary>
        /// Determines the number of references for a symbol.
        /// </summary>
        /// <returns>number of references</returns>
        public int GetReferenceCount(PictureItem Item)
        {
            return _Persist.GetReferenceCount(Item.ID);
        }
        #endregion

        #region Implement IStaticSymbolManager
        public void UpdateDynTypes()
        {
            foreach (StaticSymbol Item in _StaticSymbols)
            {
                VisuSymbol Symbol = Item.Graphic as VisuSymbol;
                // Uses a cast that yields null for non-VisuSymbol graphics, which then fails on
                // HasText.
                if (Symbol.HasText == true)
                {
                    Item.RefreshImage();
                }
            }
            _StaticSymbols.RebuildImages();
        }

        public void GradientUpdate(IColorGradient item)
        {
            foreach (StaticSymbol Symbol in _StaticSymbols)
            {
                // Symbols with no gradient or only the default one are skipped entirely and not
                // refreshed.
                if (Symbol.Graphic.Gradient != null && !Symbol.Graphic.Gradient.IsDefault)
                {
                    for (int i = 0; i < Symbol.Graphic.Length; i++)
                    {
                        if (Symbol.Graphic[i].Gradient != null)
                        {
                            if (Symbol.Graphic[i].Gradient.ID == item.ID)
                            {
                                // Every graphic element bound to this gradient ID gets a fresh
                                // attribute with the new colours, style and mode.
                                Symbol.Graphic[i].UpdateGradient(new GradientAttribute(
                                    item.GradientStyle, item.GradientMode,
                                    ((ExtendedColor)(object)item.StartColor.RealObject).Color,
                                    ((ExtendedColor)(object)item.EndColor.RealObject).Color, item.IsDefault,
                                    item.ID, item.Name));
                            }
                        }
                    }
                    // Refreshed once per symbol after all its elements are updated, even if none
                    // matched.
                    Symbol.RefreshImage();
                }
            }
            _StaticSymbols.RebuildImages();
        }
        #endregion

        #region Implement IEnumerate

        IEnumerator<StaticSymbol> IEnumerable<StaticSymbol>.GetEnumerator()
        {
            return _StaticSymbols.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _StaticSymbols.GetEnumerator();
        }
        #endregion

        public object GetSymbolBO(StaticSymbol item)
        {
            return _Persist.GetSymbolBO(item.ID);
        }

        public void StaticSymbolUpdate(StaticSymbol Updated)
        {
            // The indexer requires the ID to be registered; StaticSymbolUpdateBitmap checks first
            // instead.
            _StaticSymbols[Updated.ID].Graphic = Updated.Graphic;
            SymbolUpdate(Updated);
        }

        public void StaticSymbolUpdateBitmap(StaticSymbol Updated)
        {
            if (_StaticSymbols.Contains(Updated))
            {
                _StaticSymbols.GetItem(Updated).Graphic = Updated.Graphic;
                SymbolUpdate(Updated);
            }
        }

        private void SymbolUpdate(StaticSymbol Updated)
        {
            // Provide access to the displays
            DynamicTypeManager.Instance.StaticSymbolUpdate(Updated);

            // Foreach Item seek if ID or referened Granic object is equal to the updated object
            foreach (PictureHeader Header in PictureManager.Instance.GetHeaderList)
            {
                // Discarded pictures are skipped; the others are loaded to check their items.
                if (!PictureManager.Instance.IsDiscarded(Header.Name))
                {
                    Picture Pic = PictureManager.Instance.GetPicture(Header.ID, false);
                    foreach (PictureItem Item in Pic.Items)
                    {
                        // check dynamic item first
                        // If no dynamic item contains the graphic compare on the graphic items of the picture item
                        if (!CheckDynamicItem(Item, Updated) && Item.Graphic.ID == Updated.Graphic.ID)
                        {
                            PictureManager.Instance.DirectUpdateGraphic(Pic, Item, Updated);
                        }
                    }
                }
            }
        }

        private bool CheckDynamicItem(PictureItem item, StaticSymbol updated)
        {
            // Returns true for every dynamic item, even when nothing was replaced.
            if (!item.IsDynamic) return false;
            
            // Test DynSymbols
            if (item is DynamicSymbol)
            {
                DynamicSymbol Dyn = item as DynamicSymbol;
                // Only the First symbol is compared and swapped.
                if (Dyn.First.Graphic.ID == updated.Graphic.ID)
                { Dyn.First = updated; }
            }
            return true;
        }

        #region Database Test Support
        public void DisableUpdate()
        {
            _Persist.Disable();
        }
        
        public void EnableUpdate()
        {
            _Persist.Enable();
        }

        public void UpdateAll()
        {
            // Read all from database
            List<Guid> dbIds = _Persist.ProjectSymbolIds();
            List<Guid> removeIds = new List<Guid>();
            // Verify our list
            foreach (StaticSymbol Symbol in _StaticSymbols)
            {
                // IDs found in both are removed from dbIds, leaving only those still to be loaded.
                if (dbIds.Contains(Symbol.ID))
                    dbIds.Remove(Symbol.ID);
                else
                    removeIds.Add(Symbol.ID);
            }
            // Remove not contained symbols
            foreach(Guid ID in removeIds)
            {
                // Removal is done after enumeration, as changing the list while iterating it would
                // break the loop.
                DirectRemoveSymbol(ID);
            }

            // Add new symbols
            foreach (Guid dbID in dbIds)
            {
                // Loaded straight into the list, with no undo entry and no save back.
                StaticSymbol LoadItem = _Persist.LoadSymbol(dbID);
                _StaticSymbols.AddItem(LoadItem);
            }
        }

        public void RefreshAll()
        {
            // Disable Commands
            _Persist.DisableCommands();

            // Refresh all
            foreach (StaticSymbol Symbol in _StaticSymbols)
            {
                // Each symbol is reloaded from the database and pushed into all pictures.
                StaticSymbolUpdate(_Persist.LoadSymbol(Symbol.ID));
            }

            // Enable Commands
            _Persist.EnableCommands();
        }
        #endregion
    }
}
