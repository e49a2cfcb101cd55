/*
 * Routes designer toolbar and menu commands to handler methods by string key, and answers whether
 * each keyed tool should be enabled. The constructor builds six helper toolbar objects around the
 * same designer form, then fills a key-to-action map and a key-to-predicate map whose delegates
 * point into those helpers or into this class. CallHandler stores the key in a shared field before
 * running the action, so handlers that read popup tools or create elements know which tool fired.
 * Most enable predicates combine a selection or mode test with the rule that animation must be
 * off. The remaining methods switch between assembly, drawing and animation modes and apply grid,
 * alignment, grouping, class-change and layout-variant edits to the current selection.
 */
using GALVONIX.GraphicEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerView.PluginForm.ToolDrawing;
using GALVONIX.DesignerView.PluginForm.ToolExplorerControl;
using GALVONIX.Library.LogicLayer;
using GALVONIX.Ressources;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Common.BusinessObjects.ReferenceList;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.FramePluginLibrary;
using GALVONIX.Resources;
using GALVONIX.Designer.Common.Library;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.Library.UILogicLayer.Helper;
using GALVONIX.PictureDesign.UILogicLayer.Helper;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.DesignerControler;
using GALVONIX.PictureDesign.UILogicLayer.Interface;
using GALVONIX.DesignerControler.PictureCommand;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer;
using GALVONIX.Ressources;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.DesignerModel.GALVONIXControls;
using Infragistics.Win.UltraWinToolbars;
using GALVONIX.Common.BusinessObjects.ProjectInfo;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;
using log4net;
using GALVONIX.Ressources;
using InstancePortal = GALVONIX.PictureDesign.BusinessObjects.PictureElement.InstancePortal;

namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
  /// <summary>
  /// Handlers read all designer state through _Form, which the constructor hands to BaseToolbar,
  /// and through the six helper toolbars created from that same form.
  /// </summary>
  internal class ToolbarHandler : BaseToolbar
  {
    /// <summary>
    /// Signature of the enable predicates kept in _EnableMap; true means the tool should be
    /// enabled, false that it should be disabled.
    /// </summary>
    private delegate bool CheckCall();

    /// <summary>
    /// Signature of the parameterless command handlers kept in _CallMap; handlers that need more
    /// context read _ToolbarKey or the form's selection.
    /// </summary>
    private delegate void ItemCall();

    /// <summary>
    /// Class-wide logger named after this type; it is written to only when building a group type or
    /// group instance throws.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    private LibraryToolbar _LibBar = null;
    private PromoteToolbar _PromoteBar = null;
    private GroupToolbar _GroupBar = null;
    private EditToolbar _EditBar = null;
    private PictureToolbar _PictureBar = null;
    private SimulationToolbar _SimulationBar = null;
    /// <summary>
    /// Key of the command most recently dispatched by CallHandler, set just before the handler
    /// runs; CreatePictureItem and the Update* popup handlers read it to know which tool raised the
    /// call. It stays null until the first dispatch.
    /// </summary>
    private string _ToolbarKey = null;
    /// <summary>
    /// Cached from the form in the constructor; used to look up tools by key and to set the check
    /// state of the mode buttons.
    /// </summary>
    private IFrameToolbarsManager _frameToolbarsManager = null;
    /// <summary>
    /// Action map filled once by initializeCallMap; Dictionary.Add throws on a repeated key, so
    /// every key added there must be unique even when several keys share one handler.
    /// </summary>
    private Dictionary<string, ItemCall> _CallMap;
    /// <summary>
    /// Public keys for menu and context-menu commands; CallHandler and EnableCheck match on the
    /// string values, not the constant names, so callers should pass these constants rather than
    /// retype the strings.
    /// </summary>
    public const string Cut = "Cut";
    public const string Copy = "Copy";
    public const string Delete = "Delete";
    public const string PasteOffset = "PasteOffset";
    public const string ChangeClass = "ChangeClass";
    public const string Adjust = "Adjust";

    public const string OneUp = "OneUp";
    public const string OneDown = "OneDown";
    public const string ToTop = "ToTop";
    public const string ToBottom = "ToBottom";
    public const string Layer = "Layer";
    public const string LayerOneUp = "LayerOneUp";
    public const string LayerOneDown = "LayerOneDown";
    public const string LayerToTop = "LayerToTop";
    public const string LayerToBottom = "TLayeroBottom";

    public const string Undo = "Undo";
    public const string Redo = "Redo";
    public const string BeforeUndoRedo = "BeforeUndoRedo";
    public const string AfterUndoRedo = "AfterUndoRedo";
    public const string ViewStack = "ViewStack";

    public const string UnGroup = "UnGroup";
    public const string DoGroup = "DoGroup";
    public const string DoGroupAs = "DoGroupAs";
    public const string DoElementsAs = "DoElementsAs";
    /// <summary>
    /// The value here is "Exit", so a dispatch with key "Exit" runs the Exit method.
    /// </summary>
    public const string DoExit = "Exit";

    public const string ShowInstanceKey = "ShowInstance";
    public const string ShowTypeKey = "ShowType";
    public const string BrowseTypeKey = "BrowseType";
    public const string ShowMetaDataKey = "ShowMetaData";

    public const string DrawMode = "EnterDraw";

    public const string PromoteSymbol = "DynamicSymbol";
    public const string PromoteSlideIn = "DynSlideIn";
    public const string PromoteText = "DynamicText";
    public const string PromoteConstantText = "ConstantText";
    public const string PromoteNumericDigit = "DynamicNumericDigit";
    public const string PromoteBooleanDigit = "DynamicBooleanDigit";
    public const string PromoteBar = "DynamicBar";
    public const string PromoteCheckbox = "Checkbox";
    public const string PromoteRadioButton = "RadioButton";
    public const string PromoteCombobox = "Combobox";
    public const string PromoteTrackbar = "Trackbar";

    public const string HorzMirrorItem = "HorizontalItemMirror";
    public const string VertMirrorItem = "VerticalItemMirror";
    public const string CollectionLayout = "LayoutCollection";
    public const string AddLayoutVariant = "AddLayoutVariant";
    public const string CopyLayoutVariant = "CopyLayoutVariant";
    public const string DeleteLayoutVariant = "DeleteLayoutVariant";
    public const string AddContainerToLayout = "AddContainerToLayout";
    public const string MoveContainerToLayout = "MoveContainerToLayout";
    public const string RemoveContainerFromLayout = "RemoveContainerFromLayout";

    public const string ShowBitmap = "ShowBitmap";
    public const string TransparentBitmap = "TransparentBitmap";

    public const string AddToLib = "AddToLibrary";

    public const string CreateAO = "CreateAO";
    public const string Arrange = "Arrange";
    public const string ReArrange = "ReArrange";
    public const string AssignStructInstance = "AssignInstance";
    public const string DeleteStructInstance = "DeleteInstance";

    /// <summary>
    /// Predicate map filled once by initializeEnableMap; a key absent from it makes EnableCheck
    /// return null rather than false.
    /// </summary>
    private Dictionary<string, CheckCall> _EnableMap;

    /// <summary>
    /// The helper toolbars must be created before initializeCallMap, because each ItemCall binds to
    /// an instance method of a helper at creation time and binding to a still-null field would
    /// fail.
    /// </summary>
    public ToolbarHandler(DesignerForm Form) : base(Form)
    {
      _LibBar         = new LibraryToolbar(Form);
      _PromoteBar     = new PromoteToolbar(Form);
      _GroupBar       = new GroupToolbar(Form);
      _EditBar        = new EditToolbar(Form);
      _PictureBar     = new PictureToolbar(Form);
      _SimulationBar  = new SimulationToolbar(Form);
      // Read once here; later changes to the form's toolbar manager are not picked up by this
      // handler.
      _frameToolbarsManager = Form.FrameToolbarsManager;
      initializeCallMap();
      initializeEnableMap();
    }

    /// <summary>
    /// Single entry point for tool and menu clicks: looks up Key in _CallMap and runs its action,
    /// or calls AttributeHandler.NotImpl for a key that has no entry.
    /// </summary>
    public void CallHandler(string Key)
    {
      // Abort all calls if we are displaying a context menu
      if (_Form.AssemblyPanel.ContextMenuIsVisible)
        return;

      // A key that is found is stored first and then executed, so the handler sees its own key in
      // _ToolbarKey; nothing is reset afterwards, so the field keeps the last key until the next
      // dispatch.
      if (_CallMap.ContainsKey(Key))
      {
        _ToolbarKey = Key;
        _CallMap[Key]();
      }
      else
        AttributeHandler.NotImpl();
    }

    /// <summary>
    /// Several keys deliberately share one handler; CreatePictureItem and the Update* popup
    /// handlers tell them apart through _ToolbarKey, while DrawPrimitive and FormattingFont ignore
    /// the key.
    /// </summary>
    private void initializeCallMap()
    {
      _CallMap = new Dictionary<string, ItemCall>();
      // Common
      _CallMap.Add("Tool.Common.Copy", new ItemCall(_EditBar.copyItem));
      _CallMap.Add("Tool.Common.Paste", new ItemCall(_EditBar.pasteItem));
      _CallMap.Add("Tool.Common.Cut", new ItemCall(_EditBar.cutItem));
      _CallMap.Add("Tool.Common.Duplicate", new ItemCall(_EditBar.DuplicateItem));
      _CallMap.Add("Tool.Common.Delete", new ItemCall(_EditBar.deleteItem));
      _CallMap.Add("Tool.Common.MarkAll", new ItemCall(_EditBar.selectAll));
      _CallMap.Add("Tool.Common.Print", new ItemCall(_PictureBar.PrintPicture));
      _CallMap.Add("Tool.Common.PrintPreview", new ItemCall(_PictureBar.PrintPreview));

      // Switch
      _CallMap.Add("Tool.Picture.ModeMontage", new ItemCall(ModeMontage));
      _CallMap.Add("Tool.Picture.ModeDrawing", new ItemCall(ModeDrawing));
      _CallMap.Add("Tool.Picture.ModeAnimation", new ItemCall(ModeAnimation));

      // Elements
      _CallMap.Add("Tool.Picture.Control.DynamicSymbol", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.DynamicSlideIn", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.ImageView", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.NumericFields.NumDigit", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.NumericFields.BoolDigit", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.BarDiagram", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.TextFields.DynamicText", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.TextFields.ConstText", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.TextFields.Labe", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.SlideButton", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.ExtendedButton", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.Checkbox", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.Combobox", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.Slider", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.Container", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.Control.PictureArea", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.DataGrid", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.CurveDiagram", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.Report", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.WebBrowser", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.Wizard", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.HelpControl", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.PieChart", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.QRCode", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.TreeControl", new ItemCall(CreatePictureItem));
      _CallMap.Add("Tool.Picture.SysControl.CustomControl", new ItemCall(CreatePictureItem));

      // Draw-Mode
      _CallMap.Add("Tool.Picture.DrawTools.Rectangle", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.RoundedRectangle", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.Ellipse", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.Circle", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.EllipseArc", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.CircleArc", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.Line", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.Freehand", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.Text", new ItemCall(DrawPrimitive));
      _CallMap.Add("Tool.Picture.DrawTools.Picture", new ItemCall(DrawPrimitive));

      // Font keys all run FormattingFont, which reapplies the form's current font settings to the
      // selection whichever font tool fired.
      _CallMap.Add("Tool.Picture.Font.Family", new ItemCall(FormattingFont));
      _CallMap.Add("Tool.Picture.Font.Size", new ItemCall(FormattingFont));
      _CallMap.Add("Tool.Picture.Font.Bold", new ItemCall(FormattingFont));
      _CallMap.Add("Tool.Picture.Font.Italic", new ItemCall(FormattingFont));
      _CallMap.Add("Tool.Picture.Font.Underline", new ItemCall(FormattingFont));
      _CallMap.Add("Tool.Picture.Font.CrossedOut", new ItemCall(FormattingFont));

      // Pen, foreground and background colors share UpdateColor, which locates the popup palette
      // through _ToolbarKey; the gradient key opens a dialog instead.
      _CallMap.Add("Tool.Picture.Pen.Color", new ItemCall(UpdateColor));
      _CallMap.Add("Tool.Picture.Color.Foreground", new ItemCall(UpdateColor));
      _CallMap.Add("Tool.Picture.Color.Background", new ItemCall(UpdateColor));
      _CallMap.Add("Tool.Picture.Color.Gradient", new ItemCall(ShowGradientDialog));

      _CallMap.Add("Tool.Picture.Style.LineWidth", new ItemCall(UpdateLineWeight));
      _CallMap.Add("Tool.Picture.Style.LineStyle", new ItemCall(UpdateLinePattern));
      _CallMap.Add("Tool.Picture.Style.LineStart", new ItemCall(UpdateStartCaps));
      _CallMap.Add("Tool.Picture.Style.LineEnd", new ItemCall(UpdateEndCaps));
      _CallMap.Add("Tool.Picture.Style.FillStyle", new ItemCall(UpdateFillPattern));

      _CallMap.Add("Tool.Picture.Alignment.Left", new ItemCall(LeftItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.Middle", new ItemCall(MiddleItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.Right", new ItemCall(RightItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.Top", new ItemCall(TopItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.Bottom", new ItemCall(BottomItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.Horizontal", new ItemCall(HorzDeltaItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.Vertical", new ItemCall(VertDeltaItemAlign));
      _CallMap.Add("Tool.Picture.Alignment.SameWidth", new ItemCall(SetHorzSameSize));
      _CallMap.Add("Tool.Picture.Alignment.SameHeight", new ItemCall(SetVertSameSize));
      _CallMap.Add("Tool.Picture.Alignment.SameSize", new ItemCall(SetSameSize));
      // These four alignment keys reuse the same EditToolbar z-order handlers as the OneUp,
      // OneDown, ToTop and ToBottom menu keys further down.
      _CallMap.Add("Tool.Picture.Alignment.OnTop", new ItemCall(_EditBar.ItemToTop));
      _CallMap.Add("Tool.Picture.Alignment.OnBottom", new ItemCall(_EditBar.ItemToBottom));
      _CallMap.Add("Tool.Picture.Alignment.LevelUp", new ItemCall(_EditBar.ItemOneUp));
      _CallMap.Add("Tool.Picture.Alignment.LevelDown", new ItemCall(_EditBar.ItemOneDown));

      // NewClass and NewPicture are named through the type DesignerForm, so they bind to static
      // methods rather than to this form instance.
      _CallMap.Add("Tool.Picture.NewClass", new ItemCall(DesignerForm.NewClass));
      _CallMap.Add("Tool.Picture.NewPicture", new ItemCall(DesignerForm.NewPicture));
      _CallMap.Add("Tool.Picture.OpenPicture", new ItemCall(_PictureBar.openPictureList));
      _CallMap.Add("Tool.Picture.OpenClass", new ItemCall(_PictureBar.openTemplateList));
      _CallMap.Add("Tool.Picture.SaveAsPicture", new ItemCall(_PictureBar.SavePictureAs));
      _CallMap.Add("Tool.Picture.DeletePicture", new ItemCall(_PictureBar.DeletePicture));
      _CallMap.Add("Tool.Picture.DeleteClass", new ItemCall(_PictureBar.DeleteTemplate));
      _CallMap.Add("Tool.Picture.ExportPicture", new ItemCall(MakePictureExport));
      _CallMap.Add("Tool.Picture.ImportPicutre", new ItemCall(MakePictureImport));
      _CallMap.Add("Tool.Picture.BitmapManagement", new ItemCall(DoOpenBitmapDialog));

      // Grid Handling
      _CallMap.Add("Tool.Picture.ShowGrid", new ItemCall(toggleGridDisplay));
      _CallMap.Add("Tool.Picture.ActivateGrid", new ItemCall(toggleGridEnable));
      _CallMap.Add("Tool.Picture.SetupGrid", new ItemCall(setGridOrigin));
      _CallMap.Add("Tool.Picture.SimulationSettings", new ItemCall(ShowAnimationSettings));
      // These three handlers live on the form itself and act on its secondary or fullscreen
      // window.
      _CallMap.Add("Tool.Picture.ShowInWindow", new ItemCall(_Form.ToggleSecondaryWindow));
      _CallMap.Add("Tool.Picture.ToggleFullscreen", new ItemCall(_Form.ToggleFullscreenMode));
      _CallMap.Add("Tool.Picture.FullscreenOnSecondScreen", new ItemCall(_Form.ShowOnSecondScreen));

      _CallMap.Add(ToolbarHandler.ShowBitmap, new ItemCall(DoShowBitmap));
      _CallMap.Add(ToolbarHandler.TransparentBitmap, new ItemCall(ToggleTransparentBitmap));
      // From Menus
      _CallMap.Add(ToolbarHandler.Copy, new ItemCall(_EditBar.copyItem));
      _CallMap.Add(ToolbarHandler.Cut, new ItemCall(_EditBar.cutItem));
      _CallMap.Add(ToolbarHandler.Delete, new ItemCall(_EditBar.deleteItem));
      _CallMap.Add(ToolbarHandler.PasteOffset, new ItemCall(_EditBar.pasteItemWithOffset));
      _CallMap.Add(ToolbarHandler.ChangeClass, new ItemCall(DoChangeClass));
      _CallMap.Add(ToolbarHandler.OneUp, new ItemCall(_EditBar.ItemOneUp));
      _CallMap.Add(ToolbarHandler.OneDown, new ItemCall(_EditBar.ItemOneDown));
      _CallMap.Add(ToolbarHandler.ToTop, new ItemCall(_EditBar.ItemToTop));
      _CallMap.Add(ToolbarHandler.ToBottom, new ItemCall(_EditBar.ItemToBottom));

      _CallMap.Add(ToolbarHandler.LayerOneUp, new ItemCall(_EditBar.LayerOneUp));
      _CallMap.Add(ToolbarHandler.LayerOneDown, new ItemCall(_EditBar.LayerOneDown));
      _CallMap.Add(ToolbarHandler.LayerToTop, new ItemCall(_EditBar.LayerToTop));
      _CallMap.Add(ToolbarHandler.LayerToBottom, new ItemCall(_EditBar.LayerToBottom));

      _CallMap.Add(ToolbarHandler.Undo, new ItemCall(_EditBar.UndoCommand));
      _CallMap.Add(ToolbarHandler.Redo, new ItemCall(_EditBar.RedoCommand));
      // Undo and redo bracketing steps are exposed as separate keys so callers can run
      // EditToolbar's before and after hooks around an undo or redo.
      _CallMap.Add(ToolbarHandler.BeforeUndoRedo, new ItemCall(_EditBar.BeforeUndoRedoCommand));
      _CallMap.Add(ToolbarHandler.AfterUndoRedo, new ItemCall(_EditBar.AfterUndoRedoCommand));
      _CallMap.Add(ToolbarHandler.ViewStack, new ItemCall(_EditBar.ViewStack));

      _CallMap.Add(ToolbarHandler.UnGroup, new ItemCall(_GroupBar.UngroupItem));
      _CallMap.Add(ToolbarHandler.DoGroup, new ItemCall(_GroupBar.GroupItem));
      _CallMap.Add(ToolbarHandler.DoGroupAs, new ItemCall(_GroupBar.GroupItemAs));
      _CallMap.Add(ToolbarHandler.DoElementsAs, new ItemCall(_GroupBar.GroupElementsAs));
      _CallMap.Add(ToolbarHandler.DoExit, new ItemCall(Exit));
      _CallMap.Add(ToolbarHandler.ShowInstanceKey, new ItemCall(ShowInstance));
      _CallMap.Add(ToolbarHandler.ShowTypeKey, new ItemCall(ShowType));
      _CallMap.Add(ToolbarHandler.BrowseTypeKey, new ItemCall(BrowseType));
      _CallMap.Add(ToolbarHandler.ShowMetaDataKey, new ItemCall(ShowMetaData));
      _CallMap.Add(ToolbarHandler.DrawMode, new ItemCall(EnterDraw));

      _CallMap.Add(ToolbarHandler.PromoteSymbol, new ItemCall(_PromoteBar.DynamicSymbol));
      _CallMap.Add(ToolbarHandler.PromoteSlideIn, new ItemCall(_PromoteBar.DynSlideIn));
      _CallMap.Add(ToolbarHandler.PromoteText, new ItemCall(_PromoteBar.DynamicText));
      _CallMap.Add(ToolbarHandler.PromoteConstantText, new ItemCall(_PromoteBar.ConstantText));
      _CallMap.Add(ToolbarHandler.PromoteNumericDigit, new ItemCall(_PromoteBar.DynamicNumericDigit));
      _CallMap.Add(ToolbarHandler.PromoteBooleanDigit, new ItemCall(_PromoteBar.DynamicBooleanDigit));
      _CallMap.Add(ToolbarHandler.PromoteBar, new ItemCall(_PromoteBar.DynamicBar));
      _CallMap.Add(ToolbarHandler.PromoteCheckbox, new ItemCall(_PromoteBar.CheckBox));
      _CallMap.Add(ToolbarHandler.PromoteRadioButton, new ItemCall(_PromoteBar.RadioButton));
      _CallMap.Add(ToolbarHandler.PromoteCombobox, new ItemCall(_PromoteBar.ComboBox));
      _CallMap.Add(ToolbarHandler.PromoteTrackbar, new ItemCall(_PromoteBar.TrackBar));

      _CallMap.Add(ToolbarHandler.HorzMirrorItem, new ItemCall(HorizontalItemMirror));
      _CallMap.Add(ToolbarHandler.VertMirrorItem, new ItemCall(VerticalItemMirror));
      _CallMap.Add(ToolbarHandler.CollectionLayout, new ItemCall(SetCollectionLayout));
      // Add to library
      _CallMap.Add(ToolbarHandler.AddToLib, new ItemCall(AddItemsToLibrary));

      // Creating of AO
      _CallMap.Add(ToolbarHandler.CreateAO, new ItemCall(GroupPicElements));
      _CallMap.Add(ToolbarHandler.Arrange, new ItemCall(GroupPicElements));
      _CallMap.Add(ToolbarHandler.ReArrange, new ItemCall(UnGroupPicElements));

      // Structure instances assignment
      _CallMap.Add(ToolbarHandler.AssignStructInstance, new ItemCall(AssignStructInstToAO));
      _CallMap.Add(ToolbarHandler.DeleteStructInstance, new ItemCall(DeleteStructInstFromAO));

      // Layout Variant handling
      _CallMap.Add(ToolbarHandler.AddLayoutVariant, new ItemCall(AddNewLayout));
      _CallMap.Add(ToolbarHandler.CopyLayoutVariant, new ItemCall(CopyLayout));
      _CallMap.Add(ToolbarHandler.DeleteLayoutVariant, new ItemCall(DeleteLayout));
      _CallMap.Add(ToolbarHandler.AddContainerToLayout, new ItemCall(ContainerToLayout));
      _CallMap.Add(ToolbarHandler.MoveContainerToLayout, new ItemCall(MoveContainer));
      _CallMap.Add(ToolbarHandler.RemoveContainerFromLayout, new ItemCall(ContainerFromLayout));
    }

    /// <summary>
    /// Builds each shared predicate delegate once and reuses it for many keys, so a change to one
    /// predicate method affects every key mapped to it.
    /// </summary>
    private void initializeEnableMap()
    {
      _EnableMap = new Dictionary<string, CheckCall>();
      // Common purpose
      CheckCall hasSelElements = HasSelectionButNotInAnimationMode;
      CheckCall hasContainerSelElements = HasContainerSelectionButNotInAnimationMode;
      CheckCall hasBitmapSelElement = HasBitmapButNotInAnimationMode;
      CheckCall hasMoreSelectionButNotInAnimationMode = HasMoreSelectionButNotInAnimationMode;
      CheckCall hasAlignSelectionButNotInAnimationMode = HasAlignSelectionButNotInAnimationMode;
      CheckCall canDoCut = CanDoCut;
      CheckCall isLibraryMode = CheckLibraryMode;
      CheckCall InAnimation = SimulationModeDisabled;
      CheckCall neverEnabled = delegate() { return false; };

      // depending on assembly mode
      CheckCall InAssemblyMode = AssemblyMode;

      // Page Elements
      CheckCall ContainerAllowed = this.ContainerAllowed;
      CheckCall PictureAreaAllowed = this.PictureAreaAllowed;
      CheckCall ChartAllowed = this.ChartAllowed;
      CheckCall DataGridAllowed = this.DataGridAllowed;
      CheckCall ReportAllowed = this.ReportAllowed;
      CheckCall WizardAllowed = this.WizardAllowed;
      CheckCall HelpCtrlAllowed = this.HelpCtrlAllowed;

      // order from toolstrip
      _EnableMap.Add(ToolbarHandler.OneUp, hasSelElements);
      _EnableMap.Add(ToolbarHandler.OneDown, hasSelElements);
      _EnableMap.Add(ToolbarHandler.ToTop, hasSelElements);
      _EnableMap.Add(ToolbarHandler.ToBottom, hasSelElements);
      _EnableMap.Add(ToolbarHandler.LayerOneUp, hasContainerSelElements);
      _EnableMap.Add(ToolbarHandler.LayerOneDown, hasContainerSelElements);
      _EnableMap.Add(ToolbarHandler.LayerToTop, hasContainerSelElements);
      _EnableMap.Add(ToolbarHandler.LayerToBottom, hasContainerSelElements);
      _EnableMap.Add(ToolbarHandler.Undo, CanUndo);
      _EnableMap.Add(ToolbarHandler.Redo, CanRedo);
      _EnableMap.Add(ToolbarHandler.ViewStack, CanViewStack);
      _EnableMap.Add(ToolbarHandler.ShowBitmap, hasSelElements);
      _EnableMap.Add(ToolbarHandler.TransparentBitmap, hasBitmapSelElement);

      // CheckDrawingModeState returns true in every case, but evaluating it also swaps the drawing
      // button's icon, so each enable query keeps that icon current.
      _EnableMap.Add("Tool.Picture.ModeDrawing", CheckDrawingModeState);
      _EnableMap.Add("Tool.Common.Paste", CanPaste);
      _EnableMap.Add("Tool.Common.Copy", hasSelElements);
      _EnableMap.Add("Tool.Common.Cut", canDoCut);
      _EnableMap.Add("Tool.Common.Duplicate", hasSelElements);
      // Select-all depends only on the picture having items and, unlike most entries, stays
      // enabled during animation.
      _EnableMap.Add("Tool.Common.MarkAll", _EditBar.PictureHasItems);
      _EnableMap.Add("Tool.Common.Delete", hasSelElements);
      // Search and Replace follow only the visibility of the page's attribute control, with no
      // selection or mode condition.
      _EnableMap.Add("Tool.Common.Search", FindAndReplaceEnabled);
      _EnableMap.Add("Tool.Common.Replace", FindAndReplaceEnabled);
      _EnableMap.Add("Tool.Common.Print", _PictureBar.PrintPictureEnable);
      _EnableMap.Add("Tool.Common.PrintPreview", _PictureBar.PrintPictureEnable);
      _EnableMap.Add("Tool.Picture.Control.DynamicSymbol", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.DynamicSlideIn", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.SysControl.ImageView", InAssemblyMode);
      // The "NumericFields" and "TextFields" entries cover the group tools that hold the digit and
      // text element tools, so the group and its children share one rule.
      _EnableMap.Add("Tool.Picture.Control.NumericFields", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.NumericFields.NumDigit", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.NumericFields.BoolDigit", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.BarDiagram", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.TextFields", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.TextFields.DynamicText", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.TextFields.ConstText", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.TextFields.Labe", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.SlideButton", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.ExtendedButton", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.Checkbox", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.Combobox", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.Control.Slider", InAssemblyMode);
      // Container and picture-area tools are additionally refused in template pictures; data grid,
      // chart, report, wizard and help tools also need a project feature.
      _EnableMap.Add("Tool.Picture.Control.Container", ContainerAllowed);
      _EnableMap.Add("Tool.Picture.Control.PictureArea", PictureAreaAllowed);
      _EnableMap.Add("Tool.Picture.SysControl.DataGrid", DataGridAllowed);
      _EnableMap.Add("Tool.Picture.SysControl.CurveDiagram", ChartAllowed);
      _EnableMap.Add("Tool.Picture.SysControl.Report", ReportAllowed);
      _EnableMap.Add("Tool.Picture.SysControl.WebBrowser", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.SysControl.Wizard", WizardAllowed);
      _EnableMap.Add("Tool.Picture.SysControl.HelpControl", HelpCtrlAllowed);
      _EnableMap.Add("Tool.Picture.SysControl.PieChart", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.SysControl.QRCode", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.SysControl.TreeControl", InAssemblyMode);
      _EnableMap.Add("Tool.Picture.SysControl.CustomControl", InAssemblyMode);
      // The draw-tool gallery needs only animation to be off, not draw mode, because DrawPrimitive
      // enters draw mode itself when needed.
      _EnableMap.Add("Tool.Picture.DrawTools", InAnimation);
      _EnableMap.Add("Tool.Picture.Alignment.Left", hasAlignSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.Middle", hasAlignSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.Right", hasAlignSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.Top", hasAlignSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.Bottom", hasAlignSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.Horizontal", hasAlignSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.Vertical", hasAlignSelectionButNotInAnimationMode);
      // Same-size commands use the "more selection" test, while the position alignments use the
      // separate align-selection test.
      _EnableMap.Add("Tool.Picture.Alignment.SameWidth", hasMoreSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.SameHeight", hasMoreSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.SameSize", hasMoreSelectionButNotInAnimationMode);
      _EnableMap.Add("Tool.Picture.Alignment.OnTop", hasSelElements);
      _EnableMap.Add("Tool.Picture.Alignment.OnBottom", hasSelElements);
      _EnableMap.Add("Tool.Picture.Alignment.LevelUp", hasSelElements);
      _EnableMap.Add("Tool.Picture.Alignment.LevelDown", hasSelElements);
      _EnableMap.Add("Tool.Picture.SaveAsPicture", _PictureBar.SavePictureEnable);
      _EnableMap.Add("Tool.Picture.DeletePicture", CanDeletePicture);
      // Picture export and import are enabled only in library mode, which CheckLibraryMode defines
      // as no picture open and the library open.
      _EnableMap.Add("Tool.Picture.ExportPicture", isLibraryMode);
      _EnableMap.Add("Tool.Picture.ImportPicutre", isLibraryMode);
      _EnableMap.Add("Tool.Picture.BitmapManagement", AssemblyMode);
      // Simulation settings are enabled only while animation runs, the reverse of almost every
      // other predicate here.
      _EnableMap.Add("Tool.Picture.SimulationSettings", _SimulationBar.AnimationEnabled);
      _EnableMap.Add("Tool.Picture.ShowInWindow", _Form.CheckSecWindowAvailable);
      _EnableMap.Add("Tool.Picture.ToggleFullscreen", _Form.IsSecWindowFullscreenAvailable);
      _EnableMap.Add("Tool.Picture.FullscreenOnSecondScreen", MoreThenOneScreenAvailable);
    }

    /// <summary>
    /// Fullscreen on a second screen needs more than one monitor and an available secondary window.
    /// </summary>
    private bool MoreThenOneScreenAvailable()
    {
      // The && short-circuits, so with a single monitor (AllScreens.Length of 1)
      // CheckSecWindowAvailable is never called and the result is false.
      return (Screen.AllScreens.Length > 1) && _Form.CheckSecWindowAvailable();
    }

    // Enable copy,cut or delete only if picture is not in simulation
    private bool CanDoCut()
    {
      // The panel's cut test must pass and animation must be off; Cut uses this, while Copy and
      // Delete use the plain selection predicate.
      return _Form.AssemblyPanel.CutEnable() && SimulationModeDisabled();
    }

    /// <summary>
    /// checks if we are creating a symbol.
    /// </summary>
    /// <returns></returns>
    private bool InDrawMode()
    {
      // Draw mode is read straight from the assembly panel state, so no flag is cached in this
      // class.
      return _Form.AssemblyPanel.State.DrawMode;
    }

    /// <summary>
    /// checks if we are (not?) in animation
    /// </summary>
    /// <returns></returns>
    private bool SimulationModeDisabled()
    {
      // True when animation is not running; it is the common guard combined into most predicates
      // in this class.
      return !_SimulationBar.AnimationEnabled();
    }

    /// <summary>
    /// checks if we are in context of an assembly ...
    /// </summary>
    /// <returns></returns>
    private bool AssemblyMode()
    {
      // Example: draw mode on and animation off gives !true && true, which is false, so
      // assembly-only tools are disabled while drawing.
      return (!InDrawMode()) && SimulationModeDisabled();
    }

    private bool ContainerAllowed()
    {
      // Reads the open picture's template flag, so this predicate expects a picture to be loaded
      // in the panel.
      return AssemblyMode() && !_Form.AssemblyPanel.State.Picture.IsTemplatePicture;
    }

    private bool PictureAreaAllowed()
    {
      return AssemblyMode() && !_Form.AssemblyPanel.State.Picture.IsTemplatePicture;
    }

    private bool ChartAllowed()
    {
      // The curve-diagram tool depends on the project having the RecorderAssigner feature.
      return AssemblyMode() && ProjectInfoPortal.HasFeature(DesignerNodeType.RecorderAssigner);
    }

    private bool DataGridAllowed()
    {
      // The data grid is allowed if the project has either the LogDisplay or the LogServer
      // feature.
      return AssemblyMode() && (ProjectInfoPortal.HasFeature(DesignerNodeType.LogDisplay) ||
                                ProjectInfoPortal.HasFeature(DesignerNodeType.LogServer));
    }

    private bool ReportAllowed()
    {
      return AssemblyMode() && ProjectInfoPortal.HasFeature(DesignerNodeType.InteractiveReport);
    }

    private bool WizardAllowed()
    {
      return AssemblyMode() && ProjectInfoPortal.HasFeature(DesignerNodeType.Wizard);
    }

    private bool HelpCtrlAllowed()
    {
      return AssemblyMode() && ProjectInfoPortal.HasFeature(DesignerNodeType.HelpControl);
    }

    /// <summary>
    /// These five predicates share one shape: animation must be off and then a specific EditToolbar
    /// selection test must pass; the animation test runs first, so the selection test is skipped
    /// during animation.
    /// </summary>
    private bool HasSelectionButNotInAnimationMode()
    {
      return SimulationModeDisabled() && _EditBar.PictureHasSelection();
    }

    private bool HasContainerSelectionButNotInAnimationMode()
    {
      return SimulationModeDisabled() && _EditBar.PictureHasContainerSelection();
    }

    private bool HasAlignSelectionButNotInAnimationMode()
    {
      return SimulationModeDisabled() && _EditBar.HasAlignSelection();
    }

    private bool HasMoreSelectionButNotInAnimationMode()
    {
      return SimulationModeDisabled() && _EditBar.PictureHasMoreSelection();
    }

    private bool HasBitmapButNotInAnimationMode()
    {
      return SimulationModeDisabled() && _EditBar.PictureHasBitmapSelection();
    }

    /// <summary>
    /// Paste needs item data on the clipboard and animation off.
    /// </summary>
    private bool CanPaste()
    {
      return _EditBar.ClipboardHasItemData() && SimulationModeDisabled();
    }

    /// <summary>
    /// Undo, redo and view-stack availability come from EditToolbar's command history, each also
    /// requiring animation off.
    /// </summary>
    private bool CanUndo()
    {
      return _EditBar.HasUndoCommands() && SimulationModeDisabled();
    }

    private bool CanRedo()
    {
      return _EditBar.HasRedoCommands() && SimulationModeDisabled();
    }

    private bool CanViewStack()
    {
      return _EditBar.HasViewStack() && SimulationModeDisabled();
    }

    /// <summary>
    /// Delete-picture combines PictureToolbar's own rule with animation off.
    /// </summary>
    private bool CanDeletePicture()
    {
      return _PictureBar.DeletePictureEnable() && SimulationModeDisabled();
    }

    private bool FindAndReplaceEnabled()
    {
      // Casts the parent node's page to DesignerPageBase and returns the visibility of its
      // attribute control.
      return ((DesignerPageBase)_Form.ParentNode.Page).AttributeControl.Visible;
    }

    /// <summary>
    /// Tri-state result: true or false from the mapped predicate, or null when the key has no rule,
    /// letting the caller tell "no rule" from "disabled".
    /// </summary>
    public bool? EnableCheck(string Key)
    {
      // Check if the button is enable
      if (_EnableMap.ContainsKey(Key))
        return _EnableMap[Key]();

      return null;
    }

    /// <summary>
    /// Opens the shared bitmap selection dialog showing the bitmap behind the first graphic of the
    /// first selected item; it expects a non-empty selection, which the ShowBitmap enable rule
    /// provides.
    /// </summary>
    public void DoShowBitmap()
    {
      IProjectData prjData = _Form.ParentPage.Component.PrjData;
      GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapPortal port = prjData.PortalReg.GetPortal<GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapPortal>();
      // The first graphic's ID is used as the bitmap key; when the portal returns null the method
      // does nothing.
      GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap bitmap = port.Get(_Form.AssemblyPanel.State.SelectedItems[0].Graphic[0].ID);
      if (bitmap != null)
      {
        // Open selection browser
        ISelectionDialog diag = (ISelectionDialog)prjData.DialogReg.GetDialogByDbKey("BitmapSelection");
        if (diag != null)
        {
          // The selection is reset before the bitmap is added, so the dialog shows only this
          // bitmap as selected.
          diag.ResetSelection();
          // OK is disabled while the dialog shows and enabled again afterward, so the same dialog
          // taken from the registry next time has its OK button back.
          diag.SetOKButton(false);
          diag.Selection.RefObjects.Add(bitmap.GetReferenceObject());
          diag.ShowDialog();
          diag.SetOKButton(true);
        }
      }
    }

    /// <summary>
    /// Same registry dialog as DoShowBitmap but with no preselection, again with OK disabled only
    /// while it is shown.
    /// </summary>
    public void DoOpenBitmapDialog()
    {
      IProjectData prjData = _Form.ParentPage.Component.PrjData;
      // Open selection browser
      ISelectionDialog diag = (ISelectionDialog)prjData.DialogReg.GetDialogByDbKey("BitmapSelection");
      if (diag != null)
      {
        diag.ResetSelection();
        diag.SetOKButton(false);
        diag.ShowDialog();
        diag.SetOKButton(true);
      }
    }

    /// <summary>
    /// The property is written only when the value actually changes; SnapToGrid and NoGridSnap
    /// below write unconditionally.
    /// </summary>
    private void ShowGrid()
    {
      // visibility of grid
      if (!DesignState.Instance.Default.Grid.GridDisplay)
        DesignState.Instance.Default.Grid.GridDisplay = true;
    }

    private void HideGrid()
    {
      // visibility of grid
      if (DesignState.Instance.Default.Grid.GridDisplay)
        DesignState.Instance.Default.Grid.GridDisplay = false;
    }

    private void SnapToGrid()
    {
      // magnetical grid on/off
      DesignState.Instance.Default.Grid.SnapToGrid = true;
    }

    private void NoGridSnap()
    {
      // magnetical grid on/off
      DesignState.Instance.Default.Grid.SnapToGrid = false;
    }

    /// <summary>
    /// Toggle helpers read the current grid flag from the global design state and call the matching
    /// setter, so the state is shared across all designer forms.
    /// </summary>
    private void toggleGridDisplay()
    {
      if (DesignState.Instance.Default.Grid.GridDisplay)
      {
        HideGrid();
      }
      else
      {
        ShowGrid();
      }
    }

    private void toggleGridEnable()
    {
      if (DesignState.Instance.Default.Grid.SnapToGrid)
      {
        NoGridSnap();
      }
      else
      {
        SnapToGrid();
      }
    }

    /// <summary>
    /// The grid origin is set only when the assembly panel is visible; otherwise the command does
    /// nothing.
    /// </summary>
    private void setGridOrigin()
    {
      if (_Form.IsAssemblyPanelVisible)
        _Form.AssemblyPanel.SetGridOrigin();
    }

    /// <summary>
    /// Switches to draw mode.
    /// If exactly one symbol is selected, it is ungrouped.
    /// </summary>
    private void GotoDrawSymbol()
    {
      // With exactly one symbol selected the symbol is ungrouped; otherwise the selection is
      // cleared before draw mode starts, so drawing begins with nothing selected.
      if (_Form.AssemblyPanel.State.IsExactlyOneSymbolItemSelected())
        _GroupBar.UngroupItem();
      else
      {
        _Form.AssemblyPanel.State.ClearSelectedItems();
        _GroupBar.EnterDraw();
      }
    }

    /// <summary>
    /// Returns the Colorportal if exit.
    /// </summary>
    /// <returns>Colorportal or null</returns>
    private ColorPortal GetColorPortal()
    {
      // Casts the page's picture portal to PicturePortalBase and asks its register for a
      // ColorPortal; the cast throws if the portal has another type.
      return ((PicturePortalBase)_Form.ParentPage.PictPortal).PortalRegister.GetPortal<ColorPortal>();
    }

    /// <summary>
    /// Returns the PictureelementPortal if exit.
    /// </summary>
    /// <returns>InstancePortal or null</returns>
    private InstancePortal GetInstancePortal()
    {
      return ((PicturePortalBase)_Form.ParentPage.PictPortal).PortalRegister.GetPortal<InstancePortal>();
    }

    /// <summary>
    /// Return if the clipboard is not empty.
    /// </summary>
    /// <returns>true => not empty</returns>
    public bool ClipboardHasItemData()
    {
      return _EditBar.ClipboardHasItemData();
    }

    /// <summary>
    /// Changes the offset.
    /// </summary>
    public Size ItemOffset
    {
      // Write-only property; the offset is stored in EditToolbar for its offset-based paste.
      set { _EditBar.ItemOffset = value; }
    }

    /// <summary>
    /// Removes the clipboard data.
    /// </summary>
    /// <returns>true => Succesful</returns>
    public bool RemoveClipboardData()
    {
      return _EditBar.RemoveClipboardData();
    }

    /// <summary>
    /// Deletes the temporary elements.
    /// </summary>
    public void DeleteTempElements()
    {
      // Delegates to EditToolbar to remove the temporary business objects created for a cut.
      _EditBar.DeleteTempBOForCut();
    }

    /// <summary>
    /// Groups the item as..
    /// </summary>
    public void GrouptItemAs()
    {
      // Leaves draw mode: if the drawing picture holds any items they are grouped on exit,
      // otherwise draw mode is just exited. Example: an empty drawing (Items.Length 0) takes the
      // Exit branch.
      if (_Form.AssemblyPanel.State.DrawingPicture.Items.Length != 0)
      {
        _GroupBar.GroupItemByExitDrawMode();
      }
      else
      {
        _GroupBar.Exit();
      }
    }
    /// <summary>
    /// Groups the item as.
    /// </summary>
    public void AutoGroupItemAs()
    {
      _GroupBar.AutoGroupItemAs();
    }

    /// <summary>
    /// Leaves the draw mode.
    /// </summary>
    public void Exit()
    {
      _GroupBar.Exit();
    }

    /// <summary>
    /// Leaves the draw mode.
    /// </summary>
    public void ExitOnClose()
    {
      _GroupBar.ExitOnClose();
    }

    /// <summary>
    /// Enters the draw mode.
    /// </summary>
    public void EnterDraw()
    {
      // Enters draw mode through GotoDrawSymbol, so a single selected symbol is ungrouped;
      // EnterDrawForNewSymbol below skips that check and always starts empty.
      GotoDrawSymbol();
    }

    /// <summary>
    /// Enters the draw mode.
    /// </summary>
    public void EnterDrawForNewSymbol()
    {
      _GroupBar.EnterDraw();
    }

    /// <summary>
    /// Format font.
    /// </summary>
    public void FormattingFont()
    {
      // Font changes are applied by the form from its own font state, so this handler only
      // triggers the update.
      _Form.UpdateSelectedFont();
    }

    /// <summary>
    /// Handles the line weight
    /// </summary>
    public void UpdateLineWeight()
    {
      // Finds the tool that raised the call through _ToolbarKey; if it is not a popup container or
      // its control is not the expected type, the call does nothing. The four handlers that follow
      // use the same pattern with their own control types.
      PopupControlContainerTool popup = _frameToolbarsManager.GetTool(_ToolbarKey) as PopupControlContainerTool;
      if (popup != null)
      {
        LineWeightControl ctrl = popup.Control as LineWeightControl;
        if (ctrl != null)
          ctrl.UpdateLineWeight();
      }
    }

    /// <summary>
    /// Handles the line pattern.
    /// </summary>
    public void UpdateLinePattern()
    {

      PopupControlContainerTool popup = _frameToolbarsManager.GetTool(_ToolbarKey) as PopupControlContainerTool;
      if (popup != null)
      {
        LinePatternControl ctrl = popup.Control as LinePatternControl;
        if (ctrl != null)
          ctrl.UpdateLinePattern();
      }
    }

    /// <summary>
    /// Handles the start caps.
    /// </summary>
    public void UpdateStartCaps()
    {

      PopupControlContainerTool popup = _frameToolbarsManager.GetTool(_ToolbarKey) as PopupControlContainerTool;
      if (popup != null)
      {
        StartCapControl ctrl = popup.Control as StartCapControl;
        if (ctrl != null)
          ctrl.UpdateLineCaps();
      }
    }

    /// <summary>
    /// Handles the end caps.
    /// </summary>
    public void UpdateEndCaps()
    {

      PopupControlContainerTool popup = _frameToolbarsManager.GetTool(_ToolbarKey) as PopupControlContainerTool;
      if (popup != null)
      {
        EndCapControl ctrl = popup.Control as EndCapControl;
        if (ctrl != null)
          ctrl.UpdateLineCaps();
      }
    }

    /// <summary>
    /// Handles the fill pattern.
    /// </summary>
    public void UpdateFillPattern()
    {
      PopupControlContainerTool popup = _frameToolbarsManager.GetTool(_ToolbarKey) as PopupControlContainerTool;
      if (popup != null)
      {
        FillPatternControl ctrl = popup.Control as FillPatternControl;
        if (ctrl != null)
          ctrl.UpdateFillPattern();
      }
    }

    /// <summary>
    /// Handles the colors.
    /// </summary>
    public void UpdateColor()
    {
        PopupControlContainerTool popup = _frameToolbarsManager.GetTool(_ToolbarKey) as PopupControlContainerTool;
        if (popup != null)
        {
            // The palette control applies its chosen value; the pen, foreground and background
            // keys all reach the same palette type and are told apart only by which tool's popup
            // is found.
            OfficeColorPaletteControl ctrl = popup.Control as OfficeColorPaletteControl;
            if (ctrl != null)
                ctrl.UpdateColorValue();
        }
    }

    /// <summary>
    /// Draws the drawing primitives.
    /// </summary>
    public void DrawPrimitive()
    {
      // The gallery is fetched with a hard cast, so the "Tool.Picture.DrawTools" tool must exist
      // and be a PopupGalleryTool; with no selected gallery item the method returns.
      PopupGalleryTool galleryTool = (PopupGalleryTool)_frameToolbarsManager.GetTool("Tool.Picture.DrawTools");
      GalleryToolItem toolItem = galleryTool.SelectedItem;
      if (toolItem == null)
        return;
      // Draw mode is entered before the primitive is handed over, so StateHandler always receives
      // it while in draw mode; the item's Tag must hold a DrawPrimitives value.
      if (!_Form.AssemblyPanel.State.DrawMode)
        EnterDraw();
      // handle gallery button options
      _Form.AssemblyPanel.StateHandler.DrawPrimitive((DrawPrimitives)toolItem.Tag);
    }

    /// <summary>
    /// Enters the tool browser draw.
    /// </summary>
    /// <param name="DrawItem">The draw item.</param>
    public void EnterToolBrowserDraw(StaticSymbol DrawItem)
    {
        _GroupBar.EnterToolBrowserDraw(DrawItem);
    }

    /// <summary>
    /// Sets a layout manager into the picture.
    /// </summary>
    public void SetCollectionLayout()
    {
      // Delegates to GroupToolbar to set a collection layout on the picture.
      _GroupBar.SetCollectionLayout();
    }

    /// <summary>
    /// Shows the gradient dialog.
    /// </summary>
    public void ShowGradientDialog()
    {
      // Picks the gradient to preselect, shows the gradient dialog, and on OK stores the result as
      // the drawing default and applies it to the selection.
      IGradientSelectDialog dia = _Form.ParentPage.Component.PrjData.DialogReg.GetDialogByDbKey("GradientDialog") as IGradientSelectDialog;
      GradientPortal portal = _Form.ParentPage.Component.PrjData.PortalReg.GetPortal<GradientPortal>();

      Portal refportal = _Form.ParentPage.Component.PrjData.PortalReg.GetPortal<Portal>();

      // selected item, if available
      // if selection is empty, use currently defined rectangle-gradient
      Guid id = DesignState.Instance.Default.Drawing.CGradient.ID;

      if (_Form.AssemblyPanel.State.SelectedItems.Length != 0)
      {
        GradientAttribute g = _Form.AssemblyPanel.State.SelectedItems[0].Graphic.Gradient;
        if ((g != null) && (!g.IsDefault))
        {
          // Check if we should use a BO-id
          if ((!g.IsDefault) && (g.GradientID != Guid.Empty))
          {
            id = g.GradientID;
          }
          else
          {
            // use rectangle-item-ID
            id = g.ID;
          }
        }
      }

      // set gradient to be displayed
      IColorGradient grad = portal.Get(id);

      // The dialog opens with the chosen gradient and with UseFullGradient set to true.
      dia.SelectedGradient = grad;      //use currently selected gradient
      dia.UseFullGradient = true;       //use full gradient

      // Only OK changes anything; on cancel both the default and the selection stay as they were.
      if (dia.ShowDialog(_Form) == DialogResult.OK)
      {
        // store new gradient in def and selected-item!
        GradientInfo selGrad = new GradientInfo(dia.SelectedGradient.GradientStyle,
                                                dia.SelectedGradient.GradientMode,
                                                ((dia.SelectedGradient.StartColor.RealObject) as ExtendedColor).Color,
                                                ((dia.SelectedGradient.EndColor.RealObject) as ExtendedColor).Color,
                                                ((IPropertyOwner)dia.SelectedGradient).IsDefault,
                                                ((IStateBase)dia.SelectedGradient).ID,
                                                dia.SelectedGradient.Name);
        // The default is stored through ForceCGradient, then the selection gets only the gradient
        // ID wrapped in GradientBaseInfo.
        DesignState.Instance.Default.Drawing.ForceCGradient = selGrad;

        if (_Form.AssemblyPanel.State.SelectedItems.Length != 0)
        {
          GradientBaseInfo selGradInf = new GradientBaseInfo(((IStateBase)dia.SelectedGradient).ID);
          PictureItemManager.Instance.SetColorGradient(_Form.AssemblyPanel.State.SelectedItems, selGradInf);
        }
      }
    }

    /// <summary>
    /// Expects a selection, since it reads SelectedItems[0] directly; it flips the first graphic's
    /// transparency when that graphic is a BitmapItem.
    /// </summary>
    public void ToggleTransparentBitmap()
    {
      BitmapItem item = _Form.AssemblyPanel.State.SelectedItems[0].Graphic[0] as BitmapItem;
      PictureItem pItem = _Form.AssemblyPanel.State.SelectedItems[0];
      if (item != null)
      {
        bool flag = item.TransparentFlag;
        if (flag == true)
        {
          // The drawing default fill follows the new flag, so the next bitmap drawn uses the same
          // transparency as the one just toggled.
          DesignState.Instance.Default.Drawing.FillArt = FillStyle.NoTransparent;
          item.TransparentFlag = false;
        }
        else
        {
          DesignState.Instance.Default.Drawing.FillArt = FillStyle.Transparent;
          item.TransparentFlag = true;
        }
      }

      // The selected item is refreshed even when its first graphic was not a bitmap.
      if (pItem != null)
        pItem.RefreshItem();
    }

    /// <summary>
    /// Mirrors the item horizontally.
    /// </summary>
    public void HorizontalItemMirror()
    {
      Mirror(MirrorDirection.Horizontal);
    }

    /// <summary>
    /// Mirrors the item vertically
    /// </summary>
    public void VerticalItemMirror()
    {
      Mirror(MirrorDirection.Vertical);
    }

    /// <summary>
    /// Mirroring is allowed only in draw mode: outside it an information box is shown and false
    /// returned. Inside draw mode the result is true only if something is selected and
    /// PictureManager reports success.
    /// </summary>
    public bool Mirror(MirrorDirection Axis)
    {
      //are we in drawmode ? if not tell the user to use the correct mode.
      if (!_Form.AssemblyPanel.State.DrawMode)
      {
        GALVONIXMessageBox msg = new GALVONIXMessageBox(Res.Text("DlgNoMirror"),
                                              Res.Text("DlgUseCorrect"),
                                              new string[] { Res.Text("DlgClose") }, null);
        msg.Text = Res.Text("DlgInformation");
        msg.ShowDialog();
        return false;
      }
      // The && short-circuits, so an empty selection (SelectedItemLength 0) returns false without
      // calling MirrorItemInPicture.
      return (_Form.AssemblyPanel.State.SelectedItemLength > 0 &&
          PictureManager.Instance.MirrorItemInPicture(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems, Axis));
    }


    /// <summary>
    /// Activates the allignment-mode.
    /// </summary>
    /// <param name="Base">The base.</param>
    /// <returns></returns>
    private PictureManager.AlignBase CurrentAlignment(PictureManager.AlignBase Base)
    {
      // EditToolbar decides the actual alignment to use for the requested base.
      return _EditBar.CurrentAlignment(Base);
    }

    /// <summary>
    /// Lefts the item align.
    /// </summary>
    public void LeftItemAlign()
    {
      // All alignment commands pass the selection's bounding rectangle as the reference frame
      // along with the selected items.
      PictureManager.Instance.ItemAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Left));
    }

    /// <summary>
    /// Middles the item align.
    /// </summary>
    public void MiddleItemAlign()
    {
      PictureManager.Instance.ItemAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Middle));
    }

    /// <summary>
    /// Rights the item align.
    /// </summary>
    public void RightItemAlign()
    {
      PictureManager.Instance.ItemAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Right));
    }

    /// <summary>
    /// Tops the item align.
    /// </summary>
    public void TopItemAlign()
    {
      PictureManager.Instance.ItemAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Top));
    }

    /// <summary>
    /// Bottoms the item align.
    /// </summary>
    public void BottomItemAlign()
    {
      PictureManager.Instance.ItemAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Bottom));
    }

    /// <summary>
    /// Horizontals the delta item align.
    /// </summary>
    public void HorzDeltaItemAlign()
    {
      // Horizontal distribution uses the Left base and vertical distribution the Top base, both
      // through DeltaAlign rather than ItemAlign.
      PictureManager.Instance.DeltaAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Left));
    }

    /// <summary>
    /// Verticals the delta item align.
    /// </summary>
    public void VertDeltaItemAlign()
    {
      PictureManager.Instance.DeltaAlign(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          _Form.AssemblyPanel.State.SelectionBorderRect(), CurrentAlignment(PictureManager.AlignBase.Top));
    }

    /// <summary>
    /// Sets the horz same size.
    /// </summary>
    public void SetHorzSameSize()
    {
      // DeltaSize makes the selected items share width, height or both, according to the SizeBase
      // argument.
      PictureManager.Instance.DeltaSize(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          PictureManager.SizeBase.SameWidth);
    }

    /// <summary>
    /// Sets the vert same size.
    /// </summary>
    public void SetVertSameSize()
    {
      PictureManager.Instance.DeltaSize(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          PictureManager.SizeBase.SameHeight);
    }

    /// <summary>
    /// Sets the same size.
    /// </summary>
    public void SetSameSize()
    {
      PictureManager.Instance.DeltaSize(_Form.AssemblyPanel.Picture, _Form.AssemblyPanel.State.SelectedItems,
          PictureManager.SizeBase.SameSize);
    }

    /// <summary>
    /// Adds the items to library.
    /// </summary>
    public void AddItemsToLibrary()
    {
      // Sends the element types behind the selected items to the library, with a progress bar on
      // the library component; nothing happens when the selection is empty.
      if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
      {
        IComponent comp = GALVONIX.Designer.Common.Library.LibraryManager.Instance.Component;
        // The progress bar starts with a range of 5 but is advanced once here and then finished,
        // whatever the number of items.
        comp.StatusLineMgr.ProgressBar.StartProgress(5);
        PictureItem[] items = _Form.AssemblyPanel.State.SelectedItems;

        // get portal to resolve connected items
        IProjectData prjData = _Form.ParentPage.Component.PrjData;
        InstancePortal picPort = prjData.PortalReg.GetPortal<InstancePortal>();
        comp.StatusLineMgr.ProgressBar.Progress++;
        List<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase> items2Trans =
            new List<GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase>();
        for (int i = 0; i < items.Length; i++)
        {
          // Each item is resolved to its business object through its connector's BOID; items with
          // no business object are skipped.
          IPictureElement pictureElement = picPort.Get(items[i].Connector.BOID);
          // add to transfer list
          if ((pictureElement != null) && (!items2Trans.Contains(pictureElement.Type)))
          {
            if (pictureElement is IStaticSymbol)
              items2Trans.Add(((IStaticSymbol)pictureElement).Symbol.RealObject);
            else
              items2Trans.Add(pictureElement.Type);
          }
        }

        // perform the copy action
        if (items2Trans.Count > 0)
        {
          ListBarLibraryHandler addHandler = new ListBarLibraryHandler();
          addHandler.SendItemsToLibrary(items2Trans, comp);
        }

        // Progress is finished, the status message cleared and the cursor reset whether or not
        // anything was sent.
        comp.StatusLineMgr.ProgressBar.FinishProgress();
        comp.StatusLineMgr.Message.SetMessage("");
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Imports the library item.
    /// </summary>
    /// <param name="LibItem">The lib item.</param>
    /// <param name="PrjItem">The PRJ item.</param>
    /// <returns></returns>
    public bool ImportLibraryItem(PictureItem LibItem, out PictureItem PrjItem)
    {
      return _LibBar.ImportLibraryItem(LibItem, out PrjItem);
    }

    /// <summary>
    /// Makes the picture export.
    /// </summary>
    public void MakePictureExport()
    {
      // Export and import need a parent page; without one the command does nothing.
      if (_Form.ParentPage != null)
        _Form.ParentPage.DoMakePictureExport(_Form.ParentNode);
    }

    /// <summary>
    /// Makes the picture import.
    /// </summary>
    public void MakePictureImport()
    {
      if (_Form.ParentPage != null)
        _Form.ParentPage.DoMakePictureImport(_Form.ParentNode);
    }

    /// <summary>
    /// Activates the form.
    /// </summary>
    /// <returns>true => activation performed</returns>
    public bool ActivateForm()
    {
      // Returns false only when no form is attached; otherwise the form is activated and true
      // returned.
      if (_Form == null)
        return false;
      _Form.Activate();
      return true;
    }

    /// <summary>
    /// Checks the library mode.
    /// </summary>
    /// <returns>true=>OK</returns>
    public bool CheckLibraryMode()
    {
      // Library mode means no animation, no draw mode, no picture loaded in the panel and the
      // library open. Example: any open picture makes this false, disabling export and import.
      return !_Form.IsAnimationModeActive
          && !_Form.AssemblyPanel.State.DrawMode
          && (_Form.AssemblyPanel.Picture == null)
          && GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibIsOpen;
    }

    /// <summary>
    /// Make group element out of the selected items
    /// </summary>
    public void GroupPicElements()
    {
      //get the list of selected items and remove them from the assembly picture.

      PictureItem[] items = _Form.AssemblyPanel.State.SelectedItems;
#region Can Element be put into group?
      // First pass decides whether grouping is allowed: any item that cannot be a sub-element
      // blocks it, and check drops to 0 if any blocking item is itself a group.
      bool makeGroup = true;
      int check = 1;
      for (int i = 0; i < items.Length; i++)
      {
        if (!items[i].CanBeAOSubElement)
        {
          makeGroup = false;
          if (items[i].IsGroup)
          {
            check = 0;
          }
        }
      }
#endregion
      // Example for the message choice below: blocking items that are all non-groups keep check at
      // 1 and show the control message; one blocking group sets check to 0 and shows the group
      // message.
      if (makeGroup)
      {//only process if all pictureitems are allowed in a group.
#region set properties and content
        IProjectData prjData = _Form.ParentPage.Component.PrjData;
        InstancePortal picPort = prjData.PortalReg.GetPortal<InstancePortal>();
        GALVONIX.DesignerControler.Persistance.PictureGroupPersist persist = new GALVONIX.DesignerControler.Persistance.PictureGroupPersist(picPort);

        // Asks for a name until the user cancels or enters one not yet used by DynamicTypeManager;
        // a taken name shows a message and reopens the same dialog.
        SaveAsDialog dia = new SaveAsDialog(450);
        string newName = null;
        bool selectName = true;
        bool nameSelected = false;
        while (selectName)
        {
          if (dia.ShowDialog() == DialogResult.OK)
          {
            if (DynamicTypeManager.Instance.HasItemWithName(dia.NewName))
            {
              // Error: Element with specified Template Name already exist
              GALVONIXMessageBox.Show(Res.Text("DlgNameUsed"), Texte.ItemName_Exist,
                                 new string[] { Res.Text("DlgClose") }, Res.Text("DlgInformation"));
            }
            else
            {
              newName = dia.NewName;
              nameSelected = true;
              selectName = false;
            }
          }
          else
            selectName = false;
        }
        // The dialog is disposed after the loop, whichever way it ended.
        dia.Dispose();
#endregion
        if (nameSelected)
        {//if select dialog was not canceled.
#region create views
          // The group type is built inside its own undo sequence; on any exception the sequence is
          // ended, undone, the redo stack cleared and the exception rethrown.
          GALVONIX.Common.BusinessObjects.Command.Portal portal = prjData.PortalReg.GetPortal<GALVONIX.Common.BusinessObjects.Command.Portal>();
          portal.StartSequence(Texte.Group_Type_UndoCmd_Name, Texte.Group_Type_UndoCmd_Comment,
                                        GALVONIX.Common.BusinessObjects.Command.CommandType.NoModeChange);
          Point grpTP;
          GroupSet newGrpSet;
          List<PictureItem> OrigItems=new List<PictureItem>();
          try
          {
            // Maps each selected element's business object to its item origin; only items with a
            // business object go into the map and into OrigItems, so the others stay in the
            // picture.
            Dictionary<IPictureElement, Point> eleToPoint = new Dictionary<IPictureElement, Point>();
            for (int i = 0; i < items.Length; i++)
            {
              IPictureElement pe = picPort.Get(items[i].Connector.BOID);
              if (pe != null)
              {
                eleToPoint.Add(pe, items[i].Origin);
                 OrigItems.Add(items[i]);
              }
            }
            // The new group is anchored at the top-left corner of the selection's bounding
            // rectangle.
            Rectangle r=_Form.AssemblyPanel.State.SelectionBorderRect();
            grpTP = new Point(r.X, r.Y);

            // Generate now the group set
            // and the connectors for the group elements
            newGrpSet = persist.addNewGroup(_Form.AssemblyPanel.State.Picture, grpTP, newName, eleToPoint);
            portal.EndSequence();
          }
          catch (Exception exp)
          {
            if (log.IsInfoEnabled)
              log.Info("Exception during creating group type! => Undo", exp);
            portal.EndSequence();
            portal.Undo();  // undo changes!!
            portal.ClearRedoStack();
            throw exp;
          }
#endregion
#region create instances
          // A second undo sequence builds the instance: the group set is cloned, placed at the
          // anchor, added to the picture, then the original items are removed and the new item
          // selected.
          try
          {
            portal.StartSequence(Texte.Group_Instance_UndoCmd_Name,
                                 Texte.Group_Instance_UndoCmd_Comment,
                                 GALVONIX.Common.BusinessObjects.Command.CommandType.NoModeChange);
            // Create new planel picture item
            PictureItem pItem = newGrpSet.Clone();
            pItem.Origin = grpTP;

            //addItem.
            PictureManager.Instance.AddItem(_Form.AssemblyPanel.State.Picture, pItem);
            // Update display and connection to group elements
            // Collection handling...
            pItem = _Form.AssemblyPanel.StateHandler.CheckCollectionInsert(pItem);
            persist.ResetAfterMakeNewGroup();

            // Originals are removed only after the new instance is added, within the same
            // sequence, so an undo restores them together.
            PictureManager.Instance.RemoveItem(_Form.AssemblyPanel.Picture, OrigItems.ToArray());

            _Form.AssemblyPanel.StateHandler.SelectPictureItem(pItem);

            portal.EndSequence();
          }
          catch (Exception exp)
          {
            if (log.IsInfoEnabled)
              log.Info("Exception during creating group instance! => Undo", exp);
            portal.EndSequence();
            portal.Undo();  // undo changes!!
            portal.ClearRedoStack();
            throw exp;
          }
#endregion
        }
      }
      else
      {//errors for selecting wrong elements ...
        string msg=Texte.GroupNotAllowed_MessageGroup;
        if (check == 1)
          msg=Texte.GroupNotAllowed_MessageControl;
        GALVONIXMessageBox.Show(Texte.GroupNotAllowedHeader, msg,
                           new string[] { Res.Text("DlgClose") }, Res.Text("DlgInformation"));
      }
    }

    public void UnGroupPicElements()
    {
      //noop for now.
    }

    /// <summary>
    /// Returns a clone detached from its collection parent and scaled into a group. Plain graphics
    /// and dynamics other than DynamicBar get their scaling multiplied; non-dynamic controls and
    /// DynamicBar are resized instead.
    /// </summary>
    private PictureItem PreparePictureItem(PictureItem item, Point groupOffset, PointF groupScaling)
    {
      PictureItem subItem = item.Clone();
      subItem.CollectionItemParent = null;
      // offset coordinates
      subItem.Origin = item.Origin;

      if ((!subItem.IsDynamic && !subItem.IsControl)
            || (subItem.IsDynamic && !(subItem is GALVONIX.DesignerModel.DynamicBar)))
      {
        // scaling
        subItem.ScalingX = subItem.Scaling.X * groupScaling.X;
        subItem.ScalingY = subItem.Scaling.Y * groupScaling.Y;
      }
      else
      {
        //resize items - they don't support scaling but need to adapt to the scaling of the group
        int newWidth = (int)(subItem.Size.Width * groupScaling.X);
        int newHeight = (int)(subItem.Size.Height * groupScaling.Y);
        // "resizing" by setting a new size 
        subItem.Size = new Size(newWidth, newHeight);
      }
      return subItem;
    }

    /// <summary>
    /// Assigns the selected structure element instance 
    /// to the assembly configuration decoration element.
    /// </summary>
    private void AssignStructInstToAO()
    {
      // Uses only the first selected item; its connector must be an IPictureItemConnector, and a
      // referenced element that is not an IStructure leaves the method doing nothing.
      PictureItem item = _Form.AssemblyPanel.State.SelectedItems[0];
      IStructure structInst = ((IPictureItemConnector)item.Connector).Entry.ReferencedElement as IStructure;

      if (structInst != null)
      {
        StructInstAssignHelper.DoMakeStructInstAssign(structInst);
      }
    }

    /// <summary>
    /// Deletes the structure instance assignment definition.
    /// </summary>
    private void DeleteStructInstFromAO()
    {
      // Delete assigned structure instance
      PictureItem item = _Form.AssemblyPanel.State.SelectedItems[0];
      IStructure structInst = ((IPictureItemConnector)item.Connector).Entry.ReferencedElement as IStructure;

      if (structInst != null)
      {
        StructInstAssignHelper.DeleteStructInstAssign(structInst);
      }
    }

    /// <summary>
    /// Returns null when the picture has no connector, or when the connected business object is not
    /// an IPictureView.
    /// </summary>
    private IPictureView GetPictureView()
    {
      if (_Form.AssemblyPanel.Picture.Connector != null)
      {
        return ((PictureConnector)_Form.AssemblyPanel.Picture.Connector).ConnectedBO as IPictureView;
      }
      return null;
    }

    /// <summary>
    /// Shows the layout selection dialog for the current picture view; layouts is always assigned
    /// (empty at first), and false is returned when the dialog is missing, cancelled or gives no
    /// references.
    /// </summary>
    private bool SelectLayouts(bool multiSelect, out List<ReferenceObject> layouts)
    {
      layouts = new List<ReferenceObject>();
      IPictureView pView = GetPictureView();
      IProjectData prjData = _Form.ParentPage.Component.PrjData;
      ILayoutDialog diag = (ILayoutDialog)prjData.DialogReg.GetDialogByDbKey("LayoutSelection");
      if (diag == null)
        return false;

      // Selection, parent and filter are reset before each use so earlier choices do not carry
      // over; multiSelect adds a filter built with true, and every caller here passes false.
      diag.ResetSelection();
      diag.Parent = pView;
      diag.ResetFilter();
      if (multiSelect)
        diag.Filter = new GALVONIX.Controls.Dialogs.Selection.Filter(true);
      if (diag.ShowDialog() == DialogResult.OK && diag.Selection.RefObjects != null)
      {
        layouts = diag.Selection.RefObjects;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Creates a layout-variant instance from the default variant template, first creating and
    /// registering that template if DynamicTypeManager lacks it, then drops it at (0,0).
    /// </summary>
    private void AddNewLayout()
    {
      IPictureView pView = GetPictureView();
      string name = "Layout";
      var vars = ((IPictureViewRootLayer)pView).GetVariants();
      if (vars.Count > 0)
      {
        name = vars[vars.Count - 1].Name;
      }

      // create template if necessary
      DynamicGraphic template = DynamicTypeManager.Instance.GetItemOrNull(GALVONIX.PictureDesign.BusinessObjects.Ressources.DefaultIDs.Type_DefLayoutVariant);
      if (template == null)
      {
        template = DynLayoutVariant.CreateNew("Layout", GALVONIX.PictureDesign.BusinessObjects.Ressources.DefaultIDs.Type_DefLayoutVariant, new Point(0, 0));
        DynamicTypeManager.Instance.AddItem(template);
      }

      // create instance and add to picture
      if (template != null)
      {
        _Form.AssemblyPanel.StateHandler.makeAssemblyDropInstance(template, new Point(0, 0));
        // The page's option control is reloaded after every layout change in this class so it
        // shows the new variant list.
        _Form.ParentPage.OptionControl.SetData();
      }
    }

    /// <summary>
    /// Duplicates the chosen variant by copying its picture item through EditToolbar and pasting
    /// it, which replaces whatever item data the clipboard held.
    /// </summary>
    private void CopyLayout()
    {
      List<ReferenceObject> layouts;
      if (SelectLayouts(false, out layouts))
      {
        if (layouts.Count > 0)
        {
          IPictureElement pElement = layouts[0].RealObject as IPictureElement;
          if (pElement != null)
          {
            PictureItem pItem = _Form.AssemblyPanel.Picture.GetItem(pElement.ID);
            PictureItem[] pItems = new PictureItem[] { pItem };
            _EditBar.copyItem(pItems);
            _EditBar.pasteItem();
            _Form.ParentPage.OptionControl.SetData();
          }
        }
      }
    }

    /// <summary>
    /// Deletes each chosen variant except default ones, so the default layout can never be removed;
    /// if only defaults were chosen, deleteItem receives an empty array.
    /// </summary>
    private void DeleteLayout()
    {
      List<ReferenceObject> layouts;
      if (SelectLayouts(false, out layouts))
      {
        if (layouts.Count > 0)
        {
          List<PictureItem> items = new List<PictureItem>();
          IPictureElement pElement = null;
          PictureItem pItem = null;
          foreach (ReferenceObject refObj in layouts)
          {
            pElement = refObj.RealObject as IPictureElement;
            if (pElement != null && !pElement.IsDefault)
            {
              pItem = _Form.AssemblyPanel.Picture.GetItem(pElement.ID);
              items.Add(pItem);
            }
          }
          _EditBar.deleteItem(items.ToArray());
          _Form.ParentPage.OptionControl.SetData();
        }
      }
    }

    /// <summary>
    /// Adds the first selected item, if it is a container, to the chosen variant's container list;
    /// an existing entry is left alone.
    /// </summary>
    private void ContainerToLayout()
    {
      List<ReferenceObject> layouts;
      if (SelectLayouts(false, out layouts))
      {
        if (layouts.Count > 0)
        {
          ILayoutVariant lay = layouts[0].RealObject as ILayoutVariant;
          IContainer cont = GetInstancePortal().Get(_Form.AssemblyPanel.State.SelectedItems[0].ID) as IContainer;
          if (lay != null && cont != null && !lay.LayoutDisplay.ContainerList.Value.Contains(cont.ID))
          {
            ReferenceList list = lay.LayoutDisplay.ContainerList.Value;
            list.AddElement(cont.GetReferenceObject(), lay);
            // The list is read, changed and written back to Value, so the change goes through the
            // property's setter.
            lay.LayoutDisplay.ContainerList.Value = list;
          }
        }
      }
    }

    /// <summary>
    /// Removes the selected container from every other variant of the picture view and then adds it
    /// to the chosen one. Example: variants A, B and C with the container in A, choosing C removes
    /// it from A and B and adds it to C.
    /// </summary>
    private void MoveContainer()
    {
      List<ReferenceObject> layouts;
      if (SelectLayouts(false, out layouts))
      {
        if (layouts.Count > 0)
        {
          ILayoutVariant lay = layouts[0].RealObject as ILayoutVariant;
          IContainer cont = GetInstancePortal().Get(_Form.AssemblyPanel.State.SelectedItems[0].ID) as IContainer;
          var lays = ((IPictureViewRootLayer)GetPictureView()).GetVariants();
          ReferenceList list = null;
          if (lay != null && cont != null)
          {
            foreach (ILayoutVariant tmp in lays)
            {
              if (tmp.ID != lay.ID)
              {
                list = tmp.LayoutDisplay.ContainerList.Value;
                list.DeleteElement(cont.ID);
                tmp.LayoutDisplay.ContainerList.Value = list;
              }
            }
            list = lay.LayoutDisplay.ContainerList.Value;
            list.AddElement(cont.GetReferenceObject(), lay);
            lay.LayoutDisplay.ContainerList.Value = list;
          }
        }
      }
    }

    /// <summary>
    /// Removes the selected container from the chosen variant only when that variant's list
    /// contains it.
    /// </summary>
    private void ContainerFromLayout()
    {
      List<ReferenceObject> layouts;
      if (SelectLayouts(false, out layouts))
      {
        if (layouts.Count > 0)
        {
          ILayoutVariant lay = layouts[0].RealObject as ILayoutVariant;
          IContainer cont = GetInstancePortal().Get(_Form.AssemblyPanel.State.SelectedItems[0].ID) as IContainer;
          if (lay != null && cont != null && lay.LayoutDisplay.ContainerList.Value.Contains(cont.ID))
          {
            ReferenceList list = lay.LayoutDisplay.ContainerList.Value;
            list.DeleteElement(cont.ID);
            lay.LayoutDisplay.ContainerList.Value = list;
          }
        }
      }
    }

    /// <summary>
    /// Leaving draw mode groups or discards the drawing through GrouptItemAs and then unchecks the
    /// drawing buttons; outside draw mode nothing happens.
    /// </summary>
    private void LeaveModeDrawing()
    {
      if (_Form.AssemblyPanel.State.DrawMode)
      {
        GrouptItemAs();
        _Form.DoUnCheckDrawingButtons();
      }
    }

    private void LeaveModeAnimation()
    {
      if (_Form.AssemblyPanel.State.AnimationMode)
      {
        _SimulationBar.LeaveAnimation();
      }
    }

    /// <summary>
    /// Montage is checked exactly when neither draw mode nor animation is active; the other two
    /// buttons mirror their own flags.
    /// </summary>
    internal void SetModeButtonStates()
    {
      _frameToolbarsManager.SetToolCheckState("Tool.Picture.ModeMontage", !_Form.AssemblyPanel.State.DrawMode && !_Form.AssemblyPanel.State.AnimationMode);
      _frameToolbarsManager.SetToolCheckState("Tool.Picture.ModeDrawing", _Form.AssemblyPanel.State.DrawMode);
      _frameToolbarsManager.SetToolCheckState("Tool.Picture.ModeAnimation", _Form.AssemblyPanel.State.AnimationMode);
    }

    private bool CheckDrawingModeState()
    {
      // The ungroup icon applies when one symbol is selected outside draw mode, or when an
      // ungrouped item is being edited in draw mode.
      bool ungroup = (!_Form.AssemblyPanel.State.DrawMode && _Form.AssemblyPanel.State.IsExactlyOneSymbolItemSelected()) || _Form.AssemblyPanel.State.IsUngroupedItemInDrawMode();

      ToolBase t = _frameToolbarsManager.GetTool("Tool.Picture.ModeDrawing");
      // The tool's Tag caches the last icon state so images are swapped only on change;
      // Convert.ToBoolean turns an initial null Tag into false.
      if (Convert.ToBoolean(t.Tag) != ungroup)
      {
        t.Tag = ungroup;
        t.SharedProps.AppearancesSmall.Appearance.Image = ungroup ? GALVONIX.Ressources.Bitmaps.picture_drawing_ungroup_small : GALVONIX.Ressources.Bitmaps.picture_drawing_small;
        t.SharedProps.AppearancesLarge.Appearance.Image = ungroup ? GALVONIX.Ressources.Bitmaps.picture_drawing_ungroup_big : GALVONIX.Ressources.Bitmaps.picture_drawing_big;
      }

      return true;
    }

    /// <summary>
    /// Montage mode is reached by leaving draw mode first and animation second, then syncing the
    /// three mode buttons.
    /// </summary>
    private void ModeMontage()
    {
      LeaveModeDrawing();
      LeaveModeAnimation();
      SetModeButtonStates();
    }

    /// <summary>
    /// Animation is always left first; the button then toggles draw mode, and entering it also
    /// tells the form to show the picture in draw mode.
    /// </summary>
    private void ModeDrawing()
    {
      LeaveModeAnimation();
      if (_Form.AssemblyPanel.State.DrawMode)
        LeaveModeDrawing();
      else
      {
        GotoDrawSymbol();
        _Form.ShowPicInDrawMode();
      }
      SetModeButtonStates();
    }

    private void ModeAnimation()
    {
      LeaveModeDrawing();

      // If draw mode is still active after LeaveModeDrawing, animation is not toggled; otherwise
      // the button toggles animation on or off.
      if (!_Form.AssemblyPanel.State.DrawMode)
      {
        if (_Form.AssemblyPanel.State.AnimationMode)
          LeaveModeAnimation();
        else
          _SimulationBar.EnterAnimation();
      }
      SetModeButtonStates();
    }

    /// <summary>
    /// Shows the animation settings.
    /// </summary>
    private void ShowAnimationSettings()
    {
      // The settings dialog opens only while animation runs, which matches its enable rule.
      if (_Form.AssemblyPanel.State.AnimationMode)
      {
        _SimulationBar.ShowAnimationSettings();
      }
    }

    /// <summary>
    /// Changes the class of the selected items; the whole command is refused when the selection is
    /// empty or contains a collection item whose parent is a GroupSet, a DynContainer or a
    /// DynPictureArea.
    /// </summary>
    private void DoChangeClass()
    {
      PictureItem[] selElements = _Form.AssemblyPanel.State.SelectedItems;
      bool CanDo = true;
      for (int i = 0; i < selElements.Length; i++)
      {
        // Collection item with parent is not alllowed either
        // Controls are not allowed either ...
        if ((selElements[i].IsCollectionItem && selElements[i].CollectionItemParent is GroupSet) ||
            (selElements[i] is DynContainer) ||
            (selElements[i] is DynPictureArea))
        {
          CanDo = false;
          break;
        }
      }

      if (!CanDo || selElements.Length == 0)
        return;

      // if one element is selected, user could change class of template or instance
      // if more the one element is selected, user will only change the instance class
      // otherwise all other selected elements are converted to the first selected element type
      if (selElements.Length > 1)
      {
        // With several items a multi-item dialog chooses the items and the new class; the change
        // runs only if both were chosen, and the dialog is disposed on OK or cancel.
        GALVONIX.DesignerView.CommonDialogs.MultiClassChangeDialog diag = new GALVONIX.DesignerView.CommonDialogs.MultiClassChangeDialog();
        diag.Init(_Form.ParentPage.Component.PrjData.DialogReg, selElements);
        if (diag.ShowDialog() == DialogResult.OK)
        {
          if (diag.NewClassItem != null && diag.ChangePicElementsClass.Count > 0)
          {
            _Form.AssemblyPanel.StateHandler.ChangeClass(diag.ChangePicElementsClass.ToArray(), diag.NewClassItem);
          }
        }
        diag.Dispose();
      }
      else if (selElements.Length == 1)
      {
        // Just one element to change
        PictureItem srcItem = selElements[0];
        ISelectionDialog diag = null;
        // A single dynamic item gets a picture-element browser filtered to its template's
        // business-object type; if no template is found diag stays null and nothing happens.
        if (srcItem.IsDynamic)
        {

          // Get the Template, all connected instances shall be using
          DynamicGraphic dGraphic = srcItem as DynamicGraphic;
          DynamicGraphic template = DynamicTypeManager.Instance.GetItemOrNull(dGraphic.TypeID);

          if (template != null)
          {
            TypeConnector con = template.Connector as TypeConnector;
            diag = (ISelectionDialog)_Form.ParentPage.Component.PrjData.DialogReg.GetDialogByDbKey("PictureElementSelect");
            PictureElementFilter filter = new PictureElementFilter();
            filter.ElementType = con.BOType.EnumType;
            diag.Filter = filter;
          }
        }
        else  // static symbol
        {
          // Open selection browser
          diag = (ISelectionDialog)_Form.ParentPage.Component.PrjData.DialogReg.GetDialogByDbKey("SymbolSelect");
        }

        // Symbol Selection
        if (diag != null)
        {
          // FromLibrary is false only while this dialog is shown and is set back to true
          // afterward.
          diag.FromLibrary = false;
          diag.ResetSelection();
          if (diag.ShowDialog(_Form) == DialogResult.OK && diag.Selection.RefObjects.Count > 0)
          {
            // Set class of selected symbol to new target
            PictureItem newClassItem = null;
            Guid targetID;
            // The chosen object's ID is resolved through DynamicTypeManager when it is an
            // IPictureElement and through SymbolManager otherwise, and the result becomes the new
            // class.
            targetID = (diag.Selection.RefObjects[0].RealObject as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase).ID;
            if (diag.Selection.RefObjects[0].RealObject is IPictureElement)
              newClassItem = DynamicTypeManager.Instance.GetItem(targetID);
            else
              newClassItem = SymbolManager.Instance.GetItem(targetID);

            _Form.AssemblyPanel.StateHandler.ChangeClass(new PictureItem[] { srcItem }, newClassItem);
          }
          diag.FromLibrary = true;
        }
      }
    }

    /// <summary>
    /// Creates and adds PictureItem to picture.
    /// </summary>
    private void CreatePictureItem()
    {
      // Builds a new element from the dispatched key, registers it with DynamicTypeManager, and
      // places it only if ShowClassOfType returns true; otherwise the registration is undone.
      if (_ToolbarKey != string.Empty)
      {
        DynamicFactory dynfactory = new DynamicFactory();
        DynamicGraphic item = dynfactory.CreateNewDynamicItem(string.Empty, _ToolbarKey, _Form);
        if (item != null)
        {
          // Add Element to type manager 
          DynamicTypeManager.Instance.AddItem(item);
          if (ShowClassOfType(item)) // Show Dialog
          {
            // In delayed drop mode the element is attached to the cursor for dragging, with a
            // started 200 ms timer handed to the drag helper; otherwise it is dropped at the
            // default drawing origin if CanAddInPicture allows.
            if (DesignState.Instance.Default.Drawing.PictureDropMode == PictureDropMode.Delayed)
            {
              System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
              t.Interval = 200;
              t.Start();
              ListBarCommon.DragElementListBarItem(item, _Form.AssemblyPanel, t, false);
            }
            else
            {
              if (CanAddInPicture(item, DesignState.Instance.Default.Drawing.Origin))
              {
                _Form.AssemblyPanel.DropData(DesignState.Instance.Default.Drawing.Origin,
                                             item);
              }
            }
          }
          else
          {
            // Remove added element if user cancels class selection dialog
            DoDeleteAfterCancel(item);
          }
        }
      }
    }

    /// <summary>
    /// Cancel generation
    /// </summary>
    /// <param name="Item"></param>
    private void DoDeleteAfterCancel(DynamicGraphic Item)
    {
      // For a collection the root and each sub-item are deleted by ID from DynamicTypeManager; any
      // other item is deleted by its own ID.
      if (Item.IsCollection)
      {
        // delete the element and all sub elements
        DynamicTypeManager.Instance.DeleteItem(Item.ID);
        foreach (PictureItem subItem in Item.SubItems)
        {
          // root item was clone only, delete now sub elements
          DynamicTypeManager.Instance.DeleteItem(subItem.ID);
        }
      }
      else
        // Delete the item in the dynamic type manager
        DynamicTypeManager.Instance.DeleteItem(Item.ID);

      // deselect
      _Form.ParentPage.SymbolControl.elementListBar.ClearSelection();
    }

    /// <summary>
    /// Determines whether this instance [can add in picture] the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="pos">The pos.</param>
    /// <returns>
    ///   <c>true</c> if this instance [can add in picture] the specified item; otherwise, <c>false</c>.
    /// </returns>
    private bool CanAddInPicture(DynamicGraphic item, Point pos)
    {
      // In draw mode only the client-rectangle test applies; outside it the item must be valid for
      // the picture at pos, must find a drop parent unless its drop type is ContainerBitmap, and a
      // DynamicSymbol must have a non-zero size.
      bool drop = true;
      // Prevent adding of symbols into no draw mode
      if (!_Form.AssemblyPanel.State.DrawMode)
      {
        if (!_Form.AssemblyPanel.State.Picture.ValidPictureItem(item, pos))
          return false;

        // Some items are only allowed in subordinated layers
        // Check target container for dynamics
        if (item.DropType != DynamicGraphic.DynamicType.ContainerBitmap)  // For drop with id generation
        {
          // Get target parent
          DynamicGraphic parent = _Form.AssemblyPanel.GetDropParent(pos, item);
          drop = parent != null;
        }
        // Symbols will not be allowed to have no width and no height ...
        if (item is DynamicSymbol)
        {
          // This test runs after the parent test and overwrites drop, so for a DynamicSymbol the
          // final value comes from the size. Example: a 0x0 symbol gives false.
          drop = item.Size != new Size(0, 0);
        }
      }

      // The non-short-circuit & evaluates both operands; pos must lie inside the PictureBox client
      // rectangle, so a point like (-5, 10) is always rejected.
      return _Form.AssemblyPanel.PictureBox.ClientRectangle.Contains(pos) & drop;
    }
  }
}
