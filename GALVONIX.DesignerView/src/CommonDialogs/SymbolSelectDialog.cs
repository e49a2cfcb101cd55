/*
 * A symbol picker that lists the symbols of the library or of the current symbol manager and keeps
 * its list view in step with the wrapper's selection of reference objects. DoOpen fills the view
 * and a map from each symbol business object to its item. It then drops selected entries whose
 * type is not "Picture_Symbol", marks the rest in the view and shows the name box. Only after that
 * does it subscribe to selection changes and switch to icon view. DoClose undoes the subscriptions
 * and clears the items and map; a double click acts as OK, and the context menu changes the view
 * style.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.Ressources;
using Infragistics.Win.UltraWinListView;
using GALVONIX.Controls.Dialogs.Wrapper;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;

namespace GALVONIX.DesignerView.CommonDialogs
{
  public partial class SymbolSelectDialog : GALVONIXSelectionDialog
  {
    #region Fields

    protected Dictionary<ISymbol, UltraListViewItem> _SymbolItems;

    #endregion

    #region Constructors

    public SymbolSelectDialog()
    {
      InitializeComponent();
    }

    public SymbolSelectDialog(GALVONIXSelectionDialogWrapper wrapper)
      : base(wrapper)
    {
      InitializeComponent();
      HeaderText = Texte.PictureUI_SymbolSelection_Header;
    }

    #endregion
    #region Properties

    /// <summary>
    /// FromLibrary picks the source: the library's symbols when true, otherwise the symbol manager
    /// instance.
    /// </summary>
    private SymbolManager SymbolManager
    {
      get
      {
        if(FromLibrary)
        {
          return LibraryManager.Instance.Symbols;
        }
        else
        {
          return SymbolManager.Instance;
        }
      }
    }

    /// <summary>
    /// Clear, Add and Remove in this class act on the list this returns; no separate copy is kept.
    /// </summary>
    protected List<Common.BusinessObjects.Reference.ReferenceObject> CurrentSelection
    {
      get
      { return _SelectionWrapper.Selection.RefObjects; }
    }

    #endregion


    #region Methods

    public override void DoOpen()
    {
      base.DoOpen();

      DesignerView.PluginForm.ToolExplorerControl.ListBarCommon.SetListViewHeader(_ListView, new List<System.Drawing.Image>());
      _ListView.ItemDoubleClick += new ItemDoubleClickEventHandler(_ListView_ItemDoubleClick);
      _SymbolItems = new Dictionary<ISymbol, UltraListViewItem>();

      UltraListViewItem Item = null;
      // Clones are skipped, and each item's text is the symbol ID. The map key is the business
      // object, the same kind of object the selection's RealObject is looked up by. Dictionary.Add
      // throws if two symbols yield the same business object.
      foreach(StaticSymbol Symbol in this.SymbolManager)
      {
        if(!Symbol.IsBOTypeClone)
        {
          String nString = Symbol.ID.ToString();
          Item = _ListView.Items.Add(nString);
          PluginForm.ToolExplorerControl.ListBarCommon.SetListViewItem(Symbol, Item, false, null, 0);
          ISymbol SymbolBO = (ISymbol)SymbolManager.GetSymbolBO(Symbol);
          Item.Tag = SymbolBO;
          _SymbolItems.Add(SymbolBO, Item);
        }
      }

      // Filtering comes first so the ISymbol casts in the next two calls see only symbol entries.
      PreprocessSelection();
      SelectCurrentSelectionInGrid();
      UpdateCurrentSelectionPanel();

      // Attached after the initial selection so marking items above does not run the handler and
      // rebuild the selection.
      _ListView.ItemSelectionChanged += new ItemSelectionChangedEventHandler(_ListView_ItemSelectionChanged);
      iconsToolStripMenuItem_Click(null, null);

    }

    public override void DoClose()
    {
      _ListView.ItemDoubleClick -= new ItemDoubleClickEventHandler(_ListView_ItemDoubleClick);
      _ListView.ItemSelectionChanged -= _ListView_ItemSelectionChanged;
      _ListView.Items.Clear();
      _SymbolItems = null;
      base.DoClose();
    }

    private void _ListView_ItemDoubleClick(object sender, ItemDoubleClickEventArgs e)
    {
        DoBtnOk_Click();
    }

    void _ListView_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
    {
      // Rebuilds the selection from the view; with Single selection type this holds zero or one
      // symbol.
      CurrentSelection.Clear();

      for(int Flag = 0; Flag < e.SelectedItems.Count; Flag++)
      {
        ISymbol Symbol = (ISymbol)(e.SelectedItems[Flag].Tag);
        CurrentSelection.Add(Symbol.GetReferenceObject());
      }

      UpdateCurrentSelectionPanel();

    }

    private void UpdateCurrentSelectionPanel()
    {
      // A name is shown only for exactly one selected symbol; zero or several clear the box.
      if(CurrentSelection.Count == 1)
      {
        ISymbol Symbol = (ISymbol)CurrentSelection[0].RealObject;
        _txt_SymbolName.Text = Symbol.Name;
      }
      else
      {
        _txt_SymbolName.Text = string.Empty;
      }
    }

    protected void SelectCurrentSelectionInGrid()
    {
      _ListView.SelectedItems.Clear();
      for(int Flag = 0; Flag < CurrentSelection.Count; Flag++)
      {
        Common.BusinessObjects.Reference.ReferenceObject RefObj = CurrentSelection[Flag];
        ISymbol Symbol = (ISymbol)RefObj.RealObject;
        UltraListViewItem Item = null;
        // Selected symbols with no item, such as clones, are skipped. Only the first selection
        // entry is activated, and only if it has an item.
        if(_SymbolItems.TryGetValue(Symbol, out Item))
        {
          _ListView.SelectedItems.Add(Item);
          if(Flag == 0)
          {
            Item.Activate();
          }
        }
      }
    }

     protected void PreprocessSelection()
    {
      List<Common.BusinessObjects.Reference.ReferenceObject> ToBeRemoved = new List<Common.BusinessObjects.Reference.ReferenceObject>();
      // Entries are collected first and removed afterwards, since removing while indexing forward
      // would skip the entry after each removal.
      for(int Flag = 0; Flag < CurrentSelection.Count; Flag++)
      {
        Common.BusinessObjects.Reference.ReferenceObject RefObj = CurrentSelection[Flag];
        if(RefObj.Type.PortalString != "Picture_Symbol")
        {
          ToBeRemoved.Add(RefObj);
        }

      }
      for(int Flag = 0; Flag < ToBeRemoved.Count; Flag++)
      {
        CurrentSelection.Remove(ToBeRemoved[Flag]);
      }

    }

    #endregion


    #region Eventhandling

    private void thumbnailsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        _ListView.View = UltraListViewStyle.Thumbnails;
        UnCheckToolStripMenuItems();
        thumbnailsToolStripMenuItem.Checked = true;
    }

    private void listToolStripMenuItem_Click(object sender, EventArgs e)
    {
        _ListView.View = UltraListViewStyle.List;
        UnCheckToolStripMenuItems();
        listToolStripMenuItem.Checked = true;
    }

    private void iconsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        _ListView.View = UltraListViewStyle.Icons;
        UnCheckToolStripMenuItems();
        iconsToolStripMenuItem.Checked = true;
    }

    private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        _ListView.View = UltraListViewStyle.Details;
        UnCheckToolStripMenuItems();
        detailsToolStripMenuItem.Checked = true;
    }

    private void UnCheckToolStripMenuItems()
    {
        // Casts every menu item to ToolStripMenuItem; all four items here are of that type.
        foreach (ToolStripMenuItem tsm in contextMenuStrip1.Items)
        {
            tsm.Checked = false;
        }
    }

    #endregion

  }

}
