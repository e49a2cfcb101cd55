namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
  using System;
  using System.Windows.Forms;
  using GALVONIX.DesignerControler;
  using GALVONIX.DesignerModel;
  using GALVONIX.DesignerView.CommonDialogs;
  using GALVONIX.GraphicEngine;
  using GALVONIX.Ressources;

  /// <summary>
  /// 
  /// This class contains all methods for handling of commands for the
  /// promote menu
  /// 
  /// </summary>
  internal class PromoteToolbar : BaseToolbar
  {
    /// <summary>
    /// creats the class
    /// </summary>
    public PromoteToolbar(DesignerForm Form)
      : base(Form)
    {
    }

    /// <summary>
    /// Handles the 'Dynamic Symbol' command
    /// </summary>
    public void DynamicSymbol()
    {
      // Promotion only works with exactly one selected item of the expected static type; anything
      // else is ignored.
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticSymbol SaveWorkItem = _Form.AssemblyPanel.State.SelectedItems[0] as StaticSymbol;
        if (SaveWorkItem == null)
          return;

        // Create a unique dynamic symbol name
        String DisplayName = DynamicTypeManager.Instance.CreateUniqueName(SaveWorkItem.ItemName);
        DynamicSymbol newDynamicSymbol = GALVONIX.DesignerModel.DynamicSymbol.CreateNew(DisplayName, Guid.NewGuid(), new System.Drawing.Point(0, 0),
          SymbolManager.Instance.GetSymbolFromGraphic(SaveWorkItem.Graphic.ID));

        // Undo+Redo setup
        DynamicGraphic NewDynamicType = UpdateProjectData(SaveWorkItem, newDynamicSymbol);

        // Reset dynamic animation information
        this._Form.AssemblyPanel.StateHandler.SelectPictureItem(NewDynamicType);

        // The new object is browsed and shown only after it has been selected.
        BrowseItem(NewDynamicType);

        ShowType();
      }
    }

    /// <summary>
    /// Handles the 'Slide-In Symbol' command
    /// </summary>
    public void DynSlideIn()
    {
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticSymbol SaveWorkItem = _Form.AssemblyPanel.State.SelectedItems[0] as StaticSymbol;
        if (SaveWorkItem == null)
          return;

        // Create a unique dynamic symbol name
        String DisplayName = DynamicTypeManager.Instance.CreateUniqueName();
        DynamicSlideIn newDynamicSymbol = DynamicSlideIn.CreateNew(DisplayName, Guid.NewGuid(), new System.Drawing.Point(0, 0),
          SymbolManager.Instance.GetSymbolFromGraphic(SaveWorkItem.Graphic.ID));

        // Undo+Redo setup
        DynamicGraphic NewDynamicType = UpdateProjectData(SaveWorkItem, newDynamicSymbol);

        // Reset dynamic animation information
        this._Form.AssemblyPanel.StateHandler.SelectPictureItem(NewDynamicType);

        BrowseItem(NewDynamicType);

        ShowType();
      }
    }

    /// <summary>
    /// Updatest the project data after the dynamic conversion
    /// </summary>
    /// <param name="WorkItem">PictureItem which should dynamic</param>
    /// <param name="dynamicType">new dynamic type</param>
    /// <returns></returns>
    private DynamicGraphic UpdateProjectData(StaticSymbol WorkItem, DynamicGraphic dynamicType)
    {

      // All steps up to AddEnd form one undo unit, so the whole conversion is undone in one step.
      UndoRedo.Instance.AddBegin(Texte.PictureCommad_MakeDynamic_Name,
                                 Texte.PictureCommad_MakeDynamic_Comment, null);

      // Put the new dynamic symbol local into the dynamics types collection
      DynamicTypeManager.Instance.AddItem(dynamicType);

      // Remove the selected PictureItem from the picture because this should be replace by the new dynamica
      PictureManager.Instance.RemoveItem(_Form.AssemblyPanel.State.Picture, WorkItem);

      // Position, rotation and scaling are copied so the dynamic object replaces the static one in
      // place.
      DynamicGraphic NewDynamic = (DynamicGraphic)(dynamicType.Clone());
      NewDynamic.Origin = WorkItem.Origin;
      // Copy the rotation and scaling
      NewDynamic.Rotation = WorkItem.Rotation;
      NewDynamic.ScalingX = WorkItem.ScalingX;
      NewDynamic.ScalingY = WorkItem.ScalingY;
      // Add the dynamic symbol (as a copy ) to our picture
      PictureManager.Instance.AddItem(_Form.AssemblyPanel.State.Picture, NewDynamic);

      UndoRedo.Instance.AddEnd();
      return NewDynamic;
    }

    /// <summary>
    /// Handles the 'Dynamic Text' command
    /// </summary>
    public void DynamicText()
    {
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticText SaveWorkItem = _Form.AssemblyPanel.State.SelectedItems[0] as StaticText;
        if (SaveWorkItem == null)
          return;

        // Create a unique dynamic text name
        String DisplayName = DynamicTypeManager.Instance.CreateUniqueName();
        DynamicText newDynamicText = GALVONIX.DesignerModel.DynamicText.CreateNew(DisplayName, Guid.NewGuid(), new System.Drawing.Point(0, 0),
            SaveWorkItem);

        // Undo+Redo setup
        DynamicGraphic NewDynamicType = UpdateProjectData(SaveWorkItem, newDynamicText);

        // Reset dynamic animation information
        this._Form.AssemblyPanel.StateHandler.SelectPictureItem(NewDynamicType);

        BrowseItem(NewDynamicType);

        ShowType();
      }
    }

    /// <summary>
    /// Handles the 'Constant Text' command
    /// </summary>
    public void ConstantText()
    {
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticText SaveWorkItem = _Form.AssemblyPanel.State.SelectedItems[0] as StaticText;
        if (SaveWorkItem == null)
          return;

        // Create a unique dynamic text name
        String DisplayName = DynamicTypeManager.Instance.CreateUniqueName();
        DynamicText newDynamicText = GALVONIX.DesignerModel.DynamicText.CreateNew(DisplayName, Guid.NewGuid(), new System.Drawing.Point(0, 0),
            SaveWorkItem);
        // Set to constant
        newDynamicText.Constant = true;

        // Undo+Redo setup
        DynamicGraphic NewDynamicType = UpdateProjectData(SaveWorkItem, newDynamicText);

        // Reset dynamic animation information
        this._Form.AssemblyPanel.StateHandler.SelectPictureItem(NewDynamicType);

        BrowseItem(NewDynamicType);

        ShowType();
      }
    }

    private void DynamicDigit(bool NumericFlag)
    {
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticText SaveWorkItem = _Form.AssemblyPanel.State.SelectedItems[0] as StaticText;
        if (SaveWorkItem == null)
          return;

        // Create a unique dynamic digit name
        String DisplayName = DynamicTypeManager.Instance.CreateUniqueName();
        DynamicDigit newDynamicDigit = GALVONIX.DesignerModel.DynamicDigit.CreateNew(DisplayName, Guid.NewGuid(), new System.Drawing.Point(0, 0),
            SaveWorkItem);

        // Set the culture code to the current language
        var portal = _Form.ParentPage.Component.PrjData.PortalReg.GetPortal<GALVONIX.Common.BusinessObjects.Language.Portal>();

        if (NumericFlag)
        {
          newDynamicDigit.Numeric = true;
          // Numeric digits get a fixed-point format with 4 and 2 as width parameters and the
          // current language's culture; the placeholder text shows a matching value.
          newDynamicDigit.SetFormat(false, false, GALVONIX.DesignerModel.DynamicDigit.NumberSystems.NumberFixedPoint, 4, 2, false, portal.CurrentLanguage.CultureCode);
          newDynamicDigit.Text = "100,00";
        }
        else
        {
          newDynamicDigit.Numeric = false;
          // Boolean digits use a single digit with no decimals and the placeholder "0".
          newDynamicDigit.SetFormat(false, false, GALVONIX.DesignerModel.DynamicDigit.NumberSystems.NumberFixedPoint, 1, 0, false, portal.CurrentLanguage.CultureCode);
          newDynamicDigit.Text = "0";
        }

        // Undo+Redo setup
        DynamicGraphic NewDynamicType = UpdateProjectData(SaveWorkItem, newDynamicDigit);

        // Reset dynamic animation information
        this._Form.AssemblyPanel.StateHandler.SelectPictureItem(NewDynamicType);

        BrowseItem(NewDynamicType);

        ShowType();
      }
    }

    /// <summary>
    /// Handles the 'Numeric' command
    /// </summary>
    public void DynamicNumericDigit()
    {
      DynamicDigit(true);
    }

    /// <summary>
    /// Handles the 'Boolean' command
    /// </summary>
    public void DynamicBooleanDigit()
    {
      DynamicDigit(false);
    }

    /// <summary>
    /// Handles the 'Dynamic Bar' command
    /// </summary>
    public void DynamicBar()
    {
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticSymbol SaveWorkItem = _Form.AssemblyPanel.State.SelectedItems[0] as StaticSymbol;
        if (SaveWorkItem == null)
          return;

        // Create a unique dynamic bar name
        String DisplayName = DynamicTypeManager.Instance.CreateUniqueName();
        DynamicBar newDynamicBarText = GALVONIX.DesignerModel.DynamicBar.CreateNew(DisplayName, Guid.NewGuid(), new System.Drawing.Point(0, 0),
          SymbolManager.Instance.GetSymbolFromGraphic(SaveWorkItem.Graphic.ID));

        // Only the bar creation is checked for null; when it fails nothing is changed and no undo
        // step is recorded.
        if (newDynamicBarText != null)
        {
          // Undo+Redo setup
          DynamicGraphic NewDynamicType = UpdateProjectData(SaveWorkItem, newDynamicBarText);

          // Reset dynamic animation information
          this._Form.AssemblyPanel.StateHandler.SelectPictureItem(NewDynamicType);

          BrowseItem(NewDynamicType);

          ShowType();
        }
      }
    }

    /// <summary>
    /// Handles the action to convert any StaticText object to a user interface object (Dynamic Text, Check box, Combo box ...)
    /// </summary>
    /// <typeparam name="UIType">Type of object</typeparam>
    /// <param name="Creator">Creation function of the object (the CreateNew() of the object type)</param>
    private void promoteStaticTextToType<UIType>(DynamicGraphic.CreateDynamicEx<UIType> Creator) where UIType : DynamicGraphic
    {
      if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
      {
        StaticText staticText = _Form.AssemblyPanel.State.SelectedItems[0] as StaticText;
        if (staticText == null)
          return;

        // Create a unique dynamic type
        String newName = DynamicTypeManager.Instance.CreateUniqueName();
        // Creator is the type's CreateNew, so every UI control is built from the static text in
        // the same way.
        UIType uiObject = Creator(newName, Guid.NewGuid(), new System.Drawing.Point(0, 0), staticText);

        // Undo+Redo setup
        DynamicGraphic newDynamicObject = UpdateProjectData(staticText, uiObject);

        // Reset dynamic animation information
        this._Form.AssemblyPanel.StateHandler.SelectPictureItem(newDynamicObject);

        BrowseItem(newDynamicObject);

        ShowType();
      }
    }

    /// <summary>
    /// Promote a static text object to a Check box object
    /// </summary>
    public void CheckBox()
    {
      promoteStaticTextToType(GALVONIX.DesignerModel.DynControl.DynamicCheckBox.CreateNew);
    }

    /// <summary>
    /// Promote a static text object to a Radio button object
    /// </summary>
    public void RadioButton()
    {
      promoteStaticTextToType(GALVONIX.DesignerModel.DynControl.DynamicRadioButton.CreateNew);
    }

    /// <summary>
    /// Promote a static text object to a Combo box object
    /// </summary>
    public void ComboBox()
    {
      promoteStaticTextToType(GALVONIX.DesignerModel.DynControl.DynamicComboBox.CreateNew);
    }

    /// <summary>
    /// Promote a static text object to a Track bar object
    /// </summary>
    public void TrackBar()
    {
      promoteStaticTextToType(GALVONIX.DesignerModel.DynControl.DynamicSlider.CreateNew);
    }
  }
}
