/*
 * Keeps the project's pictures, used mostly through the singleton Instance. _Pictures holds every
 * picture by name, either loaded or discarded to a header-only entry, and _Persist is the store
 * that every load, save, delete and lookup goes through. A discarded picture is loaded when it is
 * fetched, and an out Discarded flag lets the caller save and discard it again. Picture-level
 * changes run as commands through UndoRedo, with Direct* methods applying them to the list and the
 * picture. Draw mode puts a separate drawing picture in front of the listed one under the same
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerControler.PictureCommand;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.Ressources;
using IPictureView = GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView;
using InstancePortal = GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal;

namespace GALVONIX.DesignerControler
{
    using Picture = GALVONIX.DesignerModel.Picture;

    /// <summary>
    /// The picture properties that ChangeAttribute maps to attribute IDs.
    /// </summary>
    public enum PictureAttribute
    {
        BackColor,
        BackImage,
        Origin,
        Size
    }

    // Manages the project's pictures: loaded ones and discarded ones (header only, loaded on demand).
    public partial class PictureManager : IPictureAccess
    {
        public delegate void PictureEvenHandler(Guid PictureID, EventArgs Args);

        /// <summary>
        /// Raised only by CreatePictureBitmapAndUpdateDependent.
        /// </summary>
        public event PictureEvenHandler PictureChanged;

        /// <summary>
        /// Built at type initialisation without store access. SetDBAccess must run before any
        /// member that uses _Persist.
        /// </summary>
        protected static PictureManager _Instance = new PictureManager();

        PictureList _Pictures = new PictureList();
        /// <summary>
        /// Null before SetAccess and again after DoDispose.
        /// </summary>
        PicturePersist _Persist;
        IPortalRegister _PortalRegister;
        IDialogRegister _DialogRegister;
        Picture _ActivePicture;
        /// <summary>
        /// While this is not null, DirectAddItem routes new items into this element.
        /// </summary>
        PictureItem _AOAddingItem;
        // Drawing pictures of the pictures in draw mode, by name; commands find them instead of the base picture.
        Dictionary<string, Picture> _Drawings = new Dictionary<string, Picture>();

        /// <summary>
        /// Private, so instances come only from the static field and CreateInstance.
        /// </summary>
        PictureManager()
        {
        }

        /// <summary>
        /// Returns a separate manager with its own list and store, not the singleton.
        /// </summary>
        internal static PictureManager CreateInstance(IPortalRegister PortalRegister, IDialogRegister DialogRegister)
        {
            PictureManager Manager = new PictureManager();
            Manager.SetAccess(PortalRegister, DialogRegister);
            return Manager;
        }

        public static void SetDBAccess(IPortalRegister PortalRegister, IDialogRegister DialogRegister)
        {
            _Instance.SetAccess(PortalRegister, DialogRegister);
        }

        void SetAccess(IPortalRegister PortalRegister, IDialogRegister DialogRegister)
        {
            _PortalRegister = PortalRegister;
            _DialogRegister = DialogRegister;
            // A new PicturePersist is created on each call.
            _Persist = new PicturePersist(PortalRegister);
        }

        public static PictureManager Instance
        {
            get { return _Instance; }
        }

        internal void DoDispose()
        {
            // After this, store-backed methods need SetDBAccess again before they can run.
            _Persist.DoDispose();
            _Persist = null;
        }

        public static void Dispose()
        {
            // The null test makes repeated calls harmless.
            if (_Instance._Persist != null)
                _Instance.DoDispose();
        }

        public void Load()
        {
            // Fills the list with discarded, header-only entries from the store.
            _Persist.LoadDiscarded(_Pictures);
        }

        /// <summary>
        /// Reconciles the list with the store's type and view IDs. Listed pictures the store no
        /// longer knows are dropped, and IDs the list lacks are added as discarded entries.
        /// </summary>
        public void UpdateAll()
        {
            List<Guid> TypeIDs = _Persist.GetPictureTypeIDs();
            List<Guid> ViewIDs = _Persist.GetPictureViewIDs();
            foreach (string Name in _Pictures.PictureNames)
            {
                Guid ID = _Pictures.GetID(Name);
                // Remove both tests and consumes the ID, so after the loop the two lists hold only
                // the new IDs. Example: with list {A, B} and store types {A, C}, A is consumed, B
                // is discarded and removed, and C is loaded as a discarded type picture.
                if (!TypeIDs.Remove(ID) && !ViewIDs.Remove(ID))
                {
                    _Pictures.Discard(ID);
                    _Pictures.Remove(Name);
                }
            }
            foreach (Guid ID in TypeIDs)
                _Persist.LoadDiscardedType(_Pictures, ID);
            foreach (Guid ID in ViewIDs)
                _Persist.LoadDiscarded(_Pictures, ID);
        }

        /// <summary>
        /// Only loaded pictures are visited, and discarded ones are left alone.
        /// </summary>
        public void UpdateAllPictureContent()
        {
            foreach (Picture Pic in LoadedPictures())
            {
                foreach (PictureItem Item in Pic.Items)
                {
                    if (Item.Connector != null)
                        Item.Connector.UpdateVisuItem();
                }
            }
        }

        /// <summary>
        /// Searches the loaded pictures in list order and stops at the first item with that ID that
        /// has a Connector. Returns false when there is none.
        /// </summary>
        public bool UpdateItemById(Guid ID)
        {
            foreach (Picture Pic in LoadedPictures())
            {
                PictureItem Item = Pic.GetItem(ID);
                if (Item != null && Item.Connector != null)
                {
                    Item.Connector.UpdateVisuItem();
                    return true;
                }
            }
            return false;
        }

        public void UpdateConnector(DynamicGraphic DynamicItem)
        {
            _Persist.UpdateConnector(DynamicItem);
        }

        List<Picture> LoadedPictures()
        {
            List<Picture> Loaded = new List<Picture>();
            foreach (string Name in _Pictures.PictureNames)
            {
                // Entries that GetPicture does not hand back as a Picture are skipped.
                Picture Pic = _Pictures.GetPicture(Name) as Picture;
                if (Pic != null)
                    Loaded.Add(Pic);
            }
            return Loaded;
        }

        public Picture ActivePicture
        {
            get { return _ActivePicture; }
            set { _ActivePicture = value; }
        }

        public bool HasActivePicture
        {
            get { return _ActivePicture != null; }
        }

        /// <summary>
        /// Enumerates all names on every read.
        /// </summary>
        public int Count
        {
            get { return _Pictures.PictureNames.Count(); }
        }

        public IEnumerable<string> PictureNames
        {
            get { return _Pictures.PictureNames; }
        }

        /// <summary>
        /// A new list is built on every read, so CheckNumber, CreateUniqueNumber and
        /// StartupPictureName each pay a full pass.
        /// </summary>
        public List<PictureHeader> GetHeaderList
        {
            get
            {
                List<PictureHeader> Headers = new List<PictureHeader>();
                foreach (string Name in _Pictures.PictureNames)
                    Headers.Add(_Pictures.GetHeader(Name));
                return Headers;
            }
        }

        public PictureList GetPictures()
        {
            return _Pictures;
        }

        public InstancePortal PictPortal
        {
            get { return _PortalRegister.GetPortal<InstancePortal>(); }
        }

        /// <summary>
        /// The as cast gives null when the registered dialog is missing or of another type.
        /// </summary>
        public IColorSelectDialog ColorDialog
        {
            get { return _DialogRegister.GetDialogByDbKey("ColorSelectDialog") as IColorSelectDialog; }
        }

        /// <summary>
        /// A linear scan of all names that returns null when no picture has the ID.
        /// </summary>
        public string GetName(Guid ID)
        {
            foreach (string Name in _Pictures.PictureNames)
            {
                if (_Pictures.GetID(Name) == ID)
                    return Name;
            }
            return null;
        }

        public bool HasPicture(string Name)
        {
            return _Pictures.PictureNames.Contains(Name);
        }

        public bool HasPicture(Guid ID)
        {
            return GetName(ID) != null;
        }

        public bool IsDiscarded(string Name)
        {
            return _Pictures.IsDiscarded(Name);
        }

        public bool IsDiscarded(Guid ID)
        {
            string Name = GetName(ID);
            // An unknown ID counts as not discarded.
            return Name != null && _Pictures.IsDiscarded(Name);
        }

        public PictureHeader GetHeaderData(string Name)
        {
            return _Pictures.GetHeader(Name);
        }

        public PictureHeader GetHeaderData(Guid ID)
        {
            return _Pictures.GetHeader(GetName(ID));
        }

        public Picture GetPicture(string Name)
        {
            bool Discarded;
            return GetPicture(Name, out Discarded);
        }

        // A discarded picture is loaded; Discarded tells the caller to save and discard it again after use.
        public Picture GetPicture(string Name, out bool Discarded)
        {
            // A drawing for this name takes precedence over the listed base picture and is
            // reported as not discarded.
            Picture Drawing;
            Discarded = false;
            if (_Drawings.TryGetValue(Name, out Drawing))
                return Drawing;
            Discarded = _Pictures.IsDiscarded(Name);
            // A discarded picture is loaded from the store by ID and added to the list. The
            // picture is then read back from the list by name.
            if (Discarded)
                _Pictures.Add(_Persist.LoadPicture<Picture>(_Pictures.GetID(Name)));
            return (Picture)_Pictures.GetPicture(Name);
        }

        public Picture GetPicture(Guid ID, bool Load)
        {
            bool Discarded;
            return GetPicture(ID, out Discarded, Load);
        }

        // Load: a picture the manager does not list is loaded from the store and added.
        public Picture GetPicture(Guid ID, out bool Discarded, bool Load)
        {
            Discarded = false;
            // A listed ID goes through the name path, so draw mode and discard handling apply to
            // it.
            string Name = GetName(ID);
            if (Name != null)
                return GetPicture(Name, out Discarded);
            // With Load false, an unknown ID gives null without touching the store.
            if (!Load)
                return null;
            // The picture loaded here is listed as loaded, with Discarded left false.
            Picture Pic = _Persist.LoadPicture<Picture>(ID);
            _Pictures.Add(Pic);
            return Pic;
        }

        /// <summary>
        /// Returns the picture's view from the store, which DirectSaveAs uses as the clone source.
        /// </summary>
        public IPictureView GetInstance(Picture Used)
        {
            return _Persist.GetPicture(Used);
        }

        public IPictureView GetInstance(Guid ID)
        {
            return _Persist.GetPicture(ID);
        }

        /// <summary>
        /// The discard methods only mark the list entry and save nothing.
        /// </summary>
        public void Discard(string Name)
        {
            _Pictures.Discard(_Pictures.GetID(Name));
        }

        public void DoDiscard(Guid ID)
        {
            _Pictures.Discard(ID);
        }

        public void DiscardData(Guid ID)
        {
            _Pictures.Discard(ID);
        }

        // Re-lists a picture from its header only; it is loaded from the store when used.
        public bool DiscardAdd(PictureHeader Header)
        {
            // The header-only picture is added and marked discarded at once. The method returns
            // true in every case.
            _Pictures.Add(HeaderPicture(Header));
            _Pictures.Discard(Header.ID);
            return true;
        }

        // An empty picture carrying the header data only.
        static Picture HeaderPicture(PictureHeader Header)
        {
            // Origin and back colour are empty, and only name, ID, number, size and type come from
            // the header.
            return Picture.CreateNew(Header.Name, Header.ID, Header.Number, Point.Empty, Header.Size, Color.Empty, Header.PictureType);
        }

        public void Save(Picture Used)
        {
            _Persist.SavePicture(Used);
        }

        public void SaveAndDiscard(Picture Used)
        {
            // The picture is saved before the discard so the store holds its current state when
            // the list falls back to the header.
            _Persist.SavePicture(Used);
            _Pictures.Discard(Used.ID);
        }

        public void SaveReorderdItems(Picture Used)
        {
            _Persist.SaveAfterReOrderdItems(Used);
        }

        public void SaveGroup(GroupSet Group)
        {
            _Persist.SaveAfterReOrderdGroup(Group);
        }

        /// <summary>
        /// Only raises PictureChanged when there are subscribers, and does no bitmap work here.
        /// </summary>
        public void CreatePictureBitmapAndUpdateDependent(Picture Used)
        {
            if (PictureChanged != null)
                PictureChanged(Used.ID, EventArgs.Empty);
        }

        public bool EnablePictureUndoRedo(bool Enable)
        {
            return _Persist.EnableUndoRedo(Enable);
        }

        /// <summary>
        /// Asks the layer store whether any layer item of the picture's stored view is referenced,
        /// and Delete refuses such pictures.
        /// </summary>
        public bool IsReferenced(Guid ID)
        {
            return _Persist.LayerPersist.LayerItemsAreReferenced(_Persist.GetPicture(ID));
        }

        public bool CheckName(string Name)
        {
            // An empty name fails before the list's own name check runs.
            return Name.Length > 0 && _Pictures.checkName(Name);
        }

        /// <summary>
        /// Example: with existing numbers 1 and 2, 3 passes, 2 fails as taken, and 0 or a negative
        /// number fails even though it is free.
        /// </summary>
        public bool CheckNumber(int Number)
        {
            foreach (PictureHeader Header in GetHeaderList)
            {
                if (Header.Number == Number)
                    return false;
            }
            return Number > 0;
        }

        public bool CheckOrigin(Point Origin)
        {
            // Each coordinate may range from -65535 to 65535 inclusive.
            return Math.Abs(Origin.X) <= UInt16.MaxValue && Math.Abs(Origin.Y) <= UInt16.MaxValue;
        }

        public bool CheckSize(Size NewSize)
        {
            // The limits are strict, so sizes from 1 to 65534 pass and 65535 fails.
            return NewSize.Width > 0 && NewSize.Height > 0 && NewSize.Width < UInt16.MaxValue && NewSize.Height < UInt16.MaxValue;
        }

        public string CreateUniqueName()
        {
            return CreateUniqueName("Picture");
        }

        public string CreateUniqueName(string Prefix)
        {
            // Starts at the current count and counts up until CheckName accepts. Example: with
            // three pictures, Picture_3 is tried first, and Picture_4 follows if that name is
            // taken.
            for (int i = Count; ; i++)
            {
                string Name = Prefix + "_" + i.ToString();
                if (CheckName(Name))
                    return Name;
            }
        }

        public int CreateUniqueNumber()
        {
            int Max = 0;
            foreach (PictureHeader Header in GetHeaderList)
                Max = Math.Max(Max, Header.Number);
            // The highest number plus one, which is 1 for an empty list, so it lies above every
            // existing number.
            return Max + 1;
        }

        public string StartupPictureName()
        {
            foreach (PictureHeader Header in GetHeaderList)
            {
                // The first header carrying the STARTUP flag wins. The empty string returned when
                // there is none is what HasStartpuPicture tests.
                if ((Header.PictureType & PictureTypes.STARTUP) == PictureTypes.STARTUP)
                    return Header.Name;
            }
            return string.Empty;
        }

        public bool HasStartpuPicture()
        {
            return StartupPictureName().Length > 0;
        }

        // The previous startup picture loses the flag; a discarded one only in its header.
        public bool SetStartupPicture(Picture Startup)
        {
            string Old = StartupPictureName();
            // When the startup picture is already Startup, the clearing is skipped so its flag is
            // not removed and set again.
            if (Old.Length > 0 && Old != Startup.ItemName)
            {
                PictureHeader Header = _Pictures.GetHeader(Old);
                Header.PictureType &= ~PictureTypes.STARTUP;
                // For a discarded picture only the list header changes and the stored picture is
                // not loaded. A loaded one goes through DirectSetAttribute, which updates both the
                // picture and the header.
                if (_Pictures.IsDiscarded(Old))
                    _Pictures.UpdateHeader(Header);
                else
                    DirectSetAttribute(GetPicture(Old), ItemAttributsID.AttrType, Header.PictureType);
            }
            // The result reflects only the setting on the new startup picture.
            return DirectSetAttribute(Startup, ItemAttributsID.AttrType, Startup.PictureType | PictureTypes.STARTUP);
        }

        /// <summary>
        /// The name and number are unique, size and colour come from the design defaults, and no
        /// template is used.
        /// </summary>
        public Picture CreateDefault()
        {
            return CreateNew(CreateUniqueName(), CreateUniqueNumber(), DesignState.Instance.Default.Picture.Size, DesignState.Instance.Default.Picture.BackColor, PictureTypes.StandardPicture, Guid.Empty);
        }

        public Picture CreateDefaultSystemPicture(PictureTypes Type)
        {
            return CreateNew(CreateUniqueName(), CreateUniqueNumber(), DesignState.Instance.Default.Picture.Size, DesignState.Instance.Default.Picture.BackColor, Type, Guid.Empty);
        }

        /// <summary>
        /// Templates get number 0 and a name with the Template prefix.
        /// </summary>
        public Picture CreateTemplate()
        {
            return CreateNew(CreateUniqueName("Template"), 0, DesignState.Instance.Default.Picture.Size, DesignState.Instance.Default.Picture.BackColor, PictureTypes.TemplatePicture, Guid.Empty);
        }

        /// <summary>
        /// Returns true in every case, and writes the new picture's ID back through NewPictureID.
        /// </summary>
        public bool CreateFromTemplate(Picture Template, Guid TemplateID, ref Guid NewPictureID)
        {
            NewPictureID = CreateNew(CreateUniqueName(), CreateUniqueNumber(), Template.Size, Template.BackColor, PictureTypes.StandardPicture, TemplateID).ID;
            return true;
        }

        Picture CreateNew(string Name, int Number, Size PictureSize, Color BackColor, PictureTypes Type, Guid TemplateID)
        {
            // Each new picture gets a fresh Guid and the default origin.
            Picture Pic = Picture.CreateNew(Name, Guid.NewGuid(), Number, DesignState.Instance.Default.Picture.Origin, PictureSize, BackColor, Type);
            // The picture is saved to the store with TemplateID, which is Guid.Empty when there is
            // no template, before it is listed.
            _Persist.SavePicture(Pic, TemplateID);
            _Pictures.Add(Pic);
            return Pic;
        }

        public Picture AddNewTemplate()
        {
            TemplateAddCommand Cmd = new TemplateAddCommand();
            UndoRedo.ExecuteCommand(Cmd);
            // Returns the picture the command holds after execution.
            return Cmd.GetPicture();
        }

        public Picture AddNewSystemPicture(PictureTypes Type)
        {
            PictureAddCommand Cmd = new PictureAddCommand(Type);
            UndoRedo.ExecuteCommand(Cmd);
            return Cmd.GetPicture();
        }

        public Picture AddNewPictureFromTemplate(Guid TemplateID)
        {
            PictureFromTemplateCommand Cmd = new PictureFromTemplateCommand(TemplateID);
            UndoRedo.ExecuteCommand(Cmd);
            return Cmd.GetPicture();
        }

        // The copy is cloned from the source's stored picture and listed discarded, so it opens with its own items.
        public bool DirectSaveAs(Picture ToSave, string NewName, int NewNumber, ref Guid PictureID)
        {
            // STARTUP is masked off so the copy cannot become a second startup picture.
            Picture Copy = Picture.CreateNew(NewName, Guid.NewGuid(), NewNumber, ToSave.Origin, ToSave.Size, ToSave.BackColor, ToSave.PictureType & ~PictureTypes.STARTUP);
            Copy.CloneBO = GetInstance(ToSave);
            _Persist.SavePicture(Copy);
            _Pictures.Add(Copy);
            _Pictures.Discard(Copy.ID);
            PictureID = Copy.ID;
            return true;
        }

        public bool DirectSaveAs(Picture ToSave, string NewName, ref Guid PictureID)
        {
            // The copy gets number 0.
            return DirectSaveAs(ToSave, NewName, 0, ref PictureID);
        }

        public bool SaveAs(Picture Used, string NewName, int NewNumber)
        {
            return UndoRedo.ExecuteCommand(new PictureSaveAsCommand(Used, NewName, NewNumber));
        }

        public bool SaveTemplateAs(Picture Used, string NewName)
        {
            return UndoRedo.ExecuteCommand(new PictureSaveAsCommand(Used, NewName));
        }

        public bool Delete(Guid ID)
        {
            // Referenced pictures are refused before any command is built.
            if (IsReferenced(ID))
                return false;
            // The commands get a header-only picture, so the picture need not be loaded, and its
            // type picks the template or the picture command.
            Picture Pic = HeaderPicture(GetHeaderData(ID));
            if (Pic.IsTemplatePicture)
                return UndoRedo.ExecuteCommand(new TemplateRemoveCommand(Pic));
            return UndoRedo.ExecuteCommand(new PictureRemoveCommand(Pic));
        }

        public bool DeletePicture(PictureHeader Header)
        {
            // The picture is deleted from the store first and taken out of the list after.
            _Persist.DeletePicture(Header.ID);
            return DirectDelete(Header);
        }

        // Takes the picture out of the list only; the store follows through its own undo/redo.
        public bool DirectDelete(PictureHeader Header)
        {
            _Pictures.Discard(Header.ID);
            return _Pictures.Remove(Header.Name);
        }

        public bool RenamePicture(Picture Used, string NewName)
        {
            // The name is checked before the command is built, so an empty or taken name records
            // nothing.
            if (!CheckName(NewName))
                return false;
            return UndoRedo.ExecuteCommand(new PictureRenameCommand(Used, NewName));
        }

        public void PictureNotRenamed(string Name)
        {
            GALVONIXMessageBox.Show(Texte.CommonError, Name, Texte.Dialog_Ok);
        }

        public void Rename(PictureHeader Header, string NewName)
        {
            bool Discarded;
            // A discarded picture is loaded for the rename, then saved and discarded again so the
            // store carries the new name.
            Picture Used = GetPicture(Header.Name, out Discarded);
            DirectRename(Used, NewName);
            if (Discarded)
                SaveAndDiscard(Used);
        }

        public void DirectRename(Picture Used, string NewName)
        {
            // The picture is removed under its old name first, since the list is looked up by
            // name, and then re-added under the new one.
            _Pictures.Remove(Used.ItemName);
            Used.SetAttribute(ItemAttributsID.AttrName, NewName);
            _Pictures.Add(Used);
        }

        public bool ChangeNumber(Picture Used, int NewNumber)
        {
            return UndoRedo.ExecuteCommand(new PictureRenumberCommand(Used, NewNumber));
        }

        public void Renumber(PictureHeader Header, int NewNumber)
        {
            bool Discarded;
            Picture Used = GetPicture(Header.Name, out Discarded);
            DirectRenumber(Used, NewNumber);
            if (Discarded)
                SaveAndDiscard(Used);
        }

        public void DirectRenumber(Picture Used, int NewNumber)
        {
            DirectSetAttribute(Used, ItemAttributsID.AttrNumber, NewNumber);
        }

        public bool ChangeType(Picture Used, PictureTypes Type)
        {
            return UndoRedo.ExecuteCommand(new PictureTypeCommand(Used, Type));
        }

        public bool ChangeAttribute(Picture Used, PictureAttribute Attribute, object Value)
        {
            // Starts as AttrSize, which covers PictureAttribute.Size, the one case without a
            // branch.
            int ID = ItemAttributsID.AttrSize;
            switch (Attribute)
            {
                case PictureAttribute.BackColor:
                    ID = ItemAttributsID.AttrBackgound;
                    break;
                case PictureAttribute.BackImage:
                    ID = ItemAttributsID.AttrPicture;
                    break;
                case PictureAttribute.Origin:
                    ID = ItemAttributsID.AttrPos;
                    break;
            }
            return UndoRedo.ExecuteCommand(new PictureAttributeCommand(Used, ID, Value));
        }

        public bool DirectSetAttribute(Picture Used, int AttributeID, object Value)
        {
            bool Done = Used.SetAttribute(AttributeID, Value);
            // The list header is rebuilt from the picture after the change, whether or not
            // SetAttribute accepted it, so the list's name, number, type and size follow the
            // picture.
            _Pictures.UpdateHeader(new PictureHeader(Used.ItemName, Used.Number, Used.PictureType, Used.Size, Used.ID));
            return Done;
        }

        // Draw mode: the base picture stays listed (and is not saved), its drawing is handed to the commands.
        public Picture GetDrawingPicture(Picture Base)
        {
            // Has the same name, ID, number, origin, size, colour and type as the base, but is a
            // new object without the base's items.
            Picture Drawing = Picture.CreateNew(Base.ItemName, Base.ID, Base.Number, Base.Origin, Base.Size, Base.BackColor, Base.PictureType);
            _Pictures.SetDrawMode(Base, true);
            // Keyed by name, so a second call for the same picture replaces the earlier drawing.
            _Drawings[Base.ItemName] = Drawing;
            return Drawing;
        }

        public Picture RemoveDrawingPicture(Picture Drawing)
        {
            _Drawings.Remove(Drawing.ItemName);
            // The base is looked up by the drawing's name, so the drawing must still carry that
            // name.
            Picture Base = (Picture)_Pictures.GetPicture(Drawing.ItemName);
            _Pictures.SetDrawMode(Base, false);
            return Base;
        }

        public bool InDrawMode(Guid ID)
        {
            string Name = GetName(ID);
            return Name != null && _Drawings.ContainsKey(Name);
        }

        public void DeleteItemLayer(int LayerID)
        {
            PictureDeleteLayerCommand Cmd = new PictureDeleteLayerCommand(LayerID);
            // Every item on the layer in every picture is collected before the command executes.
            AddLayerItems(Cmd, LayerID);
            UndoRedo.ExecuteCommand(Cmd);
        }

        public void MoveItemLayer(int OldLayer, int NewLayer)
        {
            // The new layer is passed first and the old one second, as in SetItemLayer.
            PictureLayerCommand Cmd = new PictureLayerCommand(NewLayer, OldLayer);
            AddLayerItems(Cmd, OldLayer);
            UndoRedo.ExecuteCommand(Cmd);
        }

        /// <summary>
        /// Visits every listed picture, loading discarded ones for the scan and discarding them
        /// again afterwards without saving, since the scan changes nothing.
        /// </summary>
        void AddLayerItems(ProjectCommand Cmd, int LayerID)
        {
            foreach (string Name in _Pictures.PictureNames)
            {
                bool Discarded;
                Picture Pic = GetPicture(Name, out Discarded);
                PictureItem[] OnLayer = Pic.Items.Where(Item => Item.Layer == LayerID).ToArray();
                // Only pictures with at least one item on the layer are added to the command.
                if (OnLayer.Length > 0)
                {
                    Cmd.AddPicture(Pic.ItemName, Pic.ID);
                    foreach (PictureItem Item in OnLayer)
                        Cmd.AddItem(Pic.ID, Item.ItemName, Item.ID);
                }
                if (Discarded)
                    _Pictures.Discard(Pic.ID);
            }
        }

        public DynamicGraphic CreateControlItem(InstEntry Entry)
        {
            // The store's control item is cast to DynamicGraphic, and an item of another type
            // throws InvalidCastException.
            return (DynamicGraphic)_Persist.LayerPersist.CreateControlItem(Entry);
        }
    }
}
