/*
 * Imports a symbol or a dynamic type from the library project into the current project and returns
 * a fresh copy of it for the caller to place. The constructor points the source stores at the
 * library and the destination stores at the designer's own managers. Each import looks up the
 * library business object and builds a mapping between library and project data. It lets the merge
 * dialog run when one is needed, then copies the data inside an undo group whose notify command
 * refreshes the managers. Finally it loads the imported item into the destination manager, clones
 * it and gives the clone the source item's graphic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using GALVONIX.Designer.Common;
using GALVONIX.Designer.Common.Library;
using GALVONIX.Library.LogicLayer;
using GALVONIX.Library.UILogicLayer.Config;
using GALVONIX.Library.UILogicLayer.Dialogs;
using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.Ressources;
using GALVONIX.Controls.Dialogs.Selection;

namespace GALVONIX.DesignerControler.Library
{
    public class LibraryExchange
    {
        #region PRIVATE TYPE
        /// <summary>
        /// Bundles the five resource stores so that one whole set can be swapped at a time; _Source
        /// and _Destination each hold one set.
        /// </summary>
        private struct DataAccess
        {
            public ImageCache Images;
            public ColorPalette Colors;
            public ColorGradient Gradients;
            public SymbolManager Symbols;
            public DynamicTypeManager Types;
        }

        public enum ImportFlow
        {
            /// <summary>
            /// The object will be override regardless.
            /// </summary>
            Overwrite,
            /// <summary>
            /// The will be renamed automaticly if it already exist.
            /// </summary>
            Rename,
            /// <summary>
            /// As this : The object will be duplicate.
            /// </summary>
            Add,
            Query
        }
        #endregion

        #region PRIVATE DATA
        /// <summary>
        /// Library-side stores, filled by ToImport from LibraryManager.
        /// </summary>
        private DataAccess _Source;
        /// <summary>
        /// Project-side stores, filled by ToImport from the designer's singleton managers.
        /// </summary>
        private DataAccess _Destination;
        #endregion

        #region PUBLIC METHOD

        public LibraryExchange()
        {
            // A new instance is always set up for the library-to-project direction.
            ToImport();
        }

        #region Current Access
        /// <summary>
        /// Calling this again resets both store sets to the current LibraryManager stores and
        /// designer singletons.
        /// </summary>
        public void ToImport()
        {
            _Source.Colors = LibraryManager.Instance.Colors;
            _Source.Images = LibraryManager.Instance.Images;
            _Source.Gradients = LibraryManager.Instance.Gradients;
            _Source.Symbols = LibraryManager.Instance.Symbols;
            _Source.Types = LibraryManager.Instance.Types;

            _Destination.Colors = ColorPalette.Instance;
            _Destination.Gradients = ColorGradient.Instance;
            _Destination.Images = ImageCache.Inst;
            _Destination.Symbols = SymbolManager.Instance;
            _Destination.Types = DynamicTypeManager.Instance;
        }
        #endregion

        #region Common Method

        /// <summary>
        /// The engine is switched to the source colors, images and gradients only while the graphic
        /// is assigned. Anything the engine resolves during that assignment therefore uses the
        /// library resources, and the previous engine state is put back afterwards.
        /// </summary>
        private void createNewGraphicsFromLibrary(PictureItem SrcSymbol, PictureItem DstSymbol)
        {
            // The saved state is restored at the end; with no try/finally, an exception from the
            // assignment would leave the source state active.
            Engine.EngineState oldState = Engine.SaveEngineState();

            Engine.SetEngineState(_Source.Colors, _Source.Images, _Source.Gradients);
            //We do not copy it.
            DstSymbol.Graphic = SrcSymbol.Graphic;
            Engine.RestoreEngineState(oldState);
        }

        #endregion

        #region Symbol

        /// <summary>
        /// Returns true only when the library object is found, the merge is not cancelled and
        /// CreateNewGraphic succeeds; in every other case DstSymbol stays null. The progress bar is
        /// started with 5 steps, which are then advanced at each stage below.
        /// </summary>
        public bool ImportSymbolFromSource(StaticSymbol SrcSymbol, out StaticSymbol DstSymbol, ImportFlow Query)
        {
            IComponent component = Designer.Common.Library.LibraryManager.Instance.Component;
            component.StatusLineMgr.ProgressBar.StartProgress(5);
            bool created = false;

            // The config comes from the project's working directory and the library settings path;
            // it supplies the reference options for PrepareLibraryCopy and the settings for the
            // merge dialog.
            LibraryConfigData config = LibraryConfigData.GetConfig(component.PrjData.WorkingDirectory.FullName, Designer.Common.Library.LibraryManager.Instance.SettingsPath);

            DstSymbol = null;

            // The symbol is found in the library's symbol portal through the BOID of its
            // connector; when nothing is found, the method skips to the cleanup and returns false.
            PropertyOwnerBase sourceObj = (PropertyOwnerBase)Designer.Common.Library.LibraryManager.Instance.LibData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal>().GetIStateBase(SrcSymbol.Connector.BOID);

            component.StatusLineMgr.ProgressBar.Progress++;

            List<PropertyOwnerBase> originalList = new List<PropertyOwnerBase>();
            List<PropertyOwnerBase> importedList = new List<PropertyOwnerBase>();

            if (sourceObj != null)
            {
                // The command's constructor makes itself the target of Notify. Notify is added to
                // the undo group before the copy, which is how the group reaches the command's
                // refresh on undo.
                NotifyCommand Notify = new NotifyCommand();
                LibraryCommand.SymbolImportCommand Command = new LibraryCommand.SymbolImportCommand(Notify);

                // The group is opened before the merge dialog, so a cancelled merge still records
                // Notify and executes Command before AddEnd closes the group.
                UndoRedo.Instance.AddBegin();
                UndoRedo.Instance.AddCommand(Notify);

                originalList.Add(sourceObj);
                Cursor.Current = Cursors.WaitCursor;

                IProjectData prjData = Designer.Common.Library.LibraryManager.Instance.PrjData;
                IProjectData libData = Designer.Common.Library.LibraryManager.Instance.LibData;

                LibraryLogicLayer library = new LibraryLogicLayer();

                component.StatusLineMgr.Message.SetMessage(Texte.Library_Status_Init);
                component.StatusLineMgr.ProgressBar.Progress++;

                // Maps library objects to project objects; PrepareLibraryCopy then fills it for
                // the single original object, using the picture and tag reference options from
                // config.
                MappingDescription mappingDescription = library.CreateMappingDescription(libData, prjData);

                component.StatusLineMgr.Message.SetMessage(Texte.Library_Status_Prepare);
                component.StatusLineMgr.ProgressBar.Progress++;

                library.PrepareLibraryCopy(originalList, mappingDescription, config.AllPictureReferences, config.AllTagReferences);

                component.StatusLineMgr.ProgressBar.Progress++;
                component.StatusLineMgr.ProgressBar.FinishProgress();
                component.StatusLineMgr.Message.SetMessage("");

                Cursor.Current = Cursors.Default;

                List<Mapping> allMappings = mappingDescription.GetMappings();

                // NeedShowDialog tells whether the user has to decide on mappings; when it is
                // false, the copy runs straight away with the prepared mappings.
                LibraryMergeDialogWrapper dialog = new LibraryMergeDialogWrapper(true, allMappings, mappingDescription.GetMappingsBOIDList(), config);
                bool mergeCancel = false;
                if (dialog.NeedShowDialog)
                {
                    ISelectionDialog selectionDialog = dialog as ISelectionDialog;
                    selectionDialog.Init(prjData);
                    // Only OK starts the copy; any other result sets mergeCancel, so nothing is
                    // copied and no graphic is created.
                    if (DialogResult.OK == selectionDialog.ShowDialog())
                    {
                        importedList = DoLibImport(library, mappingDescription, config, allMappings, component);
                    }
                    else
                    {
                        mergeCancel = true;
                    }
                }
                else
                {
                    importedList = DoLibImport(library, mappingDescription, config, allMappings, component);
                }

                // Executed after the copy, so the symbol refresh in DoExecute runs once the
                // imported objects exist.
                UndoRedo.ExecuteCommand(Command);

                UndoRedo.Instance.AddEnd();

                // Create the newgraphic.
                if (!mergeCancel)
                {
                    created = CreateNewGraphic(importedList, mappingDescription, sourceObj, out DstSymbol);
                }
            }

            // Runs on every path through this method, including a missing source object or a
            // cancelled merge.
            component.StatusLineMgr.ProgressBar.FinishProgress();
            component.StatusLineMgr.Message.SetMessage("");
            Cursor.Current = Cursors.Default;
            return created;
        }

        /// <summary>
        /// Create a copy of new graphic
        /// </summary>
        private bool CreateNewGraphic(List<PropertyOwnerBase> newItems, MappingDescription mappingDescription, PropertyOwnerBase bo, out StaticSymbol DstSymbol)
        {
            bool created = false;
            bool AlreadyCreate = false;
            Guid TaggedSymbol = Guid.Empty;
            // Scans backwards, so the last ISymbol in the imported list is chosen. For example,
            // the list [picture, symbolA, typeX, symbolB] yields symbolB.
            for (int i = newItems.Count - 1; i >= 0; i--)
            {
                if (newItems[i] is ISymbol)
                {
                    TaggedSymbol = (newItems[i] as ISymbol).ID;
                    AlreadyCreate = true;
                    break;
                }
            }

            // The imported symbol is loaded into the destination manager only if it is not already
            // there; a failed load gives false with a null DstSymbol.
            if (AlreadyCreate)
            {
                created = true;
                if (_Destination.Symbols.GetItem(TaggedSymbol) == null)
                {
                    created = _Destination.Symbols.DirectLoadAndAddItem(TaggedSymbol);
                }
                if (!created)
                {
                    DstSymbol = null;
                    return false;
                }
                // The caller gets a clone, not the manager's own instance, and its graphic is then
                // set from the loaded symbol under the library engine state.
                StaticSymbol SrcSymbol = _Destination.Symbols.GetItem(TaggedSymbol);
                DstSymbol = SrcSymbol.Clone() as StaticSymbol;
                createNewGraphicsFromLibrary(SrcSymbol, DstSymbol);
            }
            else
            {
                // When the copy produced no symbol, the mapping's target for the library object
                // names the project symbol to clone; if that symbol is not in the destination
                // manager, GetItem returns null and Clone throws.
                Mapping map = mappingDescription.GetMapping(bo);
                StaticSymbol SrcSymbol = _Destination.Symbols.GetItem(map.TargetBO.ID);
                DstSymbol = SrcSymbol.Clone() as StaticSymbol;
                createNewGraphicsFromLibrary(SrcSymbol, DstSymbol);
                created = true;
            }
            return created;
        }
        #endregion

        #region Dynamic Type

        /// <summary>
        /// Follows the same steps as the symbol import, with three differences. The undo group is
        /// opened only after the merge is confirmed. The kind of command depends on whether a
        /// picture is imported. Dynamic types based on pictures or bound polylines also load the
        /// symbols they bring along.
        /// </summary>
        public bool ImportDynamicTypeFromSource(DynamicGraphic SrcDynamic, out DynamicGraphic DstDynamic, ImportFlow Query)
        {
            IComponent component = Designer.Common.Library.LibraryManager.Instance.Component;
            component.StatusLineMgr.ProgressBar.StartProgress(5);
            bool created = false;

            LibraryConfigData config = LibraryConfigData.GetConfig(component.PrjData.WorkingDirectory.FullName, Designer.Common.Library.LibraryManager.Instance.SettingsPath);

            DstDynamic = null;

            NotifyCommand Notify = new NotifyCommand();
            DesignerCommand Command = null;

            // Port looks in the library data to find the source object, while SymPort looks in the
            // project data; SymPort is used later to tell which imported objects are symbols.
            GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal Port = Designer.Common.Library.LibraryManager.Instance.LibData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal>();

            GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal SymPort = Designer.Common.Library.LibraryManager.Instance.PrjData.PortalReg.GetPortal<GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal>();
            PropertyOwnerBase sourceObj = (PropertyOwnerBase)Port.GetIStateBase(SrcDynamic.Connector.BOID);

            component.StatusLineMgr.ProgressBar.Progress++;

            List<PropertyOwnerBase> originalList = new List<PropertyOwnerBase>();
            List<PropertyOwnerBase> importedList = new List<PropertyOwnerBase>();

            // Without a library object the method goes straight to the cleanup and returns false
            // with a null DstDynamic.
            if (sourceObj != null)
            {
                originalList.Add(sourceObj);
                Cursor.Current = Cursors.WaitCursor;

                IProjectData prjData = Designer.Common.Library.LibraryManager.Instance.PrjData;
                IProjectData libData = Designer.Common.Library.LibraryManager.Instance.LibData;

                LibraryLogicLayer library = new LibraryLogicLayer();

                component.StatusLineMgr.Message.SetMessage(Texte.Library_Status_Init);
                component.StatusLineMgr.ProgressBar.Progress++;

                MappingDescription mappingDescription = library.CreateMappingDescription(libData, prjData);

                component.StatusLineMgr.Message.SetMessage(Texte.Library_Status_Prepare);
                component.StatusLineMgr.ProgressBar.Progress++;

                library.PrepareLibraryCopy(originalList, mappingDescription, config.AllPictureReferences, config.AllTagReferences);

                component.StatusLineMgr.ProgressBar.Progress++;
                component.StatusLineMgr.ProgressBar.FinishProgress();
                component.StatusLineMgr.Message.SetMessage("");

                List<Mapping> allMappings = mappingDescription.GetMappings();

                LibraryMergeDialogWrapper dialog = new LibraryMergeDialogWrapper(true, allMappings, mappingDescription.GetMappingsBOIDList(), config);
                bool mergeCancel = false;
                // There is no else branch: when the dialog is not needed, mergeCancel stays false
                // and the import goes ahead.
                if (dialog.NeedShowDialog)
                {
                    ISelectionDialog selectionDialog = dialog as ISelectionDialog;
                    selectionDialog.Init(prjData);
                    if (DialogResult.OK != selectionDialog.ShowDialog())
                    {
                        mergeCancel = true;
                    }
                }

                if (!mergeCancel)
                {
                    // A picture command is chosen when a picture view is overwritten or reused,
                    // because pictures then need updating too; otherwise the dynamic item command
                    // is used.
                    if (ImportNewPicture(mappingDescription.GetMappings()))
                    {
                        Command = new LibraryCommand.PictureImportCommand(Notify);
                    }
                    else
                    {
                        Command = new LibraryCommand.DynamicItemImportCommand(Notify);
                    }
                    // Opened only here, so a cancelled merge leaves nothing in the undo history.
                    UndoRedo.Instance.AddBegin();
                    UndoRedo.Instance.AddCommand(Notify);
                    importedList = DoLibImport(library, mappingDescription, config, allMappings, component);
                    UndoRedo.ExecuteCommand(Command);
                    UndoRedo.Instance.AddEnd();
                    bool AlreadyCreate = false;
                    Guid TaggedType = Guid.Empty;
                    // Backward scan: the last IPictureElement in the imported list is the type
                    // that gets placed.
                    for (int i = importedList.Count - 1; i >= 0; i--)
                    {
                        if (importedList[i] is IPictureElement)
                        {
                            TaggedType = (importedList[i] as IPictureElement).ID;
                            AlreadyCreate = true;
                            break;
                        }
                    }
                    if (AlreadyCreate)
                    {
                        // This dynamic item contains symbols :

                        // SHARED BLINKING PICTURE
                        // DYNAMIC PICTURE
                        // VARIABLEBOUNDPOLYLINE
                        // PARAMETERBOUNDPOLYLINE
                        if ((SrcDynamic.DynType == DynamicGraphic.DynamicType.Picture)
                            || (SrcDynamic.DynType == DynamicGraphic.DynamicType.BoundPolyline)
                            || (SrcDynamic.DynType == DynamicGraphic.DynamicType.SharedBlinkingPicture))
                        {
                            // Every imported object that the project symbol portal knows is loaded
                            // into the symbol manager if it is missing. The results of these loads
                            // are overwritten at the next step, so a failed symbol load does not
                            // change the return value.
                            for (int i = 0; i < importedList.Count; i++)
                            {
                                if (SymPort.GetIStateBase(importedList[i].ID) != null)
                                {
                                    if (_Destination.Symbols.GetItem(importedList[i].ID) == null)
                                    {
                                        created = _Destination.Symbols.DirectLoadAndAddItem(importedList[i].ID);
                                    }
                                }
                            }
                        }
                        // The result from here on depends only on the dynamic type itself being
                        // present or loaded.
                        created = true;
                        if (_Destination.Types.GetItem(TaggedType) == null)
                        {
                            created = _Destination.Types.DirectLoadAndAddItem(TaggedType);
                        }
                        // This early return repeats the cleanup that the normal path performs at
                        // the end.
                        if (!created)
                        {
                            component.StatusLineMgr.ProgressBar.FinishProgress();
                            component.StatusLineMgr.Message.SetMessage("");
                            Cursor.Current = Cursors.Default;
                            return false;
                        }
                        // As for symbols, the caller gets a clone whose graphic is taken from the
                        // loaded type.
                        DynamicGraphic SrcGraphic = _Destination.Types.GetItem(TaggedType);
                        DstDynamic = SrcGraphic.Clone() as DynamicGraphic;
                        createNewGraphicsFromLibrary(SrcGraphic, DstDynamic);
                    }
                    else
                    {
                        // No picture element was copied, so the mapping target of the library
                        // object names the existing project type to clone.
                        Mapping map = mappingDescription.GetMapping(sourceObj);
                        DynamicGraphic SrcGraphic = _Destination.Types.GetItem(map.TargetBO.ID);
                        DstDynamic = SrcGraphic.Clone() as DynamicGraphic;
                        createNewGraphicsFromLibrary(SrcGraphic, DstDynamic);
                        created = true;
                    }

                    // DstDynamic is null when the clone is not a DynamicGraphic; this return skips
                    // the status and cursor cleanup below.
                    if (DstDynamic == null)
                    {
                        return false;
                    }
                }
            }

            component.StatusLineMgr.ProgressBar.FinishProgress();
            component.StatusLineMgr.Message.SetMessage("");
            Cursor.Current = Cursors.Default;
            return created;
        }

        /// <summary>
        /// Returns true at the first mapping whose source is a picture view with option Overwrite
        /// or Use. For example, a picture view mapped with Overwrite gives true, while one whose
        /// option is neither Overwrite nor Use is ignored.
        /// </summary>
        private bool ImportNewPicture(List<Mapping> allMappings)
        {
            foreach (Mapping map in allMappings)
            {
                if (map.SourceBO is IPictureView)
                {
                    if (map.Option == eMappingOption.Overwrite
                        || map.Option == eMappingOption.Use)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Common Method
        /// <summary>
        /// Restarts the progress bar with the mapping count plus 2 steps, for example 5 steps for 3
        /// mappings. LibraryCopy reports its progress through the status line and returns the
        /// objects it created. An info dialog then lists all mappings and those that were not
        /// imported.
        /// </summary>
        private List<PropertyOwnerBase> DoLibImport(LibraryLogicLayer library, MappingDescription mappingDescription, LibraryConfigData libConfig, List<Mapping> allMappings, IComponent component)
        {
            component.StatusLineMgr.ProgressBar.StartProgress(mappingDescription.GetMappings().Count + 2);
            component.StatusLineMgr.Message.SetMessage(Texte.Library_Status_StartCopy);
            Cursor.Current = Cursors.WaitCursor;

            List<PropertyOwnerBase> Imported = new List<PropertyOwnerBase>();
            Imported = library.LibraryCopy(component.StatusLineMgr, mappingDescription);
            LibraryImportExportInfo dialog = new LibraryImportExportInfo();
            dialog.ShowLibrarayDialog(libConfig, allMappings, mappingDescription.GetNotImportedMappings(), 3);
            return Imported;
        }
        #endregion
        #endregion
    }
}
