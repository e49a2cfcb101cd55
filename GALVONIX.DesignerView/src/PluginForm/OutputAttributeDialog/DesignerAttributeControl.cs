/*
 * Hosts a tree attribute grid that mirrors the picture in a connected assembly panel and keeps the
 * selection in step both ways. SetDBAccess creates the TreeAttributeGrid and hooks its selection
 * and focus events, and it must run before the grid is used. Setting ConnectedPanel moves the
 * property-change handlers to the new picture, picks an IItemUpdate strategy (empty, draw or
 * assembly) and refills the tree and the _Nodes map from item IDs to tree nodes. Grid selections
 * reach the panel's state handler through AfterSelectedItems, and panel selections come back
 * through SetSelectedItem. The _InnerCall and _OuterCall flags stop each direction from echoing
 * the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GALVONIX.Common.Utilities;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Language;

using GALVONIX.DesignerModel;

using GALVONIX.PictureDesign.UILogicLayer.Controls;

using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
  public partial class DesignerAttributeControl : UserControl
  {

    #region Construction and Finalization

    /// <summary>
    /// _Update starts as an EmptyPanel, so calls made before any panel is connected still have a
    /// strategy. The frame toolbar subscriptions stay in place until DoDispose removes them.
    /// </summary>
    public DesignerAttributeControl(GALVONIX.DesignerView.Plugin.DesignerPageBase Page)
      : base()
    {
      InitializeComponent();

      _Update = new EmptyPanel();
      _Page = Page;

      Name = GALVONIX.DesignerView.Properties.Resources.AttributeGrid_Name;

      GALVONIX.FramePluginLibrary.Frame.ToolbarManager.CommonToolClick += FrameToolbarsManager_CommonToolClick;
      GALVONIX.FramePluginLibrary.Frame.ToolbarManager.BeforeShortcutKeyProcessed += ToolbarManager_BeforeShortcutKeyProcessed;
    }

    /// <summary>
    /// While either grid is editing a cell, this cancels the delete, clipboard and select-all
    /// shortcuts so the keystroke reaches the cell editor instead of the frame command. It does
    /// nothing if an earlier handler already cancelled or this page's main form is not active.
    /// </summary>
    void ToolbarManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
    {
      if (e.Cancel)
        return;

      if (_Page.MainForm == null)
        return;

      if (!_Page.MainForm.ActivState)
        return;

      switch (e.Tool.Key)
      {
        case "Tool.Common.Delete":
        case "Tool.Common.Paste":
        case "Tool.Common.Cut":
        case "Tool.Common.Copy":
        case "Tool.Common.MarkAll":
          // e.Cancel is assigned, not only set, so false is written back when neither grid is
          // editing.
          e.Cancel = View.OverViewGrid.IsInEditMode() || View.GridView.IsInEditMode();
          break;
      }
    }

    /// <summary>
    /// Reacts only while this page's main form is active. Help picks its topic from the connected
    /// panel's mode, testing draw mode before animation mode. Search and Replace open the grid's
    /// find and replace forms.
    /// </summary>
    private void FrameToolbarsManager_CommonToolClick(object sender, ToolClickEventArgs e)
    {
      if (_Page.MainForm == null)
        return;

      if (!_Page.MainForm.ActivState)
        return;


      switch (e.Tool.Key)
      {
        case "Tool.Common.Help":

          if (_Page.AttributeControl.ConnectedPanel.State.DrawMode)
          {
            OnlineHelp.ShowHelp(null, OnlineHelp.HelpEntry.view_draw_mode_4);
          }
          else if (_Page.AttributeControl.ConnectedPanel.State.AnimationMode )
          {
            OnlineHelp.ShowHelp(null, OnlineHelp.HelpEntry.view_animation_4);
          }
          else
          {
            OnlineHelp.ShowHelp(null, OnlineHelp.HelpEntry.view_4);
          }
          break;

        case "Tool.Common.Search":
          _View.GridView.OpenFindForm();
          break;

        case "Tool.Common.Replace":
          _View.GridView.OpenReplaceForm();
          break;
      }
    }

    /// <summary>
    /// Must run before ConnectedPanel is set or Clear is called, since both use _View without a
    /// null check.
    /// </summary>
    public void SetDBAccess(IProjectData ProjectData)
    {
      _View = new TreeAttributeGrid();
      Controls.Add(_View);
      _View.Dock = DockStyle.Fill;

      _View.Init(ProjectData);
      _View.Open();

      _View.AfterSelectedItems += AfterSelectedItems;
      _View.SwitchFocus += SwitchFocus;
    }

    /// <summary>
    /// Pushes a grid selection to the picture panel. It returns at once when the change came from
    /// SetSelectedItem (_OuterCall). _InnerCall stays set throughout so SetSelectedItem and
    /// Picture_PropertyChanged ignore the echoes, and every early return resets it first.
    /// </summary>
    void AfterSelectedItems(object sender, TreeAttributeGridArgs args)
    {
      if (_OuterCall)
        return;

      _InnerCall = true;

      if (args.Items.Count > 0)
      {
        List<Guid> IDs = new List<Guid>();

        for (int i = 0; i < args.Items.Count; i++)
        {
          IDs.Add(_Update.GetID(args.Items[i].Tag));
        }

        // Selecting only the picture's own row clears the panel selection. If the picture row is
        // selected together with items, its ID is dropped below and only the items are selected.
        if (IDs.Count == 1 && IDs[0] == _ConnectedPanel.Picture.ID)
        {
          StateHandler.ClearSelectedItems();
          _InnerCall = false;

          return;
        }

        IDs.Remove(_ConnectedPanel.Picture.ID);

        System.Collections.Generic.List<PictureItem> SelectedItems = new List<PictureItem>(IDs.Count);

        for (int i = 0; i < IDs.Count; i++)
        {
          GALVONIX.DesignerModel.PictureItem Item = this._ConnectedPanel.Picture.GetItem(IDs[i]);

          // An ID the picture cannot resolve abandons the whole change, leaving the panel
          // selection as it was.
          if (Item == null)
          {
            _InnerCall = false;
            return;
          }
          
          // Layout variants and items the dynamic engine reports as hidden are left out of the
          // panel selection, but their IDs still go to _Update.CurrentSelection.
          if (!Item.IsLayoutVariant)
          {
            if (Item.IsCollectionItem)
            {
              PictureItem Parent = Item.CollectionItemParent;

              while (Parent.CollectionItemParent != null)
                Parent = Parent.CollectionItemParent;
            }

            if (Item.IsContainer)
            {
              if (GALVONIX.DynamicEngine.DynEngine.Instance.ContainerIsVisible(Item, _ConnectedPanel.Picture))
                SelectedItems.Add(Item);
            }
            else
            {
              if (GALVONIX.DynamicEngine.DynEngine.Instance.IsVisible(Item))
                SelectedItems.Add(Item);
            }
          }
        }

        StateHandler.ChangeSelection(SelectedItems.ToArray());
        StateHandler.ScrollSelection();

        _Update.CurrentSelection(IDs);
      }

      _InnerCall = false;
    }

    void SwitchFocus(object sender, EventArgs args)
    {
      _ConnectedPanel.Focus();
    }
    

    /// <summary>
    /// Detaches the toolbar handlers. Only when the grid exists, it clears the connection, unhooks
    /// the grid events, closes and uninitialises the grid, and removes it before disposing it.
    /// </summary>
    public void DoDispose()
    {
      GALVONIX.FramePluginLibrary.Frame.ToolbarManager.CommonToolClick -= FrameToolbarsManager_CommonToolClick;
      GALVONIX.FramePluginLibrary.Frame.ToolbarManager.BeforeShortcutKeyProcessed -= ToolbarManager_BeforeShortcutKeyProcessed;

      _Nodes.Clear();

      if (_View != null)
      {
        Clear();
        
        _View.AfterSelectedItems -= AfterSelectedItems;
        _View.SwitchFocus -= SwitchFocus;

        _View.Close();
        _View.UnInit();

        Controls.Remove(_View);
        _View.Dispose();

        _View = null;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Reads through _ConnectedPanel, so a panel must be connected when this is used.
    /// </summary>
    private GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState StateHandler
    {
      get { return _ConnectedPanel.StateHandler; }
    }

    private bool PanelDrawMode()
    {
      if (_ConnectedPanel == null)
        return false;

      return _ConnectedPanel.State.DrawMode;
    }

    /// <summary>
    /// Returns false only when both the current and the new panel are null. Assigning the same
    /// non-null panel again still counts as new and rebuilds everything.
    /// </summary>
    private bool NewConnect(PictureAssemblyPanel Panel)
    {
      if (_ConnectedPanel == Panel && _ConnectedPanel == null)
        return false;

      return true;
    }

    public PictureAssemblyPanel ConnectedPanel
    {
      get { return _ConnectedPanel; }
      // For a new panel, the handlers move to the new picture, the grid and node map are emptied,
      // and a strategy is chosen. In every case the tree items are then re-added through the
      // current strategy.
      set
      {
        if (NewConnect(value))
        {
          Remove_PictureNotify();
          _ConnectedPanel = value;
          _View.Clear();
          _Nodes.Clear();
          SetUpdateStrategy();
          Add_PictureNotify();
        }

        _Update.AddTreeItems(_View, _ConnectedPanel, Language, _Nodes);
      }
    }

    /// <summary>
    /// The old strategy is cleared first. A null panel gets EmptyPanel. Draw mode gets DrawUpdate
    /// if the drawing setting to display the attribute grid is on, otherwise EmptyPanel. Any other
    /// mode gets AssemblyUpdate bound to the panel's picture.
    /// </summary>
    private void SetUpdateStrategy()
    {
      _Update.Clear();

      if (_ConnectedPanel == null)
      {
        _Update = new EmptyPanel(_View);
        return;
      }

      if (PanelDrawMode())
      {
        if (GALVONIX.DesignerControler.DesignState.Instance.Default.Drawing.DisplayAttributeGrid)
          _Update = new DrawUpdate(_View);

        else
          _Update = new EmptyPanel(_View);
      }
      else
        _Update = new AssemblyUpdate(_View, _ConnectedPanel.Picture);
    }

    #endregion

    #region Methods

    /// <summary>
    /// The handlers are removed while _ConnectedPanel still points at the old panel. The null
    /// connection then yields an EmptyPanel strategy.
    /// </summary>
    public void Clear()
    {
      Remove_PictureNotify();
      _ConnectedPanel = null;
      SetUpdateStrategy();
      _View.Clear();
      _Nodes.Clear();
    }

    /// <summary>
    /// Mirrors a panel selection into the grid. It is ignored while AfterSelectedItems runs
    /// (_InnerCall) or when no panel is connected. _OuterCall keeps AfterSelectedItems from sending
    /// the grid change back.
    /// </summary>
    internal void SetSelectedItem(PictureItem[] Selected)
    {
      if (_InnerCall)
        return;

      if (_ConnectedPanel == null)
        return;

      _OuterCall = true;

      // In draw mode with multi-item display turned off, selecting two or more items shows only
      // the picture.
      if (_ConnectedPanel != null && _ConnectedPanel.State.DrawMode && 
          !GALVONIX.DesignerControler.DesignState.Instance.Default.Drawing.DisplayMultipleItemsInGrid && Selected.Length > 1)
      {
        if (_ConnectedPanel != null && _View != null)
          _Update.SelectPicture(_View, _ConnectedPanel);
      }
      else if (Selected.Length >= 1 && _Nodes.Count > Selected.Length)
      {
        List<ITreeGridItem> selected = new List<ITreeGridItem>();
        List<Guid> ids = new List<Guid>();

        for (int i = 0; i < Selected.Length; i++)
        {
          // Items with no entry in _Nodes are searched for only if they are collection items. The
          // search starts from the node of their outermost collection parent, and if it fails that
          // parent's node is selected instead. Other unmapped items are skipped.
          if (!_Nodes.ContainsKey(Selected[i].ID))
          {
            if (Selected[i].IsCollectionItem)
            {
              PictureItem Parent = Selected[i].CollectionItemParent;

              while (Parent.CollectionItemParent != null)
                Parent = Parent.CollectionItemParent;

              ITreeGridItem PNode = _Nodes[Parent.ID].UsedNode;

              if (!SelectSubNode(Selected[i], selected, ids, PNode))
              {
                selected.Add(PNode);
                ids.Add(Parent.ID);
              }
            }
          }
          else
          {
            selected.Add(_Nodes[Selected[i].ID].UsedNode);
            ids.Add(Selected[i].ID);
          }
        }

        _View.SelectItems(selected);
        _Update.CurrentSelection(ids);
      }
      else if (_ConnectedPanel != null && _View != null)
        _Update.SelectPicture(_View, _ConnectedPanel);

      _OuterCall = false;
    }

    /// <summary>
    /// Depth-first search below pnode for the node whose tag resolves to Selected.ID. The first
    /// match appends its node and ID and returns true, which ends the whole walk. Null children are
    /// skipped.
    /// </summary>
    private bool SelectSubNode(PictureItem Selected, List<ITreeGridItem> selected, List<Guid> ids, ITreeGridItem pnode)
    {
      IList<ITreeGridItem> ChildNodes = pnode.GetChildElementList();

      foreach (ITreeGridItem CNode in ChildNodes)
      { 
        if (CNode == null)
          continue;

        Guid CID = _Update.GetID(CNode.Tag);

        if (CID == Selected.ID)
        {
          selected.Add(CNode);
          ids.Add(CID);
          return true;
        }
        
        if (SelectSubNode(Selected, selected, ids, CNode))
          return true;
      }
      
      return false;
    }

    #endregion

    #region Update

    private void UpdateTreeDisplay()
    {
      if (_ConnectedPanel != null)
        _Update.AddTreeItems(_View, _ConnectedPanel, Language, _Nodes);
    }

    #region Event-Management

    /// <summary>
    /// The same handler is attached both to the connected picture and to the layer instance.
    /// </summary>
    private void Add_PictureNotify()
    {
      if (_ConnectedPanel != null)
      {
        System.ComponentModel.PropertyChangedEventHandler Handler;
        Handler = new System.ComponentModel.PropertyChangedEventHandler(Picture_PropertyChanged);
        _ConnectedPanel.Picture.PropertyChanged += Handler;

        GALVONIX.DesignerModel.Layer.Instance.PropertyChanged += Handler;
      }
    }

    /// <summary>
    /// Removing through a fresh delegate works because delegates compare equal by target and
    /// method. This must run before _ConnectedPanel is replaced, or the old picture stays hooked.
    /// </summary>
    private void Remove_PictureNotify()
    {
      if (_ConnectedPanel != null)
      {
        System.ComponentModel.PropertyChangedEventHandler Handler;
        Handler = new System.ComponentModel.PropertyChangedEventHandler(Picture_PropertyChanged);
        _ConnectedPanel.Picture.PropertyChanged -= Handler;

        GALVONIX.DesignerModel.Layer.Instance.PropertyChanged -= Handler;
      }
    }

    /// <summary>
    /// Only a "PictureItem" property change rebuilds the tree. Changes raised while a grid
    /// selection is being applied (_InnerCall) are ignored.
    /// </summary>
    void Picture_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (_InnerCall)
        return;

      _OuterCall = true;

      if (e.PropertyName == "PictureItem")
        UpdateTreeDisplay();

      _OuterCall = false;
    }

    #endregion

    #endregion

    #region Language

    /// <summary>
    /// Fetched from the project's portal registry on every access, so the current language set is
    /// always used.
    /// </summary>
    private Portal Language
    {
      get { return _Page.Component.PrjData.PortalReg.GetPortal<GALVONIX.Common.BusinessObjects.Language.Portal>(); }
    }

    public void LanguageChanged()
    {
    }

    public void LanguagePropertyChanged()
    {
      UpdateTreeDisplay();
    }

    #endregion

    #region Fields and Properties

    private TreeAttributeGrid _View;

    private GALVONIX.DesignerView.Plugin.DesignerPageBase _Page;

    /// <summary>
    /// True while a grid selection is being pushed to the panel.
    /// </summary>
    private bool _InnerCall;

    private PictureAssemblyPanel _ConnectedPanel;

    /// <summary>
    /// True while a panel selection or model change is being pushed into the grid.
    /// </summary>
    private bool _OuterCall;

    /// <summary>
    /// Maps item IDs to their tree nodes. AddTreeItems fills it, and it is emptied on reconnect,
    /// Clear and DoDispose.
    /// </summary>
    private Dictionary<Guid, NodeItem> _Nodes = new Dictionary<Guid, NodeItem>();

    private IItemUpdate _Update = new EmptyPanel();

    internal TreeAttributeGrid View
    {
      get { return _View; }
    }

    #endregion
  }
}
