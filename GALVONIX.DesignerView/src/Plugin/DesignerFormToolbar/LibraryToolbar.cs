namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
  using GALVONIX.Controls.Dialogs;
  using GALVONIX.DesignerControler.Library;
  using GALVONIX.DesignerModel;
  using GALVONIX.DesignerView.CommonDialogs;
  using GALVONIX.Resources;
  using log4net;
  using System.Windows.Forms;

  /// <summary>
  /// 
  /// This class contains all methods for handling of commands for the
  /// library
  /// 
  /// </summary>
  internal class LibraryToolbar : BaseToolbar
  {
    //######################################################################################

    /// <summary>
    /// the data of the library
    /// </summary>
    LibraryExchange _LibExchange = new LibraryExchange();

    //######################################################################################

    /// <summary>
    /// creats the class
    /// </summary>
    public LibraryToolbar(DesignerForm Form)
      : base(Form)
    {
    }

    //######################################################################################

    /// <summary>
    /// Flag for different import methods
    /// </summary>
    private enum ImportFlow
    {
      /// <summary>
      /// Each member is cast by value to LibraryExchange.ImportFlow, so the declaration order here
      /// must match that enum.
      /// </summary>
      Overwrite,
      Rename,
      Add,
      Query,
    }

    //######################################################################################

    /// <summary>
    /// Imports any symbol type from the library into actual project.
    /// The symbol types are DynamicBar, DynamicSlideIn and StaticSymbol.
    /// The import mechanism don't care dependencies between the objects. That means that
    /// associated picture object will be imported too.
    /// </summary>
    /// <param name="LibSymbol">Symbol which will be find into the library</param>
    /// <param name="PrjSymbol">Symbol instance which will be insert into the actual project. Symbol 
    /// type is StaticSymbol. This object can be use for animation settings.</param>
    /// <param name="Query"></param>
    /// <returns>
    /// <c>True</c> when object was imported into the actual project otherwise <c>False</c>
    /// </returns>
    private bool ImportSymbolFromLibrary(StaticSymbol LibSymbol, out StaticSymbol PrjSymbol, ImportFlow Query)
    {
      bool ReturnValue = false;
      // Reference output symbol to null -> no symbol
      PrjSymbol = null;

      // The flow value is passed on unchanged; it is a plain integer cast, so reordering either
      // enum silently changes the import behaviour.
      ReturnValue = _LibExchange.ImportSymbolFromSource(LibSymbol, out PrjSymbol, (LibraryExchange.ImportFlow)Query);

      return ReturnValue;
    }

    //######################################################################################

    /// <summary>
    /// Inserts into the actual project the selected item from selected library.
    /// </summary>
    /// <param name="LibItem">Found library item which will be insert into the actual project</param>
    /// <param name="PrjItem">Instance of inserted library item</param>
    /// <returns>
    /// <c>True</c> when object was imported into the actual project otherwise <c>False</c>
    /// </returns>
    public bool ImportLibraryItem(PictureItem LibItem, out PictureItem PrjItem)
    {
      bool ReturnValue = false;
      PrjItem = null;

      // Prepares the exchange for an import before either branch runs, so it is needed for dynamic
      // and static items alike.
      _LibExchange.ToImport();

      // Dynamic items go through the dynamic-type import; everything else is treated as a static
      // symbol.
      if (LibItem.IsDynamic)
      {
        // If LibItem reports IsDynamic but is not a DynamicGraphic, the cast yields null and that
        // null is handed to the import.
        DynamicGraphic LibDynamicTypeGraphic = LibItem as DynamicGraphic;
        DynamicGraphic PrjDynamicTypeGraphic;

        // Query flow is always used here, so the exchange decides how name conflicts are resolved.
        ReturnValue = _LibExchange.ImportDynamicTypeFromSource(LibDynamicTypeGraphic, out PrjDynamicTypeGraphic, LibraryExchange.ImportFlow.Query);

        if (ReturnValue)
        {
            PrjItem = PrjDynamicTypeGraphic;
        }
      }
      else
      {
        // A non-dynamic item that is not a StaticSymbol arrives here as null.
        StaticSymbol LibSymbol = LibItem as StaticSymbol;
        StaticSymbol PrjSymbol = null;
        ReturnValue = ImportSymbolFromLibrary(LibSymbol, out PrjSymbol, ImportFlow.Query);
        if (ReturnValue)
        {
            PrjItem = PrjSymbol;
        }
      }

      // PrjItem stays null on failure; the user is told here, so callers only need to check the
      // return value.
      if (!ReturnValue)
      {
        GALVONIXMessageBox dlg = new GALVONIXMessageBox(Res.Text("DlgImportFailed"), LibItem.ItemName, new string[] { Res.Text("DlgImportFailedText") }, null);
        dlg.ShowDialog();
      }

      return ReturnValue;
    }
  }
}
