/*
 * Translates between designer Picture objects and the picture views kept in two portals: templates
 * in the type portal and ordinary pictures in the instance portal. Loading looks an ID up in the
 * instance portal first and falls back to the type portal. It then builds the Picture from the
 * view's header in CreatePicture and has the layer persister fill in the items while undo/redo,
 * change logging and the view's load mode are switched off. Saving goes the other way through
 * SavePicture, which picks the portal from the picture's template flag and creates or clones a
 * view when none exists yet. Item-level edits, deletes and clone handling are passed on to one
 * shared PictureLayerPersist.
 */
using GALVONIX.Common.BusinessObjects.ChangeLog;
using Portal = GALVONIX.Common.BusinessObjects.ChangeLog.Portal;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.ProjectData.BusinessObjects.Portals;
using GALVONIX.BusinessObjects.Contract;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.ProjectData.LogicLayer;
using GALVONIX.Tag.BusinessObjects;
using GALVONIX.TextItem.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.LogicLayer.Contract;

namespace GALVONIX.DesignerControler.Persistance
{
    using Picture = GALVONIX.DesignerModel.Picture;

    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    internal class PicturePersist
    {
        /// <summary>
        /// Template views (IsType) live in the type portal and picture instances in the instance
        /// portal; almost every method below picks one of the two by the picture's template flag or
        /// tries the instance portal first.
        /// </summary>
        private TypePortal _TypePortal;
        private InstancePortal _InstancePortal;
        private PictureLayerPersist _LayerPersist;

        /// <summary>
        ///
        /// </summary>
        /// <param name="PortalAccess"></param>
        /// <remarks></remarks>
        public PicturePersist(Common.BusinessObjects.Interfaces.IPortalRegister PortalAccess)
        {
            // Both portals are resolved once here from the same register, and the layer persister
            // is built from that register too, so all three work on the same project data.
            _TypePortal = PortalAccess.GetPortal<TypePortal>();
            _InstancePortal = PortalAccess.GetPortal<InstancePortal>();
            _LayerPersist = new PictureLayerPersist(PortalAccess);
        }
        /// <summary>
        ///
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal PictureLayerPersist LayerPersist
        {
            get { return _LayerPersist; }
        }

        /// <summary>
        ///
        /// </summary>
        /// <remarks></remarks>
        public void DoDispose()
        {
            // Only clears references; any method called after this hits a null field, so DoDispose
            // must be the last call on the object.
            _TypePortal = null;
            _InstancePortal = null;
            _LayerPersist.DoDispose();
            _LayerPersist = null;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Enable"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool EnableUndoRedo(bool Enable)
        {
            // The undo/redo switch sits on the CommonPicturePortal reached through the type
            // portal's register. The previous state is returned so a caller can restore it later,
            // as LoadPicture does in its finally block.
            CommonPicturePortal Portal = _TypePortal.PortalRegister.GetPortal<CommonPicturePortal>();
            bool Ret = Portal.Enable;
            Portal.Enable = Enable;
            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="PictureView"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        internal static PictureTypes MapTypeToDesigner(IPictureView PictureView)
        {
            PictureTypes Ret;
            // The base value comes from the view's picture kind; a kind other than the three
            // handled here throws NotImplementedException.
            switch (PictureView.EnumPicture){
                case ePictures.StandardPicture:
                    Ret = PictureTypes.StandardPicture;
                    break;

                case ePictures.NavigationPicture:
                    Ret = PictureTypes.NavigationPicture;
                    break;

                case ePictures.SCADAViewPicture:
                    Ret = PictureTypes.SystemPicture;
                    break;

                default:
                    throw new NotImplementedException();
            }

            // A startup picture replaces the base value instead of adding to it. For example, a
            // standard picture marked as startup maps to StartupPicture alone, not
            // StandardPicture|StartupPicture.
            if (PictureView.IsStartUpPicture)
            {
                Ret = PictureTypes.StartupPicture;
            }

            // The remaining values are OR-ed in as flags: templates get TemplatePicture, and other
            // views may add AutomaticPicture and NavigationPicture.
            if (PictureView.IsType)
            {
                Ret |= PictureTypes.TemplatePicture;
            }
            else // Eigentlich immer, da das hier nur bei Instanzaccess ankommt
            {
                if (PictureView.IsStartLayoutPicture)
                {
                    Ret |= PictureTypes.AutomaticPicture;
                }
                if (PictureView.IsNavigationPicture)
                {
                    Ret |= PictureTypes.NavigationPicture;
                }
            }

            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="PictureType"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        internal static PictureTypes MapTypeToDesigner(ePictures PictureType)
        {
            // Maps only the picture kind, with none of the startup, template or layout flags that
            // the overload above adds.
            switch (PictureType){
                case ePictures.StandardPicture:
                    return PictureTypes.StandardPicture;

                case ePictures.NavigationPicture:
                    return PictureTypes.NavigationPicture;

                case ePictures.SCADAViewPicture:
                    return PictureTypes.SystemPicture;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Local"></param>
        /// <param name="PictureView"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        internal static ePictures MapTypeToPortal(Picture Local, IPictureView PictureView)
        {
            PictureTypes PicType = Local.PictureType;

            // Flags
            if ((PicType & PictureTypes.TemplatePicture) == PictureTypes.TemplatePicture)
            {
                // Clears the template flag so that a template and an instance of the same kind
                // take the same branch; for example TemplatePicture|StandardPicture becomes
                // StandardPicture and maps to ePictures.StandardPicture.
                PicType &= ~PictureTypes.TemplatePicture;
            }

            // Only an exact match is accepted, so any other value or flag combination (for example
            // NavigationPicture, or StartupPicture|AutomaticPicture) throws
            // NotImplementedException. Both StandardPicture and StartupPicture are stored as
            // ePictures.StandardPicture.
            switch (PicType)
            {
                case PictureTypes.SystemPicture:
                    return ePictures.SCADAViewPicture;

                case PictureTypes.StandardPicture:
                    return ePictures.StandardPicture;

                case PictureTypes.StartupPicture:
                    return ePictures.StandardPicture;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Wenn ein Tag gelöscht wird, müssen die Pictures, in denen Sie noch referenziert werden,
        /// neu in den Designer geladen werden. Damit die Puffer im BoB Editor synchron bleiben.
        /// </summary>
        /// <param name="Pictures"></param>
        /// <remarks></remarks>
        public void LoadDiscarded(PictureList Pictures)
        {
            // Nur Types, damit die Links erst aufgenommen werden
            foreach (Guid PictureTypeID in GetPictureTypeIDs())
            {
                // Every type is added and discarded before any instance, so the list already holds
                // the template entries when the instances come in.
                LoadDiscardedType(Pictures, PictureTypeID);
            }

            foreach (Guid PictureViewID in GetPictureViewIDs())
            {
                LoadDiscarded(Pictures, PictureViewID);
            }

            // The connector is created only after all entries are in the list, so it is built over
            // the complete set.
            Pictures.Connector = new PictureInstanceViewConnector(_InstancePortal, Pictures);
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        internal List<Guid> GetPictureViewIDs()
        {
            List<Guid> IDs = _InstancePortal.GetIDs();
            // The default entry of the portal is left out. Remove drops only its first occurrence
            // and does nothing if the ID is absent.
            IDs.Remove(_InstancePortal.GetDefault().ID);
            return IDs;
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        internal List<Guid> GetPictureTypeIDs()
        {
            List<Guid> IDs = _TypePortal.GetIDs();
            // Same rule as for views: the type portal's default entry is never returned.
            IDs.Remove(_TypePortal.GetDefault().ID);
            return IDs;
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        internal List<Guid> GetAllPictureIDs()
        {
            // Type IDs come first, then view IDs, each list already without its portal's default
            // entry.
            List<Guid> Ret = GetPictureTypeIDs();
            Ret.AddRange(GetPictureViewIDs());
            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Pictures"></param>
        /// <param name="ID"></param>
        /// <remarks></remarks>
        public void LoadDiscarded(PictureList Pictures, Guid ID)
        {
            // The ID must exist in the instance portal; there is no fallback to the type portal
            // here, unlike LoadPicture.
            IPictureView PictureView = (IPictureView)_InstancePortal.Get(ID);
            Pictures.Add(CreatePicture<Picture>(PictureView));
            //Es muss einen Eintrag im Liste geben, damit die Links wieder bestehen.
            Pictures.Discard(PictureView.ID);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Pictures"></param>
        /// <param name="ID"></param>
        /// <remarks></remarks>
        public void LoadDiscardedType(PictureList Pictures, Guid ID)
        {
            // Counterpart of LoadDiscarded for templates: reads from the type portal only, adds
            // the picture and marks it discarded at once.
            IPictureView PictureView = (IPictureView)_TypePortal.Get(ID);
            Pictures.Add(CreatePicture<Picture>(PictureView));
            //Es muss einen Eintrag im Liste geben, damit die Links wieder bestehen.
            Pictures.Discard(PictureView.ID);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="picture"></param>
        /// <remarks></remarks>
        public void CheckDefaultLayout(Picture picture)
        {
            // Looks in the instance portal first and uses the type portal when the ID is not found
            // there; the layer persister then sets the default layout variant from that view.
            IPictureView PictureView = _InstancePortal.Get(picture.ID);

            //Falle: type wird instanziert
            if (PictureView == null)
            {
                PictureView = _TypePortal.Get(picture.ID);
            }
            _LayerPersist.SetDefaultLayoutVariant(PictureView, picture);
        }

        /// <summary>
        ///
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ID"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public T LoadPicture<T>(Guid ID)
            where T : Picture
        {
            //InstancePortal und TypePortal müssten die gleichen ID's haben
            IPictureView PictureView = (IPictureView)_InstancePortal.Get(ID);

            // Fallback to the type portal, so templates and instances load through the same path.
            if (PictureView == null)
            {
                PictureView = _TypePortal.Get(ID);
            }
            // The picture header (name, number, position, size, colour, background) is built
            // before the layer items are read.
            T Ret = CreatePicture<T>(PictureView);
            // The previous undo/redo state is kept so the finally block can restore it exactly,
            // not just switch it back on.
            bool OldStatus = EnableUndoRedo(false);

            // The view stays in load mode only while its layer items are read; the finally block
            // clears it even if loading throws.
            PictureView.IsInLoadMode = true;

            // The static change-log switch of the ChangeLog Portal class is saved before logging
            // is turned off, and restored in the finally block.
            bool logState = Portal.EnableLoggging;
            try
            {
                //Loggingverbot meines Wissens nicht wirklich nötig!
                Portal.EnableLoggging = false;
                _LayerPersist.LoadLayerItems(PictureView, Ret);
            }
            finally
            {
                // All three switches are restored in the finally block, so a failing
                // LoadLayerItems leaves undo/redo, load mode and logging as they were. The
                // exception still propagates, and in that case no connector is attached.
                EnableUndoRedo(OldStatus);
                PictureView.IsInLoadMode = false;

                Portal.EnableLoggging = logState;
            }

            // The connector is attached only after loading has finished and the switches are back
            // in their old state.
            var Connect = new PictureConnector(PictureView, Ret);
            Ret.Connector = Connect;

            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="PictureView"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private T CreatePicture<T>(IPictureView PictureView)
            where T : Picture
        {
            // A missing window origin counts as 0. The stored values are longs and are cast to int
            // without a range check, so values beyond the int range wrap.
            int X = PictureView.Dimension.WindowOriginX == null ? 0 : (int)((GenericProperty<long>)PictureView.Dimension.WindowOriginX).Value;
            int Y = PictureView.Dimension.WindowOriginY == null ? 0 : (int)((GenericProperty<long>)PictureView.Dimension.WindowOriginY).Value;
            
            var Position = new Point(X, Y);
            // The size has no null check, unlike the origin: SizeX and SizeY must be present long
            // properties.
            var Size = new Size((int)((GenericProperty<long>)PictureView.Dimension.SizeX).Value, (int)((GenericProperty<long>)PictureView.Dimension.SizeY).Value);

            // The name is the view's property 0 in the portal's default language. The factory gets
            // only the basic picture kind, and the next line overwrites PictureType with the full
            // mapping including the startup, template and layout flags.
            T Ret = (T)PictureFactory.CreateNew((string)PictureView.GetProperty(0, PictureView.LanguagePortal.GetDefault()), PictureView.ID, (int)PictureView.Number, Position, Size, PictureView.PictureAttributes.BackgroundColor.ColorValue.Color, MapTypeToDesigner(PictureView.EnumPicture));
            Ret.PictureType = MapTypeToDesigner(PictureView);

            //Hintergrundbild
            IBitmap PictureAttribBmp = ((GenericProperty<ReferenceObject>)PictureView.PictureAttributes.BackgroundPicture).Value.RealObject as IBitmap;
            // The background picture reference must resolve to an IBitmap. The image is flagged as
            // SVG when its type is SVGImage, and counts as empty when the bitmap is the default
            // one.
            var PictureData = new ImageData(PictureAttribBmp.BitmapData, PictureAttribBmp.ID, PictureAttribBmp.ImageType == eImageType.SVGImage ? true : false);
            PictureData.IsEmpty = PictureAttribBmp.IsDefault;
            Ret.BackImage = PictureData;
            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="PictureView"></param>
        /// <param name="Picture"></param>
        /// <param name="Create"></param>
        /// <remarks></remarks>
        private void SetInstanceData(IPictureView PictureView, Picture Picture, bool Create)
        {
            // The header fields are written only when the view has just been created; the layer
            // items are saved in every case.
            if (Create)
            {
                SetPictureView(PictureView, Picture);
            }

            _LayerPersist.SaveLayerItems(PictureView, Picture);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="PictureView"></param>
        /// <param name="Picture"></param>
        /// <remarks></remarks>
        private void SetPictureView(IPictureView PictureView, Picture Picture)
        {
            // The name is written only while the current language is the default one, so editing
            // in another language leaves the stored name alone.
            if (PictureView.LanguagePortal.CurrentLanguage.IsDefault == true)
            {
                PictureView.Name = Picture.ItemName;
            }
            PictureView.Number = Picture.Number;
            // The picture kind is written back only for templates, through MapTypeToPortal, which
            // throws for kinds it does not map.
            if (PictureView.IsType)
            {
                PictureView.EnumPicture = MapTypeToPortal(Picture, PictureView);
            }
            //Ist jetzt ein Mengenangebene, deshalb Values setzen
            ((GenericProperty<long>)PictureView.Dimension.SizeX).Value = Picture.Size.Width;
            ((GenericProperty<long>)PictureView.Dimension.SizeY).Value = Picture.Size.Height;
            ((GenericProperty<ReferenceObject>)PictureView.PictureAttributes.BackgroundColor).Value = ColorPalette.Instance.CreateReferenceObject(Picture.BackColor);
            // The picture takes over the view's ID, so later lookups by Picture.ID find this view.
            Picture.ID = PictureView.ID;
        }

        /// <summary>
        /// Das Picture wird so aktualisiert wie es im Designer ist
        /// </summary>
        /// <param name="Pictures"></param>
        /// <remarks></remarks>
        public void Save(PictureList Pictures)
        {
            // Starts with every instance ID except the portal default; whatever is still in this
            // list after the loop is deleted.
            List<Guid> InstanceBUffer = _InstancePortal.GetIDs();
            InstanceBUffer.Remove(_InstancePortal.GetDefault().ID);

            // For example, with instances A and B besides the default and a list holding only A, A
            // is removed from the buffer and B is deleted at the end. This also happens if A is
            // discarded, because the removal comes before the discard check.
            foreach (string s in Pictures.PictureNames){
                Guid ID = Pictures.GetID(s);

                // Alle benutzten Pictures aus dem Buffer entfernen.
                // Übrig bleiben die unbenutzen Pictures, welche im
                // Bobeditor aber auch benutzt werden können.
                if(InstanceBUffer.Contains(ID))
                    InstanceBUffer.Remove(ID);

                // Discarded pictures, and pictures the list reports as in draw mode, are not
                // saved. Type IDs are never in the buffer, so the Remove above does nothing for
                // them.
                if (Pictures.IsDiscarded(s) == false)
                {
                    Picture Picture = (Picture)Pictures.GetPicture(s);
                    var Inst = Pictures.InDrawMode(Picture);
                    if (!Inst)
                    {
                        // An empty Guid as template ID means an instance that does not exist yet
                        // gets a new type of its own (see SavePictureInstance).
                        SavePicture(Picture, new Guid());
                    }
                }
            }
            //Statt in Save Komponentenweise das inStanceBuffer Löschen so wie es beim Designer tatsächlich vorkommt
            foreach (Guid InstanceID in InstanceBUffer)
            {
                // Instances that have no entry left in the designer list are removed from the
                // instance portal.
                _InstancePortal.Delete(InstanceID);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="pictureID"></param>
        /// <remarks></remarks>
        public void CheckSetStartUpPicture(Guid pictureID)
        {         
            // Only instance views are passed on; an ID that is not in the instance portal, such as
            // a template's, is ignored.
            IPictureView PictureView = (IPictureView)_InstancePortal.Get(pictureID);
            if (PictureView != null)
            {
                _InstancePortal.CheckSetStartUpPicture(PictureView);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public Guid SavePicture(Picture Picture, Guid templateID = new Guid())
        {
            // The template flag alone picks the portal; templateID is used only on the instance
            // path.
            if (Picture.IsTemplatePicture)
            {
                return SavePictureType(Picture);
            }
            return SavePictureInstance(Picture, templateID);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        internal Guid SavePictureType(Picture Picture)
        {
            // An existing type view is left as it is: nothing is written to it and no new
            // connector is attached.
            var PictureView = (IPictureView)_TypePortal.Get(Picture.ID);
            bool newCreated = false;
            if (PictureView == null)
            {
                // A pending clone source is used once and then cleared, so a later save does not
                // clone again.
                if (Picture.CloneBO != null)
                {
                    var clone = Picture.CloneBO as IPictureView;
                    if (clone != null)
                    {
                        PictureView = _TypePortal.ClonePicture(clone, Picture.ItemName, Picture.ID);
                        Picture.CloneBO = null;
                    }
                }
                // A standard picture is created when there is no clone source or it is not an
                // IPictureView.
                if (PictureView == null)
                {
                    //Backup
                    PictureView = _TypePortal.CreatePicture(ePictures.StandardPicture, Picture.ItemName, Picture.ID);
                    newCreated = true;
                }

                var Connect = new PictureConnector(PictureView, Picture);
                Picture.Connector = Connect;
            }

            // Only a freshly created view gets the header and layer items written; a cloned view
            // keeps the data copied from its source.
            if (PictureView != null && newCreated == true)
            {
                SetInstanceData(PictureView, Picture, newCreated);
            }
            return Picture.ID;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        internal Guid SavePictureInstance(Picture Picture, Guid templateID = new Guid())
        {
            IPictureView NewPictureView = null;
            // Both the existing view's type and a given template type land in NewPictureView,
            // which the creation branches below use as the type to instantiate.
            IPictureView PictureView = _InstancePortal.Get(Picture.ID);

            //Puffer in Set und in  MappStateAction 
            if (PictureView != null)
            {
                NewPictureView = PictureView.Type;
            }
            else
            {
                if (templateID != Guid.Empty)
                {
                    //Hier könnte es nötig sein einen speziellen Typen zu benutzen.
                    //Da muss im Designer dann aber für jede Instanz objekt gespeichert werden.
                    NewPictureView = _TypePortal.Get(templateID);
                }
            }
            // Runs before the branch is chosen. Whenever no type was found (an existing view
            // without type, no templateID, or an unknown one), a new StandardPicture type is
            // created in the type portal, also on the clone and system-picture paths.
            if (NewPictureView == null)
            {
                NewPictureView = _TypePortal.CreatePicture(ePictures.StandardPicture, Picture.ItemName);
            }

            // An existing instance gets only its layer items saved; its header fields are not
            // rewritten.
            if (PictureView != null)
            {
                SetInstanceData(PictureView, Picture, false);
            }
            else
            {
                // No clone and no template: the instance is built on the type created above, and
                // the header and layer items are written.
                if (Picture.CloneBO == null && templateID == Guid.Empty)
                {
                    PictureView = _InstancePortal.CreatePicture(NewPictureView, Picture.ItemName, Picture.Number, Picture.ID);
                    SetInstanceData(PictureView, Picture, true);

                    // Set Starup picture if portal is empty
                    if (_InstancePortal.GetCount() <= 4 && !Picture.IsSystemPicture)
                    {
                        //4 = 3 Systempictures + StandardPicture;
                        PictureView.MarkAsStartUpPicture();
                    }
                }
                else if (Picture.CloneBO == null && templateID != Guid.Empty)
                {
                    //Wird eigentlich erst mal nur beim Anlegen des BOB benötigt
                    PictureView = _InstancePortal.CreatePicture(NewPictureView, Picture.ItemName, Picture.Number, Picture.ID);
                    // Same creation as the first branch, but on the given template type. CloneBO
                    // is already null on this path, so clearing it changes nothing.
                    SetInstanceData(PictureView, Picture, true);
                    Picture.CloneBO = null;
                }
                else
                {
                    // Any pending clone source leads here, whether or not a templateID was given.
                    var clone = (IPictureView)Picture.CloneBO;
                    // System pictures are not cloned: the clone source is cleared and the method
                    // returns without creating a view or attaching a connector.
                    if (Picture.IsSystemPicture)
                    {
                        Picture.CloneBO = null;
                        return Picture.ID; // nicht clonen
                    }
                    // The clone copies its source's data, so SetInstanceData is not called;
                    // PatchClonedLayouts runs right after the clone is made.
                    PictureView = _InstancePortal.ClonePicture(clone, Picture.ItemName, Picture.Number, Picture.ID);
                    PictureView.PatchClonedLayouts();
                    Picture.CloneBO = null;
                }
                // Every branch that created or cloned a view attaches a new connector here; an
                // existing instance keeps its current one.
                var Connect = new PictureConnector(PictureView, Picture);
                Picture.Connector = Connect;
            }
            return Picture.ID;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <remarks></remarks>
        public void DeletePicture(Picture Picture)
        {
            // The portal entry is removed first, then the picture drops its connector.
            DeletePicture(Picture.ID);
            Picture.UnConnect();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="ID"></param>
        /// <remarks></remarks>
        public void DeletePicture(Guid ID)
        {
            IPictureView PictureView = (IPictureView)_InstancePortal.Get(ID);
            // Same lookup order as LoadPicture; the ID must exist in one of the two portals.
            if (PictureView == null)
            {
                PictureView = (IPictureView)_TypePortal.Get(ID);
            }
            // A type's layers are deleted before the type itself.
            if (PictureView.IsType)
            {
                _LayerPersist.DeleteLayer(PictureView);
                _TypePortal.Delete(PictureView.ID);
            }
            else
            {
                //Instance
                int Nr = (int)PictureView.Number;
                // The number of the deleted picture is passed to GetPossibleStartupPicture. A
                // different picture found that way is marked as startup before this one is
                // removed; when nothing else is found, no picture is marked.
                if (PictureView.IsStartUpPicture)
                {
                    IPictureView New = _InstancePortal.GetPossibleStartupPicture(Nr);
                    if (New != null && New.ID != ID)
                    {
                        New.MarkAsStartUpPicture();
                    }
                }
                // Layers go first, then the instance entry.
                _LayerPersist.DeleteLayer(PictureView);
                _InstancePortal.Delete(ID);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Instance"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public IPictureView GetPicture(Picture Instance)
        {
            IPictureView Ret = null;
            // No fallback here: the template flag alone picks the portal, so a picture whose flag
            // does not match where it is stored gives null.
            if (Instance.IsTemplatePicture)
            {
                Ret = _TypePortal.Get(Instance.ID);
            }
            else
            {
                Ret = _InstancePortal.Get(Instance.ID);
            }
            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public IPictureView GetPicture(Guid InstanceID)
        {
            // Unlike the overload above, this one tries both portals, instance first.
            IPictureView Ret = _InstancePortal.Get(InstanceID);
            if (Ret == null)
            {
                Ret = _TypePortal.Get(InstanceID);
            }
            return Ret;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <param name="Items"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public PictureItem[] AddLayerItem(Picture Picture, PictureItem[] Items)
        {
            // Routes to the type or instance view by the template flag; the layer persister adds
            // the items and returns its result unchanged.
            if (Picture.IsTemplatePicture)
            {
                return _LayerPersist.AddLayerItem(_TypePortal.Get(Picture.ID), Picture, Items);
            }

            return _LayerPersist.AddLayerItem(_InstancePortal.Get(Picture.ID), Picture, Items);
        }

        internal PictureItem[] AddElementToAO(Picture ForUpdate, PictureItem currentHitAO, PictureItem[] Items)
        {
            // Goes through the LayerPersist property, which returns the same object as
            // _LayerPersist.
            return LayerPersist.AddElementToAO(ForUpdate, currentHitAO, Items);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <param name="Items"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public PictureItem[] DeleteLayerItem(Picture Picture, PictureItem[] Items)
        {
            // Same routing as AddLayerItem, for removing items.
            if (Picture.IsTemplatePicture)
            {
                return _LayerPersist.DeleteLayerItem(_TypePortal.Get(Picture.ID), Picture, Items);
            }

            return _LayerPersist.DeleteLayerItem(_InstancePortal.Get(Picture.ID), Picture, Items);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <param name="Item"></param>
        /// <param name="Symbol"></param>
        /// <remarks></remarks>
        public void UpdateEntry(Picture Picture, PictureItem Item, StaticSymbol Symbol)
        {
            // Routes the exchange of an item's symbol reference to the view matching the picture's
            // template flag.
            if (Picture.IsTemplatePicture)
            {
                _LayerPersist.ExchangeReference(_TypePortal.Get(Picture.ID), Picture, Item, Symbol);
            }
            else
            {
                _LayerPersist.ExchangeReference(_InstancePortal.Get(Picture.ID), Picture, Item, Symbol);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public object GetInstanceBO(Guid InstanceID)
        {
            return _LayerPersist.GetInstanceBO(InstanceID);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="PictureID"></param>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public PictureItem[] GetItemArrayById(Guid PictureID, Guid[] ItemId)
        {
            // Lookup order as in LoadPicture, then the layer persister resolves the given item IDs
            // within that view.
            IPictureView PictureView = _InstancePortal.Get(PictureID);
            if (PictureView == null)
            {
                PictureView = _TypePortal.Get(PictureID);
            }
            return _LayerPersist.GetPictureItemFromBO(PictureView, ItemId);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="DynamicItem"></param>
        /// <remarks></remarks>
        public void UpdateConnector(DynamicGraphic DynamicItem)
        {
            _LayerPersist.UpdateConnector(DynamicItem);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Folder"></param>
        /// <param name="Node"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private object GetConfigNode(int Folder, int Node)
        {
            return PortalLib.GetPortal<ProjectConfigPortal>(_InstancePortal).Get().GetFolderbyEnum(Folder).GetChildbyEnum(Node);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newInstance"></param>
        /// <remarks></remarks>
        internal void SetPropertiesOfReplaceItem(PictureItem newInstance)
        {
            _LayerPersist.SetPropertiesOfReplaceItem(newInstance);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="oldInstance"></param>
        /// <remarks></remarks>
        internal void GetCloneOfToReplaceItem(PictureItem oldInstance)
        {
            _LayerPersist.GetCloneOfToReplaceItem(oldInstance);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="Picture"></param>
        /// <remarks></remarks>
        internal void SaveAfterReOrderdItems(Picture Picture)
        {
            // After a reorder, all layer items of the whole picture are saved again, not just the
            // moved ones.
            IPictureView PictureView = null;
            if (Picture.IsTemplatePicture)
            {
                PictureView = _TypePortal.Get(Picture.ID);
            }
            else
            {
                PictureView = _InstancePortal.Get(Picture.ID);
            }
            _LayerPersist.SaveLayerItems(PictureView, Picture);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="ForUpdate"></param>
        /// <remarks></remarks>
        internal void SaveAfterReOrderdGroup(GroupSet ForUpdate)
        {
            // The group is saved against its connected business object; when that is not an
            // IStructure, nothing is saved.
            IStructure obj = ForUpdate.Connector.ConnectedBO as IStructure;

            if (obj != null)
                _LayerPersist.SaveLayerItems(obj, ForUpdate);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="aoInst"></param>
        /// <remarks></remarks>
        internal void SaveAOInstClone(PictureItem aoInst)
        {
            // Passed straight to the layer persister.
            _LayerPersist.SaveAOInstClone(aoInst);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="newAOInst"></param>
        /// <remarks></remarks>
        internal void CopyAOCloneProps(PictureItem newAOInst)
        {
            // Passed straight to the layer persister, which sets the properties of the given item
            // from the stored clone.
            _LayerPersist.SetAOCloneProperties(newAOInst);
            }

        /// <summary>
        ///
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        internal object GetTempCloneInstanceBO(Guid InstanceID)
        {
            // Returns the layer persister's clone of the instance object with the given ID.
            return _LayerPersist.GetCloneOfInstanceBO(InstanceID);
            }

        /// <summary>
        ///
        /// </summary>
        /// <param name="item"></param>
        /// <remarks></remarks>
        internal void DeleteTempCloneBO(object item)
        {
            // Releases a temporary clone made through GetTempCloneInstanceBO.
            _LayerPersist.DeleteTempCloneBO(item);
        }
    }
}
