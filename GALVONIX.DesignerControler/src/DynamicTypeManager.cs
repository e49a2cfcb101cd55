/*
 * Keeps the designer's list of dynamic graphic types in memory and keeps it in step with the
 * persistence layer, the undo/redo stack and the open pictures. Edits made from outside go through
 * AddItem, DeleteItem, ReplaceItem and SetTypeLayout, which wrap a command in an UndoRedo group.
 * The Direct methods change the list, and sometimes the persisted business object, without any
 * undo support. SetDBAccess must run on the shared Instance before Load, Save or any persistence
 * call, because _Persist stays null until then. Refresh methods push type changes to each type's
 * connector and to every non-discarded picture, then rebuild the type images.
 */
using System;
using System.Collections.Generic;
using GALVONIX.DesignerModel;
using GALVONIX.Designer.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.DesignerControler.TypeCommand;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.DesignerControler.PictureCommand;
using GALVONIX.Tag.BusinessObjects.Portal;
using GALVONIX.Data.BusinessObjects.DataView;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Ressources;
using GALVONIX.DesignerModel.Group;

namespace GALVONIX.DesignerControler
{
    public class DynamicTypeManager : IBaseManager<DynamicGraphic>, IEnumerable<DynamicGraphic>
    {
        /// <summary>
        /// Shared instance, built with an empty type list only; SetDBAccess must later supply its
        /// symbols, persistence and change notifications.
        /// </summary>
        protected static DynamicTypeManager _Instance = new DynamicTypeManager();
        //
        private DynamicGraphicList _DynamicTypes;
        //
        private Persistance.TypePersist _Persist;
        internal Persistance.TypePersist Persist
        {
            get { return _Persist; }
        }
        //
        private SymbolManager _Symbols;
        internal SymbolManager Symbols 
        {
            get { return _Symbols; }
        }
        /// <summary>
        /// The three notification helpers are created only by SetDBAccess; DoDispose and
        /// SetNotificationState therefore check them for null.
        /// </summary>
        private Persistance.TagNotification _TagUpdateBubble;
        private Persistance.DataViewNotification _DataViewUpdateBubble;
        private Persistance.PictureElementNotification _AOSubElementHelper;

        /// <summary>
        /// Creates only the empty type list; symbols and persistence are assigned afterwards by the
        /// factory methods.
        /// </summary>
        private DynamicTypeManager()
        {
            _DynamicTypes = DynamicGraphicList.CreateInstance();
        }

        /// <summary>
        /// Returns a new manager that is separate from the shared Instance and has no notification
        /// helpers; its TypePersist is given this new manager rather than the shared one.
        /// </summary>
        internal static DynamicTypeManager CreateInstance(SymbolManager Symbols,
            GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal TypePortal)
        {
            DynamicTypeManager Instance = new DynamicTypeManager();
            Instance._Symbols = Symbols;
            Instance._Persist = new TypePersist(TypePortal, Instance);
            return Instance;
        }

        /// <summary>
        /// Wires the shared Instance to the database: it takes SymbolManager.Instance, builds a
        /// TypePersist bound to Instance, and creates the tag, data view and picture element
        /// notification helpers from the given portals.
        /// </summary>
        public static void SetDBAccess(
            GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal TypePortal,
            TagPortal TagPortal,
            PortalInst DataViewPortal)
        {
            _Instance._Symbols = SymbolManager.Instance;
            _Instance._Persist = new TypePersist(TypePortal,_Instance);
            _Instance._TagUpdateBubble = new TagNotification(TagPortal);
            _Instance._DataViewUpdateBubble = new DataViewNotification(DataViewPortal);
            _Instance._AOSubElementHelper = new PictureElementNotification(TypePortal);
        }

        public static DynamicTypeManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// Tears down the notification helpers first, then the persistence, then clears the list
        /// with DirectClear, and finally drops the references; afterwards Load and Save throw until
        /// SetDBAccess runs again.
        /// </summary>
        internal void DoDispose()
        {
            if (_TagUpdateBubble != null)
            {
                _TagUpdateBubble.DoDispose();
                _TagUpdateBubble = null;
            }
            if (_DataViewUpdateBubble != null)
            {
                _DataViewUpdateBubble.DoDispose();
                _DataViewUpdateBubble = null;
            }
            if (_AOSubElementHelper != null)
            {
                _AOSubElementHelper.DoDispose();
                _AOSubElementHelper = null;
            }
            _Persist.DoDispose();
            _DynamicTypes.DirectClear();
            _Persist = null;
            _Symbols = null;
        }

        public static void Dispose()
        {
            if (_Instance != null)
            {
                _Instance.DoDispose();
            }
        }

        #region Direct methods

        /// <summary>
        /// action method, no command support, only for command, BO update and internal usage!
        /// </summary>
        internal bool DirectLoadAndAddItem(Guid ID)
        {
            if (!_DynamicTypes.Contains(ID))
            {
                DynamicGraphic Item = _Persist.LoadType(ID);
                if (Item != null)
                {
                    return _DynamicTypes.AddItem(Item);
                }
            }
            return false;
        }
        /// <summary>
        /// action method, no command support, only for command, BO update and internal usage!
        /// </summary>
        internal bool DirectRemoveType(string ItemName)
        {
            if (_DynamicTypes.Contains(ItemName))
            {
                DynamicGraphic Item = _DynamicTypes[ItemName];
                _DynamicTypes.RemoveItem(ItemName);
                Item.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// action method, no command support, only for command, BO update and internal usage!
        /// </summary>
        internal bool DirectRemoveType(DynamicGraphic Item)
        {
            if (_DynamicTypes.Contains(Item))
            {
                _DynamicTypes.RemoveItem(Item.ID);
                Item.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// action method, no command support, only for command, BO update and internal usage!
        /// </summary>
        internal bool DirectRemoveType(Guid ItemID)
        {
            if (_DynamicTypes.Contains(ItemID))
            {
                DynamicGraphic Item = _DynamicTypes[ItemID];
                _DynamicTypes.RemoveItem(ItemID);
                Item.Dispose();
                return true;
            }
            return false;
        }
        /// <summary>
        /// action method, no command support, only for command, BO update and internal usage!
        /// </summary>
        internal bool DirectReplaceType(DynamicGraphic Old, DynamicGraphic New)
        {
            return _DynamicTypes.ReplaceItem(Old, New);
        }
        #endregion
        #region ITypeManager Member
        /// <summary>
        /// Runs AddTypeCommand inside its own undo group, labelled with the localized create-type
        /// texts, so one undo step reverses the add.
        /// </summary>
        public bool AddItem(DynamicGraphic NewType)
        {
            UndoRedo.Instance.AddBegin(Texte.PictureCommand_CreateDynamicType_Name, Texte.PictureCommand_CreateDynamicType_Comment, null);
            bool Result = UndoRedo.ExecuteCommand(new AddTypeCommand(NewType));
            UndoRedo.Instance.AddEnd();
            return Result;
        }
        /// <summary>
        /// Loads the type from persistence and passes whatever LoadType returns to the
        /// command-based AddItem.
        /// </summary>
        public bool AddItem(Guid ID)
        {
            DynamicGraphic Item = _Persist.LoadType(ID);
            return this.AddItem(Item);
        }
        //NOT IMPLEMENTED IN DYNAMIC GRAPHIC
        public bool AddItem(DynamicGraphic ReplaceItem, DynamicGraphic NewSymbol)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string CreateUniqueName()
        {
            return _DynamicTypes.CreateUniqueName();
        }
        public string CreateUniqueName(string Prefix)
        {
            return _DynamicTypes.CreateUniqueName(Prefix);
        }
        /// <summary>
        /// The NotifyCommand is handed to the delete command and is also added to the undo group
        /// before the delete runs. When GetReferenceList returns true, the method returns false
        /// before any undo group is opened.
        /// </summary>
        public bool DeleteItem(string ToDelete)
        {
            NotifyCommand NotifyCommand = new NotifyCommand();
            DeleteTypeCommand Command = new DeleteTypeCommand(_DynamicTypes[ToDelete],NotifyCommand);
            if (Command.GetReferenceList())
            {
                return false;
            }
            UndoRedo.Instance.AddBegin();
            UndoRedo.Instance.AddCommand(NotifyCommand);
            bool Result = UndoRedo.ExecuteCommand(Command);
            UndoRedo.Instance.AddEnd();
            return Result;
        }
        /// <summary>
        /// Same flow as the name overload, but the target is looked up by ID.
        /// </summary>
        public bool DeleteItem(Guid ItemID)
        {
            NotifyCommand NotifyCommand = new NotifyCommand();
            DeleteTypeCommand Command = new DeleteTypeCommand(_DynamicTypes[ItemID], NotifyCommand);
            if (Command.GetReferenceList())
            {
                return false;
            }
            UndoRedo.Instance.AddBegin();
            UndoRedo.Instance.AddCommand(NotifyCommand);
            bool Result = UndoRedo.ExecuteCommand(Command);
            UndoRedo.Instance.AddEnd();
            return Result;
        }
        /// <summary>
        /// if successful adds item to type and BO
        /// </summary>
        /// <param name="SubItems">returns a list with subtypes which have to be added to the picture </param>
        public bool DirectAddItem(DynamicGraphic Item,out DynamicGraphic[] SubItems)
        {
            SubItems = new DynamicGraphic[]{};
            bool Result = _DynamicTypes.AddItem(Item);
            if (Result)
            {
                _Persist.SaveItem(Item, Guid.Empty);
                List<DynamicGraphic> List = AddCollectionItems(Item);
                SubItems = List.ToArray();
            }
            return Result;
        }

        /// <summary>
        /// adds all type of collection type
        /// </summary>
        private List<DynamicGraphic> AddCollectionItems(DynamicGraphic Item)
        {
            List<DynamicGraphic> ToAdd = new List<DynamicGraphic>();
            if (Item.IsCollection)
            {
                foreach (PictureItem Sub in Item.SubItems)
                {
                    if (Sub.IsDynamic)
                    {
                        ToAdd.AddRange(AddCollectionItems((DynamicGraphic)Sub));
                        if (!_DynamicTypes.Contains((DynamicGraphic)Sub) && !Sub.IsEmpty)
                        {
                            DynamicGraphic Type = _Persist.LoadType(Sub.ID);
                            _DynamicTypes.AddItem(Type);
                            ToAdd.Add(Type);
                        }
                    }
                }
            }
            return ToAdd;
        }
        /// <summary>
        /// if successful removes item from type and BO
        /// </summary>
        public bool DirectRemoveItem(string ItemName)
        {
            DynamicGraphic Item = _DynamicTypes[ItemName];
            bool Result = _DynamicTypes.RemoveItem(ItemName);
            if (Result)
            {
                _Persist.DeleteItem(Item);
            }
            return Result;
        }
        /// <summary>
        /// if successful removes item from type and BO
        /// </summary>
        public bool DirectRemoveItem(Guid ID)
        {
            DynamicGraphic Item = _DynamicTypes[ID];
            bool Result = _DynamicTypes.RemoveItem(ID);
            if (Result)
            {
                _Persist.DeleteItem(Item);
            }
            return Result;
        }
        /// <summary>
        /// action method, no reference check,command support,BO update
        /// </summary>
        public bool DirectRenameItem(string OldName, string NewName)
        {
            DynamicGraphic TypeExist = _DynamicTypes[OldName];
            return _DynamicTypes.RenameItem(OldName, NewName); 
        }
        /// <summary>
        /// action method, no reference check,command support,BO update
        /// </summary>
        public bool DirectRenameItem(Guid ID, string NewName)
        {
            return _DynamicTypes.RenameItem(ID, NewName);
        }
        /// <summary>
        /// Persistence is updated with both the old and the new object only when the list
        /// replacement succeeded.
        /// </summary>
        public bool DirectReplaceItem(DynamicGraphic Old, DynamicGraphic New)
        {
            bool Result =  _DynamicTypes.ReplaceItem(Old, New) ;
            if (Result)
            {
                _Persist.UpdateItem(Old, New);
            }
            return Result;
        }
        public DynamicGraphic GetItem(string TypeName)
        {
            return _DynamicTypes[TypeName];
        }
        public DynamicGraphic GetItem(DynamicGraphic Check)
        {
            return _DynamicTypes[Check.ID];
        }
        /// <summary>
        /// Any exception thrown by the ID indexer is swallowed and turned into null; GetItemOrNull
        /// asks the list for the same result without an exception.
        /// </summary>
        public DynamicGraphic GetItem(Guid ID)
        {
            try
            {
                return _DynamicTypes[ID];
            }
            catch { }
            return null;
        }
        public DynamicGraphic GetItemOrNull(Guid ID)
        {
            return _DynamicTypes.GetItem(ID);
        }


        /// <summary>
        /// slow find, since no reference is stored 
        /// </summary>
        public DynamicGraphic GetSymbolFromGraphic(Guid ID)
        {
            foreach (DynamicGraphic Temp in _DynamicTypes)
            {
                if (Temp.DynType == DynamicGraphic.DynamicType.Symbol)
                {
                    Guid[] ContainedID = ((DynamicSymbol)Temp).UsedSymbols();
                    for (int Index = 0; Index < ContainedID.Length; Index++)
                    {
                        if (ID.Equals(ContainedID[Index]))
                        {
                            return Temp;
                        }
                    }
                }
            }
            throw new ArgumentOutOfRangeException("ID",string.Format("type with Graphics.ID {0} not in type list", ID));
        }

        public bool HasItem(DynamicGraphic DynamicType)
        {
            return _DynamicTypes.Contains(DynamicType);
        }
        public bool HasItemWithName(DynamicGraphic DynamicType)
        {
            return _DynamicTypes.Contains(DynamicType.ItemName);
        }
        public bool HasItemWithName(string Name)
        {
            return _DynamicTypes.Contains(Name);
        }

        /// <summary>
        /// refreshs the type list, bo loaded, delete and new ones detected
        /// </summary>
        public void Load()
        {
            if (_Persist == null)
                throw new Exception("Persist instance not set! Call method SetDBAccess before.");
            _Persist.Load(_DynamicTypes);
        }

        public void RebuildImages()
        {
            _DynamicTypes.RebuildImages();
        }

        /// <summary>
        /// Handlers attach to the list's PropertyChanged event and therefore stay attached until
        /// RemoveNotifyHandler detaches the same delegate.
        /// </summary>
        public void AddNotifyHandler(System.ComponentModel.PropertyChangedEventHandler Handler)
        {
            _DynamicTypes.PropertyChanged+=Handler;
        }

        public void RemoveNotifyHandler(System.ComponentModel.PropertyChangedEventHandler Handler)
        {
            _DynamicTypes.PropertyChanged-=Handler;
        }

        /// <summary>
        /// Switches only the picture element notification; it does nothing before SetDBAccess has
        /// created that helper.
        /// </summary>
        public void SetNotificationState(bool enabled)
        {
            if (_AOSubElementHelper != null)
            {
                _AOSubElementHelper.Enabled = enabled;
            }
        }

        /// <summary>
        /// Refuses any target name already in the list. This includes renaming to the current name:
        /// renaming "Pump" to "Pump" returns false.
        /// </summary>
        public bool RenameItem(string OldName, string NewName)
        {
            if (_DynamicTypes.Contains(NewName))
            {
                return false;
            }
            return DirectRenameItem(OldName, NewName);
        }
        public bool RenameItem(Guid ItemID, string NewName)
        {
            if (_DynamicTypes.Contains(NewName))
            {
                return false;
            }
            return DirectRenameItem(ItemID, NewName);
        }

        /// <summary>
        /// used in replace type, check all collectiontype containing old type and update them (build new collection from changes)
        /// </summary>
        private bool UpdateTypeCollection(DynamicGraphic NewType)
        {
            bool Result = false;
            foreach (DynamicGraphic ListType in _DynamicTypes)
            {
                if (ListType.IsCollection && ListType.TypeUsed(NewType))
                {
                    ListType.TypeUpdate(NewType);
                    Result = true;
                }
            }
            return Result;
        }
        /// <summary>
        /// just an update, all changes done in NewType, must be equal NewType = OldType
        /// </summary>
        public bool ReplaceItem(DynamicGraphic OldType, DynamicGraphic NewType)
        {
            if (OldType == NewType)
            {
                bool Result = UpdateTypeCollection(NewType);
                RebuildImages();
                makePictureItemRefresh(OldType);
                return Result;
            }
            if (OldType.DynType != NewType.DynType)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            NotifyCommand NotifyCommand = new NotifyCommand();
            ReplaceTypeCommand Command = new ReplaceTypeCommand(OldType, NewType, NotifyCommand);

            UndoRedo.Instance.AddBegin();
            UndoRedo.Instance.AddCommand(NotifyCommand);
            // The non-short-circuit & makes the collection update run even if the command fails.
            // The result is true only when the command succeeded and at least one collection used
            // the new type.
            bool Result2 = UndoRedo.ExecuteCommand(Command) & UpdateTypeCollection(NewType);
            UndoRedo.Instance.AddEnd();
            return Result2;
        }


        /// <summary>
        /// Changes layout of collection type (DynamicType.Symbol,DynamicType.SymbolSet etc.)
        /// used in property of DynamicSingleCollection'(DynamicLibrarySymbol etc.)
        /// </summary>
        public bool SetTypeLayout(DynamicFlatStruct Item)
        {
            DynamicGraphic ContainedGraphic = Instance.GetItem(Item.TypeID);
            if (ContainedGraphic.IsCollection)
            {
                WaitCursor.BeginWait();
                DynamicFlatStruct CType = (DynamicFlatStruct)ContainedGraphic;
                NotifyCommand NotifyCommand = new NotifyCommand();
                SetTypeLayoutCommand Command = new SetTypeLayoutCommand(CType, Item, NotifyCommand);
                UndoRedo.Instance.AddBegin("Set type Layout", (System.Drawing.Image)null);
                bool Result = UndoRedo.ExecuteCommand(Command);
                UndoRedo.Instance.AddCommand(NotifyCommand); 
                UndoRedo.Instance.AddEnd();
                WaitCursor.EndWait();
                return Result;
            }
            return false;
        }

        /// <summary>
        /// saves all not saved items
        /// </summary>
        public void Save()
        {
            if (_Persist == null)
                throw new Exception("Persist instance not set! Call method SetDBAccess before.");
            _Persist.Save(_DynamicTypes);
        }

        /// <summary>
        /// Registers the symbol's first static symbol with the symbol manager. On success it
        /// replaces Item.First with the manager's stored instance, looked up by name, so the
        /// dynamic symbol points at the managed copy.
        /// </summary>
        private bool createStaticSymbols(DynamicSymbol Item)
        {
            bool Result = _Symbols.VerifyAndAddNewItems(Item.First);
            if (Result)
            {
                Item.First = _Symbols.GetItem(Item.First.ItemName);
            }
            return Result;
        }

        /// <summary>
        /// Returns true at once when the type is already known. Otherwise it adds a clone with its
        /// origin reset to (0,0) and TypeID cleared. For a Symbol it first registers the static
        /// symbol, and a clashing name is replaced by a unique name with prefix "@". The
        /// AddTypeCommand is executed directly within an undo group, and the original item's TypeID
        /// is then pointed at the clone's ID.
        /// </summary>
        public bool VerifyAndAddNewItems(PictureItem Item)
        {
            DynamicGraphic SearchItem = Item as DynamicGraphic;
            if (HasItem(SearchItem))
            {
                return true;
            }
            else
            {
                DynamicGraphic Temp = (DynamicGraphic)SearchItem.Clone();
                Temp.Origin = new System.Drawing.Point(0, 0);
                Temp.TypeID = Guid.Empty;
                bool Result = true;
                UndoRedo.Instance.AddBegin();
                if (Temp.DynType == DynamicGraphic.DynamicType.Symbol)
                {
                    DynamicSymbol Symbol = Temp as DynamicSymbol;
                    Result = createStaticSymbols(Symbol);
                }
                if (Result)
                {
                    if (HasItemWithName(Temp))
                    {
                        Temp.ItemName = _DynamicTypes.CreateUniqueName("@");
                    }
                    NotifyCommand NotifyCommand = new NotifyCommand();
                    AddTypeCommand Command = new AddTypeCommand(Temp);
                    Result = Command.Execute();
                    SearchItem.TypeID = Temp.ID;
                }
                UndoRedo.Instance.AddEnd();
                return Result;
            }
        }

        public bool IsReferenced(DynamicGraphic Item)
        {
            return _Persist.IsReferenced(Item);
        }

        /// <summary>
        /// Counts references to the item's own ID.
        /// </summary>
        public int GetReferenceCount(PictureItem Item)
        {
            return _Persist.GetReferenceCount(Item.ID);
        }

        /// <summary>
        /// For a group the count is taken for its TypeID, the type it is an instance of, rather
        /// than for its own ID; any non-group item yields 0.
        /// </summary>
        public int AOReferencedCount(PictureItem Item)
        {
            if ((Item.IsGroup))
            {
                DynamicGraphic Graphic = (DynamicGraphic)Item;
                return _Persist.GetReferenceCount(Graphic.TypeID);
            }
            return 0;
        }

        /// <summary>
        /// Non-collection types are refreshed in a first pass and collections only in a second, so
        /// every collection is rebuilt after all plain types; images are rebuilt at the end.
        /// </summary>
        public void UpdateDynTypes()
        {
            foreach (DynamicGraphic Dyn in _DynamicTypes)
            {
                if (!Dyn.IsCollection)
                {
                    Dyn.Connector.UpdateVisuItemOnly();
                }
            }
            foreach (DynamicGraphic Dyn in _DynamicTypes)
            {
                if (Dyn.IsCollection)
                {
                    Dyn.Connector.UpdateVisuItemOnly();
                }
            }
            RebuildImages();
        }
        /// <summary>
        /// Refreshes only the text of non-collection types, then rebuilds all images.
        /// </summary>
        public void UpdateDynTypesText()
        {
            foreach (DynamicGraphic Dyn in _DynamicTypes)
            {
                if (!Dyn.IsCollection)
                {
                    Dyn.Connector.UpdateVisuItemTextOnly();
                }
            }
            RebuildImages();
        }
        /// <summary>
        /// An unknown ID or a collection is skipped, and the remaining entries are still updated.
        /// </summary>
        public void UpdateDynTypesText(List<Guid> ids)
        {
            foreach (Guid id in ids)
            {
                var dyn = _DynamicTypes.GetItem(id);
                if (dyn == null) continue;
                if (dyn.IsCollection) continue;
                dyn.Connector.UpdateVisuItemTextOnly();
            }
            // Images are rebuilt even when the ID list is empty or every entry was skipped.
            RebuildImages();
        }
        /// <summary>
        /// Refreshes only the gradient of non-collection types, then rebuilds all images.
        /// </summary>
        public void UpdateDynTypesGradient()
        {
            foreach (DynamicGraphic Dyn in _DynamicTypes)
            {
                if (!Dyn.IsCollection)
                {
                    Dyn.Connector.UpdateVisuItemGradientOnly();
                }
            }
            RebuildImages();
        }
        /// <summary>
        /// Refreshes only the style of non-collection types, then rebuilds all images.
        /// </summary>
        public void UpdateDynTypesStyle()
        {
            foreach (DynamicGraphic Dyn in _DynamicTypes)
            {
                if (!Dyn.IsCollection)
                {
                    Dyn.Connector.UpdateVisuItemStyleOnly();
                }
            }
            RebuildImages();
        }
        /// <summary>
        /// Refreshes only the help control of non-collection types; unlike the other refresh
        /// methods it does not rebuild images.
        /// </summary>
        public void UpdateDynTypeHelpControl()
        {
            foreach (DynamicGraphic Dyn in _DynamicTypes)
            {
                if (!Dyn.IsCollection)
                {
                    Dyn.Connector.UpdateVisuItemHelpControlOnly();
                }
            }
        }

        #endregion

        /// <summary>
        /// Enumerates the internal list directly, so the list must not change while the enumeration
        /// is running.
        /// </summary>
        public IEnumerator<DynamicGraphic> GetEnumerator()
        {
            return _DynamicTypes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _DynamicTypes.GetEnumerator();
        }

        /// <summary>
        /// Same scan as GetSymbolFromGraphic, but it answers yes or no instead of throwing when the
        /// symbol is unused.
        /// </summary>
        public bool UsedSymbol(StaticSymbol Check)
        {
            foreach (DynamicGraphic ListType in _DynamicTypes)
            {
                if (ListType.DynType == DynamicGraphic.DynamicType.Symbol)
                {
                    Guid[] UsedSym = ((DynamicSymbol)ListType).UsedSymbols();
                    for (int Index = 0; Index < UsedSym.Length; Index++)
                    {
                        if (Check.ID.Equals(UsedSym[Index])) return true;
                    }
                }
            }
            return false;
        }

        public void StaticSymbolUpdate(StaticSymbol Updated)
        {
            _DynamicTypes.StaticSymbolUpdate(Updated);
        }

        /// <summary>
        /// Visits every item of every picture that is not discarded and updates each dynamic item
        /// that uses BaseType. A collection gets TypeUpdate unless it is a group while BaseType is
        /// not a collection; its connector is then refreshed through PictureManager and its visual
        /// is redrawn. Non-collections are only redrawn.
        /// </summary>
        private void makePictureItemRefresh(DynamicGraphic BaseType)
        {
            foreach (string PictureName in PictureManager.Instance.PictureNames)
            {
                if (!PictureManager.Instance.IsDiscarded(PictureName))
                {
                    foreach (PictureItem Item in PictureManager.Instance.GetPicture(PictureName).Items)
                    {
                        DynamicGraphic Dyn = Item as DynamicGraphic;
                        if (Dyn != null)
                        {
                            if (Dyn.TypeUsed(BaseType))
                            {
                                if (Dyn.IsCollection)
                                {
                                    if (!Dyn.IsGroup || BaseType.IsCollection)
                                    {
                                        Dyn.TypeUpdate(BaseType);
                                    }
                                    PictureManager.Instance.UpdateConnector(Dyn);
                                    Dyn.Connector.UpdateVisuItem();
                                }
                                else
                                {
                                    Dyn.Connector.UpdateVisuItem();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the persisted business object for the type's ID as an untyped object.
        /// </summary>
        public object GetItemBO(DynamicGraphic Item)
        {
            return _Persist.GetTypeBO(Item.ID);
        }

        /// <summary>
        /// update all types, add and delete types
        /// </summary>
        public void UpdateAll()
        {
            List<Guid> ProjectIds = _Persist.ProjectTypeIds();
            List<Guid> ToRemoveIds = new List<Guid>();
            foreach (DynamicGraphic ListType in _DynamicTypes)
            {
                if (ProjectIds.Contains(ListType.ID))
                {
                    ProjectIds.Remove(ListType.ID);
                }
                else
                {
                    // Removals are collected here and applied after the loop, so the list is not
                    // changed while it is being enumerated.
                    ToRemoveIds.Add(ListType.ID);
                }
            }
            foreach (Guid ID in ToRemoveIds)
            {
                DirectRemoveType(ID);
            }
            foreach (Guid ID in ProjectIds)
            {
                DynamicGraphic Dyn = _Persist.LoadType(ID);
                _DynamicTypes.AddItem(Dyn);
            }
        }

        /// <summary>
        /// Redraws the type's visual if the ID is in the list; an unknown ID returns false.
        /// </summary>
        public bool UpdateItemByID(Guid ID)
        {
            DynamicGraphic Dyn = _DynamicTypes.GetItem(ID);
            if (Dyn != null)
            {
                Dyn.Connector.UpdateVisuItem();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reorders the list in place so that a collection comes before any item it contains,
        /// directly or at any depth. After a swap the index is not advanced, so the new occupant is
        /// checked again. Example: [C, P] with P containing C becomes [P, C], then C is checked
        /// once more and the index moves on.
        /// </summary>
        public void ParentChildOrder(List<PictureItem> ToOrder)
        {
            int Index = 0;
            while (Index < ToOrder.Count)
            {
                bool Moved = false;
                for (int Index2 = Index + 1; Index2 < ToOrder.Count; Index2++)
                {
                    if (ToOrder[Index2].IsCollection && TestForChild(ToOrder[Index], ToOrder[Index2]))
                    {
                        PictureItem Temp = ToOrder[Index2];
                        ToOrder[Index2] = ToOrder[Index];
                        ToOrder[Index] = Temp;
                        Moved = true;
                    }
                }
                if (!Moved)
                {
                    Index++;
                }
            }
        }

        /// <summary>
        /// Depth-first search by ID through the parent's sub-items, descending only into sub-items
        /// that are collections.
        /// </summary>
        private static bool TestForChild(PictureItem IsChild,PictureItem IsParent)
        {
            foreach (PictureItem Child in IsParent.SubItems)
            {
                if (Child.ID == IsChild.ID)
                {
                    return true;
                }
                if (Child.IsCollection)
                {
                    if (TestForChild(IsChild,Child))//Goto sub level recursive 
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the formatted descriptions of all dynamic attributes of the item's business
        /// object, with no separator between them. It returns an empty string when the item is not
        /// a dynamic graphic, its connector is not a TypeConnector, or it has no business object.
        /// </summary>
        public static string GetDynCondition(PictureItem PictType)
        {
            string Condition = string.Empty;
            DynamicGraphic Dyn = PictType as DynamicGraphic;
            TypeConnector Connect = PictType.Connector as TypeConnector;
            if (Connect != null && Dyn != null)
            {
                IAttributeOwner BOType = Connect.BOType;
                if (BOType == null)
                {
                    return Condition;
                }
                foreach (AttributeBase DynProp in BOType.Attributes)
                {
                    if (DynProp.IsDynamic)
                    {
                        // The owner is set before the description is read because the formatted
                        // description is obtained from the attribute after SetIAttributeOwner.
                        DynProp.SetIAttributeOwner(BOType);
                        Condition += DynProp.AttributeDescriptionFormatted;
                    }
                }
            }
            return Condition;
        }

        /// <summary>
        /// Shows the save-as dialog prefilled with a unique name built from itemName and repeats it
        /// until the user picks an unused name or cancels. On a name collision an information box
        /// is shown and the dialog opens again. On cancel it returns false with newName empty, and
        /// the dialog is disposed on both exits.
        /// </summary>
        public bool GetNewItemName(string itemName, out string newName)
        {
            newName = string.Empty;
            SaveAsDialog dlg = new SaveAsDialog();
            if (itemName != string.Empty)
            {
                dlg.OldName = itemName;
            }
            dlg.NewName = CreateUniqueName(itemName);
            bool Result = true;
            while (Result)
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (HasItemWithName(dlg.NewName))
                    {
                        string Caption = string.Format(Texte.Picture_DlgClassNameExist, dlg.NewName) + "\n";
                        GALVONIXMessageBox msgBox =
                          new GALVONIXMessageBox(Texte.Picture_DlgClassNameUsed,Caption + Texte.Picture_DlgTryNewClassName,
                          new string[] { Texte.Picture_DlgClose });
                        msgBox.Text = Texte.Picture_DlgInformation;
                        msgBox.ShowDialog();
                    }
                    else
                    {
                        Result = false;
                    }
                }
                else
                {
                    dlg.Dispose();
                    return false;
                }
            }
            newName = dlg.NewName;
            dlg.Dispose();
            return true;
        }

        /// <summary>
        /// Saves the layer order of the group's connected structure through persistence, then
        /// redraws the group's visual.
        /// </summary>
        internal void ReoderAOTypeElements(GroupSet Type)
        {
            IStructure Structure = Type.Connector.ConnectedBO as IStructure;
            _Persist.SaveLayerItems(Structure, Type);
            Type.Connector.UpdateVisuItem();
        }
    }
}
