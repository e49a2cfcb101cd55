/*
 * Routes changes to project-wide data into the open designer page. It covers grid settings,
 * drawing and rubber-band defaults, languages, text items, color palettes, gradients, style
 * guides, picture types, picture areas, help controls, bitmaps and the picture list, and turns
 * each into refreshes of the page's picture forms and attribute control. The shared Instance holds
 * one list of handlers. SetUp builds one handler per concern, all bound to the same page, and
 * Remove unregisters each one and empties the list so SetUp can run again. Each nested handler
 * subscribes in AddHandler and unsubscribes in RemoveHandler with a delegate that compares equal.
 * Most handlers first update shared managers (SymbolManager, DynamicTypeManager, DynEngine) and
 * then repaint every form in the page's FormList.
 */
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Language;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Controls.Tree;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.DynamicEngine;
using GALVONIX.Library.LogicLayer;
using GALVONIX.Library.UILogicLayer;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using static GALVONIX.DesignerModel.DynamicGraphic;
using GALVONIX.DesignerView.PluginForm;
using GALVONIX.GraphicEngine;
using GALVONIX.Controls.Base;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.SystemControls.BusinessObjects.HelpControl;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Grid;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.Tag.BusinessObjects.Interface;
using static GALVONIX.DynamicEngine.DynEngine;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace GALVONIX.DesignerView.Plugin
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Handler for all property changes which will not changed by pressing the right button
    /// e.g.: new picture list, change symbol entry, type, invaildate picture
    /// </summary>
    public class CentralAttributeHandler
    {
        #region Properties

        /// <summary>
        /// The static instance
        /// </summary>
        public static CentralAttributeHandler Instance { get { return _Instance; } }

        #endregion

        /// <summary>
        /// Handlers created by SetUp, kept so that Remove can reach each one and unregister it; the
        /// list only grows through SetUp and is emptied only by Remove.
        /// </summary>
        List<IBaseHandler> _CentralHandlers = new List<IBaseHandler>();
        /// <summary>
        /// Created once when the type is initialized and exposed through Instance; because the
        /// constructor is public, other instances can still be created beside this one.
        /// </summary>
        static CentralAttributeHandler _Instance = new CentralAttributeHandler();

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CentralAttributeHandler()
        {
        }
        #endregion Constructor
        #region public functions

        /// <summary>
        /// Initialize all listener for attribute changedfunctions.
        /// </summary>
        public void SetUp(DesignerPageBase Page)
        {

            // Twelve handlers are added in this order, and Remove unregisters them in the same
            // order. SetUp only appends, so calling it a second time without Remove in between
            // leaves two handlers of each kind bound to pages.
            _CentralHandlers.Add(new PictureListHandler(Page));
            _CentralHandlers.Add(new GridHandler(Page));
            _CentralHandlers.Add(new DrawingDefaultHandler(Page));
            _CentralHandlers.Add(new LanguageUpdateHandler(Page));
            _CentralHandlers.Add(new TextItemUpdateHandler(Page));
            _CentralHandlers.Add(new ColorPaletteUpdateHandler(Page));
            _CentralHandlers.Add(new GradientUpdateHandler(Page));
            _CentralHandlers.Add(new StyleUpdateHandler(Page));
            _CentralHandlers.Add(new PictureTypeUpdateHandler(Page));
            _CentralHandlers.Add(new PictureAreaUpdateHandler(Page));
            _CentralHandlers.Add(new HelpControlUpdateHandler(Page));
            _CentralHandlers.Add(new BitmapUpdateHandler(Page));
        }

        /// <summary>
        /// Remove all listeners
        /// </summary>
        public void Remove()
        {

            // Each handler detaches its own event subscriptions; the list is cleared only after
            // the loop, because clearing it inside the foreach would invalidate the enumerator.
            foreach (IBaseHandler  items in _CentralHandlers)
            {
                items.RemoveHandler();
            }
            // Emptying the list lets a later SetUp start fresh instead of appending to handlers
            // that are no longer subscribed.
            _CentralHandlers.Clear();

        }


        #endregion

        #region inner classes
        #region Grid


        /// <summary>
        /// Handler for changes of the grid settings
        /// </summary>
        private class GridHandler : BaseHandler
        {

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public GridHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Subscribes to the shared grid settings of DesignState; any grid property change,
            /// whatever its name, leads to the same repaint.
            /// </summary>
            protected override void AddHandler()
            {
                DesignState.Instance.Default.Grid.PropertyChanged += 
                    new PropertyChangedEventHandler(Grid_PropertyChanged);
            }
            /// <summary>
            /// Repaints the picture box of every form on the page and then updates the grid tool
            /// buttons, so the canvas and the toolbar state both follow the new grid settings.
            /// </summary>
            void Grid_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Mono's Refresh invalidates only the form's direct children, so the canvas is refreshed itself.
                foreach (var token in _UsedPage.FormList)
                    token.AssemblyPanel.PictureBox.Refresh();
                
                // Runs after the repaint loop so the grid tool buttons reflect the settings the
                // canvas has just been drawn with.
                DesignerForm.SetGridToolsButtonStates();
            }
            public override void RemoveHandler()
            {
                // A new delegate built from the same instance method compares equal to the one
                // added in AddHandler, so this removal detaches that subscription.
                DesignState.Instance.Default.Grid.PropertyChanged -=
                    new PropertyChangedEventHandler(Grid_PropertyChanged);
            }
        }

        #endregion


        #region PictureList
        /// <summary>
        /// Handler for changes of the picture list
        /// </summary>
        private class PictureListHandler : AttributeHandler
        {
            /// <summary>
            /// Kept here because this handler passes null to its base constructor and needs its own
            /// reference to the page whose tree nodes it edits.
            /// </summary>
            DesignerPageBase _UsedPage;
            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public PictureListHandler(DesignerPageBase Page)
                : base(null)
            {
                // The page must be stored before AddHandler runs, because ListChanged uses
                // _UsedPage as soon as any list event arrives.
                _UsedPage = Page;
                // Registers this handler on the picture collection returned by PictureManager
                // rather than on a single item.
                AddHandler(PictureManager.Instance.GetPictures());
            }

            #endregion // #region Constructor
            /// <summary>
            /// Adding a additional function becaus the value changed with memberwise clone
            /// </summary> 
            protected override void InitializeMap()
            {
                // The ContainsKey check makes InitializeMap safe to call more than once: a second
                // call finds the key and returns instead of adding the same entry twice.
                if (_AfterUpdateSetMap.ContainsKey((int)ePropertyType.VisuItemList))
                    return;
                // Maps the VisuItemList property to ListChanged, so list updates on the pictures
                // are routed to the tree-update method below.
                _AfterUpdateSetMap.Add((int)ePropertyType.VisuItemList, new UpdateSetItem(ListChanged));
            }

            /// <summary>
            /// Update the tree structur for pictures shown in the designer view
            /// </summary> 
            private bool ListChanged(VisuItem Updated, GALVONIX.DesignerModel.ItemEvents.SetAction Action,
                object Item)
            {
                // Normalizes the changed item into a PictureHeader. A full Picture is reduced to
                // its name, number, type, size and ID, a header is used as it is, and any other
                // item type returns false with no tree change.
                PictureHeader Head;
                if (Item is Picture)
                {
                    Picture Pic = (Picture)Item;
                    Head = new PictureHeader(Pic.ItemName, Pic.Number, Pic.PictureType, Pic.Size, Pic.ID);
                }
                else if (Item is PictureHeader)
                    Head = (PictureHeader)Item;
                else return false;

                // Remove deletes the node by header name, Create adds a node keyed by ID with the
                // picture type as an int and its small icon, and Update renames the node found by
                // ID. For example, a Create for a picture with ID G and name "Main" adds node G
                // titled "Main" with that type's icon.
                if (Action == GALVONIX.DesignerModel.ItemEvents.SetAction.Remove)
                    _UsedPage.DeleteNode(Head.Name);
                else if (Action == GALVONIX.DesignerModel.ItemEvents.SetAction.Create)
                    _UsedPage.AddNode(Head.ID, Head.Name, (int)Head.PictureType,
                                GALVONIX.Resources.Res.PictureImageSmall(Head.PictureType));
                else if (Action == GALVONIX.DesignerModel.ItemEvents.SetAction.Update)
                    _UsedPage.UpdateNode(Head.ID, Head.Name);
                // Returns true for every Picture or PictureHeader, even when the action is none of
                // Remove, Create or Update and no node changes.
                return true;
            }
        }
        #endregion PictureList

        #region DrawingDefault
        /// <summary>
        /// Handler for all changed produced by DrawingDefault
        /// </summary>
        private class DrawingDefaultHandler : BaseHandler 
        {
            #region Fields
            /// <summary>
            /// Set by the per-property methods during one PropertyChanged call and read right after
            /// it to decide whether the forms are repainted.
            /// </summary>
            bool _DoRefresh;
            /// <summary>
            /// Set only by RubberBandDefault; when true, each form also rebuilds its selection band
            /// before it is refreshed.
            /// </summary>
            bool _DoRefreshRubberBand;
            /// <summary>
            /// Parameter types used to look up a handler method by property name; only private
            /// instance methods with exactly the signature (object, PropertyChangedEventArgs)
            /// match.
            /// </summary>
            static Type[] _UsedParams = new Type[] {typeof(object), typeof(PropertyChangedEventArgs) };

            #endregion // #region Fields

            #region Constructor
            /// <summary>
            /// Default constructor
            /// </summary>
            public DrawingDefaultHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor
            #region Functions

            /// <summary>
            /// Both the drawing defaults and the rubber-band defaults feed the same PropertyChanged
            /// dispatcher, so a method name below may answer a property from either source.
            /// </summary>
            protected override void AddHandler()
            {
                DesignState.Instance.Default.Drawing.PropertyChanged += 
                    new PropertyChangedEventHandler(PropertyChanged);
                DesignState.Instance.Default.RubberBand.PropertyChanged += 
                    new PropertyChangedEventHandler(PropertyChanged);

                // Copies the current settings into DynEngine at registration, so the engine
                // matches the defaults before any change event arrives.
                DynEngine.Instance.UseGDITRans = 
                    DesignState.Instance.Default.Drawing.UseGDITransformation;
                DynEngine.Instance.DrawSpecial = 
                    DesignState.Instance.Default.Drawing.DrawGeometry;
            }

            // Call the property update function if changed.
            private void PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Both flags are reset for each event; without this, a flag left set by an earlier
                // change would cause a repaint for a property that needs none.
                _DoRefreshRubberBand = false;
                _DoRefresh = false;
                // Dispatches by reflection: the changed property's name must equal the name of a
                // method in this class. A change to DrawGeometry, for example, finds and invokes
                // DrawGeometry(object, PropertyChangedEventArgs). Renaming one of these methods
                // silently stops its property from being handled.
                var Method = GetType().GetMethod(e.PropertyName, BindingFlags.Instance |
                    BindingFlags.NonPublic, null, _UsedParams, null);
                // A property with no method of the same name and signature is ignored: no setting
                // is copied and no form is repainted.
                if (null == Method) return;
                // Invoke runs the matched method on this instance with the original sender and
                // event args, and that method sets the refresh flags.
                Method.Invoke(this, new object[] { sender, e });
                // Forms are repainted only when the invoked method asked for it. A
                // RubberBandDefault change refreshes the selection band first and then the form,
                // while a DrawGeometry change only refreshes the form.
                if (_DoRefresh || _DoRefreshRubberBand)
                    foreach (var Form in _UsedPage.FormList)
                    {
                        // The selection band is rebuilt before Form.Refresh so that the repaint
                        // draws the band with the new rubber-band defaults.
                        if (_DoRefreshRubberBand)
                            Form.AssemblyPanel.StateHandler.RefreshSelectionBand();
                        Form.Refresh();
                    }
            }

            // Update used funcion parameters
            private void UseGDITransformation(object sender, PropertyChangedEventArgs e)
            {
                // Called by the dispatcher when the UseGDITransformation property changes; it
                // copies the new value into DynEngine and asks for a repaint.
                DynEngine.Instance.UseGDITRans =
                    DesignState.Instance.Default.Drawing.UseGDITransformation;
                _DoRefresh = true;
            }
            private void DrawGeometry(object sender, PropertyChangedEventArgs e)
            {
                // Called for a DrawGeometry change; it copies the new value into
                // DynEngine.DrawSpecial and asks for a repaint.
                DynEngine.Instance.DrawSpecial =
                    DesignState.Instance.Default.Drawing.DrawGeometry;
                _DoRefresh = true;
            }
            private void CustColor(object sender, PropertyChangedEventArgs e)
            {
                // A CustColor change rebuilds all symbol images before the forms are repainted, so
                // the repaint uses the rebuilt images.
                SymbolManager.Instance.RebuildImages();
                _DoRefresh = true;
            }

            /// <summary>
            /// Matches the RubberBandDefault property and only sets its flag; the dispatcher then
            /// refreshes the selection band and repaints each form.
            /// </summary>
            private  void RubberBandDefault(object sender, PropertyChangedEventArgs e)
            {
                _DoRefreshRubberBand = true;
            }
            public override void RemoveHandler()
            {
                // Detaches from both sources that AddHandler subscribed to; a new delegate for the
                // same method compares equal to the one that was added.
                DesignState.Instance.Default.Drawing.PropertyChanged -=
                    new PropertyChangedEventHandler(PropertyChanged);
                DesignState.Instance.Default.RubberBand.PropertyChanged -=
                    new PropertyChangedEventHandler(PropertyChanged);
            }
            #endregion // #region Functions
        }
        #endregion DrawingDefault

        #region LanguageUpdate
        /// <summary>
        /// Handler for all changes of languages
        /// </summary>
        private class LanguageUpdateHandler : BaseHandler  
        {
            #region Fields

            /// <summary>
            /// Cached delegates for the three language portal events; keeping the exact instances
            /// lets RemoveHandler detach what AddHandler attached.
            /// </summary>
            GALVONIX.Common.BusinessObjects.Language.LanguageEventHandler _ChangeHandler;
            GALVONIX.Common.BusinessObjects.Language.LanguageEventHandler _UpdateHandler;
            GALVONIX.Common.BusinessObjects.Language.LanguageEventHandler _DeleteHandler;

            #endregion // #region Fields

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public LanguageUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                Common.BusinessObjects.Language.Portal Portal = GetProjectPortal<Common.BusinessObjects.Language.Portal>();

                // Each delegate is created only if none is cached, so a repeated AddHandler reuses
                // the same instance on the portal event.
                if (_ChangeHandler == null)
                    _ChangeHandler = new GALVONIX.Common.BusinessObjects.Language.LanguageEventHandler(language_OnCurrentLanguageChanged);
                // The portal comes from GetProjectPortal, so these subscriptions watch the
                // project's languages rather than the library's.
                Portal.OnCurrentLanguageChanged += _ChangeHandler;

                if (_UpdateHandler == null)
                    _UpdateHandler = new GALVONIX.Common.BusinessObjects.Language.LanguageEventHandler(language_OnChangedLanguageProperty);
                Portal.OnChangedLanguageProperty += _UpdateHandler;

                if (_DeleteHandler == null)
                    _DeleteHandler = new GALVONIX.Common.BusinessObjects.Language.LanguageEventHandler(language_OnDeletedLanguageProperty);
                Portal.OnDeletedLanguage += _DeleteHandler;
            }
            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                // Each delegate is detached and then set to null, so a later AddHandler creates a
                // new one and a second RemoveHandler does nothing.
                Common.BusinessObjects.Language.Portal Portal = GetProjectPortal<Common.BusinessObjects.Language.Portal>();
                if (_ChangeHandler != null)
                {
                    Portal.OnCurrentLanguageChanged -= _ChangeHandler;
                    _ChangeHandler = null;
                }
                if (_UpdateHandler != null)
                {
                    Portal.OnChangedLanguageProperty -= _UpdateHandler;
                    _UpdateHandler = null;
                }
                if (_DeleteHandler != null)
                {
                    Portal.OnDeletedLanguage -= _DeleteHandler;
                    _DeleteHandler = null;
                }
            }
            /// <summary>
            /// Reacts to a switch of the current project language. It updates the shared text key,
            /// symbol types, dynamic type texts and library language in that order, then refreshes
            /// every form and the attribute control.
            /// </summary>
            void language_OnCurrentLanguageChanged(GALVONIX.Common.BusinessObjects.Language.Language item, GALVONIX.Common.BusinessObjects.Language.LanguageEventArgs args)
            {
                // The new language ID is assigned before the type and library updates run, so
                // those calls see the new key if they read it.
                GDIPTextItem.CurrentKey = item.ID;
                SymbolManager.Instance.UpdateDynTypes();
                DynamicTypeManager.Instance.UpdateDynTypesText();
                LibraryUpdate(item);

                foreach (var Form in _UsedPage.FormList)
                    Form.PictureLangugeRefresh();
                _UsedPage.AttributeControl.LanguageChanged();
            }

            // Update all used library elements
            void LibraryUpdate(GALVONIX.Common.BusinessObjects.Language.Language item)
            {

                // When the component's library data is inactive, the library language is left
                // unchanged and its types are not updated.
                if (!_UsedPage.Component.LibData.IsActiv)
                    return;
                var LibraryPortal = GetLibraryPortal<GALVONIX.Common.BusinessObjects.Language.Portal>();
                // Searches the library languages for the one with the same CountryNumber as the
                // new project language, falling back to the library default when none matches. For
                // example, a project language with country number 49 selects the first library
                // language with 49; if there is none, the default is kept.
                var IDs = LibraryPortal.GetIDs();
                var Comp = LibraryPortal.GetDefault();
                foreach (Guid ID in IDs)
                {
                    var Candidate = LibraryPortal.Get(ID);
                    if (Candidate.CountryNumber == item.CountryNumber)
                    {
                        Comp = Candidate;
                        // The first match wins, so only one library language with a given country
                        // number is ever chosen.
                        break;
                    }
                }
                // Applies the chosen library language, then updates the library's dynamic types so
                // library elements show texts for that language.
                LibraryPortal.SetCurrentLanguage(Comp,false);
                LibraryManager.Instance.UpdateDynTypes();
            }

            /// <summary>
            /// Only a change to the NUMBER property of a language is passed to the attribute
            /// control; changes to other language properties are ignored here.
            /// </summary>
            void language_OnChangedLanguageProperty(GALVONIX.Common.BusinessObjects.Language.Language item, GALVONIX.Common.BusinessObjects.Language.LanguageEventArgs args)
            {
                if (args.Property == (int)GALVONIX.Common.BusinessObjects.Language.LanguageProperty.NUMBER)
                    _UsedPage.AttributeControl.LanguagePropertyChanged();
            }
            /// <summary>
            /// After a language is deleted, every form's texts are refreshed and the attribute
            /// control is told that the language properties changed.
            /// </summary>
            void language_OnDeletedLanguageProperty(GALVONIX.Common.BusinessObjects.Language.Language item, GALVONIX.Common.BusinessObjects.Language.LanguageEventArgs args)
            {
                foreach (var Form in _UsedPage.FormList)
                    Form.PictureLangugeRefresh();
                _UsedPage.AttributeControl.LanguagePropertyChanged();
            }
        }
        #endregion LanguageUpdate

        #region TextItemUpdate
        /// <summary>
        /// Handler for all changes of text items
        /// </summary>
        internal class TextItemUpdateHandler : BaseHandler  
        {
            #region Fields

            /// <summary>
            /// Cached delegate for the text-item portal event, so RemoveHandler detaches the same
            /// instance and AddHandler does not create a second one.
            /// </summary>
            GALVONIX.TextItem.BusinessObjects.Portal.TextItemEventHandler _UpdateHandler;
            #endregion // #region Fields

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public TextItemUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                TextItem.BusinessObjects.Portal.Portal Portal = 
                    GetProjectPortal<TextItem.BusinessObjects.Portal.Portal>();

                // The delegate is created only when none is cached; RemoveHandler sets it to null
                // so that a later AddHandler subscribes afresh.
                if (_UpdateHandler == null)
                    _UpdateHandler = new GALVONIX.TextItem.BusinessObjects.Portal.TextItemEventHandler(_TextItemPortal_OnChangedTextItemProperty);
                Portal.OnChangedTextItemProperty += _UpdateHandler;
            }
            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                TextItem.BusinessObjects.Portal.Portal Portal = 
                    GetProjectPortal<TextItem.BusinessObjects.Portal.Portal>();

                if (_UpdateHandler != null)
                {
                    Portal.OnChangedTextItemProperty -= _UpdateHandler;
                    _UpdateHandler = null;
                }
            }

            /// <summary>
            /// Finds the picture that holds an element. For an AO clone the element's parent is
            /// itself a picture element, so the ID comes from that parent's parent; otherwise the
            /// element's direct parent is the picture.
            /// </summary>
            private Guid GetPictureID(IPictureElement item)
            {
                if (item.Type.IsAOClone)
                    return ((IPictureElement)item.Entry.ParentBO).Entry.ParentBO.ID;
                return item.Entry.ParentBO.ID;
            }
            /// <summary>
            /// Maps a picture-element kind to the dynamic type to refresh. ComboBox and ListBox
            /// both map to CONTROL_LISTBOX, ComboBoxExt maps to CONTROL_APPLICATION_MENU, and any
            /// kind not listed falls back to CONTROL_TEXT.
            /// </summary>
            private DynamicType GetMatchingType(PictureDesign.BusinessObjects.PictureElement.eTypes enumType)
            {
                switch (enumType)
                {
                    case PictureDesign.BusinessObjects.PictureElement.eTypes.RadioButton:
                        return DynamicType.CONTROL_RADIOBUTTON;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.MenuButton:
                        return DynamicType.CONTROL_MENUBUTTON;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.Calendar:
                        return DynamicType.CONTROL_CALENDAR;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.CheckBox:
                        return DynamicType.CONTROL_CHECKBOX;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.ComboBox:
                    case PictureDesign.BusinessObjects.PictureElement.eTypes.ListBox:
                        return DynamicType.CONTROL_LISTBOX;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.Slider:
                        return DynamicType.CONTROL_SLIDER;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.ToggleSwitch:
                        return DynamicType.CONTROL_TOGGLESWITCH;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.ColorFilling:
                        return DynamicType.CONTROL_COLORFILLING;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.ComboBoxExt:
                        return DynamicType.CONTROL_APPLICATION_MENU;

                    case PictureDesign.BusinessObjects.PictureElement.eTypes.CDV:
                        return DynamicType.CONTROL_CDV;
                        
                    default:
                        return DynamicType.CONTROL_TEXT;
                }

            }
            // A changed text has to be updated in the viewing area!
            void _TextItemPortal_OnChangedTextItemProperty(GALVONIX.TextItem.BusinessObjects.TextItem item, GALVONIX.TextItem.BusinessObjects.Portal.TextItemEventArgs args)
            {
                // Only a change to the text itself (ITEM_TEXT) triggers an update; changes to any
                // other text-item property return at once.
                if (args.Property != (int)GALVONIX.TextItem.BusinessObjects.TextItemProperty.ITEM_TEXT)
                    return;
                // Walks every reference to the changed text. Each picture element found adds its
                // dynamic type, the type IDs to refresh and the picture IDs to repaint to the
                // three lists below.
                var refIDs = item.GetAllReferencesOfMe();
                var TypeIDs = new List<Guid>();
                var ViewIDs = new List<Guid>();

                var lMatchingTypes = new List<DynamicType>();

                foreach (var refID in refIDs)
                {
                    // The source of each reference is the object that uses this text item; it may
                    // be a picture element, a tag or something else.
                    ReferenceObject refObj = item.ReferencePortal.Get(refID).Source;

                    IPictureElement bo = refObj.RealObject as IPictureElement;

                    // A tag that uses the text is followed one more step: every object referring
                    // to that tag is collected, and the element type is checked by
                    // ChangedTextItemProperty.
                    if (bo == null && refObj.RealObject is ITag)
                    {
                        var refIDs2 = refObj.RealObject.ReferencePortal.GetAllReferencesOf(refObj.RealObject);
                        foreach (var id in refIDs2)
                        {
                            refObj = refObj.RealObject.ReferencePortal.Get(id).Source;
                            bo = refObj.RealObject as IPictureElement;
                            
                            // Called even when the referring object is not a picture element;
                            // ChangedTextItemProperty does nothing for a null element.
                            ChangedTextItemProperty(bo, lMatchingTypes, TypeIDs, ViewIDs, refObj);
                        }
                    }
                    // Elements that refer to the text directly are collected here, and their
                    // dynamic type is added to the list used for the partial form refresh.
                    if (bo != null)
                    {
                        ChangedTextItemProperty(bo, lMatchingTypes, TypeIDs, ViewIDs, refObj);
                        lMatchingTypes.Add(GetMatchingType(bo.EnumType));
                    }
                }
                // Texts of the collected type definitions are updated even if the list is empty,
                // before any form is repainted.
                DynamicTypeManager.Instance.UpdateDynTypesText(TypeIDs);
                // When no placed element refers to the text, no form needs a repaint and the
                // method ends here.
                if (ViewIDs.Count == 0) return;
                    // Only forms whose picture ID was collected are refreshed, limited to the
                    // matching dynamic types. For example, a text used by one checkbox on picture
                    // P refreshes only P's form, with CONTROL_CHECKBOX in the list.
                    foreach (var Form in _UsedPage.FormList)
                        if (ViewIDs.Contains(Form.GetPictureID()))
                        {
                            Form.PictureLangugeRefresh(lMatchingTypes);
                        }
            }

            /// <summary>
            /// Adds one picture element's effect to the shared lists. A type adds its own ID and
            /// the pictures of all its instances, while a placed element adds only its own picture.
            /// A null element adds nothing.
            /// </summary>
            internal void ChangedTextItemProperty(IPictureElement bo, List<DynamicType> matchingTypes, List<Guid> typeIDs, List<Guid> viewIDs, ReferenceObject refObj)
            {
                if (bo != null)
                {
                    matchingTypes.Add(GetMatchingType(bo.EnumType));
                    
                    // For a type element the ID recorded is that of the referring object's
                    // RealObject, and its pictures are found through the type's instances.
                    if (bo.IsType)
                    {
                        
                        typeIDs.Add(refObj.RealObject.ID);
                        // The element is cast to PropertyOwnerBase to list the instances of its
                        // type; an element that is not one would throw here.
                        var instances = ((PropertyOwnerBase)bo).GetInstancesOfType();
                        foreach (var ele in instances)
                        {
                            // The pel null check skips null instances only. An instance that is
                            // not an IPictureElement throws at this cast rather than being
                            // skipped.
                            var pel = (IPictureElement)(object)ele;
                            // Instances whose Entry is empty contribute no picture ID, so no form
                            // is repainted for them.
                            if (pel != null && !pel.Entry.IsEmpty)
                            {
                                viewIDs.Add(GetPictureID(pel));
                            }
                        }
                    }
                    else if (!bo.Entry.IsEmpty)
                    {
                        // A placed element with a non-empty Entry adds its own picture; a type's
                        // ID is not added in this branch.
                        viewIDs.Add(GetPictureID(bo));
                    }
                }
            }

        }
        #endregion TextItemUpdate

        #region GradientUpdate
        /// <summary>
        /// Handler for all changes of color gradients
        /// </summary>
        private class GradientUpdateHandler : BaseHandler  
        {

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public GradientUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                ProjectData.BusinessObjects.ColorGradient.GradientPortal PortalColorGradient =
                    GetProjectPortal<ProjectData.BusinessObjects.ColorGradient.GradientPortal>();
                // The handler is attached with a new delegate; RemoveHandler detaches it with an
                // equal new delegate for the same method.
                PortalColorGradient.OnChangedColorGradientProperty += new GALVONIX.ProjectData.BusinessObjects.ColorGradient.ColorGradientEventHandler(OnChangedColorGradient);
            }
            /// <summary>
            /// Only the six listed gradient properties cause a redraw; any other property number
            /// passes through the switch without effect.
            /// </summary>
            void OnChangedColorGradient(GALVONIX.ProjectData.BusinessObjects.ColorGradient.IColorGradient item, GALVONIX.ProjectData.BusinessObjects.ColorGradient.ColorGradientEventArgs args)
            {
                switch (args.Property)
                {
                    case (int)ColorGradientProperty.FACEANGLE:
                    case (int)ColorGradientProperty.SIDEANGLE:
                    case (int)ColorGradientProperty.ORIENT:
                    case (int)ColorGradientProperty.ALPHABLENDFACTORS:
                    case (int)ColorGradientProperty.COLPOS:
                    case (int)ColorGradientProperty.COLBRIGNESS:
                        UpdatePictureElements(item);
                        break;
                }
            }

            /// <summary>
            /// Rebuilds everything that draws gradients: symbols for the given gradient, then all
            /// dynamic-type gradients, then a full repaint of every form with an empty type list.
            /// </summary>
            private void UpdatePictureElements(GALVONIX.ProjectData.BusinessObjects.ColorGradient.IColorGradient item)
            {
                // The symbol update is skipped for a null gradient, but the dynamic types and
                // forms are still refreshed.
                if (item != null)
                    SymbolManager.Instance.GradientUpdate(item);
                DynamicTypeManager.Instance.UpdateDynTypesGradient();

                foreach (var Form in _UsedPage.FormList)
                    Form.PictureRefresh(new List<DynamicType>(), false);
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                ProjectData.BusinessObjects.ColorGradient.GradientPortal PortalColorGradient =
                    GetProjectPortal<ProjectData.BusinessObjects.ColorGradient.GradientPortal>();
                // The portal is fetched again for the detach; the removal matches because a
                // delegate for the same target and method compares equal.
                PortalColorGradient.OnChangedColorGradientProperty -= new GALVONIX.ProjectData.BusinessObjects.ColorGradient.ColorGradientEventHandler(OnChangedColorGradient);
            }
        }
        #endregion

        #region StyleUpdate

        /// <summary>
        /// Handler for all list property changes instances of type StyleGide
        /// </summary>
        private class StyleUpdateHandler : BaseHandler  
        {

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public StyleUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                ProjectData.BusinessObjects.StyleGuide.StylePortal PortalStyleGuide =
                    GetProjectPortal<ProjectData.BusinessObjects.StyleGuide.StylePortal>();
                // One subscription covers changes to every style-guide element; the handler
                // filters by property and element type.
                PortalStyleGuide.OnChangedStyleGuideProperty += new GALVONIX.ProjectData.BusinessObjects.StyleGuide.StyleGuideEventHandler(StyleGuide_OnChangedStyleGuideProperty);
            }
            void StyleGuide_OnChangedStyleGuideProperty(GALVONIX.ProjectData.BusinessObjects.StyleGuide.IStyleBase item, GALVONIX.ProjectData.BusinessObjects.StyleGuide.StyleGuideEventArgs args)
            {

                // A change of ASSIGNED_ID causes no redraw; every other property of any style
                // element does.
                if (args.Property ==
                    (int)GALVONIX.ProjectData.BusinessObjects.StyleGuide.StyleProperty.ASSIGNED_ID)
                    return;

                // The style's element type picks the list of control types to refresh, and that
                // list is passed to every form.
                UpdatePictureElements(GetMatchingType(item.EnumType));
            }
            /// <summary>
            /// Builds a new list of the dynamic types that draw with a given kind of style. For
            /// example, TICKSTYLE yields CONTROL_GAUGE, CONTROL_TOGGLESWITCH and
            /// CONTROL_TEXT_CONTROL, and GAUGESTYLE yields only CONTROL_COLORFILLING.
            /// </summary>
            private List<DynamicType> GetMatchingType(ProjectData.BusinessObjects.StyleGuide.eStyleElementType enumType)
            {
                List<DynamicType> lMatchingTypes = new List<DynamicType>();
                switch (enumType)
                {
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.TEXTSTYLE: 
                        lMatchingTypes.Add(DynamicType.CONTROL_LISTBOX);
                        lMatchingTypes.Add(DynamicType.CONTROL_SLIDER);
                        lMatchingTypes.Add(DynamicType.CONTROL_COLORBAR);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.BUTTONSTYLE: 
                        lMatchingTypes.Add(DynamicType.CONTROL_CHECKBOX);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        lMatchingTypes.Add(DynamicType.CONTROL_MENUBUTTON);
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        lMatchingTypes.Add(DynamicType.CONTROL_CHART_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.COMBOBOXSTYLE: 
                        lMatchingTypes.Add(DynamicType.CONTROL_CALENDAR);
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.TICKSTYLE: 
                        lMatchingTypes.Add(DynamicType.CONTROL_GAUGE);
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.MENUSTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_RADIOBUTTON);
                        lMatchingTypes.Add(DynamicType.CONTROL_APPLICATION_MENU);
                        lMatchingTypes.Add(DynamicType.CONTROL_COLORFILLING);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        lMatchingTypes.Add(DynamicType.CONTROL_MENUBUTTON);
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        lMatchingTypes.Add(DynamicType.CONTROL_CHART_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.GAUGESTYLE: 
                        lMatchingTypes.Add(DynamicType.CONTROL_COLORFILLING); 
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.CHARTSTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        lMatchingTypes.Add(DynamicType.CONTROL_MENUBUTTON);
                        lMatchingTypes.Add(DynamicType.CONTROL_CHART_CONTROL);
                        lMatchingTypes.Add(DynamicType.CONTROL_CDV);
                        lMatchingTypes.Add(DynamicType.CONTROL_CURVE);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.CDVSTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_TOGGLESWITCH);
                        lMatchingTypes.Add(DynamicType.CONTROL_MENUBUTTON);
                        lMatchingTypes.Add(DynamicType.CONTROL_CURVE);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.CURVESTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_MENUBUTTON);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.CDVCOMBINATIONSTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_CHART_CONTROL);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.CDVCURSORSTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_CDV);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    case GALVONIX.ProjectData.BusinessObjects.StyleGuide.eStyleElementType.CDVRANGESTYLE:
                        lMatchingTypes.Add(DynamicType.CONTROL_CURVE);
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT_CONTROL);
                        break;
                    default:
                        // Style kinds not listed refresh only CONTROL_TEXT elements.
                        lMatchingTypes.Add(DynamicType.CONTROL_TEXT); break;
                }
                return lMatchingTypes;
            }

            /// <summary>
            /// Style data for dynamic types is updated once, then each form refreshes only the
            /// given types; the same list instance is passed to every form.
            /// </summary>
            private void UpdatePictureElements(List<DynamicType> matchingTypes)
            {
                DynamicTypeManager.Instance.UpdateDynTypesStyle();

                foreach (var Form in _UsedPage.FormList)
                    Form.PictureRefresh(matchingTypes, true);
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                ProjectData.BusinessObjects.StyleGuide.StylePortal PortalStyleGuide =
                    GetProjectPortal<ProjectData.BusinessObjects.StyleGuide.StylePortal>();
                PortalStyleGuide.OnChangedStyleGuideProperty -= new GALVONIX.ProjectData.BusinessObjects.StyleGuide.StyleGuideEventHandler(StyleGuide_OnChangedStyleGuideProperty);
            }
        }
        #endregion

        #region ColorPaletteUpdateHandler
        /// <summary>
        /// Handler for all list property changes instances of type ColorPalette
        /// </summary>
        private class ColorPaletteUpdateHandler : BaseHandler  
        {
            #region Fields

            /// <summary>
            /// Cached palette delegate, so RemoveHandler can detach the very instance AddHandler
            /// attached and then clear it.
            /// </summary>
            GALVONIX.ProjectData.BusinessObjects.Colors.ColorPaletteEventHandler _ChangeHandler;
            #endregion // #region Fields

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public ColorPaletteUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                ProjectData.BusinessObjects.Colors.ColorPortal Portal = GetProjectPortal<ProjectData.BusinessObjects.Colors.ColorPortal>();
                // The delegate is created only when none is cached, so a repeated AddHandler
                // reuses the same instance.
                if (_ChangeHandler == null)
                    _ChangeHandler = new GALVONIX.ProjectData.BusinessObjects.Colors.ColorPaletteEventHandler(ColorPalette_PaletteChanged);
                Portal.OnChangedColorPalette += _ChangeHandler;
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                ProjectData.BusinessObjects.Colors.ColorPortal Portal = GetProjectPortal<ProjectData.BusinessObjects.Colors.ColorPortal>();
                if (_ChangeHandler != null)
                {
                    Portal.OnChangedColorPalette -= _ChangeHandler;
                    _ChangeHandler = null;
                }
            }
            void ColorPalette_PaletteChanged(GALVONIX.ProjectData.BusinessObjects.Colors.IColorPalette item, ColorPaletteEventArgs args)
            {
                // Only events with a non-negative property number trigger the rebuild; negative
                // values are ignored.
                if (args.Property >= 0)
                {
                    // Symbol images and dynamic types are rebuilt before any form repaints, so the
                    // repaint draws with the new palette colors.
                    SymbolManager.Instance.RebuildImages();
                    DynamicTypeManager.Instance.UpdateDynTypes();

                    foreach (var Form in _UsedPage.FormList)
                    {
                        // Each form is invalidated including its children and then refreshed, so
                        // the whole form is repainted at once.
                        Form.Invalidate(true);
                        Form.Refresh();
                    }
                    // The attribute control is refreshed too, so its display follows the new
                    // palette.
                    _UsedPage.AttributeControl.Refresh();
                }
            }
        }
        #endregion ColorPaletteUpdateHandler

        #region PictureType

        /// <summary>
        /// Handler for all list property changes instances of type pictureType
        /// </summary>
        private class PictureTypeUpdateHandler : BaseHandler   
        {
            #region Fields

            /// <summary>
            /// Cached picture-type delegate; the null checks in AddHandler and RemoveHandler keep
            /// attaching and detaching paired.
            /// </summary>
            GALVONIX.PictureDesign.BusinessObjects.PictureView.PictureViewTypeEventHandler _ChangeTypeHandler;
            #endregion // #region Fields

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public PictureTypeUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                PictureDesign.BusinessObjects.PictureView.TypePortal Portal =
                    GetProjectPortal<PictureDesign.BusinessObjects.PictureView.TypePortal>();
                if (_ChangeTypeHandler == null)
                    _ChangeTypeHandler = new GALVONIX.PictureDesign.BusinessObjects.PictureView.PictureViewTypeEventHandler(PictureViewType_Changed);
                // Subscribes to the type portal's OnChangedLayerEntryProperty event, which carries
                // this handler's picture-type changes.
                Portal.OnChangedLayerEntryProperty += _ChangeTypeHandler;
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                PictureDesign.BusinessObjects.PictureView.TypePortal Portal =
                    GetProjectPortal<PictureDesign.BusinessObjects.PictureView.TypePortal>();
                if (_ChangeTypeHandler != null)
                {
                    Portal.OnChangedLayerEntryProperty -= _ChangeTypeHandler;
                    _ChangeTypeHandler = null;
                }
            }
            /// <summary>
            /// Every event repaints every form on the page, whichever view or property changed.
            /// </summary>
            void PictureViewType_Changed(IPictureView item, PictureViewTypeEventArgs args)
            {
                foreach (var Form in _UsedPage.FormList)
                {
                    Form.Invalidate(true);
                    Form.Refresh();
                }
            }
        }
        #endregion PictureType - always refresh!

        #region PictureArea

        /// <summary>
        /// Handler for all list property changes instances of type PictureDesign PictureArea
        /// </summary>
        private class PictureAreaUpdateHandler : BaseHandler  
        {
            #region Fields

            /// <summary>
            /// Cached delegate for PictureManager's PictureChanged event, so the same instance is
            /// removed later.
            /// </summary>
            GALVONIX.DesignerControler.PictureManager.PictureEvenHandler _ChangeInstHandler;
            /// <summary>
            /// Reference portal captured in AddHandler and used by PictureViewInst_Changed;
            /// RemoveHandler sets it to null.
            /// </summary>
            GALVONIX.Common.BusinessObjects.Reference.Portal refPortal;
            #endregion // #region Fields

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public PictureAreaUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                // The portal must be fetched before the event is attached, because
                // PictureViewInst_Changed reads it on every event.
                refPortal =
                    GetProjectPortal<Common.BusinessObjects.Reference.Portal>();
                if (_ChangeInstHandler == null)
                    _ChangeInstHandler = new GALVONIX.DesignerControler.PictureManager.PictureEvenHandler(PictureViewInst_Changed);
                PictureManager.Instance.PictureChanged += _ChangeInstHandler;
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                if (_ChangeInstHandler != null)
                {
                    PictureManager.Instance.PictureChanged -= _ChangeInstHandler;
                    _ChangeInstHandler = null;
                }
                // Dropped here, so the handler holds no reference portal after removal.
                refPortal = null;
            }
            /// <summary>
            /// Repaints grid controls only when the changed picture is referenced by a picture
            /// area, either from a picture type or from a picture instance. Changes to other
            /// pictures cause no repaint.
            /// </summary>
            void PictureViewInst_Changed(Guid pictureID, EventArgs args)
            {
                var isAreaChanged = false;

                // Lists the references pointing at the changed picture; each source's type string
                // is then checked.
                var refIDs = refPortal.GetAllReferencesOf(pictureID);
                foreach (var id in refIDs)
                {
                    // Plain string equality, which is exact and case-sensitive, against the two
                    // picture-area type strings; the first match ends the search.
                    if (refPortal.Get(id).Source.Type.DBString == "Picture_Type.PictureArea" ||
                        refPortal.Get(id).Source.Type.DBString == "Picture_Instance.PictureArea")
                    {
                        isAreaChanged = true;
                        break;
                    }
                }
                
                // Only CONTROL_GRIDS elements are refreshed in every form, not the whole picture.
                if (isAreaChanged)
                {
                    var lMatchingTypes = new List<DynamicType>();

                    lMatchingTypes.Add(DynamicType.CONTROL_GRIDS);

                    foreach (var Form in _UsedPage.FormList)
                        Form.PictureRefresh(lMatchingTypes, false);
                }
            }

        }
        #endregion

        #region HelpControlUpdate

        /// <summary>
        /// Handler for all list property changes instances of help control
        /// </summary>
        private class HelpControlUpdateHandler : BaseHandler  
        {

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public HelpControlUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                SystemControls.BusinessObjects.HelpControl.HelpControlLayoutPortal PortalHelpControl =
                    GetProjectPortal<SystemControls.BusinessObjects.HelpControl.HelpControlLayoutPortal>();
                // Listens for changes to any help-control layout instance and reacts to each one
                // in the same way.
                PortalHelpControl.OnChangedInstanceProperty += new SystemControls.BusinessObjects.HelpControl.HelpControlLayoutEventHandler(OnChangedHelpControlLayout);
            }
            /// <summary>
            /// The changed layout and the event args are not inspected; every change leads to the
            /// same full update.
            /// </summary>
            void OnChangedHelpControlLayout(SystemControls.BusinessObjects.HelpControl.HelpControlLayout item, SystemControls.BusinessObjects.HelpControl.HelpControlLayoutPortalEventArgs args)
            {
                UpdateHelpControls();
            }

            /// <summary>
            /// Updates the help-control data of the dynamic types first, then repaints every form
            /// with an empty type list.
            /// </summary>
            private void UpdateHelpControls()
            {
                DynamicTypeManager.Instance.UpdateDynTypeHelpControl();

                foreach (var Form in _UsedPage.FormList)
                    Form.PictureRefresh(new List<DynamicType>(), false);
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                SystemControls.BusinessObjects.HelpControl.HelpControlLayoutPortal PortalHelpControl =
                    GetProjectPortal<SystemControls.BusinessObjects.HelpControl.HelpControlLayoutPortal>();
                // Detached with an equal new delegate for the same method, matching the
                // subscription made in AddHandler.
                PortalHelpControl.OnChangedInstanceProperty -= new SystemControls.BusinessObjects.HelpControl.HelpControlLayoutEventHandler(OnChangedHelpControlLayout);
            }
        }
        #endregion

        #region ImageUpdate

        /// <summary>
        /// Handler for all changes of bitmaps
        /// </summary>
        private class BitmapUpdateHandler : BaseHandler  
        {

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            public BitmapUpdateHandler(DesignerPageBase Page) : base(Page) { }

            #endregion // #region Constructor

            /// <summary>
            /// Register all events!
            /// </summary>
            protected override void AddHandler()
            {
                ProjectData.BusinessObjects.Bitmaps.BitmapPortal PortalBitmap =
                    GetProjectPortal<ProjectData.BusinessObjects.Bitmaps.BitmapPortal>();
                // Every bitmap property change is passed to UpdateBitmaps together with the
                // changed bitmap.
                PortalBitmap.OnChangedBitmapProperty += new ProjectData.BusinessObjects.Bitmaps.BitmapEventHandler(BitmapPortal_OnChangedBitmapProperty);
            }
            void BitmapPortal_OnChangedBitmapProperty(GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap item, GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapEventArgs args)
            {
                UpdateBitmaps(item);
            }
           
            /// <summary>
            /// Replaces a picture's background image with the changed bitmap's data, ID and an SVG
            /// flag. The picture is fetched with GetPicture, which reports through wasDb whether it
            /// came from the database.
            /// </summary>
            void UpdatePictureBackgroundImage(GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap item, Guid pictureID)
            {
                bool wasDb;
                // The picture comes from PictureManager with the third argument set to false;
                // wasDb is read after the background has been set.
                var picture = PictureManager.Instance.GetPicture(pictureID, out wasDb, false);

                // A new ImageData is built from the bitmap's current data, its ID and whether its
                // image type is SVG, so vector and raster bitmaps are flagged apart.
                picture.BackImage = new ImageData(
                    item.BitmapData,
                    item.ID,
                    (item.ImageType == ProjectData.BusinessObjects.Bitmaps.eImageType.SVG));

                // When GetPicture reported wasDb, DoDiscard is called for the picture once its
                // BackImage has been replaced.
                if (wasDb)
                    PictureManager.Instance.DoDiscard(pictureID);
            }

            // Find all instances which are using updated bitmaps.
            void UpdateBitmaps(GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap item)
            {
                // A null bitmap ends the update before the command portal is touched, so its
                // Enabled state is never changed for it.
                if (item == null)
                    return;
                // To increase the performance, there will be stop the check of the data 
                // by calling the CommandPortal.
                var CommandPortal = GetProjectPortal<Common.BusinessObjects.Command.Portal>();
                // The current Enabled state is saved so it can be restored afterwards rather than
                // forced back to true. A portal that was already disabled therefore stays
                // disabled.
                var Check = CommandPortal.Enabled;
                // Disabling the command portal during the loop turns off its data checks while
                // many objects are updated.
                CommandPortal.Enabled = false;

                // Check all references for bitmap
                var bitmaps = item.ReferencePortal.GetAllReferencesOf(item);
                // Each object that refers to the bitmap is updated. Picture views get a new
                // background image, and any other object with a dynamic-type item has that item's
                // connector refreshed.
                for (var j = 0; j < bitmaps.Count; j++)
                {
                    var visuItem = item.ReferencePortal.Get(bitmaps[j]).Source.RealObject;

                    // A picture view uses the bitmap as its background, so it takes the picture
                    // path; all other users go through the dynamic-type lookup.
                    if (visuItem is GALVONIX.PictureDesign.BusinessObjects.PictureView.IPictureView)
                        UpdatePictureBackgroundImage(item, visuItem.ID);
                    else
                    {
                        var ID = visuItem.ID;
                        // Objects with no dynamic-type item under their ID are skipped, since
                        // GetItemOrNull returns null for them.
                        var Item = DynamicTypeManager.Instance.GetItemOrNull(ID);
                        if (Item != null)
                        {
                            Item.Connector.UpdateVisuItem();
                        }

                    }
                }

                // After all references are updated, every form repaints with an empty type list.
                foreach (var Form in _UsedPage.FormList)
                    Form.PictureRefresh(new List<DynamicType>(), false);
                // Restores the Enabled state saved before the loop.
                CommandPortal.Enabled = Check;
            }

            /// <summary>
            /// Unregister all events!
            /// </summary>
            public override void RemoveHandler()
            {
                ProjectData.BusinessObjects.Bitmaps.BitmapPortal PortalBitmap =
                    GetProjectPortal<ProjectData.BusinessObjects.Bitmaps.BitmapPortal>();
                // Detaches the bitmap handler with an equal delegate for the same method, matching
                // the one added in AddHandler.
                PortalBitmap.OnChangedBitmapProperty -= new ProjectData.BusinessObjects.Bitmaps.BitmapEventHandler(BitmapPortal_OnChangedBitmapProperty);
            }

        }
        
        #endregion


        #endregion //#region inner classes
    }
}
