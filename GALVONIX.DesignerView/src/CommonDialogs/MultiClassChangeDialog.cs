/*
 * Lets the user pick one element type among the given picture items, lists the items of that type
 * in a grid, and chooses a replacement class for them. Init fills the type combo with each
 * distinct display type of the items' reference elements. Changing the combo clears any picked
 * class and refreshes the grid with the matching items. The selection button opens a symbol dialog
 * for owner types, or a type-filtered picture element dialog otherwise, and keeps the first pick
 * as NewClassItem. OK copies the grid logic's list into ChangePicElementsClass before closing,
 * because closing tears the grid logic down and drops it.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Ressources;
using GALVONIX.DesignerModel;
using System.Collections.Generic;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.Library.UILogicLayer.Helper;
using GALVONIX.PictureDesign.UILogicLayer.MultiClassChange;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.DesignerControler;
using PictureElement = GALVONIX.PictureDesign.BusinessObjects.PictureElement;

namespace GALVONIX.DesignerView.CommonDialogs
{
    public class MultiClassChangeDialog : GALVONIXDialogBase
    {
        private GALVONIX.PictureDesign.UILogicLayer.MultiClassChange.MultiClassChangeUILogicLayer _Ctrl_Grid;
        private GALVONIX.Controls.Dialogs.Selection.ISelectionDialog _PictureElementSelectDialog;
        private GALVONIX.Controls.Dialogs.Selection.ISelectionDialog _SymbolSelectDialog;
        private GALVONIX.Library.UILogicLayer.Helper.PictureElementFilter _PictureElementFilter;
        /// <summary>
        /// Maps the display text shown in the combo to its element type; keys are unique, so each
        /// text appears once in the combo.
        /// </summary>
        private Dictionary<String, PictureElement.eTypes> _ElementDisplayTypes;
        /// <summary>
        /// Holds the enum's default value until the combo's first accepted change.
        /// </summary>
        private PictureElement.eTypes _SelectedElementType;
        /// <summary>
        /// Empty until Init, which replaces it with the caller's array itself rather than a copy.
        /// </summary>
        private PictureItem[] _SelectedPictureItems;
        /// <summary>
        /// Null until a class is picked in the selection dialog, and reset to null on every type
        /// change.
        /// </summary>
        private PictureItem _NewClassItem;
        private List<PictureItem> _ChangePicElementsClass;
        private System.ComponentModel.IContainer components;
        private GALVONIX.Controls.Grid.GALVONIXTableGrid _GALVONIXGrid;
        private UltraButton btn_Cancel;
        private UltraButton btn_Ok;
        private SplitContainer _SplitterVertikal;
        private UltraComboEditor _ClassTypeChooser;
        private UltraButton _SelectionButton;
        private UltraTextEditor _ClassTypeName;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;

        /// ----------------------------------------------------------
        /// <summary>
        ///     Default Constructor
        /// </summary>
        /// <returns>Nothing</returns>
        /// ----------------------------------------------------------
        public MultiClassChangeDialog()
        {
            InitializeComponent();            
            HeaderText = Ressources.Texte.MultiClassChangeDialog_Header;                        
            _PictureElementFilter = new PictureElementFilter();
            _ElementDisplayTypes = new Dictionary<string, PictureElement.eTypes>();            
            _Ctrl_Grid = new MultiClassChangeUILogicLayer();
            // Empty array and list, so loops and property reads work before Init runs or after a
            // Cancel.
            _SelectedPictureItems = new PictureItem[] { };
            _ChangePicElementsClass = new List<PictureItem>();
        }

        #region Public Properties

        /// ----------------------------------------------------------
        /// <summary>
        ///     Gets the new class.
        /// </summary>
        /// <value>The new class item.</value>
        /// ----------------------------------------------------------
        public PictureItem NewClassItem 
        {
            get
            {
                return _NewClassItem;
            }
        }

        /// ----------------------------------------------------------
        /// <summary>
        ///     Gets the change PIC elements class.
        /// </summary>
        /// <value>The change PIC elements class.</value>
        /// ----------------------------------------------------------
        public List<PictureItem> ChangePicElementsClass
        {
            get
            {
                // Holds the grid logic's list only after OK; otherwise it is the empty list
                // created in the constructor.
                return _ChangePicElementsClass;
            }
        }

        #endregion

        #region Init/DeInit

        /// ----------------------------------------------------------
        /// <summary>
        /// Initializes the specified dialog register.
        /// </summary>
        /// <param name="dialogRegister">The dialog register.</param>
        /// <param name="picItems">The pic items.</param>
        /// ----------------------------------------------------------
        internal void Init(IDialogRegister dialogRegister, PictureItem[] picItems)
        {
            // The grid logic is initialized and opened with the current array, which at this point
            // is still the constructor's empty one. Rows reach the grid later through
            // ShowFitPictureElements.
            _Ctrl_Grid.Init(_GALVONIXGrid, _SelectedPictureItems);
            _Ctrl_Grid.Open();
            _SelectedPictureItems = picItems;
            // Both selection dialogs are fetched from the register by key; the explicit cast
            // throws if a registered dialog is not an ISelectionDialog.
            _PictureElementSelectDialog = (GALVONIX.Controls.Dialogs.Selection.ISelectionDialog)dialogRegister.GetDialogByDbKey("PictureElementSelect");
            _PictureElementSelectDialog.FromLibrary = false;
            _SymbolSelectDialog = (GALVONIX.Controls.Dialogs.Selection.ISelectionDialog)dialogRegister.GetDialogByDbKey("SymbolSelect");
            _SymbolSelectDialog.FromLibrary = false;
            // Counts distinct display types, and each count becomes the data value of the next
            // combo item.
            int i = 0;
                            
            for (int j = 0; j < _SelectedPictureItems.Length; j++)
            {
                // Items whose connector is not an IPictureItemConnector are skipped, both here and
                // in ShowFitPictureElements.
                var connector = _SelectedPictureItems[j].Connector as IPictureItemConnector;
                if (connector != null)
                {
                    // The cast throws if the reference element is not a PropertyOwnerBase.
                    var refObject = (PropertyOwnerBase)connector.Entry.ReferenceElement;                                    
                    // Only the first item of each display type adds an entry. For example, display
                    // types "A", "B", "A" give combo items (0,"A") and (1,"B") and two dictionary
                    // keys.
                    if (_ElementDisplayTypes.ContainsKey(refObject.DisplayTypeValue) == false)
                    {
                        Infragistics.Win.ValueListItem valueItem = new Infragistics.Win.ValueListItem(i, refObject.DisplayTypeValue);
                        _ClassTypeChooser.Items.Add(valueItem);
                        _ElementDisplayTypes.Add(refObject.DisplayTypeValue, connector.Entry.ReferenceElement.EnumType);

                        i++;
                    }
                }
            }
                        
            // With no usable items the combo stays empty and no type is selected, so the grid
            // receives no rows from this path.
            if (_ClassTypeChooser.Items.Count > 0)
            {
                // When the combo raises ValueChanged for this selection,
                // _ClassTypeChooser_ValueChanged takes the first type and fills the grid.
                _ClassTypeChooser.SelectedIndex = 0;
            }
        }

        /// ----------------------------------------------------------
        /// <summary>
        /// De-Initializes this instance.
        /// </summary>
        /// ----------------------------------------------------------
        private void DeInit()
        {
            // Closes and uninitializes the grid logic, then drops the field, so the grid logic
            // cannot be used once the form starts closing.
            _Ctrl_Grid.Close();
            _Ctrl_Grid.UnInit();            
            _Ctrl_Grid = null;
        }
        #endregion

        #region Private Functions

        /// ----------------------------------------------------------
        /// <summary>
        /// Shows the fit picture elements.
        /// </summary>
        /// ----------------------------------------------------------
        private void ShowFitPictureElements()
        {
            List<PictureItem> Items = new List<PictureItem>();            

            for (int i = 0; i < _SelectedPictureItems.Length; i++)
            {
                var connector = _SelectedPictureItems[i].Connector as IPictureItemConnector;
                if (connector != null)
                {
                    // Keeps only items whose reference element type equals the combo's chosen
                    // type; the resulting grid may be empty.
                    if (connector.Entry.ReferenceElement.EnumType == _SelectedElementType)
                    {
                        Items.Add(_SelectedPictureItems[i]);
                    }
                }
            }
            _Ctrl_Grid.RefreshGridDisplay(Items.ToArray());
        }

        #endregion

        #region Event Handler

        /// ----------------------------------------------------------
        /// <summary>
        /// Handles the Click event of the _SelectionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// ----------------------------------------------------------
        private void _SelectionButton_Click(object sender, EventArgs e)
        {
            // Owner types pick from the symbol dialog without a filter; every other type uses the
            // picture element dialog with its filter set to the chosen type.
            bool isOwner = _SelectedElementType == PictureElement.eTypes.eOwner;
            ISelectionDialog pDialog = isOwner ? _SymbolSelectDialog : _PictureElementSelectDialog;
            if (!isOwner)
            {
                _PictureElementFilter.ElementType = _SelectedElementType;
                pDialog.Filter = _PictureElementFilter;                
            }
            // Clears any earlier selection, because both dialogs are kept and reused across
            // clicks.
            pDialog.ResetSelection();
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                // Only the first selected object is used. A cancelled dialog or an empty selection
                // leaves the shown name and NewClassItem unchanged.
                if (pDialog.Selection.RefObjects.Count > 0)
                {
                    var refObject = (PropertyOwnerBase)pDialog.Selection.RefObjects[0].RealObject;
                    _ClassTypeName.Text = refObject.Name;
                    // The ID is resolved through the symbol manager for owners and through the
                    // dynamic type manager otherwise, matching the dialog chosen above.
                    _NewClassItem = isOwner ? SymbolManager.Instance.GetItem(refObject.ID) : DynamicTypeManager.Instance.GetItem(refObject.ID);
                }
            }            
        }

        /// ----------------------------------------------------------
        /// <summary>
        /// Handles the Click event of the btn_Ok control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// ----------------------------------------------------------
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // This must be read before Close, because Close raises FormClosing, whose DeInit sets
            // _Ctrl_Grid to null.
            _ChangePicElementsClass = _Ctrl_Grid.ChangePicElementsClass;
            // NewClassItem is left as it stands and is null if no class was picked since the last
            // type change.
            DialogResult = DialogResult.OK;            
            Close();
        }

        /// ----------------------------------------------------------
        /// <summary>
        /// Handles the Click event of the btn_Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// ----------------------------------------------------------
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // The button's own DialogResult is also Cancel, so the result is the same either way.
            DialogResult = DialogResult.Cancel;            
            Close();
        }

        /// ----------------------------------------------------------
        /// <summary>
        /// Handles the FormClosing event of the MultiClassChangeDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        /// ----------------------------------------------------------
        private void MultiClassChangeDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path: OK, Cancel or the window frame.
            DeInit();
        }

        /// ----------------------------------------------------------
        /// <summary>
        /// ValueChanged event of the _ClassTypeChooser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// ----------------------------------------------------------
        private void _ClassTypeChooser_ValueChanged(object sender, EventArgs e)
        {
            // The combo allows typing (DropDown style). Text that is not in the dictionary, or a
            // null SelectedItem, is ignored and the current type is kept.
            PictureElement.eTypes selectedType;
            if (_ClassTypeChooser.SelectedItem == null || !_ElementDisplayTypes.TryGetValue(_ClassTypeChooser.SelectedItem.DisplayText, out selectedType))
            {
                return;
            }
            _SelectedElementType = selectedType;
            // The picked class is cleared because it was chosen for the previous element type and
            // its filter.
            _ClassTypeName.Text = string.Empty;
            _NewClassItem = null;
            ShowFitPictureElements();
        }

        #endregion

        #region IDisposable Support


        /// ----------------------------------------------------------
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        /// ----------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// ----------------------------------------------------------
        /// <summary>
        /// Construction du formulaire.
        /// </summary>
        /// <returns>Rien</returns>
        /// ----------------------------------------------------------
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiClassChangeDialog));
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Choosing the element type for the class exchange", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Select new class", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            this._SplitterVertikal = new System.Windows.Forms.SplitContainer();
            this._ClassTypeChooser = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this._ClassTypeName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this._SelectionButton = new Infragistics.Win.Misc.UltraButton();
            this._GALVONIXGrid = new GALVONIX.Controls.Grid.GALVONIXTableGrid();
            this.btn_Cancel = new Infragistics.Win.Misc.UltraButton();
            this.btn_Ok = new Infragistics.Win.Misc.UltraButton();
            this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.box_Box.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SplitterVertikal)).BeginInit();
            this._SplitterVertikal.Panel1.SuspendLayout();
            this._SplitterVertikal.Panel2.SuspendLayout();
            this._SplitterVertikal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ClassTypeChooser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ClassTypeName)).BeginInit();
            this.SuspendLayout();
            // 
            // box_Box
            // 
            this.box_Box.Controls.Add(this._SplitterVertikal);
            this.box_Box.Controls.Add(this.btn_Cancel);
            this.box_Box.Controls.Add(this.btn_Ok);
            this.box_Box.Controls.Add(this._GALVONIXGrid);
            resources.ApplyResources(this.box_Box, "box_Box");
            this.box_Box.Controls.SetChildIndex(this._GALVONIXGrid, 0);
            this.box_Box.Controls.SetChildIndex(this.lbl_Footer, 0);
            this.box_Box.Controls.SetChildIndex(this.btn_Ok, 0);
            this.box_Box.Controls.SetChildIndex(this.btn_Cancel, 0);
            this.box_Box.Controls.SetChildIndex(this._SplitterVertikal, 0);
            // 
            // lbl_Footer
            // 
            resources.ApplyResources(this.lbl_Footer, "lbl_Footer");
            // 
            // _SplitterVertikal
            // 
            resources.ApplyResources(this._SplitterVertikal, "_SplitterVertikal");
            this._SplitterVertikal.Name = "_SplitterVertikal";
            // 
            // _SplitterVertikal.Panel1
            // 
            this._SplitterVertikal.Panel1.Controls.Add(this._ClassTypeChooser);
            // 
            // _SplitterVertikal.Panel2
            // 
            this._SplitterVertikal.Panel2.Controls.Add(this._ClassTypeName);
            this._SplitterVertikal.Panel2.Controls.Add(this._SelectionButton);
            // 
            // _ClassTypeChooser
            // 
            resources.ApplyResources(this._ClassTypeChooser, "_ClassTypeChooser");
            this._ClassTypeChooser.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this._ClassTypeChooser.Name = "_ClassTypeChooser";
            resources.ApplyResources(ultraToolTipInfo1, "ultraToolTipInfo1");
            this.ultraToolTipManager.SetUltraToolTip(this._ClassTypeChooser, ultraToolTipInfo1);
            this._ClassTypeChooser.ValueChanged += new System.EventHandler(this._ClassTypeChooser_ValueChanged);
            // 
            // _ClassTypeName
            // 
            resources.ApplyResources(this._ClassTypeName, "_ClassTypeName");
            this._ClassTypeName.Name = "_ClassTypeName";
            this._ClassTypeName.ReadOnly = true;
            // 
            // _SelectionButton
            // 
            resources.ApplyResources(this._SelectionButton, "_SelectionButton");
            this._SelectionButton.Name = "_SelectionButton";
            resources.ApplyResources(ultraToolTipInfo2, "ultraToolTipInfo2");
            this.ultraToolTipManager.SetUltraToolTip(this._SelectionButton, ultraToolTipInfo2);
            this._SelectionButton.Click += new System.EventHandler(this._SelectionButton_Click);
            // 
            // _GALVONIXGrid
            // 
            this._GALVONIXGrid.AlternatingRows = true;
            resources.ApplyResources(this._GALVONIXGrid, "_GALVONIXGrid");
            this._GALVONIXGrid.ChildTableAlignment = GALVONIX.Controls.Grid.eChildTableDisplay.All;
            this._GALVONIXGrid.DeletingAllowed = true;
            this._GALVONIXGrid.EnableFixedColumns = true;
            this._GALVONIXGrid.GridContextMenu = null;
            this._GALVONIXGrid.IsReadOnly = false;
            this._GALVONIXGrid.Name = "_GALVONIXGrid";
            this._GALVONIXGrid.PrintDocumentTitle = "document";
            this._GALVONIXGrid.SelectionMode = GALVONIX.Controls.Grid.eSelectionMode.SingleSelection;
            this._GALVONIXGrid.ShowRowSelectors = true;
            this._GALVONIXGrid.ShowUserFilterLine = false;
            this._GALVONIXGrid.ShowUserGroupByBox = false;
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Ok
            // 
            resources.ApplyResources(this.btn_Ok, "btn_Ok");
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // ultraToolTipManager
            // 
            this.ultraToolTipManager.ContainingControl = this;
            this.ultraToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // MultiClassChangeDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MultiClassChangeDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultiClassChangeDialog_FormClosing);
            this.box_Box.ResumeLayout(false);
            this.box_Box.PerformLayout();
            this._SplitterVertikal.Panel1.ResumeLayout(false);
            this._SplitterVertikal.Panel1.PerformLayout();
            this._SplitterVertikal.Panel2.ResumeLayout(false);
            this._SplitterVertikal.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SplitterVertikal)).EndInit();
            this._SplitterVertikal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ClassTypeChooser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ClassTypeName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
