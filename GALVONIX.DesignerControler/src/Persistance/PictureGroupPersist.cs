/*
 * Converts between designer groups (a GroupSet holding child PictureItems) and the structure
 * model, where an IStructureCreator builds structure types and instances. The public addNewGroup
 * builds a new structure type from chosen picture elements in order of their entry index. It
 * registers the type with DynamicTypeManager and keeps the source elements in a static list. The
 * private addNewGroup then creates or clones an instance and copies names and values from that
 * list by position. CreateGroupSet turns an instance back into designer items through the three
 * Create*Element builders. Other methods delete, rebuild, reconnect or add elements, all through
 * portals taken in the constructor.
 */
using GALVONIX.DesignerModel;
using GALVONIX.Designer.Common;
using GALVONIX.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using TypePortal = GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.Designer.Common.Library;
using GALVONIX.DesignerModel.Group;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.GraphicEngine;
using GALVONIX.TextItem.BusinessObjects;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.Common.BusinessObjects.Reference;


namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary>
    /// Builds, rebuilds and edits group items against the structure model, using one set of portals
    /// per object and one list of source elements shared by every object of this class.
    /// </summary>
    public class PictureGroupPersist
    {
        /// <summary>
        /// Names the integer values of a dynamic symbol's Symbolchange.Dynamic property, which
        /// CreateDynamicElement casts to this enum.
        /// </summary>
        private enum DynamicMode
        {
            Constant = 0,
            Range = 1,
            Direct = 2,
            List = 3
        }

        /// <summary>
        /// Static, so every PictureGroupPersist shares it. The public addNewGroup clears and fills
        /// it in ascending entry-index order, and the private addNewGroup reads it by position.
        /// ResetAfterMakeNewGroup empties it, after which the private addNewGroup copies no names
        /// or values.
        /// </summary>
        private static List<IPictureElement> _ElementsInstForGroup = new List<IPictureElement>();

        private GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal _ItemPortal;
        private TypePortal _ItemTypePortal;
        private IStructureCreator _StrctCreator;
        private GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal _PictureInstancePortal;
        private GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal _SymPortal;


        /// <summary>
        /// All other portals and the structure creator are derived from the given element instance
        /// portal through PortalLib. The creator is built around the type portal, which is also
        /// stored on its own for type lookups.
        /// </summary>
        public PictureGroupPersist(GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal ItemPortal)
        {
            _ItemPortal = ItemPortal;
            _StrctCreator = new StructureCreator(PortalLib.GetPortal<TypePortal>(ItemPortal));
            _PictureInstancePortal = PortalLib.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>(ItemPortal);
            _ItemTypePortal = PortalLib.GetPortal<TypePortal>(ItemPortal);
            _SymPortal = PortalLib.GetPortal<GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal>(ItemPortal);
        }

        /// <summary>
        /// Only drops the references. Any later call that reaches a portal or the creator through
        /// these fields would dereference null.
        /// </summary>
        public void DoDispoase()
        {
            _ItemPortal = null;
            _ItemTypePortal = null;
            _StrctCreator = null;
            _PictureInstancePortal = null;
            _SymPortal = null;
        }

        /// <summary>
        /// Every method in this class takes its creator from here, so they all work on the one
        /// creator made in the constructor.
        /// </summary>
        public IStructureCreator GetCreatorByPortal()
        {
            return _StrctCreator;
        }


        /// <summary>
        /// Creates a new structure type named groupName with a fresh Guid, adds one type element
        /// per picture element and returns the type as a GroupSet. Each element's scaling, rotation
        /// and position go into an ItemGeometryData, from which a geometry carrying only the group
        /// origin is subtracted. Static pictures are replaced by a static symbol type found or
        /// created for this group, and other elements add their own Type. A static element with no
        /// such type throws.
        /// </summary>
        public GroupSet addNewGroup(DesignerModel.Picture forUpdate, Point origin, string groupName, Dictionary<IPictureElement, Point> groupElements)
        {
            // When true, each non-static element's instance values are written onto its new type
            // element. The private addNewGroup then skips copying them onto the instance.
            bool TakeInstValuesToAOType = DesignState.Instance.Default.Drawing.TakeInstValuesToAOType;

            _PictureInstancePortal.Get(forUpdate.ID);

            IStructureCreator creator = GetCreatorByPortal();

            IStructure structType = creator.CreateStructureType(groupName, Guid.NewGuid());
            ItemGeometryData globalGeometry = new ItemGeometryData();
            globalGeometry.Origin = origin;

            // Cleared before refilling, so that list positions match only the elements of the
            // group built in this call.
            _ElementsInstForGroup.Clear();

            // Keyed by Entry.Index, so elements are added in their picture index order rather than
            // dictionary order. Two elements with the same index make SortedList.Add throw.
            SortedList<int, SortedListElement> sortList = new SortedList<int, SortedListElement>();

            foreach (KeyValuePair<IPictureElement, Point> pictureElementPair in groupElements)
            {
                ItemGeometryData data = new ItemGeometryData();
                data.Scaling = pictureElementPair.Key.Entry.Scaling;
                data.Rotation = pictureElementPair.Key.Entry.Rotation;
                data.Origin = pictureElementPair.Key.Entry.Position;
                data -= globalGeometry;

                if (pictureElementPair.Key.EnumType == eTypes.StaticPicture)
                {
                    IStaticSymbol staticElement = (IStaticSymbol)pictureElementPair.Key;
                    IStaticSymbol staticType = creator.FindOrCreateStaticSymbolType(staticElement.Symbol.ID, groupName);

                    if (staticType != null)
                    {
                        // The group's static symbol is loaded into the global SymbolManager so
                        // that later lookups by symbol ID can find it.
                        SymbolManager.Instance.LoadAndAddItem(staticType.Symbol.ID);
                        sortList.Add(pictureElementPair.Key.Entry.Index, new SortedListElement(staticType.ID, data, pictureElementPair.Key));
                    }
                    else
                    {
                        throw new GALVONIX.Common.BusinessObjects.Exceptions.GALVONIXException("No static symbol was found or created! Look if the static symbol is in the symbol manager or saved in the database which you want to add to a group!");
                    }
                }
                else
                {
                    sortList.Add(pictureElementPair.Key.Entry.Index, new SortedListElement(pictureElementPair.Key.Type.ID, data, pictureElementPair.Key));
                }
            }

            // Walks in ascending index. The position each element gets in _ElementsInstForGroup is
            // what the private addNewGroup later pairs with structure element positions.
            foreach (KeyValuePair<int, SortedListElement> sortedElement in sortList)
            {
                _ElementsInstForGroup.Add(sortedElement.Value.PicElement);

                int newIndex = creator.AddTypeElement(structType.ID, sortedElement.Value.ID, sortedElement.Value.Data);
                if (TakeInstValuesToAOType)
                {
                    // Static symbols are skipped here, because their type was swapped for the
                    // group's static symbol type above.
                    if (!(sortedElement.Value.PicElement is IStaticSymbol))
                        creator.SetInstValuesToTypeElement(structType.ID, newIndex, sortedElement.Value.PicElement);
                }
            }

            // Called once after all type elements are added, as AddNewElementToAO also does after
            // its loop.
            creator.ResetSymbolList();

            // The new type is registered first and then read back. The as-cast gives null if the
            // stored item is not a GroupSet.
            DynamicTypeManager.Instance.AddItem(structType.ID);

            return DynamicTypeManager.Instance.GetItem(structType.ID) as GroupSet;
        }

        /// <summary>
        /// Turns a designer GroupSet into a structure instance, either new or cloned from CloneBO.
        /// It gives the caller an InstEntry holding the set's position, scaling and rotation
        /// through instEntry. It then copies names, and possibly instance values, from the static
        /// list onto each element by position. Finally it builds a fresh GroupSet from the
        /// instance, connects it and appends it to added. The returned set is a new object, not the
        /// one passed in.
        /// </summary>
        private GroupSet addNewGroup(IPictureView pictureView, DesignerModel.Picture picture, GroupSet groupSet, ref EntryBase instEntry, List<DesignerModel.PictureItem> added)
        {
            #region Set up everything for the transfer from group set to IStructure Group instance type

            bool TakeInstValuesToAOType = DesignState.Instance.Default.Drawing.TakeInstValuesToAOType;

            IStructureCreator creator = GetCreatorByPortal();

            IStructure groupInst = CreateOrCloneBOInstance(creator, groupSet);

            Point tempOrigin = groupSet.Origin;

            InstEntry instBase = new InstEntry(groupInst, tempOrigin);

            instBase.Position = groupSet.Origin;
            instBase.Scaling = new PointF(groupSet.ScalingX, groupSet.ScalingY);
            instBase.Rotation = groupSet.Rotation;
            // The incoming set is put on the static layer. The returned set gets the same layer in
            // CreateGroupSet.
            groupSet.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            // Hands the entry to the caller before the element loop runs, so the ref value is set
            // even if a later step throws.
            instEntry = instBase;


            #endregion

            var oldGroupElements = groupSet.Elements;

            int count = 0;

            ItemGeometryData deltaData = new ItemGeometryData(groupSet.Origin, groupSet.Scaling, groupSet.Rotation);

            int structElementCount = groupInst.Elements.Count;
            // Loops over the instance's element count but also indexes oldGroupElements. The old
            // set's Elements must therefore be at least as long as the instance's element list, or
            // indexing throws. Empty old slots are skipped.
            for (count = 0; count < structElementCount; count++)
            {
                if (!oldGroupElements[count].IsEmpty)
                {
                    PictureDesign.BusinessObjects.Interfaces.IPictureElement realElement = ((InstEntry)groupInst.Elements[count]).ReferenceElement;

                    // Guarded by Count, so when the list was cleared or is shorter, elements past
                    // its end keep the names they already had.
                    if (_ElementsInstForGroup.Count > count)
                    {
                        realElement.Name = _ElementsInstForGroup[count].Name;
                    }

                    if (!(realElement is IStaticSymbol) && (_ElementsInstForGroup.Count > count))
                    {
                        // Values go to the instance only when they were not already pushed onto
                        // the type in the public addNewGroup. Static symbols never get instance
                        // values.
                        if (!TakeInstValuesToAOType)
                        {
                            creator.SetInstanceValues(realElement, _ElementsInstForGroup[count] as Common.BusinessObjects.Base.PropertyOwnerBase);
                        }
                    }
                }
            }

            #region Connection for the group container

            // Builds the returned set from the new instance, which rebuilds every child item. The
            // connector then links that set to the entry created above.
            GroupSet returnGroupSet = CreateGroupSet((InstEntry)instBase);
            PictureItemConnector connector = new PictureItemConnector(instBase, returnGroupSet);

            returnGroupSet.Connector = connector;
            added.Add(returnGroupSet);

            #endregion

            return returnGroupSet;
        }

        /// <summary>
        /// With no CloneBO, creates a fresh instance of the set's type, reusing the set's name and
        /// ID. Otherwise clones the stored structure and clears CloneBO, so the clone source is
        /// used only once. The old position passed on is the clone's entry position, or (0,0) for a
        /// new structure or an empty entry. UpdatePositionEndPoint gets the new origin, that old
        /// position and a flag telling whether the structure is new.
        /// </summary>
        private IStructure CreateOrCloneBOInstance(IStructureCreator creator, GroupSet groupSet)
        {
            IStructure structType = creator.GetStructureType(groupSet.TypeID);

            IStructure groupInst = null;

            Point temp = new Point();

            bool isNewStructure = false;
            if (groupSet.CloneBO == null)
            {
                groupInst = creator.CreateStructureInstance(groupSet.ItemName, structType, groupSet.ID);
                isNewStructure = true;
            }
            else
            {

                IStructure cloneStructure = groupSet.CloneBO as IStructure;
                groupSet.CloneBO = null;

                groupInst = creator.CloneStructureInstance(cloneStructure, groupSet.ItemName, groupSet.ID);
                if (!cloneStructure.Entry.IsEmpty)
                    temp = cloneStructure.Entry.Position;

            }

            groupInst.UpdatePositionEndPoint(groupSet.Origin, temp, isNewStructure);

            return groupInst;
        }

        /// <summary>
        /// The entry's ReferenceElement must be an IStructure, or groupInst is null and reading its
        /// Name throws. The set is created at the entry's position, filled with one child item per
        /// structure element, and given the entry data through PictureLayerPersist.
        /// </summary>
        internal GroupSet CreateGroupSet(InstEntry entry)
        {
            IStructure groupInst = entry.ReferenceElement as IStructure;
            GroupSet groupSet = GroupSet.CreateNew(groupInst.Name, groupInst.ID, entry.Position);
            groupSet.SetInstPortal(_ItemPortal);

            ItemGeometryData data = new ItemGeometryData(entry.Position, entry.Scaling, entry.Rotation);

            setGroupElementsData(groupSet, groupInst, ref data);

            PictureLayerPersist.SetEntryData(entry, groupInst, groupSet);

            groupSet.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            return groupSet;
        }

        public void SetGroupData(GroupSet groupSet, IStructure structureInst)
        {
            // Delegates entirely to TypePersist, using the global DynamicTypeManager.
            TypePersist.setGroupData(groupSet, structureInst, DynamicTypeManager.Instance);
        }

        /// <summary>
        /// For each element position of the instance, reads that element's instance geometry from
        /// the creator and chooses a builder by the referenced element's type. Static pictures go
        /// to CreateStaticElement, the types listed in IsDynamicElement go to CreateDynamicElement,
        /// and all others go to CreateControlElement, which throws on types it does not know. Each
        /// item is connected to its structure entry before it is collected.
        /// </summary>
        private void setGroupElementsData(GroupSet groupSet, IStructure structureInst, ref ItemGeometryData data)
        {
            List<AttributeValue> attributes = groupSet.Data;
            List<PictureItem> addElements = new List<PictureItem>();

            IStructureCreator creator = GetCreatorByPortal();

            int count, maxCount;

            for (maxCount = structureInst.Elements.Count, count = 0; count < maxCount; count++)
            {
                ItemGeometryData itemGeometryData = new ItemGeometryData();
                creator.GetElementInstanceData(structureInst.ID, count, ref itemGeometryData);
                PictureItem item;


                if (((InstEntry)structureInst.Elements[count]).ReferenceElement.EnumType == eTypes.StaticPicture)
                {
                    item = CreateStaticElement((InstEntry)structureInst.Elements[count], ref itemGeometryData);
                }
                else if (IsDynamicElement(((InstEntry)structureInst.Elements[count]).ReferenceElement.EnumType))
                {
                    item = CreateDynamicElement((InstEntry)structureInst.Elements[count], ref itemGeometryData);
                }
                else
                {
                    item = CreateControlElement((InstEntry)structureInst.Elements[count], ref itemGeometryData);
                }

                PersistUtilities.AddConnector(structureInst.Elements[count], item);

                addElements.Add(item);
            }

            // The child items are stored as the value of the second attribute in the set's Data.
            // Data must therefore hold at least two attributes.
            attributes[1].Value = addElements.ToArray();
            groupSet.Data = attributes;
        }

        /// <summary>
        /// True for exactly the nine types that CreateDynamicElement has cases for.
        /// CreateAndAddItems picks control elements through the type portal's IsControlGroup
        /// instead.
        /// </summary>
        private bool IsDynamicElement(eTypes eType)
        {
            switch (eType)
            {
                case eTypes.Symbol:
                case eTypes.DisplayText:
                case eTypes.DisplayPTText:
                case eTypes.DisplayLED:
                case eTypes.DisplayDigital:
                case eTypes.DisplayLabel:
                case eTypes.Bar:
                case eTypes.DisplayImage:
                case eTypes.SlideIn:
                    return true;

            }

            return false;
        }

        private bool ItemIsInLibrary()
        {
            // True only when a library is open and this element portal's database connection
            // compares equal, with ==, to the library's connection.
            if (Designer.Common.Library.LibraryManager.Instance.LibIsOpen && (_ItemPortal.PersistPortal.DBConnection == Designer.Common.Library.LibraryManager.Instance.LibData.DbConnection))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Library symbols are used when the elements come from the open library's database, and
        /// the global symbol manager is used otherwise.
        /// </summary>
        public SymbolManager GetSymbolManagerForProject()
        {
            if (ItemIsInLibrary())
                return LibraryManager.Instance.Symbols;
            else
                return SymbolManager.Instance;
        }

        public StaticSymbol GetStaticSymbol(Guid symbolID)
        {
            return GetSymbolManagerForProject().GetItem(symbolID);
        }

        /// <summary>
        /// The referenced element must be an IStaticSymbol, otherwise this throws. The symbol is
        /// looked up in the manager chosen by GetSymbolManagerForProject and must be present there,
        /// since its Graphic is read without a null check. A text graphic gives a StaticText, and
        /// any other graphic gives a StaticSymbol. Both get the graphic, the geometry and the
        /// static layer.
        /// </summary>
        private PictureItem CreateStaticElement(InstEntry key2, ref ItemGeometryData data)
        {
            IStaticSymbol realElement = key2.ReferenceElement as IStaticSymbol;
            DesignerModel.PictureItem item = null;

            if (realElement != null)
            {
                StaticSymbol sym = GetStaticSymbol(realElement.Symbol.ID);
                VisuSymbolEx graphic = sym.Graphic;
                if (graphic.IsTextItem == true)
                {
                    item = StaticText.CreateNew(realElement.Name, realElement.ID, data.Origin);
                }
                else
                {
                    item = StaticSymbol.CreateNew(realElement.Name, realElement.ID, data.Origin);
                }

                item.Graphic = graphic;
            }
            else
            {
                throw new Common.BusinessObjects.Exceptions.GALVONIXException("Unknown picture element type! " + key2.ReferenceElement.EnumType.ToString());
            }

            item.Rotation = data.Rotation;
            item.ScalingX = data.Scaling.X;
            item.ScalingY = data.Scaling.Y;
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;

            return item;
        }

        /// <summary>
        /// Builds the designer item for one dynamic element, using a separate case for each type
        /// that IsDynamicElement accepts. Each case creates the item at the geometry origin and
        /// copies its settings through the matching TypePersist setter. Rotation, scaling, static
        /// layer and the element's type ID are applied after the switch, and unknown types throw.
        /// </summary>
        private DynamicGraphic CreateDynamicElement(InstEntry key2, ref ItemGeometryData data)
        {
            IPictureElement realElement = key2.ReferenceElement;
            DynamicGraphic item = null;
            SymbolManager symMan;
            StaticSymbol symManSym;
            PictureDesign.BusinessObjects.Symbol.ISymbol symKey;
            DynamicSymbol dynSym;
            Guid[] symIDs;
            PictureDesign.BusinessObjects.Symbol.ISymbol symboldefault;



            switch (realElement.EnumType)
            {
                case eTypes.Symbol:
                    {
                        #region Dynamic Symbol

                        PictureDesign.BusinessObjects.Interfaces.ISymbol entryElement = (PictureDesign.BusinessObjects.Interfaces.ISymbol)realElement;
                        // Starts from StaticSymbol.Default() as the shown symbol. First is
                        // replaced below only when a key symbol is found.
                        dynSym = DynamicSymbol.CreateNew(realElement.Name, realElement.ID, data.Origin, StaticSymbol.Default());

                        // Eight slots, matching Symbol1 to Symbol8. In the Symbol1 path, slots
                        // after the first null container stay Guid.Empty.
                        symIDs = new Guid[8];
                        switch ((DynamicMode)entryElement.Symbolchange.Dynamic.Value)
                        {
                            case DynamicMode.Direct:
                                if (entryElement.Symbolchange.SymbolCount != null)
                                {
                                    long symGroupCount = (long)entryElement.Symbolchange.SymbolCount.Value;
                                }
                                break;


                            case DynamicMode.Constant:
                                break;

                            case DynamicMode.Range:
                                break;

                            case DynamicMode.List:
                                break;
                        }


                        // Copies IDs in order up to the first null container, and the key symbol
                        // comes from the last non-null one. Example: Symbol1 to Symbol3 are set
                        // and Symbol4 is null. symIDs[0..2] are filled, slots 3 to 7 stay
                        // Guid.Empty, lastCount ends at 2 and symKey comes from Symbol3.
                        if (entryElement.Symbolchange.Symbol1 != null)
                        {
                            SymbolXContainer[] syms = new SymbolXContainer[]
                            {
                                entryElement.Symbolchange.Symbol1,
                                entryElement.Symbolchange.Symbol2,
                                entryElement.Symbolchange.Symbol3,
                                entryElement.Symbolchange.Symbol4,
                                entryElement.Symbolchange.Symbol5,
                                entryElement.Symbolchange.Symbol6,
                                entryElement.Symbolchange.Symbol7,
                                entryElement.Symbolchange.Symbol8
                            };
                            int lastCount = 0;

                            for(int count = 0; count < syms.Length; count++)
                            {
                                if (syms[count] == null)
                                    break;
                                symIDs[count] = syms[count].Symbol.ID;
                                lastCount = count;
                            }

                            symKey = (PictureDesign.BusinessObjects.Symbol.ISymbol)(syms[lastCount].Symbol.RealObject);
                        }
                        else if (entryElement.Symbolchange.SymbolList.Value.GetElementCount() > 0)
                        {
                            // List path, used only when Symbol1 is null. IDs follow list order and
                            // replace the eight-slot array, and the key symbol is StartSymbol
                            // rather than a list entry. A list element whose real object is not an
                            // ISymbol gives null and makes symbol.ID throw.
                            PictureDesign.BusinessObjects.Symbol.ISymbol symbol = null;
                            List<Guid> symbol_ids = new List<Guid>();

                            for (int count = 0, maxCount = entryElement.Symbolchange.SymbolList.Value.GetElementCount(); count < maxCount; count++)
                            {
                                symbol = entryElement.Symbolchange.SymbolList.Value.GetElementAt(count).RealObject as PictureDesign.BusinessObjects.Symbol.ISymbol;
                                symbol_ids.Add(symbol.ID);
                            }
                            symIDs = symbol_ids.ToArray();

                            symKey = (entryElement.Symbolchange.StartSymbol.RealObject) as PictureDesign.BusinessObjects.Symbol.ISymbol;
                        }
                        else
                        {
                            // With neither source, symIDs stays eight empty Guids and First keeps
                            // its default.
                            symKey = null;
                        }

                        dynSym.SymbolID = symIDs;

                        symMan = GetSymbolManagerForProject();
                        if (symKey != null)
                        {
                            // Default symbols are found through GetDefSymbol and all others
                            // through GetItem, both in the manager chosen for this project.
                            symManSym = symKey.IsDefault ? symMan.GetDefSymbol(symKey.ID) : symMan.GetItem(symKey.ID);
                            dynSym.First = symManSym;
                        }

                        item = dynSym;

                        TypePersist.setSymbolData((DynamicSymbol)item, (PictureDesign.BusinessObjects.Interfaces.ISymbol)realElement, symMan);

                        #endregion Dynamic Symbol

                        break;
                    }
                // Both types give a DynamicText. DisplayText is read as an ITagStringDisplay and
                // DisplayPTText as an IConstStringDisplay.
                case eTypes.DisplayText:
                case eTypes.DisplayPTText:
                    {
                        item = DynamicText.CreateNew(realElement.Name, realElement.ID, data.Origin);

                        if (realElement.EnumType == eTypes.DisplayText)
                        {
                            TypePersist.setTextData((DynamicText)item, (ITagStringDisplay)realElement);
                        }
                        else
                        {
                            TypePersist.setTextData((DynamicText)item, (IConstStringDisplay)realElement);
                        }

                        break;
                    }
                case eTypes.DisplayLED:
                case eTypes.DisplayDigital:
                    {
                        item = DynamicDigit.CreateNew(realElement.Name, realElement.ID, data.Origin);
                        if (realElement.EnumType == eTypes.DisplayLED)
                        {
                            TypePersist.setBoolData((DynamicDigit)item, (ITagBoolDisplay)realElement);
                        }
                        else if (realElement.EnumType == eTypes.DisplayDigital)
                        {
                            TypePersist.setNumericData((DynamicDigit)item, (ITagNumericDisplay)realElement);
                        }
                        else
                        {
                            TypePersist.setLabelData((DynamicLabel)item, (ITagLabelDisplay)realElement);
                        }
                        break;
                    }
                case eTypes.DisplayLabel:
                    {
                        item = DynamicLabel.CreateNew(realElement.Name, realElement.ID, data.Origin);
                        TypePersist.setLabelData((DynamicLabel)item, (ITagLabelDisplay)realElement);
                        break;
                    }
                case eTypes.Bar:
                    {
                        // The bar's size is copied from the IBar after setBarData runs.
                        item = DynamicBar.CreateNew(realElement.Name, realElement.ID, data.Origin);

                        TypePersist.setBarData((DynamicBar)item, (IBar)realElement);

                        ((DynamicBar)item).ItemSize = ((IBar)realElement).Size;
                        break;
                    }
                case eTypes.DisplayImage:
                    {
                        item = DynamicImage.CreateNew(realElement.Name, realElement.ID, data.Origin);
                        TypePersist.setImageViewData((DynamicImage)item, (IImageView)realElement);
                        break;
                    }
                case eTypes.SlideIn:
                    {
                        // The shown symbol is the slide symbol's StartSymbol. Its real object must
                        // be an ISymbol, or reading IsDefault throws.
                        symMan = GetSymbolManagerForProject();

                        symboldefault = (((ISlideIn)realElement).SlideSymbol.StartSymbol.RealObject as PictureDesign.BusinessObjects.Symbol.ISymbol);
                        symManSym = symboldefault.IsDefault ? symMan.GetDefSymbol(symboldefault.ID) : symMan.GetItem(symboldefault.ID);


                        item = DynamicSlideIn.CreateNew(realElement.Name, realElement.ID, data.Origin, symManSym);
                        TypePersist.setSlideInData((DynamicSlideIn)item, (ISlideIn)realElement, symMan);
                        break;
                    }

                default:
                    throw new Common.BusinessObjects.Exceptions.GALVONIXException("Unknown picture element type! " + realElement.EnumType.ToString());
            }

            // Applied to every case that reaches here, since the default case throws before this
            // point.
            item.Rotation = data.Rotation;
            item.ScalingX = data.Scaling.X;
            item.ScalingY = data.Scaling.Y;
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            item.TypeID = realElement.Type.ID;

            return item;
        }

        /// <summary>
        /// Builds the designer item for one control element. Checkbox, radio button, combo box and
        /// slide switch get a caption graphic, which is a StaticText with a new Guid holding one
        /// CtrlTextItem. By default the caption uses Arial 16 regular and a default brush. The
        /// table, list, text, trend, alarm and info controls are built by PictureManager from the
        /// entry, so the caption built here is not used for them.
        /// </summary>
        private DynamicGraphic CreateControlElement(InstEntry key2, ref ItemGeometryData data)
        {
            IPictureElement realElement = key2.ReferenceElement;
            DynamicGraphic item = null;

            StaticText ctrlText = StaticText.CreateNew(realElement.Name, Guid.NewGuid(), data.Origin);
            VisuSymbolEx vSym = new VisuSymbolEx();
            SolidFontAttribute fontAttr = new SolidFontAttribute(new Font("Arial", 16, FontStyle.Regular));
            BrushAttribute brAttr = new BrushAttribute();

            GDIPTextItem textItem;
            TextItem.BusinessObjects.TextItem cName;
            IComboBox cBox;

            switch (realElement.EnumType)
            {
                case eTypes.CheckBox:
                    ICheckBox cB = (ICheckBox)realElement;

                    textItem = new CtrlTextItem(fontAttr, brAttr, StringAlignment.Near, StringAlignment.Near, false);
                    // The caption text comes from the display value's real object. If that object
                    // is not a TextItem, cName is null and the next line throws.
                    cName = cB.Object.DisplayValue.Value.RealObject as TextItem.BusinessObjects.TextItem;
                    textItem.Text = cName.TextValue;

                    vSym.Add(textItem);
                    ctrlText.Graphic = vSym;

                    item = GALVONIX.DesignerModel.DynControl.DynamicCheckBox.CreateNew(realElement.Name, realElement.ID, data.Origin, ctrlText);
                    TypePersist.setCheckBoxData((DynamicCheckBox)item, (ICheckBox)realElement);

                    break;
                case eTypes.RadioButton:
                    {
                        IRadioButton radioButton = (IRadioButton)realElement;

                        // Unlike the other controls, the radio button's caption uses the element's
                        // own font and font color.
                        fontAttr = new SolidFontAttribute(((PictureDesign.BusinessObjects.Attribute.Property.Common.GenericProperty<Font>)radioButton.Object.Font).Value);
                        brAttr = new BrushAttribute(radioButton.Object.FontColor.ColorValue.Color);

                        textItem = new CtrlTextItem(fontAttr, brAttr, StringAlignment.Near, StringAlignment.Near, false);

                        vSym.Add(textItem);
                        ctrlText.Graphic = vSym;

                        item = GALVONIX.DesignerModel.DynControl.DynamicRadioButton.CreateNew(realElement.Name, realElement.ID, data.Origin, ctrlText);
                        TypePersist.setRadioButtonData((DynamicRadioButton)item, (IRadioButton)realElement);
                        break;
                    }
                case eTypes.ComboBox:
                    cBox = (IComboBox)realElement;

                    // The horizontal alignment is the combo box's Alignment value cast to
                    // StringAlignment, and the text is its display value.
                    textItem = new CtrlTextItem(fontAttr, brAttr, (StringAlignment)cBox.Object.Alignment.Value, StringAlignment.Near, false);
                    textItem.Text = cBox.Object.DisplayValue;

                    vSym.Add(textItem);
                    ctrlText.Graphic = vSym;

                    item = GALVONIX.DesignerModel.DynControl.DynamicComboBox.CreateNew(realElement.Name, realElement.ID, data.Origin, ctrlText);
                    TypePersist.setComboBoxData((DynamicComboBox)item, (IComboBox)realElement);
                    break;
                case eTypes.TabControl:
                case eTypes.TextBox:
                case eTypes.ListBox:
                case eTypes.TrendDisplay:
                case eTypes.AlarmTableDisplay:
                case eTypes.Alarm:
                    item = PictureManager.Instance.CreateControlItem(key2);
                    break;
                case eTypes.SlideSwitch:
                    ISlideSwitch eSld = (ISlideSwitch)realElement;

                    // The slide switch gets an empty caption with the default font.
                    textItem = new CtrlTextItem(fontAttr, brAttr, StringAlignment.Near, StringAlignment.Near, false);
                    textItem.Text = string.Empty;

                    vSym.Add(textItem);
                    ctrlText.Graphic = vSym;

                    item = SlideSwitch.CreateNew(realElement.Name, realElement.ID, data.Origin, ctrlText);
                    TypePersist.setSlideSwitchData((SlideSwitch)item, eSld);
                    break;
                case eTypes.GALVONIXInfo:
                    item = PictureManager.Instance.CreateControlItem(key2);
                    break;
                default:
                    throw new Common.BusinessObjects.Exceptions.GALVONIXException("Unknown control picture element type! " + realElement.EnumType.ToString());
            }
            // Rotation, scaling, layer and type ID are set the same way as in
            // CreateDynamicElement.
            item.Rotation = data.Rotation;
            item.ScalingX = data.Scaling.X;
            item.ScalingY = data.Scaling.Y;
            item.Layer = DesignerModel.Layer.Instance.StaticLayerIndex;
            item.TypeID = realElement.Type.ID;
            return item;

        }

        /// <summary>
        /// Writes the container's symbol ID into id only when the container is not null. Otherwise
        /// id keeps the caller's value.
        /// </summary>
        private void SetSymbolID(SymbolXContainer Symbol, ref Guid id)
        {
            if (Symbol != null)
                id = Symbol.Symbol.ID;
        }

        /// <summary>
        /// item must be a GroupSet, since it is cast through DynamicGraphic to GroupSet. The
        /// returned set is the new one built by the private addNewGroup, after PersistUtilities
        /// checks its connector and entries.
        /// </summary>
        public PictureItem AddItem(IPictureView pictureView, DesignerModel.Picture picture, PictureItem item, ref EntryBase entry, List<PictureItem> added)
        {
            GroupSet groupSet;
            DynamicGraphic forCheck = (DynamicGraphic)item;

            #region Set Attribute Values         
            groupSet = this.addNewGroup(pictureView, picture, (GroupSet)forCheck, ref entry, added);
            #endregion Set Attribute Values

            PersistUtilities.checkConnector(groupSet);
            PersistUtilities.checkEntries(groupSet);

            return groupSet;
        }

        /// <summary>
        /// Looks in the structure instance of Item's parent for the element position whose ID
        /// equals Item.ID, skipping null elements. It removes that element, then deletes its static
        /// symbol from SymbolManager or its dynamic type from DynamicTypeManager. It returns Item
        /// on the first match and null when nothing matches.
        /// </summary>
        public PictureItem DeleteItem(IPictureView PictureView, DesignerModel.Picture Picture, PictureItem Item)
        {
            IStructureCreator creator = GetCreatorByPortal();
            var structInst = creator.GetStructureInstance(Item.CollectionItemParent.ID);

            int count = 0;
            int maxCount;

            for (maxCount = structInst.Elements.Count, count = 0; count < maxCount; count++)
            {
                IPictureElement element = creator.GetElementFromInstance(structInst.ID, count);
                if ((element == null) || (element.ID != Item.ID))
                {
                    continue;
                }

                Guid symID = Guid.Empty;
                if (!Item.IsDynamic)
                {
                    // For static items the type must be an IStaticSymbol. Its symbol ID is
                    // captured before RemoveElementFromInstance is called.
                    symID = ((IStaticSymbol)element.Type).Symbol.ID;
                }

                creator.RemoveElementFromInstance(structInst.ID, count);
                if (!Item.IsDynamic)
                {
                    SymbolManager.Instance.DeleteItem(symID);
                }
                else
                {
                    DynamicTypeManager.Instance.DeleteItem(element.Type.ID);
                }

                return Item;
            }

            return null;
        }

        /// <summary>
        /// Same search and cleanup as the other DeleteItem overload, except that typeID is passed
        /// on to RemoveElementFromInstance.
        /// </summary>
        public PictureItem DeleteItem(IPictureView PictureView, DesignerModel.Picture Picture, PictureItem Item, Guid typeID)
        {
            IStructureCreator creator = GetCreatorByPortal();
            var structInst = creator.GetStructureInstance(Item.CollectionItemParent.ID);

            int count = 0;
            int maxCount;

            for (maxCount = structInst.Elements.Count, count = 0; count < maxCount; count++)
            {
                IPictureElement element = creator.GetElementFromInstance(structInst.ID, count);
                if ((element == null) || (element.ID != Item.ID))
                {
                    continue;
                }

                Guid symID = Guid.Empty;
                if (!Item.IsDynamic)
                {
                    symID = ((IStaticSymbol)element.Type).Symbol.ID;
                }

                creator.RemoveElementFromInstance(structInst.ID, count, typeID);
                if (!Item.IsDynamic)
                {
                    SymbolManager.Instance.DeleteItem(symID);
                }
                else
                {
                    DynamicTypeManager.Instance.DeleteItem(element.Type.ID);
                }

                return Item;
            }

            return null;
        }

        /// <summary>
        /// Builds a designer item for each ID whose element has a non-empty entry and is found in
        /// its parent structure instance. It adds the items to items and removes each used ID from
        /// the caller's itemids list. IDs with no element, an empty entry or no instance entry stay
        /// in the list and are stepped past. The loop returns as soon as the list is empty.
        /// </summary>
        public void CreateAndAddItems(List<Guid> itemids, List<PictureItem> items)
        {
            IStructureCreator creator;
            Guid structInstID;

            // One geometry object is reused for every item. GetElementInstanceData refills it by
            // ref before each build.
            ItemGeometryData data = new ItemGeometryData();

            for (int count = 0; count < itemids.Count; count++)
            {
                IPictureElement gInst = _ItemPortal.Get(itemids[count]);

                if (gInst != null)
                {
                    EntryBase entry = gInst.Entry;
                    if ((gInst != null) && (entry != null) && (!entry.IsEmpty))
                    {
                        // The entry's parent is taken as the structure instance that holds this
                        // element.
                        structInstID = entry.ParentBO.ID;
                        creator = GetCreatorByPortal();

                        InstEntry instEntry = null;
                        int index = (creator).GetElementIndex(structInstID, gInst.ID);
                        instEntry = creator.GetElementEntryFromInstance(structInstID, index);

                        if (instEntry != null)
                        {
                            creator.GetElementInstanceData(structInstID, index, ref data);

                            // Unlike setGroupElementsData, the control or dynamic choice here
                            // comes from the type portal's IsControlGroup, with every remaining
                            // type treated as dynamic.
                            if (gInst.EnumType == eTypes.StaticPicture)
                            {
                                items.Add(CreateStaticElement(instEntry, ref data));
                            }
                            else if(_ItemTypePortal.IsControlGroup(gInst.EnumType))
                            {
                                items.Add(CreateControlElement(instEntry,ref data));
                            }
                            else
                            {
                                items.Add(CreateDynamicElement(instEntry, ref data));
                            }
                            // Removing from the list being indexed shifts later ids down, so the
                            // counter steps back to visit the id that moved into this slot.
                            itemids.Remove(gInst.ID);
                            count--;
                        }

                        if (itemids.Count == 0)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the group's children by position against the structure instance that has the
        /// group's own ID. A child without a connector takes the structure element's ID, is
        /// connected to its entry and gets the group as parent. A child that is a collection backed
        /// by a Group element is handled recursively, so nested groups are reconnected at every
        /// depth.
        /// </summary>
        public void UpdateConnector(PictureItem item)
        {
            IPictureElement bStruct = _ItemPortal.Get(item.ID);
            GroupSet groupSet = (GroupSet)item;
            IStructureCreator creator = GetCreatorByPortal();
            PictureItem[] oldElements = groupSet.Elements;

            for (int count = 0; count < oldElements.Length; count++)
            {
                IPictureElement childStruct = creator.GetElementFromInstance(item.ID, count);

                if (groupSet.Elements[count].Connector == null)
                {
                    groupSet.Elements[count].ID = childStruct.ID;
                    PersistUtilities.AddConnector(childStruct.Entry, groupSet.Elements[count]);
                    groupSet.Elements[count].CollectionItemParent = (PictureItem)groupSet;
                }
                if (oldElements[count].IsCollection && childStruct.EnumType == eTypes.Group)
                {
                    this.UpdateConnector(groupSet.Elements[count]);
                }

            }
            PersistUtilities.checkConnector(groupSet);
        }

        /// <summary>
        /// After this, the private addNewGroup copies no names or instance values, because its
        /// Count guard fails for every position.
        /// </summary>
        public void ResetAfterMakeNewGroup()
        {
            _ElementsInstForGroup.Clear();
        }

        #region AO free Functions

        #region Static symbol AO handling

        /// <summary>
        /// A type is returned as it is, and an instance is mapped to its Type.
        /// </summary>
        private IStaticSymbol GetStaticSymbolType(IStaticSymbol staticSymbol)
        {
            if (staticSymbol.IsType)
                return staticSymbol;

            return (IStaticSymbol)staticSymbol.Type;
        }

        /// <summary>
        /// A type never counts as the same AO. For an instance, the parent of its entry is taken as
        /// its group. The result is true when that group is aoInstance itself or shares
        /// aoInstance's type.
        /// </summary>
        private bool IsSameAO(IStaticSymbol staticSymbol, IPictureElement aoInstance)
        {
            if (staticSymbol.IsType)
                return false;

            IPictureElement aoStatic = (IPictureElement)staticSymbol.Entry.ParentBO;
            return (aoInstance == aoStatic || aoInstance.Type == aoStatic.Type);
        }

        #endregion

        /// <summary>
        /// For each new item, finds the type to add to the group's structure type. A static item
        /// uses a static symbol type chosen by the cases below, and a dynamic item uses the type
        /// named by its TypeID. It adds a type element at the item's offset from the group origin
        /// and takes the ID of the matching instance element. Then it puts the item's absolute
        /// origin back on the group's child.
        /// </summary>
        internal void AddNewElementToAO(PictureItem currentHitAO, PictureItem[] Items)
        {
            IStructureCreator creator = GetCreatorByPortal();
            StaticSymbol symObj;
            Point absItemOrigin;
            PictureDesign.BusinessObjects.Interfaces.IPictureElement aoInst;
            GroupSet grSet;

            for (int pos = 0; pos < Items.Length; pos++)
            {
                PictureItem newElement = Items[pos];
                absItemOrigin = newElement.Origin;
                grSet = (GroupSet)currentHitAO;
                PictureDesign.BusinessObjects.Interfaces.IPictureElement aoType = null;
                IStaticSymbol symType = null;
                StaticSymbol symTypeObj = null;

                aoInst = _ItemPortal.Get(grSet.ID);

                if (!newElement.IsDynamic)
                {
                    symObj = newElement as StaticSymbol;
                    IStaticSymbol cloneBO = newElement.CloneBO as IStaticSymbol;

                    // no clone BO, first time, find the original type or use the result of a copy/paste operation
                    if ((cloneBO == null) || (GetStaticSymbolType(cloneBO).AOCloneParentID == Guid.Empty))
                    {
                        symTypeObj = SymbolManager.Instance.GetSymbolFromGraphic(symObj.Graphic.ID);
                    }
                    // cloneBO is not a clone from the same aoSubelements or from a copy/paste operation or just a new item (ClonBO was registred as a clone of the instance earlier)
                    else if (!IsSameAO(cloneBO, aoInst))
                    {
                        IStaticSymbol sourceSymbol = (IStaticSymbol)newElement.CloneBO;
                        symTypeObj = SymbolManager.Instance.GetItem(sourceSymbol.Symbol.ID);
                    }
                    // are cloned and belongs to the same aoSubelement
                    else
                    {
                        IStaticSymbol cloneStaticType = GetStaticSymbolType(cloneBO);
                        // The clone's parent type is used when AOCloneParentID is set, and the
                        // clone's own type ID is used otherwise.
                        Guid parentTypeID = (cloneStaticType.AOCloneParentID != Guid.Empty) ? cloneStaticType.AOCloneParentID : cloneStaticType.ID;
                        symType = _ItemTypePortal.Get(parentTypeID) as IStaticSymbol;
                    }
                }
                else
                {
                    aoType = _ItemTypePortal.Get(((DynamicGraphic)newElement).TypeID);
                }

                if (symTypeObj != null)
                {
                    // A static symbol type is found or created under the group's name, and its
                    // symbol is loaded only if SymbolManager does not have it yet.
                    symType = creator.FindOrCreateStaticSymbolType(symTypeObj.ID, grSet.ItemName);
                    if (SymbolManager.Instance.GetItem(symType.Symbol.ID) == null)
                        SymbolManager.Instance.LoadAndAddItem(symType.Symbol.ID);
                }

                // Items for which no type was found are skipped without an error.
                if (aoType != null || symType != null)
                {
                    PictureDesign.BusinessObjects.Interfaces.IPictureElement aoTypeObj = aoInst.Type;

                    ItemGeometryData geometry = new ItemGeometryData();

                    // The element is stored relative to the group. Example: an item at (150,90) in
                    // a group at (100,60) gets the type origin (50,30).
                    int xDelta = newElement.Origin.X - grSet.Origin.X;
                    int yDelta = newElement.Origin.Y - grSet.Origin.Y;
                    geometry.Origin = new Point(xDelta, yDelta);

                    InstEntry instEntry = null;
                    TypeEntry typeEntry = null;
                    int tempAddIndex = -1;
                    Guid objID;
                    if (!newElement.IsDynamic)
                    {
                        objID = symType.ID;
                    }
                    else
                    {
                        objID = aoType.ID;
                    }
                    // The index returned here is also used to read the instance entry. The code
                    // therefore relies on the instance's element list keeping the same positions
                    // as the type's.
                    tempAddIndex = (creator).AddTypeElement(aoTypeObj.ID, objID, geometry);

                    typeEntry = (creator).GetElementEntryFromType(aoTypeObj.ID, tempAddIndex);
                    instEntry = (creator).GetElementEntryFromInstance(aoInst.ID, tempAddIndex);

                    if (newElement.IsDynamic && typeEntry != null)
                    {
                        // New dynamic types are loaded straight into DynamicTypeManager so that
                        // the group can find them.
                        DynamicTypeManager.Instance.DirectLoadAndAddItem(typeEntry.ReferencedElement.ID);
                    }

                    if (instEntry != null)
                    {
                        newElement.ID = instEntry.ReferencedElement.ID;
                        newElement.CollectionItemParent = currentHitAO;

                        // The group must already contain a child with the new ID, or GetItem
                        // returns null and this throws. The absolute origin saved before any
                        // changes is written back onto that child.
                        grSet.GetItem(newElement.ID).Origin = absItemOrigin;
                    }
                }
            }
            // Called once after all items are added, as the public addNewGroup also does.
            creator.ResetSymbolList();
        }

        #endregion
    }
}
