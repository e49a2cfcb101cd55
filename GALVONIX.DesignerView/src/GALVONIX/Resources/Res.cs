using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.Properties;

namespace GALVONIX.Resources
{
  /// <summary>
  /// <b>Res</b> is a static class to provide static access to icons, cursors and strings used in GUI elements.<br/>
  /// It provides constant keys for strings and enumerations for icons that could be used to:
  /// <list type="bullet">
  /// <item><description><see cref="Text"/> Providing a string from its key in the resource file</description></item>
  /// <item><description><see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see> Providing resource file for strings</description></item>
  /// </list>
  /// 
  /// Images are accessed by the keys of <see cref="Images"/>, the parts of image stripes by the image lists.
  /// </summary>
  public static class Res
  {
    #region Defines
    public const int SmallSize = 16;
    public const int AttributeSize = 20;
    public const int LargeSize = 32;
    private static readonly Size SmallImgSize = new Size(SmallSize, SmallSize);
    private static readonly Size AttributeImgSize = new Size(AttributeSize, AttributeSize);
    private static readonly Size LargeImgSize = new Size(LargeSize, LargeSize);
    #endregion

    #region enumerations
    public enum Images {Cut, Copy, Paste, Undo, Redo, 
                        Delete, SaveAs, New, Open, ZoomFit,ZoomLarge,Close,OpenScript, PictureTypeStripe, ActiveForm,
                        DrawItemStripe, UIItemStripe, HorzSameSize, VertSameSize, SameSize, DynamicEmpty, DynamicStripe, DynamicStripeDisabled,
                        ArrangeBottom, ArrangeTop, ArrangeOneUp, ArrangeOneDown};
    public enum UIImages {Layer, Assembly, Drawing, TableDisplay, GridDisplay, GridEnable, GridOrigin, DrawSymbol, AlignLeft, AlignRight, AlignTop, AlignBottom, HorzArrange, VerArrange, Ungroup, Group, ViewStack, Promote }

    #endregion

    #region  string keys
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: NewStr</summary>
    public const string KeyNewStr               = "NewStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: NewTemplateStr</summary>
    public const string KeyNewTemplateStr       = "NewTemplateStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: NewPictureStr</summary>
    public const string KeyNewPictureStr        = "NewPictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: NewLayoutStr</summary>
    public const string KeyNewLayoutStr         = "NewLayoutStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: NewNavigationStr</summary>
    public const string KeyNewNavigationStr     = "NewNavigationStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: CloseAllStr</summary>
    public const string KeyCloseAllStr          = "CloseAllStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: CloseTemplateStr</summary>
    public const string KeyCloseTemplateStr     = "CloseTemplateStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: ClosePictureStr</summary>
    public const string KeyClosePictureStr      = "ClosePictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: CloseNavigationStr</summary>
    public const string KeyCloseNavigationStr   = "CloseNavigationStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DeleteTemplateStr</summary>
    public const string KeyDeleteTemplateStr    = "DeleteTemplateStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DeletePictureStr</summary>
    public const string KeyDeletePictureStr     = "DeletePictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DeleteNavigationStr</summary>
    public const string KeyDeleteNavigationStr  = "DeleteNavigationStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: OpenTemplateStr</summary>
    public const string KeyOpenTemplateStr      = "OpenTemplateStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: OpenPictureStr</summary>
    public const string KeyOpenPictureStr       = "OpenPictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: OpenNavigationStr</summary>
    public const string KeyOpenNavigationStr    = "OpenNavigationStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: EditTemplateStr</summary>
    public const string KeyEditTemplateStr      = "EditTemplateStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: EditPictureStr</summary>
    public const string KeyEditPictureStr       = "EditPictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: EditNavigationStr</summary>
    public const string KeyEditNavigationStr    = "EditNavigationStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: SaveAsStr</summary>
    public const string KeySaveAs               = "SaveAsStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: RenameStr</summary>
    public const string KeyRename               = "RenameStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: OpenScriptStr</summary>
    public const string KeyOpenScriptStr        = "OpenScriptStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: ReferenceStr</summary>
    public const string KeyReferenceStr         = "ReferenceStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: PictureDesignStr</summary>
    public const string KeyPictureDesignStr     = "PictureDesignStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: SystemPictureStr</summary>
    public const string KeySystemPictureStr     = "SystemPictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: StartupPictureStr</summary>
    public const string KeyStartupPictureStr    = "StartupPictureStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: OpenConfigStr</summary>
    public const string KeyOpenConfigStr        = "OpenConfigStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DeletePlantStructStr</summary>
    public const string KeyDeletePlantStructStr = "DeletePlantStructStr";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: PlantStructDesignStr</summary>
    public const string KeyPlantStructDesignStr = "PlantStructDesignStr";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: MarkTemplateStr</summary>
    public const string KeyMarkTemplateStr      = "MarkTemplateStr";
    #endregion
  
    #region dialog key words
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgFailedAddColItem</summary>
    public const string DlgFailedAddColItem     = "DlgFailedAddColItem";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgTryAgain</summary>
    public const string DlgTryAgain             = "DlgTryAgain";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgClose</summary>
    public const string DlgClose                = "DlgClose";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgInformation</summary>
    public const string DlgInformation          = "DlgInformation";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgError</summary>
    public const string DlgError                = "DlgError";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgFailedLoadImage</summary>
    public const string DlgFailedLoadImage      = "DlgFailedLoadImage";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgNotImp</summary>
    public const string DlgNotImp               = "DlgNotImp";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgEmpty</summary>
    public const string DlgEmpty                = "DlgEmpty";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgFailedAdd</summary>
    public const string DlgFailedAdd            = "DlgFailedAdd";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolInDraw</summary>
    public const string DlgSymbolInDraw         = "DlgSymbolInDraw";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgWorkWithDrawing</summary>
    public const string DlgWorkWithDrawing      = "DlgWorkWithDrawing";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgCancelDrawing</summary>
    public const string DlgCancelDrawing        = "DlgCancelDrawing";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolModified</summary>
    public const string DlgSymbolModified       = "DlgSymbolModified";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgNoFitDrawing</summary>
    public const string DlgNoFitDrawing         = "DlgNoFitDrawing";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolInList</summary>
    public const string DlgSymbolInList         = "DlgSymbolInList";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgTryNew</summary>
    public const string DlgTryNew               = "DlgTryNew";

    public const string DlgTypeInList           = "DlgTypeInList";
    public const string DlgNameUsed             = "DlgNameUsed";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgLeaveDrawing</summary>
    public const string DlgLeaveDrawing         = "DlgLeaveDrawing";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgExitWithoutSave</summary>
    public const string DlgExitWithoutSave      = "DlgExitWithoutSave";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgExitCancel</summary>
    public const string DlgExitCancel           = "DlgExitCancel";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgGroupHint</summary>
    public const string DlgGroupHint            = "DlgGroupHint";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgProjectContainsSymbol</summary>
    public const string DlgProjectContainsSymbol= "DlgProjectContainsSymbol";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgProjectContainsType</summary>
    public const string DlgProjectContainsType  = "DlgProjectContainsType";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgOverwriteItem</summary>
    public const string DlgOverwriteItem        = "DlgOverwriteItem";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgDuplicateItem</summary>
    public const string DlgDuplicateItem        = "DlgDuplicateItem";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgCancelImport</summary>
    public const string DlgCancelImport         = "DlgCancelImport";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgQuery</summary>
    public const string DlgQuery                = "DlgQuery";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgDiffPalette</summary>
    public const string DlgDiffPalette          = "DlgDiffPalette";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgImportHint</summary>
    public const string DlgImportHint           = "DlgImportHint";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgFailedSavePicture</summary>
    public const string DlgFailedSavePicture    = "DlgFailedSavePicture";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemAs</summary>
    public const string DlgItemAs               = "DlgItemAs";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemAsNumber</summary>
    public const string DlgItemAsNumber         = "DlgItemAsNumber";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemOut</summary>
    public const string DlgItemOut              = "DlgItemOut";
    
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgStubCalled</summary>
    public const string DlgStubCalled           = "DlgStubCalled";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgDoubleDraw</summary>
    public const string DlgDoubleDraw           = "DlgDoubleDraw";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemModified</summary>
    public const string DlgItemModified         = "DlgItemModified";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgNoMirror</summary>
    public const string DlgNoMirror             = "DlgNoMirror";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgUseCorrect</summary>
    public const string DlgUseCorrect           = "DlgUseCorrect";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgStartupDef</summary>
    public const string DlgStartupDef           = "DlgStartupDef";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgYesNewStartup</summary>
    public const string DlgYesNewStartup        = "DlgYesNewStartup";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgCancelSetting</summary>
    public const string DlgCancelSetting        = "DlgCancelSetting";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgStartupPicture</summary>
    public const string DlgStartupPicture       = "DlgStartupPicture";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgPictureSize</summary>
    public const string DlgPictureSize          = "DlgPictureSize";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgInvalidValue</summary>
    public const string DlgInvalidValue         = "DlgInvalidValue";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgPictureOrigin</summary>
    public const string DlgPictureOrigin        = "DlgPictureOrigin";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgPictureNumber</summary>
    public const string DlgPictureNumber        = "DlgPictureNumber";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgPictureName</summary>
    public const string DlgPictureName          = "DlgPictureName";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolName</summary>
    public const string DlgSymbolName           = "DlgSymbolName";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolOrigin</summary>
    public const string DlgSymbolOrigin         = "DlgSymbolOrigin";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolRotation</summary>
    public const string DlgSymbolRotation       = "DlgSymbolRotation";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolScaling</summary>
    public const string DlgSymbolScaling        = "DlgSymbolScaling";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgSymbolSize</summary>
    public const string DlgSymbolSize           = "DlgSymbolSize";
    public const string DlgSymbolLayer          = "DlgSymbolLayer";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgDeleteItem</summary>
    public const string DlgDeleteItem           = "DlgDeleteItem";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgCancelDeleteItem</summary>
    public const string DlgCancelDeleteItem     = "DlgCancelDeleteItem";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemReferenced</summary>
    public const string DlgItemReferenced       = "DlgItemReferenced";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemNotDeleted</summary>
    public const string DlgItemNotDeleted       = "DlgItemNotDeleted";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemNotRenamed</summary>
    public const string DlgItemNotRenamed       = "DlgItemNotRenamed";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgItemRenamed</summary>
    public const string DlgItemRenamed          = "DlgItemRenamed";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgDeleteLayer</summary>
    public const string DlgDeleteLayer          = "DlgDeleteLayer";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgYesDeleteLayer</summary>
    public const string DlgYesDeleteLayer       = "DlgYesDeleteLayer";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgCancelDeleteLayer</summary>
    public const string DlgCancelDeleteLayer    = "DlgCancelDeleteLayer";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgDeleteLayerHint</summary>
    public const string DlgDeleteLayerHint      = "DlgDeleteLayerHint";
    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgMoveLayerItems</summary>
    public const string DlgMoveLayerItems       = "DlgMoveLayerItems";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgImportFailed</summary>
    public const string DlgImportFailed         = "DlgImportFailed";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgImportFailedText</summary>
    public const string DlgImportFailedText     = "DlgImportFailedText";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: DlgTypeError</summary>
    public const string DlgTypeError            = "DlgTypeError";

    /// <summary>Key for Text string in <see cref="GALVONIX.DesignerView.Properties.Resources">Resources</see>: FontFormatSizeError</summary>
    public const string FontFormatSizeError     = "FontFormatSizeError";
    #endregion
    #region static members
    private struct ImageData
    {
      public Bitmap Bmp;
      public Icon Ico;

      public ImageData(Bitmap Bmp, Icon Ico)
      {
        this.Bmp = Bmp;
        this.Ico = Ico;
      }
    };

    private static Dictionary<Images, ImageData> _LargeImages = new Dictionary<Images, ImageData>();
    private static Dictionary<Images, ImageData> _SmallImages = new Dictionary<Images, ImageData>();

    /// <summary>
    /// Fills the small image table once from the shared bitmap resources; every entry uses the
    /// error system icon as its icon. Each key may be added only once, because Dictionary.Add
    /// throws on a duplicate key and that would fail the static constructor.
    /// </summary>
    private static void loadGALVONIXResources()
    {
      //load icons from GALVONIXResources
      AddSmallImages(GALVONIX.Ressources.Bitmaps.Cut, SystemIcons.Error, Images.Cut);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.Copy, SystemIcons.Error, Images.Copy);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.Paste, SystemIcons.Error, Images.Paste);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.Undo, SystemIcons.Error, Images.Undo); 
       AddSmallImages(GALVONIX.Ressources.Bitmaps.Redo, SystemIcons.Error, Images.Redo); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.PictureDelete, SystemIcons.Error, Images.Delete); 
      // This entry gets its own Bitmap copy instead of the shared resource instance, so clones and
      // changes made later do not reach the resource object.
      AddSmallImages(new Bitmap(GALVONIX.Ressources.Bitmaps.PictureSave), SystemIcons.Error, Images.SaveAs); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.PictureNew, SystemIcons.Error, Images.New); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.PictureOpen, SystemIcons.Error, Images.Open); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.Zoom, SystemIcons.Error, Images.ZoomFit); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.ZoomIn, SystemIcons.Error, Images.ZoomLarge); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.PictureClose, SystemIcons.Error, Images.Close); 
      AddSmallImages(GALVONIX.Ressources.Bitmaps.ScriptItem, SystemIcons.Error, Images.OpenScript);

      AddSmallImages(GALVONIX.Ressources.Bitmaps.SameWidth, SystemIcons.Error, Images.HorzSameSize);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.SameHeight, SystemIcons.Error, Images.VertSameSize);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.SameSize, SystemIcons.Error, Images.SameSize);

      // The three stripe bitmaps are stored like single images; the image list builders below cut
      // them into 16 pixel tiles.
      Bitmap bmp = GALVONIX.Ressources.Bitmaps.PictureTypeStripe;
      AddSmallImages(bmp, SystemIcons.Error, Images.PictureTypeStripe);

      bmp = GALVONIX.Ressources.Bitmaps.DrawItemStripe;
      AddSmallImages(bmp, SystemIcons.Error, Images.DrawItemStripe);

      bmp = GALVONIX.Ressources.Bitmaps.UIImagesStripe;
      AddSmallImages(bmp, SystemIcons.Error, Images.UIItemStripe);

      AddSmallImages(GALVONIX.Ressources.Bitmaps.DynamicEmpty, SystemIcons.Error, Images.DynamicEmpty);
      bmp = GALVONIX.Ressources.Bitmaps.DynamicStripe;
      AddSmallImages(bmp, SystemIcons.Error, Images.DynamicStripe);
      bmp = GALVONIX.Ressources.Bitmaps.DynamicStripeDisabled;
      AddSmallImages(bmp, SystemIcons.Error, Images.DynamicStripeDisabled);

      AddSmallImages(GALVONIX.Ressources.Bitmaps.ArrangeBottom, SystemIcons.Error, Images.ArrangeBottom);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.ArrangeTop, SystemIcons.Error, Images.ArrangeTop);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.ArrangeOneUp, SystemIcons.Error, Images.ArrangeOneUp);
      AddSmallImages(GALVONIX.Ressources.Bitmaps.ArrangeOneDown, SystemIcons.Error, Images.ArrangeOneDown);
   }
    /// <summary>
    /// Registers one bitmap/icon pair under a key; a second call with the same key throws
    /// ArgumentException.
    /// </summary>
    private static void AddSmallImages (Bitmap bmp, Icon ico, Images Key)
    {
      // add bitmaps to list
      ImageData i = new ImageData(bmp, ico);
      _SmallImages.Add(Key, i); 
    }
    
    /// <summary>
    /// Same as AddSmallImages for the large table; nothing in this class fills that table, so the
    /// large lookups below throw KeyNotFoundException for every key until an entry is added here.
    /// </summary>
    private static void AddLargeImages(Bitmap bmp, Icon ico, Images Key)
    {
      // add bitmaps to list
      ImageData i = new ImageData(bmp, ico);
      _LargeImages.Add(Key, i);
    }

    private static Dictionary<Cursors, Cursor> _SmallCursor = new Dictionary<Cursors, Cursor>();

    #endregion
    
    #region constructor/destructor

    /// <summary>
    /// Order matters: the image lists cut their stripes from _SmallImages, so loadGALVONIXResources
    /// must run before PictureListStripe, DrawingItems and UIItems. Any exception here becomes a
    /// TypeInitializationException and makes the whole class unusable for the rest of the process.
    /// </summary>
    static Res()
    {
      loadGALVONIXResources();
      PictureListStripe();
      DrawingItems();
      UIItems();
      LoadCursor();
    }

    #endregion

    #region public functions
    /// <summary>
    /// Returns the stored bitmap itself, not a copy; callers must not dispose or change it.
    /// </summary>
    public static Image LargeImg(Images Key)
    {
      return _LargeImages[Key].Bmp;
    }

    /// <summary>
    /// Works on a clone, so MakeTransparent does not change the shared bitmap; the caller owns the
    /// returned copy and should dispose it.
    /// </summary>
    public static Image LargeImgTransparent(Images Key)
    {
      Bitmap bmp = (Bitmap)_LargeImages[Key].Bmp.Clone();
      bmp.MakeTransparent();
      return bmp;
    }

    public static Icon LargeIco(Images Key)
    {
      return _LargeImages[Key].Ico;
    }

    public static Image SmallImg(Images Key)
    {
      return _SmallImages[Key].Bmp;
    }

    /// <summary>
    /// Clones before MakeTransparent so the cached small bitmap keeps its original pixels; the
    /// caller owns the copy.
    /// </summary>
    public static Image SmallImgTransparent(Images Key)
    {
      Bitmap bmp = (Bitmap)_SmallImages[Key].Bmp.Clone();
      bmp.MakeTransparent();
      return bmp;
    }

    public static Icon SmallIco(Images Key)
    {
      return _SmallImages[Key].Ico;
    }

    /// <summary>
    /// Looks up a resource string by key. An unknown key gives null rather than an exception, and
    /// only a failing lookup falls back to the undefined text.
    /// </summary>
    public static string Text(string Key)
   {
      try
      {
        return GALVONIX.DesignerView.Properties.Resources.ResourceManager.GetString(Key);
      }
      catch
      {
        return GALVONIX.DesignerView.Properties.Resources.UndefinedStr;
      }
    }

    /// <summary>
    /// Template and navigation levels get their own texts; any other level, including ones added
    /// later, falls back to the picture text.
    /// </summary>
    public static string GetKeyOpenString(ePictureTreeLevel level)
    {
      switch (level)
      {
        case ePictureTreeLevel.TEMPLATE: 
          return Res.Text(Res.KeyOpenTemplateStr);
        case ePictureTreeLevel.NAVIGATION: 
          return Res.Text(Res.KeyOpenNavigationStr);
        default:
          return Res.Text(Res.KeyOpenPictureStr);
      }
    }

    public static string GetKeyCloseString(ePictureTreeLevel level)
    {
      switch (level)
      {
        case ePictureTreeLevel.TEMPLATE: 
          return Res.Text(Res.KeyCloseTemplateStr);
        case ePictureTreeLevel.NAVIGATION: 
          return Res.Text(Res.KeyCloseNavigationStr);
        default:
          return Res.Text(Res.KeyClosePictureStr);
      }
    }

    public static string GetKeyDeleteString(ePictureTreeLevel level)
    {
      switch (level)
      {
        case ePictureTreeLevel.TEMPLATE: 
          return Res.Text(Res.KeyDeleteTemplateStr);
        case ePictureTreeLevel.NAVIGATION: 
          return Res.Text(Res.KeyDeleteNavigationStr);
        default:
          return Res.Text(Res.KeyDeletePictureStr);
      }

    }

    public static string GetKeyEditString(ePictureTreeLevel level)
    {
      switch (level)
      {
        case ePictureTreeLevel.TEMPLATE: 
          return Res.Text(Res.KeyEditTemplateStr);
        case ePictureTreeLevel.NAVIGATION: 
          return Res.Text(Res.KeyEditNavigationStr);
        default:
          return Res.Text(Res.KeyEditPictureStr);
      }

    }

    /// <summary>
    /// PICTURE and the default branch return the same text, so an unknown level reads as a picture.
    /// </summary>
    public static string GetKeyNewString(ePictureTreeLevel level)
    {
      switch (level)
      {
        case ePictureTreeLevel.TEMPLATE: 
          return Res.Text(Res.KeyNewTemplateStr);

        case ePictureTreeLevel.PICTURE: 
          return Res.Text(Res.KeyNewPictureStr);

        case ePictureTreeLevel.NAVIGATION: 
          return Res.Text(Res.KeyNewNavigationStr);

        default:
          return Res.Text(Res.KeyNewPictureStr);
      }
    }
    #endregion

    #region public members
    #region PictureType tree stripe
    /// <summary>
    /// stripe for picture type 16*16
    /// </summary>
    private static System.Windows.Forms.ImageList _imageListPictures;

    /// <summary>
    /// Cuts the picture type stripe into 16x16 tiles at 32 bit depth; magenta pixels become
    /// transparent. The tile order in the bitmap fixes the indices used in PictureTypeToIndex.
    /// </summary>
    private static void PictureListStripe()
    {
      // stripe for picture type
      _imageListPictures = new System.Windows.Forms.ImageList();
      _imageListPictures.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      _imageListPictures.ImageSize = Res.SmallImgSize;
      _imageListPictures.TransparentColor = System.Drawing.Color.Magenta;
      _imageListPictures.Images.AddStrip(Res.SmallImg(Images.PictureTypeStripe));
    }

    /// <summary>
    /// Maps a picture type to a tile of the picture stripe. The dynamic flag is cleared first so a
    /// dynamic picture shows the same icon as its static type. The flag tests run in priority
    /// order: StepLogic wins over Template, Template over NavigationView, NavigationView over
    /// Navigation. Example: a type carrying both Template and Navigation bits gives 11.
    /// </summary>
    public static int PictureTypeToIndex(PictureTypes PType)
    {
      // check for dynamic flag as bit 28
      if ((PType & PictureTypes.DynamicFlag) ==  PictureTypes.DynamicFlag)
        PType &= ~PictureTypes.DynamicFlag;

      // check for flags to select Navigation item
      if ((PType & PictureTypes.StepLogic) == PictureTypes.StepLogic)
        return 6;

      if ((PType & PictureTypes.Template) == PictureTypes.Template)
        return 11;

      if ((PType & PictureTypes.NavigationView) == PictureTypes.NavigationView)
        return 13;

      if ((PType & PictureTypes.Navigation) == PictureTypes.Navigation)
        return 12;

      // Only an exact match hits these cases; any other combination of bits left over gives tile
      // 0.
      switch (PType)
      {
        case PictureTypes.GraphicAssist:
          return 1;

        case PictureTypes.AttributeFormat:
          return 2;

        default:
          return 0;
      }
    }

    /// <summary>
    /// The index must lie inside the stripe; an index past the last tile throws from the image
    /// collection.
    /// </summary>
    public static Image PictureImageSmall(PictureTypes PictureType)
    {
      return _imageListPictures.Images[PictureTypeToIndex(PictureType)];
    }

    #endregion

    #region Draw item stripe 
    /// <summary>
    /// stripe for draw item 16*16
    /// </summary>
    private static System.Windows.Forms.ImageList _imageListDrawingItems;

    /// <summary>
    /// Builds the draw item image list from its stripe with the same 16x16, 32 bit and magenta
    /// transparency settings as the picture list.
    /// </summary>
    private static void DrawingItems()
    {
      _imageListDrawingItems = new System.Windows.Forms.ImageList();
      _imageListDrawingItems.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      _imageListDrawingItems.ImageSize = Res.SmallImgSize;
      _imageListDrawingItems.TransparentColor = System.Drawing.Color.Magenta;
      _imageListDrawingItems.Images.AddStrip(Res.SmallImg(Images.DrawItemStripe));
    }

    public static System.Windows.Forms.ImageList ImageListDrawingItemSmall
    {
      get
      {
        return _imageListDrawingItems;
      }
    }
    #endregion
    #region UIItem Stripe

    private static System.Windows.Forms.ImageList _imageListUIItems;

    /// <summary>
    /// The UI stripe tiles must follow the order of the UIImages enum, because UIImageSmall uses
    /// the enum value directly as the index.
    /// </summary>
    private static void UIItems()
    {
      _imageListUIItems = new System.Windows.Forms.ImageList();
      _imageListUIItems.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      _imageListUIItems.ImageSize = Res.SmallImgSize;
      _imageListUIItems.TransparentColor = System.Drawing.Color.Magenta;
      _imageListUIItems.Images.AddStrip(Res.SmallImg(Images.UIItemStripe));
    }

    public static System.Windows.Forms.ImageList ImageListUIItemSmall
    {
      get
      {
        return _imageListUIItems;
      }
    }

    /// <summary>
    /// Example: UIImages.GridDisplay has the value 4 and so returns the fifth tile of the stripe.
    /// </summary>
    public static Image UIImageSmall(UIImages Id)
    {
      return _imageListUIItems.Images[(int)Id];
    }
  #endregion

    #region Cursor 

    public enum IndexImageListDrawingItemSmall {Empty, Selected, Selection, Origin, ItemSize, Move, Rotate, Scale, GridOrigin, Context}
    public enum Cursors {Rotate, Cross, CrossRect, CrossRRect, CrossCircle, CrossCircleArc, CrossElipse, CrossElipseArc, CrossPolyLine, CrossPolygon, CrossText, CrossPicture}

    /// <summary>
    /// Builds each cursor from the cursor file bytes of a resource. Every Cursors value must be
    /// added here, or SmallCursor throws KeyNotFoundException for the missing one.
    /// </summary>
    private static void LoadCursor()
    {
      // load custom cursors
      _SmallCursor.Add(Cursors.Rotate, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdRotate)));
      _SmallCursor.Add(Cursors.Cross, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCross)));
      _SmallCursor.Add(Cursors.CrossRect, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossRect)));
      _SmallCursor.Add(Cursors.CrossRRect, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossRRect)));
      _SmallCursor.Add(Cursors.CrossCircle, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossCircle)));
      _SmallCursor.Add(Cursors.CrossCircleArc, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossCircleArc)));
      _SmallCursor.Add(Cursors.CrossElipse, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossElipse)));
      _SmallCursor.Add(Cursors.CrossElipseArc, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossElipseArc)));
      _SmallCursor.Add(Cursors.CrossPolyLine, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossPolyLine)));
      _SmallCursor.Add(Cursors.CrossPolygon, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossPolygon)));
      _SmallCursor.Add(Cursors.CrossText, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossText)));
      _SmallCursor.Add(Cursors.CrossPicture, new Cursor(new System.IO.MemoryStream(GALVONIX.Ressources.Bitmaps.PdCrossPicture)));
    }

    /// <summary>
    /// Returns the shared cursor instance; callers must not dispose it.
    /// </summary>
    public static Cursor SmallCursor(Cursors  Key)
    {
      return _SmallCursor[Key];
    }
    #endregion

    #endregion
  }
}
